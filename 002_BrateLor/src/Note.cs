using UnityEngine;

/// <summary>
/// Data-only component with no methods; it only stores two strings.
/// </summary>
[AddComponentMenu("Note/Add Note")]
public class Note : MonoBehaviour 
{
    public string title = "Note title";				// The title of the note.
    public string note = "Your note here!";			// The text of the note.
}
