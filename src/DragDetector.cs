/*
 * Turns one finger's movement into a DRAG result: it becomes active once the travelled distance
 * passes settings.distanceThreshold, then keeps vector1 on the first finger's latest position
 * until release decides finished or canceled. SetSettings and Setup must both run before any touch
 * callback, because Invariant reads both result and settings.
 */
using System.Collections.Generic;

public class DragDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;
 
    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        result                  = new GestureResult( GestureType.DRAG, metrics );
        return result;
    }

    public bool Invariant()
    {
        return result.GetDistanceTraveled() > settings.distanceThreshold;
    }

    public void OnTouchStart()
    {

    }

    public void OnTouchChange()
    {
        if(  !result.IsActive() && Invariant()  ) result.SetActive();

        if( result.IsActive() )
        {
            result.vector1      = result.GetLastPosition(0);
        }
    }

    public void OnTouchEnd()
    {
        if( result.IsActive() && Invariant()  )
        {
            result.SetFinished();
            result.vector1      = result.GetLastPosition(0);
        }
        else
        {
            result.SetCanceled();
        }
    }
}
