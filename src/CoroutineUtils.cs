/*
 * Coroutines that wait a given time. One counts scaled frame time and can be cut short by the
 * shared static skip flag. The other waits on real time since startup, unaffected by time scale.
 */
using UnityEngine;
using System.Collections;

public class CoroutineUtils {
    public static string lastWait;

    public static bool skip = false;
    public static IEnumerator WaitForSecondsSkippable(float seconds) {
        float secs = seconds;
        lastWait = secs + " ; " + skip;
        while(secs > 0f && !skip) {
            yield return new WaitForEndOfFrame();
            secs -= Time.deltaTime;
        }
        // skip is reset on exit, so a later wait runs its full time unless skip is set again.
        skip = false;
    }

    public static IEnumerator WaitForRealTime(float seconds) {
        float pauseEndTime = Time.realtimeSinceStartup + seconds;
        while(Time.realtimeSinceStartup < pauseEndTime) {
            yield return null;
        }
    }
}
