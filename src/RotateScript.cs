/*
 * Spins the transform about axis at speed degrees per second. It sets an absolute rotation from
 * the accumulated time, which replaces whatever rotation the transform had each frame.
 */
using UnityEngine;

public class RotateScript : MonoBehaviour {

    [ReadOnly]
    public float time;
    public Vector3 axis = Vector3.forward;

    [Unit("degrees/s")]
    public float speed = 120; //default

	// Use this for initialization
	void Start () {}

	void Update () {
        time += Time.deltaTime;
        transform.rotation = Quaternion.AngleAxis(time * speed, axis);
	}
}
