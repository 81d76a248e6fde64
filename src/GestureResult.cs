using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outcome of one detector for the fingers it follows. The state goes from new to active and
/// ends finished or canceled; the vectors and numbers mean what the detector of that type puts in.
/// </summary>
public class GestureResult
{
    private enum State { NEW, ACTIVE, FINISHED, CANCELED }

    public GestureType          type;
    public List<FingerMetrics>  metrics;

    public Vector2              vector1;
    public Vector2              vector2;
    public float                magnitude;
    public float                scaling;
    public float                rotation;

    private State               state               = State.NEW;

    public GestureResult( GestureType type, List<FingerMetrics> metrics )
    {
        this.type               = type;
        this.metrics            = metrics;
    }

    public bool IsActive()      { return state == State.ACTIVE; }
    public bool IsCanceled()    { return state == State.CANCELED; }
    public bool HasEnded()      { return state == State.FINISHED || state == State.CANCELED; }

    public void SetActive()     { state = State.ACTIVE; }
    public void SetFinished()   { state = State.FINISHED; }
    public void SetCanceled()   { state = State.CANCELED; }

    /// <summary>
    /// Summed over all fingers, so two fingers moving 0.1 each give 0.2.
    /// </summary>
    public float GetDistanceTraveled()
    {
        float distance          = 0;
        foreach( FingerMetrics finger in metrics ) distance += finger.distanceTraveled;
        return distance;
    }

    /// <summary>
    /// The longest duration of any of the fingers.
    /// </summary>
    public float GetDuration()
    {
        float duration          = 0;
        foreach( FingerMetrics finger in metrics ) duration = Mathf.Max( duration, finger.GetDuration() );
        return duration;
    }

    public Vector2 GetFirstPosition( int finger )
    {
        return metrics[finger].history[0];
    }

    public Vector2 GetLastPosition( int finger )
    {
        return metrics[finger].history.last();
    }
}
