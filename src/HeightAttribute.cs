/*
 * Stores one height value for an inspector drawer to read.
 */
using UnityEngine;

public class HeightAttribute: PropertyAttribute
{
    public float height;

    public HeightAttribute(float height)
    {
        this.height = height;
    }
}
