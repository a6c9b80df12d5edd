/*
 * Counts the tournament's remaining seconds down once a second with InvokeRepeating and publishes
 * an HH:MM:SS string through a static event and an optional Text. At zero it stops and calls
 * TournamentController.CallAfterTimerStop. Losing app focus pauses the countdown, and regaining it
 * subtracts the time spent away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Handles the tournament timer

public class TournamentTimerController : Singleton<TournamentTimerController>
{
    public double TournamentRemainingTime = 0f;
    private float pauseTime;
    private float resumeTime;
    private bool wasTimerRunning;
    public Text txtTimer;
    public static event Action<string> OnTournamentTimerUpdateEvent = delegate { };

    /// <summary>
    /// Cancels any running invoke first, so a restart never ticks twice per second. The first tick
    /// fires at once, so the count drops by one immediately.
    /// </summary>
    public void StartTimer()
    {
        if (IsInvoking("CalculateTimer"))
        {
            CancelInvoke("CalculateTimer");
            InvokeRepeating("CalculateTimer", 0f, 1f);
        }
        else
        {
            InvokeRepeating("CalculateTimer", 0f, 1f);
        }
    }

    private void CalculateTimer()
    {
        TournamentRemainingTime =TournamentRemainingTime- 1;
        UpdateTimer();

        if (TournamentRemainingTime <= 0)
        {
            TournamentRemainingTime = 0f;
            CancelInvoke("CalculateTimer");

            Singleton<TournamentController>.Instance.CallAfterTimerStop();
        }
    }

    private void UpdateTimer()
    {
        // For example, 3723 seconds shows as 01:02:03; hours above 99 print more digits.
        OnTournamentTimerUpdateEvent((((int)TournamentRemainingTime) / 3600).ToString("00") + ":"
                                       + (((int)(TournamentRemainingTime% 3600))/60).ToString("00") + ":"
                                       + (((int)(TournamentRemainingTime % 3600)) %60).ToString("00"));

        if (txtTimer != null)
        {
            txtTimer.text = ((int)TournamentRemainingTime / 3600).ToString("00") + ":" 
                                       + ((int)(TournamentRemainingTime % 3600) / 60).ToString("00") + ":" 
                                       + ((int)(TournamentRemainingTime % 3600) % 60).ToString("00");
        }
    }

    /// <summary>
    /// Measures the time away with realtimeSinceStartup, so it keeps counting while the app is out
    /// of focus. If the time away exceeds what was left, the value goes negative. The next tick,
    /// one second later, then clamps it to zero and ends the tournament.
    /// </summary>
    private void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus)
        {
            pauseTime = Mathf.Floor(Time.realtimeSinceStartup);
            wasTimerRunning = IsInvoking("CalculateTimer");
            CancelInvoke("CalculateTimer");
        }
        else if (wasTimerRunning)
        {
            wasTimerRunning = false;
            resumeTime = Mathf.Floor(Time.realtimeSinceStartup);
            TournamentRemainingTime = TournamentRemainingTime- (resumeTime - pauseTime);
            InvokeRepeating("CalculateTimer", 1f, 1f);
        }
    }

}
