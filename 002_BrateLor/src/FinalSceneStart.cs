/*
 * Shows the post-game panel when the scene starts; Update does nothing.
 */
using UnityEngine;

public class FinalSceneStart : MonoBehaviour
{
	public FinalSceneStart()
	{

	}

	void Start()
	{
		GameGUIManager.Instance.Show("PostGamePanel");
	}

	void Update()
	{
		
	}
}
