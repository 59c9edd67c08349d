/*
 * Drives the game from the console. Main sets up a save-data folder and starts from the scene
 * named by the first argument, or Splash, reading commands from standard input. Run registers the
 * scenes, boots the engine, then reads lines until input ends or a quit is requested, stripping
 * comments and echoing each one. Execute maps each command onto a host call. Most commands then
 * advance one frame; wait, pause, resume and unknown commands return before that step. Tap calls a
 * public method by reflection, as a UI button would.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part for this game: builds its scenes (Scenes.cs) and turns typed commands into
/// frames, touches, keys and button clicks. One command a line; `#` starts a comment.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.DataPath = Path.Combine(Environment.CurrentDirectory, "savedata");
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory(EngineHost.DataPath);
        Run(args.Length > 0 ? args[0] : "Splash", Console.In);
    }

    public static void Run(string startScene, TextReader commands)
    {
        // Register returns early on later calls, so Run can be called more than once.
        Scenes.Register();
        EngineHost.Boot(startScene);

        string line;
        // QuitRequested is checked before reading, so no further line is consumed after a quit.
        while (!EngineHost.QuitRequested && (line = commands.ReadLine()) != null)
        {
            int hash = line.IndexOf('#');
            // For example, "tap Store Buy # try it" becomes "tap Store Buy".
            line = (hash < 0 ? line : line.Substring(0, hash)).Trim();
            if (line.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                // Empty lines were skipped above, so w[0] always exists; runs of spaces produce no
                // empty words.
                Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + e.Message);
            }
        }
    }

    static void Execute(string[] w)
    {
        switch (w[0])
        {
            case "wait":
                EngineHost.RunSeconds(Number(w[1]));
                return;
            case "tap":
                Tap(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "press":
                EngineHost.Press(Number(w[1]), Number(w[2]));
                break;
            case "release":
                EngineHost.Release();
                break;
            case "key":
                EngineHost.Key(Enum.Parse<KeyCode>(w[1], true));
                break;
            case "gui":
                // "gui Buy Now 3" clicks "Buy Now" 3 times, while "gui 5" clicks "5" once. A label
                // whose last word is an integer therefore needs an explicit count after it.
                bool counted = w.Length > 2 && int.TryParse(w[^1], out _);
                string label = string.Join(" ", w.Skip(1).Take(w.Length - (counted ? 2 : 1)));
                EngineHost.ClickGui(label, counted ? int.Parse(w[^1]) : 1);
                break;
            case "pause":
            case "resume":
                EngineHost.SetPaused(w[0] == "pause");
                return;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                return;
        }
        EngineHost.RunFrame();
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calls the public method on a component of the active object of that name (or of a copy of
    /// the prefab of that name), as its UI button would, with the number when one is given.
    /// </summary>
    static void Tap(string objectName, string methodName, string number)
    {
        // Falls back to the "(Clone)" name that Unity gives an instantiated prefab.
        GameObject target = EngineHost.FindActive(objectName) ?? EngineHost.FindActive(objectName + "(Clone)");
        if (target == null)
        {
            Console.WriteLine("no active object " + objectName);
            return;
        }
        int arity = number == null ? 0 : 1;
        foreach (Component component in target.GetComponents<Component>())
        {
            // Components are tried in GetComponents order; the first one with a public instance
            // method of that name and arity is used.
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arity);
            if (method == null)
            {
                continue;
            }
            object[] args = arity == 0 ? null
                : new[] { Convert.ChangeType(Number(number), method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                // Exceptions thrown inside the called method are printed, not rethrown, so the
                // command loop keeps running.
                Console.WriteLine(e.InnerException);
            }
            // Only the first matching component is invoked.
            return;
        }
        Console.WriteLine("no method " + methodName + " on " + objectName);
    }
}
