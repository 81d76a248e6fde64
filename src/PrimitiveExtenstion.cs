using UnityEngine;

public static class PrimitiveExtenstion {
    public static int min(this int a, int b) {
        return a < b ? a : b;
    }

    /// <summary>
    /// Clamps to 0..1.
    /// </summary>
    public static float clamp(this float f) {
        return Mathf.Clamp01(f);
    }

    public static float abs(this float f) {
        return Mathf.Abs(f);
    }

    /// <summary>
    /// Equal within a small tolerance that grows with the size of the numbers.
    /// </summary>
    public static bool isApproximately(this float a, float b) {
        return Mathf.Abs(a - b) <= 1e-6f * Mathf.Max(1f, Mathf.Max(Mathf.Abs(a), Mathf.Abs(b)));
    }
}
