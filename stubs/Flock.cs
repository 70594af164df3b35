// Stand-in for the bird-flock asset: the flock's size, and landing spots that birds land on and leave.
using System.Collections.Generic;
using UnityEngine;

public class FlockController : MonoBehaviour
{
    public int _childAmount = 250;
}

public class LandingSpot : MonoBehaviour
{
    public bool landed;
}

public class LandingSpotController : MonoBehaviour
{
    // Each direct child of this object is a landing spot.
    List<Transform> Spots()
    {
        var spots = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) spots.Add(transform.GetChild(i));
        return spots;
    }

    public void LandAll()
    {
        foreach (var spot in Spots())
        {
            var ls = spot.GetComponent<LandingSpot>();
            if (ls == null) ls = spot.gameObject.AddComponent<LandingSpot>();
            ls.landed = true;
        }
    }

    public void ScareAll()
    {
        foreach (var spot in Spots())
        {
            var ls = spot.GetComponent<LandingSpot>();
            if (ls != null) ls.landed = false;
        }
    }

    public void ClearSpots(float delay)
    {
        foreach (var spot in Spots()) UnityEngine.Object.Destroy(spot.gameObject, delay);
    }
}
