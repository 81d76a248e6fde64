/*
 * Makes a transform wander smoothly around the local position, rotation and scale it had when
 * enabled. OnEnable captures those starting values, notes which channels have a nonzero scale
 * vector, and picks a random phase offset for each of the nine axes. Each Update advances a
 * private clock unless paused. For every enabled channel, it then sets the value to the start plus
 * effect times a per-axis sum of one sine and two cosines. SpeedUp pushes all offsets forward for
 * a while, making the motion run faster.
 */
using UnityEngine;
using System.Collections;

public class RandomFlyScript : MonoBehaviour {

    public bool paused = false;
    /// <summary>
    /// Set in OnEnable; a channel whose scale vector is all zero is never written, so other code
    /// may drive it.
    /// </summary>
    private bool positionEnabled, rotationEnabled, scaleEnabled;
    public float period = 1f;
    public float effect = 1f;
    public Vector3 positionScale = Vector3.zero;
    public Vector3 rotationScale = Vector3.zero;
    public Vector3 scaleScale = Vector3.zero;

    /// <summary>
    /// Per-axis phase shifts drawn in OnEnable, so the nine curves start at different points.
    /// </summary>
    private float timeOffsetPx;
    private float timeOffsetPy;
    private float timeOffsetPz;
    private float timeOffsetRx;
    private float timeOffsetRy;
    private float timeOffsetRz;
    private float timeOffsetSx;
    private float timeOffsetSy;
    private float timeOffsetSz;

    private Vector3 startPosition;
    private Vector3 startRotation;
    private Vector3 startScale;

    /// <summary>
    /// Starts at Time.time on enable and grows by deltaTime only while not paused, so pausing
    /// freezes the pose.
    /// </summary>
    private float time;

    void OnEnable() {
        time = Time.time;
        positionEnabled = positionScale != Vector3.zero;
        rotationEnabled = rotationScale != Vector3.zero;
        scaleEnabled = scaleScale != Vector3.zero;
        startPosition = transform.localPosition;
        startRotation = transform.localEulerAngles;
        startScale = transform.localScale;
        timeOffsetPx = Randomg.Range(0f, 10f);
        timeOffsetPy = Randomg.Range(0f, 10f);
        timeOffsetPz = Randomg.Range(0f, 10f);
        timeOffsetRx = Randomg.Range(0f, 10f);
        timeOffsetRy = Randomg.Range(0f, 10f);
        timeOffsetRz = Randomg.Range(0f, 10f);
        timeOffsetSx = Randomg.Range(0f, 10f);
        timeOffsetSy = Randomg.Range(0f, 10f);
        timeOffsetSz = Randomg.Range(0f, 10f);
    }

    void Update() {
        if(!paused)
            time += Time.deltaTime;
        if(positionEnabled) {
            float tx = time + timeOffsetPx;
            float ty = time + timeOffsetPy;
            float tz = time + timeOffsetPz;
            // Three terms at different frequencies sum to a value within -3..3, and period
            // multiplies every frequency, so larger values move faster. With effect 1, a sum of 3
            // and a scale of 0.1 on an axis gives an offset of 0.3 units.
            float x = Mathf.Sin(tx * period * 0.9f) + Mathf.Cos(tx * period * 1.4f) + Mathf.Cos(tx * period * 3.6f);
            float y = Mathf.Sin(ty * period * 0.8f) + Mathf.Cos(ty * period * 1.2f) + Mathf.Cos(ty * period * 3.1f);
            float z = Mathf.Sin(tz * period * 0.9f) + Mathf.Cos(tz * period * 1.1f) + Mathf.Cos(tz * period * 3.9f);
            transform.localPosition = startPosition + effect * (new Vector3(x, y, z)).times(positionScale);
        }
        if(rotationEnabled) {
            float tx = time + timeOffsetRx;
            float ty = time + timeOffsetRy;
            float tz = time + timeOffsetRz;
            float x = Mathf.Sin(tx * period * 0.7f) + Mathf.Cos(tx * period * 1.3f) + Mathf.Cos(tx * period * 3.2f);
            float y = Mathf.Sin(ty * period * 0.9f) + Mathf.Cos(ty * period * 1.4f) + Mathf.Cos(ty * period * 3.5f);
            float z = Mathf.Sin(tz * period * 0.8f) + Mathf.Cos(tz * period * 1.2f) + Mathf.Cos(tz * period * 3.3f);
            // The result is added to the Euler angles captured on enable, in degrees.
            transform.localEulerAngles = startRotation + effect * (new Vector3(x, y, z)).times(rotationScale);
        }
        if(scaleEnabled) {
            float tx = time + timeOffsetSx;
            float ty = time + timeOffsetSy;
            float tz = time + timeOffsetSz;
            float x = Mathf.Sin(tx * period * 0.7f) + Mathf.Cos(tx * period * 1.3f) + Mathf.Cos(tx * period * 3.2f);
            float y = Mathf.Sin(ty * period * 0.9f) + Mathf.Cos(ty * period * 1.4f) + Mathf.Cos(ty * period * 3.5f);
            float z = Mathf.Sin(tz * period * 0.8f) + Mathf.Cos(tz * period * 1.2f) + Mathf.Cos(tz * period * 3.3f);
            // Added to the starting scale; a large scaleScale can push a component through zero or
            // below.
            transform.localScale = startScale + effect * (new Vector3(x, y, z)).times(scaleScale);
        }
    }

    public void SpeedUp(float scale, float duration) {
        StartCoroutine(ApplySpeedUp(scale, duration));
    }
    IEnumerator ApplySpeedUp(float scale, float duration) {
        // For duration seconds, each unpaused frame adds deltaTime*scale to every offset, so the
        // motion runs at (1+scale) times its speed. For example, scale 1 for 2 seconds advances
        // the curves by an extra 2 seconds. The countdown continues while paused.
        while(duration > 0) {
            if(!paused) {
                timeOffsetPx += Time.deltaTime * scale;
                timeOffsetPy += Time.deltaTime * scale;
                timeOffsetPz += Time.deltaTime * scale;
                timeOffsetRx += Time.deltaTime * scale;
                timeOffsetRy += Time.deltaTime * scale;
                timeOffsetRz += Time.deltaTime * scale;
                timeOffsetSx += Time.deltaTime * scale;
                timeOffsetSy += Time.deltaTime * scale;
                timeOffsetSz += Time.deltaTime * scale;
            }
            duration -= Time.deltaTime;
            // Each SpeedUp call starts its own coroutine, so overlapping calls add their scales
            // together.
            yield return new WaitForEndOfFrame();
        }
    }
}
