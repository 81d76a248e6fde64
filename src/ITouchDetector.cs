using System.Collections.Generic;

/// <summary>
/// One gesture detector: Setup starts a new result for the given fingers, then the touch calls
/// drive that result's state.
/// </summary>
public interface ITouchDetector
{
    void            SetSettings( GestureSettings settings );
    GestureResult   Setup( List<FingerMetrics> metrics );
    bool            Invariant();
    void            OnTouchStart();
    void            OnTouchChange();
    void            OnTouchEnd();
}
