/*
 * Holds lower and upper limits for an inspector field, plus an exponent that defaults to 1.
 */
using UnityEngine;

public class MinMaxAttribute: PropertyAttribute
{
    public float minLimit;
    public float maxLimit;
    public float exponent;

    public MinMaxAttribute(float minLimit, float maxLimit, float exponent = 1f)
    {
        this.minLimit           = minLimit;
        this.maxLimit           = maxLimit;
        this.exponent           = exponent;
    }
}
