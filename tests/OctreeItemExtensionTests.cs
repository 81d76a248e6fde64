/*
 * Checks the OctreeItem extensions on a plain item: which octant of an origin a position falls in,
 * and whether an item touches the origin's axis planes.
 */
using UnityEngine;
using Xunit;

public class OctreeItemExtensionTests
{
    class Item : OctreeItem
    {
        public Vector3 at;
        public float size = 1;
        public float GetSize() => size;
        public Vector3 GetPosition() => at;
    }

    [Fact]
    public void OctantBitsAndTouchingOnOneAxis()
    {
        Vector3 origin = new Vector3(1, 1, 1);
        // An octant is a bit sum: x above the origin gives 4, y above gives 2 and z above gives 1.
        // A coordinate equal to the origin's counts as not above, so (2, 1, -1) gives 4 and (2, 2,
        // 2) gives 7.
        Assert.Equal(4, new Item { at = new Vector3(2, 1, -1) }.DetermineOctant(origin));
        Assert.Equal(2, new Item { at = new Vector3(0, 3, 0) }.DetermineOctant(origin));
        Assert.Equal(1, new Item { at = new Vector3(1, 0, 2) }.DetermineOctant(origin));
        Assert.Equal(7, new Item { at = new Vector3(2, 2, 2) }.DetermineOctant(origin));

        // These cases pin the rule: size 1 reaches z = 2 but not z = 2.5, and an item of size 0 at
        // the origin does not count as touching.
        Assert.True(new Item { at = new Vector3(9, 9, 2) }.TouchesAxis(origin));
        Assert.False(new Item { at = new Vector3(9, 9, 2.5f) }.TouchesAxis(origin));
        Assert.False(new Item { at = origin, size = 0 }.TouchesAxis(origin));
    }
}
