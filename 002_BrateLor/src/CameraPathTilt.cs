/*
 * A path point that stores a tilt value, which defaults to 60.
 */
using UnityEngine;

public class CameraPathTilt : CameraPathPoint
{
	public float tilt = 60.0f;
}
