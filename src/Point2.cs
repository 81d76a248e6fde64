/*
 * Serializable integer 2D point with component-wise arithmetic, value equality whose hash agrees
 * with ==, and in-place single steps along x or y.
 */
using UnityEngine;

[System.Serializable]
public struct Point2 {
    public int x;
    public int y;

    public Point2(int px, int py) {
        x = px;
        y = py;
    }

    /// <summary>
    /// Sum of absolute coordinates: (-3, 4) gives 7.
    /// </summary>
    public int Manhattan {
        get {
            return Mathf.Abs(x)+Mathf.Abs(y);
        }
    }

    public Point2 MoveOneX(int direction) {
        // Mathf.Sign returns 1 for zero, so direction 0 moves +1; the point changes in place and a
        // copy is returned.
        x += (int)Mathf.Sign(direction);
        return this;
    }

    public Point2 MoveOneY(int direction) {
        y += (int)Mathf.Sign(direction);
        return this;
    }

    public override string ToString() {
        return "<"+x+", "+y+">";
    }

    public static bool operator ==(Point2 a, Point2 b) {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Point2 a, Point2 b) {
        return a.x != b.x || a.y != b.y;
    }

    public static Point2 operator -(Point2 a, Point2 b) {
        return new Point2(a.x - b.x, a.y - b.y);
    }

    public static Point2 operator +(Point2 a, Point2 b) {
        return new Point2(a.x + b.x, a.y + b.y);
    }

    public static Point2 operator *(Point2 a, int b) {
        return new Point2(a.x * b, a.y * b);
    }

    public override bool Equals (object obj)
    {
        if (obj is Point2) {
            return this == (Point2) obj;
        }
        return false;
    }

    public override int GetHashCode ()
    {
        // For (1, 2): 17 * 23 + 1 = 392, then 392 * 23 + 2 = 9018.
        int hash = 17;
        hash = hash * 23 + x.GetHashCode();
        hash = hash * 23 + y.GetHashCode();
        return hash;
    }
}
