using UnityEngine;

public static class VectorExtension {
    public static float sqrDistance(this Vector3 a, Vector3 b) {
        return (a - b).sqrMagnitude;
    }

    public static float sqrDistance(this Vector2 a, Vector2 b) {
        return (a - b).sqrMagnitude;
    }

    public static Vector2 sety(this Vector2 v, float y) {
        return new Vector2(v.x, y);
    }

    public static Vector3 setz(this Vector3 v, float z) {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// Per component, e.g. (10, 6) divided by (5, 3) is (2, 2).
    /// </summary>
    public static Vector2 divide(this Vector2 a, Vector2 b) {
        return new Vector2(a.x / b.x, a.y / b.y);
    }

    /// <summary>
    /// Signed angle in degrees from one direction to the other, counterclockwise positive:
    /// right to up is 90, up to right is -90.
    /// </summary>
    public static float angle(this Vector2 from, Vector2 to) {
        return Mathf.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * Mathf.Rad2Deg;
    }

    public static Vector3 castxy(this Vector2 v) {
        return new Vector3(v.x, v.y, 0);
    }

    public static Vector2 castxy(this Vector3 v) {
        return new Vector2(v.x, v.y);
    }

    public static Vector3 cross(this Vector3 a, Vector3 b) {
        return Vector3.Cross(a, b);
    }

    public static float dot(this Vector3 a, Vector3 b) {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    /// <summary>
    /// Per component product.
    /// </summary>
    public static Vector3 times(this Vector3 a, Vector3 b) {
        return Vector3.Scale(a, b);
    }

    /// <summary>
    /// Turned a quarter left around z; z is kept.
    /// </summary>
    public static Vector3 perpLz(this Vector3 v) {
        return new Vector3(-v.y, v.x, v.z);
    }

    /// <summary>
    /// Turned a quarter right: (y, -x).
    /// </summary>
    public static Vector2 perpR(this Vector2 v) {
        return new Vector2(v.y, -v.x);
    }

    public static Vector2 center(this Vector2 a, Vector2 b) {
        return new Vector2((a.x + b.x) * 0.5f, (a.y + b.y) * 0.5f);
    }
}
