/*
 * Checks the Triangles collection: three vertices count as one triangle in any order, and
 * Triangulate writes each triangle out counter-clockwise.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrianglesTests
{
    [Fact]
    public void SameVerticesInAnyOrderAreOneTriangle()
    {
        Triangles<string> t = new Triangles<string>();
        t.Add("a", "b", "c");
        // A rotation of the same three vertices is found.
        Assert.True(t.Exists("c", "a", "b"));
        Assert.False(t.AddUnique("b", "c", "a"));
        Assert.True(t.AddUnique("b", "c", "d"));
        // The vertices given in reverse order still match and remove the triangle; removing it
        // again then returns false.
        Assert.True(t.Remove("c", "b", "a"));
        Assert.False(t.Exists("a", "b", "c"));
        Assert.False(t.Remove("a", "c", "b"));
        // Removing a, b, c leaves the b, c, d triangle that AddUnique added.
        Assert.True(t.Exists("d", "c", "b"));
    }

    [Fact]
    public void TriangulateGivesEveryTriangleCounterClockwise()
    {
        Vector2[] at = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        // The z of (b - a) × (c - a) is positive only for a counter-clockwise triangle.
        System.Func<int, int, int, bool> ccw = (a, b, c) => {
            Vector2 u = at[b] - at[a], v = at[c] - at[a];
            return u.x * v.y - u.y * v.x > 0;
        };
        Triangles<int> t = new Triangles<int>();
        t.Add(0, 1, 2);
        // Both triangles are already counter-clockwise here: (0,1,2) and (3,2,1) each give a cross
        // product of 1.
        t.Add(3, 2, 1);
        List<int> list = new List<int>();
        // Triangulate appends three indices per triangle, so two triangles give 6 entries.
        t.Triangulate(list, ccw);
        Assert.Equal(6, list.Count);
        for (int i = 0; i < 6; i += 3)
            Assert.True(ccw(list[i], list[i + 1], list[i + 2]));
        list.Sort();
        // Vertices 1 and 2 are shared, so each appears twice.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, list);
    }
}
