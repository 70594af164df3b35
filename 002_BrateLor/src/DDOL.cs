/*
 * Keeps this GameObject alive across scene loads when the ddol flag is set.
 */
using UnityEngine;

public class DDOL : MonoBehaviour {

    [SerializeField] bool ddol = false;

    void Awake()
    {
        if(ddol)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
