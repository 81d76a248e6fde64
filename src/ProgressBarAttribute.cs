/*
 * Holds the min and max range values for an inspector drawer to read.
 */
using UnityEngine;

public class ProgressBarAttribute: PropertyAttribute
{
    public float min;
    public float max;

    public ProgressBarAttribute(float min, float max)
    {
        this.min            = min;
        this.max            = max;
    }
}
