using System.Reflection;
using UnityEngine;

/// <summary>A fresh world for each test: the engine stand-in reset, the game's static singletons cleared, the host's scene built.</summary>
public sealed class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string DataDir;
    int mark;

    Game(string dataDir)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
        Console.SetOut(output);
        Reset();
        EngineHost.SetDataPath(DataDir);
    }

    /// <summary>The start as the host does it: scene, then half a second of frames.</summary>
    public static Game Start(string dataDir = null)
    {
        var g = new Game(dataDir);
        MainScene.Build();
        Commands.Frames(30);
        return g;
    }

    /// <summary>The program started again on the same saves, as after a restart of the phone app.</summary>
    public void Restart()
    {
        Reset();
        EngineHost.SetDataPath(DataDir);
        MainScene.Build();
        Commands.Frames(30);
    }

    /// <summary>An empty world (engine and statics reset), for calls that need no scene.</summary>
    public static Game Empty() => new Game(null);

    /// <summary>Runs typed commands and returns what the game printed meanwhile.</summary>
    public string Run(params string[] lines)
    {
        foreach (var l in lines) Commands.Execute(l);
        return Since();
    }

    public void Wait(float seconds) => Commands.Frames((int)Math.Round(seconds / EngineHost.FrameTime));

    /// <summary>Output since the last call to Run or Since.</summary>
    public string Since()
    {
        var all = output.ToString();
        var s = all.Substring(mark);
        mark = all.Length;
        return s;
    }

    public string All => output.ToString();

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    static void Reset()
    {
        EngineHost.Reset();
        var game = typeof(MyGameManager).Assembly;
        foreach (var t in game.GetTypes())
        {
            for (var b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    b.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                if (!f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition && (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType == t))
                    f.SetValue(null, null);
        }
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
