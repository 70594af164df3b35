using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component currently does nothing.
/// </summary>
public class SFXManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
