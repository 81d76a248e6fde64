/// <summary>
/// Thresholds shared by the touch detectors. Distances are in screen fractions (FingerMetrics
/// divides by the screen size), durations in seconds and angles in degrees.
/// </summary>
[System.Serializable]
public class GestureSettings
{
    public float    distanceThreshold               = 0.02f;    // travel that separates a tap or hold from a drag
    public float    maxTapDuration                  = 0.3f;     // longer presses are holds
    public float    maxSwipeDuration                = 0.5f;
    public float    angleChangeMax                  = 45f;      // a swipe may bend at most this much in total
    public float    directionFlipAngleThreshold     = 90f;      // summed angle change that counts as one flip
    public int      directionFlipStackSize          = 3;        // how many recent angle changes are summed
    public int      minAngleFlips                   = 3;        // a shake needs more flips than this
}
