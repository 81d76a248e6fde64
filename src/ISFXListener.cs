using UnityEngine;

/// <summary>
/// Follows one sound played through SFXManager; SFXMonitor calls it.
/// </summary>
public interface ISFXListener {
    void OnSFXStart(AudioSource source);
    void OnSFXUpdate(AudioSource source, float time);
    void OnSFXEnd(AudioSource source);
}
