// Plain stand-in for the game's servers, run from the command line:
//   GameServer [lobbyPort [gameServerPort [httpPort [dataFile]]]]   (defaults 7000 7001 80 profile.xml)
// It runs until a line "quit" comes on standard input, Ctrl+C, or the process is killed.
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        GameServerStandIn server = new GameServerStandIn(
            args.Length > 0 ? int.Parse(args[0]) : 7000,
            args.Length > 1 ? int.Parse(args[1]) : 7001,
            args.Length > 2 ? int.Parse(args[2]) : 80,
            args.Length > 3 ? args[3] : null);
        server.Start();

        ManualResetEvent stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
        Thread input = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    stop.Set();
            }
        });
        input.IsBackground = true;
        input.Start();

        stop.WaitOne();
        server.Stop();
    }
}
