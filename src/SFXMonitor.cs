/*
 * Watches the AudioSource on a pooled sound object, sends start, per-frame update and end
 * callbacks to an optional listener, and returns the object to the Pool once playback stops.
 */
using UnityEngine;

public class SFXMonitor : MonoBehaviour {
    public ISFXListener listener = null;

    private bool started = false;
    private bool ended = false;
    private AudioSource source;

    /// <summary>
    /// Resets the flags each time a pooled object is enabled again, so the callbacks fire afresh
    /// for the next sound.
    /// </summary>
    private void OnEnable() {
        started = false;
        ended = false;
    }
    private void Awake() {
        source = GetComponent<AudioSource>();
    }
    /// <summary>
    /// ended makes OnSFXEnd fire once per use. OnSFXStart fires on the first playing frame that has
    /// a listener, so a listener set late still receives it.
    /// </summary>
    private void Update() {
        if (!GetComponent<AudioSource>().isPlaying) {
            if (ended) {
                return;
            }
            ended = true;
            if (listener != null) {
                listener.OnSFXEnd(source);
            }
            Pool.put(this);
        } else if (listener != null) {
            if (!started) {
                started = true;
                listener.OnSFXStart(source);
            }
            listener.OnSFXUpdate(source, source.time);
        }
    }
}
