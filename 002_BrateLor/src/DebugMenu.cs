using System.Collections.Generic;
using UnityEngine;

public class DebugMenu : MonoBehaviour {

	//Mesh renderers of the trigger zones
	[SerializeField] public List<MeshRenderer> TriggerZones;

	private bool debugRaysToggle;
	private bool triggerZonesToggle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//Turns debugging rays on or off
	public void ToggleDebugRays(){
		// The local flag, starting false, is what flips, so the first call turns rays on whatever
		// GameManager holds.
		debugRaysToggle = !debugRaysToggle;
		GameManager.Instance.DebugRays = debugRaysToggle;
	}

	//Turns trigger zone mesh renderers on or off
	public void ToggleTriggerZones(){
		triggerZonesToggle = !triggerZonesToggle;
		// All zones get the same state from the flag, so the first call enables every one.
		foreach (MeshRenderer trigger in TriggerZones) {
			trigger.enabled = triggerZonesToggle;
		}
	}

	//Restarts the scene
	public void RestartGame(){
		// Always loads this named scene, not whichever scene is active.
		Application.LoadLevel ("Scene1Layout");
	}

	//Quits the game
	public void QuitGame(){
		Application.Quit ();
	}

	//Used for DEV purposes, to warp to different scenes to test different things
	public void WarpScene(string sceneName){
		Application.LoadLevel (sceneName);
	}
}
