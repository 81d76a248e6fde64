/*
 * Collects time changes in minutes and shows them as one line of rich-text numbers followed by
 * their total. Each AddModification or reset rebuilds the whole line. For [-1, 2] the text is "
 * -1  2 = 1", each number wrapped in a colour tag. With no entries the text is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeModificationTracker : MonoBehaviour, IEscapeRoomCore
{
    public Text timeModificationsText;
    public List<int> modifications;

    public void OnEscapeRoomReset()
    {
        // Emptying the list also makes HandleTextDisplay write an empty string.
        modifications.Clear();
        HandleTextDisplay();
    }

    public void OnEscapeRoomStart()
    {
    }

    public void OnEscapeRoomPause()
    {
    }

    public void OnEscapeRoomCompleted()
    {
    }

    public void OnEscapeRoomFailed()
    {
    }

    public void AddModification(int minutes)
    {
        modifications.Add(minutes);
        HandleTextDisplay();
    }
    private void HandleTextDisplay()
    {
        string result = string.Empty;

        if(modifications.Count > 0)
        {
            int sum = 0;
            foreach (var modification in modifications)
            {
                result += $"  {ModificationToString(modification)}";
                sum += modification;
            }
            result += $" = {ModificationToString(sum)}";
        }
        timeModificationsText.text = result;
    }
    /// <summary>
    /// Negative numbers get the first colour tag; zero and positive numbers get the second.
    /// </summary>
    private string ModificationToString(int modification)
    {
        if(modification < 0)
        {
            return $"<color=#531e14>{modification}</color>";
        }
        else
        {
            return $"<color=#295314>{modification}</color>";
        }
    }
}
