/*
 * Estimates where objectToPosition should be, relative to this constraint and the current
 * positions of other constraints. UpdateConstrainDistances takes a snapshot for every ordered pair
 * of other constraints. Each snapshot is a Triangle: the object's offset and forward direction as
 * coefficients on the two edge vectors from this constraint, the edge lengths, and the side of the
 * plane the expected forward lies on. CalculateEstimatedPositioning rebuilds these with current
 * positions for each usable pair of active constraints and adds them into sums with a count.
 * HasBasis tells whether at least one such pair exists. Both later methods index triangles by
 * position in the constraints list, so they need the same list that was used for the snapshot.
 */
using System.Collections.Generic;
using UnityEngine;

public class PositionerConstraint : MonoBehaviour
{
    [System.Serializable]
    public class Triangle
    {
        /// <summary>
        /// Set to true whenever a Triangle is made; unusable pairs are stored as null rather than
        /// as invalid Triangles.
        /// </summary>
        public bool valid;
        public bool invertForward;
        public float lengthV2;
        public float lengthV3;
        public float centerV2;
        public float centerV3;
        public float upV2;
        public float upV3;
    }
    [System.Serializable]
    public class TriangleListWrapper
    {
        public List<Triangle> list = new List<Triangle>();
        public void Add(Triangle toAdd)
        {
            list.Add(toAdd);
        }
        public Triangle this[int i]
        {
            get
            {
                return list[i];
            }
        }
    }
    [SerializeField]
    public List<TriangleListWrapper> triangles = new List<TriangleListWrapper>();
    public Transform objectToPosition;
    public Vector3 expectedForwardDirection = Vector3.down;

    /// <summary>
    /// Must be called after changes regarding Constraints are made.
    /// </summary>
    public void UpdateConstrainDistances(Transform objectToPosition, List<PositionerConstraint> constraints)
    {
        this.objectToPosition = objectToPosition;
        // Overwrites the default with the object's local down axis in world space at snapshot
        // time.
        this.expectedForwardDirection = objectToPosition.TransformDirection(V3.down).normalized;
        triangles.Clear();
        foreach (var constraintA in constraints)
        {
            TriangleListWrapper wrap = new TriangleListWrapper();
            triangles.Add(wrap);
            foreach (var constraintB in constraints)
            {
                // Pairs that involve this constraint or repeat one constraint still get a null
                // entry, so the row and column indices stay aligned with the constraints list.
                if(constraintA == this || constraintB == this || constraintB == constraintA)
                {
                    wrap.Add(null);
                    continue;
                }
                wrap.Add(MakeTriangle(constraintA, constraintB));
            }
        }
    }
    private Triangle MakeTriangle(PositionerConstraint c1, PositionerConstraint c2)
    {
        Vector3 a = objectToPosition.transform.position - transform.position;
        Vector3 b = c1.transform.position - transform.position;
        Vector3 c = c2.transform.position - transform.position;
        // The normal of the plane spanned by the two edge vectors from this constraint.
        Vector3 n = b.cross(c).normalized;
        var lengthB = b.magnitude;
        var lengthC = c.magnitude;
        // Collinear or coincident constraints give no usable plane, so the pair is stored as null.
        if (n.sqrMagnitude.abs() <= 0.001f || lengthB <= 0 || lengthC <= 0)
        {
            return null;
        }

        Vector3 forward = objectToPosition.TransformDirection(V3.forward);
        // centerV2 and centerV3 solve a ≈ centerV2·b + centerV3·c inside the plane. Crossing with
        // c removes the c term, and the same with b. For b=(1,0,0), c=(0,1,0) and a=(2,3,5), they
        // give 2 and 3, and the out-of-plane 5 is dropped. upV2 and upV3 do the same for the
        // object's forward direction.
        Triangle result = new Triangle()
        {
            valid = true,
            centerV2 = n.dot(c.cross(a)) / n.dot(c.cross(b)),
            centerV3 = n.dot(b.cross(a)) / n.dot(b.cross(c)),
            upV2 = n.dot(c.cross(forward)) / n.dot(c.cross(b)),
            upV3 = n.dot(b.cross(forward)) / n.dot(b.cross(c)),
            lengthV2 = lengthB,
            lengthV3 = lengthC,
            invertForward = n.dot(expectedForwardDirection) < 0
        };
        return result;
    }

    public bool HasBasis(List<PositionerConstraint> constraints, List<int> activeConstraints)
    {
        foreach (var activeID in activeConstraints)
        {
            if (constraints[activeID] == this)
            {
                continue;
            }
            foreach (var activeID2 in activeConstraints)
            {
                // Applies the same test as CalculateEstimatedPositioning, so true means that
                // method will add at least one pair.
                if (triangles[activeID] != null && triangles[activeID][activeID2] != null && triangles[activeID][activeID2].valid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public PositioningEstimators CalculateEstimatedPositioning(List<PositionerConstraint> constraints, List<int> activeConstraints)
    {
        PositioningEstimators result = ObjectPool<PositioningEstimators>.Get();
        // The instance comes from ObjectPool and may hold sums from earlier use, so it is cleared
        // before accumulating.
        result.Clear();

        foreach (var activeID in activeConstraints)
        {
            // This constraint's own row holds only nulls, so it is skipped.
            if (constraints[activeID] == this)
            {
                continue;
            }
            foreach (var activeID2 in activeConstraints)
            {
                if (triangles[activeID] != null && triangles[activeID][activeID2] != null && triangles[activeID][activeID2].valid)
                {
                    var triangle = triangles[activeID][activeID2];
                    Vector3 b = constraints[activeID].transform.position - transform.position;
                    Vector3 c = constraints[activeID2].transform.position - transform.position;
                    Vector3 n = b.cross(c).normalized;
                    // The center is rebuilt from the current edge vectors with the snapshot
                    // coefficients and turned back into a world position by adding this
                    // constraint's position.
                    result.center += (b * triangle.centerV2) + (c * triangle.centerV3) + transform.position;
                    result.up += (b * triangle.upV2) + (c * triangle.upV3);
                    // The current plane normal, flipped where the snapshot found the expected
                    // forward on the other side, so every pair adds with a consistent sign.
                    result.forward += (triangle.invertForward ? -1 : 1) * n;
                    // Mean of the two edge-length ratios: edges measured as 2 and 4 that are now 3
                    // and 6 give (1.5 + 1.5) / 2 = 1.5.
                    result.scaling += (b.magnitude / triangle.lengthV2 + c.magnitude / triangle.lengthV3) * 0.5f;
                    // The totals are sums over count pairs and are returned without averaging.
                    result.count++;
                }
            }
        }
        return result;
    }
}
