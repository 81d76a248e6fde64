/*
 * Fades an image's alpha along alphaCurve after FlashNow. Time runs from 1 down past 0 over
 * duration seconds, and the curve is read at 1 - time. Update stops changing the colour once time
 * drops below 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flash : SingletonBehaviour<Flash>
{
    public Image image;
    public float minAlpha;
    public float maxAlpha;
    public AnimationCurve alphaCurve;
    public float duration;
    /// <summary>
    /// Starting at 1 means the curve also plays once when the scene starts, not only after
    /// FlashNow.
    /// </summary>
    private float time = 1.0f;


    [Buttons("Flash", nameof(FlashNow))]
    public Nothing debug;
    protected override void OnDestroying()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnInitialize()
    {
        image.color = image.color.seta(minAlpha);
    }

    public void FlashNow()
    {
        time = 1.0f;
        image.color = image.color.seta(minAlpha + ((maxAlpha - minAlpha) * alphaCurve.Evaluate(Mathf.Clamp01(1-time))));
    }

    void Update()
    {
        if (time < 0)
            return;

        // The tiny addend avoids dividing by zero when duration is 0; then the flash ends in one
        // frame. With duration 0.5 and 0.1 s frames, time drops 0.2 per frame and ends after about
        // five frames.
        time -= Time.deltaTime / (duration + 0.000001f);
        image.color = image.color.seta(minAlpha + ((maxAlpha - minAlpha) * alphaCurve.Evaluate(Mathf.Clamp01(1-time))));
    }
}
