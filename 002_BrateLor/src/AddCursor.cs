using UnityEngine;

public class AddCursor : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Cursor.visible = true;
        // Confined keeps the now visible cursor inside the game window.
        Cursor.lockState = CursorLockMode.Confined;
    }
	
    // Update is called once per frame
    void Update () {
	}
}
