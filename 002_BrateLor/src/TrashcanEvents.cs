/*
 * Trashcan callbacks keep one completion latch: pickup and drop attempts raise their
 * pre-completion events only until CompleteInteraction runs.
 */
using UnityEngine;
using UnityEngine.Events;

public class TrashcanEvents : MonoBehaviour
{

    [SerializeField]
    private InspectObject   trashcan1;
    [SerializeField]
    private InspectObject   trashcan2;
    [SerializeField]
    private UnityEvent      interactionComplete;
    [SerializeField]
    private UnityEvent      preInteractionCompletePickup;
    [SerializeField]
    private UnityEvent      preInteractionCompleteDrop;

    /// <summary>
    /// Set only by CompleteInteraction and never cleared, so once complete, AttemptPickup and
    /// AttemptDrop stay silent.
    /// </summary>
    private bool            interactionIsComplete = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Sets the flag before invoking, so listeners that call AttemptPickup or AttemptDrop are
    /// already blocked.
    /// </summary>
    public void CompleteInteraction() {
        interactionIsComplete = true;
        interactionComplete.Invoke();
    }

    public void AttemptPickup() {
        if (interactionIsComplete == true)
            return;
        preInteractionCompletePickup.Invoke();
    }

    public void AttemptDrop() {
        if (interactionIsComplete == true)
            return;
        preInteractionCompleteDrop.Invoke();
    }
}
