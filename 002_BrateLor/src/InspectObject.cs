/*
 * Lets the player pick an object up and hold it in view. Each interaction toggles between
 * attaching the object to an anchor under the Player-tagged object with gravity off, and releasing
 * it to its earlier parent with gravity on. Awake picks the anchor from inspectLevel and records
 * the starting transform. The base interaction then runs whenever the object is interactable, even
 * if it is not inspectable. Two coroutines ease the object toward the anchor or back to that
 * recorded transform over zoomTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody))]
public class InspectObject : InteractionEvent
{
    [SerializeField]
    private Vector3 inspectScale = new Vector3(1.0f, 1.0f, 1.0f);
    [SerializeField]
    private float   zoomTime = 1.0f;
    [SerializeField]
    private int     zoomLevel = 5;
    [SerializeField]
    private int     inspectLevel = 1;

    public int ZoomLevel {
        get { return zoomLevel; }
    }

    public int InspectLevel {
        get { return inspectLevel; }
    }

    private GameObject              inspectAnchor;
    private List<GameObject>        inspectAnchors = new List<GameObject>();
    private Vector3                 positionPlaceholder;
    private Quaternion              rotationPlaceholder;
    /// <summary>
    /// Filled at pickup time, not in Awake, so release returns the object to whatever parent it had
    /// when grabbed.
    /// </summary>
    private Transform               parentPlaceholder;
    private Vector3                 scalePlaceholder;

    

    new void Awake()
    {
        base.Awake();
        
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) {
            Debug.Log("found player");
        }
        inspectAnchors.Add(player.transform.RecursiveFind("InspectAnchor1").gameObject);
        inspectAnchors.Add(player.transform.RecursiveFind("InspectAnchor2").gameObject);
        inspectAnchors.Add(player.transform.RecursiveFind("InspectAnchor3").gameObject);
        inspectAnchors.Add(player.transform.RecursiveFind("InspectAnchor4").gameObject);
        inspectAnchors.Add(player.transform.RecursiveFind("InspectAnchor5").gameObject);
        // InspectLevel is one-based, so it must be between 1 and 5; level 1 picks InspectAnchor1,
        // and any value outside that range throws when indexing the five-item list.
        inspectAnchor = inspectAnchors[InspectLevel - 1];

        // World position, rotation and local scale at Awake are what lerpToOriginalTransform eases
        // back to.
        positionPlaceholder = transform.position;
        rotationPlaceholder = transform.rotation;
        scalePlaceholder     = transform.localScale;
    }

    // Update is called once per frame
    new void Update()
    {
        base.Update();
    }

    public override IEnumerator OnInteract() {
        if (interactable == true && inspectable == true) {
            // interacting is the toggle state: true means the object is held now, so this branch
            // releases it.
            if (interacting == true) {
                // Stops any running ease coroutine so it cannot keep moving the object after the
                // toggle.
                StopAllCoroutines();
                transform.parent = parentPlaceholder;
                GetComponent<Rigidbody>().useGravity = true;
                if (resetAfterTimeout == true) {
                    // The release time is stored as a deadline for the timeout reset.
                    timeOutTimer = Time.time + timeOut;
                }
                origin = false;
                interacting = false;

                if (EndInspectEvent != null)
                    EndInspectEvent.Invoke();

            } else {
                StopAllCoroutines();
                interacting = true;
                parentPlaceholder = transform.parent;
                GetComponent<Rigidbody>().useGravity = false;
                // Parenting to the anchor makes the held object follow the player, and the local
                // rotation and offset below are measured from that anchor.
                transform.parent = inspectAnchor.transform;
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.Euler(inspectRotation);
                
                transform.localPosition = inspectOffset;

                if (StartInspectEvent != null)
                    StartInspectEvent.Invoke();

            }
        }
        // Runs after the toggle, so the base logic sees the new interacting state.
        if (interactable == true) {
            yield return StartCoroutine(base.OnInteract());
        }
        yield return null;
    }

    /// <summary>
    /// Moves and scales only; the rotation is left as it is.
    /// </summary>
    private IEnumerator lerpToAnchor() {

        var start_pos = transform.position;
        var start_scale = transform.localScale;
        var t = 0.0f;
        var seconds = zoomTime;

        // t advances by deltaTime divided by zoomTime; with zoomTime 1 and 0.02 s steps it takes
        // about 50 steps, and SmoothStep clamps the last overshoot so the object ends exactly on
        // target.
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;
            transform.position = Vector3.Lerp(start_pos, inspectAnchor.transform.position, Mathf.SmoothStep(0.0f, 1.0f, t));
            transform.localScale = Vector3.Lerp(start_scale, inspectScale, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    private IEnumerator lerpToOriginalTransform() {
        var start_pos = transform.position;
        var end_pos = positionPlaceholder;
        var start_rot = transform.rotation;
        var end_rot = rotationPlaceholder;
        var start_scale = transform.localScale;
        var end_scale = scalePlaceholder;
        var t = 0.0f;
        var seconds = zoomTime;

        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;
            transform.position = Vector3.Lerp(start_pos, end_pos, Mathf.SmoothStep(0.0f, 1.0f, t));
            transform.rotation = Quaternion.Lerp(start_rot, end_rot, Mathf.SmoothStep(0.0f, 1.0f, t));
            transform.localScale = Vector3.Lerp(start_scale, end_scale, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }
}
