/*
 * Splits the time left from TimeManager into minutes and seconds and writes both, zero-padded,
 * into every linked text. For example, 125.2 s is rounded up to 126, giving "02" and "06".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimerTextManager : MonoBehaviour
{
    public List<Text> timeSecondsObjects;
    public List<Text> timeMinutesObjects;

    public void OnTimeUpdated()
    {
        // Rounding up keeps the display from showing zero while a fraction of a second remains.
        var seconds = Mathf.CeilToInt(TimeManager.Get().GetModifiedTimeLeft());
        var minutes = seconds / 60;
        seconds -= minutes * 60;
        string formattedSeconds = $"{seconds:D2}";
        // D2 pads to at least two digits; 100 minutes or more prints three.
        string formattedMinutes = $"{minutes:D2}";
        foreach (var sec in timeSecondsObjects)
        {
            sec.text = formattedSeconds;
        }
        foreach (var min in timeMinutesObjects)
        {
            min.text = formattedMinutes;
        }
    }
}
