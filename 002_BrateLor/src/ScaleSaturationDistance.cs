using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ScaleSaturationDistance : MonoBehaviour {

	[SerializeField] private ColorCorrectionCurves colorCorrection;

	//Saturation from 0 to 1
	[SerializeField] private float minSaturation;
	[SerializeField] private float maxSaturation;

    //Used to determine when to start scaling saturation
	[SerializeField] float minDistance;
	[SerializeField] float maxDistance;

	//The object that "scales" will use to scale down 
	[SerializeField] public Transform AnchorObject;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		minSaturation = GameManager.Instance.CurrentMinimumSaturation;
		// Reports the value set last frame, before this frame's update.
		GameManager.Instance.CurrentSaturation = colorCorrection.saturation;
		// At exactly minDistance or maxDistance no branch matches, and saturation keeps last
		// frame's value.
		float dist = Vector3.Distance (transform.position, AnchorObject.position);
		//If between the min and max distance, scale saturation to the distance
		if (dist < maxDistance && dist > minDistance) {
			// Distances are passed max-first, so the mapping is inverted: nearer means more
			// saturated. E.g. saturation 0..1, distance 2..10, dist 4: (4-10)*1/(2-10) = 0.75.
			float toSet = convertRangeTwoToRangeOne (minSaturation, maxSaturation, maxDistance, minDistance, dist);
			colorCorrection.saturation = toSet;
		} else if (dist > maxDistance) {//If further than the max distance, set saturation to the minimum
			colorCorrection.saturation = minSaturation;
		} else if (dist < minDistance) {//If closer than the minimum, set saturation to the maximum
			colorCorrection.saturation = maxSaturation;
		}

	}

	//External call to set the Anchor object
	public void SetAnchor(Transform toSet) {
		GameManager.Instance.SetToMaxSaturation ();
		AnchorObject = toSet;
	}
	//Used to correlate a value in one range to a value in another
	//ParameterOne and Two correspond to a range separated by a value, and
	//CurrentTwo is a value between them, this
	//means that the method will return CurrentOne, which is a value WITHIN
	//RangeOne, that correlates to CurrentTwo
	private float convertRangeTwoToRangeOne(float minOne, float maxOne, float minTwo, float maxTwo, float currentTwo) {
		float value = 0;
		// Equal minTwo and maxTwo divide by zero, giving infinity or NaN.
		value = (currentTwo - minTwo)* (maxOne - minOne) / (maxTwo - minTwo) + minOne;
		return value;
    }

}
