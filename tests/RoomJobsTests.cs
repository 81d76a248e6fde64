/*
 * Drives a controller scene through room commands and reads the UI back. It checks state labels
 * and colours, camera capture, the chat and photo lists, the hint field, the role panels and the
 * countdown text. Text reads a label by object name, and Shown joins the timer's labels as
 * minutes:seconds. Most commands are followed by a short wait so the UI update has run before
 * anything is read.
 */
using System.Collections.Generic;
using System.Linq;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The room's state, its completion request, the hint, the roles and the timer on a controller device.
public class RoomJobsTests : AppTest
{
    static string Text(string name) => Find<Text>(name).text;
    static string Shown => Text("Minutes") + ":" + Text("Seconds");

    [Fact]
    public void EachRoomCommandReachesEveryCore()
    {
        Load();
        // A chat message, a time modification and a received photo are added, so the room commands
        // have content to clear.
        Run(ShowPlayerPanel, "send PlayerPanel Enable", "send ChatManager SendChatMessage Hi", "send TimeModifications AddModification -1", "wait 0.1");
        Find<ReceivedPhotoScreen>("PhotoScreen").OnPhotoPartReceived(new PhotoData("p1"));     // no command brings photos
        Assert.Single(Kids("Messages"));
        Assert.Single(Kids("Photos"));
        var paused = new Color(1, .6f, 0);
        // Each command follows a scan press, so the capture flag shows whether that state stops
        // scanning. Complete, Failed and Reset stop it; Start, Pause and Stop leave it running.
        // Stop shows the same paused state and colour as Pause.
        foreach (var (cmd, state, shown, color, stopsScan) in new[] {
            ("Start", "PLAYING", "PlayingState", Color.green, false), ("Pause", "PAUSED", "PausedState", paused, false),
            ("Complete", "COMPLETED", "CompletedState", Color.blue, true), ("Failed", "FAILED", "FailedState", Color.red, true),
            ("Stop", "PAUSED", "PausedState", paused, false), ("Reset", "CLEARED", "ClearedState", Color.white, true) })
        {
            Run("send ScanButton OnMouseClick", "send EscapeRoomManager Send" + cmd + "EscapeRoomMessage", "wait 0.1");
            // Only that state's object is listed under GameState.
            Assert.Equal(new[] { shown }, Kids("GameState"));
            Assert.Equal(state, Text("StateText"));
            Assert.Equal(color, Find<Text>("StateText").color);
            Assert.Equal(!stopsScan, Find<CameraDeviceBaseBehaviour>("CameraDevice").IsCapturing);
        }
        // After the loop, which ends with Reset, the chat, the photos and the time modifications
        // are all empty.
        Assert.Empty(Kids("Messages"));
        Assert.Empty(Kids("Photos"));
        Assert.Equal("", Text("TimeModifications"));
    }

    [Fact]
    public void CompletionRequestReachesTheServerWhichCompletesTheRoom()
    {
        Load();
        int heard = 0;
        Find<EscapeRoomManager>("EscapeRoomManager").onEscapeRoomCompleted.AddListener(() => heard++);
        // On the controller the request completes the room, so the event fires once and the
        // completed state shows.
        Run("wait 0.1", "send EscapeRoomManager SendCompleteEscapeRoom", "wait 0.2");
        Assert.Equal(1, heard);
        Assert.Equal("COMPLETED", Text("StateText"));
        Assert.True(Find("CompletedState").activeSelf);
        // Without a connection (a client device finding no host) the request is only logged.
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.2", "send EscapeRoomManager SendCompleteEscapeRoom", "wait 0.2");
        Assert.True(Logged("Error: Can't send end escape room message; no connection"));
        // The unsent request leaves the event count at one.
        Assert.Equal(1, heard);
    }

    [Fact]
    public void HintFromTheEditFieldOrTheControllerShowsAndAClientCantSetIt()
    {
        Load();
        Assert.True(Find("HintEdit").activeSelf);
        Run("type HintEdit The key is blue", "send HintText EndEdit", "wait 0.1");
        Assert.Equal("The key is blue", Text("HintText"));
        Run("send HintManager SetHint Look up", "wait 0.1");
        Assert.Equal("Look up", Text("HintText"));
        // A CLIENT's hint is refused with a warning, the old hint stays, and the edit field is
        // hidden.
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.1", "send HintManager SetHint Look down", "wait 0.1");
        Assert.True(Logged("Warning: Tried to set a hint from a non-controller"));
        Assert.Equal("Look up", Text("HintText"));
        Assert.False(Find("HintEdit").activeSelf);
    }

    [Fact]
    public void RoleChangeSwapsThePanelsAndFiresTheirEventsOncePerChange()
    {
        Load();
        var fired = new List<string>();
        foreach (var name in new[] { "ControllerPanel", "PlayerPanel" })
        {
            // Every enable and disable event is recorded with its panel's name.
            Find<RoleEnablerController>(name).onEnable.AddListener(() => fired.Add(name + " on"));
            Find<RoleEnablerController>(name).onDisable.AddListener(() => fired.Add(name + " off"));
        }
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.5");
        Assert.False(Find("ControllerPanel").activeSelf);
        Assert.True(Find("PlayerPanel").activeSelf);
        Assert.True(Logged("Switched to CLIENT mode"));
        Run("set RoleManager RoleManager.role CONTROLLER", "wait 0.5");
        // Each change fires one off and one on event, always with the ControllerPanel's event
        // first.
        Assert.Equal(new[] { "ControllerPanel off", "PlayerPanel on", "ControllerPanel on", "PlayerPanel off" }, fired);
        Find("ControllerPanel").transform.parent.gameObject.SetActive(false);  // a change while their parent is hidden
        Run("set RoleManager RoleManager.role CLIENT", "wait 0.5");
        // activeSelf is each panel's own flag, so it follows the change even while their parent is
        // hidden.
        Assert.Equal((false, true), (Find("ControllerPanel").activeSelf, Find("PlayerPanel").activeSelf));
    }

    [Fact]
    public void TimerCountsDownWithItsModificationsHoldsOnPauseAndResets()
    {
        Load();
        Assert.Equal("60:00", Shown);
        Run("wait 0.1", "send EscapeRoomManager SendStartEscapeRoomMessage", "wait 1.5");
        Assert.Equal("59:59", Shown);                                       // 3598.5 s, rounded up
        Run("send TimeModifications AddModification -1", "wait 0.1");
        // The -1 modification is listed with its total and takes one minute off the display,
        // turning 59:59 into 58:59.
        Assert.Equal("  <color=#531e14>-1</color> = <color=#531e14>-1</color>", Text("TimeModifications"));
        Assert.Equal("58:59", Shown);
        Run("send EscapeRoomManager SendPauseEscapeRoomMessage", "wait 2");
        // Two seconds of pause leave the display unchanged.
        Assert.Equal("58:59", Shown);
        Run("send EscapeRoomManager SendResetEscapeRoomMessage", "wait 0.1");
        Assert.Equal("60:00", Shown);
    }

    [Fact]
    public void CountdownStopsAtZero()
    {
        Load();
        // A 1.5 s duration is applied by reset, then the room starts. After 1.2 s, 0.3 s remains,
        // shown rounded up as 00:01.
        Run("wait 0.1", "set TimeManager TimeManager.duration 1.5", "send EscapeRoomManager SendResetEscapeRoomMessage", "wait 0.1", "send EscapeRoomManager SendStartEscapeRoomMessage", "wait 1.2");
        Assert.Equal("00:01", Shown);
        Run("wait 2");
        // Two more seconds leave the display at 00:00 rather than going below zero.
        Assert.Equal("00:00", Shown);
    }
}
