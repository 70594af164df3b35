/*
 * Shows a splash image chosen by screen aspect ratio. After a half-second delay it fades the image
 * in over about one second, holds it for 3.5 seconds, fades it out and loads the configured scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {
    [SerializeField]
    private string loadScene;
    [SerializeField]
    private Image splashImage1080;
    [SerializeField]
    private Image splashImage1050;
    [SerializeField]
    private Image which;

	void Start () {
        // GRAB CURSOR NO MATTER THE (W)(H)
        // set cursor
        Cursor.lockState = CursorLockMode.Confined;
        float ratio = (float)Screen.width / (float)Screen.height;
        Debug.Log(ratio);
        // Aspect ratios = W/H
        float a1080 = 16f/9f;
        float a1050 = 16f/10f;
        Debug.Log(Mathf.Abs(a1080 - ratio));
        Debug.Log(Mathf.Abs(a1050 - ratio));

        // using vars like this, because why not, its a prototype
        if(Mathf.Abs(a1080 - ratio) < .1f) {
            // 1080p
            Debug.Log("1080p");
            which = splashImage1080;
        } else if (Mathf.Abs(a1050 - ratio) < .1f) {
            // 1050p
            Debug.Log("1050p");
            which = splashImage1050;
        } else {
            // default 1080p for now
            Debug.Log("other aspect ratio, using 1080p");
            which = splashImage1080;
        }
        StartCoroutine(splash());
	}

    private IEnumerator splash() {
        yield return new WaitForSeconds(.5f);
        float t = 0f;
        float seconds = 1f;
        // t grows by deltaTime divided by seconds, so with seconds set to 1 the loop takes about
        // one second. Lerp clamps t, so the final step past 1 still gives alpha exactly 1.
        while (t <= 1F) {
            t += Time.deltaTime / seconds;
            Color color = which.color;
            color.a = Mathf.Lerp(0f, 1f, t);
            which.color = color;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(3.5f);
        // t is reset so the fade-out runs over the same one second, with alpha ending at 0 before
        // the scene loads.
        t = 0f;
        while (t <= 1F) {
            t += Time.deltaTime / seconds;
            Color color = which.color;
            color.a = Mathf.Lerp(1f, 0f, t);
            which.color = color;
            yield return new WaitForEndOfFrame();
        }
        SceneManager.LoadScene(loadScene);
        yield return null;
    }
}
