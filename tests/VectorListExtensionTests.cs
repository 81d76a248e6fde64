/*
 * Checks the path helpers on List of Vector2 and Vector3. merge drops points close to the kept
 * ones while keeping both ends, offset moves the path sideways, and extend lengthens both ends in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class VectorListExtensionTests
{
    [Fact]
    public void MergeOffsetAndExtendReshapeAPath()
    {
        List<Vector3> path3 = new List<Vector3> { new Vector3(0, 0, 1), new Vector3(0.5f, 0, 1), new Vector3(3, 0, 1), new Vector3(3.5f, 0, 1) };
        // 0.5 is within 1 of the start and 3 is within 1 of the end at 3.5, so only the two ends
        // remain.
        Assert.Equal(new List<Vector3> { new Vector3(0, 0, 1), new Vector3(3.5f, 0, 1) }, path3.merge(1f));
        List<Vector2> path = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0), new Vector2(3, 0), new Vector2(5, 0) };
        // The point at 1 is exactly 1 from the start and is merged, so a distance equal to the
        // limit counts as close.
        Assert.Equal(new List<Vector2> { new Vector2(0, 0), new Vector2(3, 0), new Vector2(5, 0) }, path.merge(1f));

        List<Vector2> corner = new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
        // Each point moves 1 to the right of the direction of travel. At the corner the two unit
        // normals (0,-1) and (1,0) are averaged to (0.5,-0.5), giving (1.5,-0.5).
        Assert.Equal(new List<Vector2> { new Vector2(0, -1), new Vector2(1.5f, -0.5f), new Vector2(2, 1) }, corner.offset(1f));
        // extend changes the list itself: the first point moves 2 back along the first segment and
        // the last point moves 2 on along the last segment.
        corner.extend(2f);
        Assert.Equal(new List<Vector2> { new Vector2(-2, 0), new Vector2(1, 0), new Vector2(1, 3) }, corner);
    }

    [Fact]
    public void MergeOfPointsAllCloseKeepsStartAndEnd()
    {
        List<Vector2> path = new List<Vector2> { new Vector2(0, 0), new Vector2(0.1f, 0), new Vector2(0.2f, 0) };
        // When every point is within the distance of the start, merge still keeps the start and
        // the end.
        Assert.Equal(new List<Vector2> { new Vector2(0, 0), new Vector2(0.2f, 0) }, path.merge(1f));
        List<Vector3> path3 = new List<Vector3> { new Vector3(0, 0, 1), new Vector3(0.1f, 0, 1), new Vector3(0.2f, 0, 1) };
        Assert.Equal(new List<Vector3> { new Vector3(0, 0, 1), new Vector3(0.2f, 0, 1) }, path3.merge(1f));
    }
}
