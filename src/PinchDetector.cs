/*
 * Tracks two fingers as a PINCH. OnTouchStart records the starting center, finger separation and
 * angle. Each later change updates the current center, separation, scaling and angle once the
 * travelled distance passes twice distanceThreshold. Positions for indices 0 and 1 are read, so
 * the metrics list must hold at least two fingers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PinchDetector : ITouchDetector
{
    public GestureResult        result;
    public GestureSettings      settings;

    /// <summary>
    /// Separation at touch start, used as the divisor for scaling.
    /// </summary>
    private float               startDistance;

    public void SetSettings( GestureSettings settings )
    {
        this.settings           = settings;
    }

    public GestureResult Setup( List<FingerMetrics> metrics )
    {
        result                  = new GestureResult( GestureType.PINCH, metrics );
        return result;
    }

    public bool Invariant()
    {
        return result.GetDistanceTraveled() > settings.distanceThreshold * 2;
    }

    public void OnTouchStart()
    {
        Vector2 point1                  = result.GetLastPosition(0);
        Vector2 point2                  = result.GetLastPosition(1);

        // vector1 stays fixed at the starting center, while vector2 follows the current center.
        // Rotation is measured around the center of the moment.
        result.vector1                  = (point1+point2) * 0.5f;                       // center of zoom
        result.magnitude                = (point1 - point2).magnitude;
        result.scaling                  = 1;

        Vector2 difference              = point1 - result.vector1;                      // rotation
        // Atan2 takes x first, so the angle is measured from the +y axis toward +x: a difference
        // of (1,0) gives π/2 and (0,1) gives 0.
        result.rotation                 = Mathf.Atan2( difference.x, difference.y );   // rotation

        startDistance                   = result.magnitude;
    }

    public void OnTouchChange()
    {
        if( result.IsCanceled() ) return;

        if( !result.IsActive() && Invariant() ) result.SetActive();

        if( result.IsActive() )
        {
            Vector2 point1              = result.GetLastPosition(0);
            Vector2 point2              = result.GetLastPosition(1);

            result.vector2              = (result.GetLastPosition(0) + result.GetLastPosition(1)) * 0.5f;   // center of zoom
            result.magnitude            = (result.GetLastPosition(0) - result.GetLastPosition(1)).magnitude;
            // Ratio to the starting separation: fingers 100 apart at start and 150 apart now give
            // 1.5.
            result.scaling              = result.magnitude / startDistance;

            Vector2 difference          = point1 - result.vector2;                      // rotation
            result.rotation             = Mathf.Atan2( difference.x, difference.y );   // rotation

            // An active pinch that no longer meets the invariant is canceled, and the IsCanceled
            // guard above then ignores further changes.
            if( !Invariant() ) result.SetCanceled();
        }
    }

    public void OnTouchEnd()
    {
        if( result.IsActive()     && Invariant()  ) result.SetFinished();
        else                                        result.SetCanceled();
    }
}
