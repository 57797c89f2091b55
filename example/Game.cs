// The console host: does the engine's part for the game's scripts and no more. It builds the two
// scenes (Scenes), loads scene 0, and reads commands from standard input, one a line:
// click BUTTON, axis NAME VALUE, wait SECONDS, show OBJECT, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public static class Game
{
    public static void Main()
    {
        // Makes number formatting culture-neutral, so Show prints floats and vectors with a dot
        // whatever the machine's locale; the parse calls also pass the invariant culture
        // themselves.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Prints a line each time the host reports a scene load.
        EngineHost.loaded = level => Console.WriteLine("scene " + level + " loaded");
        Start();
        string line;
        // Ends at end of input, when ReadLine gives null, as well as on quit; either way
        // EngineHost.Quit runs afterwards.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line.Trim());
        }
        EngineHost.Quit();
    }

    public static void Start()
    {
        EngineHost.Start(Scenes.Assets, Scenes.Menu, Scenes.Race);
        // One frame: Math.Max(1, round(1/60 × 60)) = 1, so a frame passes before the first command
        // is read.
        Wait(1 / 60f);
    }

    public static void Command(string line)
    {
        // Splits at the first space only, so a name with spaces stays whole: 'click Level 3' gives
        // the command click and the name Level 3.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                Click(rest);
                break;
            case "axis":
                string[] axis = rest.Split(' ');
                // 'axis Vertical 1' holds Vertical at 1 for every later frame until another axis
                // command changes it; with no value given, axis[1] throws.
                CrossPlatformInputManager.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(rest);
                break;
            // A blank line does nothing and lets no frame pass.
            case "":
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    // Presses the button or flips the toggle; its listeners run in the frame that follows.
    public static void Click(string name)
    {
        // Find also matches hidden objects, so the second test catches a control whose own flag or
        // any parent's flag is off, such as a button inside a closed menu, and presses nothing.
        GameObject control = GameObject.Find(name);
        if (control == null)
        {
            Console.WriteLine("no object named " + name);
        }
        else if (!control.activeInHierarchy)
        {
            Console.WriteLine(name + " is not shown");
        }
        else
        {
            EngineHost.Press(control);
            Wait(1 / 60f);
        }
    }

    // Frames of 1/60 s.
    public static void Wait(float seconds)
    {
        // The count is seconds × 60 rounded, and at least 1: wait 0.5 runs 30 frames, wait 0.02
        // rounds 1.2 down to 1, and wait 0 or a negative value still runs 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds * 60)); i++)
        {
            EngineHost.Frame(1 / 60f);
        }
    }

    public static void Show(string name)
    {
        GameObject o = GameObject.Find(name);
        if (o == null)
        {
            Console.WriteLine("no object named " + name);
            return;
        }
        // activeSelf is the object's own flag only, not whether its parents show it.
        Console.WriteLine(o.name + " active=" + o.activeSelf + " position=" + o.transform.position);
        // The Transform is skipped because its position is already printed on the line above.
        foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Takes public instance fields and parameterless properties, leaving out members
            // declared on Component or Object themselves, so name, gameObject and transform are
            // not repeated; methods, and properties of other types, get a null type and drop out
            // at the next filter.
            var values = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))
                .Select(m => m is FieldInfo f ? (m.Name, f.FieldType, f.GetValue(c)) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 && Plain(p.PropertyType) ? (m.Name, p.PropertyType, p.GetValue(c)) : (m.Name, null, null))
                .Where(v => v.Item2 != null && Plain(v.Item2))
                .Select(v => v.Name + "=" + (v.Item3 is UnityEngine.Object obj ? (obj ? obj.name : "null") : v.Item3 is float x ? x.ToString("F2") : v.Item3 ?? "null"));
            // Each member prints as Name=value: an engine object by its name, or null when it is
            // missing or destroyed; a float to two places, e.g. horsepower=200.00; anything else
            // by ToString.
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", values));
        }
    }

    static bool Plain(Type t)
    {
        // Other structs and all arrays, such as MenuCars, are left out; any engine object counts,
        // since Show prints it by name.
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Color) || typeof(UnityEngine.Object).IsAssignableFrom(t);
    }
}
