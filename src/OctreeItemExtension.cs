/*
 * Extension methods that locate an octree item relative to a center point.
 */
using UnityEngine;

public static class OctreeItemExtension {

    public static bool TouchesAxis(this OctreeItem item, Vector3 origin) {
        if (item.GetSize() == 0)
            return false;

        Vector3 pos = item.GetPosition();

        return (Mathf.Abs(origin.x - pos.x) <= item.GetSize() ||
                Mathf.Abs(origin.y - pos.y) <= item.GetSize() ||
                Mathf.Abs(origin.z - pos.z) <= item.GetSize());
    }

    public static int DetermineOctant(this OctreeItem item, Vector3 origin) {
        Vector3 dif = item.GetPosition() - origin;

        // Bits are x, y, z from high to low: offset (1, -1, 2) gives 4 + 0 + 1 = 5; zero counts as
        // not positive.
        return ((dif.x > 0 ? 1 : 0) << 2)
             + ((dif.y > 0 ? 1 : 0) << 1)
             + ((dif.z > 0 ? 1 : 0) << 0);
    }
}
