/*
 * Drives puzzle, mailbox, lever, proximity and broadcast components through a built scene and
 * checks what they log or switch. Each test builds its objects inside Load, then presses inputs or
 * runs time, and compares ordered log lines or object states with the expected ones. The last test
 * also checks that the Messenger rejects a listener or broadcast whose arguments differ from those
 * already registered for a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static InteractionTests;

public class PuzzleAndMessageTests : GameTest
{
    [Theory]
    [InlineData(typeof(LetterEvents))]
    [InlineData(typeof(PackageEvents))]
    [InlineData(typeof(TrashcanEvents))]
    public void PickupAndDropAreSilentAfterTheInteractionCompletes(Type events)
    {
        // Declared as dynamic outside the build step so the listeners and later calls reach
        // whichever of the three types was added; AddComponent(Type) returns only a Component, so
        // AttemptPickup, AttemptDrop and CompleteInteraction bind at run time.
        dynamic puzzle = null;
        Load(() =>
        {
            InspectObject item = Thing<InspectObject>("Item", Ahead);
            puzzle = item.gameObject.AddComponent(events).Set("interactionComplete", Ev("complete"))
                .Set("preInteractionCompletePickup", Ev("pickup")).Set("preInteractionCompleteDrop", Ev("drop"));
            item.StartInspectEvent.AddListener(() => puzzle.AttemptPickup());
            item.EndInspectEvent.AddListener(() => puzzle.AttemptDrop());
        });
        // The first round, before completion, produces the pickup and drop lines that precede
        // "complete" in the expected list.
        Taps("Interact", "StopInteract");
        puzzle.CompleteInteraction();
        // This round after completion must add nothing, so each word appears once in the expected
        // list.
        Taps("Interact", "StopInteract");
        Assert.Equal(new[] { "pickup", "drop", "complete" }, Lines("pickup", "drop", "complete"));
    }

    [Fact]
    public void PackageAndLetterSwapInTheirLaterEvents()
    {
        InspectObject item = null;
        PackageEvents package = null;
        Load(() =>
        {
            item = Thing<InspectObject>("Package", Ahead);
            package = item.gameObject.AddComponent<PackageEvents>().Set("interaction", item).Set("focusSpiderlilyToPackage", Ev("lily"))
                .Set("secondPackageInteract", Ev("second")).Set("preInteractionCompletePickup", Ev("pickup")).Set("preInteractionCompleteDrop", Ev("drop"));
        });
        package.SpiderlilyToPackage();
        Taps("Interact", "StopInteract");
        package.SetSecondInteract();
        // Between rounds the package is switched to its second interaction and the item's
        // first-interacted flag is cleared; the expected order puts "second" and "drop" after the
        // first round's "pickup".
        item.SetFirstInteracted(false);
        Taps("Interact", "StopInteract");
        // A LetterEvents on the same item, already in its second interaction, supplies the last
        // drop, logged as "letter drop".
        item.gameObject.AddComponent<LetterEvents>().Set("interaction", item).Set("preInteractionCompleteDrop", Ev("letter drop")).SetSecondInteract();
        Taps("Interact", "StopInteract");
        // "Package first" is among the words asked for but missing from the expected list, so no
        // such line may appear.
        Assert.Equal(new[] { "lily", "pickup", "second", "drop", "letter drop" }, Lines("Package first", "lily", "pickup", "second", "drop", "letter"));
    }

    [Fact]
    public void OpeningTheMailboxShowsItsLetterAndMakesItRepeatable()
    {
        GameObject go = null, down = null, letter = null;
        Load(() =>
        {
            InteractionEvent box = Thing<InteractionEvent>("Mailbox", Ahead).Set("oneShot", true);
            go = box.gameObject;
            go.AddComponent<MeshCollider>();
            letter = Scenes.Make("MailLetter", go.transform);
            down = Scenes.Make("FlagDown");
            letter.SetActive(false);
            down.SetActive(false);
            // A one-second "Open" clip gives the mailbox an animation whose isPlaying can be
            // checked right after the tap.
            go.AddComponent<Animation>().clip = new AnimationClip { name = "Open", length = 1f };
            box.InteractionEvents[0].AddListener(go.AddComponent<MailboxEvents>().Set("interaction", box).Set("letterInteractCollider", letter)
                .Set("anim", go.GetComponent<Animation>()).OpenMailbox);
            box.InteractionEvents[1].AddListener(go.AddComponent<ToggleBetweenGO>().Set("firstGO", Scenes.Make("FlagUp")).Set("secondGO", down).Toggle);
        });
        Tap("Interact");
        Assert.True(letter.activeSelf && go.GetComponent<Animation>().isPlaying && !go.GetComponent<MeshCollider>().enabled);
        // GameObject.Find returns only active objects, so a null result shows the toggle
        // deactivated the up flag.
        Assert.True(down.activeSelf && !GameObject.Find("FlagUp"));
        Tap("Interact");
        // The second tap toggles the flags back although the box was set oneShot.
        Assert.True(!down.activeSelf && GameObject.Find("FlagUp"));
    }

    [Fact]
    public void LeverFiresOnceAtTheMiddleOfEachSwingWithTheNewState()
    {
        Load(() =>
        {
            leverSystem lever = Scenes.Add<leverSystem>("Lever").Set("speed", 80f);
            leverSystem.LeverClickedEvent clicked = new leverSystem.LeverClickedEvent();
            clicked.AddListener(on => Debug.Log("lever " + on));
            lever.Set("onClick", clicked);
            Thing<InteractionTrigger>("Handle", Ahead).InteractionEvents[0].AddListener(lever.OnPointerClick);
        });
        Tap("Interact");
        Run(0.2f);
        // This tap lands mid-swing; the single entry after 0.9 more seconds shows it adds no event
        // of its own.
        Tap("Interact");
        Run(0.9f);
        Assert.Equal(new[] { "lever True" }, Lines("lever"));
        // A tap after the swing has ended swings back and logs the new state, False.
        Tap("Interact");
        Run(1.1f);
        Assert.Equal(new[] { "lever True", "lever False" }, Lines("lever"));
    }

    [Fact]
    public void ExpectedObjectsFireOnceInRangeOrOnEnteringTheTrigger()
    {
        GameObject near = null, key = null;
        Load(() =>
        {
            near = Scenes.Make("Near", null, new Vector3(0f, 0f, -13f));
            // Far sits 10 units from Range and Near 3, both beyond the distance of 2, so neither
            // counts yet.
            Scenes.Make("Range", null, new Vector3(0f, 0f, -10f)).AddComponent<ExpectObjectInRange>().Set("distance", 2f).Set("onTrigger", Ev("in range"))
                .Set("Triggerable", true).Set("ExpectObjects", new List<GameObject> { Scenes.Make("Far", null, new Vector3(0f, 0f, -20f)), near });
            key = Scenes.Make("Key", null, new Vector3(30f, 0f, 0f));
            key.AddComponent<BoxCollider>();
            // At the origin, where the unlisted Player stands.
            Scenes.Add<ExpectTriggerObject>("Trigger").Set("onTrigger", Ev("key in")).Set("triggerable", true)
                .Set("ExpectObjects", new List<GameObject> { key }).gameObject.AddComponent<BoxCollider>().isTrigger = true;
        });
        // Near moves to 1.5 units from Range, inside the distance of 2.
        near.transform.position = new Vector3(0f, 0f, -11.5f);
        Run(0.1f);
        Assert.Equal(new[] { "in range" }, Lines("in range", "key in"));
        // The key enters the trigger at x 0, leaves at 30 and enters again; the single "key in"
        // shows the trigger fires once.
        foreach (float x in new[] { 0f, 30f, 0f })
        {
            key.transform.position = new Vector3(x, 0f, 0f);
            Run(0.1f);
        }
        Assert.Equal(new[] { "in range", "key in" }, Lines("in range", "key in"));
    }

    [Fact]
    public void BroadcastsOnKeyAndTriggerReachEveryListenerOfTheirMessage()
    {
        List<string> heard = new List<string>();
        Load(() =>
        {
            Scenes.Add<BroadCastOnKey>("Bell").Set("key", KeyCode.Alpha1).Set("message", "B.ring").Set("param", "bell");
            Scenes.Make("Door", null, new Vector3(9f, 0f, 0f)).AddComponent<BroadCastOnTrigger>().Set("message", "B.door")
                .GetComponent<BoxCollider>().isTrigger = true;
        });
        // Both string listeners on the same message are called, in the order they were added, with
        // the "bell" parameter.
        Messenger.AddListener<string>("B.ring", s => heard.Add("one " + s));
        Messenger.AddListener<string>("B.ring", s => heard.Add("two " + s));
        Messenger.AddListener("B.door", () => heard.Add("door"));
        EngineHost.Press(KeyCode.Alpha1);
        Run(0.1f);
        // Moving the player onto the door's trigger at x 9 broadcasts "B.door" to its
        // parameterless listener.
        GameObject.Find("Player").transform.position = new Vector3(9f, 0f, 0f);
        Run(0.1f);
        Assert.Equal(new[] { "one bell", "two bell", "door" }, heard);
        // B.ring already has string listeners, so adding a parameterless one throws; broadcasting
        // it with no argument or with an int throws too.
        Assert.Throws<ListenerException>(() => Messenger.AddListener("B.ring", () => { }));
        Assert.Throws<BroadcastException>(() => Messenger.Broadcast("B.ring"));
        Assert.Throws<BroadcastException>(() => Messenger.Broadcast("B.ring", 3));
    }
}
