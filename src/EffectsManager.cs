using UnityEngine;

/// <summary>
/// Screen shake and vibration feedback for the whole scene.
/// </summary>
public class EffectsManager : SingletonBehaviour<EffectsManager>
{
    private const long TinyVibrationMilliseconds = 25;

    /// <summary>
    /// Each Shaker picks its own random direction; inactive ones ignore the request.
    /// </summary>
    public void ShakeAllCustom(float strength)
    {
        Shaker.ShakeAllRandom(strength);
    }

    public void VibrateTiny()
    {
        VibrationManager.Vibrate(TinyVibrationMilliseconds);
    }

    protected override void OnInitialize()
    {
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnDestroying()
    {
    }
}
