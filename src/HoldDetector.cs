/*
 * Reports a HOLD once a touch lasts longer than maxTapDuration while travelling less than
 * distanceThreshold, so it begins where TapDetector's duration limit ends. Moving too far
 * afterwards cancels it.
 */
using System.Collections.Generic;

public class HoldDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;
 
    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        result                  = new GestureResult( GestureType.HOLD, metrics );
        return result;
    }

    public bool Invariant()
    {
        return result.GetDuration() > settings.maxTapDuration && result.GetDistanceTraveled() < settings.distanceThreshold;
    }
    public void OnTouchStart()
    {

    }

    public void OnTouchChange()
    {
        // After finishing or canceling, later changes can neither reactivate nor re-cancel the
        // result.
        if( result.HasEnded() ) return;

        if(  !result.IsActive() &&   Invariant()    )
        {
            result.SetActive();
            result.magnitude    = 1;
        }
        else if(   result.IsActive() && !Invariant()    )    result.SetCanceled();


    }

    public void OnTouchEnd()
    {
        // Release finishes only an active hold that still meets both limits; a short press is
        // canceled.
        if( result.IsActive() && Invariant()  ) result.SetFinished();
        else                                    result.SetCanceled();
    }
}
