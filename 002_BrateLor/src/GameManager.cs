/*
 * Keeps one persistent GameManager across scene loads and holds game-wide settings: volumes,
 * colour-vision flags, desaturation values and layer masks. Menu buttons call the StartGame
 * methods, which run startGame; that coroutine waits for ContinueStartGame and then loads
 * FirstGameScene through loadLevel. During play, Update lands birds near OmNarAnchor as idle time
 * builds up, and ScatterFlock resets that count. Sound methods route through the player's child
 * AudioSources once PlayerController is set, otherwise through MenuAudioSource. Developer
 * commentary ducks the music and records which source and logo belong to it, so Update can switch
 * the logo off when the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

/// <summary>
/// The member order matters because ChangeCurrentQualityLevel casts the value straight to a quality
/// index, so Very_Low is 0 and Ultra is 5.
/// </summary>
public enum QualitySettingsEnum { Very_Low, Low, Medium, High, Very_High, Ultra};

public class GameManager : MonoBehaviour
{
    public GameObject WorldUIRoot;

    public bool Paused;
    public bool VREnabled;
    public GameObject VRCam;

    public QualitySettingsEnum QualitySettingsLevel;

    public AudioSource MenuAudioSource;
    public float CurrentSaturation;
    public string FirstGameScene;
    public Text LoadingLevelText;

    // Desaturation variables
    public float MinSaturationAngle;
    public float MaxSaturationAngle;
    public float MinSaturationDistance;
    public float MaxSaturationDistance;
    public Text SatReduceStartText;
    public Text SatReduceDurationText;
    public float SaturationReduceStart;
    public float SaturationReduceDuration;
    public float MinimumSaturation;
    public float MaximumSaturation;
    public float CurrentMinimumSaturation;

    // Shader variables.
    public bool Protanopia;
    public bool Deuteranopia;
    public bool Tritanopia;
    public bool Monochromacy;
    public Color ProtanopiaKey;
    public Color ProtanopiaTarget;
    public Color DeuteranopiaKey;
    public Color DeuteranopiaTarget;
    public Color TritanopiaKey1;
    public Color TritanopiaTarget1;
    public Color TritanopiaKey2;
    public Color TritanopiaTarget2;
    public float MonoContrastAmount;
    public float MonoBrightnessAmount;

    // Layers and masks
    public string InteractableLayer;
    public string InteractableFocusLayer;
    public LayerMask InteractableMask;
    public LayerMask InteractableFocusMask;

    public FlockController CurrentFlockController;
    public LandingSpotController CurrentLandingSpotController;
    public GameObject LandingSpotPrefab;
    public int BirdCap;
    public int LandedBirdsCount;
    public bool FocusInteract;

    public bool OmniNarratorActive;
    public float OmniNarratorStart;
    public float OmniNarratorStep;
    public float HaventInteracted;
    public Transform OmNarAnchor;
    public FPSController PlayerController;
    public InteractionFSM PlayerFSM;

    // Volume.
    public float MasterVolume;
    public float SFXVolume;
    public float MusicVolume;
    public float DevComVolume;
    public bool DevComPlaying;
    public bool DevComEnabled;
    public AudioSource RainSource;

    [Serializable]
    public class AudioDictionary : SerializedDictionary<string, AudioClip> { }

    [SerializeField] public AudioDictionary DevComDictionary;
    [SerializeField] public AudioDictionary ClipsDictionary;
    [SerializeField] public AudioDictionary SFXDictionary;

    private static GameManager instance;
    public bool DebugRays;
    /// <summary>
    /// Finds the scene's GameManager on first use and marks it persistent on every access.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<GameManager>();

            DontDestroyOnLoad(instance.gameObject);
            return instance;
        }
    }

    /// <summary>
    /// The first instance to wake up stays and survives scene loads, and any later copy destroys
    /// its whole GameObject, so settings stored on the first one are kept.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Remembered by PlayDevCom so that Update can tell when the commentary clip has finished.
    /// </summary>
    private AudioSource devComPlayingSource;
    /// <summary>
    /// Music level from before ducking, which StopDevCom puts back.
    /// </summary>
    private float previousMusicVolume;


    private void Update()
    {
        // Idle time only builds up while the narrator is active, and ScatterFlock sets it back to
        // zero.
        if (OmniNarratorActive)
            HaventInteracted += Time.deltaTime;
        if (OmniNarratorActive && HaventInteracted > OmniNarratorStart && LandedBirdsCount < BirdCap)
        {
            float interactDurationChange = HaventInteracted - OmniNarratorStart;

            // Target bird count grows by one every OmniNarratorStep seconds after the start delay.
            // With Start 10, Step 2 and 15 s idle, 5 / 2 = 2.5 rounds to 2, so a second spot is
            // added once only one bird has landed.
            int birdsNumShouldBeLanded = Mathf.RoundToInt(interactDurationChange / OmniNarratorStep);

            if (birdsNumShouldBeLanded > LandedBirdsCount)
            {
                // At most one spot is added per frame, so a large gap between target and landed
                // count is closed over several frames.
                Vector2 randPoint = MathHelper.GetRandomPointOnCircleConcentrated(5.0f, OmNarAnchor.position.x, OmNarAnchor.position.z);
                Vector3 origin = new Vector3(randPoint.x, OmNarAnchor.position.y + 20, randPoint.y);

                RaycastHit hitInfo;
                // Casts down from 20 units above the anchor and only 20 units long, so the ground
                // has to lie roughly at or above the anchor's height.
                bool hitSomething = Physics.Raycast(origin, -Vector3.up, out hitInfo, 20f);

                // A miss, or a hit on the player or on an interactable object, adds nothing this
                // frame, and the next frame tries a new random point.
                if (hitSomething && hitInfo.collider.gameObject.tag != "Player" &&
                    hitInfo.collider.gameObject.layer != LayerMask.NameToLayer("Interactable") &&
                    hitInfo.collider.gameObject.layer != LayerMask.NameToLayer("InteractableFocus"))
                {
                    LandedBirdsCount++;

                    GameObject landingSpot = (GameObject) Instantiate(LandingSpotPrefab, hitInfo.point, Quaternion.identity);
                    landingSpot.name = hitInfo.collider.gameObject.name;
                    landingSpot.transform.parent = CurrentLandingSpotController.transform;

                    // Raises the flock size so there is a bird for every landing spot.
                    if (LandedBirdsCount > CurrentFlockController._childAmount)
                        CurrentFlockController._childAmount = LandedBirdsCount;

                    CurrentLandingSpotController.LandAll();
                }
            }
        }

        // Fires every frame after the clip ends, because DevComPlaying is only cleared in
        // StopDevCom. A paused source is not playing either, so not while the game is paused.
        if(!Paused && DevComPlaying && devComPlayingSource != null && !devComPlayingSource.isPlaying)
        {
            devComInteraction.SetLogo(false);
        }

        // Reapplied every frame so volume slider changes reach the looping rain at once. For
        // example, SFX 0.5 and Master 0.8 give 0.4.
        if (RainSource != null)
            RainSource.volume = 1f * SFXVolume * MasterVolume;


    }

    /// <summary>
    /// Confines the cursor again each time the window regains focus.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
            Cursor.lockState = CursorLockMode.Confined;

    }

    /// <summary>
    /// Starts the saturation fade from MaximumSaturation again. StopAllCoroutines ends every
    /// coroutine on this component, including a running startGame or loadLevel.
    /// </summary>
    public void SetToMaxSaturation()
    {
        CurrentMinimumSaturation = MaximumSaturation;
        StopAllCoroutines();
        StartCoroutine(minSaturation());
    }

    public void StartGameOriginal()
    {
        StartCoroutine(startGame());
    }

    /// <summary>
    /// The colour-vision flags are only ever set to true here, so two starts in one session can
    /// leave two of them set.
    /// </summary>
    public void StartGameProta()
    {
        Protanopia = true;

        StartCoroutine(startGame());
    }

    public void StartGameDeuter()
    {
        Deuteranopia = true;
        StartCoroutine(startGame());
    }

    public void StartGameTritan()
    {
        Tritanopia = true;
        StartCoroutine(startGame());
    }

    public void StartGameMono()
    {
        Monochromacy = true;
        StartCoroutine(startGame());
    }

    private bool continueStartGame;
    /// <summary>
    /// Releases the WaitUntil in startGame. If it is called before that wait is reached, the wait
    /// passes at once.
    /// </summary>
    public void ContinueStartGame()
    {
        continueStartGame = true;
    }

    /// <summary>
    /// The volume setters only store values. Sources pick them up the next time PlaySFX, PlayDevCom
    /// or Update applies them.
    /// </summary>
    public void ChangeMasterVolume(float change)
    {
        MasterVolume = change;
    }

    public void ChangeSFXVolume(float change)
    {
        SFXVolume = change;
    }

    public void ChangeMusicVolume(float change)
    {
        MusicVolume = change;
    }

    public void ChangeCurrentQualityLevel(QualitySettingsEnum setting)
    {
        QualitySettingsLevel = setting;
        QualitySettings.SetQualityLevel((int)setting, true);
    }

    public void LoadLevel(string levelToLoad, bool showLoadingBar)
    {
        StartCoroutine(loadLevel(levelToLoad, showLoadingBar));
    }

    /// <summary>
    /// Index 1 selects Screen.resolutions[0], so resolutionIndex must be at least 1 and no more
    /// than the array length.
    /// </summary>
    public void ChangeResolution(int resolutionIndex)
    {
        Resolution currentResolution = Screen.resolutions[resolutionIndex-1];
        Debug.Log("changing res to: " + currentResolution.ToString());
        Screen.SetResolution(currentResolution.width, currentResolution.height, Screen.fullScreen);
    }

    /// <summary>
    /// Keeps the current width and height and changes only the fullscreen mode.
    /// </summary>
    public void ChangeFullscreen(bool fullScreen)
    {
        Screen.SetResolution(Screen.width, Screen.height, fullScreen);
    }

    public void SetOmNarAnchor(Transform newAnchor)
    {
        OmNarAnchor = newAnchor;
    }

    /// <summary>
    /// Called by name through Invoke in ScatterFlock, so renaming it would stop the flock being
    /// cleared.
    /// </summary>
    public void RemoveFlock()
    {
        CurrentFlockController._childAmount = 0;
    }

    /// <summary>
    /// Scares the birds off, clears the spots after 1.5 s and removes the birds after 3 s.
    /// Resetting HaventInteracted makes the landing schedule start again from zero.
    /// </summary>
    public void ScatterFlock()
    {
        CurrentLandingSpotController.ScareAll();
        LandedBirdsCount = 0;
        CurrentLandingSpotController.ClearSpots(1.5f);
        HaventInteracted = 0;
        Invoke("RemoveFlock", 3.0f);
    }

    public void ParentUI()
    {
        // If the player has no child named DesatCam, Find returns null and the UI ends up
        // unparented, the same as UnParentUI.
        var newParent = PlayerController.transform.Find("DesatCam");
        WorldUIRoot.transform.parent = newParent;
    }

    public void UnParentUI()
    {
        WorldUIRoot.transform.parent = null;
    }

    IEnumerator loadLevel(string levelToLoad, bool showLoadingBar)
    {
        // Stops any GUI fades still running so they cannot fight the loading panel.
        GameGUIManager.Instance.StopAllCoroutines();
        if (showLoadingBar)
            GameGUIManager.Instance.Show("LoadingLevelPanel");

        AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(levelToLoad);
        Debug.Log("loading...");

        while (!sceneLoad.isDone)
        {
            // LoadSceneAsync reports at most 0.9 until the scene activates, so the raw value is
            // remapped before display. The int cast truncates, so 0.456 shows as 45%. The text is
            // updated even when the bar is hidden.
            float actualProgress = MathHelper.ConvertRangeTwoToRangeOne(0f, 1f, 0f, 0.9f, sceneLoad.progress);
            LoadingLevelText.text = "Loading...\n" + ((int)(actualProgress*100.0f)).ToString() + "%";
            yield return new WaitForEndOfFrame();
        }

        if (showLoadingBar)
            GameGUIManager.Instance.Hide("LoadingLevelPanel");

        yield return null;
    }

    /// <summary>
    /// Runs in order: the curtain fades in over 3 s, a 2.5 s hold, then the start curtain, text and
    /// button fade in over 3 s. It then waits for ContinueStartGame, fades them out over 3 s, hides
    /// them and loads the first scene with the loading bar shown.
    /// </summary>
    IEnumerator startGame()
    {
        GameGUIManager.Instance.Show("Curtain");
        MainMenuGUIManager.Instance.Show("StartGameCurtain");
        MainMenuGUIManager.Instance.Show("StartGameText");
        yield return StartCoroutine(GameGUIManager.Instance.LerpCurtain(1.0f, 3.0f));

        yield return new WaitForSeconds(2.5f);

        yield return StartCoroutine(MainMenuGUIManager.Instance.LerpStartGameCurtain(1.0f, 3, false));

        yield return new WaitUntil(() => continueStartGame == true);
        // Cleared so that a later start waits for a fresh ContinueStartGame.
        continueStartGame = false;

        yield return StartCoroutine(MainMenuGUIManager.Instance.LerpStartGameCurtain(0.0f, 3, false));
        MainMenuGUIManager.Instance.Hide("StartGameCurtain");
        MainMenuGUIManager.Instance.Hide("StartGameText");
        MainMenuGUIManager.Instance.Hide("ColorblindOptionsPanel");
        LoadLevel(FirstGameScene, true);
        yield return null;
    }

    /// <summary>
    /// Waits SaturationReduceStart seconds, then eases CurrentMinimumSaturation from Maximum to
    /// Minimum over SaturationReduceDuration. With a 10 s duration, t is 0.5 at 5 s and smoothstep
    /// gives the midpoint. The last step overshoots t past 1, but SmoothStep and Lerp clamp, so it
    /// ends exactly at MinimumSaturation.
    /// </summary>
    IEnumerator minSaturation()
    {
        yield return new WaitForSeconds(SaturationReduceStart);
        float t = 0;
        float seconds = SaturationReduceDuration;
        while (t <= 1.0f)
        {
            t += Time.deltaTime / seconds;
            CurrentMinimumSaturation = Mathf.Lerp(MaximumSaturation, MinimumSaturation, Mathf.SmoothStep(0f, 1f, t));
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    /// <summary>
    /// In a level the player's SFXSource child is used, and in the menu MenuAudioSource is used.
    /// The same choice is made in UnPauseSFX and PlaySFX.
    /// </summary>
    public void PauseSFX()
    {
        if(PlayerController != null)
        {
            AudioSource source = PlayerController.transform.Find("SFXSource").GetComponent<AudioSource>();
            source.Pause();
        }
        else
        {
            MenuAudioSource.Pause();
        }
    }

    public void UnPauseSFX()
    {
        if (PlayerController != null)
        {
            AudioSource source = PlayerController.transform.Find("SFXSource").GetComponent<AudioSource>();
            source.UnPause();
        }
        else
        {
            MenuAudioSource.UnPause();
        }
    }

    /// <summary>
    /// Replaces whatever clip the chosen source was playing, so only one effect sounds at a time on
    /// each source.
    /// </summary>
    public void PlaySFX(string clip)
    {
        AudioClip sfx = SFXDictionary[clip];
        if (PlayerController != null)
        {

            AudioSource source = PlayerController.transform.Find("SFXSource").GetComponent<AudioSource>();
            source.clip = sfx;
            source.volume = 1f * SFXVolume * MasterVolume;
            Debug.Log("playing :" + clip);
            source.Play();
        }
        else
        {
            MenuAudioSource.clip = sfx;
            MenuAudioSource.volume = 1f * SFXVolume * MasterVolume;
            MenuAudioSource.Play();
        }
    }

    /// <summary>
    /// Does nothing while no player exists. The source is kept in RainSource so Update, PauseRain
    /// and UnPauseRain can reach it.
    /// </summary>
    public void PlayRain(string clip)
    {
        AudioClip sfx = SFXDictionary[clip];
        if (PlayerController != null)
        {

            AudioSource source = PlayerController.transform.Find("RainSource").GetComponent<AudioSource>();
            source.clip = sfx;
            source.volume = 1f * SFXVolume * MasterVolume;
            source.loop = true;
            Debug.Log("playing :" + clip);
            source.Play();
            RainSource= source;
            

        }
    }

    public void PauseRain()
    {
        if (PlayerController != null && RainSource != null)
        {
            RainSource.Pause();
        }
    }

    public void UnPauseRain()
    {
        if (PlayerController != null && RainSource != null)
        {
            RainSource.UnPause();
        }
    }

    /// <summary>
    /// Logo of the commentary last started, switched off when the clip ends or is replaced.
    /// </summary>
    LogoInteraction devComInteraction;

    /// <summary>
    /// Turns off the previous logo if commentary is already playing. Commentary volume follows
    /// Master only. Music is ducked to 15%, so 0.8 becomes 0.12 until StopDevCom restores it.
    /// </summary>
    public void PlayDevCom(string clip, LogoInteraction currentDevCom)
    {
        AudioClip devcom = DevComDictionary[clip];
        if (PlayerController != null)
        {
            if (DevComPlaying)
            {
                devComInteraction.SetLogo(false);
            }
            AudioSource source = PlayerController.transform.Find("DevComSource").GetComponent<AudioSource>();
            source.clip = devcom;
            source.volume = 1f * MasterVolume;
            previousMusicVolume = MusicVolume;
            MusicVolume = MusicVolume * 0.15f;
            Debug.Log("playing :" + clip);
            source.Play();
            DevComPlaying = true;
            devComPlayingSource = source;
            devComInteraction = currentDevCom;
        }

    }

    /// <summary>
    /// Restores the music level and clears the playing flag. The logo is not touched here.
    /// </summary>
    public void StopDevCom()
    {
        if (PlayerController != null)
        {
            AudioSource source = PlayerController.transform.Find("DevComSource").GetComponent<AudioSource>();
            source.Stop();
            MusicVolume = previousMusicVolume;
            DevComPlaying = false;
        }
    }

    /// <summary>
    /// Shows or hides every direct child of the Logos object. Deeper descendants keep their own
    /// active state.
    /// </summary>
    public void ToggleDevCom(bool toSet)
    {
        DevComEnabled = toSet;
        if (toSet)
        {
            GameObject go = GameObject.Find("Logos");
            foreach (Transform child in go.transform)
            {
                child.gameObject.SetActive(true);
            }
        }
        else
        {
            GameObject go = GameObject.Find("Logos");
            foreach (Transform child in go.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only acts while commentary is flagged as playing. A paused source also stops the end-of-clip
    /// check in Update.
    /// </summary>
    public void PauseDevCom()
    {
        if (DevComPlaying && PlayerController != null)
        {
            AudioSource source = PlayerController.transform.Find("DevComSource").GetComponent<AudioSource>();
            source.Pause();
        }
    }

    public void UnPauseDevCom()
    {
        if (DevComPlaying && PlayerController != null)
        {
            AudioSource source = PlayerController.transform.Find("DevComSource").GetComponent<AudioSource>();
            source.UnPause();
        }
    }
}
