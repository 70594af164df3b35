/*
 * Checks how LightShaftGenerator builds its shafts. Window makes a generator turned 90 degrees
 * about y with a 3 x 2 x 2 grid 0.5 apart, and Load steps one frame so the generator's build runs.
 * Shafts flattens the grandchildren of the group object into build order. The tests cover grid,
 * circle and vertex placement, shared and per-shaft materials, one error per misconfiguration,
 * shaft length and tiling limited by colliders, DynRot spin and rebuilding, colour sampling from
 * panes, and the credits GUI.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LightShaftTests : GameTest
{
    /// <summary>
    /// A 90-degree yaw takes local +z to world +x and local +x to world -z, so every shaft here
    /// points along +x.
    /// </summary>
    static readonly Quaternion Turn = Quaternion.Euler(0f, 90f, 0f);

    /// <summary>A generator turned 90 degrees with its shaft prefab and material, as a scene holds it: a 3 x 2 x 2 grid, 0.5 apart.</summary>
    static LightShaftGenerator Window(string name, Vector3 position, Action<LightShaftGenerator> set)
    {
        GameObject prefab = Scenes.Make("ShaftPrefab");
        prefab.AddComponent<MeshRenderer>();
        LightShaftGenerator g = Scenes.Make(name, null, position).AddComponent<LightShaftGenerator>();
        g.transform.rotation = Turn;
        g.LightShaftMaterial = new Material(Shader.Find("LightShaft"));
        g.LightShaftMesh = prefab;
        g.ShaftRowX = 3; g.ShaftRowY = 2; g.ShaftRowZ = 2; g.ShaftSpace = 0.5f; g.Smooth = false;
        set(g);
        return g;
    }

    /// <summary>Loads a scene of this build and steps its first frame.</summary>
    static void Load(Action build)
    {
        Build("Shafts", build);
        EngineHost.Step();
    }

    static Transform[] Shafts(LightShaftGenerator g) { return g.transform.Cast<Transform>().SelectMany(group => group.Cast<Transform>()).ToArray(); }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-3f, expected + " != " + actual); }

    static void Near(float expected, float actual) { Assert.Equal(expected, actual, 3); }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void StartBuildsTheGridUnderOneGroupWithTheGeneratorsSettings(bool mobile)
    {
        LightShaftGenerator g = null;
        Load(() => g = Window("Window", new Vector3(1f, 2f, 3f), x =>
        {
            x.mobile = mobile; x.SampleColor = true; x.MaxCastDistance = 6f; x.ShaftIntensity = 0.3f; x.ShaftColor = Color.red;
        }));

        Assert.Equal("NewShaft", g.transform.Cast<Transform>().Single().name);
        Transform[] shafts = Shafts(g);
        Assert.Equal(12, shafts.Length);
        for (int i = 0; i < shafts.Length; i++)
        {
            // Index order is x fastest, then y, then z. For example, i = 7 gives (1, 1, 1) * 0.5,
            // rotated by Turn.
            Near(g.transform.position + Turn * new Vector3(i % 3, i / 3 % 2, i / 6) * 0.5f, shafts[i].position);
            Assert.True(shafts[i].rotation == Turn);
            LightShaftScaling scaling = shafts[i].GetComponent<LightShaftScaling>();
            Assert.Equal(6f, scaling.MaxDistance);
            Assert.Equal(!mobile, scaling.SampleColor);
            Material m = shafts[i].GetComponent<Renderer>().sharedMaterial;
            Assert.Equal(0.3f, m.GetFloat("_Intensity"));
            Assert.Equal(Color.red, m.GetColor("_ShaftColor"));
        }
        int materials = shafts.Select(s => s.GetComponent<Renderer>().sharedMaterial).Distinct().Count();
        // In mobile mode all shafts share the generator's material, which takes the intensity.
        // Otherwise each shaft gets its own copy, and the generator's material keeps 0.
        Assert.Equal(mobile ? 1 : 12, materials);
        Assert.Equal(mobile ? 0.3f : 0f, g.LightShaftMaterial.GetFloat("_Intensity"));
        // Mobile mode turns sampling off with a plain log line, which is not an "Error:" line.
        Assert.Equal(mobile, Logged("You can not use real-time color sampling when SharedMaterial/Mobile mode is active. SampleColor is automatically turned off"));
        Assert.False(LoggedError());
    }

    [Theory]
    [InlineData("material", "No LightShaftMaterial detected, please set the material to the slot")]
    [InlineData("prefab", "No LightShaftMesh detected, please set a mesh in the slot")]
    [InlineData("light", "You enabled Source Range but you have not set a LightSource yet")]
    [InlineData("cylinder", "You can't use two cast types at once")]
    public void EachMistakeLogsItsMessageAndBuildsNothing(string mistake, string message)
    {
        LightShaftGenerator g = null;
        Load(() => g = Window("Window", Vector3.zero, x =>
        {
            if (mistake == "material") x.LightShaftMaterial = null;
            if (mistake == "prefab") x.LightShaftMesh = null;
            // Each case makes exactly one mistake. The cylinder case combines a cylinder cast with
            // a mesh, which counts as two cast types.
            x.SourceRange = mistake == "light";
            if (mistake == "cylinder") { x.CastCylinder = true; x.mesh = new Mesh(); }
        }));

        // The error is the only log line, no group is created, and the generator's rotation is
        // left as it was.
        Assert.Equal(new[] { "Error: " + message }, EngineHost.Log);
        Assert.Equal(0, g.transform.childCount);
        Assert.True(g.transform.rotation == Turn);
    }

    [Fact]
    public void CylinderAndConePlaceTheShaftsOnTheirCirclesAndMeshCastOnePerVertex()
    {
        LightShaftGenerator cylinder = null, cone = null, mesh = null;
        Load(() =>
        {
            cylinder = Window("Cylinder", Vector3.zero, x => { x.CastCylinder = true; x.CylinderRadius = 2f; });
            cone = Window("Cone", new Vector3(10f, 0f, 0f), x => { x.CastCone = true; x.ConeRadius = 1.5f; });
            mesh = Window("Mesh", new Vector3(20f, 0f, 0f), x =>
            {
                x.mesh = new Mesh();
                x.mesh.vertices = new[] { new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(0f, 0f, 2f) };
                x.MeshScale = 2f; x.SideCast = true;
            });
        });

        foreach (var (g, radius) in new[] { (cylinder, 2f), (cone, 1.5f) })
        {
            Transform[] shafts = Shafts(g);
            Assert.Equal(12, shafts.Length);
            for (int i = 0; i < shafts.Length; i++)
            {
                // Shaft i sits at angle (i + 1) * 30 degrees in its group's xy-plane. The first is
                // at 30 degrees and the twelfth at 360, both scaled by the radius.
                float angle = (i + 1) * Mathf.PI * 2f / 12f;
                Near(new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius, shafts[i].parent.InverseTransformPoint(shafts[i].position));
            }
        }
        Transform[] points = Shafts(mesh);
        // A mesh cast makes one shaft per vertex, named by its index and placed at vertex *
        // MeshScale; for example, (0, 0, 2) * 2 gives (0, 0, 4).
        Assert.Equal(new[] { "0", "1", "2" }, points.Select(s => s.name));
        Near(mesh.transform.position + Turn * new Vector3(2f, 0f, 0f), points[0].position);
        Near(mesh.transform.position + Turn * new Vector3(0f, 2f, 0f), points[1].position);
        Near(mesh.transform.position + Turn * new Vector3(0f, 0f, 4f), points[2].position);
        Assert.False(LoggedError());
    }

    [Fact]
    public void ShaftsStopAtCollidersTileWithTheirLengthSpinByDynRotAndStartAgainAfresh()
    {
        LightShaftGenerator g = null;
        Load(() =>
        {
            g = Window("Window", new Vector3(1f, 2f, 3f), x => { x.MaxCastDistance = 6f; x.ShaftFalloff = 0.5f; });
            // Across the lower row of shafts only, its face at x 3.5; the shafts point along +x.
            Scenes.Make("Wall", null, new Vector3(4f, 2f, 2.5f)).AddComponent<BoxCollider>().size = new Vector3(1f, 0.2f, 2f);
        });
        Run(0.05f);

        Transform[] shafts = Shafts(g);
        foreach (Transform shaft in shafts)
        {
            // The lower row at y 2 is inside the wall's y span of 1.9 to 2.1, so it stops at the
            // face. For example, a shaft at x 1 gets length 2.5 and a texture tiling of 2.5 / 0.5
            // = 5. The upper row keeps the full 6.
            float length = shaft.position.y < 2.1f ? 3.5f - shaft.position.x : 6f;
            Near(length, shaft.localScale.z);
            Near(length / 0.5f, shaft.GetComponent<Renderer>().sharedMaterial.GetTextureScale("_MainTex").y);
        }

        g.AnimationOn = true;
        g.DynRot = new Vector3(0f, 2f, 0f);
        EngineHost.Step();
        EngineHost.Step();
        // Two steps at a DynRot of 2 on y take each shaft from 90 to 94 degrees.
        foreach (Transform shaft in shafts) Near(94f, shaft.eulerAngles.y);

        // Calling Start again replaces the group with one holding 12 new shafts. Every old shaft
        // is destroyed and tests false.
        g.Start();
        Transform[] fresh = Shafts(g);
        Assert.Equal(1, g.transform.childCount);
        Assert.Equal(12, fresh.Length);
        Assert.DoesNotContain(fresh, s => shafts.Contains(s));
        Assert.All(shafts, s => Assert.False(s));
    }

    [Fact]
    public void ShaftsTakeThePanesColourBehindThemEachFrameOrOnceWhenStatic()
    {
        LightShaftGenerator live = null, fixedOnce = null;
        Renderer[] panes = new Renderer[2];
        Load(() =>
        {
            // With one shaft each, the colour is sampled from the pane behind each window at x -1.
            live = Window("Live", Vector3.zero, x => { x.ShaftRowX = x.ShaftRowY = x.ShaftRowZ = 1; x.SampleColor = true; });
            fixedOnce = Window("Static", new Vector3(0f, 0f, 10f), x => { x.ShaftRowX = x.ShaftRowY = x.ShaftRowZ = 1; x.SampleColor = x.StaticSample = true; });
            for (int i = 0; i < 2; i++)
            {
                // Behind each window, towards its light; the shafts point along +x.
                GameObject pane = Scenes.Make("Pane" + i, null, new Vector3(-1f, 0f, 10f * i));
                pane.AddComponent<BoxCollider>().size = new Vector3(0.2f, 2f, 2f);
                panes[i] = pane.AddComponent<MeshRenderer>();
                panes[i].sharedMaterial = new Material(Shader.Find("Glass")) { color = i == 0 ? Color.red : Color.blue };
            }
        });
        EngineHost.Step();
        Material liveShaft = Shafts(live)[0].GetComponent<Renderer>().sharedMaterial, staticShaft = Shafts(fixedOnce)[0].GetComponent<Renderer>().sharedMaterial;
        Assert.Equal((Color.red, Color.blue), (liveShaft.GetColor("_ShaftColor"), staticShaft.GetColor("_ShaftColor")));

        // The live shaft follows the change on the next frame, but the static one keeps the colour
        // it sampled first.
        foreach (Renderer pane in panes) pane.material.color = Color.green;
        EngineHost.Step();
        Assert.Equal((Color.green, Color.blue), (liveShaft.GetColor("_ShaftColor"), staticShaft.GetColor("_ShaftColor")));
    }

    [Fact]
    public void CreditsSlidersSetTheWindowsDynRotAndItsButtonsOpenTheirAddresses()
    {
        LightShaftGenerator g = null;
        Load(() =>
        {
            g = Window("Window", Vector3.zero, x => { });
            Scenes.Add<credits>("Credits").Set("window", g.transform).Set("sliderx", 5f).Set("slidery", -1.5f).Set("sliderz", -4f);
        });
        // Slider values of 5, -1.5 and -4 come out as 3, -1.5 and -3 on the window's DynRot.
        Near(new Vector3(3f, -1.5f, -3f), g.DynRot);

        // Each button opens one address, and they are recorded in click order.
        EngineHost.ClickGui("Buy Alzheimer LightShafts");
        EngineHost.ClickGui("Models created by JORDAN SAMPLE");
        EngineHost.Step();
        Assert.Equal(new[] { "http://portfolio-artist.example/portfolio", "https://www.assetstore.unity3d.com/#/content/13196" }, EngineHost.OpenedUrls);
        Assert.False(LoggedError());
    }
}
