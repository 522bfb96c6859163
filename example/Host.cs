// The start: plays the engine's part on the stand-in in stubs/. It builds the scenes (Scenes.cs),
// runs frames and reads typed commands, one a line (README.md lists them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// click and slide each run one frame after their change, hold and wait run as many frames as
/// asked, and show only reads. All text goes to the given writer, except Click's message for a
/// missing method, which goes to standard error.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        // Kept beside where it runs, so settings outlive a restart as in Unity.
        Engine.UsePrefsFile("PlayerPrefs.txt");
        // With no argument the first scene is UIScene. Start must come before any Run, because it
        // registers the scene builders that Engine.Load looks up.
        Start(args.Length > 0 ? args[0] : "UIScene", Console.Out);
        string line;
        // The quit flag is checked before the next line is read, so once a script asks to quit, no
        // further command runs.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
        Console.WriteLine("quit");
    }

    public static void Start(string scene, TextWriter output)
    {
        Scenes.Register();
        // This is hooked before Load, so the first scene is reported as well. Scenes that Frame
        // loads later from pendingScene are reported through the same writer.
        Engine.sceneLoaded = name => output.WriteLine("scene " + name);
        Engine.Load(scene);
    }

    public static void Run(string line, TextWriter output)
    {
        // Runs of spaces count as one. A blank line gives no words, so FirstOrDefault yields null
        // and the null case ignores it.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "hold":
                // The second word is split on '+' and each part is parsed case-sensitively as a
                // KeyCode name; the third word is the frame count. For example, two names joined
                // by '+' and the count 10 hold both keys for 10 frames.
                Frames(int.Parse(words[2]), words[1].Split('+').Select(Enum.Parse<KeyCode>).ToArray());
                break;
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            case "click":
                // The optional third word becomes the argument for the method's parameters.
                Click(words[1], words.Skip(2).FirstOrDefault());
                Frames(1);
                break;
            case "slide":
                // This sets the first slider found, inactive ones included. The number is parsed
                // with a dot whatever the machine's culture, so "slide 0.25" sets 0.25.
                Object.FindObjectsOfType<Slider>(true)[0].value = float.Parse(words[1], CultureInfo.InvariantCulture);
                Frames(1);
                break;
            case "show":
                // The remaining words are rejoined with single spaces, so names that contain a
                // space, such as Main Camera, still match.
                output.Write(Show(string.Join(" ", words.Skip(1))));
                break;
            case null:
                break;
            default:
                output.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static void Frames(int count, params KeyCode[] keys)
    {
        // A quit request during the run stops the remaining frames.
        for (int i = 0; i < count && !Engine.quitRequested; i++)
        {
            Engine.Frame(keys);
        }
    }

    /// <summary>What a button, slider or toggle does: the method on the active script that has it.</summary>
    private static void Click(string method, string argument)
    {
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>())
        {
            // GetMethod finds public methods only, so a private handler counts as missing.
            MethodInfo info = script.GetType().GetMethod(method);
            if (info != null)
            {
                ParameterInfo[] parameters = info.GetParameters();
                // Every parameter gets the same single word, converted to the parameter's type
                // with invariant culture. For example, "click M 0.5" passes 0.5f to a float
                // parameter, and a method with no parameters gets an empty array.
                info.Invoke(script, parameters.Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }
        }
        Console.Error.WriteLine("no active script has " + method);
    }

    public static string Show(string name)
    {
        // Inactive objects are searched too, so hidden panels can be inspected; if several share
        // the name, the first one created wins.
        Transform found = Object.FindObjectsOfType<Transform>(true).FirstOrDefault(t => t.name == name);
        StringWriter text = new StringWriter();
        if (found == null)
        {
            text.WriteLine("no object " + name);
        }
        else
        {
            text.WriteLine($"{name}: active = {found.gameObject.activeInHierarchy}, position = {found.position}, rotation = {Format(found.eulerAngles.z)}");
            foreach (Component component in found.gameObject.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                text.WriteLine($"  {component.GetType().Name}: {Fields(component)}");
            }
        }
        // This status line is written whether or not the object was found.
        text.WriteLine($"scene {Engine.sceneName}, time = {Format(Time.time)}, timeScale = {Format(Time.timeScale)}, cursor visible = {Cursor.visible}");
        return text.ToString();
    }

    private static string Fields(object value)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        List<string> fields = new List<string>();
        // The loop walks up from the runtime type, collecting the fields each level declares. It
        // stops at Component, MonoBehaviour or object, so MonoBehaviour's started flag and the
        // fields above it never show.
        for (Type type = value.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
        {
            fields.AddRange(type.GetFields(flags).Where(f => !f.Name.Contains('<')).Select(f => $"{f.Name} = {Format(f.GetValue(value))}"));
        }
        return string.Join(", ", fields);
    }

    private static string Format(object value)
    {
        switch (value)
        {
            case null: return "null";
            case string text: return text;
            case float number: return number.ToString(CultureInfo.InvariantCulture);
            case Object unityObject: return unityObject.ToString();
            // Dictionaries are tested before IEnumerable, which they also implement, so they print
            // as {key: value}. Strings are matched earlier for the same reason.
            case IDictionary map: return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => $"{k}: {Format(map[k])}")) + "}";
            case IEnumerable list: return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        // A class marked [Serializable] prints its own fields in braces by recursing through
        // Fields. Structs and other values use Convert.ToString with invariant culture.
        return value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) ? "{" + Fields(value) + "}" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
