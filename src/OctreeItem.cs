/*
 * Lets any type report a size and a Vector3 position.
 */
using UnityEngine;

public interface OctreeItem {
    float GetSize();
    Vector3 GetPosition();
}
