/*
 * Ends a scene. It fades the music out, returns both crosshairs to the idle colour, fades the
 * curtain in and the hover panel out, then hands off to GameManager to load the next scene.
 * EndScene is the public entry point. Awake caches the curtain and hover panel from
 * GameGUIManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneEnd : MonoBehaviour {
    [SerializeField]
    private float curtainLerpTime;
    [SerializeField]
    private float textPanelLerpTime;
    [SerializeField]
    private string nextScene;
    [SerializeField]
    private bool showLoadBar;

    private GameObject textPanel;
    private Image curtain;

    void Awake () {
        curtain = GameGUIManager.Instance.Curtain;
        textPanel = GameGUIManager.Instance.HoverPanel;
    }

    public void EndScene() {
        Debug.Log("endscene");
        StartCoroutine(endScene());
    }

    private IEnumerator endScene() {
        StartCoroutine(NewConductor.Instance.FadeOutMain(.5f));
        StartCoroutine(GameGUIManager.Instance.LerpCrosshairColor(GameGUIManager.Instance.IdleCrosshair));
        StartCoroutine(GameGUIManager.Instance.LerpGazeCrosshairColor(GameGUIManager.Instance.IdleCrosshair, 0f, GameGUIManager.Instance.GazeFadeOutTime));
        GameGUIManager.Instance.Show("Curtain");
        StartCoroutine(GameGUIManager.Instance.LerpCurtain(1f, curtainLerpTime));
        StartCoroutine(GameGUIManager.Instance.LerpHoverPanel(0f, 0f, textPanelLerpTime));
        // Waits for whichever fade is longer, so loading starts only after both have had time to
        // end. For example, a 2-second curtain and a 1-second panel wait 2 seconds.
        if (curtainLerpTime > textPanelLerpTime) {
            yield return new WaitForSeconds(curtainLerpTime);
        } else {
            yield return new WaitForSeconds(textPanelLerpTime);
        }
        // Narrator, UI parenting and developer commentary are reset before LoadLevel is called.
        GameManager.Instance.OmniNarratorActive = false;
        GameManager.Instance.UnParentUI();
        if(GameManager.Instance.DevComPlaying) {
            GameManager.Instance.StopDevCom();
        }
        GameManager.Instance.LoadLevel(nextScene, showLoadBar);
        yield return null;
    }
}
