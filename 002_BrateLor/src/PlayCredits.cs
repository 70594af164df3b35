/*
 * Plays the credits movie and its audio chosen to suit the screen's shape, then quits the
 * application once the movie has ended. Start picks the clip pair, and Update polls each frame
 * until neither movie is playing.
 */
using UnityEngine;
using System.Collections;

public class PlayCredits : MonoBehaviour {


    [SerializeField]
    private UnityEngine.UI.RawImage image;
    [SerializeField]
    private AudioSource source;

    [SerializeField]
    private AudioClip clip169;
    [SerializeField]
    private AudioClip clip1610;

    [SerializeField]
    private MovieTexture movie169;
    [SerializeField]
    private MovieTexture movie1610;

    private bool checkPlaying;

    void Start()
    {
        PlayCreditsVideo();
    }

    void Update()
    {
        if (checkPlaying)
        {
            // Polling begins right after PlayCreditsVideo, so if no branch started a movie, the
            // very next frame takes this path and quits.
            if (!movie169.isPlaying && !movie1610.isPlaying)
            {
                checkPlaying = false;
                Color temp = image.material.color;
                temp.a = 0;
                image.material.color = temp;
                StartCoroutine(endCredits());
            }
        }
    }

    public void PlayCreditsVideo()
    {
        // For example, 1920x1080 gives about 1.778, within 0.1 of 16:9, while 1920x1200 gives
        // exactly 1.6. Shapes that match neither branch play nothing.
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        Debug.Log(aspectRatio);

        float of169 = 16f / 9f;
        float of1610 = 1.6f;
        Debug.Log(Mathf.Abs(of169 - aspectRatio));
        Debug.Log(Mathf.Abs(of1610 - aspectRatio));

        if (Mathf.Abs(of169 - aspectRatio) < 0.1f)
        {
            Debug.Log("normal play");
            image.material.mainTexture = movie169;
            ((MovieTexture)image.material.mainTexture).Play();
            source.clip = clip169;
            source.Play();
        }
        else if (Mathf.Abs(of1610 - aspectRatio) < 0.1f)
        {
            Debug.Log("stretched play");
            image.material.mainTexture = movie1610;
            ((MovieTexture)image.material.mainTexture).Play();
            source.clip = clip1610;
            source.Play();
        }
        checkPlaying = true;
    }

    IEnumerator endCredits()
    {
        // Application.Quit has no effect in the editor, so there the credits scene simply stays
        // open.
        Application.Quit();
        yield return null;
    }
}
