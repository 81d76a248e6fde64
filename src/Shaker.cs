/*
 * Shakes a transform's local position away from where it stood at Start, along a direction and its
 * perpendicular. Each movement is shaped by an animation curve over duration seconds. ShakeAll and
 * ShakeAllRandom, and the Send wrappers that call them, reach every registered instance whose
 * GameObject is active in the hierarchy. A new shake resets time to zero, replacing any shake in
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shaker : MonoBehaviour {

    /// <summary>
    /// Filled in Start and emptied in OnDestroy. The static ShakeAll methods reach every registered
    /// instance.
    /// </summary>
    static List<Shaker> shakers = new List<Shaker>();

    [Header("Settings")]
    public AnimationCurve directionalShakeCurve;
    public AnimationCurve perpendicularShakeCurve;
    public float duration = 1f;
    public float baseStrength = 1f;
    public float perpendicularStrength = 1f;

    [ReadOnly]
    [Header("State")]
    public float cameraModifier = 1f;
    [ReadOnly]
    public float strength = 1f;

    [ReadOnly]
    public float time;
    [ReadOnly]
    Vector3 shakeDirection;
    [ReadOnly]
    Vector3 basePosition;

    public bool vibrateHandheld;

    public static void ShakeAllRandom(float strength) {
        foreach(Shaker s in shakers)
            s.ShakeRandom(strength);
    }
    public static void ShakeAll(Vector3 direction, float strength) {
        foreach(Shaker s in shakers)
            s.Shake(direction, strength);
    }
    public void SendShakeAllRandom(float strength) {
        Shaker.ShakeAllRandom(strength);
    }
    public void SendShakeAll(Vector3 direction, float strength) {
        Shaker.ShakeAll(direction, strength);
    }

    void Start() {
        // basePosition is read only here, so every shake returns to the Start position even if the
        // transform was moved in between.
        shakers.Add(this);
        basePosition = transform.localPosition;
    }

    void OnDestroy() {
        shakers.Remove(this);
    }

    public void ShakeRandom(float strength) {
        if(!gameObject.activeInHierarchy)
            return;
        // Strength multiplies the call's value, baseStrength and cameraModifier. For example, 2 *
        // 1.5 * 1 gives 3 units of offset where the curve reads 1.
        this.strength = strength * baseStrength * cameraModifier;
        time = 0;
        // Picks a random point in the unit circle and normalizes it into a direction.
        shakeDirection = Random.insideUnitCircle.castxy().normalized;
        if(vibrateHandheld)
            Handheld.Vibrate();
    }
    public void Shake(Vector3 direction, float strength) {
        if(!gameObject.activeInHierarchy)
            return;
        this.strength = strength * baseStrength * cameraModifier;
        time = 0;
        shakeDirection = direction.normalized;
        if(vibrateHandheld)
            Handheld.Vibrate();
    }

    void Update() {
        // Once time passes duration, Update stops writing the position, so other code can move the
        // transform until the next shake.
        if(time > duration)
            return;
        time += Time.deltaTime;
        float t = time / duration;
        // t is the elapsed fraction of duration; with duration 1 and time 0.25, both curves are
        // sampled at 0.25.
        t = Mathf.Clamp01(t);
        Vector3 pos = basePosition;
        pos += strength * shakeDirection * directionalShakeCurve.Evaluate(t);
        pos += strength * shakeDirection.perpLz() * perpendicularStrength * perpendicularShakeCurve.Evaluate(t);
        transform.localPosition = pos;
        // Snaps back to basePosition on the frame the shake ends, so a curve that does not end at
        // zero leaves no offset.
        if(time > duration)
            transform.localPosition = basePosition;
    }
}
