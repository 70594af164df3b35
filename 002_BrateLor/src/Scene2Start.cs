/*
 * When the scene starts, turns off flower music, plays Ambient2Loop looping, and turns on the
 * narrator anchored at the first trashcan zone.
 */
using UnityEngine;

public class Scene2Start : MonoBehaviour
{
	[SerializeField]
	private Transform trashcanZone1;

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient2Loop"];
		NewConductor.Instance.PlayNextClip(0.0f, 0.2f, nextClip, true);
		GameManager.Instance.OmniNarratorActive = true;
		GameManager.Instance.SetOmNarAnchor(trashcanZone1);
	}

	void Update()
	{
		
	}
}
