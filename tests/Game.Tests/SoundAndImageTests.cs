/*
 * Loads the first scene, or scenes registered on top of it, and checks audio and image components
 * over simulated time. Volume checks multiply a category volume by the master volume, so 0.5 and
 * 0.8 give 0.4 on the sources. Later tests attach saturation and depth-of-field scaling to the
 * camera and check the values each effect reaches for given target positions, and a trailer scene
 * checks a saturation ramp and a camera path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>Music, effects and rain, commentary logos, narrator birds, saturation and focus.</summary>
public class SoundAndImageTests : GameTest
{
    static GameManager Gm { get { return GameManager.Instance; } }

    static AudioSource Source(string name) { return Find<AudioSource>(name); }

    [Fact]
    public void MusicSwapsClipsAfterTheFadeAndTheFlowerLayerTakesOver()
    {
        EngineHost.LoadScene("Scene1Layout");
        AudioSource main = Source("MainAudio"), flower = Source("FlowerAudio");
        // At 0.4 s the main source has no clip yet; by 1.6 s the first ambient clip is on.
        Run(0.4f);
        Assert.Null(main.clip);
        Run(1.2f);
        Assert.Equal("Ambient1Pre", main.clip.name);
        Gm.ChangeMusicVolume(0.5f);
        Gm.ChangeMasterVolume(0.8f);
        // Overwriting the volume by hand is undone by the next step, so music 0.5 times master 0.8
        // is reapplied to the source.
        main.volume = 1f;
        EngineHost.Step();
        Assert.Equal(0.4f, main.volume, 3);

        SpiderlilyEvents lily = GameObject.Find("Spiderlily").AddComponent<SpiderlilyEvents>();
        lily.PlayFlowerMeter();
        // While the flower layer plays, it takes the 0.4 music volume and the main source is
        // silenced.
        Run(0.3f);
        Assert.True(flower.isPlaying);
        Assert.Equal(0.4f, flower.volume, 3);
        Assert.Equal(0f, main.volume);
        NewConductor.Instance.PauseMusic();
        Assert.False(main.isPlaying || flower.isPlaying);
        NewConductor.Instance.UnPauseMusic();
        Assert.True(main.isPlaying && flower.isPlaying);
        // Played again while its stop still fades out, the flower plays on at full volume.
        lily.EndFlowerMeter(false);
        Run(0.5f);
        lily.PlayFlowerMeter();
        Run(1.1f);
        Assert.True(flower.isPlaying);
        Assert.Equal(0.4f, flower.volume, 3);
        lily.EndFlowerMeter(false);
        // After the second stop the flower source stops and the main source is back at 0.4.
        Run(1.1f);
        Assert.False(flower.isPlaying);
        Assert.Equal(0.4f, main.volume, 3);

        NewConductor.Instance.PlayNextClip(1f, 0.5f, Gm.ClipsDictionary["LetterIntro"], true);
        // At 0.9 s the old clip is still on but faded to between 0.01 and 0.1; by 1.6 s the new
        // clip plays looped.
        Run(0.9f);
        Assert.Equal("Ambient1Pre", main.clip.name);
        Assert.InRange(main.volume, 0.01f, 0.1f);
        Run(0.7f);
        Assert.Equal("LetterIntro", main.clip.name);
        Assert.True(main.loop && main.isPlaying);
        // Fading out and then in over 0.5 s each takes the main volume to 0 and back to 0.4.
        NewConductor.Instance.StartCoroutine(NewConductor.Instance.FadeOutMain(0.5f));
        Run(0.6f);
        Assert.Equal(0f, main.volume);
        NewConductor.Instance.StartCoroutine(NewConductor.Instance.FadeInMain(0.5f));
        Run(0.6f);
        Assert.Equal(0.4f, main.volume, 3);
    }

    [Theory]
    [InlineData(false, false, 1f)]
    [InlineData(true, false, 0.5f)]
    [InlineData(false, true, 0.1f)]
    public void StopFlowerFadesForItsLengthThenStopsTheFlower(bool terminal, bool early, float seconds)
    {
        EngineHost.LoadScene("Scene1Layout");
        AudioSource main = Source("MainAudio"), flower = Source("FlowerAudio");
        // Running 1.5 s first lets the music start; no volumes are changed here, so the main
        // source ends at 1.
        Run(1.5f);
        NewConductor.Instance.PlayFlower();
        Run(0.5f);
        // Per the rows, the fade lasts 1 s for a plain stop, 0.5 s for a terminal one and 0.1 s
        // for an early one.
        if (early) NewConductor.Instance.StopFlowerEarly(terminal);
        else NewConductor.Instance.StopFlower(terminal);
        // Just before the fade ends the flower still plays at a partial volume; 0.1 s later it has
        // stopped.
        Run(seconds - 0.05f);
        Assert.True(flower.isPlaying);
        Assert.InRange(flower.volume, 0.01f, 0.99f);
        Run(0.1f);
        Assert.False(flower.isPlaying);
        Run(0.3f);
        Assert.Equal(1f, main.volume);
    }

    [Fact]
    public void EffectsAndRainPlayOnThePlayersSourcesOrTheMenuSource()
    {
        EngineHost.LoadScene("Scene1Layout");
        Run(0.1f);
        AudioSource sfx = Source("SFXSource"), rain = Source("RainSource"), menu = Source("MenuAudio");
        // The scene starts by playing GarageOpen on the SFX source.
        Assert.Equal("GarageOpen", sfx.clip.name);
        Gm.PlaySFX("Paper");
        Gm.PlayRain("Rain");
        Assert.Equal("Paper", sfx.clip.name);
        Assert.True(sfx.isPlaying && rain.isPlaying && rain.loop);
        Gm.ChangeSFXVolume(0.5f);
        Gm.ChangeMasterVolume(0.8f);
        EngineHost.Step();
        // Rain follows the SFX volume: 0.5 times master 0.8 gives 0.4.
        Assert.Equal(0.4f, rain.volume, 3);
        Gm.PauseSFX();
        Gm.PauseRain();
        Assert.False(sfx.isPlaying || rain.isPlaying);
        Gm.UnPauseSFX();
        Gm.UnPauseRain();
        Assert.True(sfx.isPlaying && rain.isPlaying);
        Assert.Null(menu.clip);

        EngineHost.LoadScene("MainMenu");
        // In the main menu the effect goes to the menu source at the same 0.4, and the rain calls
        // there must log no error.
        Gm.PlaySFX("Paper");
        Gm.PlayRain("Rain");
        Gm.PauseRain();
        Assert.Equal("Paper", menu.clip.name);
        Assert.Equal(0.4f, menu.volume, 3);
        Gm.PauseSFX();
        Assert.False(menu.isPlaying);
        Gm.UnPauseSFX();
        Assert.True(menu.isPlaying);
        Assert.False(LoggedError());
    }

    [Fact]
    public void CommentaryLogosCutTheMusicAndResetWhenLeftOrWhenTheClipEnds()
    {
        EngineHost.RegisterScene("Logos", () =>
        {
            Scenes.Scene1Layout();
            Scenes.Make("Logo2", GameObject.Find("Logos").transform, new Vector3(5f, 1f, 5f)).AddComponent<LogoInteraction>()
                .Set("clipName", "DevCom2").Set("owlsPerSecond", 90f);
        });
        EngineHost.LoadScene("Logos");
        Run(0.1f);
        // Logo1 is not found until commentary is turned on, and again after it is turned off at
        // the end.
        Assert.Null(GameObject.Find("Logo1"));
        Gm.ToggleDevCom(true);
        LogoInteraction logo1 = Find<LogoInteraction>("Logo1"), logo2 = Find<LogoInteraction>("Logo2");
        AudioSource devCom = Source("DevComSource");
        Transform player = GameObject.Find("Player").transform;
        Gm.MusicVolume = 0.8f;

        // Starting a logo drops the music volume from 0.8 to 0.12 and turns the logo to 45 degrees
        // in half a second.
        logo1.ToggleLogo();
        Run(0.5f);
        Assert.Equal("DevCom1", devCom.clip.name);
        Assert.Equal(0.12f, Gm.MusicVolume, 4);
        Assert.Equal(45f, logo1.transform.eulerAngles.y, 1);
        // Switching to the second logo resets the first to 0 degrees and keeps the music at 0.12
        // rather than lowering it again.
        logo2.SetLogo(true);
        Run(0.5f);
        Assert.Equal(0f, logo1.transform.eulerAngles.y, 1);
        Assert.Equal("DevCom2", devCom.clip.name);
        Assert.Equal(0.12f, Gm.MusicVolume, 4);
        Tap("Pause");
        Run(0.2f);
        Assert.False(devCom.isPlaying);
        Tap("Pause");
        Assert.True(devCom.isPlaying);
        Assert.Equal(0.12f, Gm.MusicVolume, 4);
        // Logo2 stands at x 5, so the commentary keeps playing with the player at x 24 and stops
        // at x 25, restoring the music and the logo's rotation.
        player.position = new Vector3(24f, 0f, 5f);
        EngineHost.Step();
        Assert.True(devCom.isPlaying);
        player.position = new Vector3(25f, 0f, 5f);
        EngineHost.Step();
        Assert.False(Gm.DevComPlaying || devCom.isPlaying);
        Assert.Equal(0.8f, Gm.MusicVolume, 4);
        Assert.Equal(0f, logo2.transform.eulerAngles.y, 1);

        player.position = Vector3.zero;
        logo1.ToggleLogo();
        // Left running for 10.1 s, the first logo's commentary ends by itself and the same reset
        // follows.
        Run(10.1f);
        Assert.False(Gm.DevComPlaying);
        Assert.Equal(0.8f, Gm.MusicVolume, 4);
        Assert.Equal(0f, logo1.transform.eulerAngles.y, 1);
        Gm.ToggleDevCom(false);
        Assert.Null(GameObject.Find("Logo1"));
    }

    [Fact]
    public void NarratorBirdsLandOneAFrameUpToTheCapAndScatter()
    {
        Random.InitState(7); // a fixed seed: a ray that meets the letter is turned down and delays a landing a frame
        EngineHost.LoadScene("Scene1Layout");
        Transform spots = GameObject.Find("LandingSpots").transform;
        Run(1f);
        // HaventInteracted counts the time without interaction: 1 after a second of running.
        Assert.Equal(1f, Gm.HaventInteracted, 2);
        // With the timer at 10.9 no bird has landed after a step; at 14.5 one has.
        Gm.HaventInteracted = 10.9f;
        EngineHost.Step();
        Assert.Equal(0, Gm.LandedBirdsCount);
        Gm.HaventInteracted = 14.5f;
        EngineHost.Step();
        Assert.Equal(1, Gm.LandedBirdsCount);
        Run(0.2f);
        // LandingSpots now holds "Ground" plus the spot the bird landed on.
        Assert.Equal(2, spots.childCount);
        Assert.Equal("Ground", spots.GetChild(0).name);
        Assert.True(spots.GetChild(1).GetComponent<LandingSpot>().landed);
        // With the timer at 100, one step brings the landed count to 3, and after 0.2 s
        // LandingSpots holds five children.
        Gm.HaventInteracted = 100f;
        EngineHost.Step();
        Assert.Equal(3, Gm.LandedBirdsCount);
        Run(0.2f);
        Assert.Equal(5, spots.childCount);

        // Scattering from the letter clears the first spot's landed flag, the landed count and the
        // idle timer at once.
        Find<BaseInteraction>("Letter").ScatterFlock();
        Assert.False(spots.GetChild(0).GetComponent<LandingSpot>().landed);
        Assert.Equal(0, Gm.LandedBirdsCount);
        Assert.Equal(0f, Gm.HaventInteracted);
        // Within 1.6 s every landing spot is gone and the flock holds 250 birds, which drop to
        // none 1.5 s later; a new idle period brings one back.
        Run(1.6f);
        Assert.Equal(0, spots.childCount);
        Assert.Equal(250, Gm.CurrentFlockController._childAmount);
        Run(1.5f);
        Assert.Equal(0, Gm.CurrentFlockController._childAmount);
        Gm.HaventInteracted = 100f;
        EngineHost.Step();
        Assert.Equal(1, Gm.CurrentFlockController._childAmount);
    }

    [Theory]
    [InlineData("Player")]
    [InlineData("Interactable")]
    [InlineData("InteractableFocus")]
    public void BirdsNeverLandOnThePlayerOrAnInteractable(string what)
    {
        EngineHost.LoadScene("Scene1Layout");
        // The cover is the player itself, a new interactable, or an interactable moved onto the
        // InteractableFocus layer, each given a 12 by 2 by 12 box at z 6.
        GameObject cover = what == "Player" ? GameObject.Find("Player") : Scenes.Interactable("Cover", Vector3.zero);
        cover.layer = what == "InteractableFocus" ? LayerMask.NameToLayer(what) : cover.layer;
        cover.transform.position = new Vector3(0f, 0f, 6f);
        cover.GetComponent<BoxCollider>().size = new Vector3(12f, 2f, 12f);
        Gm.HaventInteracted = 100f;
        Run(0.5f);
        // With the idle timer at 100 and half a second to land, no bird has landed.
        Assert.Equal(0, Gm.LandedBirdsCount);
    }

    /// <summary>The first scene with a target and, on the camera, the three scaling effects aimed at it.</summary>
    static Transform ImageScene()
    {
        EngineHost.RegisterScene("Image", () =>
        {
            Scenes.Scene1Layout();
            GameObject cam = GameObject.Find("DesatCam");
            Transform target = Scenes.Make("Target").transform;
            // Line-of-sight saturation drives the camera's own ColorCorrectionCurves; distance
            // saturation and depth of field get separate components, all anchored on the same
            // target.
            cam.AddComponent<ScaleSaturationLineOfSight>().Set("colorCorrection", cam.GetComponent<ColorCorrectionCurves>())
                .Set("maxSaturation", 1f).Set("cam", cam).Set("targetObject", target);
            cam.AddComponent<ScaleSaturationDistance>().Set("colorCorrection", Scenes.Add<ColorCorrectionCurves>("DistanceSat"))
                .Set("maxSaturation", 1f).Set("minDistance", 2f).Set("maxDistance", 10f).Set("AnchorObject", target);
            cam.AddComponent<ScaleDoFDistance>().Set("depthOfField", Scenes.Add<DepthOfField>("Focus"))
                .Set("minDoFDistance", 1f).Set("maxDoFDistance", 3f).Set("minIntensityDistance", 10f)
                .Set("maxIntensityDistance", 2f).Set("anchorObject", target);
        });
        EngineHost.LoadScene("Image");
        return GameObject.Find("Target").transform;
    }

    [Fact]
    public void SaturationStartsFullThenEasesDownToTheMinimum()
    {
        ImageScene().position = new Vector3(0f, 1.6f, 30f);
        ColorCorrectionCurves sight = Find<ColorCorrectionCurves>("DesatCam");
        // At 4.9 s the minimum saturation is still 1; by 7.5 s it is near 0.6 and by 10.2 s it
        // reaches 0.2, which the far target also brings both curves down to.
        Run(4.9f);
        Assert.Equal(1f, Gm.CurrentMinimumSaturation);
        Assert.Equal(1f, sight.saturation);
        Run(2.6f);
        Assert.InRange(Gm.CurrentMinimumSaturation, 0.55f, 0.65f);
        Run(2.7f);
        Assert.Equal(0.2f, Gm.CurrentMinimumSaturation, 3);
        Assert.Equal(0.2f, sight.saturation, 3);
        Assert.Equal(0.2f, Find<ColorCorrectionCurves>("DistanceSat").saturation, 3);
    }

    /// <summary>Target offset from the camera (x, z) at its height: distance and line-of-sight saturation, focal length.</summary>
    [Theory]
    [InlineData(0f, 1f, 1f, 1f, 3f)]             // near: all at their maximum
    [InlineData(0f, 4f, 0.8f, 0.969697f, 2.5f)]  // between the distances: scaled; sight falls off with distance
    [InlineData(0.860365f, 1.228728f, 1f, 0.4f, 3f)] // 35 degrees off, within the minimum distance: the angle curve
    [InlineData(1f, 0f, 1f, 0.2f, 3f)]           // past the maximum angle
    [InlineData(0f, 19f, 0.2f, 0.2f, 1f)]        // far: minimums; sight's falloff held at the floor
    [InlineData(0f, 25f, 0.2f, 0.2f, 1f)]        // past sight's maximum distance
    public void SaturationAndFocusScaleWithDistanceAndAngle(float x, float z, float distance, float sight, float focal)
    {
        ImageScene().position = new Vector3(x, 1.6f, z);
        EngineHost.Step();
        // The minimum is pinned at 0.2 after the first step, so each row is read against the
        // lowest minimum rather than the full starting value.
        Gm.CurrentMinimumSaturation = 0.2f;
        Run(0.05f);
        // At z 4, distance saturation goes (4 - 2) / (10 - 2) = 0.25 of the way from 1 down to
        // 0.2, giving 0.8; focal length goes (10 - 4) / (10 - 2) = 0.75 of the way from 1 to 3,
        // giving 2.5.
        Assert.Equal(distance, Find<ColorCorrectionCurves>("DistanceSat").saturation, 3);
        Assert.Equal(sight, Find<ColorCorrectionCurves>("DesatCam").saturation, 3);
        Assert.Equal(focal, Find<DepthOfField>("Focus").focalLength, 3);
    }

    [Fact]
    public void TrailerRampsSaturationAndKeyOnePlaysTheCameraPath()
    {
        EngineHost.RegisterScene("Trailer", () =>
        {
            Scenes.Managers();
            ColorCorrectionCurves sat = Scenes.Add<ColorCorrectionCurves>("Sat");
            sat.saturation = 0f;
            Scenes.Add<PingPongSaturation>("PingPong").Set("colorCorrection", Scenes.Add<ColorCorrectionCurves>("PingPongSat"));
            CameraPathAnimator path = Scenes.Add<CameraPathAnimator>("Path");
            path.animationObject = Scenes.Make("Rig").transform;
            path.points = new List<Transform> { Scenes.Make("P0").transform, Scenes.Make("P1", null, new Vector3(10f, 0f, 0f)).transform };
            Scenes.Add<TrailerEvents>("Trailer").Set("satCurves", sat).Set("lerpSatTime", 2f).Set("camPath", path);
        });
        EngineHost.LoadScene("Trailer");
        ColorCorrectionCurves sat = Find<ColorCorrectionCurves>("Sat");
        Find<TrailerEvents>("Trailer").StartLerp();
        // Saturation stays 0 through 2.9 s, is between 0.5 and 1 at 4 s and reaches 1.5 by 5.1 s,
        // while the ping-pong effect then sits between 0.97 and 0.99.
        Run(2.9f);
        Assert.Equal(0f, sat.saturation);
        Run(1.1f);
        Assert.InRange(sat.saturation, 0.5f, 1f);
        Run(1.1f);
        Assert.Equal(1.5f, sat.saturation);
        Assert.InRange(Find<ColorCorrectionCurves>("PingPongSat").saturation, 0.97f, 0.99f);

        Assert.Equal(Vector3.zero, GameObject.Find("Rig").transform.position);
        // Pressing key 1 for one step starts the path; half a second later the rig is near the
        // middle of the 10-unit run from P0 to P1.
        EngineHost.Press(KeyCode.Alpha1);
        EngineHost.Step();
        EngineHost.Release(KeyCode.Alpha1);
        Run(0.5f);
        Assert.InRange(GameObject.Find("Rig").transform.position.x, 4.5f, 5.5f);
    }
}
