using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine with the example's layers and scenes registered.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.Echo = false;
        Scenes.Register();
    }

    public void Dispose() { EngineHost.Reset(); }

    /// <summary>Registers a test's own scene and loads it.</summary>
    protected static void Build(string name, Action build)
    {
        EngineHost.RegisterScene(name, build);
        EngineHost.LoadScene(name);
    }

    protected static void Run(float seconds) { EngineHost.Run(seconds); }

    /// <summary>A button tapped: down for one frame, up the next.</summary>
    protected static void Tap(string button)
    {
        EngineHost.Press(button);
        EngineHost.Step();
        EngineHost.Release(button);
        EngineHost.Step();
    }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    protected static bool Logged(string line) { return EngineHost.Log.Contains(line); }

    protected static bool LoggedError() { return EngineHost.Log.Any(l => l.StartsWith("Error:")); }
}
