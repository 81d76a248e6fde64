/*
 * Counts down its particle system's duration, set by Initialize, and returns the object to Pool
 * once that time runs out.
 */
using UnityEngine;

[RequireComponent(typeof(PoolableObject))]
public class ConfettiScript : MonoBehaviour {

    float todo;

    public void Initialize() {
        todo = GetComponent<ParticleSystem>().duration;
    }

    void Update() {
        todo -= Time.deltaTime;
        if (todo <= 0) {
            Pool.put(gameObject);
        }
    }
}
