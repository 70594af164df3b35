/*
 * Awake starts the main menu's curtain lerp from 0 to 1 and shows the curtain, crosshairs and
 * interact panel; Start then turns off flower music and the narrator.
 */
using UnityEngine;

public class DiscoveryCStart : MonoBehaviour
{
	public DiscoveryCStart()
	{

	}

	void Awake()
	{
		StartCoroutine(MainMenuGUIManager.Instance.LerpStartGameCurtain(0.0f, 1.0f, true));
		GameGUIManager.Instance.Show("Curtain");
		GameGUIManager.Instance.Show("Crosshair");
		GameGUIManager.Instance.Show("GazeCrosshair");
		GameGUIManager.Instance.Show("InteractPanel");
	}

	void Start()
	{
		NewConductor.Instance.FlowerMusic = false;
		GameManager.Instance.OmniNarratorActive = false;
	}

	void Update()
	{
		
	}
}
