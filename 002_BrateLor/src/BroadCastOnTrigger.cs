/*
 * Broadcasts the serialized message via Messenger whenever a collider enters this trigger.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class BroadCastOnTrigger : MonoBehaviour {

    [SerializeField] string message;

    private void OnTriggerEnter()
    {
        Messenger.Broadcast(message);
    }
}
