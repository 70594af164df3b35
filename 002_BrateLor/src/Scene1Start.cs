/*
 * Plays the Ambient1Pre intro with flower music and the narrator anchored on the spiderlily, then
 * switches to the looping Ambient1Loop clip.
 */
using UnityEngine;

public class Scene1Start : MonoBehaviour
{
	[SerializeField]
	private Transform spiderlilyTransform;

	private float musicCountdown;

	void Start()
	{
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient1Pre"];
		musicCountdown = nextClip.length - 0.5f;
		NewConductor.Instance.PlayNextClip(0.5f, 0.5f, nextClip, false);
		NewConductor.Instance.FlowerMusic = true;
		GameManager.Instance.OmniNarratorActive = true;
		GameManager.Instance.SetOmNarAnchor(spiderlilyTransform);
	}

	void Update()
	{
		musicCountdown -= Time.deltaTime;
		// Fires about one second before the current clip ends: a 10 s clip sets the countdown to
		// 9.5, which drops below 0.5 after 9 s; the loop is then requested again every cycle.
		if (musicCountdown < 0.5f)
		{
			AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient1Loop"];
			musicCountdown = nextClip.length - 0.5f;
			NewConductor.Instance.PlayNextClip(0.5f, 0.5f, nextClip, true);
		}
	}
}
