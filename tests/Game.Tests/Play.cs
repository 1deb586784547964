using System;
using System.IO;
using System.Runtime.CompilerServices;

// The engine is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the start (host/) as a player would and returns what it printed.
static class Play
{
    static Play()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", FindAssets());
        Environment.SetEnvironmentVariable("GAME_SEED", "1");
    }

    // Loads the scene (null: goes on in the current one), then gives each command as the start
    // reads it from standard input.
    public static string Run(string scene, params string[] commands)
    {
        if (scene != null) CloseOpenGame();
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            if (scene != null) Program.Start(scene);
            foreach (var command in commands)
            {
                Console.WriteLine("> " + command);
                Program.Do(command);
            }
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // A fresh start: a game an earlier run left open is closed, as leaving a level does.
    static void CloseOpenGame()
    {
        if (!Game.IsLoaded) return;
        if (Game.Fsm.State != GameStates.Idle) Game.Fsm.ChangeState(GameStates.CloseLevel);
        else Game.CloseGame();
    }

    // The repository's Assets folder, found from this file's place in the checkout.
    static string FindAssets([CallerFilePath] string here = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "Assets"));
    }
}
