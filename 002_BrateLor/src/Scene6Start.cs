/*
 * When the scene starts, turns off flower music and plays Ambient6Loop looping; the narrator
 * setting is left untouched.
 */
using UnityEngine;

public class Scene6Start : MonoBehaviour
{
	public Scene6Start()
	{

	}

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		AudioClip nextClip = GameManager.Instance.ClipsDictionary["Ambient6Loop"];
		NewConductor.Instance.PlayNextClip(0.0f, 0.2f, nextClip, true);
	}

	void Update()
	{
		
	}
}
