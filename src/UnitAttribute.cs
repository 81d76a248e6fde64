/*
 * Stores a unit string for an inspector drawer to show.
 */
using UnityEngine;

public class UnitAttribute: PropertyAttribute
{
    public string unit;

    public UnitAttribute(string unit)
    {
        this.unit = unit;
    }
}
