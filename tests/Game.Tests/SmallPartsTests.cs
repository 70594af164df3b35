/*
 * Exercises small components one at a time; the scene-based checks go through a local Load that
 * builds the scene and steps once. The nested probe effect subclasses IEBase so its material can
 * be watched across frames and across disabling and re-enabling; the other checks read the engine
 * log or plain return values.
 */
using BrateLor.Shaders.ImageEffects;
using UnityEngine;
using Xunit;

public class SmallPartsTests : GameTest
{
    /// <summary>An image effect built on IEBase, as one is meant to be: it sets its shader and blits each frame.</summary>
    class ProbeEffect : IEBase
    {
        /// <summary>
        /// Holds the material IEBase gave the effect in the last Update, so instances can be
        /// compared between frames.
        /// </summary>
        public Material Used;

        void Update()
        {
            shader = Shader.Find("Hidden/Probe");
            blit(new RenderTexture(4, 4, 0), new RenderTexture(4, 4, 0));
            Used = material;
        }
    }

    static void Load(System.Action build)
    {
        // Steps once after building so each component's first update has run before anything is
        // asserted.
        Build("Parts", build);
        EngineHost.Step();
    }

    [Fact]
    public void MoviePlayersPlayOrReportAMissingNameAndTheLightLogsItsIntensity()
    {
        Load(() =>
        {
            Scenes.Add<MobileMoviePlayer>("Intro").movieFileName = "intro.mp4";
            Scenes.Add<MobileMoviePlayer>("Unnamed");
            Light lamp = Scenes.Add<Light>("Lamp");
            lamp.intensity = 0.5f;
            lamp.gameObject.AddComponent<LightInteraction>().debug = true;
        });

        // The expected log shows the named player logging the full streaming-assets path, then its
        // play call, the unnamed one logging the bare path and an error text, and the lamp logging
        // its intensity.
        string path = Application.streamingAssetsPath + "/";
        Assert.Equal(new[] { path + "intro.mp4", "Handheld.PlayFullScreenMovie intro.mp4", path, "movieFileName is undefined", 0.5f.ToString() },
            EngineHost.Log);
    }

    [Fact]
    public void IEBaseBuildsItsMaterialFromItsShaderOnceAndDestroysItOnDisable()
    {
        ProbeEffect effect = null;
        Load(() => effect = Scenes.Add<Camera>("Camera").gameObject.AddComponent<ProbeEffect>());
        Material first = effect.Used;
        Assert.Equal("Hidden/Probe", first.shader.name);
        EngineHost.Step();
        // The same instance a frame later shows the material is built once, not every frame.
        Assert.Same(first, effect.Used);

        effect.enabled = false;
        // Disabling destroys the material, and a destroyed Unity object compares as false.
        Assert.False(first);
        effect.enabled = true;
        EngineHost.Step();
        Assert.True(effect.Used);
        // Re-enabling and stepping builds a fresh material.
        Assert.NotSame(first, effect.Used);
    }

    [Fact]
    public void OutputIsDoneOnlyAfterSetOutput()
    {
        MyCustomIENumeratorOutput output = new MyCustomIENumeratorOutput();
        output.SetFailed();
        Assert.True(output.Failed());
        Assert.False(output.IsDone());
        Assert.Null(output.GetOutput());
        Assert.True(LoggedError());

        output.SetOutput("page");
        Assert.True(output.IsDone());
        Assert.Equal("page", output.GetOutput());
        // EngineHost.Log still holds one entry, so setting and reading the finished output logs
        // nothing.
        Assert.Single(EngineHost.Log);
    }

    [Fact]
    public void CameraPathSpeedNeverGoesBelowItsFloor()
    {
        CameraPathSpeed point = Scenes.Add<CameraPathSpeed>("Point");
        point.speed = -2f;
        // A negative speed is raised to the floor of 0.0000001; a positive one is kept as set.
        Assert.Equal(0.0000001f, point.speed);
        point.speed = 3f;
        Assert.Equal(3f, point.speed);
    }
}
