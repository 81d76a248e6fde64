/*
 * Spawns a burst of pooled confetti pieces, each with a random direction, distances, size,
 * lifetime and colour. When the onEnable flag is set, this happens every time the object is
 * enabled, and each ConfettiPiece then animates and returns itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ConfettiExplosion : MonoBehaviour {
	#region attributes
	[Header("References")]
	public ConfettiPiece original;

	public int pieces;

	public float minShootDistance;
	public float maxShootDistance;

	public float minDropDistance;
	public float maxDropDistance;

	public float minSize;
	public float maxSize;

	public float minDuration;
	public float maxDuration;

	public Gradient colorRange;

	[Header("Settings")]
	public bool onEnable = true;
    #endregion attributes

    #region functions
    #region object functions
	void OnEnable() {
		if (onEnable) {
			Explode();
		}
	}
    #endregion object functions
    #region custom functions
    /// <summary>
    /// Calls Pool.putChildren on this object before taking new pieces. Every value is drawn
    /// separately per piece: the direction is a unit vector in the XY plane, and the colour is a
    /// random point on colorRange.
    /// </summary>
    public void Explode() {
		Pool.putChildren(this);

        for (int i = 0; i < pieces; i++) {
			ConfettiPiece piece = Pool.get<ConfettiPiece>(this, original);
			piece.Setup(Random.insideUnitCircle.normalized, Randomg.Range(minShootDistance, maxShootDistance), Randomg.Range(minDropDistance, maxDropDistance), Randomg.Range(minSize, maxSize), Randomg.Range(minDuration, maxDuration), colorRange.Evaluate(Randomg.Range01()));
        }
    }
    #endregion custom functions
    #endregion functions
}
