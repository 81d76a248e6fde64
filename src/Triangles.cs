/*
 * Keeps a set of distinct triangles over vertices of type T, drawing Triangle objects from
 * ObjectPool. Lookups and removals build a temporary probe triangle, query the set, then clear the
 * probe and return it to the pool. Clear returns every stored triangle to the pool. Triangulate
 * flattens the set into a vertex list.
 */
using System.Collections.Generic;
using System;

public partial class Triangles<T> {
    HashSet<Triangle> triangles = new HashSet<Triangle>();
    Triangle tester;
    bool existsResult;

    public Triangles() {
    }

    /// <summary>
    /// Clears the vertices before pooling because ObjectPool.Put stores items as given.
    /// </summary>
    void PoolTriangle(Triangle t) {
        t.Clear();
        ObjectPool<Triangle>.Put(t);
    }

    public void Add(T v1, T v2, T v3) {
        triangles.Add(ObjectPool<Triangle>.Get().
            Define(v1, v2, v3));
    }

    public bool AddUnique(T v1, T v2, T v3) {
        Triangle t = ObjectPool<Triangle>.Get().
            Define(v1, v2, v3);

        if (!triangles.Contains(t)) {
            triangles.Add(t);
            return true;
        }

        return false;
    }

    public bool Remove(T v1, T v2, T v3) {
        Triangle t = ObjectPool<Triangle>.Get().
            Define(v1, v2, v3);

        bool r = triangles.Remove(t);
        PoolTriangle(t);
        return r;
    }

    // creates triangles with the first vertex defined being the "top" of the triangle
    public void Triangulate(List<T> triangles, Func<T, T, T, bool> isCounterClockwise) {
        foreach (Triangle t in this.triangles) {
            if (isCounterClockwise(t.v1, t.v2, t.v3)) {
                triangles.Add(t.v1);
                triangles.Add(t.v2);
                triangles.Add(t.v3);
            } else {
                // Swapping the first two vertices reverses the winding, so when the callback is
                // right every emitted triangle is counter-clockwise.
                triangles.Add(t.v2);
                triangles.Add(t.v1);
                triangles.Add(t.v3);
            }
        }
    }

    public bool Exists(T v1, T v2, T v3) {
        tester = ObjectPool<Triangle>.Get().Define(v1, v2, v3);
        existsResult = triangles.Contains(tester);
        PoolTriangle(tester);
        return existsResult;
    }

    public void Clear() {
        foreach (Triangle t in triangles) {
            PoolTriangle(t);
        }
        // The set is emptied after pooling so it keeps no cleared triangles.
        triangles.Clear();
    }
}
