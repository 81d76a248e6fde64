/// <summary>
/// Random floats from one shared generator.
/// </summary>
public static class Randomg {
    private static System.Random random = new System.Random();

    public static float Range01() {
        return (float)random.NextDouble();
    }

    /// <summary>
    /// From min up to, but not including, max.
    /// </summary>
    public static float Range(float min, float max) {
        return min + (max - min) * Range01();
    }
}
