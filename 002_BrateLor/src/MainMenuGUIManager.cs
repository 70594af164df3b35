/*
 * Main-menu GUI manager, built on GUIManager, which keeps a single persistent instance across
 * scene loads. It fades the start-game curtain, text and button for GameManager's startGame
 * sequence, and fades the main panel's texts. It also fills the options controls from the current
 * screen settings and from GameManager's stored volumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuGUIManager : GUIManager
{
    [SerializeField]
    Image startGameCurtain;
    [SerializeField]
    Text startGameText;
    [SerializeField]
    Text startGameText2;
    [SerializeField]
    Image startButton;
    [SerializeField]
    Text startButtonText;
    [SerializeField]
    GameObject mainMenuPanel;
    [SerializeField]
    Dropdown resolutionDropdown;
    [SerializeField]
    Toggle fullscreenToggle;
    [SerializeField]
    Slider masterSlider;
    [SerializeField]
    Slider sfxSlider;
    [SerializeField]
    Slider musicSlider;
    static MainMenuGUIManager instance;
    public static MainMenuGUIManager Instance
    {
        get
        {
            if(instance == null)
                instance = FindObjectOfType<MainMenuGUIManager>();
            return instance;
        }
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so base.Awake still runs on a duplicate
    /// before it is removed.
    /// </summary>
    protected override void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
        base.Awake();

    }
    public void SelectQuit()
    {
        Application.Quit();
    }

    public void SetStartGameCurtainClosed()
    {
        Color currentColor = startGameCurtain.color;
        currentColor.a = 1;
        startGameCurtain.color = currentColor;
    }

    /// <summary>
    /// The text and button fade from the curtain's starting alpha, not from their own. With
    /// lerpTime 3 at 60 fps, t rises by about 0.0056 per frame, so the fade takes about 180 frames.
    /// Lerp clamps, so the last frame sets exactly endAlpha.
    /// </summary>
    public IEnumerator LerpStartGameCurtain(float endAlpha, float lerpTime, bool onlyCurtain)
    {
        float t = 0;
        float startAlpha = startGameCurtain.color.a;
        float seconds = lerpTime;

        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            Color curtainColor = startGameCurtain.color;
            curtainColor.a = Mathf.Lerp(startAlpha, endAlpha, t);
            startGameCurtain.color = curtainColor;

            if (!onlyCurtain)
            {
                Color textColor = startGameText.color;
                Color buttonColor = startButton.color;
                Color buttonTextColor = startButtonText.color;

                textColor.a = Mathf.Lerp(startAlpha, endAlpha, t);
                buttonColor.a = Mathf.Lerp(startAlpha, endAlpha, t);
                buttonTextColor.a = Mathf.Lerp(startAlpha, endAlpha, t);

                startGameText.color = textColor;
                startButton.color = buttonColor;
                startButtonText.color = buttonTextColor;
            }

            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public IEnumerator LerpMainMenuPanel(float startAlpha, float endAlpha, float time)
    {
        float t = 0;
        float seconds = time;

        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            // Fetched again every frame, so active texts that appear mid-fade are included.
            // Inactive ones are skipped.
            var texts = mainMenuPanel.GetComponentsInChildren<Text>();
            foreach (var text in texts)
            {
                Color color = text.color;
                color.a = Mathf.Lerp(startAlpha, endAlpha, t);
                text.color = color;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// Appends after any existing options. GameManager.ChangeResolution subtracts one from its
    /// index, which lines these entries up with Screen.resolutions when exactly one option comes
    /// before them.
    /// </summary>
    public void PopulateResolutionDropdown()
    {
        Resolution[] resolutions = Screen.resolutions;

        foreach (var resolution in resolutions)
        {
            resolutionDropdown.options.Add(new Dropdown.OptionData() { text = resolution.width.ToString() + " x " + resolution.height.ToString() });
        }
    }

    public void SetFullscreenToggle()
    {
        fullscreenToggle.isOn = Screen.fullScreen;
    }

    /// <summary>
    /// Reads GameManager.Instance, so a GameManager must exist in the loaded scenes.
    /// </summary>
    public void SetSliderValues()
    {
        masterSlider.value = GameManager.Instance.MasterVolume;
        sfxSlider.value = GameManager.Instance.SFXVolume;
        musicSlider.value = GameManager.Instance.MusicVolume;
    }
}
