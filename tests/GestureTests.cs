/*
 * Each check plays a script of mouse and touch commands on a CLIENT-role scene. It then inspects
 * the gesture results GestureManager raised, in order, and what FingerManager still holds in its
 * fingers map. xUnit builds a fresh instance for every check, so the scene load, the listener and
 * the done list start anew each time. A cancelled detector must never show up in done. Every
 * finger must be gone after its release, after focus loss or after a pause.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Touch gestures through the app's scene: the example's mouse and touch commands reach FingerManager,
/// GestureManager drives the detectors and raises each result that finishes.
/// </summary>
public class GestureTests : AppTest
{
    /// <summary>
    /// Three swings of 200 px either side of the start at 500 give several direction flips, with no
    /// point farther than 200 from the start.
    /// </summary>
    const string Zigzag = "mouse down 500 500;mouse drag 700 500;mouse drag 300 500;mouse drag 700 500;mouse drag 300 500;mouse drag 700 500;mouse drag 300 500;mouse up 300 500";
    /// <summary>
    /// Collects every raised result in the order GestureManager raised it. It is filled by the
    /// listener added in the constructor.
    /// </summary>
    readonly List<GestureResult> done = new List<GestureResult>();

    public GestureTests()
    {
        Load(GameRole.CLIENT);
        // The listener is added right after the scene loads, before any script runs, so no result
        // is missed.
        Find<GestureManager>("GestureManager").onGesture.AddListener(done.Add);
    }

    /// <summary>
    /// Lets a whole script be written as one string, split at ';' into separate commands.
    /// </summary>
    void Run(string script) { Run(script.Split(';')); }
    GestureType[] Types => done.Select(r => r.type).ToArray();
    /// <summary>
    /// Assert.Single fails if the type was raised zero times or several times, so every use also
    /// checks that the gesture is unique.
    /// </summary>
    GestureResult Finished(GestureType type) => Assert.Single(done, r => r.type == type);
    static Dictionary<int, FingerMetrics> Fingers => FingerManager.Get().fingers;

    [Fact]
    public void ShortStillPressFinishesTapAndTouch()
    {
        // A press and release with no move and no wait raises TOUCH first, then TAP with magnitude
        // 1. The log line carries the position.
        Run("mouse down 500 500;mouse up 500 500");
        Assert.Equal(new[] { GestureType.TOUCH, GestureType.TAP }, Types);
        Assert.Equal(1, Finished(GestureType.TAP).magnitude);
        Assert.Contains(Host.Logs, l => l.StartsWith("Gesture TAP at (500.0, 500.0)"));
    }

    [Fact]
    public void LongStillPressFinishesHold()
    {
        // Held still for 0.5 s, the press gives HOLD, with a measured duration between 0.5 and 0.6
        // s.
        Run("mouse down 500 500;wait 0.5;mouse up 500 500");
        Assert.Equal(new[] { GestureType.TOUCH, GestureType.HOLD }, Types);
        Assert.InRange(Finished(GestureType.HOLD).GetDuration(), 0.5f, 0.6f);
    }

    [Fact]
    public void LongMoveFinishesDragAtTheLastPosition()
    {
        // After a 0.6 s wait the finger moves 200, 300 and then 20 px. The resulting DRAG reports
        // the release point as vector1.
        Run("mouse down 100 100;wait 0.6;mouse drag 300 100;mouse drag 600 150;mouse up 620 150");
        Assert.Equal(new[] { GestureType.TOUCH, GestureType.DRAG }, Types);     // too slow for a swipe
        Assert.Equal(new Vector2(620, 150), Finished(GestureType.DRAG).vector1);
    }

    [Fact]
    public void QuickStraightMoveFinishesSwipeWithItsVector()
    {
        // A quick 300 px move along x gives a SWIPE whose vector is (300, 0) and whose magnitude
        // is its length.
        Run("mouse down 100 500;mouse drag 400 500;mouse up 400 500");
        var swipe = Finished(GestureType.SWIPE);
        Assert.Equal(new Vector2(300, 0), swipe.vector1);
        Assert.Equal(300, swipe.magnitude);
    }

    [Fact]
    public void TwoFingersMovingApartFinishPinch()
    {
        // Each finger moves 100 px outward twice, symmetrically about x = 500. The pinch is
        // finished when finger 1 lifts.
        Run("touch 0 began 400 500;touch 1 began 600 500;touch 0 moved 300 500;touch 1 moved 700 500;touch 0 moved 200 500;touch 1 moved 800 500;touch 1 ended 800 500");
        var pinch = Finished(GestureType.PINCH);
        Assert.Equal(3, pinch.scaling, 3);                                      // 600 apart, from 200
        Assert.Equal(new Vector2(500, 500), pinch.vector2);                     // the centre
        // The pinch carries the metrics of both fingers.
        Assert.Equal(2, pinch.metrics.Count);
        Assert.Contains(Host.Logs, l => l.StartsWith("Gesture PINCH") && l.Contains("scaling 3"));
    }

    [Fact]
    public void FingersMovingTogetherKeepThePinchRotation()
    {
        // Both fingers move 400 px up together, so their distance stays 200 and the scaling stays
        // 1.
        Run("touch 0 began 400 500;touch 1 began 600 500;touch 0 moved 400 700;touch 1 moved 600 700;touch 0 moved 400 900;touch 1 moved 600 900;touch 1 ended 600 900");
        var pinch = Finished(GestureType.PINCH);
        Assert.Equal(-Mathf.PI / 2, pinch.rotation, 3);                         // finger 0 still left of the centre
        Assert.Equal(1, pinch.scaling, 3);
    }

    [Fact]
    public void FingersPressedBeforeMetricsWereRequiredStillMoveAndRelease()
    {
        // GestureManager is switched off so only FingerManager's bookkeeping is exercised. The
        // private static requireMetrics flag is cleared by reflection, so the first presses are
        // taken without metrics, then switched back on while they are held.
        Find("GestureManager").SetActive(false);
        typeof(FingerManager).GetField("requireMetrics", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Run("mouse down 500 500;touch 0 began 100 100");
        FingerManager.SetMetricsRequired();
        Run("touch 0 moved 200 100;mouse drag 600 500;mouse up 600 500");
        // Moving and releasing those early fingers logs no error. Touch 0 is still held, and the
        // mouse finger is gone after its release.
        Assert.Equal(new[] { 0 }, Fingers.Keys);
        // Losing focus releases the remaining touch as well.
        Host.SendApplicationMessage("OnApplicationFocus", false);
        Assert.Empty(Fingers);
        Assert.False(Logged("Error"));
    }

    [Fact]
    public void ZigzagFinishesShake()
    {
        // The zigzag must give exactly one SHAKE, sized by its largest distance from the start.
        Run(Zigzag);
        Assert.Equal(200, Finished(GestureType.SHAKE).magnitude);              // farthest from the start
        // The next press counts its direction flips afresh: a straight move is no shake.
        Run("mouse down 100 100;wait 0.6;mouse drag 400 100;mouse drag 500 100;mouse up 500 100");
        // done still holds the first shake, so Finished asserts that the straight move added no
        // second one.
        Finished(GestureType.SHAKE);
    }

    // A press that breaks a detector's rule cancels it (never raised), while what it did is raised.
    [Theory]
    [InlineData("mouse down 500 500;wait 0.4;mouse up 500 500", GestureType.TAP, GestureType.HOLD)]                 // tap held too long
    [InlineData("mouse down 500 500;mouse drag 600 500;mouse up 600 500", GestureType.TAP, GestureType.DRAG)]       // tap that moves
    [InlineData("mouse down 500 500;wait 0.5;mouse drag 800 500;mouse up 800 500", GestureType.HOLD, GestureType.DRAG)]   // hold that moves
    [InlineData("mouse down 100 500;mouse drag 300 500;mouse drag 300 800;mouse drag 300 1000;mouse up 300 1000", GestureType.SWIPE, GestureType.DRAG)] // swipe that turns
    [InlineData("mouse down 100 500;wait 0.6;mouse drag 400 500;mouse up 400 500", GestureType.SWIPE, GestureType.DRAG)]   // slow swipe
    [InlineData("mouse down 500 500;mouse drag 510 500;mouse up 510 500", GestureType.DRAG, GestureType.TAP)]       // too short to drag
    [InlineData("mouse down 100 500;mouse drag 900 500;mouse up 900 500", GestureType.SHAKE, GestureType.SWIPE)]    // no flips
    [InlineData("touch 0 began 400 500;touch 1 began 600 500;touch 1 ended 600 500;touch 0 ended 400 500", GestureType.PINCH, GestureType.TAP)] // still fingers
    public void BrokenRuleCancelsTheGesture(string script, GestureType canceled, GestureType finished)
    {
        // Each script breaks one detector's rule. That type must be absent, the other must be
        // present, and no finger may be left behind.
        Run(script);
        Assert.DoesNotContain(canceled, Types);
        Assert.Contains(finished, Types);
        Assert.Empty(Fingers);
    }

    [Fact]
    public void MouseAndTouchIdsStayApart()
    {
        // The mouse finger's id sorts before touch 0, so FingerManager.MOUSE_ID is below zero.
        Run("mouse down 500 500;touch 0 began 100 100");
        Assert.Equal(new[] { FingerManager.MOUSE_ID, 0 }, Fingers.Keys.OrderBy(k => k));
        Run("touch -1 began 900 900");                                          // a touch with the mouse's id is skipped
        Assert.Equal(2, Fingers.Count);
        // The mouse finger's last history point is still 500,500, so the touch with id -1 did not
        // overwrite it.
        Assert.Equal(new Vector2(500, 500), Fingers[FingerManager.MOUSE_ID].history.last());
        // Ending touch -1 is skipped as well. Only the mouse up then removes the mouse finger.
        Run("touch 0 ended 100 100;touch -1 ended 900 900;mouse up 500 500");
        Assert.Empty(Fingers);
    }

    [Theory]
    [InlineData("OnApplicationFocus", false)]
    [InlineData("OnApplicationPause", true)]
    public void LosingFocusOrPausingReleasesEveryFinger(string message, bool value)
    {
        // The mouse plus touches 3 and 4 give three fingers.
        Run("mouse down 500 500;touch 3 began 100 100;touch 4 began 200 200");
        Host.SendApplicationMessage(message, !value);                          // regaining focus or resuming keeps them
        Assert.Equal(3, Fingers.Count);
        Host.SendApplicationMessage(message, value);
        Assert.Empty(Fingers);
        // The two touches released by focus loss or pause add no results of their own.
        Assert.Equal(new[] { GestureType.TOUCH, GestureType.TAP }, Types);    // the first finger's short press ended
    }

    [Fact]
    public void MetricsSmoothPointsAndMeasureAgainstTheScreen()
    {
        // Half resolution makes the screen 960 px wide. Dragging 96 px moves the smoothed x to 0.4
        // × 96 = 38.4.
        Run("send ResolutionManager SetHalfResolution;mouse down 0 0;mouse drag 96 0");  // 960 x 540
        var finger = Fingers[FingerManager.MOUSE_ID];
        Assert.Equal(38.4f, finger.smoothPoint.x, 3);                           // 40% new point, 60% previous
        Assert.Equal(0.04f, finger.distanceTraveled, 5);                        // 38.4 of 960
        Run("mouse drag 96 54");
        // For the next point (96, 54): x is 0.4 × 96 + 0.6 × 38.4 = 61.44, and y is 0.4 × 54 + 0.6
        // × 0 = 21.6.
        Assert.Equal(61.44f, finger.smoothPoint.x, 3);
        Assert.Equal(21.6f, finger.smoothPoint.y, 3);
        // The step (23.04, 21.6) is measured per side: (0.024, 0.04) of the screen.
        Assert.Equal(0.04f + new Vector2(0.024f, 0.04f).magnitude, finger.distanceTraveled, 5);
    }
}
