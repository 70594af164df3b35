/*
 * Thin layer that forwards Awake, Update and OnInteract to BaseInteraction, so subclasses can
 * override them and chain to the base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InteractionEvent : BaseInteraction
{
    public new void Awake()
    {
        base.Awake();
    }


    // Update is called once per frame
    public new void Update()
    {
        base.Update();
    }


    public override IEnumerator OnInteract() {
        yield return StartCoroutine(base.OnInteract());
    }
}
