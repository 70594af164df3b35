/*
 * When the scene starts, turns off flower music, plays Ambient5Loop looping, turns on the narrator
 * anchored at the package, and starts the rain sound.
 */
using UnityEngine;

public class Scene5Start : MonoBehaviour
{
	[SerializeField]
	private Transform package;

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient5Loop"];
		NewConductor.Instance.PlayNextClip(0.0f, 0.2f, nextClip, true);
		GameManager.Instance.OmniNarratorActive = true;
		GameManager.Instance.SetOmNarAnchor(package);
		GameManager.Instance.PlayRain("Rain");
	}

	void Update()
	{
		
	}
}
