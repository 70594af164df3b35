/*
 * Runs how the first-person player aims at, gazes at, picks up, turns, zooms on and reads world
 * objects, as a state machine over InteractionState values. Each frame, idle casts a ray and a
 * 0.5-radius sphere from the main camera. When either finds a collider on an interactable layer
 * with a usable BaseInteraction, idle moves to hover or to gaze hover. interactingObject is passed
 * from idle into the hover states, and inspectingObject from the hover states into inspect, zoom
 * and read, so each later state needs the earlier one to have set it. Crosshair colours, panels
 * and depth-of-field aperture go through GameGUIManager and two DepthOfField components, while
 * FPSController is locked, paused and released around these states.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Derives from StateMachine and calls its SetupMachine, AddTransition, StartMachine and
/// Transition. Each state's _EnterState, _Update and _ExitState methods share a name prefix that
/// matches an InteractionState value.
/// </summary>
public class InteractionFSM : StateMachine
{
    /// <summary>
    /// Multiplied by a mouse axis and Time.deltaTime to turn the held object in inspect and zoom.
    /// </summary>
    [SerializeField] private float rotateSpeed;
    /// <summary>
    /// Used as the duration of both lerpPosition and lerpAperture, so movement and blur change
    /// together.
    /// </summary>
    [SerializeField] private float inspectZoomTime; //time to go to zoomed in view
    /// <summary>
    /// Used only for the thin ray in idle and interactHover.
    /// </summary>
    [SerializeField] private float interactionDistance; //distance to interact with stuff;
    /// <summary>
    /// Range of the 0.5-radius sphere cast that finds and holds a gaze target.
    /// </summary>
    [SerializeField] private float gazeInteractionDistance;
    [SerializeField] private Camera mainCam;
    /// <summary>
    /// Both components are always written together with the same aperture value.
    /// </summary>
    [SerializeField] private DepthOfField depthOfField1;
    [SerializeField] private DepthOfField depthOfField2;
    /// <summary>
    /// apertureMin is the normal view and apertureMax the zoomed and reading view.
    /// </summary>
    [SerializeField] private float apertureMin;
    [SerializeField] private float apertureMax;

    //interacting object
    private GameObject interactingObject;
    //object being inspected
    private GameObject inspectingObject;
    //position where object gets inspected
    private GameObject inspectAnchor;
    //position where object gets zoomed in on
    private GameObject zoomAnchor;
    //fps controller
    private FPSController fpsController;

    //timer for determining when a gaze switches to interaction
    private float gazeStartTime;
    /// <summary>
    /// Set by interactHoverGaze_Update just before it leaves on a finished gaze, so the exit step
    /// takes the completed branch; that exit step resets it to false.
    /// </summary>
    private bool gazeComplete;

    /// <summary>
    /// Holds the inspected object's own layer index while it sits on the Zoomed layer: written on
    /// zoom entry, read back on zoom exit.
    /// </summary>
    private LayerMask inspectingObjectLayer;

    /// <summary>
    /// Index i holds the child named InspectAnchor(i+1), so an InspectLevel or ZoomLevel of 1 to 5
    /// maps to index 0 to 4; any other level throws when it is looked up.
    /// </summary>
    private List<GameObject> inspectAnchors = new List<GameObject>();
    private List<Vector3> zoomInspectPositions = new List<Vector3>();

    /// <summary>
    /// Set when an object enters inspect or read, and cleared only in inspect_Update when the
    /// object's interaction ends.
    /// </summary>
    public GameObject InspectingObject
    {
        get
        {
            return inspectingObject;
        }
    }

    void Awake()
    {
        setRefs();

        // Blanks the hover label so no stale text shows before the first hover.
        GameGUIManager.Instance.HoverPanel.GetComponentInChildren<Text>().text = string.Empty;

        // The five anchors are searched for anywhere under this transform, and the add order fixes
        // the level-to-index mapping.
        inspectAnchors.Add(TransformExtension.RecursiveFind(transform, "InspectAnchor1").gameObject);
        inspectAnchors.Add(TransformExtension.RecursiveFind(transform, "InspectAnchor2").gameObject);
        inspectAnchors.Add(TransformExtension.RecursiveFind(transform, "InspectAnchor3").gameObject);
        inspectAnchors.Add(TransformExtension.RecursiveFind(transform, "InspectAnchor4").gameObject);
        inspectAnchors.Add(TransformExtension.RecursiveFind(transform, "InspectAnchor5").gameObject);

        SetupMachine(InteractionState.idle);

        // These pairs are the only transitions registered. inspectZoom goes back only to inspect,
        // gaze hover goes back to idle or on to inspect, and cantInteract goes back only to idle.
        AddTransition(InteractionState.idle, InteractionState.interactHover);
        AddTransition(InteractionState.idle, InteractionState.cantInteract);
        AddTransition(InteractionState.idle, InteractionState.interactHoverGaze);

        AddTransition(InteractionState.interactHover, InteractionState.inspect);
        AddTransition(InteractionState.interactHover, InteractionState.idle);
        AddTransition(InteractionState.interactHover, InteractionState.inspectRead);

        AddTransition (InteractionState.interactHoverGaze, InteractionState.idle);
        AddTransition (InteractionState.interactHoverGaze, InteractionState.inspect);

        AddTransition(InteractionState.inspect, InteractionState.idle);
        AddTransition(InteractionState.inspect, InteractionState.inspectZoom);

        AddTransition(InteractionState.inspectZoom, InteractionState.inspect);

        AddTransition(InteractionState.inspectRead, InteractionState.idle);

        AddTransition(InteractionState.cantInteract, InteractionState.idle);

        StartMachine(InteractionState.idle);
    }

    void Start()
    {

    }

    //---------------------------------------------------------------STATES
    //STATE IDLE//////////////////////////////
    IEnumerator idle_EnterState()
    {
        // Cleared so the hover and gaze states read only the object picked by the next idle hit.
        interactingObject = null;

        //lerp crosshair to default color
        StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.IdleCrosshair));

        yield return null;
    }

    void idle_Update()
    {
        RaycastHit hit = new RaycastHit();
        RaycastHit gazeHit = new RaycastHit();

        // The ray has no layer mask, so the nearest collider of any kind blocks it and the layer
        // test below decides whether it counts; the wider sphere cast is looked at only when the
        // ray misses.
        bool hitFound = Physics.Raycast(new Ray(mainCam.transform.position, mainCam.transform.forward), out hit, interactionDistance);
        bool gazeHitFound = Physics.SphereCast(new Ray(mainCam.transform.position, mainCam.transform.forward), 0.5f, out gazeHit, gazeInteractionDistance);

        // Any hit by either cast ends the frame at the return below, so the cantInteract and
        // right-click release checks run only when both casts hit nothing.
        if (hitFound || gazeHitFound)
        {
            // The ray result wins, so a ray hit on a non-interactable collider returns without
            // trying the sphere. The layer test passes only when the hit layer's bit is already in
            // the combined mask: with mask 768 (bits 8 and 9), layer 8 gives 768 | 256 = 768 and
            // passes, while layer 0 gives 769 and fails. Shift binds tighter than |.
            if (hitFound)
            {
                //if it's a focus interactable
                if ((int)(GameManager.Instance.InteractableMask | GameManager.Instance.InteractableFocusMask) ==
                    (((int)GameManager.Instance.InteractableMask | (int)GameManager.Instance.InteractableFocusMask) | 1 << hit.collider.gameObject.layer))
                {
                    interactingObject = hit.collider.gameObject;
                    BaseInteraction interact = interactingObject.GetComponent<BaseInteraction>();
                    // GazeInteract picks which hover state follows; with no BaseInteraction, or
                    // with Interactable false, the machine stays in idle.
                    if (interact != null)
                    {
                        //transition to normal or gaze hover
                        if (interact.GazeInteract)
                        {
                            if (interact.Interactable) Transition(InteractionState.interactHoverGaze);
                        }
                        else
                        {
                            if (interact.Interactable) Transition(InteractionState.interactHover);
                        }
                    }
                }
            }
            else
            {
                // The sphere path accepts only gaze objects, so a plain interactable found only by
                // the wider sphere does not start a hover.
                if ((int)(GameManager.Instance.InteractableMask | GameManager.Instance.InteractableFocusMask) ==
                    (((int)GameManager.Instance.InteractableMask | (int)GameManager.Instance.InteractableFocusMask) | 1 << gazeHit.collider.gameObject.layer))
                {
                    Debug.Log(gazeHit.collider.gameObject.name);
                    interactingObject = gazeHit.collider.gameObject;
                    BaseInteraction interact = interactingObject.GetComponent<BaseInteraction>();
                    //transition to gaze hover
                    if (gazeHitFound && interact != null)
                    {
                        if (interact.GazeInteract)
                        {
                            if (interact.Interactable)
                            {
                                Debug.Log("going to hover gaze");
                                Transition(InteractionState.interactHoverGaze);
                            }
                        }
                    }
                }
            }

            return;
        }
        else if (Input.GetButtonDown("Interact")) //it's not an interactable and you're trying to interact
        {
            // Reached only when both casts miss entirely.
            Transition(InteractionState.cantInteract);
        }

        // Frees a camera that inspect or zoom locked if right click was still held when those
        // states ended.
        if (Input.GetButtonUp("RightClickHold"))
        {
            fpsController.UnlockCamera();
        }
    }

    IEnumerator idle_ExitState()
    {
        yield return null;
    }
    //STATE INTERACT HOVER/////////////////////
    IEnumerator interactHover_EnterState()
    {
        //stop all coroutines but lerping the crosshair
        StopAllCoroutines();

        // The StopAllCoroutines call just before halts any crosshair, panel, position or aperture
        // lerp still running on this component, so this colour lerp is left alone.
        StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.CanInteractCrosshair));

        // The panel fade-in here is undone by LerpHoverPanel(0, 0) in the exit step, under the
        // same Hoverable test.
        if (interactingObject.GetComponent<BaseInteraction>().Hoverable)
        {
            GameGUIManager.Instance.HoverPanel.GetComponentInChildren<Text>().text = interactingObject.GetComponent<BaseInteraction>().HoverText;
            StartCoroutine(GameGUIManager.Instance.LerpHoverPanel(0.5f, 1.0f));
        }

        yield return null;
    }

    /// <summary>
    /// Each frame checks that the crosshair still rests on an interactable layer, and a miss or
    /// another layer goes back to idle. An Interact press acts on whatever the ray hits now, which
    /// may differ from interactingObject.
    /// </summary>
    void interactHover_Update()
    {
        RaycastHit hit = new RaycastHit();
        //get our mask so we only detect our interactables
        int layerMask = (int)GameManager.Instance.InteractableFocusMask | (int)GameManager.Instance.InteractableMask;


        bool hitFound = Physics.Raycast(new Ray(mainCam.transform.position, mainCam.transform.forward), out hit, interactionDistance);

        //in case the hit is behind the player for some reason, transition back to idle so player can look around again
        if (!hitFound)
        {
            Transition(InteractionState.idle);
        }
        //check if the hit is vaild. if so, update info
        else
        {
            Debug.Log(hit.collider.gameObject.name);
            if (layerMask == (layerMask | 1 << hit.collider.gameObject.layer))
            {
                if (Input.GetButtonDown("Interact"))
                {
                    BaseInteraction interact = hit.collider.gameObject.GetComponent<BaseInteraction>();
                    if (interact != null)
                    {
                        //if object is not suppose to be inspected, just do OnInteract()
                        if (interact.Readable)
                        {
                            // Readable is tested before Inspectable and skips OnInteract. The
                            // object is stored so inspectRead can take its PageStrings and read
                            // events.
                            inspectingObject = hit.collider.gameObject;

                            //change state to read if it's readable
                            OpenRead();
                        }
                        else
                        {
                            //do its interaction
                            StartCoroutine(interact.OnInteract());

                            // OnInteract has already started, so an object that is not inspectable
                            // runs its interaction and the state stays in hover.
                            if (interact.Inspectable)
                            {
                                // InspectLevel picks where the object is held and ZoomLevel where
                                // it moves on zoom; levels 2 and 4 give InspectAnchor2 and
                                // InspectAnchor4. Both lookups read an InspectObject on the same
                                // object.
                                inspectingObject = hit.collider.gameObject;

                                //get the anchor we need to inspect
                                inspectAnchor = inspectAnchors[inspectingObject.GetComponent<InspectObject>().InspectLevel - 1];
                                zoomAnchor = inspectAnchors[inspectingObject.GetComponent<InspectObject>().ZoomLevel - 1];

                                //change state to inspect if it's inspectable
                                Transition(InteractionState.inspect);
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("interaction's null");
                        // An interactable layer without a BaseInteraction drops back to idle.
                        Transition(InteractionState.idle);
                    }
                }
            }
            else
            {
                Transition(InteractionState.idle);
            }
        }

        if (Input.GetButtonUp("RightClickHold"))
        {
            fpsController.UnlockCamera();
        }
    }

    /// <summary>
    /// Uses interactingObject chosen in idle, not the object the last ray hit.
    /// </summary>
    IEnumerator interactHover_ExitState()
    {
        if (interactingObject.GetComponent<BaseInteraction>().Hoverable)
        {
            StartCoroutine(GameGUIManager.Instance.LerpHoverPanel(0, 0));
        }
        yield return null;
    }
    //STATE INTERACT GAZE/////////////////////
    IEnumerator interactHoverGaze_EnterState()
    {
        // The start time is the origin of the fill fraction in the update step, and the fill is
        // zeroed so the ring starts empty.
        gazeStartTime = Time.time;
        GameGUIManager.Instance.GazeCrosshair.fillAmount = 0;

        StartCoroutine(GameGUIManager.Instance.LerpGazeCrosshairColor(GameGUIManager.Instance.GazingCrosshair, 1, GameGUIManager.Instance.GazeFadeInTime));
        StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.CanInteractCrosshair));

        BaseInteraction interaction = interactingObject.GetComponent<BaseInteraction>();

        if (interaction != null && interaction.StartGazeEvent != null)
        {
            interaction.StartGazeEvent.Invoke();
        }

        yield return null;
    }

    /// <summary>
    /// The gaze holds only while the sphere keeps hitting the exact object idle chose. Any other
    /// first hit, or a miss, goes to idle, and the exit step then treats the gaze as ended early.
    /// </summary>
    void interactHoverGaze_Update()
    {
        RaycastHit hit = new RaycastHit();

        bool hitFound = Physics.SphereCast(new Ray(mainCam.transform.position, mainCam.transform.forward), 0.5f, out hit, gazeInteractionDistance);

        //reset if the hit is behind the player for some reason, or the contents have changed
        if (!hitFound)
        {
            Transition(InteractionState.idle);
        }
        else if (hit.collider.gameObject != interactingObject)
        {
            Transition(InteractionState.idle);
        }
        //check if the hit is vaild. if so, update info
        else
        {
            //lerp our gaze timer at a set rate    
            float amount = Mathf.Clamp((Time.time - gazeStartTime) / GameGUIManager.Instance.GazeCompleteTime, 0, 1);
            // Fill is elapsed time over GazeCompleteTime, clamped to 0..1. With GazeCompleteTime
            // 2, one second in gives 0.5 and three seconds in gives 1, which fires the
            // interaction.
            GameGUIManager.Instance.GazeCrosshair.fillAmount = amount;

            //if the crosshair is done, do the object interaction
            if (amount == 1)
            {
                // Set before any transition so the exit step sees a completed gaze.
                gazeComplete = true;
                // The component is present here because the hit equals interactingObject, which
                // idle accepted only with a BaseInteraction.
                BaseInteraction interact = hit.collider.gameObject.GetComponent<BaseInteraction>();
                StartCoroutine(interact.OnInteract());

                // Inspectable objects go to inspect using the same level-to-anchor mapping as
                // hover, and all others return to idle.
                if (interact.Inspectable)
                {
                    inspectingObject = hit.collider.gameObject;

                    //get the anchor we need to inspect
                    inspectAnchor = inspectAnchors[inspectingObject.GetComponent<InspectObject>().InspectLevel - 1];
                    zoomAnchor = inspectAnchors[inspectingObject.GetComponent<InspectObject>().ZoomLevel - 1];
                    //change state to inspect
                    Transition(InteractionState.inspect);
                }
                else
                {
                    Transition(InteractionState.idle);
                }
            }
        }
    }

    IEnumerator interactHoverGaze_ExitState()
    {
        //determine if the gaze was completed & turn gaze complete back to false
        BaseInteraction interaction = interactingObject.GetComponent<BaseInteraction>();

        // Early end: the ring snaps to the cancel colour and then fades over GazeFadeOutTime, the
        // main crosshair turns to the cant-interact colour, and EndGazeEarlyEvent fires.
        if (!gazeComplete)
        {
            GameGUIManager.Instance.GazeCrosshair.color = GameGUIManager.Instance.GazeCancelCrosshair;
            StartCoroutine(GameGUIManager.Instance.LerpGazeCrosshairColor(GameGUIManager.Instance.GazeCancelCrosshair, 0, GameGUIManager.Instance.GazeFadeOutTime));
            StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.CantInteractCrosshair));

            if (interaction != null && interaction.EndGazeEarlyEvent != null)
            {
                Debug.Log("gaze ended early");
                interaction.EndGazeEarlyEvent.Invoke();
            }
        }
        else
        {
            // Completed gaze: the ring shows the complete colour and fades out, and the flag is
            // cleared so the next gaze starts incomplete.
            GameGUIManager.Instance.GazeCrosshair.color = GameGUIManager.Instance.GazeCompleteCrosshair;
            StartCoroutine(GameGUIManager.Instance.LerpGazeCrosshairColor(GameGUIManager.Instance.GazeCompleteCrosshair, 0, GameGUIManager.Instance.GazeFadeOutTime));
            StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.InteractingCrosshair));

            gazeComplete = false;

            //activate end gaze event
            if (interaction != null && !interaction.TerminalInteraction && interaction.EndGazeEvent != null)
            {
                interaction.EndGazeEvent.Invoke();
            }
        }

        yield return null;
    }
    //STATE INSPECT////////////////////
    IEnumerator inspect_EnterState()
    {
        //lerp crosshair color
        StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.InteractingCrosshair));
        //make rigidbody kinematic
        inspectingObject.GetComponent<Rigidbody>().isKinematic = true;

        // The held object is kinematic from here until StopInteract in inspect_Update turns
        // physics back on, and zooming does not change this.
        yield return null;
    }

    /// <summary>
    /// StopInteract releases the object: physics resumes, the InspectObject's OnInteract runs and
    /// an impulse throws it forward. The state then waits for the object's Interacting flag to turn
    /// false before it clears inspectingObject and returns to idle.
    /// </summary>
    void inspect_Update()
    {
        //check if we leave inspecting so someone doesn't put their finger to their eye and rip it out
        if (Input.GetButtonDown("StopInteract"))
        {
            InspectObject objectInteraction = inspectingObject.GetComponent<InspectObject>();

            //restore kinematic on some specific objects - allows shaking mason jar
            inspectingObject.GetComponent<Rigidbody>().isKinematic = false;

            //inspect interaction
            if (objectInteraction != null)
            {
                StartCoroutine(objectInteraction.OnInteract());
            }

            // ForceMode.Impulse applies 50 times CamRotationDirection as an immediate momentum
            // change, so lighter objects fly farther.
            inspectingObject.GetComponent<Rigidbody>().AddForce(fpsController.CamRotationDirection * 50, ForceMode.Impulse);
        }

        //change state based on events
        if (inspectingObject != null && inspectingObject.GetComponent<BaseInteraction>().Interacting == false)
        {
            // Cleared before the transition so the rotation block below skips the object in the
            // same frame.
            inspectingObject = null;

            Transition(InteractionState.idle);
        }

        //rotate zee object
        if (Input.GetButtonDown("RightClickHold"))
        {
            // Locking on press and unlocking on release bracket the drag, so mouse movement turns
            // the object instead of the view.
            fpsController.LockCamera();
        }

        if (Input.GetButton("RightClickHold"))
        {
            // Mouse X, negated, spins the object about the anchor's up axis and Mouse Y tilts it
            // about the anchor's right axis, so turning follows the player's view, not the
            // object's own axes.
            float rotationY = Time.deltaTime * rotateSpeed * Input.GetAxis("Mouse Y");
            float rotationX = Time.deltaTime * rotateSpeed * Input.GetAxis("Mouse X");

            if (inspectingObject != null)
            {
                inspectingObject.transform.RotateAround(inspectAnchor.transform.up, -rotationX);
                inspectingObject.transform.RotateAround(inspectAnchor.transform.right, rotationY);
            }
        }
        if (Input.GetButtonUp("RightClickHold"))
        {
            fpsController.UnlockCamera();
        }

        //zoom
        if (Input.GetButtonDown("Zoom"))
        {
            Transition(InteractionState.inspectZoom);
        }
    }

    IEnumerator inspect_ExitState()
    {
        yield return null;
    }
    //STATE INSPECTZOOM/////////////////////
    IEnumerator inspectZoom_EnterState()
    {
        //change layer of the inspecting object & it's childrens so that it doesn't zoom with its parent
        inspectingObjectLayer = inspectingObject.layer;
        // A foreach over a Transform visits only direct children, so deeper descendants keep their
        // own layer.
        inspectingObject.layer = LayerMask.NameToLayer("Zoomed");

        foreach (Transform child in inspectingObject.transform)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Zoomed");
        }

        // Stopping coroutines before starting the two lerps halts a zoom-out still running from an
        // earlier exit; if it ran after, it would also stop the new lerps.
        StopAllCoroutines();


        //lerp the inspect object to the zoom anchor
        StartCoroutine(lerpPosition(inspectAnchor, zoomAnchor));

        //lerp things
        //DOF
        StartCoroutine(lerpAperture(apertureMin, apertureMax));

        yield return null;
    }

    /// <summary>
    /// Zoom works as a hold: releasing the button returns to inspect, whose exit lerps back.
    /// Rotation still uses inspectAnchor's axes, as in inspect_Update.
    /// </summary>
    void inspectZoom_Update()
    {
        if (Input.GetButtonUp("Zoom"))
        {
            Transition(InteractionState.inspect);
        }

        if (Input.GetButtonDown("RightClickHold"))
        {
            fpsController.LockCamera();
        }

        if (Input.GetButton("RightClickHold"))
        {
            float rotationY = Time.deltaTime * rotateSpeed * Input.GetAxis("Mouse Y");
            float rotationX = Time.deltaTime * rotateSpeed * Input.GetAxis("Mouse X");

            if (inspectingObject != null)
            {
                inspectingObject.transform.RotateAround(inspectAnchor.transform.up, -rotationX);
                inspectingObject.transform.RotateAround(inspectAnchor.transform.right, rotationY);
            }
        }

        if (Input.GetButtonUp("RightClickHold"))
        {
            fpsController.UnlockCamera();
        }
    }

    IEnumerator inspectZoom_ExitState()
    {
        //set our layer back to what it was originally
        inspectingObject.layer = inspectingObjectLayer;
        // Each direct child gets the parent's saved layer, not a value of its own.
        foreach (Transform child in inspectingObject.transform)
        {
            child.gameObject.layer = inspectingObjectLayer;
        }

        //lerp pos away from zoom anchor
        StartCoroutine(lerpPosition(zoomAnchor, inspectAnchor));

        //lerp things
        //DOF
        StartCoroutine(lerpAperture(apertureMax, apertureMin));

        yield return null;
    }
    //STATE INSPECTREAD/////////////////////
    IEnumerator inspectRead_EnterState()
    {
        // The object reached here only after its BaseInteraction reported Readable, so the
        // component is present for PageStrings.
        BaseInteraction inspectObject = inspectingObject.GetComponent<BaseInteraction>();

        // Halts running lerps so a lerpAperture cannot overwrite the aperture set directly below.
        StopAllCoroutines();

        //open read panel
        GameGUIManager.Instance.SetReadPanelTexts(inspectObject.PageStrings);
        GameGUIManager.Instance.ReadPanel.OpenRead();

        //show the read panel with only the read button
        GameGUIManager.Instance.Show("ReadPanel");

        //lerp things
        //DOF
        depthOfField1.aperture = apertureMax;
        depthOfField2.aperture = apertureMax;

        if (inspectObject != null && inspectObject.StartReadEvent != null)
        {
            inspectObject.StartReadEvent.Invoke();
        }

        // The controller is paused and the camera locked while the cursor is shown and confined to
        // the window for the read panel.
        fpsController.PauseController();
        fpsController.LockCamera();

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;

        yield return null;
    }

    void inspectRead_Update()
    {
        // Pause ends reading except in the scene named Scene6bLayout, where leaving relies on
        // CloseRead.
        if (Application.loadedLevelName != "Scene6bLayout" && Input.GetButtonDown("Pause"))
        {
            Transition(InteractionState.idle);
        }
    }

    /// <summary>
    /// Undoes the enter step: the panel is hidden, the aperture returns to min, EndReadEvent fires,
    /// the controller resumes and the cursor is hidden but stays confined.
    /// </summary>
    IEnumerator inspectRead_ExitState()
    {
        //hide the read panel
        GameGUIManager.Instance.Hide("ReadPanel");

        BaseInteraction inspectObject = inspectingObject.GetComponent<BaseInteraction>();
        Debug.Log("lerping aperature out");
        //lerp things
        //DOF
        depthOfField1.aperture = apertureMin;
        depthOfField2.aperture = apertureMin;

        if (inspectObject != null && inspectObject.EndReadEvent != null)
        {
            inspectObject.EndReadEvent.Invoke();
        }

        fpsController.UnpauseController();
        fpsController.UnlockCamera();

        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;

        yield return null;
    }

    //STATE CANTINTERACT//////////////////
    IEnumerator cantInteract_EnterState()
    {
        StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.CantInteractCrosshair));

        // Shows the cant-interact colour for CrossHairChangeTime seconds, then returns to idle on
        // its own.
        yield return new WaitForSeconds(GameGUIManager.Instance.CrossHairChangeTime);
        Transition(InteractionState.idle);

        yield return null;
    }

    void cantInteract_Update()
    {

    }

    IEnumerator cantInteract_ExitState()
    {
        yield return null;
    }

    //---------------------------------------------------------------HELPER FUNCS
    private void setRefs()
    {
        //get the fps controller of the player
        fpsController = GetComponent<FPSController>();

        GameGUIManager.Instance.GazeCrosshair = GameGUIManager.Instance.GazeCrosshair;
    }

    /// <summary>
    /// The start position is read once, but the end anchor is re-read each step, so the object
    /// follows an anchor that moves with the player. With inspectZoomTime 0.5 and a delta of 0.02,
    /// t rises by 0.04 a step and the loop ends after about 26 steps. SmoothStep eases both ends
    /// and clamps t, so the last step lands on the anchor.
    /// </summary>
    private IEnumerator lerpPosition(GameObject start, GameObject end)
    {
        float t = 0.0f;
        float seconds = inspectZoomTime;

        Vector3 startPosition = start.transform.position;
        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            if (inspectingObject != null)
            {
                inspectingObject.transform.position = Vector3.Lerp(startPosition, end.transform.position, Mathf.SmoothStep(0, 1.0f, t)); // Set our position as a fraction of the distance between the markers.
            }
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    /// <summary>
    /// Same timing as lerpPosition but linear. Mathf.Lerp clamps t, so the last pass writes exactly
    /// end; from 1 to 5, t = 0.5 gives 3.
    /// </summary>
    private IEnumerator lerpAperture(float start, float end)
    {
        float t = 0.0f;
        float seconds = inspectZoomTime;
        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            depthOfField1.aperture = Mathf.Lerp(start, end, t);
            depthOfField2.aperture = Mathf.Lerp(start, end, t);
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    //---------------------------------------------------------------TRANSITION FUNCTIONS
    public void CloseRead()
    {
        Transition(InteractionState.idle);
    }

    /// <summary>
    /// Called by interactHover_Update once inspectingObject is set; inspectRead is registered only
    /// from interactHover.
    /// </summary>
    public void OpenRead()
    {
        Transition(InteractionState.inspectRead);
    }
}
