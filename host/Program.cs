// The start: builds the Main scene, then runs frames and reads one typed command a line until quit or end of input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int i = Array.IndexOf(args, "--data");
        EngineHost.SetDataPath(i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Environment.CurrentDirectory, "save"));
        MainScene.Build();
        Commands.Frames(30);
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            if (!Commands.Execute(line)) break;
        PlayerPrefs.Save();
        return 0;
    }
}
