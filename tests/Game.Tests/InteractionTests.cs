/*
 * Drives the player's InteractionFSM through small scenes. Load builds the managers, a Player at
 * the origin and the test's objects, then steps one frame and returns the FSM. Thing and Gazed
 * attach interaction components whose events write named lines to the log, so each test checks
 * ordering by reading EngineHost.Log back through Lines. Input is simulated by Tap, Taps and Turn,
 * each of which ends on whole frames before any assertion reads state, crosshair colour, hover
 * text or panel visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class InteractionTests : GameTest
{
    /// <summary>
    /// On the player's forward line at eye height, so an object placed here is under the centre ray
    /// without any turning.
    /// </summary>
    internal static readonly Vector3 Ahead = new Vector3(0f, 1.6f, 2f);

    // A scene built like the example's: managers, the Player at the origin facing +z, the test's objects.
    internal static InteractionFSM Load(Action build)
    {
        Build("Test", () => { Scenes.Managers(); Scenes.Player(Vector3.zero); build(); });
        // A single step lets the FSM see the new objects, so a caller can assert interactHover
        // right after Load with no Run, as the layers test does.
        EngineHost.Step();
        return GameObject.Find("Player").GetComponent<InteractionFSM>();
    }

    // Its first-interact and two interaction events log "NAME first", "NAME a", "NAME b".
    internal static T Thing<T>(string name, Vector3 at) where T : BaseInteraction
    {
        // Only an InspectObject is made inspectable, and each Set call returns the component so
        // the calls can chain.
        return Scenes.Interactable(name, at).AddComponent<T>().Set("interactableOnAwake", true).Set("hoverable", true)
            .Set("inspectable", typeof(T) == typeof(InspectObject)).Set("FirstInteractEvent", Ev(name + " first")).Set("InteractionEvents", new List<UnityEvent> { Ev(name + " a"), Ev(name + " b") });
    }

    internal static UnityEvent Ev(string line)
    {
        UnityEvent e = new UnityEvent();
        e.AddListener(() => Debug.Log(line));
        return e;
    }

    /// <summary>
    /// Keeps log order and matches prefixes such as "Bell ", whose trailing space stops one name
    /// from matching a longer one.
    /// </summary>
    internal static string[] Lines(params string[] prefixes) { return EngineHost.Log.Where(l => prefixes.Any(l.StartsWith)).ToArray(); }

    // Holds an axis (Mouse X: 2 degrees a unit a frame) for a frame or some seconds.
    internal static void Turn(float x, float seconds = 0f, string axis = "Mouse X")
    {
        EngineHost.SetAxis(axis, x);
        // Runs for at least one 1/60 s frame, so a zero duration still applies the axis once;
        // Turn(90f) is one frame at 2 degrees a unit, which is 180 degrees.
        Run(Math.Max(seconds, 1f / 60f));
        EngineHost.SetAxis(axis, 0f);
        // Clearing the axis and stepping keeps later frames from turning further.
        EngineHost.Step();
    }

    internal static void Taps(params string[] buttons) { foreach (string b in buttons) Tap(b); }

    static Color Crosshair() { return GameGUIManager.Instance.transform.Find("Crosshair").GetComponent<Image>().color; }

    [Fact]
    public void HoverThenInteractFiresFirstOnceAndEventsUntilOneShot()
    {
        BaseInteraction bell = null;
        InteractionFSM fsm = Load(() => bell = Thing<BaseInteraction>("Bell", Ahead));
        Run(0.5f);
        Text hover = Find<Text>("HoverText");
        Assert.Equal(InteractionState.interactHover, fsm.CurrentState);
        Assert.True(hover.text == "Bell" && hover.color.a == 0.5f && Crosshair() == Color.green);

        // Trace: tap 1 logs "first a b" and tap 2 logs "a b". After the first-interacted flag is
        // reset, tap 3 logs "first a b". Once oneShot is set, tap 4 logs "a b" and clears
        // Interactable, so tap 5 logs nothing. Tap 6 logs "a b" after the reset, which gives the
        // expected string.
        Taps("Interact", "Interact");
        bell.SetFirstInteracted(false);
        Tap("Interact");
        bell.SetOneShot(true);
        Tap("Interact");
        Assert.False(bell.Interactable);
        Tap("Interact");
        bell.SetOneShot(false);
        bell.SetInteractable(true);
        Tap("Interact");
        Assert.Equal("first a b a b first a b a b a b", string.Join(" ", Lines("Bell ")).Replace("Bell ", ""));

        // A half turn puts the Bell behind the player, so hover is lost and the text and crosshair
        // return to idle.
        Turn(90f);
        Run(0.5f);
        Assert.Equal(InteractionState.idle, fsm.CurrentState);
        Assert.True(hover.color.a == 0f && Crosshair() == Color.white);
        // Idle has no edge to inspect, so Transition only logs this and leaves the state
        // unchanged, without writing an "Error:" line.
        fsm.Transition(InteractionState.inspect);
        Assert.True(fsm.CurrentState == InteractionState.idle && Logged("No transition from idle to inspect"));
        Assert.False(LoggedError());
    }

    [Fact]
    public void InteractWithNothingInRangeFlashesThenIdles()
    {
        InteractionFSM fsm = Load(() => { });
        // With nothing in range, Interact goes to cantInteract with a reddish crosshair. The state
        // is back to idle by 0.3 s, and the crosshair is white again by 0.6 s.
        Tap("Interact");
        Assert.Equal(InteractionState.cantInteract, fsm.CurrentState);
        Assert.True(Crosshair().r == 1f && Crosshair().g < 1f);
        Run(0.3f);
        Assert.Equal(InteractionState.idle, fsm.CurrentState);
        Run(0.3f);
        Assert.Equal(Color.white, Crosshair());
    }

    [Fact]
    public void TheExactRayWinsAndOnlyInteractablesOnTheirLayersHover()
    {
        BaseInteraction box = null;
        InteractionFSM fsm = Load(() =>
        {
            // The Box is straight down the centre ray, while the gaze-only Bell is nearer but 0.4
            // off to the side.
            box = Thing<BaseInteraction>("Box", new Vector3(0f, 1.6f, 2.5f));
            Thing<BaseInteraction>("Bell", new Vector3(0.4f, 1.6f, 1.5f)).Set("gazeInteract", true);
        });
        Assert.Equal(InteractionState.interactHover, fsm.CurrentState);
        box.SetInteractable(false);
        // Two half turns make a full circle back to the front. The non-interactable Box still
        // leaves the state idle.
        Turn(90f);
        Turn(90f);
        Assert.Equal(InteractionState.idle, fsm.CurrentState);
        box.SetInteractable(true);
        // On layer 0 the Box is not hovered even when interactable. The Bell only takes gaze hover
        // once the Box is deactivated.
        box.gameObject.layer = 0;
        Run(0.1f);
        Assert.Equal(InteractionState.idle, fsm.CurrentState);
        box.gameObject.SetActive(false);
        EngineHost.Step();
        Assert.Equal(InteractionState.interactHoverGaze, fsm.CurrentState);
    }

    static T Gazed<T>(T thing) where T : BaseInteraction
    {
        string n = thing.name + " ";
        return thing.Set("gazeInteract", true).Set("StartGazeEvent", Ev(n + "gaze")).Set("EndGazeEvent", Ev(n + "end")).Set("EndGazeEarlyEvent", Ev(n + "early"));
    }

    [Fact]
    public void GazeFillsThenInteractsOrInspectsAndLookingAwayEndsItEarly()
    {
        InteractionFSM fsm = Load(() =>
        {
            Gazed(Thing<BaseInteraction>("Bell", Ahead));
            Gazed(Thing<InspectObject>("Cup", new Vector3(2f, 1.6f, 0f)));
        });
        // The gaze fill is at 0.5 after 1 s, so it takes 2 s to fill and Run(2.1f) completes it.
        Run(1f);
        Assert.Equal(0.5f, GameGUIManager.Instance.GazeCrosshair.fillAmount, 2);
        // Turning 45 units (90 degrees) faces the Cup at +x, which ends the Bell's gaze early and
        // starts the Cup's. Turning back reverses this, and a full fill logs first, a, b and end,
        // after which gazing starts again.
        Turn(45f);
        Turn(-45f);
        Run(2.1f);
        Turn(45f);
        Run(2.1f);
        Assert.Equal(InteractionState.inspect, fsm.CurrentState);
        Assert.Equal("InspectAnchor1", GameObject.Find("Cup").transform.parent.name);
        Assert.Equal("Bell gaze,Bell early,Cup gaze,Cup early,Bell gaze,Bell first,Bell a,Bell b,Bell end,Bell gaze,Bell early,"
            + "Cup gaze,Cup first,Cup a,Cup b,Cup end", string.Join(",", Lines("Bell ", "Cup ")));
    }

    [Fact]
    public void InspectHoldsTurnsZoomsAndDropsTheObject()
    {
        // The Cup sits at the Shelf's origin, ahead of the player. inspectLevel 2 and zoomLevel 4
        // choose InspectAnchor2 for holding and InspectAnchor4 for zooming.
        InteractionFSM fsm = Load(() => Thing<InspectObject>("Cup", Vector3.zero).Set("inspectLevel", 2).Set("zoomLevel", 4)
            .Set("inspectOffset", new Vector3(0f, 0f, 0.05f)).Set("StartInspectEvent", Ev("picked")).Set("EndInspectEvent", Ev("dropped"))
            .transform.SetParent(Scenes.Make("Shelf", null, Ahead).transform, false));
        GameObject cup = GameObject.Find("Cup"), player = fsm.gameObject;
        Transform cam = Camera.main.transform;
        DepthOfField dof = cam.GetComponent<DepthOfField>();
        Tap("Interact");
        Assert.Equal(InteractionState.inspect, fsm.CurrentState);
        Assert.False(cup.GetComponent<Rigidbody>().useGravity);
        Assert.True(cup.transform.parent.name == "InspectAnchor2" && cup.transform.localPosition == new Vector3(0f, 0f, 0.05f) && Logged("picked"));

        // While RightClickHold is down, Mouse X spins the held cup and leaves the player's yaw at
        // 0.
        EngineHost.Press("RightClickHold");
        EngineHost.Step();
        Turn(1f, 0.2f);
        EngineHost.Release("RightClickHold");
        EngineHost.Step();
        Assert.Equal(0f, player.transform.rotation.eulerAngles.y, 3);
        Assert.Equal(342f, cup.transform.rotation.eulerAngles.y, 1);

        // Holding Zoom moves the cup to the zoom anchor on the Zoomed layer and opens the aperture
        // to 0.8. Releasing it restores 0.1 and the Interactable layer.
        EngineHost.Press("Zoom");
        Run(0.6f);
        Assert.Equal(InteractionState.inspectZoom, fsm.CurrentState);
        Assert.True(Mathf.Approximately(dof.aperture, 0.8f) && cup.layer == LayerMask.NameToLayer("Zoomed") && cup.transform.position == cam.Find("InspectAnchor4").position);
        EngineHost.Release("Zoom");
        Run(0.6f);
        Assert.Equal(InteractionState.inspect, fsm.CurrentState);
        Assert.True(Mathf.Approximately(dof.aperture, 0.1f) && cup.layer == LayerMask.NameToLayer("Interactable"));

        // Dropping returns the cup to its old parent with gravity on and a velocity of 50 along
        // +z.
        EngineHost.Press("StopInteract");
        EngineHost.Step();
        Rigidbody body = cup.GetComponent<Rigidbody>();
        Assert.True(fsm.CurrentState == InteractionState.idle && cup.transform.parent.name == "Shelf" && Logged("dropped") && !LoggedError());
        Assert.True(body.useGravity && body.velocity == new Vector3(0f, 0f, 50f));
    }

    [Fact]
    public void ReadableObjectOpensTheReadPanelOnItsPages()
    {
        EngineHost.LoadScene("Scene1Layout");
        Run(0.5f);
        InteractionFSM fsm = Find<InteractionFSM>("Player");
        BaseInteraction letter = Find<BaseInteraction>("Letter");
        // A third page is added to the example Letter's pages, so paging can reach its end.
        letter.Pages.Add(letter.gameObject.AddComponent<TextPage>().Set("Page", "Three"));
        letter.StartReadEvent.AddListener(() => Debug.Log("read start"));
        letter.EndReadEvent.AddListener(() => Debug.Log("read end"));
        ReadPanelEvents panel = GameGUIManager.Instance.ReadPanel;
        List<string> shown = new List<string>();
        // Records a P or N for each visible paging button, a dash for each hidden one, and the
        // shown text.
        Action see = () => shown.Add(string.Concat(new[] { "PreviousButton", "NextButton" }
            .Select(b => panel.transform.Find(b).gameObject.activeSelf ? b.Substring(0, 1) : "-")) + " " + Find<Text>("ReadText").text);

        Tap("Interact");
        Assert.True(fsm.CurrentState == InteractionState.inspectRead && GameGUIManager.Instance.CheckActive("ReadPanel"));
        Assert.True(Logged("read start") && Cursor.visible);
        see();
        // Previous on page one and Next on page three change nothing. This gives the repeated "-N"
        // and "P-" entries.
        foreach (Action step in new Action[] { panel.PreviousPage, panel.NextPage, panel.NextPage, panel.NextPage, panel.PreviousPage })
        {
            step();
            see();
        }
        Transform player = fsm.transform;
        // Movement and turning are ignored while reading, so the player stays at the origin.
        Turn(1f, 0.2f, "Vertical");
        Turn(5f);
        Assert.True(player.position == Vector3.zero && player.rotation == Quaternion.identity);

        panel.ClosePage();
        Run(0.1f);
        Assert.True(!GameGUIManager.Instance.CheckActive("ReadPanel") && Logged("read end") && !Cursor.visible);

        // With one page left, reopening shows page one with no paging buttons, and Pause closes
        // the panel.
        letter.Pages.RemoveRange(1, 2);
        Tap("Interact");
        see();
        Tap("Pause");
        Assert.True(!GameGUIManager.Instance.CheckActive("ReadPanel") && !LoggedError());
        string one = "Dear friend, page one.", two = "Page two, the last.";
        Assert.Equal(new[] { "-N " + one, "-N " + one, "PN " + two, "P- Three", "P- Three", "PN " + two, "-- " + one }, shown);
    }

    [Fact]
    public void FocusNarratorFlockAndSoundHelpersReachTheGameManager()
    {
        EngineHost.LoadScene("Scene1Layout");
        Run(0.5f);
        BaseInteraction letter = Find<BaseInteraction>("Letter").Set("omniNarrator", true);
        GameManager game = GameManager.Instance;
        game.HaventInteracted = 4f;
        // Focus moves the letter to the InteractableFocus layer, sets the narrator anchor and
        // resets the idle timer from 4 to 0.
        letter.SetFocus(true);
        Assert.True(letter.gameObject.layer == LayerMask.NameToLayer("InteractableFocus") && game.FocusInteract && game.OmniNarratorActive);
        Assert.True(game.HaventInteracted == 0f && game.OmNarAnchor == letter.transform);

        letter.SetFocus(false);
        Assert.True(letter.gameObject.layer == LayerMask.NameToLayer("Interactable") && !game.FocusInteract && !game.OmniNarratorActive);
        letter.EnableOmNar();
        bool on = game.OmniNarratorActive;
        letter.DisableOmNar();
        Assert.True(on && !game.OmniNarratorActive);

        game.HaventInteracted = 4f;
        // Scattering also resets the idle timer, and by 3.1 s the current flock has no children.
        letter.ScatterFlock();
        Run(3.1f);
        Assert.True(game.HaventInteracted == 0f && game.CurrentFlockController._childAmount == 0);
        letter.PlaySound("Paper");
        AudioSource sfx = Find<AudioSource>("SFXSource");
        Assert.True(sfx.isPlaying && sfx.clip.name == "Paper");
    }
}
