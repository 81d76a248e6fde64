/*
 * Turns the transform each frame by the Euler angles rotation*speed*deltaTime, multiplied on the
 * right so it applies in local space on top of the current rotation.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    public float speed = 10;
    public Vector3 rotation = new Vector3(1f, 1f, 1f);

    private void Update() {
        transform.rotation = transform.rotation * Quaternion.Euler(rotation * speed * Time.deltaTime);
    }
}
