using UnityEngine;

/// <summary>
/// Adds no behaviour of its own to BaseInteraction.
/// </summary>
public class InteractionTrigger :BaseInteraction
{

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
