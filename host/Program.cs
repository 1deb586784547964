using System;
using UnityEngine;

// The start: does the Unity player's part. Registers the scenes and prefabs, loads the scene named
// on the command line (default "_Main"), then reads commands from standard input, one a line, and
// runs frames after each until the game is idle.
static class Program
{
    const int FrameCap = 3000;

    static int Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "_Main");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit" || !Do(line)) break;
        }
        // Closing the start is the player quitting: OnApplicationQuit is sent and PlayerPrefs saved.
        if (!EngineHost.QuitRequested) { Application.Quit(); EngineHost.Frame(); }
        return 0;
    }

    // Registers the builders once, then loads the scene and runs it until idle.
    internal static void Start(string scene)
    {
        // GAME_SEED makes the game's random draws repeat from run to run.
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out var seed)) UnityEngine.Random.InitState(seed);
        if (Scenes.Current == null)
        {
            Scenes.Register();
            Prefabs.Register();
        }
        EngineHost.LoadScene(scene);
        RunUntilIdle();
    }

    // One command, then frames until idle; false once the game has quit.
    internal static bool Do(string line)
    {
        try { Commands.Run(line); }
        catch (Exception e) { Debug.LogException(e); }
        RunUntilIdle();
        return !EngineHost.QuitRequested;
    }

    // Two frames at least (the second redraws IMGUI after a click), then on while a scene load or a
    // coroutine is pending, up to the cap.
    static void RunUntilIdle()
    {
        var n = 0;
        do EngineHost.Frame();
        while ((++n < 2 || EngineHost.Busy) && n < FrameCap);
    }
}
