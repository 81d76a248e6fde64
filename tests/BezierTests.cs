/*
 * Checks the cubic Bezier helpers: the endpoints at t = 0 and 1, a midpoint worked from the
 * weights, and agreement between direct evaluation and evaluation through precomputed weights for
 * floats, Vector3 and Vector2.
 */
using UnityEngine;
using Xunit;

public class BezierTests
{
    [Fact]
    public void CurveRunsFromFirstToLastPointAndCachedWeightsAgree()
    {
        Assert.Equal(1f, Bezier.Cubic(0f, 1f, 5f, 7f, 3f));
        Assert.Equal(3f, Bezier.Cubic(1f, 1f, 5f, 7f, 3f));
        // Weights 0.125, 0.375, 0.375, 0.125 at t = 0.5.
        Assert.Equal(0.125f + 1.875f + 2.625f + 0.375f, Bezier.Cubic(0.5f, 1f, 5f, 7f, 3f), 5);
        // One cached weight array for t = 0.3 is reused for all three value types.
        float[] cache = Bezier.CacheCubic(0.3f);
        Assert.Equal(Bezier.Cubic(0.3f, 1f, 5f, 7f, 3f), Bezier.Cubic(cache, 1f, 5f, 7f, 3f), 5);
        Vector3 a = new Vector3(0, 0, 1), b = new Vector3(0, 4, 1), c = new Vector3(4, 4, 1), d = new Vector3(4, 0, 1);
        Assert.Equal(Bezier.Cubic(0.3f, a, b, c, d), Bezier.Cubic(cache, a, b, c, d));
        // Converting to Vector2 drops the z of 1.
        Vector2 e = a, f = b, g = c, h = d;
        Assert.Equal(Bezier.Cubic(0.3f, e, f, g, h), Bezier.Cubic(cache, e, f, g, h));
    }
}
