/*
 * Evaluates a cubic Bezier curve at parameter t for floats, 2D points and 3D points. It can
 * compute the weights directly or take them from a precomputed array of the four Bernstein
 * weights. CacheCubic computes those weights once, so the cache overloads can reuse them for many
 * curves at the same t.
 */
using UnityEngine;

public class Bezier {
    const int A = 0;
    const int B = 1;
    const int C = 2;
    const int D = 3;

    public static float Cubic(float t, float v1, float v2, float v3, float v4) {
        // The Bernstein weights are u^3, 3tu^2, 3t^2u and t^3, and they sum to 1, so t=0 returns
        // v1 and t=1 returns v4. For t=0.5 they are 0.125, 0.375, 0.375 and 0.125, giving the
        // average weighted toward the two inner points.
        float u = 1-t;
        float b1 = Mathf.Pow(u,3);
        float b2 = 3*t*Mathf.Pow(u,2);
        float b3 = 3*Mathf.Pow(t,2)*u;
        float b4 = Mathf.Pow(t,3);

        return b1*v1 + b2*v2 + b3*v3 + b4*v4;
    }
    public static Vector2 Cubic(float t, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4) {
        float u = 1-t;
        float b1 = Mathf.Pow(u,3);
        float b2 = 3*t*Mathf.Pow(u,2);
        float b3 = 3*Mathf.Pow(t,2)*u;
        float b4 = Mathf.Pow(t,3);

        return b1*v1 + b2*v2 + b3*v3 + b4*v4;
    }
    public static Vector3 Cubic(float t, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
        float u = 1-t;
        float b1 = Mathf.Pow(u,3);
        float b2 = 3*t*Mathf.Pow(u,2);
        float b3 = 3*Mathf.Pow(t,2)*u;
        float b4 = Mathf.Pow(t,3);

        return b1*v1 + b2*v2 + b3*v3 + b4*v4;
    }

    //Cache versions
    public static float Cubic(float[] cache, float v1, float v2, float v3, float v4) {
        // The cache must hold at least four entries in A, B, C, D order, as CacheCubic produces
        // them. The t it was built for is fixed in those values.
        return cache[A]*v1 + cache[B]*v2 + cache[C]*v3 + cache[D]*v4;
    }
    public static Vector2 Cubic(float[] cache, Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4) {
        return cache[A]*v1 + cache[B]*v2 + cache[C]*v3 + cache[D]*v4;
    }
    public static Vector3 Cubic(float[] cache, Vector3 v1, Vector3 v2, Vector3 v3, Vector3 v4) {
        return cache[A]*v1 + cache[B]*v2 + cache[C]*v3 + cache[D]*v4;
    }
    public static float[] CacheCubic(float t) {
        float u = 1-t;
        float[] arr = new float[4];

        arr[A] = Mathf.Pow(u,3);
        arr[B] = 3*t*Mathf.Pow(u,2);
        arr[C] = 3*Mathf.Pow(t,2)*u;
        arr[D] = Mathf.Pow(t,3);

        return arr;
    }
}
