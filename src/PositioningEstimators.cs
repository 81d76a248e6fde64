using UnityEngine;

/// <summary>
/// Sums of pose estimates and how many were added; divide by count for the averages.
/// </summary>
public class PositioningEstimators
{
    public Vector3 center;
    public Vector3 up;
    public Vector3 forward;
    public float scaling;
    public int count;

    public void Clear()
    {
        center = Vector3.zero;
        up = Vector3.zero;
        forward = Vector3.zero;
        scaling = 0;
        count = 0;
    }
}
