using UnityEngine;

/// <summary>
/// Marks an instance made by Pool and remembers the original it was made from, so the pool only
/// hands it out again for that same original.
/// </summary>
public class PoolableObject : MonoBehaviour {
    public GameObject original;
}
