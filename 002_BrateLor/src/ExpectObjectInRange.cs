/*
 * Fires a serialized event the first time any listed object comes within a set distance of this
 * object while Triggerable is on. Update polls every frame and compares squared distances, so no
 * square root is needed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class ExpectObjectInRange : MonoBehaviour
{
    [SerializeField]
    private float     distance;
    [SerializeField]
    private UnityEvent onTrigger;
    [SerializeField]
    private bool      oneShot;
    public bool Triggerable;
    public List<GameObject> ExpectObjects;
    private bool      triggered = false;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Triggerable == true && triggered == false) {
            foreach (var obj in ExpectObjects) {
                // Squared distances are compared, so with distance 3 an object fires the event
                // once its squared distance drops below 9.
                float dist = (obj.transform.position - transform.position).sqrMagnitude;
                if (dist < distance * distance) {
                    Debug.Log("triggered");
                    onTrigger.Invoke();

                    if (oneShot) {
                        Triggerable = false;
                    }
                    // triggered latches whatever oneShot says, so the event fires once per
                    // component; oneShot only decides whether Triggerable is also cleared.
                    triggered = true;
                    // Only the first object in range fires the event; an empty list never fires.
                    break;
                }
            }
        }
    }

    public void ScatterFlock() {
        GameManager.Instance.ScatterFlock();
    }

    public void EnableOmNar() {
        GameManager.Instance.OmniNarratorActive = true;
    }

    public void DisableOmNar() {
        GameManager.Instance.OmniNarratorActive = false;
    }
}
