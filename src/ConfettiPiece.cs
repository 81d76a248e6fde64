/*
 * Animates one confetti piece from its Setup values along four curves over its duration, then puts
 * itself back in the Pool. Setup must run before each use because it resets time to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfettiPiece : MonoBehaviour {
	#region attributes
	[Header("State")]
	public float time;

	[Header("References")]
	public Image image;
	/// <summary>
	/// Hides the inherited Component.transform, so it must be assigned in the inspector;
	/// HandleDisplay moves this reference.
	/// </summary>
	public RectTransform transform;

	[Header("Settings")]
	public AnimationCurve shootCurve;
	public AnimationCurve sizeCurve;
	public AnimationCurve alphaCurve;
	public AnimationCurve dropCurve;

	public Vector3 direction;
	public float size;
	public float shootDistance;
	public float dropDistance;
	public float duration;
	#endregion attributes

	#region functions
	public void Setup(Vector3 direction, float shootDistance, float dropDistance, float size, float duration, Color color) {
		this.direction = direction;
		this.shootDistance = shootDistance;
		this.dropDistance = dropDistance;
		this.size = size;
		this.duration = duration;

		image.color = color;

		time = 0;
	}

    /// <summary>
    /// Example: direction (1,0), shootDistance 100 with shootCurve at 0.5, and dropDistance 40 with
    /// dropCurve at 0.25, give the local position (50, -10).
    /// </summary>
    private void HandleDisplay(float percent) {
		percent = percent.clamp();
		image.color = image.color.seta(alphaCurve.Evaluate(percent));

		transform.localScale = Vector3.one * size * sizeCurve.Evaluate(percent);
		transform.localPosition = direction * shootDistance * shootCurve.Evaluate(percent) + Vector3.down * dropDistance * dropCurve.Evaluate(percent);
	}
	/// <summary>
	/// A zero or negative duration falls to the else branch at once, since time starts at 0. The
	/// inner check keeps time / duration from dividing by zero.
	/// </summary>
	void Update() {
		if (time < duration) {
            if (duration == 0) {
                return; 
            }

			time += Time.deltaTime;
			HandleDisplay(time / duration);
		} else {
			Pool.put(this);
		}
	}
    #endregion functions
}
