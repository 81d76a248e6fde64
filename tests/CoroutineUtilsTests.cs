/*
 * Steps the CoroutineUtils waits by hand with MoveNext between engine frames of 0.6 s.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CoroutineUtilsTests : EngineTest
{
    [Fact]
    public void SkippableWaitEndsOnSkipAndRealTimeWaitIgnoresTimeScale()
    {
        CoroutineUtils.skip = false;
        IEnumerator wait = CoroutineUtils.WaitForSecondsSkippable(1f);
        // The first MoveNext starts the wait; 0.6 s is not enough, and after 1.2 s the wait ends.
        Assert.True(wait.MoveNext());
        Host.Frame(0.6f);
        Assert.True(wait.MoveNext());
        Host.Frame(0.6f);
        Assert.False(wait.MoveNext());
        wait = CoroutineUtils.WaitForSecondsSkippable(10f);
        Assert.True(wait.MoveNext());
        // Setting skip ends a 10 s wait on the next step, and the wait clears the flag itself.
        CoroutineUtils.skip = true;
        Assert.False(wait.MoveNext());
        Assert.False(CoroutineUtils.skip);

        // With the time scale at zero, game time would not advance, yet the real-time wait still
        // ends after two 0.6 s frames.
        Time.timeScale = 0;
        wait = CoroutineUtils.WaitForRealTime(1f);
        Assert.True(wait.MoveNext());
        Host.Frame(0.6f);
        Assert.True(wait.MoveNext());
        Host.Frame(0.6f);
        Assert.False(wait.MoveNext());
    }
}
