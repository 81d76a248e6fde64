using UnityEngine;

/// <summary>
/// Registered with FingerManager. The finger is null unless metrics were required.
/// </summary>
public interface IFingerChangeListener
{
    void OnFingerPressed( FingerMetrics finger, Vector2 position );
    void OnFingerMoved( FingerMetrics finger, Vector2 position );
    void OnFingerReleased( FingerMetrics finger, Vector2 position );
    void OnFingersUpdated();
}
