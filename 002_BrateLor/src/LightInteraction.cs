/*
 * While debug is set, logs the intensity of the Light on this object every frame. The trigger
 * handlers test for the Player tag but do nothing.
 */
using UnityEngine;

public class LightInteraction : MonoBehaviour {

    public Light NextFocus;

    public bool debug;

    void Update () {
        if (debug)
        Debug.Log(GetComponent<Light>().intensity);
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == ("Player"))
        {
        }
  
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == ("Player"))
        {
        }
    }

}
