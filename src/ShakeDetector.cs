/*
 * Counts direction changes of the first finger for a SHAKE. Absolute angle changes go into a
 * sliding window, and each time their sum passes directionFlipAngleThreshold one change is counted
 * and the window restarts. The gesture activates once both the change count and the travelled
 * distance pass limits scaled by minAngleFlips.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShakeDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;

    private int                 directionChanges;
    private List<float>         angleChanges   = new List<float>();

    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        // Resetting here keeps the window and the count from carrying over when Setup runs again.
        angleChanges.Clear();
        directionChanges        = 0;
        result                  = new GestureResult( GestureType.SHAKE, metrics );
        return result;
    }

    public bool Invariant()
    {
        int minFlips            = settings.minAngleFlips;
        // Both comparisons are strict: with minAngleFlips 3, it needs four changes and a distance
        // above three times distanceThreshold.
        return result.GetDistanceTraveled() > settings.distanceThreshold * minFlips && directionChanges > minFlips;
    }

    public void OnTouchStart()
    {

    }

    public void OnTouchChange()
    {
        if( result.IsCanceled() ) return;

        angleChanges.Add( Mathf.Abs( result.metrics[0].angleChange ) );
        
        if( angleChanges.Count > settings.directionFlipStackSize ) angleChanges.RemoveAt(0);

        float totalAngle        = 0;
        foreach( float angle in angleChanges ) totalAngle += angle;

        if( totalAngle > settings.directionFlipAngleThreshold )
        {
            directionChanges++;

            angleChanges.Clear();
        }

        if(  !result.IsActive() && Invariant()  ) result.SetActive();

        if( result.IsActive() )
        {
            result.magnitude    = result.metrics[0].size;
            result.vector1      = result.GetLastPosition(0);
        }

    }

    public void OnTouchEnd()
    {
        if( result.IsActive() && Invariant()  ) result.SetFinished();
        else                                    result.SetCanceled();
    }
}
