/*
 * When the scene starts, shows the main menu's start-game curtain panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneStartLoad : MonoBehaviour
{
	public SceneStartLoad()
	{

	}

	void Awake()
	{
	}

	void Start()
	{
		MainMenuGUIManager.Instance.Show("StartGameCurtain");
	}
}
