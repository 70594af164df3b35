/*
 * When the scene starts, shows the post-game panel and then calls its EndGame.
 */
using UnityEngine;

public class DemoEndSceneStart : MonoBehaviour
{
	public DemoEndSceneStart()
	{

	}

	void Start()
	{
		GameGUIManager.Instance.Show("PostGamePanel");
		GameGUIManager.Instance.PostGamePanel.EndGame();
	}
}
