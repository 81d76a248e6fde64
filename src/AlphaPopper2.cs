using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the alpha of the Graphic on this object: Pop() towards 1 over duration, Unpop() towards 0
/// over rvDuration. Both are reached by SendMessage and BroadcastMessage.
/// </summary>
public class AlphaPopper2 : MonoBehaviour
{
    public float duration = 0.25f;
    public float rvDuration = 0.25f;

    private Graphic graphic;
    private float targetAlpha;
    private bool fading;

    void Awake()
    {
        graphic = GetComponent<Graphic>();
    }

    public void Pop()
    {
        targetAlpha = 1;
        fading = true;
    }

    /// <summary>
    /// Starts from full alpha, so a flash (PartyManager.FlashUI) shows each time it is sent.
    /// </summary>
    public void Unpop()
    {
        graphic.color = graphic.color.seta(1);
        targetAlpha = 0;
        fading = true;
    }

    /// <summary>
    /// The speed is read every frame, so a duration changed right after Pop or Unpop still applies.
    /// A zero duration jumps to the target at once.
    /// </summary>
    void Update()
    {
        if (!fading)
        {
            return;
        }
        float fadeDuration = targetAlpha > 0 ? duration : rvDuration;
        float step = fadeDuration > 0 ? Time.deltaTime / fadeDuration : 1;
        float alpha = graphic.color.a;
        alpha = alpha < targetAlpha ? Mathf.Clamp(alpha + step, 0, targetAlpha) : Mathf.Clamp(alpha - step, targetAlpha, 1);
        graphic.color = graphic.color.seta(alpha);
        fading = alpha != targetAlpha;
    }
}
