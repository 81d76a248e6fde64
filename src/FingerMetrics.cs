using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Path statistics for one finger. Nothing changes after End.
/// </summary>
public class FingerMetrics
{
    /// <summary>
    /// Shared by all fingers and refreshed each frame by FingerManager before points are added.
    /// </summary>
    public static Vector2   screenDimensions;

    public int              fingerID            { get; private set; }                   // the id of the finger; id may be MOUSE_ID for mouse input

    public List<Vector2>    history             { get; private set; }                   // the history of the finger positions since the gesture creation
    public Vector2          startingPoint       { get; private  set; }                  // the starting position of the finger the history
    public Vector2          smoothPoint         { get; private set; }                   // the smoothed position of the fingers based on the history
    public Vector2          previousSmoothPoint;                                        // the previous smoothed position of the finger based on the history

    public float            distanceTraveled    { get; private set; }                   // the total distance the finger has traveled
    public float            angleTraveled       { get; private set; }                   // the total angle the finger has traveled
    public float            angleChange         { get; private set; }                   // the total angle change of the finger path in the last added points

    public float            size                { get; private set; }                   // the size of the circle that would include all the points of the history

    public float            startTime           { get; private set; }                   // the time in seconds when this tracking started
    /// <summary>
    /// While tracking is still running, this returns the current time.
    /// </summary>
    public float            endTime             { get { return ended ? timeEnded : Time.time; } }   // the time in seconds when this tracking ended
    public bool             ended               { get; private set; }                   // if the tracking has ended

    private float timeEnded;

    public FingerMetrics( int fingerID )
    {
        this.fingerID           = fingerID;

        history                 = new List<Vector2>();
        startingPoint           = Vector2.zero;
        smoothPoint             = Vector2.zero;
        distanceTraveled        = 0;
        angleTraveled           = 0;
        angleChange             = 0;
        size                    = 0;
        startTime               = Time.time;
        timeEnded               = Time.time;
        ended                   = false;
    }


    public static void Update()
    {
        screenDimensions = new Vector2( Screen.currentResolution.width, Screen.currentResolution.height );
    }

    public void AddPoint( Vector2 point )
    {
        if( ended ) return;

        history.Add( point );
        int historyCount        = history.Count;

        // The first point seeds the start and both smooth points; no distance or angle is computed
        // yet.
        if( historyCount == 1 )
        {
            previousSmoothPoint = point;
            smoothPoint         = point;
            startingPoint       = point;
            return;
        }
        
        previousSmoothPoint     = smoothPoint;
        // Exponential smoothing with 40% new point and 60% previous. For example, a smooth point
        // of (0,0) and a new point of (10,0) give (4,0).
        smoothPoint             = point * 0.4f + smoothPoint * 0.6f;
        Vector2 change          = smoothPoint - previousSmoothPoint;
        
        // Distance uses the smoothed step scaled by screenDimensions, not raw pixel movement.
        distanceTraveled       += change.divide( screenDimensions ).magnitude;

        // Size is the farthest raw point from the start, not a smoothed value.
        size                    = Mathf.Max( size, ( point - startingPoint ).magnitude );

        if( historyCount > 2 )
        {
            Vector2 touchFirst  = smoothPoint - startingPoint;
            Vector2 touchLast   = previousSmoothPoint - startingPoint;

            // Angles are measured only for steps over sqrt(32) ≈ 5.7 units, with both vectors more
            // than sqrt(8) ≈ 2.8 from the start. Shorter vectors give unstable angles.
            if( change.sqrMagnitude > 32 && touchFirst.sqrMagnitude > 8 && touchLast.sqrMagnitude > 8 )
            {
                // If the check above fails, angleChange keeps its previous value.
                angleChange     = touchLast.angle( touchFirst );
                angleTraveled  += Mathf.Abs( angleChange );
            }
        }
    }
    
    public float GetDuration()
    {
        if( ended ) return endTime - startTime;

        return Time.time - startTime;
    }

    /// <summary>
    /// Calling End again moves timeEnded forward.
    /// </summary>
    public void End()
    {
        ended                   = true;
        timeEnded               = Time.time;
    }
}
