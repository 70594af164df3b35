/*
 * Forwards flower-meter start and stop requests to the conductor. The two stop methods differ only
 * in which conductor method they call, and each passes terminalFlower through unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderlilyEvents : MonoBehaviour
{
    private AudioClip currentClip;
    [SerializeField]
    private AudioClip main;
    [SerializeField]
    private AudioClip flower;


    public void PlayFlowerMeter()
    {
        NewConductor.Instance.PlayFlower();
    }

    public void EndFlowerMeter(bool terminalFlower)
    {
        // StartCoroutine runs the coroutine up to its first yield at once, so the conductor is
        // called before this method returns.
        StartCoroutine(endFlowerMeter(terminalFlower));
    }

    public void EndFlowerMeterEarly(bool terminalFlower)
    {
        StartCoroutine(endFlowerMeterEarly(terminalFlower));
    }

    private IEnumerator endFlowerMeter(bool terminalFlower) {
        NewConductor.Instance.StopFlower(terminalFlower);
        Debug.Log("ending flower meter");
        yield return null;
    }

    private IEnumerator endFlowerMeterEarly(bool terminalFlower) {
        NewConductor.Instance.StopFlowerEarly(terminalFlower);
        Debug.Log("ending flower meter");
        yield return null;
    }

}
