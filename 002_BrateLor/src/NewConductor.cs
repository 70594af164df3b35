/*
 * Keeps a single persistent music player with two audio sources, a main track and a flower layer.
 * Update sets both volumes each frame from the game's music and master volumes times a fade
 * multiplier for each source. The coroutines only move those multipliers between 0 and 1. Playing
 * the flower fades the main track down while the flower rises. Stopping it brings the main track
 * back and stops the flower source once its fade-out ends. The stored flower coroutines let a new
 * flower play cancel a stop that is still running.
 */
using UnityEngine;
using System.Collections;

public class NewConductor : MonoBehaviour
{
    [SerializeField]
    private AudioSource MainAudio;

    [SerializeField]
    private AudioSource FlowerAudio;

    private float flowerVolumeMultiplier;

    public bool FlowerMusic;

    float fadeMultiplier;

    float flowerFadeMultiplier;

    // The flower stop still running and the fade-out it waits on, so a new play can end both.
    Coroutine flowerStop;
    Coroutine flowerFadeOut;

    private static NewConductor instance;
    public static NewConductor Instance
    {
        get
        {
            // The lazy lookup covers access before this object's Awake has run. It also re-marks
            // the object as persistent on every get.
            if (instance == null)
            {
                instance = FindObjectOfType<NewConductor>();
            }

            DontDestroyOnLoad(instance.gameObject);
            return instance;
        }
    }

    void Awake()
    {
        // The first instance to wake is kept across scene loads, and any later copy destroys its
        // whole GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }

        else
        {
            if (this != instance) Destroy(this.gameObject);
        }
    }


    void Update()
    {
        // Both fade multipliers start at 0, so each source stays silent until a fade-in raises it.
        // For example, music 0.8, master 0.5 and a multiplier of 0.5 give a volume of 0.2.
        FlowerAudio.volume = 1f * GameManager.Instance.MusicVolume * GameManager.Instance.MasterVolume * flowerFadeMultiplier;
        MainAudio.volume = 1f * GameManager.Instance.MusicVolume * GameManager.Instance.MasterVolume * fadeMultiplier;
    }
    public void PlayNextClip(float fadeOutTime, float fadeInTime, AudioClip next, bool loop)
    {
        StartCoroutine(playNext(fadeOutTime, fadeInTime, next, loop));
    }

    public void FlowerMusicStart()
    {
        FlowerMusic = true;
    }

    public void FlowerMusicStop()
    {
        FlowerMusic = false;
    }

    public void PlayFlower()
    {
        playFlower();
    }

    void playFlower()
    {
        FlowerAudio.Play();
        // A stop still fading out is ended with its fade, so it neither fights the fade-in below
        // nor stops this play when it finishes.
        if (flowerStop != null) StopCoroutine(flowerStop);
        if (flowerFadeOut != null) StopCoroutine(flowerFadeOut);
        // The flower rises over 0.1 s while the main track sinks over 0.25 s, so the flower takes
        // the main track's place in the mix.
        StartCoroutine(fadeInFlower(0.1f, FlowerAudio));
        StartCoroutine(fadeOut(.25f));
        Debug.Log("play dat flower");
        Debug.Log("start flower volume: " + FlowerAudio.volume);
    }

    /// <summary>
    /// An early stop always uses the 0.1 s fade, whatever terminalFlower says.
    /// </summary>
    public void StopFlowerEarly(bool terminalFlower)
    {
        Debug.Log("stop flower early");
        flowerStop = StartCoroutine(stopFlower(terminalFlower, true));
    }

    public void StopFlower(bool terminalFlower)
    {
        flowerStop = StartCoroutine(stopFlower(terminalFlower, false));
    }

    IEnumerator stopFlower(bool terminalFlower, bool stopBeforeCompletion)
    {
        // The main track comes back to full over 0.25 s, alongside the flower fade-out rather than
        // after it.
        StartCoroutine(fadeIn(.25f));
        Debug.Log("terminal flower: " + terminalFlower);
        StopCoroutine("fadeOutFlower");
        // A normal stop of a non-terminal flower fades over 1 s, a normal stop of a terminal
        // flower over 0.5 s, and any early stop over 0.1 s.
        if (!stopBeforeCompletion && !terminalFlower)
        {
            Debug.Log("full second");
            // Yielding on the started coroutine holds this stop until the flower fade-out
            // finishes. The handle is kept so playFlower can cancel that fade too.
            yield return flowerFadeOut = StartCoroutine(fadeOutFlower(1f, FlowerAudio));
           
        }

        else if (!stopBeforeCompletion)
        {
            Debug.Log("half second");
            yield return flowerFadeOut = StartCoroutine(fadeOutFlower(.5f, FlowerAudio));
        }

        else
        {
            Debug.Log("tenth second");
            yield return flowerFadeOut = StartCoroutine(fadeOutFlower(0.1f, FlowerAudio));
        }




        // The source is stopped only after its multiplier has reached 0, so the cut is not heard.
        FlowerAudio.Stop();
        yield return null;
    }
    
    IEnumerator playNext(float fadeOutTime, float fadeInTime, AudioClip next, bool loop)
    {
        // The clip is swapped only after the fade-out completes, so the switch happens at zero
        // volume. The new clip then fades in without this coroutine waiting.
        yield return StartCoroutine(fadeOut(fadeOutTime));
        MainAudio.Stop();
        MainAudio.clip = next;
        MainAudio.loop = loop;
        MainAudio.Play();
        StartCoroutine(fadeIn(fadeInTime));
    }

    /// <summary>
    /// This does nothing unless it is run through StartCoroutine. It finishes once the main fade-in
    /// reaches full level.
    /// </summary>
    public IEnumerator FadeInMain(float fadeTime)
    {
        yield return StartCoroutine(fadeIn(fadeTime));
        yield return null;
    }

    public IEnumerator FadeOutMain(float fadeTime)
    {
        yield return StartCoroutine(fadeOut(fadeTime));
        yield return null;
    }


    /// <summary>
    /// Each frame t grows by deltaTime divided by fadeTime, and Lerp clamps it. With fadeTime 0.25
    /// and 0.05 s frames, t rises 0.2 per frame, so the multiplier reaches about 0 after five
    /// frames and the loop ends once t passes 1.
    /// </summary>
    IEnumerator fadeOut(float fadeTime)
    {
        float t = 0f;
        float seconds = fadeTime;
        while (t <= 1)
        {
            t += Time.deltaTime / seconds;
            fadeMultiplier = Mathf.Lerp(1f, 0f, t);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// This steps like fadeOut but toward 1. A fade-in started during a fade-out begins from 0, not
    /// from the current multiplier.
    /// </summary>
    IEnumerator fadeIn(float fadeTime)
    {
        float t = 0f;
        float seconds = fadeTime;
        while (t <= 1)
        {
            t += Time.deltaTime / seconds;
            fadeMultiplier = Mathf.Lerp(0f, 1f, t);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// This drives only the flower multiplier, and the flower volume follows it through Update.
    /// </summary>
    IEnumerator fadeOutFlower(float fadeTime, AudioSource source)
    {
        float t = 0f;
        float seconds = fadeTime;
        while (t <= 1)
        {
            t += Time.deltaTime / seconds;
            flowerFadeMultiplier = Mathf.Lerp(1f, 0f, t);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    IEnumerator fadeInFlower(float fadeTime, AudioSource source)
    {
        float t = 0f;
        float seconds = fadeTime;
        while (t <= 1)
        {
            t += Time.deltaTime / seconds;
            flowerFadeMultiplier = Mathf.Lerp(0f, 1f, t);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    #region pausemusic

    /// <summary>
    /// Pausing keeps each source's playback position, so UnPauseMusic resumes both where they
    /// stopped.
    /// </summary>
    public void PauseMusic()
    {
        FlowerAudio.Pause();
        MainAudio.Pause();
    }

    public void UnPauseMusic()
    {
        FlowerAudio.UnPause();
        MainAudio.UnPause();
    }
    
    #endregion
}
