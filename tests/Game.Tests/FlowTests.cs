/*
 * Tests the game's flow scene by scene. Each test loads or builds a scene through EngineHost,
 * advances simulated time with Run or single frames with EngineHost.Step, and feeds input with Tap
 * and SetAxis. It then asserts on the singleton managers, the active scene name and UI state.
 * Timings are pinned by running to just before a deadline, asserting that nothing has changed yet,
 * then running a little past it. Many tests end by asserting that no error was logged.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

public class FlowTests : GameTest
{
    /// <summary>
    /// These are expression-bodied, so each access reads the current Instance; after a load or
    /// rebuild a test sees whichever manager holds it at that moment.
    /// </summary>
    static GameGUIManager G => GameGUIManager.Instance;
    static MainMenuGUIManager M => MainMenuGUIManager.Instance;
    static GameManager GM => GameManager.Instance;
    /// <summary>
    /// Main looks up MainAudio's source anew on every access, and Music is that source's current
    /// clip, so Music.name after a run names the track queued at that moment.
    /// </summary>
    static AudioSource Main => Find<AudioSource>("MainAudio");
    static AudioClip Music => Main.clip;
    /// <summary>
    /// Modes is ordered Protanopia, Deuteranopia, Tritanopia, Monochromacy. Only(2) gives false,
    /// false, true, false, and Only(-1) gives all four false, the state expected for the unfiltered
    /// start.
    /// </summary>
    static bool[] Modes => new[] { GM.Protanopia, GM.Deuteranopia, GM.Tritanopia, GM.Monochromacy };
    static bool[] Only(int mode) => Enumerable.Range(0, 4).Select(i => i == mode).ToArray();

    static string Active => EngineHost.ActiveScene;
    static void Load(string name) { EngineHost.LoadScene(name); }
    static void NoErrors() { Assert.False(LoggedError()); }

    /// <summary>
    /// The 1280 x 1024 row is 5:4, neither of the two known sizes, so the expected log says the
    /// 1080 image is used and its asserts match the first row.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, "Splash1080", "Splash1050", "1080p")]
    [InlineData(1680, 1050, "Splash1050", "Splash1080", "1050p")]
    [InlineData(1280, 1024, "Splash1080", "Splash1050", "other aspect ratio, using 1080p")]
    public void SplashFadesTheAspectsImage(int w, int h, string shown, string other, string line)
    {
        Screen.SetResolution(w, h, true);
        Load("Splash");
        Run(1f);
        Assert.True(Logged(line));
        Assert.InRange(Find<Image>(shown).color.a, 0.4f, 0.6f);
        Assert.Equal(0f, Find<Image>(other).color.a);
        // The switch to MainMenu must fall between 5.9 s and 6.2 s after the load.
        Run(4.9f);
        Assert.Equal("Splash", Active);
        Run(0.3f);
        Assert.Equal("MainMenu", Active);
    }

    [Fact]
    public void MainMenuOpens()
    {
        Load("MainMenu");
        Run(0.1f);
        foreach (string p in new[] { "Crosshair", "GazeCrosshair", "InteractPanel", "Curtain" }) Assert.False(G.CheckActive(p));
        Assert.False(M.CheckActive("MainMenuPanel") || M.CheckActive("StartGameText"));
        Assert.Equal("MainMenu", Music.name);
        // At 2.7 s the menu's start curtain is off and the game curtain fully clear while the
        // title is still mid-fade; by 3.3 s the start label has reached full alpha.
        Run(2.6f);
        Assert.False(M.CheckActive("StartGameCurtain"));
        Assert.Equal(0f, G.Curtain.color.a);
        Assert.InRange(Find<Text>("Title").color.a, 0.3f, 0.7f);
        Run(0.6f);
        Assert.Equal(1f, Find<Text>("StartLabel").color.a);
        NoErrors();
    }

    [Theory]
    [InlineData("StartGameOriginal", -1, false)]
    [InlineData("StartGameProta", 0, false)]
    [InlineData("StartGameDeuter", 1, false)]
    [InlineData("StartGameTritan", 2, false)]
    [InlineData("StartGameMono", 3, true)]
    public void StartGameInEachMode(string start, int mode, bool continueEarly)
    {
        Load("MainMenu");
        Run(3f);
        // In the monochromacy row ContinueStartGame comes before the start method, and loading
        // then proceeds after 8.8 s. The other rows wait 13.8 s in all, check that the start text
        // is fully shown, and only then continue.
        if (continueEarly) GM.ContinueStartGame();
        // The start method is called by the name in the row, so every start button is covered by
        // one body.
        typeof(GameManager).GetMethod(start).Invoke(GM, null);
        Assert.Equal(Only(mode), Modes);
        Assert.True(G.CheckActive("Curtain") && M.CheckActive("StartGameText"));
        Run(8.8f);
        if (!continueEarly)
        {
            Run(5f);
            Assert.Equal(1f, Find<Text>("StartGameText").color.a);
            GM.ContinueStartGame();
        }
        var texts = new System.Collections.Generic.List<string>();
        // Up to 200 frames are stepped, and the loading label is recorded on each frame the panel
        // is active. Distinct must then give exactly 0, 33, 66 and 100 percent in that order, so a
        // skipped, extra or repeated-out-of-order step fails.
        for (int i = 0; i < 200; i++) { EngineHost.Step(); if (G.CheckActive("LoadingLevelPanel")) texts.Add(GM.LoadingLevelText.text); }
        Assert.False(M.CheckActive("StartGameText") || M.CheckActive("StartGameCurtain") || M.CheckActive("ColorblindOptionsPanel"));
        Assert.Equal(new[] { 0, 33, 66, 100 }.Select(n => "Loading...\n" + n + "%"), texts.Distinct());
        Assert.Equal("Scene1Layout", Active);
        Assert.False(G.CheckActive("LoadingLevelPanel"));
        NoErrors();
    }

    /// <summary>
    /// Finds the parent object by name, then its child by name one level down only, since this
    /// Transform.Find does not search deeper.
    /// </summary>
    static T In<T>(string parent, string child) { return GameObject.Find(parent).transform.Find(child).GetComponent<T>(); }

    [Fact]
    public void SettingsApply()
    {
        Load("MainMenu");
        GM.ChangeMasterVolume(0.5f); GM.ChangeSFXVolume(0.25f); GM.ChangeMusicVolume(0.75f);
        G.SetSliderValues(); M.SetSliderValues();
        foreach (string s in new[] { "GameSettings", "MenuSettings" })
            Assert.Equal(new[] { 0.5f, 0.25f, 0.75f }, new[] { "Master", "SFX", "Music" }.Select(n => In<Slider>(s, n).value));
        // The stub screen lists three resolutions. The game dropdown, filled twice, must hold six
        // options. The menu dropdown, filled once, has 1920 x 1080 at index 2.
        G.PopulateResolutionDropdown(); G.PopulateResolutionDropdown(); M.PopulateResolutionDropdown();
        Assert.Equal(6, In<Dropdown>("GameSettings", "Resolution").options.Count);
        Assert.Equal("1920 x 1080", In<Dropdown>("MenuSettings", "Resolution").options[2].text);
        // ChangeResolution(1) gives the first listed resolution, 1280 x 720, and
        // ChangeResolution(2) the second, 1680 x 1050, so its index is one past the list position.
        GM.ChangeResolution(1);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        GM.ChangeResolution(2);
        GM.ChangeFullscreen(false);
        Assert.Equal((1680, 1050, false), (Screen.width, Screen.height, Screen.fullScreen));
        G.SetFullscreenToggle(); M.SetFullscreenToggle();
        Assert.False(In<Toggle>("GameSettings", "Fullscreen").isOn || In<Toggle>("MenuSettings", "Fullscreen").isOn);
        GM.ChangeCurrentQualityLevel(QualitySettingsEnum.Ultra);
        Assert.Equal(5, QualitySettings.GetQualityLevel());
    }

    [Fact]
    public void SceneStartOpensTheScene()
    {
        Load("Scene1Layout");
        // Right after the load the GameManager must already reference the player's controller and
        // FSM, the flock and the landing spots of this scene.
        Assert.Equal(new Component[] { Find<FPSController>("Player"), Find<InteractionFSM>("Player"), Find<FlockController>("Flock"), Find<LandingSpotController>("LandingSpots") },
            new Component[] { GM.PlayerController, GM.PlayerFSM, GM.CurrentFlockController, GM.CurrentLandingSpotController });
        Assert.True(G.CheckActive("Crosshair") && G.CheckActive("InteractPanel"));
        Run(1f);
        Assert.Null(GameObject.Find("Logo1"));
        Assert.False(G.CheckActive("LoadingLevelPanel"));
        Assert.Equal(GM.MaximumSaturation, GM.CurrentMinimumSaturation);
        Assert.Equal(("The garage", "The garage"), (Find<Text>("SceneOpenText").text, G.PauseHeader.GetComponent<Text>().text));
        Assert.InRange(G.Curtain.color.a, 0.4f, 0.6f);
        Assert.True(Logged("playing :GarageOpen"));
        Run(1.2f);
        Assert.False(G.CheckActive("Curtain") || G.CheckActive("SceneOpenPanel"));
        Assert.Equal(0f, Find<BlurOptimized>("DesatCam").blurStrength);
        // Loading the same scene again must show the opening panel again.
        Load("Scene1Layout");
        Run(0.1f);
        Assert.True(G.CheckActive("SceneOpenPanel"));
        NoErrors();
    }

    [Fact]
    public void Scene1MusicRequeuesTheLoop()
    {
        Load("Scene1Layout");
        Run(0.6f);
        Assert.Equal("Ambient1Pre", Music.name);
        Assert.True(GM.OmniNarratorActive && NewConductor.Instance.FlowerMusic);
        Assert.Same(GameObject.Find("Spiderlily").transform, GM.OmNarAnchor);
        // The pre-loop clip holds until between 8.9 s and 9.6 s after the load, when Ambient1Loop
        // is queued. At 18.25 s the volume is mid-fade, between 0.2 and 0.8.
        Run(8.3f);
        Assert.Equal("Ambient1Pre", Music.name);
        Run(0.7f);
        Assert.Equal("Ambient1Loop", Music.name);
        Run(8.65f);
        Assert.InRange(Main.volume, 0.2f, 0.8f);
    }

    [Fact]
    public void OtherSceneStartsSetMusic()
    {
        Load("MainMenu");
        // Before each start, the narrator flag is set opposite to the expected value, so the
        // assert proves that the start set it. A null row sets it true and expects it still true,
        // so that start leaves it alone.
        foreach (var (type, clip, narrator) in new (Type, string, bool?)[] { (typeof(Scene2Start), "Ambient2Loop", true), (typeof(Scene3Start), "Ambient3Loop", true),
            (typeof(Scene4Start), "Ambient4Loop", true), (typeof(Scene5Start), "Ambient5Loop", true), (typeof(Scene6Start), "Ambient6Loop", null),
            (typeof(DiscoveryStart), "AmbientHomeLoop", false), (typeof(EndLetterEvents), "LetterIntro", null) })
        {
            NewConductor.Instance.FlowerMusic = true;
            GM.OmniNarratorActive = !(narrator ?? false);
            // EndLetterEvents is also opened with OpenRead as soon as it is added.
            if (Scenes.Make(type.Name).AddComponent(type) is EndLetterEvents e) e.OpenRead();
            Run(1.1f);
            Assert.Equal(clip, Music.name);
            Assert.False(NewConductor.Instance.FlowerMusic);
            Assert.Equal(narrator ?? true, GM.OmniNarratorActive);
        }
        M.Hide("StartGameCurtain");
        GM.OmniNarratorActive = NewConductor.Instance.FlowerMusic = true;
        // Three more start components are added together. After 1.1 s both flags are off, the
        // crosshair and post-game panel are up, and the start curtain is active but fully
        // transparent.
        Scenes.Add<DiscoveryCStart>("C");
        Scenes.Add<FinalSceneStart>("F");
        Scenes.Add<SceneStartLoad>("L");
        Run(1.1f);
        Assert.False(GM.OmniNarratorActive || NewConductor.Instance.FlowerMusic);
        Assert.True(G.CheckActive("Crosshair") && G.CheckActive("PostGamePanel") && M.CheckActive("StartGameCurtain"));
        Assert.Equal(0f, Find<Image>("StartGameCurtain").color.a);
        NoErrors();
    }

    [Theory]
    [InlineData(1f, 2f)]
    [InlineData(2f, 1f)]
    public void SceneEndLoadsAfterTheLongerFade(float curtain, float panel)
    {
        Build("End", () =>
        {
            Scenes.Scene1Layout();
            SceneEnd end = Scenes.Add<SceneEnd>("SceneEnd").Set("curtainLerpTime", curtain).Set("textPanelLerpTime", panel).Set("nextScene", "MainMenu");
            Scenes.Interactable("Door", new Vector3(0f, 1.6f, 1f)).AddComponent<InteractEndScene>().Set("sceneEnd", end)
                .Set("interactableOnAwake", true).Set("hoverable", true).Set("hoverText", "Door");
        });
        // The 2.5 s lets the scene open before the door is used.
        Run(2.5f);
        Tap("Interact");
        // Rows (1, 2) and (2, 1) both stay in End with the music already silent at 0.1 s before
        // the longer fade. Another 0.3 s passes that point and MainMenu is active, so the load
        // waits for whichever fade is longer.
        Run(Math.Max(curtain, panel) - 0.1f);
        Assert.Equal(("End", 0f), (Active, Main.volume));
        Run(0.3f);
        Assert.Equal(("MainMenu", 0f, false), (Active, G.HoverPanel.GetComponentInChildren<Text>().color.a, GM.OmniNarratorActive));
        // The world UI root must survive the scene change and end as a root object with no parent.
        Assert.True(GM.WorldUIRoot && GM.WorldUIRoot.transform.parent == null);
        NoErrors();
    }

    [Fact]
    public void PauseStopsAllUntilResumed()
    {
        Load("Scene1Layout");
        Run(2.1f);
        Transform player = Find<Transform>("Player");
        AudioSource music = Main;
        Tap("Pause");
        Assert.True(GM.Paused && G.CheckActive("PauseMenuContainer") && Time.timeScale == 0f && !music.isPlaying);
        // The axis stays held while paused. With timeScale 0 the player's x stays 0, and after
        // resuming, the same held axis moves it.
        EngineHost.SetAxis("Horizontal", 1f);
        Run(0.2f);
        Assert.Equal(0f, player.position.x);
        Tap("Pause");
        Assert.False(GM.Paused || G.CheckActive("PauseMenuContainer") || Time.timeScale == 0f);
        Run(0.2f);
        Assert.True(player.position.x > 0f && music.isPlaying);
        Tap("Pause");
        // Returning to the menu from pause restores timeScale to 1 at once, before the scene
        // change happens.
        Find<PauseMenu>("PauseMenuContainer").SelectReturnToMenu();
        Assert.Equal(1f, Time.timeScale);
        Run(0.2f);
        Assert.False(GM.Paused || Active != "MainMenu");
        NoErrors();
    }

    [Fact]
    public void PauseRefusedOutsideGameScenesAndReading()
    {
        // Each scene is built with the Scene1Layout contents, so only the scene name differs, and
        // pause is refused under all five names.
        foreach (string name in new[] { "Credits", "End", "Load", "Splash", "MainMenu" })
        {
            Build(name, Scenes.Scene1Layout);
            Tap("Pause");
            Assert.False(GM.Paused);
        }
        Build("Scene1Layout", Scenes.Scene1Layout);
        Run(0.5f);
        // In Scene1Layout, Pause after Interact leaves the game unpaused with no read panel
        // showing. In Scene6bLayout, pause opens over the read panel.
        Tap("Interact");
        Tap("Pause");
        Assert.False(GM.Paused || G.CheckActive("ReadPanel"));
        Build("Scene6bLayout", Scenes.Scene1Layout);
        Run(0.5f);
        Tap("Interact");
        Tap("Pause");
        Assert.True(GM.Paused && G.CheckActive("ReadPanel"));
        Tap("Pause");
        Assert.False(GM.Paused || Time.timeScale == 0f);
        // The second Pause unpauses and leaves the letter's close button selected. The held axis
        // still leaves the player at x 0.
        Assert.Equal("CloseButton", EventSystem.current.currentSelectedGameObject.name);
        EngineHost.SetAxis("Horizontal", 1f);
        Run(0.2f);
        Assert.Equal(0f, Find<Transform>("Player").position.x);
        NoErrors();
    }

    /// <summary>
    /// The select value maps to a mode index. 0 and 5 clear all four flags, 1 picks Deuteranopia, 2
    /// Protanopia, 3 Tritanopia and 4 Monochromacy.
    /// </summary>
    [Theory]
    [InlineData(0, -1)]
    [InlineData(1, 1)]
    [InlineData(2, 0)]
    [InlineData(3, 2)]
    [InlineData(4, 3)]
    [InlineData(5, -1)]
    public void ConfirmReloadSetsOneMode(int value, int mode)
    {
        Load("Scene1Layout");
        Run(0.5f);
        Tap("Pause");
        FPSController before = GM.PlayerController;
        // All four flags are set first, so the assert shows that the reload clears every flag not
        // chosen.
        GM.Protanopia = GM.Deuteranopia = GM.Tritanopia = GM.Monochromacy = true;
        PauseMenu menu = Find<PauseMenu>("PauseMenuContainer");
        menu.SelectColorSettingChange(value);
        menu.ConfirmCurrentLevelReload();
        Assert.Equal(Only(mode), Modes);
        Run(0.7f);
        Assert.Equal("Scene1Layout", Active);
        // A different PlayerController after 0.7 s shows the scene really reloaded rather than
        // just resuming.
        Assert.NotSame(before, GM.PlayerController);
        Assert.False(GM.Paused || G.CheckActive("PauseMenuContainer") || Time.timeScale == 0f);
        menu.SelectQuit();
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void PostGameWaitsForThreeSubmits()
    {
        Build("Final", () => { Scenes.Managers(); Scenes.Add<DemoEndSceneStart>("Start"); });
        PostGamePanelEvents post = G.PostGamePanel;
        Run(1f);
        Assert.Equal("FinalMessage", Music.name);
        Text text = Find<Text>("EndGameText");
        Assert.Equal("Message 1", text.text);
        // Three Submit taps and 12 s take the text from Message 1 to Message 3. Two more taps
        // leave it at Message 3 after 2 s, and only a third brings Message 4 within 2.5 s.
        for (int i = 0; i < 3; i++) Tap("Submit");
        Run(12f);
        Assert.Equal("Message 3", text.text);
        Tap("Submit"); Tap("Submit");
        Run(2f);
        Assert.Equal("Message 3", text.text);
        Tap("Submit");
        Run(2.5f);
        Assert.Equal("Message 4", text.text);
        Assert.True(G.CheckActive("PostGameCloseButton"));
        // Once the last message shows, NextMessage leaves it there. ResetGame reaches MainMenu
        // within 0.8 s, with the text back at Message 1 and the panel and close button hidden.
        post.NextMessage();
        Assert.Equal("Message 4", text.text);
        post.ResetGame();
        Run(0.8f);
        Assert.Equal("MainMenu", Active);
        Assert.Equal("Message 1", text.text);
        Assert.False(G.CheckActive("PostGamePanel") || G.CheckActive("PostGameCloseButton"));
        NoErrors();
    }

    [Theory]
    [InlineData(1920, 1080, true, false)]
    [InlineData(1920, 1200, false, true)]
    [InlineData(1280, 1024, false, false)]
    public void CreditsPlayTheAspectsMovie(int w, int h, bool play169, bool play1610)
    {
        // 16:9 plays the 169 movie and clip, 16:10 the 1610 pair, and the 5:4 row plays neither
        // and must quit on the very next frame.
        Screen.SetResolution(w, h, true);
        MovieTexture m169 = new MovieTexture { duration = 2f }, m1610 = new MovieTexture { duration = 2f };
        AudioClip c169 = AudioClip.Create("a", 2f), c1610 = AudioClip.Create("b", 2f);
        RawImage image = null;
        AudioSource source = null;
        Build("Credits", () =>
        {
            Scenes.Managers();
            GameObject go = Scenes.Make("Movie");
            G.Set("credits", go.AddComponent<PlayCredits>().Set("image", image = go.AddComponent<RawImage>())
                .Set("source", source = go.AddComponent<AudioSource>()).Set("movie169", m169).Set("movie1610", m1610).Set("clip169", c169).Set("clip1610", c1610));
        });
        G.StartCredits();
        Assert.Equal((play169, play1610, play169, play1610), (m169.isPlaying, m1610.isPlaying, source.clip == c169, source.clip == c1610));
        if (play169 || play1610)
        {
            Assert.True(source.isPlaying);
            // Both movies last 2 s of unscaled time, so the quit must come between 1.9 s and 2.1 s
            // after the credits start.
            Run(1.9f);
            Assert.False(EngineHost.QuitRequested);
            Run(0.2f);
        }
        else EngineHost.Step();
        Assert.True(EngineHost.QuitRequested);
        Assert.Equal(0f, image.material.color.a);
    }

    [Fact]
    public void ControlTooltipShowsForFive()
    {
        Build("Tip", () => { Scenes.Managers(); Scenes.Add<ControlTooltipToggle>("Tip"); });
        // The tooltip appears between 5.9 s and 6.6 s at full alpha. It is partly faded at 11.6 s
        // and hidden with alpha 0 by 12.1 s.
        Run(5.9f);
        Assert.False(G.CheckActive("InstructionsTooltip"));
        Run(0.7f);
        Text tip = Find<Text>("InstructionsTooltip");
        Assert.Equal(1f, tip.color.a);
        Run(5f);
        Assert.InRange(tip.color.a, 0.5f, 0.9f);
        Run(0.5f);
        Assert.False(G.CheckActive("InstructionsTooltip"));
        Assert.Equal(0f, tip.color.a);
    }

    [Fact]
    public void DebugMenuRebuildsTriggerZones()
    {
        Build("Zones", () =>
        {
            Scenes.Managers();
            Transform z = Scenes.Make("TriggerZones").transform;
            Scenes.Add<MeshRenderer>("Zone1", z);
            Scenes.Add<MeshRenderer>("Zone2", z);
        });
        Load("Zones");
        DebugMenu debug = Find<DebugMenu>("DebugMenu");
        Assert.Equal(2, debug.TriggerZones.Count);
        debug.ToggleTriggerZones();
        debug.ToggleTriggerZones();
        Assert.All(debug.TriggerZones, r => Assert.False(r.enabled));
        debug.ToggleDebugRays();
        Assert.True(GM.DebugRays);
        debug.WarpScene("MainMenu");
        Run(0.1f);
        Assert.Equal("MainMenu", Active);
        // After the warp to MainMenu the list is empty, so the zone list is rebuilt on each scene
        // load rather than keeping the old renderers.
        Assert.Empty(debug.TriggerZones);
        debug.RestartGame();
        Run(0.1f);
        Assert.Equal("Scene1Layout", Active);
        debug.QuitGame();
        Assert.True(EngineHost.QuitRequested);
    }

    [Theory]
    [InlineData("Awake", "Loader", "MainMenu", "MainMenu")]
    [InlineData("Start", "Elsewhere", "MainMenu", "MainMenu")]
    [InlineData("None", "Elsewhere", "MainMenu", "Loader")]
    public void LevelLoaderLoadsOnAwakeOrStart(string on, string name, string level, string expected)
    {
        // LoadOn is a non-public nested enum, so it is reached by reflection. The None row stays
        // in Loader, while Awake and Start both reach MainMenu within 0.1 s.
        object load = Enum.Parse(typeof(LevelLoader).GetNestedType("LoadOn", System.Reflection.BindingFlags.NonPublic), on);
        Build("Loader", () => Scenes.Add<LevelLoader>("Loader").Set("_load", load).Set("_level", level).Set("loadSceneName", name));
        Run(0.1f);
        Assert.Equal(expected, Active);
    }

    [Fact]
    public void ManagersSurviveAndCopiesGo()
    {
        Load("Splash");
        Component[] first = { GM, G, M, NewConductor.Instance };
        Build("Copies", () =>
        {
            Scenes.Managers();
            // Copies of each manager's object are made in the new scene. After one frame exactly
            // one component of each manager type remains, and it is the original.
            foreach (Component c in first) Object.Instantiate(c.gameObject);
            Scenes.Add<DDOL>("Kept").Set("ddol", true);
            Scenes.Add<DDOL>("Dropped");
            Scenes.Add<RemoveCursor>("Cursor");
        });
        Run(0.1f);
        Assert.Equal(first, first.Select(c => Object.FindObjectsOfType<Component>().Single(o => o.GetType() == c.GetType())));
        Assert.False(Cursor.visible);
        // The DDOL with ddol set survives the load into MainMenu, and the unflagged one does not.
        Load("MainMenu");
        Assert.Null(GameObject.Find("Dropped"));
        Assert.NotNull(GameObject.Find("Kept"));
        Scenes.Add<AddCursor>("Cursor");
        Run(0.1f);
        Assert.True(Cursor.visible);
        M.SetStartGameCurtainClosed();
        Assert.Equal(1f, M.transform.Find("StartGameCurtain").GetComponent<Image>().color.a);
        M.SelectQuit();
        Assert.True(EngineHost.QuitRequested);
    }
}
