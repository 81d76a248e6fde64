using UnityEngine;

/// <summary>
/// Short names for the Vector2 constants.
/// </summary>
public static class V2 {
    public static Vector2 up { get { return new Vector2(0, 1); } }
    public static Vector2 down { get { return new Vector2(0, -1); } }
}
