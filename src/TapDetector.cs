/*
 * Reports a TAP: the result is active from the first touch and is canceled once the press reaches
 * maxTapDuration or distanceThreshold; otherwise it finishes on release with magnitude 1.
 */
using System.Collections.Generic;

public class TapDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;
 
    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        result                  = new GestureResult( GestureType.TAP, metrics );
        return result;
    }

    public bool Invariant()
    {
        return result.GetDuration() < settings.maxTapDuration && result.GetDistanceTraveled() < settings.distanceThreshold;
    }

    public void OnTouchStart()
    {
        result.SetActive();
    }

    public void OnTouchChange()
    {
        // The HasEnded guards stop a canceled tap from being finished on release or canceled
        // twice.
        if( result.HasEnded() ) return;

        if( !Invariant() )
        {
            result.magnitude    = 0;
            result.SetCanceled();
        }
    }

    public void OnTouchEnd()
    {
        if( result.HasEnded() ) return;

        if( Invariant() )
        {
            result.magnitude    = 1;
            result.SetFinished();
        }
        else
        {
            result.magnitude    = 0;
            result.SetCanceled();
        }
    }
}
