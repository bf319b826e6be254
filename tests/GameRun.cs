using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

// The jobs run as the program joins them: the player example starts GameStart on the engine stand-in
// and reads commands, and the server stand-in answers on loopback. The runs share the server's ports,
// so they go one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameRun
{
    /// <summary>A change a test makes to the data of the next run's server stand-in once it has
    /// started (a reply row dropped, to see the game wait in vain); used by that run only.</summary>
    public static Action<GameServerStandIn> ChangeServer;

    /// <summary>Runs the player with these commands (one a line) against a fresh server stand-in and
    /// a fresh PlayerPrefs folder; returns what the player printed, then what the server logged.</summary>
    public static string Play(params string[] commands)
    {
        string dir = Path.Combine(Path.GetTempPath(), "gamerun-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "commands.txt");
        File.WriteAllLines(file, commands);
        List<string> serverLog = new List<string>();
        GameServerStandIn server = new GameServerStandIn();
        server.Log = line => { lock (serverLog) serverLog.Add(line); };
        server.Start();
        if (ChangeServer != null)
        {
            ChangeServer(server);
            ChangeServer = null;
        }
        try
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            start.ArgumentList.Add(file);
            start.Environment["TMPDIR"] = dir;
            start.WorkingDirectory = RepositoryRoot();
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            using (Process player = Process.Start(start))
            {
                System.Threading.Tasks.Task<string> err = player.StandardError.ReadToEndAsync();
                string output = player.StandardOutput.ReadToEnd();
                player.WaitForExit();
                lock (serverLog) return output + err.Result + "\n[server]\n" + string.Join("\n", serverLog);
            }
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>Logs in with the server stand-in's account (test / 123456) to the HUD, then runs these
    /// commands.</summary>
    public static string PlayLoggedIn(params string[] commands)
    {
        List<string> all = new List<string>
        {
            "wait 12",
            "click LoginWnd/goBtnSwitchAccount", "wait 0.1",
            "input AccountLoginWnd/userNameInput test",
            "input AccountLoginWnd/passwordInput 123456",
            "click AccountLoginWnd/goSubmitButton", "wait 1",
            "click LoginWnd/goBtnEnterGame", "wait 8",
        };
        all.AddRange(commands);
        all.Add("quit");
        return Play(all.ToArray());
    }

    /// <summary>The commands of a job file of example/Player/jobs (the run that example shows).</summary>
    public static string[] Job(string file)
    {
        return File.ReadAllLines(Path.Combine(RepositoryRoot(), "example", "Player", "jobs", file));
    }

    // The player finds Resources by walking up from its working directory.
    static string RepositoryRoot([System.Runtime.CompilerServices.CallerFilePath] string here = "")
    {
        return Path.GetDirectoryName(Path.GetDirectoryName(here));
    }
}
