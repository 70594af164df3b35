/*
 * Opening the end letter clears the conductor's flower-music flag and plays the "LetterIntro" clip
 * through the conductor inside a one-step coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndLetterEvents : MonoBehaviour
{
    public void OpenRead() {
        StartCoroutine(playMusic());
    }

    private IEnumerator playMusic() {
        NewConductor.Instance.FlowerMusic = false;
        var letter = GameManager.Instance.ClipsDictionary["LetterIntro"];
        NewConductor.Instance.PlayNextClip(1.0f, 1.0f, letter, true);
        yield return null;
    }
}
