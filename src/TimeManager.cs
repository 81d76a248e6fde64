using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The room's countdown. It runs only between a start and the next pause, completion or failure,
/// and stops at zero; a reset restores the full duration.
/// </summary>
public class TimeManager : SingletonBehaviour<TimeManager>, IEscapeRoomCore
{
    [Header("Settings")]
    public float duration = 3600;

    [Header("References")]
    public TimeModificationTracker timeModificationTracker;

    /// <summary>
    /// Invoked every frame, also while the countdown stands still.
    /// </summary>
    public UnityEvent onTimeUpdated;

    private float timeLeft;
    private bool running;

    protected override void OnInitialize()
    {
        timeLeft = duration;
    }

    protected override void OnEnabling()
    {
    }

    protected override void OnDestroying()
    {
    }

    void Update()
    {
        if (running)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                running = false;
            }
        }
        onTimeUpdated.Invoke();
    }

    /// <summary>
    /// Time left plus the tracker's minute modifications, in seconds; e.g. 300 s with -1 and -2
    /// gives 120 s.
    /// </summary>
    public float GetModifiedTimeLeft()
    {
        int minutes = 0;
        foreach (var modification in timeModificationTracker.modifications)
        {
            minutes += modification;
        }
        return timeLeft + minutes * 60;
    }

    public void OnEscapeRoomStart()
    {
        running = timeLeft > 0;
    }

    public void OnEscapeRoomReset()
    {
        running = false;
        timeLeft = duration;
    }

    public void OnEscapeRoomPause()
    {
        running = false;
    }

    public void OnEscapeRoomCompleted()
    {
        running = false;
    }

    public void OnEscapeRoomFailed()
    {
        running = false;
    }
}
