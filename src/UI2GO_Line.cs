/*
 * Stretches this UI element into a line between a world object's screen position and a UI
 * element's anchored position, recomputed every frame. The rect is centered at the midpoint of the
 * two points and rotated about z from the segment's direction. It is sized thickness wide and as
 * long as the segment.
 */
using UnityEngine;

public class UI2GO_Line : MonoBehaviour {
    public GameObject go;
    public RectTransform ui;
    public float thickness;

    RectTransform rtrans;

    void Start() {
        rtrans = GetComponent<RectTransform>();
        UpdateLine();
    }

    void UpdateLine() {
        Vector2 p1 = Camera.main.WorldToScreenPoint(go.transform.position).castxy();
        Vector2 p2 = ui.anchoredPosition;
        rtrans.anchoredPosition = (p1 + p2) / 2;
        rtrans.eulerAngles = Vector3.zero.setz(-(p1 - p2).angle(Vector2.up));
        rtrans.sizeDelta = new Vector2(thickness, (p1 - p2).magnitude);
    }

    void Update() {
        UpdateLine();
    }
}
