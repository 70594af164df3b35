using UnityEngine;

public class BroadCastOnKey : MonoBehaviour {

    public KeyCode key;
    public string message;
    public string param;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // True only on the press frame, so holding the key broadcasts once.
        if (Input.GetKeyDown(key))
        {
            Messenger.Broadcast<string>(message, param);
        }

    }
}
