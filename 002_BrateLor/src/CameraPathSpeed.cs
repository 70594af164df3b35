/*
 * A path point that carries a speed value.
 */
using UnityEngine;

public class CameraPathSpeed : CameraPathPoint
{
	public float _speed = 1;
	public float speed {
		get {return _speed;}
		// Zero or negative input, such as -3, becomes 0.0000001.
		set {_speed = Mathf.Max(value, 0.0000001f);}
	}
}
