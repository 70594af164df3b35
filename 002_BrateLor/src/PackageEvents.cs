/*
 * Package callbacks for its inspect object. The first-interact event is swapped as the scene moves
 * on, and the pickup and drop events are wired to guarded callbacks. Those callbacks raise the
 * pre-completion events until CompleteInteraction sets the one-way flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class PackageEvents : MonoBehaviour
{
    [SerializeField]
    private InspectObject interaction;
    [SerializeField]
    private UnityEvent      focusSpiderlilyToPackage;
    [SerializeField]
    private UnityEvent      secondPackageInteract;
    [SerializeField]
    private UnityEvent      interactionComplete;
    [SerializeField]
    private UnityEvent      preInteractionCompletePickup;
    [SerializeField]
    private UnityEvent      preInteractionCompleteDrop;

    private bool            interactionIsComplete = false;

    public void CompleteInteraction()
    {
        interactionIsComplete = true;
        interactionComplete.Invoke();
    }

    public void AttemptPickup()
    {
        // After completion, pickups raise nothing here.
        if (interactionIsComplete == true)
            return;

        preInteractionCompletePickup.Invoke();
    }

    public void AttemptDrop()
    {
        if (interactionIsComplete == true)
            return;

        preInteractionCompleteDrop.Invoke();
    }


    public void SpiderlilyToPackage() {
        // The serialized event is assigned by reference, so the inspect object invokes this same
        // event instance.
        interaction.FirstInteractEvent = focusSpiderlilyToPackage;
    }

    public void SetSecondInteract() {
        Debug.Log("set second");
        // Replaces the first-interact event from SpiderlilyToPackage, so whichever of the two ran
        // last takes effect.
        interaction.FirstInteractEvent = secondPackageInteract;
        // New instances clear any inspector listeners on the start and end events, and repeated
        // calls do not stack listeners.
        interaction.StartInspectEvent  = new UnityEvent();
        interaction.StartInspectEvent.AddListener(AttemptPickup);
        interaction.EndInspectEvent    = new UnityEvent();
        interaction.EndInspectEvent.AddListener(AttemptDrop);
    }
}
