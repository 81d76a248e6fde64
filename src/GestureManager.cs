/*
 * While enabled, it is registered with FingerManager and asks for finger metrics. Each press is
 * added to fingersDown: the first finger starts the single-finger detectors with itself alone, and
 * the second starts the pinch with both fingers. Moves and releases go only to detectors whose
 * running result holds that finger. After every start or update, Check clears a result that has
 * ended and raises it unless it was canceled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Joins FingerManager to the touch detectors: a first finger drives the one-finger detectors, a
/// second one the PinchDetector with both. Each result that finishes is raised through onGesture.
/// </summary>
public class GestureManager : MonoBehaviour, IFingerChangeListener
{
    /// <summary>
    /// Also the count of single-finger detectors, since the press loop in OnFingerPressed starts
    /// indexes 0 to PINCH - 1.
    /// </summary>
    private const int                   PINCH               = 6;                        // index of the two-finger detector

    public GestureSettings              settings            = new GestureSettings();
    public GestureEvent                 onGesture           = new GestureEvent();

    /// <summary>
    /// PinchDetector must stay at index PINCH, and results must keep one slot per detector.
    /// </summary>
    private ITouchDetector[]            detectors           = { new TouchDetector(), new TapDetector(), new HoldDetector(), new DragDetector(),
                                                                new SwipeDetector(), new ShakeDetector(), new PinchDetector() };
    /// <summary>
    /// The running result of each detector; null once it has ended.
    /// </summary>
    private GestureResult[]             results             = new GestureResult[7];
    private List<FingerMetrics>         fingersDown         = new List<FingerMetrics>();

    private void OnEnable()
    {
        FingerManager.Get();
        // Without metrics the listener gets null fingers, and the list and Contains checks here
        // could not tell fingers apart.
        FingerManager.SetMetricsRequired();
        FingerManager.AddFingerChangeListener( this );
    }

    private void OnDisable()
    {
        FingerManager.RemoveFingerChangeListener( this );
    }

    public void OnFingerPressed( FingerMetrics finger, Vector2 position )
    {
        fingersDown.Add( finger );

        // A third or later finger starts nothing. The pinch gets a copy of the list, so later
        // presses and releases don't change its fingers.
        if     ( fingersDown.Count == 1 )   for( int i = 0; i < PINCH; i++ ) Begin( i, new List<FingerMetrics> { finger } );
        else if( fingersDown.Count == 2 )   Begin( PINCH, new List<FingerMetrics>( fingersDown ) );
    }

    public void OnFingerMoved( FingerMetrics finger, Vector2 position )
    {
        Drive( finger, false );
    }

    public void OnFingerReleased( FingerMetrics finger, Vector2 position )
    {
        Drive( finger, true );
        // E.g. press A, press B (pinch starts), release A, press C: the count is 2 again, so a new
        // pinch starts with B and C.
        fingersDown.Remove( finger );
    }

    public void OnFingersUpdated()
    {
    }

    private void Begin( int i, List<FingerMetrics> metrics )
    {
        detectors[i].SetSettings( settings );
        // A result still running at this index is replaced and gets no further calls.
        results[i]                      = detectors[i].Setup( metrics );
        detectors[i].OnTouchStart();
        Check( i );
    }

    /// <summary>
    /// Moves or releases reach only the detectors whose result follows that finger.
    /// </summary>
    private void Drive( FingerMetrics finger, bool released )
    {
        for( int i = 0; i < detectors.Length; i++ )
        {
            if( results[i] == null || !results[i].metrics.Contains( finger ) ) continue;

            if( released )  detectors[i].OnTouchEnd();
            else            detectors[i].OnTouchChange();
            Check( i );
        }
    }

    private void Check( int i )
    {
        GestureResult result            = results[i];
        if( !result.HasEnded() ) return;

        // Cleared before the cancel test, so a canceled result also stops receiving moves and
        // releases.
        results[i]                      = null;
        if( result.IsCanceled() ) return;

        Debug.Log( "Gesture " + result.type + " at " + result.GetLastPosition( 0 ) + ": vector1 " + result.vector1 + ", vector2 " + result.vector2
                 + ", magnitude " + result.magnitude.ToString( "0.##" ) + ", scaling " + result.scaling.ToString( "0.##" )
                 + ", rotation " + result.rotation.ToString( "0.##" ) + ", duration " + result.GetDuration().ToString( "0.##" ) + "s" );
        onGesture.Invoke( result );
    }
}
