/*
 * Counts down the wait before a repeat-mode level tournament, sending listeners an HH:MM:SS string
 * every second. When the count reaches zero it dismisses any rematch popup on top and, a second
 * later, starts the repeat tournament. Pausing or losing focus stops the ticking and saves the
 * time; on return the time spent away is taken off the count. isPauseCalled lets only one of the
 * two callbacks act per pause.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelTournamentTimer_Repeat : Singleton<LevelTournamentTimer_Repeat>
{
	public double RemainingTime_Repeat;

	private float pauseTime;

	private float resumeTime;

	private bool isPauseCalled;

	private bool wasTimerRunning;

	public static event Action<string> OnLevelTournamentRepeatModeTimerUpdateEvent;

	/// <summary>
	/// Restarting cancels any running invoke first; the first tick fires immediately and takes off
	/// one second.
	/// </summary>
	public void StartTimer_Repeat()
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
		RemainingTime_Repeat -= 1.0;
		UpdateTimer();
		if (RemainingTime_Repeat <= 0.0)
		{
			RemainingTime_Repeat = 0.0;
			CancelInvoke("CalculateTimer");
			if (LevelTournamentTimer_Repeat.OnLevelTournamentRepeatModeTimerUpdateEvent != null)
			{
				LevelTournamentTimer_Repeat.OnLevelTournamentRepeatModeTimerUpdateEvent("00:00:00");
			}
			// A 5-level or 10-level rematch popup on top is closed through the back-button path
			// before the new round starts.
			if (Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen() != null)
			{
				GameObject gameObject = Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen();
				if (gameObject.name == "LevelTournament_5_Rematch" || gameObject.name == "LevelTournament_10_Rematch")
				{
					Singleton<LannoLin.Controllers.StackManager>.Instance.OnBackButtonPressed(true);
				}
			}
			// The restart is skipped when no LevelTournamentManager instance exists.
			if (Singleton<LevelTournamentManager>.Instance != null)
			{
				StartCoroutine("StartRepeatLevelTournament");
			}
		}
	}

	/// <summary>
	/// After a one-second wait it deletes the saved popup key and asks the manager to start the
	/// repeat tournament.
	/// </summary>
	private IEnumerator StartRepeatLevelTournament()
	{
		yield return new WaitForSeconds(1f);
		PlayerPrefs.DeleteKey("LevelTournamentPopup");
		Singleton<LevelTournamentManager>.Instance.StartLevelTournament_Repeat();
	}

	private void UpdateTimer()
	{
		if (LevelTournamentTimer_Repeat.OnLevelTournamentRepeatModeTimerUpdateEvent != null)
		{
			// Example: 59 seconds gives "00:00:59", and 7200 gives "02:00:00".
			LevelTournamentTimer_Repeat.OnLevelTournamentRepeatModeTimerUpdateEvent(((int)RemainingTime_Repeat / 3600).ToString("00") + ":" + ((int)(RemainingTime_Repeat % 3600.0) / 60).ToString("00") + ":" + ((int)(RemainingTime_Repeat % 3600.0) % 60).ToString("00"));
		}
	}

	private void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			if (isPauseCalled)
			{
				isPauseCalled = false;
				CallFromPause(!focus);
			}
		}
		else if (!isPauseCalled)
		{
			isPauseCalled = true;
			CallFromPause(!focus);
		}
	}

	private void OnApplicationPause(bool ispaused)
	{
		if (ispaused)
		{
			if (!isPauseCalled)
			{
				isPauseCalled = true;
				CallFromPause(ispaused);
			}
		}
		else if (isPauseCalled)
		{
			isPauseCalled = false;
			CallFromPause(ispaused);
		}
	}

	/// <summary>
	/// Uses floored real time. A pause at 50.9 and a resume at 80.1 takes 30 seconds off. The timer
	/// restarts after a one-second delay, and only if it was ticking when paused.
	/// </summary>
	private void CallFromPause(bool IsPaused)
	{
		if (!IsPaused)
		{
			resumeTime = Mathf.Floor(Time.realtimeSinceStartup);
			RemainingTime_Repeat -= (double)(resumeTime - pauseTime);
			if (wasTimerRunning)
			{
				wasTimerRunning = false;
				InvokeRepeating("CalculateTimer", 1f, 1f);
			}
		}
		else
		{
			pauseTime = Mathf.Floor(Time.realtimeSinceStartup);
			wasTimerRunning = IsInvoking("CalculateTimer");
			CancelInvoke("CalculateTimer");
		}
	}
}
