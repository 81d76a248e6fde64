using UnityEngine;

public static class ColorExtension {
    /// <summary>
    /// The same colour with another alpha.
    /// </summary>
    public static Color seta(this Color c, float alpha) {
        return new Color(c.r, c.g, c.b, alpha);
    }
}
