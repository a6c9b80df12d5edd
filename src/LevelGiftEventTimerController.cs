using System;
using UnityEngine;

/// <summary>
/// Counts down the level gift event once a second, as TournamentTimerController does for the
/// tournament, sending the time left as "HH:MM:SS" to LevelGiftEventTimer labels. At zero the event
/// controller is told the event time is over.
/// </summary>
public class LevelGiftEventTimerController : Singleton<LevelGiftEventTimerController>
{
    [HideInInspector] public double RemainingTime;
    public static event Action<string> OnLevelGiftTimerUpdateEvent;

    float pauseTime;
    bool isPaused;

    public void StartTimer(double seconds)
    {
        RemainingTime = seconds;
        CancelInvoke("CalculateTimer");
        InvokeRepeating("CalculateTimer", 0f, 1f);
    }

    void CalculateTimer()
    {
        RemainingTime = RemainingTime - 1;
        if (RemainingTime <= 0)
        {
            RemainingTime = 0;
            CancelInvoke("CalculateTimer");
        }
        if (OnLevelGiftTimerUpdateEvent != null)
        {
            OnLevelGiftTimerUpdateEvent(((int)RemainingTime / 3600).ToString("00") + ":" + ((int)(RemainingTime % 3600) / 60).ToString("00") + ":" + ((int)(RemainingTime % 3600) % 60).ToString("00"));
        }
        if (RemainingTime <= 0)
        {
            Singleton<LevelGiftEventController>.Instance.CallAfterTimerStop();
        }
    }

    /// <summary>
    /// Time spent in the background is taken off when the game comes back.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            isPaused = IsInvoking("CalculateTimer");
            pauseTime = Mathf.Floor(Time.realtimeSinceStartup);
            CancelInvoke("CalculateTimer");
        }
        else if (isPaused)
        {
            isPaused = false;
            if (RemainingTime > 0)
                RemainingTime -= Mathf.Floor(Time.realtimeSinceStartup) - pauseTime;
            InvokeRepeating("CalculateTimer", 1f, 1f);
        }
    }
}
