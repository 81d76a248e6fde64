using UnityEngine;

/// <summary>
/// Keeps the hierarchy tidy: loose objects spawned at runtime are parented under one "Dump" object.
/// </summary>
public static class Dump {
    private static GameObject root;

    /// <summary>
    /// Takes a GameObject or a Component; the world position stays.
    /// </summary>
    public static void me(object obj) {
        if (root == null) {
            root = new GameObject("Dump");
        }
        Transform transform = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
        transform.SetParent(root.transform, true);
    }
}
