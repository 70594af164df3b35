/*
 * Public methods that switch the shared NewConductor instance's FlowerMusic flag on or off.
 */
using UnityEngine;

public class ConductorEvents : MonoBehaviour {
    public void FlowerMusicOn()
    {
        NewConductor.Instance.FlowerMusic = true;
    }
    public void FlowerMusicOff()
    {
        NewConductor.Instance.FlowerMusic = false;
    }
}
