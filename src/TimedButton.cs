/*
 * A hold-to-confirm button driven by OnButtonDown, OnButtonUp and OnButtonOut. Releasing after
 * more than pressHoldTime activates it; an earlier release or leaving the button fails it. Update
 * fades buttonImage toward activatingColor while the button is held and shows readyColor once the
 * hold is long enough. After release, it fades activatedColor or failedColor back to defaultColor
 * over feedbackTime.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TimedButton : MonoBehaviour {

    [Header("Settings")]
    public float pressHoldTime;
    public float feedbackTime;

    public Image buttonImage;

    public Color defaultColor;
    public Color readyColor;
    public Color activatedColor;
    public Color activatingColor;
    public Color failedColor;

    public UnityEvent onActivated;

    bool holding;
    bool activated;
    float activatedTime;

    bool failed;
    float failedTime;

    float timeButtonDown;

    public void OnButtonDown() {
        // A new press clears any running feedback fade, so the hold colors take over at once.
        activatedTime = 0;
        activated = false;

        failedTime = 0;
        failed = false;

        holding = true;
        timeButtonDown = Time.time;
    }

    public void OnButtonUp() {
        if(!holding)
            return;
        holding = false;
        // With pressHoldTime 1, a 1.2 second hold activates and a 0.8 second hold fails.
        if(Time.time - timeButtonDown > pressHoldTime) {
            Activate();
        } else
            Failed();
    }

    public void OnButtonOut() {
        if(!holding)
            return;
        holding = false;
        Failed();
    }

    public void Activate() {
        // Listeners run before the flags change, so they still see the previous activated and
        // failed state.
        onActivated.Invoke();

        activated = true;
        activatedTime = feedbackTime;

        failedTime = 0;
        failed = false;
    }

    public void Failed() {
        activated = false;
        activatedTime = 0;

        failedTime = feedbackTime;
        failed = true;
    }

    // Update is called once per frame
    void Update() {
        if(holding) {
            // Adding 0.001 keeps a zero pressHoldTime or feedbackTime from dividing by zero.
            float t = Mathf.Clamp01((Time.time - timeButtonDown) / (pressHoldTime + 0.001f));
            buttonImage.color = defaultColor * (1 - t) + activatingColor * t;

            // t reaches 1 only once the hold exceeds pressHoldTime, so readyColor means a release
            // now activates.
            if(t == 1)
                buttonImage.color = readyColor;
        } else if(activated) {
            activatedTime -= Time.deltaTime;
            // t falls from 1 to 0 as the feedback time drains, fading from the feedback color back
            // to default.
            float t = Mathf.Clamp01(activatedTime / (feedbackTime + 0.001f));
            buttonImage.color = defaultColor * (1 - t) + activatedColor * t;

            if(activatedTime <= 0)
                activated = false;
        } else if(failed) {
            failedTime -= Time.deltaTime;
            float t = Mathf.Clamp01(failedTime / (feedbackTime + 0.001f));
            buttonImage.color = defaultColor * (1 - t) + failedColor * t;

            if(failedTime <= 0)
                failed = false;
        } else {
            buttonImage.color = defaultColor;
        }
    }
}
