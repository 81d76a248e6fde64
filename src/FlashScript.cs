/*
 * Fades and scales a sprite or UI image over duration seconds using easing curves, then returns
 * the object to Pool. OnEnable resets the clock, so each reuse from the pool replays from the
 * start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashScript : MonoBehaviour {

    public SpriteRenderer spriteRenderer;
    public Image image;
    public AnimationCurve alphaEasing;
    public AnimationCurve sizeEasing;
    public Color color;

    float time;
    public float duration = 0.4f;
    public float size = 6;
    public float scalar = 2f;

    Vector3 fromScale = Vector3.one;
    Vector3 toScale = Vector3.one * 2;

    void SetColor(Color c) {
        if (spriteRenderer != null) {
            spriteRenderer.color = c;
        } else {
            image.color = c;
        }
    }

    public void Initialize(Color color, float size) {
        transform.localScale = fromScale;
        // With size 6, an argument of 0.5 and scalar 2, the scale runs from 3 to 6.
        fromScale = Vector3.one * this.size * size;
        toScale = fromScale*scalar;
        this.color = color;
        SetColor(color);
    }

    void OnEnable() {
        time = 0;
    }

    void Update() {
        time += Time.deltaTime;
        // Clamping lets time reach duration exactly, which the equality check below needs.
        time = Mathf.Clamp(time, 0, duration);

        float ratio = Mathf.Clamp01(time / duration);
        float alpha = alphaEasing.Evaluate(ratio);
        float sizeRatio = sizeEasing.Evaluate(ratio);

        SetColor(color.seta(alpha));
        this.transform.localScale = toScale*sizeRatio + fromScale*(1f - sizeRatio);

        if (time == duration) {
            Pool.put(gameObject);
        }   
    }
}
