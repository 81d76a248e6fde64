using UnityEngine;

/// <summary>
/// Short names for the Vector3 constants.
/// </summary>
public static class V3 {
    public static Vector3 up { get { return Vector3.up; } }
    public static Vector3 down { get { return Vector3.down; } }
    public static Vector3 forward { get { return Vector3.forward; } }
    public static Vector3 one { get { return Vector3.one; } }
}
