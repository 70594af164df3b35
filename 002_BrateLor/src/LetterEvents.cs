/*
 * Letter callbacks for its inspect object. After SetSecondInteract rewires the inspect start and
 * end events, every pickup or drop raises the pre-completion events until CompleteInteraction sets
 * the flag; from then on they do nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class LetterEvents : MonoBehaviour
{
    [SerializeField]
    private InspectObject interaction;
    [SerializeField]
    private UnityEvent      secondLetterInteract;
    [SerializeField]
    private UnityEvent      interactionComplete;
    [SerializeField]
    private UnityEvent      preInteractionCompletePickup;
    [SerializeField]
    private UnityEvent      preInteractionCompleteDrop;
    
    /// <summary>
    /// Nothing in this class clears it, so completion is one-way.
    /// </summary>
    private bool            interactionIsComplete = false;


    /// <summary>
    /// Replaces the inspect start and end events with the guarded pickup and drop callbacks for
    /// later inspections.
    /// </summary>
    public void SetSecondInteract() {
        // Assigning a new UnityEvent drops any listeners set earlier, and calling this twice does
        // not add duplicate listeners.
        interaction.StartInspectEvent = new UnityEvent();
        interaction.StartInspectEvent.AddListener(AttemptPickup);
        interaction.EndInspectEvent = new UnityEvent();
        interaction.EndInspectEvent.AddListener(AttemptDrop);
    }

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
}
