/*
 * When the scene starts, turns off flower music, plays the AmbientHomeLoop clip looping through
 * the conductor, and turns the narrator off.
 */
using UnityEngine;

public class DiscoveryStart : MonoBehaviour
{
	public DiscoveryStart()
	{

	}

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["AmbientHomeLoop"];
		NewConductor.Instance.PlayNextClip(0.0f, 0.2f, nextClip, true);
		GameManager.Instance.OmniNarratorActive = false;
	}

	void Update()
	{
		
	}
}
