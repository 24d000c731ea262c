// The typed commands of the start: pointer drags and taps on the game view, waits, UI clicks and typing, keys, a screen dump.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Centre of the 1080 by 1920 screen, (540, 960, 0); every tap and every drag starts here.
    /// </summary>
    static readonly Vector3 Middle = new Vector3(MainScene.ScreenWidth / 2, MainScene.ScreenHeight / 2, 0);

    /// <summary>
    /// Advances n frames but stops early once the engine asks to quit; an n of zero or less runs
    /// none.
    /// </summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame();
    }

    /// <summary>Runs one command line; false once the game should end.</summary>
    public static bool Execute(string line)
    {
        // Splits into at most three parts so the last keeps its spaces: "type Name/Field hello
        // world" gives "type", "Name/Field" and "hello world"; a blank line returns true without
        // being echoed.
        var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        Console.WriteLine("> " + line.Trim());
        try
        {
            switch (parts[0])
            {
                case "quit": return false;
                case "drag": Drag(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
                case "tap": Press(Middle); break;
                // Seconds become frames, rounded to the nearest whole frame: "wait 0.5" runs
                // Math.Round(0.5 / FrameTime) frames.
                case "wait": Frames((int)Math.Round(float.Parse(parts[1], CultureInfo.InvariantCulture) / EngineHost.FrameTime)); break;
                // A path may hold one space, so the second and third parts are joined again.
                case "click": Click(parts.Length > 2 ? parts[1] + " " + parts[2] : parts[1]); break;
                // With no third part the field is set to empty text.
                case "type": Find<InputField>(parts[1]).text = parts.Length > 2 ? parts[2] : ""; Frames(1); break;
                case "key":
                    // Key names match case-insensitively; an unknown name throws
                    // ArgumentException, which the catch below reports.
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true);
                    EngineHost.PressKey(key, true); Frames(1);
                    EngineHost.PressKey(key, false); Frames(1);
                    break;
                case "screen": Screen(); break;
                default: Console.WriteLine("Unknown command: " + parts[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            Console.WriteLine("Cannot " + parts[0] + ": " + e.Message);
        }
        // Also false when the command itself made the engine request quit.
        return !EngineHost.QuitRequested;
    }

    /// <summary>Press mid-screen, pull down dy pixels over a few frames, release.</summary>
    static void Drag(float dy)
    {
        // Seven pressed positions, i from 0 to 6, each dy * i / 6 below Middle: dy 300 moves 50
        // pixels a frame and ends at y 660, where the release follows.
        for (int i = 0; i <= 6; i++) { EngineHost.SetPointer(Middle - new Vector3(0, dy * i / 6, 0), true); Frames(1); }
        EngineHost.SetPointer(Middle - new Vector3(0, dy, 0), false);
        Frames(1);
    }

    /// <summary>
    /// Down in one frame and up in the next, so the game sees the press and the release separately.
    /// </summary>
    static void Press(Vector3 at)
    {
        EngineHost.SetPointer(at, true); Frames(1);
        EngineHost.SetPointer(at, false); Frames(1);
    }

    static void Click(string path)
    {
        var button = Find<Button>(path);
        // Only an active, interactable button whose image, if it has one, takes raycasts counts;
        // otherwise Execute reports the thrown InvalidOperationException.
        if (!button.IsActive() || !button.IsInteractable() || (button.image != null && !button.image.raycastTarget))
            throw new InvalidOperationException(path + " is not clickable now");
        // The click handler is called directly, with no raycast, so UI lying over the button does
        // not stop it.
        button.OnPointerClick(new PointerEventData(EventSystem.current));
        Frames(1);
    }

    /// <summary>PATH under a UI canvas; a segment "name#n" is the n-th child of that name.</summary>
    static T Find<T>(string path) where T : Component
    {
        var root = GameObject.Find("/UIRoot") ?? throw new InvalidOperationException("no UIRoot");
        // Each canvas under UIRoot is tried in turn, and the first one where the whole path
        // resolves to an active object carrying T wins.
        foreach (Transform canvas in root.transform)
        {
            Transform t = canvas;
            foreach (var seg in path.Split('/'))
            {
                var name = seg.Split('#')[0];
                // n is 1-based and defaults to 1: "Item#2" is the second child named Item, and a
                // non-numeric n throws FormatException.
                int n = seg.Contains('#') ? int.Parse(seg.Split('#')[1]) : 1;
                // Once a segment finds nothing, t stays null through the remaining segments.
                t = t?.Cast<Transform>().Where(c => c.name == name).Skip(n - 1).FirstOrDefault();
            }
            if (t != null && t.gameObject.activeInHierarchy && t.GetComponent<T>() != null) return t.GetComponent<T>();
        }
        throw new InvalidOperationException("no active " + typeof(T).Name + " at " + path);
    }

    static void Screen()
    {
        var root = GameObject.Find("/UIRoot");
        foreach (Transform canvas in root.transform)
            foreach (var t in canvas.GetComponentsInChildren<Transform>())
            {
                // A Text label is preferred over an input field; newlines print as " | " so each
                // object stays on one line.
                var text = t.GetComponent<Text>()?.text ?? t.GetComponent<InputField>()?.text;
                if (text != null && t != canvas) Console.WriteLine(Path(t, canvas) + ": " + text.Replace("\n", " | "));
            }
        var player = UnityEngine.Object.FindObjectOfType<PlayerControll>();
        if (player != null)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Ball: {0}, height {1:F2}", player.GetBallState(), player.GetBallPosition().y));
    }

    /// <summary>
    /// Builds the path relative to the canvas in the form Find takes, but with no #n suffix, so
    /// among same-named siblings Find would take the first.
    /// </summary>
    static string Path(Transform t, Transform top) => t.parent == top ? t.name : Path(t.parent, top) + "/" + t.name;
}
