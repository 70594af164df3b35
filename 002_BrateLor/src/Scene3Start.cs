/*
 * When the scene starts, turns off flower music, plays Ambient3Loop looping, and turns on the
 * narrator anchored at the newspaper.
 */
using UnityEngine;

public class Scene3Start : MonoBehaviour
{
	[SerializeField]
	private Transform newsPaperAnchor;

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient3Loop"];
		NewConductor.Instance.PlayNextClip(0.0f, 0.2f, nextClip, true);
		GameManager.Instance.OmniNarratorActive = true;
		GameManager.Instance.SetOmNarAnchor(newsPaperAnchor);
	}

	void Update()
	{
		
	}
}
