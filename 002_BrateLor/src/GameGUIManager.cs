using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// If this ever goes to more than one Overheard scene, it'll need to be named as GameGUIManager or whatever

public class GameGUIManager : GUIManager, IGUIBehavior {

    // Testing out the video thing
    [SerializeField] private PlayCredits credits;

    [SerializeField] List<GameObject> startEnableObjects;

    // Curtain stuff
    [SerializeField] private AnimationCurve curtainCurve;
    [SerializeField] private float curtainRaiseAnimationDuration;

    #region Panel Variables

    [SerializeField] private PauseMenu pauseMenu;
    [SerializeField] private DebugMenu debugMenu;
    [SerializeField] public ReadPanelEvents ReadPanel;
    [SerializeField] public PostGamePanelEvents PostGamePanel;

    // UI Objects
    [SerializeField] private Text controlTooltip;

    // Values for lerping the text panel
    [SerializeField] private float textPanelLerpTime;
    [SerializeField] private float curtainLerpTime;

    // Values for setting cross hair colors
    [SerializeField] public float CrossHairChangeTime;
    [SerializeField] public float GazeFadeInTime;
    [SerializeField] public float GazeFadeOutTime;
    [SerializeField] public float GazeCompleteTime;

    // Crosshair
    [SerializeField] private Image crossHair;
    public Image GazeCrosshair;

    // Curtain
    [SerializeField] private Image curtain;

    // Start Game
    [SerializeField] private Image startGameCurtain;
    [SerializeField] private Text startGameText;
    [SerializeField] private Text startGameText2;
    [SerializeField] private Image startButton;
    [SerializeField] private Text startButtonText;

    // UI Panels
    [SerializeField] public GameObject HoverPanel;
    [SerializeField] public GameObject SceneOpenPanel;
    [SerializeField] public GameObject PauseHeader;

    // Crosshair colors
    [SerializeField] public Color IdleCrosshair;
    [SerializeField] public Color CanInteractCrosshair;
    [SerializeField] public Color CantInteractCrosshair;
    [SerializeField] public Color InteractingCrosshair;
    [SerializeField] public Color GazingCrosshair;
    [SerializeField] public Color GazeCancelCrosshair;
    [SerializeField] public Color GazeCompleteCrosshair;

    public Image Curtain;   // A transparent image that covers the screen to handle transitions
    public GameObject HoverText;    // Panel with point-here text (For debugging purposes)

    #endregion

    [SerializeField] Dropdown resolutionDropdown;
    [SerializeField] Toggle fullscreenToggle;
    [SerializeField] Slider masterSlider;
    [SerializeField] Slider sfxSlider;
    [SerializeField] Slider musicSlider;

    // Internal variables
    private bool instructionsShow;

    // Internal singleton
    private static GameGUIManager instance;

    #region Accessors

    public static GameGUIManager Instance {
        get {
            if (instance == null) {
                // The static field can still be null when another script's Awake reads Instance
                // before this Awake runs; the scene search covers that case and caches whichever
                // manager it finds.
                instance = FindObjectOfType<GameGUIManager>();
            }
            return instance;
        }
    }

    #endregion

    #region Public Methods

    protected override void Awake() {
        // Make this GUI Manager a singleton:

        if (instance == null) {
            // The first manager to wake claims the singleton and survives scene loads; any later
            // copy, such as the one placed in the next scene, destroys its whole GameObject.
            instance = this;

            // Yeah but don't destroy this thing, keep it around all the time. No motherfucking duplicates

            DontDestroyOnLoad(this);
        } else {
            Destroy(gameObject);
        }

        // base.Awake still runs on a copy that is being destroyed, because Destroy only takes
        // effect at the end of the frame.
        base.Awake();
    }

    private void Start() {
        foreach (GameObject g in startEnableObjects) {
            // Panels are shown by GameObject name, so each object in startEnableObjects must share
            // its name with a panel the base manager knows.
            Show(g.name);
        }
    }

    private void Update() {
        if (Input.GetButtonDown("Controls")) {
        }

        // Pause only opens in gameplay scenes, and only when the game is not already paused.
        // Unpausing is left to the pause menu itself.
        if (Input.GetButtonDown("Pause") && Application.loadedLevelName != "Credits" && Application.loadedLevelName != "End" && Application.loadedLevelName != "Load" && Application.loadedLevelName != "Splash" && Application.loadedLevelName != "MainMenu" && !GameManager.Instance.Paused) {
            // Don't open the pause panel when pulling up the book
            if (Application.loadedLevelName != "Scene6bLayout" && GameManager.Instance.PlayerFSM.CurrentState == InteractionState.inspectRead) {
                // In every scene other than Scene6bLayout, Pause is ignored while the player is
                // reading, so the same button can close the book without also opening the pause
                // panel.
                return;
            }

            togglePause();
        }
    }

    /// <summary>
    /// The debug menu's trigger zone list is rebuilt from the newly loaded scene's "TriggerZones"
    /// children. It is cleared first, so zones from the previous scene never remain. A scene
    /// without that object leaves the list empty.
    /// </summary>
    void OnLevelWasLoaded(int scene) {
        if (debugMenu != null) {
            GameObject triggerZones = GameObject.Find("TriggerZones");
            debugMenu.TriggerZones.Clear();

            if (triggerZones != null) {
                foreach (Transform item in triggerZones.transform) {
                    // Every child is added, including one with no MeshRenderer, which adds a null
                    // entry.
                    debugMenu.TriggerZones.Add(item.gameObject.GetComponent<MeshRenderer>());
                }
            }
        }
    }

    public void PopulateResolutionDropdown() {
        Resolution[] resolutions = Screen.resolutions;
        foreach (Resolution res in resolutions) {
            // Options are appended to whatever the dropdown already holds, so each call adds the
            // full list of resolutions again.
            resolutionDropdown.options.Add(new Dropdown.OptionData() { text = res.width.ToString() + " x " + res.height.ToString() });
        }
    }

    public void SetFullscreenToggle() {
        fullscreenToggle.isOn = Screen.fullScreen;
    }

    public void SetSliderValues() {
        masterSlider.value = GameManager.Instance.MasterVolume;
        sfxSlider.value = GameManager.Instance.SFXVolume;
        musicSlider.value = GameManager.Instance.MusicVolume;
    }

    #endregion

    #region Private Methods

    private void togglePause() {
        pauseMenu.PauseGame();
    }

    private void toggleControls() {
        instructionsShow = !instructionsShow;
        if (instructionsShow)
            Show("Instructions");
        else
            Hide("Instructions");
    }

    #region Specific Panel Lerp Methods

    // Lerping the HoverPanel Alphas
    public IEnumerator LerpHoverPanel(float textEnd, float panelEnd) {
        float t = 0;

        // The alpha values for the panel and the text at the start
        float textStart = HoverPanel.GetComponentInChildren<Text>().color.a;
        // The start alphas are read once, so a fade begun halfway through another fade continues
        // from wherever that fade left the alpha.
        float panelStart = HoverPanel.GetComponent<Image>().color.a;

        float seconds = textPanelLerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            // t grows by the fraction of the duration that one frame takes. With textPanelLerpTime
            // 0.5 and 60 fps, each step adds about 0.033, so the fade takes about 30 frames. A
            // duration of zero makes t infinite after the first step, and Lerp clamps it, so the
            // fade ends on the first step.
            t += Time.deltaTime / seconds;

            // The colours are fetched again on every step so that changes to the RGB channels made
            // elsewhere are kept; only the alpha channel is overwritten here.
            Color panelTemp = HoverPanel.GetComponent<Image>().color;
            Color textTemp = HoverPanel.GetComponentInChildren<Text>().color;

            panelTemp.a = Mathf.Lerp(panelStart, panelEnd, t);
            textTemp.a = Mathf.Lerp(textStart, textEnd, t);

            HoverPanel.GetComponent<Image>().color = panelTemp;
            HoverPanel.GetComponentInChildren<Text>().color = textTemp;

            // Steps are paced to the physics tick while t still advances by frame time, so a frame
            // that has no physics step waits for the next one.
            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }

    public IEnumerator LerpHoverPanel(float textEnd, float panelEnd, float lerpTime) {
        float t = 0;

        // The alpha values for the panel and the text at the start
        float textStart = HoverPanel.GetComponentInChildren<Text>().color.a;
        float panelStart = HoverPanel.GetComponent<Image>().color.a;

        float seconds = lerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color panelTemp = HoverPanel.GetComponent<Image>().color;
            Color textTemp = HoverPanel.GetComponentInChildren<Text>().color;

            panelTemp.a = Mathf.Lerp(panelStart, panelEnd, t);
            textTemp.a = Mathf.Lerp(textStart, textEnd, t);

            HoverPanel.GetComponent<Image>().color = panelTemp;
            HoverPanel.GetComponentInChildren<Text>().color = textTemp;

            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }

    // Lerping the SceneOpenPanel Alphas
    public IEnumerator LerpSceneOpenPanel(float textEnd, float panelEnd) {
        float t = 0;

        // The alpha values for the panel and the text at the start
        float textStart = SceneOpenPanel.GetComponentInChildren<Text>().color.a;
        float panelStart = SceneOpenPanel.GetComponent<Image>().color.a;

        float seconds = curtainLerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color panelTemp = SceneOpenPanel.GetComponent<Image>().color;
            Color textTemp = SceneOpenPanel.GetComponentInChildren<Text>().color;

            panelTemp.a = Mathf.Lerp(panelStart, panelEnd, t);
            textTemp.a = Mathf.Lerp(textStart, textEnd, t);

            SceneOpenPanel.GetComponent<Image>().color = panelTemp;
            SceneOpenPanel.GetComponentInChildren<Text>().color = textTemp;

            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }

    public IEnumerator LerpSceneOpenPanel(float textEnd, float panelEnd, float lerpTime) {
        float t = 0;

        // The alpha values for the panel and the text at the start
        float textStart = SceneOpenPanel.GetComponentInChildren<Text>().color.a;
        float panelStart = SceneOpenPanel.GetComponent<Image>().color.a;

        float seconds = lerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color panelTemp = SceneOpenPanel.GetComponent<Image>().color;
            Color textTemp = SceneOpenPanel.GetComponentInChildren<Text>().color;

            panelTemp.a = Mathf.Lerp(panelStart, panelEnd, t);
            textTemp.a = Mathf.Lerp(textStart, textEnd, t);

            SceneOpenPanel.GetComponent<Image>().color = panelTemp;
            SceneOpenPanel.GetComponentInChildren<Text>().color = textTemp;

            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }


    // Lerping the crosshair color
    public IEnumerator LerpCrosshairColor(Color endColor) {
        float t = 0;

        // The fade runs from the current colour, so starting a new fade mid-change blends from the
        // in-between colour. Nothing stops an earlier fade, and two fades running at once
        // overwrite each other every step.
        Color startColor = crossHair.color;

        float seconds = CrossHairChangeTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            crossHair.color = Color.Lerp(startColor, endColor, t);

            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }

    // Lerping the gaze crosshair color
    public IEnumerator LerpGazeCrosshairColor(Color endColor, float endAlpha, float fadeTime) {
        float t = 0;

        // The color at the start
        Color startColor = GazeCrosshair.color;
        float seconds = fadeTime;

        // The end color with the requested alpha
        Color endColorBlend = endColor;

        // Only the alpha of the target is replaced; its RGB comes from endColor. For example,
        // GazingCrosshair with endAlpha 0 fades out while shifting hue toward that colour.
        endColorBlend.a = endAlpha;

        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            GazeCrosshair.color = Color.Lerp(startColor, endColorBlend, t);

            yield return new WaitForFixedUpdate();
        }

        yield return null;
    }

    // Lerping the Curtain Alpha
    public IEnumerator LerpCurtain(float endAlpha) {
        float t = 0;

        // The alpha values for the panel at the start
        float startAlpha = curtain.color.a;

        float seconds = curtainLerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color temp = curtain.color;

            temp.a = Mathf.Lerp(startAlpha, endAlpha, t);

            curtain.color = temp;

            // The curtain fades step once per rendered frame, which stays smooth even when the
            // physics tick is slower than the frame rate.
            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    public IEnumerator LerpCurtain(float endAlpha, float lerpTime) {
        float t = 0;

        // The alpha values for the panel at the start
        float startAlpha = curtain.color.a;

        float seconds = lerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color temp = curtain.color;

            temp.a = Mathf.Lerp(startAlpha, endAlpha, t);

            curtain.color = temp;

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    // Lerping the Start Game Curtain Alpha
    public IEnumerator LerpStartGameCurtain(float endAlpha, float lerpTime) {
        float t = 0;

        // The alpha values for the panel at the start
        float startAlpha = startGameCurtain.color.a;

        float seconds = lerpTime;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color temp = startGameCurtain.color;
            Color tempText = startGameText.color;
            Color tempButton = startButton.color;
            Color tempButtonText = startButtonText.color;

            // All four elements take their alpha from the curtain's start alpha, so the text and
            // button snap to the curtain's opacity on the first step, whatever their own alpha
            // was.
            temp.a = Mathf.Lerp(startAlpha, endAlpha, t);
            tempText.a = Mathf.Lerp(startAlpha, endAlpha, t);
            tempButton.a = Mathf.Lerp(startAlpha, endAlpha, t);
            tempButtonText.a = Mathf.Lerp(startAlpha, endAlpha, t);

            startGameCurtain.color = temp;
            startGameText.color = tempText;
            startButton.color = tempButton;
            startButtonText.color = tempButtonText;

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    // Coroutine to show the control instructions
    public IEnumerator LerpControlText(float endAlpha) {
        float t = 0;

        // The alpha values for the panel at the start
        float startAlpha = controlTooltip.color.a;

        // The tooltip fade time is fixed at half a second and does not use the inspector settings.
        float seconds = 0.5f;
        //Linearly interpolate between the alpha values with color.a = Mathf.Lerp(start, end, time)
        while (t <= 1.0f) {
            t += Time.deltaTime / seconds;

            Color temp = controlTooltip.color;

            temp.a = Mathf.Lerp(startAlpha, endAlpha, t);

            controlTooltip.color = temp;

            yield return new WaitForEndOfFrame();
        }

        yield return null;
    }

    private IEnumerator controlTooltipStuff(float waitTime, float duration) {
        // The tooltip waits, fades in, holds for the given duration, fades out, and is then
        // hidden. Each fade is awaited so that Hide never cuts off a fade that is still running.
        yield return new WaitForSeconds(waitTime);

        Show("InstructionsTooltip");

        yield return StartCoroutine(LerpControlText(1.0f));

        yield return new WaitForSeconds(duration);

        yield return StartCoroutine(LerpControlText(0.0f));

        Hide("InstructionsTooltip");

        yield return null;
    }

    public void ControlTooltip(float waitTime, float duration) {
        StartCoroutine(controlTooltipStuff(waitTime, duration));
    }

    public void SetReadPanelTexts(List<string> pages) {
        ReadPanel.SetTexts(pages);
    }

    // Plays cutscene & moves to end scene
    public void StartCredits() {
        credits.PlayCreditsVideo();
    }

    // Raises curtain & fades in scene
    // starts off fully covered then opens following the curtain curve
    public IEnumerator StartCurtainRaise() {
        Debug.Log("raising curtain");
        Show("SceneOpenPanel");

        float t = 0;

        // needs to start out covered
        Color curtainColor = curtain.color;
        Color textColor = SceneOpenPanel.GetComponentInChildren<Text>().color;

        curtainColor.a = 1;
        textColor.a = 1;

        curtain.color = curtainColor;
        Debug.Log("setting opening text");
        SceneOpenPanel.GetComponentInChildren<Text>().color = textColor;

        while (t < curtainRaiseAnimationDuration) {
            t += Time.deltaTime;
            // t is measured in seconds, not as a 0 to 1 fraction, so the curve's time axis should
            // cover curtainRaiseAnimationDuration. For example, with a 2 second duration the curve
            // is sampled from 0 to about 2. Past its last key, the curve's wrap mode decides the
            // value.
            float opacity = curtainCurve.Evaluate(t);

            curtainColor = curtain.color;
            textColor = SceneOpenPanel.GetComponentInChildren<Text>().color;

            curtainColor.a = opacity;
            textColor.a = opacity;

            curtain.color = curtainColor;
            SceneOpenPanel.GetComponentInChildren<Text>().color = textColor;

            yield return new WaitForEndOfFrame();
        }

        // The curtain and panel are hidden outright, so whatever opacity the curve ended on never
        // stays on screen.
        Hide("Curtain");
        Hide("SceneOpenPanel");

        yield return null;
    }

    #endregion

    #endregion
}
