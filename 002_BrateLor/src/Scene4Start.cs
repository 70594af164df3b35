/*
 * When the scene starts, turns off flower music, plays Ambient4Loop looping, and turns on the
 * narrator anchored at the mailbox.
 */
using UnityEngine;

public class Scene4Start : MonoBehaviour
{
	[SerializeField]
	private Transform mailboxAnchor;

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient4Loop"];
		NewConductor.Instance.PlayNextClip(0.0f, 0.2f, nextClip, true);
		GameManager.Instance.OmniNarratorActive = true;
		GameManager.Instance.SetOmNarAnchor(mailboxAnchor);
	}

	void Update()
	{
		
	}
}
