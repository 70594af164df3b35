// The engine's part, on the stand-in: loads "Splash", steps 1/60 s frames and feeds the typed input,
// one command a line, until Application.Quit is asked or the input ends. It prints the game's log,
// the scene changes and the UI texts that change.
//   press NAME | hold NAME | release NAME   a button (Interact, Pause, Zoom, Submit...) or a key (Alpha1...)
//   axis NAME VALUE                         an axis (Mouse X, Horizontal...)
//   click OBJECT METHOD [ARG]               a UI button's bound method, on the object that holds it
//   gui TEXT                                a GUI button by its text
//   wait SECONDS | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string scene = "";

    public static void Main()
    {
        Scenes.Register();
        EngineHost.LoadScene("Splash");
        EngineHost.Focus(true);
        Report();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Run(line)) break;
            Report();
        }
    }

    /// <summary>Carries out one command; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "press": Press(rest, true); EngineHost.Step(); Press(rest, false); EngineHost.Step(); break;
            case "hold": Press(rest, true); EngineHost.Step(); break;
            case "release": Press(rest, false); EngineHost.Step(); break;
            case "axis":
                int cut = rest.LastIndexOf(' ');
                EngineHost.SetAxis(rest.Substring(0, cut), float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture));
                EngineHost.Step();
                break;
            case "click": Click(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); EngineHost.Step(); break;
            case "gui": EngineHost.ClickGui(rest); EngineHost.Step(); break;
            case "wait":
                for (float t = float.Parse(rest, CultureInfo.InvariantCulture); t > 1e-5f && !EngineHost.QuitRequested; t -= 1f / 60f)
                {
                    EngineHost.Step();
                    Report();
                }
                break;
            case "quit": return false;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        return true;
    }

    static void Press(string name, bool down)
    {
        if (Enum.TryParse(name, out KeyCode key) && !int.TryParse(name, out _))
        {
            if (down) EngineHost.Press(key); else EngineHost.Release(key);
        }
        else if (down) EngineHost.Press(name);
        else EngineHost.Release(name);
    }

    /// <summary>Calls the method a UI button binds, on the first active object of that name that has it.</summary>
    public static void Click(string objectName, string method, string argument)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null) { Console.WriteLine("no active object " + objectName); return; }
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = behaviour.GetType().GetMethods()
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
            if (m == null) continue;
            object[] args = argument == null ? null : new[] { Convert(argument, m.GetParameters()[0].ParameterType) };
            m.Invoke(behaviour, args);
            return;
        }
        Console.WriteLine("no method " + method + " on " + objectName);
    }

    static object Convert(string value, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, value);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints a scene change and each visible UI text that changed, as the screen would show them.</summary>
    static void Report()
    {
        if (EngineHost.ActiveScene != scene) Console.WriteLine("== scene " + (scene = EngineHost.ActiveScene));
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            string now = text.color.a > 0.01f ? text.text : "";
            if (shown.TryGetValue(text, out string before) ? before == now : now == "") continue;
            shown[text] = now;
            if (now != "") Console.WriteLine("[" + text.name + "] " + now.Replace("\n", " "));
        }
        foreach (Text gone in shown.Keys.Where(t => !t).ToList()) shown.Remove(gone);
    }
}
