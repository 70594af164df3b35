/*
 * Drives the depth-of-field focal length each frame from the distance between this object and an
 * anchor transform. Inside the intensity band the distance is remapped linearly onto the
 * focal-length range, and outside it the focal length is held at one end of that range.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ScaleDoFDistance : MonoBehaviour {

    [SerializeField] DepthOfField depthOfField;
    [SerializeField] float minDoFDistance;
    [SerializeField] float maxDoFDistance;
    [SerializeField] float maxIntensityDistance;
    [SerializeField] float minIntensityDistance;
    [SerializeField] Transform anchorObject;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        float currentDistance = Vector3.Distance(transform.position, anchorObject.position);

        // The band needs maxIntensityDistance below minIntensityDistance and is open at both ends,
        // so a distance exactly on either bound leaves focalLength unchanged that frame.
        if (currentDistance < minIntensityDistance && currentDistance > maxIntensityDistance)
        {

            float newDoFDistance = convertRangeTwoToRangeOne(minDoFDistance, maxDoFDistance, minIntensityDistance, maxIntensityDistance, currentDistance);
            depthOfField.focalLength = newDoFDistance;

        }
        else if(currentDistance > minIntensityDistance)
        {
            depthOfField.focalLength = minDoFDistance;
        }
        else if(currentDistance < maxIntensityDistance)
        {
            depthOfField.focalLength = maxDoFDistance;
        }
    }

    /// <summary>
    /// Linear remap: with range one 2..10, range two 8..4 and current 6, (6-8)*8/(4-8)+2 gives 6.
    /// </summary>
    float convertRangeTwoToRangeOne(float minOne, float maxOne, float minTwo, float maxTwo, float currentTwo)
    {
        float newOne = 0;

        newOne = (((currentTwo - minTwo) * (maxOne - minOne)) / (maxTwo - minTwo) + minOne);

        return newOne;
    }
    
}
