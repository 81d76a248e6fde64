/*
 * Reports every touch as a TOUCH: the invariant always holds, and the result activates on start
 * and finishes on release, with no movement or timing checks.
 */
using System.Collections.Generic;

public class TouchDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;
 
    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        result                  = new GestureResult( GestureType.TOUCH, metrics );
        return result;
    }

    public bool Invariant()
    {
        return true;
    }

    public void OnTouchStart()
    {
        result.SetActive();
    }

    public void OnTouchChange()
    {
    }

    public void OnTouchEnd()
    {
        result.SetFinished();
    }
}
