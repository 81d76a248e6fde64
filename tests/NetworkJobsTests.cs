/*
 * Runs the controller in this process and the player device in a child process, then checks what
 * crosses between them. That covers discovery, room state, chat, hints, video, completion and role
 * switches. Device owns the child: it writes commands to the child's standard input and gathers
 * its output lines on a reader thread, so every read of those lines takes the same lock. Until
 * steps the controller's frames in real time while polling a condition, giving both sides'
 * networking time to work. Shows combines the two: it keeps asking the child for a screen dump
 * until a fresh one contains the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

// Devices together: the controller's scene runs here, the player's device is the example in a second
// process (`Example.dll client PORT BPORT`), driven by its commands and read from its `show`.
public class NetworkJobsTests : AppTest
{
    /// <summary>
    /// Owns the child process and its collected output. Dispose kills the child if it is still
    /// running, which is why each check holds it with using.
    /// </summary>
    sealed class Device : IDisposable
    {
        readonly Process p;
        readonly List<string> lines = new List<string>();
        /// <summary>
        /// Number of Shows calls so far. It is used to send show only on every tenth call.
        /// </summary>
        int asks;

        public Device(int port, int bport)
        {
            // Redirecting both streams requires UseShellExecute to be false. ArgumentList passes
            // each value as one argument without manual quoting.
            var si = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var a in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "client", port.ToString(), bport.ToString() }) si.ArgumentList.Add(a);
            p = Process.Start(si);
            // Runs on a background thread. A null Data marks the end of the stream and is skipped.
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            p.BeginOutputReadLine();
        }

        public int Lines { get { lock (lines) return lines.Count; } }
        public int Count(string text) { lock (lines) return lines.Count(l => l.Contains(text)); }

        public void Run(params string[] commands)
        {
            foreach (var c in commands) p.StandardInput.WriteLine(c);
            // Flushing makes the child receive the commands now rather than when the buffer fills.
            p.StandardInput.Flush();
        }

        // Whether the last screen printed after line `from` holds text (lines joined by \n); asks for a new one every 10th call.
        public bool Shows(string text, int from)
        {
            // The first call and every tenth one after it request a dump. The calls in between
            // re-read what has arrived while Until keeps stepping frames.
            if (asks++ % 10 == 0) Run("show");
            lock (lines)
            {
                // A dump starts with a line beginning '--- t=', and only the last one counts. It
                // must start at or after from, so a screen printed before the wait began is never
                // used. FindLastIndex returns -1 when no dump exists, which fails that check.
                int i = lines.FindLastIndex(l => l.StartsWith("--- t="));
                return i >= from && string.Join("\n", lines.Skip(i)).Contains(text);
            }
        }

        public void Dispose()
        {
            if (!p.HasExited) p.Kill();
            p.Dispose();
        }
    }

    // Runs the controller's frames in real time until done holds or the time is up.
    bool Until(Func<bool> done, double seconds = 15)
    {
        // Each pass steps one controller frame and sleeps 30 ms, so sockets and the child get real
        // time. After seconds it returns false and leaves the assertion to the caller.
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            commands.Step();
            Thread.Sleep(30);
        }
        return true;
    }

    void Shows(Device d, string text)
    {
        // The line count is taken before waiting, so only screens printed from now on are
        // accepted.
        int from = d.Lines;
        Assert.True(Until(() => d.Shows(text, from)), "the client shows " + text);
    }

    /// <summary>
    /// The child uses the same game and broadcast ports as the controller loaded here.
    /// </summary>
    Device Client() => new Device(port, broadcastPort);

    Device Connected()
    {
        // Loads the controller, starts the child and waits for the line the client logs once its
        // chat manager is registered. The child is disposed before throwing, so a failed start
        // leaves no process running.
        Load();
        var d = Client();
        if (Until(() => d.Count("Registering Chat Manager Client Messages") > 0)) return d;
        d.Dispose();
        throw new Xunit.Sdk.XunitException("The client did not connect");
    }

    // The controller's chat: each balloon with its message.
    static string[] Chat => Find("Messages").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
        .Select(t => t.name + ": " + t.GetChild(0).GetComponent<Text>().text).ToArray();

    [Fact]
    public void DiscoveryConnectsTheClientOnce()
    {
        Load();
        using var client = Client();
        // The first connection gets id 1. Running on for 2.5 s must not make the client connect
        // again, so no connectionId 2 may appear.
        Assert.True(Until(() => Logged("Sending EscapeRoomStateMessage to connectionId 1")));
        Until(() => false, 2.5);                                            // two more broadcasts
        Assert.Equal(1, client.Count("Connecting to discovered host: 127.0.0.1"));
        Assert.False(Logged("connectionId 2"));
    }

    [Fact]
    public void ConnectingClientGetsTheRoomStateAndTheChatHistory()
    {
        Load();
        // The room is started and a message sent before the client exists, so both must arrive
        // when it connects.
        Run("send EscapeRoomManager SendStartEscapeRoomMessage", "send ChatManager SendChatMessage Look behind the painting", "wait 0.1");
        using var client = Client();
        Shows(client, "PlayingState \"Playing\"");
        // The chat is opened on the client so its messages appear in the dump.
        client.Run("send ScannerManager OnButtonPress OPEN_CHAT");
        Shows(client, "Message \"Look behind the painting\"");
    }

    [Fact]
    public void RoomStateReachesEveryCoreOfTheClientAndItsEchoStops()
    {
        using var client = Connected();
        // Pressing scan on the client makes the dump include the scanner text. Completing the room
        // must hide it.
        client.Run("send ScanButton OnMouseClick");
        Run("send EscapeRoomManager SendStartEscapeRoomMessage");
        Shows(client, "PlayingState \"Playing\"");
        Shows(client, "Minutes \"59\"");
        Shows(client, "Scanning \"Scanning...\"");
        Run("send EscapeRoomManager SendCompleteEscapeRoomMessage");
        Shows(client, "CompletedState \"Escaped!\"");
        Shows(client, "Scanning (inactive)");
        Run("send EscapeRoomManager SendResetEscapeRoomMessage");
        Shows(client, "ClearedState \"Ready\"");
        Shows(client, "Minutes \"60\"\n    Seconds \"00\"");
        // Three state changes give three broadcasts from the controller and three sends back from
        // the client, with no further round.
        lock (Host.Logs) Assert.Equal(3, Host.Logs.Count(l => l.Contains("Sending EscapeRoomStateMessage to all")));
        Assert.Equal(3, client.Count("Sending EscapeRoomStateMessage to server"));
    }

    [Fact]
    public void ChatFromBothDevicesShowsOnceInOrderOnBothAndResetClearsBoth()
    {
        using var client = Connected();
        client.Run("send ScannerManager OnButtonPress OPEN_CHAT");
        Run("send ChatManager SendChatMessage Look behind the painting");
        Shows(client, "Message \"Look behind the painting\"");
        client.Run("send ChatManager SendChatMessage Where is the key");
        // The client's message reaches the controller, and Until waits for the second active
        // balloon.
        Assert.True(Until(() => Chat.Length == 2));
        Assert.Equal(new[] { "FatherBalloon(Clone): Look behind the painting", "PlayerBalloon(Clone): Where is the key" }, Chat);
        // The client lists both balloons in the same order, each with its inactive cost, followed
        // directly by ScannerManager.
        Shows(client, "Messages\n        FatherBalloon(Clone)\n          Message \"Look behind the painting\"\n          Cost (inactive) \"-1 min\"\n" +
            "        PlayerBalloon(Clone)\n          Message \"Where is the key\"\n          Cost (inactive) \"-1 min\"\n  ScannerManager");
        Run("send EscapeRoomManager SendResetEscapeRoomMessage", "wait 0.1");
        Assert.Empty(Chat);
        // After reset the client's Messages node has no children: ScannerManager follows it
        // directly.
        Shows(client, "      Messages\n  ScannerManager");
    }

    [Fact]
    public void HintOfTheControllerShowsOnTheClient()
    {
        Load();
        // The hint is set before the client starts, so it must arrive with the first sync.
        Run("type HintEdit The key is blue", "send HintText EndEdit", "wait 0.1");
        using var client = Client();
        Shows(client, "HintText \"The key is blue\"");                    // all SyncVars to a new connection
        Run("send HintManager SetHint Look up");
        Shows(client, "HintText \"Look up\"");                             // a changed one
    }

    [Fact]
    public void RoomVideoPlaysOnTheClientWhichReportsItsEndOrIsStoppedEarly()
    {
        using var client = Connected();
        int heard = 0;
        // Counts every video-stopped event on the controller.
        Find<RoomVideoPlayer>("RoomVideoPlayer").onVideoStopped.AddListener(() => heard++);
        Run("send RoomVideoPlayer SendPlayVideoMessage INTRO");
        Shows(client, "MainCamera (inactive)\nVideoCamera");
        client.Run("key End");                                              // the app's debug key: time runs 10x, the 20 s intro ends in 2
        Assert.True(Until(() => heard == 1));
        Assert.False(Find("MainCamera").activeSelf);                        // the controller's own intro still plays: the client reported
        Shows(client, "\nMainCamera\nVideoCamera (inactive)");
        client.Run("key Home");
        Run("send RoomVideoPlayer SendPlayVideoMessage OUTRO");
        Shows(client, "MainCamera (inactive)\nVideoCamera");
        Run("send RoomVideoPlayer SendStopVideoMessage");
        Shows(client, "\nMainCamera\nVideoCamera (inactive)");
        Assert.True(Until(() => heard == 3));                               // the client's report and the controller's own
        Assert.True(Find("MainCamera").activeSelf);
    }

    [Fact]
    public void CompletionRequestFromTheClientCompletesTheRoomOnBoth()
    {
        using var client = Connected();
        int heard = 0;
        Find<EscapeRoomManager>("EscapeRoomManager").onEscapeRoomCompleted.AddListener(() => heard++);
        // The completion request starts on the client, and the controller as server completes the
        // room.
        client.Run("send EscapeRoomManager SendCompleteEscapeRoom");
        Assert.True(Until(() => heard == 1));
        Assert.Equal("COMPLETED", Find<Text>("StateText").text);
        Shows(client, "CompletedState \"Escaped!\"");
    }

    [Fact]
    public void RoleSwitchAtRuntimeMovesTheHostToTheOtherDevice()
    {
        using var client = Connected();
        // Switching the controller to CLIENT must stop its server and start discovery as a client.
        Run("set RoleManager RoleManager.role CLIENT");
        Assert.True(Until(() => !CustomNetworkManager.Instance.IsServer && Find<CustomNetworkDiscovery>("NetworkManager").isClient));
        client.Run("set RoleManager RoleManager.role CONTROLLER");
        // The child, now CONTROLLER, hosts a server that this process discovers and joins. The
        // child must log Server started exactly once.
        Assert.True(Until(() => CustomNetworkManager.Instance.IsClientConnected()), "connected to the new host");
        Assert.True(Logged("Connecting to discovered host: 127.0.0.1"));
        Assert.Equal(1, client.Count("Server started"));
    }

    [Fact]
    public void ClientTurningControllerClosesItsConnectionBeforeHosting()
    {
        using var client = Connected();
        // Reads NetworkServer's private static conns map by reflection to watch connection 1 go
        // away.
        var conns = (IDictionary)typeof(NetworkServer).GetField("conns", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        client.Run("set RoleManager RoleManager.role CONTROLLER");           // its own host can't take this machine's port
        Assert.True(Until(() => !conns.Contains(1)), "the client's connection closed");
    }
}
