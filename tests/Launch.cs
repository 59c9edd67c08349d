using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the program: the example, the game and the engine stand-in are loaded into a load
/// context of their own, so each launch starts with fresh statics, as a new process would. Launches
/// that share a data folder share PlayerPrefs and the saved user, as restarts on one device do.
/// </summary>
public sealed class Launch
{
    sealed class GameContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return name.Name is "Example" or "Game" or "Stubs" ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    readonly GameContext _context = new GameContext();

    public readonly string DataPath;

    public Launch(string dataPath = null)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("game").FullName;
        foreach (string name in new[] { "Stubs", "Game", "Example" })
        {
            _context.LoadFromAssemblyName(new AssemblyName(name));
        }
        Set("UnityEngine.EngineHost", "DataPath", DataPath);
    }

    /// <summary>A launch on a device where the tutorial was done before.</summary>
    public static Launch Trained()
    {
        var launch = new Launch();
        launch.Set("Settings", "CompletedTutorial", true);
        return launch;
    }

    /// <summary>A later launch on the same device.</summary>
    public Launch Restart()
    {
        return new Launch(DataPath);
    }

    /// <summary>A later launch on the same device by a player who declined the sign-in: signed out.</summary>
    public Launch Declined()
    {
        File.AppendAllLines(Path.Combine(DataPath, "PlayerPrefs.txt"), new[] { "i\tGameServiceAuthenticated\t0" });
        return Restart();
    }

    public Type Type(string name)
    {
        return _context.Assemblies.Select(a => a.GetType(name)).First(t => t != null);
    }

    public object Get(string type, string member)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        Type t = Type(type);
        FieldInfo field = t.GetField(member, flags);
        return field != null ? field.GetValue(null) : t.GetProperty(member, flags).GetValue(null);
    }

    public void Set(string type, string member, object value)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        Type t = Type(type);
        FieldInfo field = t.GetField(member, flags);
        if (field != null) field.SetValue(null, value);
        else t.GetProperty(member, flags).SetValue(null, value);
    }

    /// <summary>A member of the logged-in user.</summary>
    public object User(string member)
    {
        return Field(Get("LANTAVAN.Server.UserAssistant", "LocalUser"), member);
    }

    /// <summary>A private or public instance field or property.</summary>
    public static object Field(object o, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = o.GetType().GetField(name, flags);
        return field != null ? field.GetValue(o) : o.GetType().GetProperty(name, flags).GetValue(o);
    }

    public static int Count(string output, string text)
    {
        return output.Split(text).Length - 1;
    }

    /// <summary>Whether an in-scene object of that name is active (after Run, the scene stays as it ended).</summary>
    public bool Active(string name)
    {
        return Type("UnityEngine.EngineHost").GetMethod("FindActive").Invoke(null, new object[] { name }) != null;
    }

    /// <summary>Runs the example's commands from the scene and returns what it printed.</summary>
    public string Run(string commands, string scene = "Splash")
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Type("Program").GetMethod("Run").Invoke(null, new object[] { scene, new StringReader(commands) });
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
