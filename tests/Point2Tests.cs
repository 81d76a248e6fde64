/*
 * Checks Point2's Manhattan length, its one-step moves, its operators, and equality and hashing.
 */
using System.Collections.Generic;
using Xunit;

public class Point2Tests
{
    [Fact]
    public void MovesStepOnceAndEqualPointsShareAHash()
    {
        Point2 p = new Point2(3, -4);
        // |3| + |-4| = 7.
        Assert.Equal(7, p.Manhattan);
        // MoveOneX changes p itself and returns it: a negative argument steps x down by exactly
        // one, so 3 becomes 2.
        Point2 moved = p.MoveOneX(-5);
        Assert.True(moved == p && p == new Point2(2, -4));
        // An argument of 0 steps y up by one, from -4 to -3.
        p.MoveOneY(0);
        Assert.Equal(new Point2(2, -3), p);
        // (2, -3) + (1, 2) - (4, 2) = (-1, -3).
        Assert.Equal(new Point2(-1, -3), p + new Point2(1, 2) - new Point2(2, 1) * 2);
        Assert.True(new Point2(1, 2) != new Point2(2, 1));
        Assert.False(new Point2(1, 2).Equals("<1, 2>"));
        Assert.NotEqual(new Point2(1, 2).GetHashCode(), new Point2(2, 1).GetHashCode());
        HashSet<Point2> set = new HashSet<Point2> { new Point2(1, 2) };
        Assert.Contains(new Point2(1, 2), set);
    }
}
