/*
 * Shows the device battery level as the height of an indicator bar and the charge state as one of
 * three sprites. Both values are read through CachedVariable wrappers built in the constructor.
 * The bar is resized only every 200th Update, while the sprite is checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Battery : MonoBehaviour
{
    [Header("Settings")]
    public RectTransform indicator;
    public Image status;
    public Sprite chargingStatus;
    public Sprite fullStatus;
    public Sprite dischargingStatus;
    public float minHeight;
    public float maxHeight;
    private int updates;

    CachedVariable<BatteryStatus> batteryStatus;
    CachedVariable<float> batteryLevel;

    public float maxBatteryStatusCacheAge = 2.0f;
    public void Update()
    {
        if (updates % 200 == 0)
        {
            // Height is interpolated linearly: with minHeight 10, maxHeight 110 and a level of
            // 0.5, the bar becomes 60 tall.
            indicator.sizeDelta = indicator.sizeDelta.sety(minHeight + (maxHeight - minHeight) * batteryLevel.Get());
        }
        switch (batteryStatus.Get())
        {
            case BatteryStatus.Charging:
                status.sprite = chargingStatus;
                break;
            case BatteryStatus.Full:
                status.sprite = fullStatus;
                break;
            // Any status other than Charging or Full, unknown included, shows the discharging
            // sprite.
            default:
                status.sprite = dischargingStatus;
                break;
        }
        ++updates;
    }
    public Battery() : base()
    {
        batteryStatus = new CachedVariable<BatteryStatus>(maxBatteryStatusCacheAge, () => SystemInfo.batteryStatus);
        batteryLevel = new CachedVariable<float>(maxBatteryStatusCacheAge, () => SystemInfo.batteryLevel);
        // Starting at 200 makes 200 % 200 == 0 on the first Update, so the bar is sized right away
        // instead of after 200 frames.
        updates = 200;
    }
}
