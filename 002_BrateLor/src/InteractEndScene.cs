using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractEndScene : InteractionEvent
{
    [SerializeField]
    private SceneEnd sceneEnd;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    new void Update()
    {
        base.Update();
    }

    /// <summary>
    /// The scene ends only after the base interaction has finished.
    /// </summary>
    public override IEnumerator OnInteract() {
        if(interactable) {
            Debug.Log("end scene");
            // Yielding the enumerator runs the base routine inline instead of as a separate
            // coroutine.
            yield return base.OnInteract();
            sceneEnd.EndScene();
        }
        yield return null;
    }
}
