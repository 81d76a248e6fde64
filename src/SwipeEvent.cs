/*
 * Detects horizontal mouse-button swipes that start near a screen edge, working in fractions of
 * screen width. A press records the x fraction. On release, a press that started within
 * triggerPercentWindowWidth of the left edge and moved right by more than triggerPercentDistance
 * fires swipeRight. The mirror case from the right edge fires swipeLeft.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeEvent : MonoBehaviour {
    public float triggerPercentDistance;
    public float triggerPercentWindowWidth;

    public UnityEvent swipeLeft;
    public UnityEvent swipeRight;

    float swipeStart;

    void Update() {
        // With a window of 0.2 and a distance of 0.3, pressing at 0.1 and releasing at 0.5 fires
        // swipeRight.
        float x = Input.mousePosition.x / Screen.width;

        if(Input.GetMouseButtonDown(0)) {
            swipeStart = x;
        }

        if(Input.GetMouseButtonUp(0)) {
            if(swipeStart < triggerPercentWindowWidth)
                if(x - swipeStart > triggerPercentDistance)
                    swipeRight.Invoke();
            if(swipeStart > 1 - triggerPercentWindowWidth)
                if(swipeStart - x > triggerPercentDistance)
                    swipeLeft.Invoke();
        }
    }
}
