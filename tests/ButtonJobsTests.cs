/*
 * Drives the scene's buttons through Commands and checks the visible results. The scan button
 * starts capture on press, shows its scanning feedback after a delay, and keeps capturing for a
 * minimum hold time. BulletManager places a bullet on the selected button and forwards that
 * button's action after a delay. The hold-to-reset button changes color as it is held and resets
 * the room only when released after its time.
 */
using System.Linq;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scan button, the action buttons through BulletManager and the hold-to-reset button.
public class ButtonJobsTests : AppTest
{
    static bool Capturing => Find<CameraDeviceBaseBehaviour>("CameraDevice").IsCapturing;
    /// <summary>
    /// This collects the clip names of every AudioSource that is playing at the moment, so each
    /// assert sees only the sounds of the current step.
    /// </summary>
    static string[] Sounds => Host.AllObjects.Select(g => g.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying).Select(s => s.clip.name).ToArray();
    /// <summary>
    /// The reset button's color encodes its state: it fades from white toward orange while held, is
    /// green when ready, blue on success and red on failure.
    /// </summary>
    static Color ResetColor => Find<Image>("ResetButton").color;

    [Fact]
    public void ScanButtonCapturesWhilePressedAndAtLeastThePressHoldTime()
    {
        Load();
        // The player panel has to be shown and enabled before the scan button reacts to a press.
        Run(ShowPlayerPanel, "send PlayerPanel Enable", "wait 0.1", "send ScanButton OnMouseClick", "wait 0.1");
        Assert.True(Capturing);
        Assert.Equal(new[] { "scan-press" }, Sounds);
        // The Scanning overlay and the scan-start sound wait for showCameraDelay; only the press
        // sound plays at once.
        Assert.False(Find("Scanning").activeSelf);
        var rest = Find("MainCamera").transform.position;
        Run("wait 0.7");                                                    // past showCameraDelay
        Assert.Equal(new[] { "scan-start" }, Sounds);
        Assert.True(Find("Scanning").activeSelf);
        Assert.NotEqual(rest, Find("MainCamera").transform.position);       // shaking
        Run("send ScanButton OnMouseExit", "wait 0.1");                     // released 0.9 s after the press
        Assert.True(Capturing);
        Run("wait 0.4");                                                    // past pressHoldTimer
        Assert.False(Capturing);
        Assert.Contains("scan-stop", Sounds);
        // While the override is on, a release does not stop capture even 2 s later; turning the
        // override off stops capture immediately.
        Run("send ScanButton EnableScannerOverride", "send ScanButton OnMouseExit", "wait 2");
        Assert.True(Capturing);
        Run("send ScanButton DisableScannerOverride");
        Assert.False(Capturing);
    }

    [Fact]
    public void LongPressStopsOnReleaseAndAStopCancelsThePendingStartFeedback()
    {
        Load();
        // Held for 1.5 s, which is past the minimum hold time, so the release stops capture at
        // once.
        Run(ShowPlayerPanel, "send PlayerPanel Enable", "wait 0.1", "send ScanButton OnMouseClick", "wait 1.5", "send ScanButton OnMouseExit");
        Assert.False(Capturing);
        // A reset arriving right after a new press stops the scan, and 1 s later neither the
        // overlay nor the scan-start sound has appeared.
        Run("send ScanButton OnMouseClick", "send EscapeRoomManager SendResetEscapeRoomMessage", "wait 1");
        Assert.False(Find("Scanning").activeSelf);
        Assert.DoesNotContain("scan-start", Sounds);
    }

    [Fact]
    public void HitPlacesAndPopsTheBulletForwardsTheActionAndTakesTheBulletBack()
    {
        Load();
        // Selecting a button makes it the EventSystem's selection, and the mouse position decides
        // where the bullet lands.
        Run(ShowPlayerPanel, "send PlayerPanel Enable", "send ScannerManager OnButtonPress CLOSE_CHAT", "select OpenChatButton",
            "mouse down 300 200", "mouse up 300 200", "send BulletManager OnButtonHit", "wait 0.1");
        var bullet = Find("Bullet").transform;
        Assert.Same(Find("OpenChatButton").transform, bullet.parent);
        Assert.Equal(new Vector3(-660, -340, 0), bullet.position);          // the mouse in world units
        Assert.True(bullet.gameObject.activeSelf && bullet.GetComponent<Image>().color.a > 0);
        Assert.False(Find("ChatPanel").activeSelf);                         // not before actionDelay
        Run("wait 0.2");
        Assert.True(Find("ChatPanel").activeSelf);
        Run("wait 0.8");
        // After another 0.8 s the bullet is taken back under BulletManager.
        Assert.Same(Find("BulletManager").transform, bullet.parent);
    }

    [Fact]
    public void HitOnAPlainObjectCancelsThePendingAction()
    {
        Load();
        // The ScanButton hit comes before the close action's delay has passed, so the chat panel
        // stays open and the bullet moves to ScanButton.
        Run(ShowPlayerPanel, "send PlayerPanel Enable", "select CloseChatButton", "send BulletManager OnButtonHit", "select ScanButton", "send BulletManager OnButtonHit", "wait 0.5");
        Assert.True(Find("ChatPanel").activeSelf);
        Assert.Same(Find("ScanButton").transform, Find("Bullet").transform.parent);
    }

    [Fact]
    public void HoldingTheResetButtonPastItsTimeAndReleasingResetsTheRoom()
    {
        Load();
        // Starting the room first means a successful reset has a visible effect: PlayingState
        // changes to ClearedState.
        Run("wait 0.1", "send EscapeRoomManager SendStartEscapeRoomMessage", "send ResetButton OnButtonDown", "wait 0.5");
        Assert.Equal(.8f, ResetColor.g, 2);                                 // halfway from white to orange
        Run("wait 0.6");
        // After 1.1 s of holding, the hold time has passed and the color shows ready, but nothing
        // is reset until release.
        Assert.Equal(Color.green, ResetColor);
        Assert.True(Find("PlayingState").activeSelf);
        Run("send ResetButton OnButtonUp", "wait 0.1");
        Assert.True(Find("ClearedState").activeSelf);
        Assert.Equal(.2f, ResetColor.r, 1);                                 // blue, fading back
        Run("wait 0.5");
        Assert.Equal(Color.white, ResetColor);
    }

    [Fact]
    public void EarlyReleaseOrLeavingFailsAndResetsNothing()
    {
        Load();
        // A release at 0.5 s is too early, so the button turns red and the room keeps playing.
        Run("wait 0.1", "send EscapeRoomManager SendStartEscapeRoomMessage", "send ResetButton OnButtonDown", "wait 0.5", "send ResetButton OnButtonUp", "wait 0.1");
        Assert.Equal(.2f, ResetColor.g, 1);                                 // red, fading back
        // This time the hold passes its time, but leaving the button before the release still
        // counts as a failure.
        Run("wait 0.5", "send ResetButton OnButtonDown", "wait 1.5", "send ResetButton OnButtonOut", "send ResetButton OnButtonUp", "wait 0.1");
        Assert.Equal(.2f, ResetColor.g, 1);
        Assert.True(Find("PlayingState").activeSelf);
    }
}
