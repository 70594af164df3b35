using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PingPongSaturation : MonoBehaviour {

    [SerializeField] ColorCorrectionCurves colorCorrection;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Rises 0 to 1 over five seconds, then falls; t=7 gives 3/5=0.6.
        colorCorrection.saturation = Mathf.PingPong(Time.time, 5.0f) /5.0f;
	}
}
