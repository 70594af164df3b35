/*
 * Base MonoBehaviour for interactive scene objects: inspector flags say whether an object can be
 * hovered, read, inspected, gazed at, used from a terminal or tied to the narrator, and read-only
 * properties expose them to other code. Awake sets the starting interactable state, records the
 * starting transform and fills in missing hover text. SetFocus pushes this object's focus and
 * narrator state into the GameManager singleton and moves it between interactable layers.
 * OnInteract is a virtual coroutine that fires the configured UnityEvents, while the small public
 * setters and forwarding methods give those events targets on this object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class BaseInteraction : MonoBehaviour
{
    [SerializeField]
    protected bool focusInteract;
    public bool FocusInteract { get { return focusInteract; } }
    [SerializeField]
    protected bool interactable;
    public bool Interactable { get { return interactable; } }
    protected bool interacting;
    public bool Interacting { get { return interacting; } }
    [SerializeField]
    protected bool inspectable;
    public bool Inspectable { get { return inspectable; } }
    [SerializeField]
    protected string hoverText;
    public string HoverText { get { return hoverText; } }
    [SerializeField]
    protected Vector3 inspectRotation;
    [SerializeField]
    protected Vector3 inspectOffset;
    [SerializeField]
    protected bool hoverable;
    public bool Hoverable { get { return hoverable; } }
    [SerializeField]
    protected bool readable;
    public bool Readable { get { return readable; } }
    [SerializeField]
    protected List<TextPage> pages = new List<TextPage>();
    public List<TextPage> Pages { get { return pages; } }
    /// <summary>
    /// Builds a new list on every access by taking each TextPage's Page in order, so adding to or
    /// clearing the returned list leaves pages unchanged.
    /// </summary>
    public List<string> PageStrings
    {
        get
        {
            var pageStrings = new List<string>();
            pageStrings = pages.Select(x => x.Page).ToList<string>();
            return pageStrings;
        }
    }
    [SerializeField]
    protected bool gazeInteract;
    public bool GazeInteract { get { return gazeInteract; } }
    [SerializeField]
    protected bool terminalInteraction;
    public bool TerminalInteraction { get { return terminalInteraction; } }
    [SerializeField]
    protected bool omniNarrator;
    public bool OmniNarrator { get { return omniNarrator; } }
    [SerializeField]
    protected bool omniNarratorActive;
    public bool OmniNarratorActive { get { return omniNarratorActive; } }
    [SerializeField]
    protected float omniNarratorStart;
    public float OmniNarratorStart { get { return omniNarratorStart; } }
    [SerializeField]
    protected float omniNarratorStep;
    public float OmniNarratorStep { get { return omniNarratorStep; } }
    [SerializeField]
    protected bool interactableOnAwake;
    [SerializeField]
    public List<UnityEvent> InteractionEvents;
    [SerializeField]
    public UnityEvent FirstInteractEvent;
    [SerializeField]
    public UnityEvent EndReadEvent;
    [SerializeField]
    public UnityEvent StartReadEvent;
    [SerializeField]
    public UnityEvent StartGazeEvent;
    [SerializeField]
    public UnityEvent EndGazeEvent;
    [SerializeField]
    public UnityEvent EndGazeEarlyEvent;
    [SerializeField]
    public UnityEvent StartInspectEvent;
    [SerializeField]
    public UnityEvent EndInspectEvent;
    [SerializeField]
    protected bool firstInteracted;
    [SerializeField]
    protected bool oneShot;
    [SerializeField]
    protected bool resetAfterTimeout;
    [SerializeField]
    protected float timeOut;
    [SerializeField]
    protected Material normalMaterial;
    [SerializeField]
    protected Material outlineMaterial;
    [SerializeField]
    protected Material outlineSilhouetteMaterial;
    [SerializeField]
    protected Shader standardShader;
    [SerializeField]
    protected Shader outlineShader;
    [SerializeField]
    protected Shader outlineSilhouetteShader;
    [SerializeField]
    protected List<Renderer> renderers;
    [SerializeField]
    protected bool outlineLerpSize;
    [SerializeField]
    protected bool outlineLerpColor;
    [Range(0.0f, 10.0f)]
    [SerializeField]
    protected float freqRed;
    [Range(0.0f, 10.0f)]
    [SerializeField]
    protected float freqBlue;
    [Range(0.0f, 10.0f)]
    [SerializeField]
    protected float freqGreen;
    [Range(0.0f, 10.0f)]
    [SerializeField]
    protected float freqOutline;
    [SerializeField]
    protected float maxOutline;
    [SerializeField]
    protected float phase;
    [SerializeField]
    private Color currentColor;
    private bool phasingOutline;
    float center = 128;
    float width = 127;
    private float timeElapse;
    private float haventInteracted;

    protected float timeOutTimer;
    protected bool origin;
    protected Vector3 originPosition;
    protected Quaternion originRotation;
    protected Vector3 originScale;
    public void Awake()
    {
        // The serialized interactable value is overwritten here, so interactableOnAwake alone
        // decides whether the object starts interactable.
        if (interactableOnAwake == true)
        {
            interactable = true;
        }
        else
        {
            interactable = false;
        }

        // Position and rotation are stored in world space but scale is local, so these values only
        // match after a restore if the parent has not changed.
        originPosition = transform.position;
        originRotation = transform.rotation;
        originScale = transform.localScale;

        if (hoverable == true)
        {
            // Hoverable objects with no hover text show the GameObject's name instead;
            // non-hoverable objects keep whatever text they had.
            if (hoverText == string.Empty)
            {
                hoverText = gameObject.name;
            }
        }

        // Only the standard shader gets a fallback; the outline and silhouette shaders must be set
        // in the inspector.
        if (standardShader == null) { standardShader = Shader.Find("Standard"); }
    }
    public void Update()
    {
        if (!origin && !interacting)
        {
            if (timeOutTimer < Time.time)
            {
            }
        }
        if (focusInteract)
        {

        }
    }
    /// <summary>
    /// Reading renderer.material gives each renderer its own material instance, so the shader swap
    /// affects only this object and not other objects sharing the material.
    /// </summary>
    void enableStandard()
    {
        foreach (Renderer renderer in renderers)
        {
            renderer.material.shader = standardShader;
        }
        phasingOutline = false;
    }
    void enableOutline()
    {
        foreach (Renderer renderer in renderers)
        {
            renderer.material.shader = outlineShader;
        }
        phasingOutline = true;
    }
    void enableSilhouetteOutline()
    {
        foreach (Renderer renderer in renderers)
        {
            renderer.material.shader = outlineSilhouetteShader;
        }
        phasingOutline = true;
    }

    /// <summary>
    /// Sets only the global narrator flag, so unlike SetFocus, the local omniNarratorActive value
    /// is left as it was.
    /// </summary>
    public void EnableOmNar()
    {
        GameManager.Instance.OmniNarratorActive = true;
    }

    public void DisableOmNar()
    {
        GameManager.Instance.OmniNarratorActive = false;
    }
    /// <summary>
    /// Focus state is kept twice, in the GameManager and in focusInteract, and saturation goes back
    /// to its maximum on both focus and unfocus.
    /// </summary>
    public void SetFocus(bool focus)
    {
        GameManager.Instance.FocusInteract = focus;
        focusInteract = focus;
        GameManager.Instance.SetToMaxSaturation();
        // Layer indices are looked up from names held by GameManager, so both layers must be
        // defined in the project's layer settings.
        var interactable = LayerMask.NameToLayer(GameManager.Instance.InteractableFocusLayer);
        var standard = LayerMask.NameToLayer(GameManager.Instance.InteractableLayer);

        if (focusInteract)
        {
            gameObject.layer = interactable;

            // When a narrator object gains focus, it turns the global narrator on, resets both
            // idle counters to zero and moves the narrator anchor to this object.
            if (omniNarrator)
            {
                GameManager.Instance.OmniNarratorActive = true;
                omniNarratorActive = true;
                GameManager.Instance.HaventInteracted = 0f;
                haventInteracted = 0;
                GameManager.Instance.SetOmNarAnchor(transform);
            }
        }
        else
        {
            gameObject.layer = standard;


            // On unfocus the narrator is switched off, but the anchor and idle counters are left
            // unchanged.
            if (omniNarrator)
            {
                GameManager.Instance.OmniNarratorActive = false;
                omniNarratorActive = false;
            }
        }
    }

    /// <summary>
    /// Events fire only while interactable, and FirstInteractEvent runs once, before the list,
    /// until SetFirstInteracted(false) clears the flag.
    /// </summary>
    public virtual IEnumerator OnInteract()
    {
        if (interactable)
        {
            if (!firstInteracted)
            {
                FirstInteractEvent.Invoke();
                firstInteracted = true;
            }

            // Each UnityEvent in the list is invoked in order during the same frame.
            foreach (UnityEvent evnt in InteractionEvents)
            {
                evnt.Invoke();
            }
        }

        // A one-shot object is made non-interactable after any call, even one that fired no events
        // because it was already non-interactable.
        if (oneShot)
        {
            interactable = false;
        }

        // The idle counter resets on every call, whether or not anything fired; the coroutine then
        // waits one frame and ends.
        haventInteracted = 0;
        yield return null;
    }

    /// <summary>
    /// These public single-argument setters can be chosen as UnityEvent targets in the inspector,
    /// for example so that one interaction can re-arm or lock another.
    /// </summary>
    public void SetInteractable(bool toSet)
    {
        interactable = toSet;
    }

    public void SetOneShot(bool toSet)
    {
        oneShot = toSet;
    }

    public void SetFirstInteracted(bool toSet)
    {
        firstInteracted = toSet;
    }

    /// <summary>
    /// Forwards to the GameManager singleton so this object's inspector events can trigger global
    /// actions.
    /// </summary>
    public void ScatterFlock()
    {
        GameManager.Instance.ScatterFlock();
    }

    /// <summary>
    /// The sound argument is passed unchanged to GameManager.PlaySFX, so it must match a name that
    /// method recognises.
    /// </summary>
    public void PlaySound(string sound)
    {
        GameManager.Instance.PlaySFX(sound);
    }
}
