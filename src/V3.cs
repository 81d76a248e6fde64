using UnityEngine;

/// <summary>
/// Short names for the Vector3 constants.
/// </summary>
public static class V3 {
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
}
