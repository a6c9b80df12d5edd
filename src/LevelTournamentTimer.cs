/*
 * Counts a level tournament's remaining seconds down once per second and sends listeners an
 * HH:MM:SS string. When the count reaches zero it closes the tournament and adjusts whatever
 * screen is on top. StartTimer begins the repeating CalculateTimer. The pause and focus handlers
 * stop the ticking while the app is away and subtract the elapsed seconds on return. isPauseCalled
 * makes sure one pause is acted on only once, even when both callbacks fire.
 */
using System;
using UnityEngine;

public class LevelTournamentTimer : Singleton<LevelTournamentTimer>
{
	/// <summary>
	/// Seconds left; it is set before StartTimer and drained by ticks and by time spent paused.
	/// </summary>
	public double RemainingTime;

	private float pauseTime;

	private float resumeTime;

	private bool isPauseCalled;

	private bool wasTimerRunning;

	public static event Action<string> OnLevelTournamentTimerUpdateEvent;

	/// <summary>
	/// Cancelling first keeps two repeating invokes from overlapping. The first tick runs at once,
	/// so one second is taken off immediately.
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
		RemainingTime -= 1.0;
		UpdateTimer();
		if (RemainingTime <= 0.0)
		{
			RemainingTime = 0.0;
			CancelInvoke("CalculateTimer");
			// flag records whether the close was handled on screen. If not, the stack manager is
			// asked to run its close flow later.
			bool flag = false;
			if (LevelTournamentTimer.OnLevelTournamentTimerUpdateEvent != null)
			{
				LevelTournamentTimer.OnLevelTournamentTimerUpdateEvent("00:00:00");
			}
			Singleton<LevelTournamentManager>.Instance.InvokeTournamentCloseEvent(Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType);
			// A special theme running on the episode screen gets a "closed" popup. A start popup
			// on top is dismissed. A plain episode screen only loses its two tournament buttons,
			// and flag stays false there.
			if (Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen() != null && Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen().name == "EpisodeScreen" && UserProfile.instance.GetCurrentRunningSpecialTheme() != string.Empty)
			{
				flag = true;
				Singleton<LannoLin.Controllers.StackManager>.Instance.SpawnUIScreen("LevelTournament_Closed", false, true);
			}
			else if (Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen() != null)
			{
				GameObject gameObject = Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen();
				if (gameObject.name == "LevelTournament_5_Start" || gameObject.name == "LevelTournament_10_Start")
				{
					flag = true;
					Singleton<LannoLin.Controllers.StackManager>.Instance.OnBackButtonPressed(true);
				}
				else if (gameObject.name == "EpisodeScreen" && UserProfile.instance.GetCurrentRunningSpecialTheme() == string.Empty)
				{
					EpisodeScreenManager.instance.btn_5LevelTournament.gameObject.SetActive(value: false);
					EpisodeScreenManager.instance.btn_10LevelTournament.gameObject.SetActive(value: false);
				}
			}
			if (!flag)
			{
				Singleton<LannoLin.Controllers.StackManager>.Instance.DoCheckTournamentCloseFlow = true;
			}
		}
	}

	private void UpdateTimer()
	{
		if (LevelTournamentTimer.OnLevelTournamentTimerUpdateEvent != null)
		{
			// Example: 3725 seconds gives 3725/3600 = 1, 125/60 = 2 and 125%60 = 5, so "01:02:05".
			// Hours are not capped.
			LevelTournamentTimer.OnLevelTournamentTimerUpdateEvent(((int)RemainingTime / 3600).ToString("00") + ":" + ((int)(RemainingTime % 3600.0) / 60).ToString("00") + ":" + ((int)(RemainingTime % 3600.0) % 60).ToString("00"));
		}
	}

	private void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			if (isPauseCalled)
			{
				isPauseCalled = false;
				// Gaining focus resumes, which is why !focus is passed as the paused flag.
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
	/// Both times are floored, so pausing at 100.7 and resuming at 130.2 removes 30 seconds. The
	/// restart waits one second, so no extra second is taken at once, and the next tick handles a
	/// count that is now at or below zero.
	/// </summary>
	private void CallFromPause(bool IsPaused)
	{
		if (!IsPaused)
		{
			resumeTime = Mathf.Floor(Time.realtimeSinceStartup);
			RemainingTime -= (double)(resumeTime - pauseTime);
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
