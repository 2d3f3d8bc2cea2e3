// The start: builds the Loader scene, runs frames in real time and carries out the typed commands
// of one line each (type, click, rclick, hover, call, key, wait, show, quit).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Loader scene, then drives frames while one line from standard input at a time is run
/// as a command.
/// </summary>
public static class Program
{
    /// <summary>
    /// At 0.02 seconds per frame the loop aims for 50 frames a second, and it sleeps 20 ms per
    /// frame.
    /// </summary>
    const float FrameTime = 0.02f;

    public static int Main()
    {
        // The scenes are registered before the first LoadScene, because the scene is looked up by
        // name.
        Scenes.Register();
        Engine.LoadScene("Loader");
        var commands = new BlockingCollection<string>();
        // A blocking ReadLine runs on its own background thread so that frames keep running while
        // no input arrives. When input ends, the thread stops, but frames go on until a quit is
        // requested.
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                commands.Add(line);
            }
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double waitUntil = 0;
        while (!Engine.QuitRequested)
        {
            // The time check comes first, so no command is taken off the queue during a wait, and
            // at most one command runs per frame. After "wait 1.5" at 10 s, the next command runs
            // on the first frame at or after 11.5 s.
            if (clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out string command))
            {
                waitUntil = clock.Elapsed.TotalSeconds + Run(command);
            }
            // Each frame advances the game by a fixed 0.02 seconds, whatever real time has passed.
            Engine.Frame(FrameTime);
            Thread.Sleep((int)(FrameTime * 1000));
        }
        return 0;
    }

    /// <summary>Carries out one command; returns how many seconds the frames run before the next.</summary>
    public static float Run(string line)
    {
        // The line is split into at most three words, so the last one keeps its spaces: "type
        // Form/Name two words" gives words[2] = "two words".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return 0;
        }
        // Any failure, such as a missing argument, a bad path or an unparsable number, is printed
        // as "error:" and the method then returns 0.
        try
        {
            switch (words[0])
            {
                case "type":
                    // When no text is given, the field is cleared to an empty string.
                    Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    break;
                case "click":
                    Engine.Click(Find(words[1]));
                    break;
                case "rclick":
                    Engine.Click(Find(words[1]), true);
                    break;
                case "hover":
                    Engine.Hover(Find(words[1]));
                    break;
                case "call":
                    Call(Find(words[1]), words[2]);
                    break;
                case "key":
                    // The key name is matched without regard to case.
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "wait":
                    // The number is parsed with the invariant culture, so "0.5" means half a
                    // second whatever the machine's locale.
                    return float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                case "show":
                    Console.Write(Show(words.Length > 1 ? words[1] : null));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
        return 0;
    }

    static GameObject Find(string path)
    {
        // A missing object becomes an ArgumentException, which Run prints.
        GameObject go = Engine.FindPath(path);
        if (go == null)
        {
            throw new ArgumentException("no object at " + path);
        }
        return go;
    }

    /// <summary>"Component.Method [ARG]": what a button wired in the inspector calls.</summary>
    static void Call(GameObject go, string rest)
    {
        string[] parts = rest.Split(' ', 2);
        string[] target = parts[0].Split('.');
        // Every loaded assembly is searched, first for the plain type name and then for the name
        // prefixed with "Aptitude.".
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(target[0]) ?? a.GetType("Aptitude." + target[0])).FirstOrDefault(t => t != null);
        Component component = type == null ? null : go.GetComponent(type);
        if (component == null)
        {
            throw new ArgumentException(go.name + " has no " + target[0]);
        }
        // The method is chosen by name and parameter count, one when an argument follows and none
        // otherwise; the first match wins, and First throws when there is none.
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == target[1] && m.GetParameters().Length == (parts.Length > 1 ? 1 : 0));
        object[] args = parts.Length > 1 ? new[] { Convert(parts[1], method.GetParameters()[0].ParameterType) } : new object[0];
        method.Invoke(component, args);
    }

    static object Convert(string value, Type type)
    {
        // Enum names are matched without regard to case. Any other type goes through ChangeType
        // with the invariant culture, so "2.5" becomes the float 2.5.
        if (type.IsEnum)
        {
            return Enum.Parse(type, value, true);
        }
        return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>The active objects under PATH (every root when none) with their texts, toggles, interactable flags and a scale other than 1.</summary>
    public static string Show(string path)
    {
        var text = new StringBuilder();
        if (path != null)
        {
            Show(Find(path).transform, path, text);
        }
        else
        {
            // Without a path, the roots of the Loader scene are listed first and then those of the
            // wheel scene.
            foreach (string scene in new[] { "Loader", "wheel" })
            {
                foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetSceneByName(scene).GetRootGameObjects())
                {
                    Show(root.transform, root.name, text);
                }
            }
        }
        return text.ToString();
    }

    static void Show(Transform t, string path, StringBuilder text)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        string line = path;
        Text label = t.GetComponent<Text>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            line += " \"" + label.text + "\"";
        }
        InputField field = t.GetComponent<InputField>();
        if (field != null)
        {
            line += " [" + field.text + "]";
        }
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
        {
            line += toggle.isOn ? " (on)" : " (off)";
        }
        Selectable selectable = t.GetComponent<Selectable>();
        if (selectable != null && !selectable.interactable)
        {
            line += " (not interactable)";
        }
        // The check needs an exact match with (1, 1, 1) and prints only x: a scale of 0.01 shows
        // as "(scale 0.01)".
        if (!t.localScale.Equals(Vector3.one))
        {
            line += " (scale " + t.localScale.x + ")";
        }
        text.AppendLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            // Each child's path extends its parent's path with "/" and the child's name, which
            // matches the path form that the commands use to find objects.
            Show(t.GetChild(i), path + "/" + t.GetChild(i).name, text);
        }
    }
}
