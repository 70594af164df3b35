/*
 * Fires a serialized event when a listed object enters this object's trigger collider, but only
 * while triggerable is set and only once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
public class ExpectTriggerObject : MonoBehaviour
{
    [SerializeField]
    private UnityEvent   onTrigger;
    [SerializeField]
    private bool         oneShot;
    [SerializeField]
    private bool         triggerable;
    public List<GameObject> ExpectObjects;
    private bool         triggered = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) {
        Debug.Log(other.gameObject.name);
        // triggered latches after the first match, so later entries are ignored even when oneShot
        // is off.
        if (triggerable == true && triggered == false) {
            // Contains matches by object reference, so a copy with the same name does not count.
            if (ExpectObjects.Contains(other.gameObject)) {
                onTrigger.Invoke();
                if (oneShot) {
                    triggerable = false;
                }
                triggered = true;
            }
        }
    }

}
