/*
 * Prepares a gameplay scene. Awake shows and applies SetLast to named GUI objects, caches GUI
 * references, and registers the scene's flock, landing-spot controller and player with
 * GameManager. Start then applies the developer commentary setting, hides the loading panel,
 * writes the opening message and launches the curtain raise and blur animations. The garage door
 * is either posed fully open or left to play its opening sound. Start depends on Awake having
 * cached the opening panel and pause header.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class SceneStart : MonoBehaviour {

    public FlockController Flock;
    [SerializeField]
    public string openMessage;
    [SerializeField]
    public BlurOptimized BlurOptimized1;
    [SerializeField]
    public BlurOptimized BlurOptimized2;
    [SerializeField]
    private AnimationCurve blurCurve;
    [SerializeField]
    private AnimationCurve curtainCurve;
    [SerializeField]
    private float curtainRaiseAnimationDuration;
    [SerializeField]
    private float blurAnimationDuration;
    [SerializeField]
    private bool garageStartOpen;
    [SerializeField]
    private GameObject garageDoor;
    [SerializeField]
    private List<string> startEnableObjects;
    [SerializeField]
    private List<string> startSetLastObjects;
    private Image curtain;
    private GameObject sceneOpenPanel;
    private GameObject pauseHeader;


    void Awake() {
        foreach(string s in startEnableObjects) {
            GameGUIManager.Instance.Show(s);
        }
        // These calls run after every Show call, so SetLast acts on objects that are already
        // shown.
        foreach(string s in startSetLastObjects) {
            GameGUIManager.Instance.SetLast(s);
        }
        curtain = GameGUIManager.Instance.Curtain;
        sceneOpenPanel = GameGUIManager.Instance.SceneOpenPanel;
        pauseHeader = GameGUIManager.Instance.PauseHeader;
        // The flock and landing-spot controllers are optional. If no object has the tag, or it
        // lacks the component, GameManager's field is left untouched.
        GameObject flockObject = GameObject.FindGameObjectWithTag("Flock");
        if(flockObject != null) {
            FlockController flock = flockObject.GetComponent<FlockController>();
            if(flock != null) {
                GameManager.Instance.CurrentFlockController = flock;
            }
        }
        GameObject landingObject = GameObject.FindGameObjectWithTag("LandingSpotController");
        if(landingObject != null) {
            LandingSpotController land = landingObject.GetComponent<LandingSpotController>();
            if(land != null) {
                GameManager.Instance.CurrentLandingSpotController = land;
            }
        }
        // Unlike the flock lookup, the player is required here. Without a "Player"-tagged object,
        // FindGameObjectWithTag returns null and GetComponent throws.
        GameManager.Instance.PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<FPSController>();
        GameManager.Instance.PlayerFSM = GameManager.Instance.PlayerController.GetComponent<InteractionFSM>();
        if(GameManager.Instance.VREnabled) {
            GameManager.Instance.PlayerController.VRCam = GameManager.Instance.VRCam;
        }
    }

    // Use this for initialization
    void Start() {
        if(GameManager.Instance.DevComEnabled) {
            GameManager.Instance.ToggleDevCom(true);
        } else {
            GameManager.Instance.ToggleDevCom(false);
        }
        GameGUIManager.Instance.Hide("LoadingLevelPanel");
        GameManager.Instance.SetToMaxSaturation();
        Debug.Log("scene start");
        Cursor.lockState = CursorLockMode.Confined;
        // The same openMessage is shown on the opening panel and used as the pause header text.
        sceneOpenPanel.GetComponentInChildren<Text>().text = openMessage;
        pauseHeader.GetComponent<Text>().text = openMessage;
        StartCoroutine(GameGUIManager.Instance.StartCurtainRaise());
        StartCoroutine(blurAnimate());
        // When garageStartOpen is set, the door is posed already open. Otherwise only the
        // "GarageOpen" sound is played here.
        if(garageStartOpen) {
            startGarageOpen();
        } else {
            GameManager.Instance.PlaySFX("GarageOpen");
        }
    }
    void Update() {
    }

    private void OnLevelWasLoaded(int scene) {
    }

    private void startGarageOpen() {
        Animation anim = garageDoor.GetComponent<Animation>();
        // Setting normalizedTime to 1 before Play starts the clip at its end, so the door appears
        // fully open at once instead of animating.
        anim["Take 001"].normalizedTime = 1f;
        anim.Play("Take 001");
    }

    private IEnumerator curtainRaise() {
        Debug.Log("raising curtain");
        GameGUIManager.Instance.Show("SceneOpenPanel");
        float t = 0f;
        Color curtainColor = curtain.color;
        Color textColor = sceneOpenPanel.GetComponentInChildren<Text>().color;
        // Alpha is forced to 1 first, so the fade always starts fully opaque whatever the curtain
        // held before.
        curtainColor.a = 1f;
        textColor.a = 1f;
        curtain.color = curtainColor;
        sceneOpenPanel.GetComponentInChildren<Text>().color = textColor;
        // The curve is evaluated with elapsed seconds, so its time axis is read in seconds. For
        // example, a curve falling from 1 at time 0 to 0 at time 2, with a 2-second duration,
        // fades the curtain and text together to transparent.
        while(t < curtainRaiseAnimationDuration) {
            t += Time.deltaTime;
            float opacity = curtainCurve.Evaluate(t);
            curtainColor = curtain.color;
            textColor = sceneOpenPanel.GetComponentInChildren<Text>().color;
            curtainColor.a = opacity;
            textColor.a = opacity;
            curtain.color = curtainColor;
            sceneOpenPanel.GetComponentInChildren<Text>().color = textColor;
            yield return new WaitForEndOfFrame();
        }
        GameGUIManager.Instance.Hide("Curtain");
        GameGUIManager.Instance.Hide("SceneOpenPanel");
        yield return null;
    }

    private IEnumerator blurAnimate() {
        float t = 0f;
        // Both blur components get the same strength each frame. After the loop they keep the last
        // evaluated value, which may lie slightly past the duration.
        while (t < blurAnimationDuration) {
            t += Time.deltaTime;
            float blur = blurCurve.Evaluate(t);
            BlurOptimized1.blurStrength = blur;
            BlurOptimized2.blurStrength = blur;
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }
}
