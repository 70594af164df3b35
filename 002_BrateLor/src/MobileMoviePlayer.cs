/*
 * Plays a named movie full-screen on a handheld device over a background colour, either at Start
 * when playOnStart is set or whenever Play is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileMoviePlayer : MonoBehaviour
{
    public string movieFileName;
    public Color backgroundColor = Color.black;
    public bool playOnStart = true;

    IEnumerator Start()
    {
        Debug.Log(Application.streamingAssetsPath + "/" + movieFileName);

        if (playOnStart)
        {
            Play();
        }

        yield return 0;
    }

    public void Play()
    {
        // A null or empty name only logs and returns.
        if (string.IsNullOrEmpty(movieFileName))
        {
            Debug.Log("movieFileName is undefined");
            return;
        }
        Handheld.PlayFullScreenMovie(movieFileName, backgroundColor);
    }
}
