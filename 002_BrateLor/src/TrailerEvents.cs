/*
 * Pressing 1 plays the camera path; StartLerp waits three seconds, then raises colour-correction
 * saturation from 0 to 1.5 over lerpSatTime seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class TrailerEvents : MonoBehaviour
{
	[SerializeField]
	private ColorCorrectionCurves satCurves;

	[SerializeField]
	private float lerpSatTime;

	[SerializeField]
	private CameraPathAnimator camPath;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			camPath.Play();
		}
	}

	public void StartLerp()
	{
		StartCoroutine(lerpSaturation());
	}

	private IEnumerator lerpSaturation()
	{
		yield return new WaitForSeconds(3.0f);
		float t = 0.0f;
		float seconds = lerpSatTime;
		while (t <= 1.0f)
		{
			// With lerpSatTime 2, t reaches 1 after about 2 s; the pass that pushes t past 1 still
			// sets 1.5, since Lerp clamps t.
			t += Time.deltaTime / seconds;
			satCurves.saturation = Mathf.Lerp(0.0f, 1.5f, t);
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}
}
