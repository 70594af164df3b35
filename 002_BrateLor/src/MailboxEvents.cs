/*
 * Opening the mailbox plays its animation, makes the linked interaction repeatable, and swaps the
 * mailbox's own mesh collider for the letter's collider.
 */
using UnityEngine;

public class MailboxEvents : MonoBehaviour
{
    [SerializeField]
    private InteractionEvent interaction;
    [SerializeField]
    private GameObject       letterInteractCollider;
    [SerializeField]
    private Animation        anim;
    bool                     toggled = false;

    public void OpenMailbox()
    {
        anim.Play();
        interaction.SetInteractable(true);
        interaction.SetOneShot(false);
        // A MeshCollider must be on this same object.
        GetComponent<MeshCollider>().enabled = false;
        letterInteractCollider.SetActive(true);
    }
}
