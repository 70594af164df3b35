using UnityEngine;
using UnityEngine.Events;

public class leverSystem : MonoBehaviour {

	[System.Serializable]
	public class LeverClickedEvent : UnityEvent<bool>{}

	private bool previousState = false;
	private bool currentState = false;
	private bool moving = false;
	/// <summary>
	/// Angle in degrees: -40 is the false position, 40 the true one.
	/// </summary>
	private float movement = -40f;
	/// <summary>
	/// At 0 a swing never finishes, so every later click is ignored.
	/// </summary>
	public float speed = 0f;
	[SerializeField]
	private LeverClickedEvent onClick = new LeverClickedEvent();

	// Use this for initialization
	void Start () {
		transform.localRotation = Quaternion.Euler (movement, 0f, 0f);
	}
	
	// Update is called once per frame
	void Update () {

		if (moving == true) {

			// Check the sign of the rotation
			float beforeSign = Mathf.Sign(movement);

			// Rotate towards the opposite state
			movement += Time.deltaTime*(previousState == true ? -1 : 1) * speed;

			// Rotate the lever
			transform.rotation = Quaternion.Euler(new Vector3(movement, 0, 0));

			// Check if it is rotated all the way
			if ((movement > 40f && previousState == false) || (movement < -40f && previousState == true)) {
				// The angle may pass 40 by one frame's step; it is not clamped.
				currentState = !previousState;
				moving = false;
			}

			// If the sign has changed (we have passed the midde point) invoke onClick
			if (Mathf.Sign(movement) != beforeSign) {
				// Fires once per swing, at the zero crossing, before the swing ends.
				onClick.Invoke(!previousState);
			}

			// Update rotation
			transform.localRotation = Quaternion.Euler (movement, 0f, 0f);
		}

	}

	public void OnPointerClick() {
		// Invert rotation
		if (moving == false) {
			// Clicks during a swing do nothing.
			previousState = currentState;
			moving = true;
		}
	}
}
