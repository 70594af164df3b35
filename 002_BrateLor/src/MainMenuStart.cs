/*
 * Sets up the main menu when the scene starts. It hides the gameplay GUI elements, confines the
 * cursor and starts the menu clip, then runs a coroutine that fades the curtains out before it
 * reveals the menu objects and panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuStart : MonoBehaviour {
    [SerializeField]
    private List<string> startEnableObjects;

    private void Start() {
        GameGUIManager.Instance.Hide("Crosshair");
        GameGUIManager.Instance.Hide("GazeCrosshair");
        GameGUIManager.Instance.Hide("InteractPanel");
        GameGUIManager.Instance.Hide("Curtain");
        Cursor.lockState = CursorLockMode.Confined;
        StartCoroutine(startScene());
        NewConductor.Instance.PlayNextClip(0f, 0.5f, GameManager.Instance.ClipsDictionary["MainMenu"], true);
    }

    private void Update() {
        
    }

    private IEnumerator startScene() {
        // Curtain fade out, start menu fade in slow
        Debug.Log("starting main menu");

        StartCoroutine(GameGUIManager.Instance.LerpCurtain(0f, 2f));
        // Only the start-game curtain fade is awaited. The game curtain fade runs alongside it for
        // the same 2 seconds, so both finish before the curtains are hidden.
        yield return StartCoroutine(MainMenuGUIManager.Instance.LerpStartGameCurtain(0f, 2f, true));

        Debug.Log("started main menu");
        GameGUIManager.Instance.Hide("Curtain");
        MainMenuGUIManager.Instance.Hide("StartGameCurtain");
        // Each listed name is shown only once the curtains are gone.
        foreach (string s in startEnableObjects) {
            MainMenuGUIManager.Instance.Show(s);
        }
        StartCoroutine(MainMenuGUIManager.Instance.LerpMainMenuPanel(0f, 1f, 1f));
        yield return null;
    }
}
