// The start: `dotnet run --project example -- controller|client [networkPort] [broadcastPort]` loads the app's
// scene for that role and runs it in real time (30 frames a second), running the commands read from standard
// input between frames. It ends when the input ends or the app quits; Debug.Break pauses until the next command.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        if (args.Length < 1 || !Enum.TryParse<GameRole>(args[0], true, out var role) || !int.TryParse(args.Length > 1 ? args[1] : "7777", out int port) || !int.TryParse(args.Length > 2 ? args[2] : "47777", out int bport)) {
            Console.Error.WriteLine("usage: dotnet run --project example -- controller|client [networkPort] [broadcastPort]");
            return 2;
        }
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "escape-room-app", role.ToString().ToLowerInvariant());
        Host.LoadScene(() => AppScene.Build(role, port, bport));

        var lines = new BlockingCollection<string>();
        new Thread(() => { for (string l; (l = Console.ReadLine()) != null;) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        // Each frame takes its share of real time; a late frame does not make the next ones hurry.
        var clock = Stopwatch.StartNew();
        double due = 0;
        var commands = new Commands(dt => {
            Host.Frame(dt);
            due = Math.Max(due + dt, clock.Elapsed.TotalSeconds - dt);
            int ms = (int)((due - clock.Elapsed.TotalSeconds) * 1000);
            if (ms > 0) Thread.Sleep(ms);
        });
        // The scene's first frames start it (the host, its own client's first messages) before any command.
        commands.Step();
        commands.Step();
        while (!Host.QuitRequested) {
            if (Host.BreakRequested) {
                Console.WriteLine("Paused (Debug.Break) until the next command");
                if (!lines.TryTake(out var next, Timeout.Infinite)) break;
                Host.BreakRequested = false;
                commands.Run(next);
            } else if (lines.TryTake(out var line)) {
                // One command a frame at the most, as a user's clicks and keys come.
                commands.Run(line);
                commands.Step();
            }
            else if (lines.IsCompleted) break;
            else commands.Step();
        }
        Host.SendApplicationMessage("OnApplicationQuit", null);
        Host.Reset();
        return 0;
    }
}
