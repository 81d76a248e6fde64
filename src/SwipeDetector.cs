/*
 * Reports a SWIPE for a fast, mostly straight single-finger move. It activates when all three
 * invariant limits hold and cancels as soon as any of them fails, so a move that lasts past
 * maxSwipeDuration or turns beyond angleChangeMax is dropped.
 */
using System.Collections.Generic;

public class SwipeDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;
 
    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        result                  = new GestureResult( GestureType.SWIPE, metrics );
        return result;
    }

    public bool Invariant()
    {
        return  result.GetDuration() < settings.maxSwipeDuration         &&
                result.GetDistanceTraveled() > settings.distanceThreshold &&
                result.metrics[0].angleTraveled < settings.angleChangeMax;
    }

    public void OnTouchStart()
    {

    }

    public void OnTouchChange()
    {
        if( result.IsCanceled() ) return;

        if(  !result.IsActive() && Invariant()  ) result.SetActive();

        if( result.IsActive() )
        {
            // vector1 is the whole displacement from the first point to the latest one, not the
            // last step; magnitude is its length.
            result.vector1      = result.GetLastPosition(0) - result.GetFirstPosition(0);
            result.magnitude    = result.vector1.magnitude;
            if( !Invariant() ) result.SetCanceled();
        }
    }

    public void OnTouchEnd()
    {
        if( result.IsActive() && Invariant()  ) result.SetFinished();
        else                                    result.SetCanceled();
    }
}
