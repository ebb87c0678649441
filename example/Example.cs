// The example host: it does the Unity editor's and player's part for the game in src/. It builds
// each scene (Scenes.cs) and runs frames from typed lines; the engine is the stand-in in stubs/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    // The project's input settings.
    static readonly string[] InputNames = { "Fire1", "Cancel", "Ungrab", "Horizontal" };
    /// <summary>
    /// Set by the quitting event; the read loop checks it before each line, so lines typed after a
    /// quit are not run.
    /// </summary>
    static bool quit;

    public static void Main(string[] args)
    {
        Application.quitting += () => quit = true;
        // With no argument the game starts at the Story scene.
        Load(args.Length > 0 ? args[0] : "Story");
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Load(string scene)
    {
        // Set before Host.Load so that the first scene loaded is built through Scenes.Build, like
        // every later one.
        Host.BuildScene = Scenes.Build;
        Host.Load(scene);
    }

    public static GameObject Find(string name)
    {
        // Matches the exact name. With duplicates the first object in Host.Objects wins, and no
        // match gives null.
        return Host.Objects.FirstOrDefault(o => o.name == name);
    }

    /// <summary>
    /// Runs one typed line: input names for one frame, or a command (see the README).
    /// </summary>
    public static void Command(string line)
    {
        // Runs of spaces give no empty words. A blank line gives no words at all, which the input
        // test in Run accepts, so it runs one frame with no input.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only parse errors, missing words and missing objects or components are reported as not
        // understood; any other exception is not caught here.
        try
        {
            Run(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            Console.WriteLine("Not understood: " + line);
        }
    }

    static void Run(string[] words)
    {
        // Each word must be an input name, alone or as name=value, e.g. "Horizontal=-1 Fire1". A
        // single word outside the list sends the whole line to the commands instead.
        if (words.All(w => InputNames.Contains(w.Split('=')[0])))
        {
            Host.Frame(words);
            return;
        }
        if (words[0] == "wait")
        {
            // The 0.001 margin keeps float sums from adding a frame. At a step of 0.1, "wait 0.3"
            // runs three frames even if the sum after three steps lands just under 0.3.
            for (float time = 0f; time < Number(words[1]) - 0.001f; time += Time.deltaTime)
            {
                Host.Frame();
            }
            return;
        }
        GameObject target = Find(words.Length > 1 ? words[1] : "");
        if (target == null)
        {
            Console.WriteLine("Unknown command or object: " + string.Join(" ", words));
            return;
        }
        switch (words[0])
        {
            case "click":
                // "click Object Method" calls Method by name on the object's components.
                target.SendMessage(words[2]);
                break;
            case "slide":
                // The stub slider clamps to 0..1 and raises no change event, so SetVolume is sent
                // by name afterwards.
                target.GetComponent<Slider>().value = Number(words[2]);
                target.SendMessage("SetVolume");
                break;
            case "touch":
                Host.Touch(target, Find(words[2]));
                break;
            case "leave":
                Host.Leave(target, Find(words[2]));
                break;
            case "move":
                // z is kept, so only x and y are typed.
                target.transform.position = new Vector3(Number(words[2]), Number(words[3]), target.transform.position.z);
                break;
            case "stop":
                target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                target.GetComponent<Rigidbody2D>().angularVelocity = 0f;
                break;
            case "show":
                Show(target);
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
        // Every action except show is followed by one frame, so its effects take hold.
        Host.Frame();
    }

    static float Number(string word)
    {
        // InvariantCulture reads "0.5" the same in any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Public fields and properties and serialized fields, as the inspector shows them.
    static void Show(GameObject target)
    {
        Transform t = target.transform;
        Console.WriteLine($"{target.name}: active {target.activeSelf}, position {t.position}, rotation {Text(t.eulerAngles.z)}, scale {t.localScale}, parent {Text(t.parent)}");
        foreach (Component component in target.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            List<string> values = new List<string>();
            // Climbs from the component's own type up to, but not including, Component.
            // DeclaredOnly lists each member once, at the level that declares it.
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                // Non-public fields count only with [SerializeField], as the inspector shows them.
                values.AddRange(type.GetFields(declared | BindingFlags.NonPublic).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).Select(f => f.Name + " " + Text(f.GetValue(component))));
                values.AddRange(type.GetProperties(declared).Select(p => p.Name + " " + Text(p.GetValue(component))));
            }
            Console.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", values));
        }
    }

    static string Text(object value)
    {
        if (value is UnityEngine.Object unityObject)
        {
            return unityObject.name;
        }
        // Strings are enumerable too, so they are kept out of the list case.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        }
        return value == null ? "none" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
