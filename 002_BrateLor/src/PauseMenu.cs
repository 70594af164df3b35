/*
 * Pause menu flow. PauseGame frees the cursor, freezes the player and camera, shows the pause
 * container, pauses sound and music, and stops time; SelectResume undoes each step. Returning to
 * the menu and confirming a colour change both restore time, unpause the player and audio, and
 * load a level through GameManager. A colour choice is only stored until ConfirmCurrentLevelReload
 * applies it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour {
  /// <summary>
  /// Dropdown index: 0 none, 1 deuteranopia, 2 protanopia, 3 tritanopia, 4 monochromacy.
  /// </summary>
  private int newColorSetting;

	[SerializeField]
	private GameObject pauseLanding;

	[SerializeField]
	private GameObject confirmationContainer;

    [SerializeField]
    private GameObject readCloseButton;
    
	void Update()
  {
		// Update reacts to Pause only while already paused, so here the button only resumes;
		// Update still runs at time scale 0.
		if (Input.GetButtonDown("Pause") && GameManager.Instance.Paused)
    {
				SelectResume ();
		}
	}

	public void PauseGame()
    {
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.Confined;


		GameManager.Instance.PlayerController.PauseController ();
		GameManager.Instance.PlayerController.LockCamera ();
        GameGUIManager.Instance.Show("PauseMenuContainer");
        GameManager.Instance.Paused = true;
        
		// Pause SFX
		GameManager.Instance.PauseSFX ();
		GameManager.Instance.PauseRain ();
		GameManager.Instance.PauseDevCom ();
		NewConductor.Instance.PauseMusic ();
		// A time scale of 0 freezes scaled time and physics while UI input keeps working.
		Time.timeScale = 0;
	}

	public void SelectResume()
    {


		Cursor.lockState = CursorLockMode.Confined;
        // If a read panel sits under the pause menu, the player stays frozen and the cursor
        // visible, and focus moves to that panel's close button for keyboard or gamepad
        // navigation.
        if (!GameGUIManager.Instance.CheckActive("ReadPanel"))
        {
            Cursor.visible = false;
            GameManager.Instance.PlayerController.UnpauseController();
            GameManager.Instance.PlayerController.UnlockCamera();
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(readCloseButton);
        }

        
        GameGUIManager.Instance.Hide("PauseMenuContainer");
        GameManager.Instance.Paused = false;
		//Unpause SFX
		GameManager.Instance.UnPauseSFX ();
		GameManager.Instance.UnPauseRain ();
		GameManager.Instance.UnPauseDevCom ();
		NewConductor.Instance.UnPauseMusic ();
		Time.timeScale = 1;
	}

	public void SelectReturnToMenu()
    {
        // Time is restored first because returnToMenu never resets it, and the menu scene would
        // otherwise load frozen.
        Time.timeScale = 1;
        StartCoroutine(returnToMenu());
	}

    System.Collections.IEnumerator returnToMenu()
    {
      GameManager.Instance.PlayerController.UnpauseController();
      GameManager.Instance.PlayerController.UnlockCamera();
      GameManager.Instance.Paused = false;
      GameGUIManager.Instance.Hide("PauseMenuContainer");
      GameGUIManager.Instance.Hide("SceneOpenPanel");
      GameGUIManager.Instance.Hide("InstructionsTooltip");
      GameGUIManager.Instance.Hide("Crosshair");
      GameGUIManager.Instance.Hide("GazeCrosshair");
      GameGUIManager.Instance.Hide("InteractPanel");
      GameGUIManager.Instance.Hide("Curtain");
      GameGUIManager.Instance.Hide("ReadPanel");

      // The main menu's start curtain is shown closed before the load is requested.
      MainMenuGUIManager.Instance.Show("StartGameCurtain");
      MainMenuGUIManager.Instance.SetStartGameCurtainClosed();
      //Unpause SFX
      GameManager.Instance.UnPauseSFX();
      GameManager.Instance.UnPauseRain();
      GameManager.Instance.UnPauseDevCom();
      NewConductor.Instance.UnPauseMusic();
      GameManager.Instance.LoadLevel("MainMenu", false);
      yield return null;
    }

	public void SelectColorSettingChange(int newValue)
    {
		newColorSetting = newValue;
	}

	public void ConfirmCurrentLevelReload()
    {
		// All flags are cleared first so at most one is set; 0 or any value outside 1–4 leaves
		// normal colours, and 3 sets only Tritanopia.
		GameManager.Instance.Protanopia = false;
		GameManager.Instance.Tritanopia = false;
		GameManager.Instance.Deuteranopia = false;
		GameManager.Instance.Monochromacy = false;

		switch (newColorSetting)
        {
		case 0:
			break;
		case 1:
			GameManager.Instance.Deuteranopia = true;
			break;
		case 2:
			GameManager.Instance.Protanopia = true;
			break;
		case 3:
			GameManager.Instance.Tritanopia = true;
			break;
		case 4:
			GameManager.Instance.Monochromacy = true;
			break;
		}

		// The active scene is reloaded with the new flags.
		string currentLevelName = SceneManager.GetActiveScene ().name;
		StartCoroutine (resetGame (currentLevelName));
	}

	public void SelectQuit()
    {
		Application.Quit ();
	}

	IEnumerator resetGame(string currentScene)
    {
		GameGUIManager.Instance.Hide ("ReadPanel");
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Confined;
		// Time is unfrozen before awaiting the curtain fade, since pausing set it to 0.
		Time.timeScale = 1;
		GameManager.Instance.Paused = false;
		GameGUIManager.Instance.Show ("Curtain");
		StartCoroutine (GameGUIManager.Instance.LerpControlText (0));
		// Loading waits for the curtain lerp to finish; the control text lerp runs alongside and
		// is not awaited.
		yield return StartCoroutine (GameGUIManager.Instance.LerpCurtain (1.0f, 0.5f));
		GameGUIManager.Instance.Hide ("SceneOpenPanel");

		GameManager.Instance.PlayerController.UnpauseController();
		GameManager.Instance.PlayerController.UnlockCamera();
		// Resets the pause menu to its landing page for its next opening.
		confirmationContainer.SetActive (false);
		pauseLanding.SetActive (true);

		//Unpause SFX
		GameManager.Instance.UnPauseSFX();
		GameManager.Instance.UnPauseRain();
		GameManager.Instance.UnPauseDevCom();
		NewConductor.Instance.UnPauseMusic();

		GameManager.Instance.LoadLevel (currentScene, false);
		// The pause container is hidden only after the load is requested.
		GameGUIManager.Instance.Hide ("PauseMenuContainer");
		yield return null;
	}
}
