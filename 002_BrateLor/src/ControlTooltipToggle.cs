using UnityEngine;
using TMPro;


public class ControlTooltipToggle : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Called only once, in Start; Update never shows it again.
        GameGUIManager.Instance.ControlTooltip(6.0f, 5.0f);
    }
	
    // Update is called once per frame
    void Update () {
	
	}
}
