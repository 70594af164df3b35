/*
 * Registers this object and its first selected control with the manager on Awake, logging an error
 * on failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterGUI : MonoBehaviour {
	[SerializeField]
	private GUIManager manager;

	[SerializeField]
	private GameObject firstSelected;
	// Use this for initialization
	void Awake () {
		try {
			manager.Register(this.gameObject, firstSelected);
		} catch {
			Debug.LogError("Could not register " + this.gameObject.name + " with ");
		}
	}
}
