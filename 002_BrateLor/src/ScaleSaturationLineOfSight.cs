using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ScaleSaturationLineOfSight : MonoBehaviour {

	[SerializeField] ColorCorrectionCurves colorCorrection;

	//The target object, which is the point of focus. 
	[SerializeField] Transform targetObject;
	//Camera
	[SerializeField] GameObject cam;

	//Maximum angle between the direction the camera is facing and the target. If the angle is higher
	//the the max angle, saturation will be set to the minimum.
	//If the angle is lower than the min angle, saturation will be set to the maximum
	[SerializeField] float maxAngle;
	[SerializeField] float minAngle;
	//The distance range from the target object within which saturation is scaled
	[SerializeField] float maxThreshholdDistance;
	[SerializeField] float minThreshholdDistance;
	//Same as before, at distance/angle extremes, values are set to mins/max, and
	//at "middle" angles/distance, scales them down appropriately (creating a gradient)
	[SerializeField] float minSaturation;
	[SerializeField] float maxSaturation;

	//Curve used to scale the saturation
	[SerializeField] AnimationCurve saturationCurve;

	// Use this for initialization
	void Start () {
		// These four replace the serialized inspector values with GameManager's at startup.
		minThreshholdDistance = GameManager.Instance.MinSaturationDistance;
		maxThreshholdDistance = GameManager.Instance.MaxSaturationDistance;

		minAngle = GameManager.Instance.MinSaturationAngle;
		maxAngle = GameManager.Instance.MaxSaturationAngle;

	}
	
	// Update is called once per frame
	void Update () {
		minSaturation = GameManager.Instance.CurrentMinimumSaturation;
		// Reports the value set last frame, before this frame's update.
		GameManager.Instance.CurrentSaturation = colorCorrection.saturation;

		//Sqrmag is fairly inexpensive compared to magnitude
		float sqrDistance = Vector3.SqrMagnitude (targetObject.transform.position - transform.position);

		//Doing a distance check first to avoid unnecessary calculations
		if (sqrDistance < maxThreshholdDistance*maxThreshholdDistance) {

			float distProp = 0;
			//When object is within the minimum threshhold distance, set the distance proportion to 1, which will
			//essentially not alter saturation at all, and the only saturation that will be changed will be according to angle
			if (sqrDistance < minThreshholdDistance*minThreshholdDistance) {
				distProp = 1;
				// Logs every frame while inside the minimum distance.
				Debug.Log ("within min distance");
			}else {
				//Otherwise, set the distance proportion based on what proportion of 
				//the range the current distance is in, meaning the saturation will still be scaled
				//by this value down the road. 
				distProp = 1-MathHelper.ConvertRangeTwoToRangeOne (0,1,minThreshholdDistance*minThreshholdDistance, maxThreshholdDistance*maxThreshholdDistance , sqrDistance);
			}

			//distProp is only used right before being assigned to saturation.

			Vector3 direction = cam.transform.forward; //dir

			//boundary = targetobject, camera
			Vector3 target = targetObject.position-cam.transform.position; //dis

			if (GameManager.Instance.DebugRays) {
				Debug.DrawRay (cam.transform.position, target, Color.green);
			}

			//Angle in degrees between the camera direction and the target
			float angle = Vector3.Angle (direction.normalized, target.normalized);

			// At exactly minAngle or maxAngle no branch runs, so last frame's saturation is
			// multiplied by distProp again.
			if(angle > minAngle && angle < maxAngle){
				// Angle and range are both shifted by minAngle so the range starts at 0.
				colorCorrection.saturation = MathHelper.ConvertRangeTwoToRangeOneExponentialDecay( minSaturation, 
					maxSaturation, 0, maxAngle-minAngle, angle-minAngle,
					2);
			}
			else if(angle < minAngle){
				colorCorrection.saturation = maxSaturation;
			}else if (angle > maxAngle){
				colorCorrection.saturation = minSaturation;
			}

			// Distance falloff is applied after the angle result and can push it below
			// minSaturation, hence the clamp.
			float value = colorCorrection.saturation*distProp;

			colorCorrection.saturation = value;
			if (value < minSaturation) {
				colorCorrection.saturation = minSaturation;
			}

		} else {
			//If the distance isn't within the programmed triggerzone,
			//set the saturation to the minimum
			colorCorrection.saturation = minSaturation;
		}
	}

	private float convertRangeTwoToRangeOne(float minOne, float maxOne, float minTwo, float maxTwo, float currentTwo) {
		float value = 0;
		value = (currentTwo - minTwo)* (maxOne - minOne) / (maxTwo - minTwo) + minOne;
		return value;
	}
}
