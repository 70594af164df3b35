using UnityEngine;

public class RemoveCursor : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Hides the cursor once on start; nothing here shows it again.
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
