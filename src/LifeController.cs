/*
 * Tracks a capped life count that refills one life per lifeRefillTime, plus an optional
 * infinite-lives window, and keeps both in PlayerPrefs as binary DateTime strings. ReadStoredData
 * rebuilds state from storage at start and on resume, crediting whole refill periods that passed
 * while the game was away. UpdateTimer runs once a second to tick the active countdown, award
 * lives and broadcast display text. Lives change through ReduceLife, AddLife and the
 * infinite-timer methods, each raising OnLifeCountUpdatedEvent. Pause and focus callbacks are
 * ignored until StartGame runs, two seconds after Init.
 */
using UnityEngine;
using System;

public class LifeController : Singleton<LifeController>
{
	private int _livesCount = 5;
	private int _maxLivesCount = 5; // init


	public int livesCount { get { return _livesCount; } }
	public int maxLivesCount { get { return _maxLivesCount; } }

	/// <summary>
	/// Debug builds replace this with 600 seconds in Init.
	/// </summary>
	[HideInInspector]
	public TimeSpan lifeRefillTime = TimeSpan.FromSeconds(1800);		
	/// <summary>
	/// End time of whichever countdown is active: either the next life refill or the end of
	/// infinite lives.
	/// </summary>
	[HideInInspector]
	public DateTime refillTimer = new DateTime();
	bool isTimerRunning;

	[HideInInspector]
	public bool isInfiniteTimer;

	bool isGameStart = false; //boolean to check is game started for updating time when resumed from background

	public static event Action<string,bool> OnLifeTimerUpdateEvent;
	public static event Action<int,bool> OnLifeCountUpdatedEvent;

	/// <summary>
	/// Set once "FULL" has reached a listener so it is sent one time, and cleared whenever a
	/// countdown ticks.
	/// </summary>
	private bool isFullLifeCalled;

	/// <summary>
	/// Both OnApplicationFocus and OnApplicationPause can fire for one transition, so this flag
	/// makes CallFromPause run once per pause and once per resume.
	/// </summary>
	bool PauseCalled = false;

	public void Init()
	{
		if(Debug.isDebugBuild)
			lifeRefillTime = TimeSpan.FromSeconds(600);
	
		ReadStoredData();
		
		if(!IsInvoking("UpdateTimer"))
			InvokeRepeating("UpdateTimer", 0, 1);
		
		Invoke("StartGame", 2);
	}

	void StartGame()
	{
		isGameStart = true;
	}
	void OnApplicationFocus(bool focus)
	{
		if(isGameStart)
		{
			if(focus)
			{
				if(PauseCalled)
				{
					PauseCalled = false;
					CallFromPause(!focus);
				}
			}
			else
			{
				if(!PauseCalled)
				{
					PauseCalled = true;
					CallFromPause(!focus);
				}
			}
		}
	}


	void OnApplicationPause(bool ispaused)
	{
		if(isGameStart)
		{
			if(!ispaused)
			{
				if(PauseCalled)
				{
					PauseCalled = false;
					CallFromPause(ispaused);
				}
			}
			else
			{
				if(!PauseCalled)
				{
					PauseCalled = true;
					CallFromPause(ispaused);
				}
			}
		}
	}

	void CallFromPause(bool IsPaused)
	{
		if(isGameStart)
		{
			if(IsPaused)
			{
				if(isInfiniteTimer)
					WriteTimestamp("InfiniteTimer", refillTimer);
			}
			else
			{
				// On resume, storage is reread after half a second, which recounts the lives
				// earned while in the background.
				Invoke("ReadStoredData", 0.5f);

				if(!IsInvoking("UpdateTimer"))
					InvokeRepeating("UpdateTimer", 0, 1);
			}
		}
	}

	void ReadStoredData()
	{
		StopTimer ();
		
		isInfiniteTimer = false;
		// A missing key is seeded with now, so the difference is zero and the else branch removes
		// the key.
		DateTime InfiniteTimerTime = ReadTimestamp("InfiniteTimer", UnbiasedTime.Instance.Now());
		TimeSpan InfiniteTimerdiff = InfiniteTimerTime - UnbiasedTime.Instance.Now();
		
		if(InfiniteTimerdiff.TotalSeconds > 0)
		{
			AddInfiniteTimer(InfiniteTimerdiff.TotalSeconds);
		}
		else
		{
			PlayerPrefs.DeleteKey("InfiniteTimer");
		}

		
		_livesCount = PlayerPrefs.GetInt("StoredLivesCount", _maxLivesCount);
		DateTime lastLifeRefillTime = ReadTimestamp("LastLifeRefillTime", UnbiasedTime.Instance.Now());
		TimeSpan diff = UnbiasedTime.Instance.Now() - lastLifeRefillTime;
		
		// Counts whole refill periods elapsed: with 1800 s per life and 4000 s away this gives 2,
		// and timeFromLastLifeRefill gets the 400 s remainder.
		int livesToRestore = (int)((int)diff.TotalSeconds / lifeRefillTime.TotalSeconds);	// full refills since last check
		int timeFromLastLifeRefill = Mathf.RoundToInt((float)(diff.TotalSeconds % lifeRefillTime.TotalSeconds));	// differenct in time (from last refill)

		if(_livesCount >= _maxLivesCount)
		{
			SaveTimerData();
			// SaveTimerData writes a refill stamp, which is removed here because no refill is
			// pending at full lives.
			PlayerPrefs.DeleteKey("LastLifeRefillTime");
			if(IsInvoking("UpdateTimer") && (!isInfiniteTimer))
				CancelInvoke("UpdateTimer");
		}
		else if(livesToRestore > 0)
		{
			AddLife(livesToRestore);
			// Backdates the stamp by the 400 s remainder so partial progress toward the next life
			// is kept.
			WriteTimestamp("LastLifeRefillTime", UnbiasedTime.Instance.Now().AddSeconds(-timeFromLastLifeRefill));
		}
		
		if(_livesCount < _maxLivesCount)
		{
			// Continues the countdown for what is left: 1800 − 400 = 1400 s in the same example.
			StartTimer(lifeRefillTime.TotalSeconds-timeFromLastLifeRefill);			// diff in time
		}

		CallOnLiveCountUpdated(_livesCount, isInfiniteTimer);
	}

	public void ReduceLife(int count = 1)
	{
		bool timerStarted = false;

		// Does nothing if count exceeds the current lives or if infinite lives are active.
		if (_livesCount >= count && (!isInfiniteTimer))
		{
			// Dropping from full starts a fresh full-length countdown and stamps the refill time
			// now.
			if(_livesCount >= _maxLivesCount)
			{
				timerStarted = true;
				StartTimer(lifeRefillTime.TotalSeconds);
		
				if(!IsInvoking("UpdateTimer"))
					InvokeRepeating("UpdateTimer", 0, 1);
			}
		
			_livesCount -= count;
			PlayerPrefs.SetInt("StoredLivesCount", _livesCount);
			
			if(timerStarted)
				SaveTimerData();
			
			CallOnLiveCountUpdated(_livesCount, isInfiniteTimer);
		}
	}
	
	
	public void AddLife(int count = 1)
	{
		if (_livesCount < _maxLivesCount)
		{
			_livesCount += count;
			// Lives never exceed max, so 4 lives plus 3 gives 5.
			_livesCount = Mathf.Clamp(_livesCount, 0, _maxLivesCount);
			if(_livesCount >= _maxLivesCount)
			{
				SaveTimerData();
			}
			else if(count > 0)
			{
				SaveTimerData();
			}
		}
		

		if(_livesCount >= _maxLivesCount)
		{
			StopTimer();
		}

		// With a max of 5, AddLife(5) raises no event here; StartInfiniteTimer raises it
		// afterwards.
		if(count < _maxLivesCount)
			CallOnLiveCountUpdated(_livesCount,isInfiniteTimer);
	}

	void SaveTimerData()
	{
		PlayerPrefs.SetInt("StoredLivesCount", _livesCount);
		WriteTimestamp("LastLifeRefillTime", UnbiasedTime.Instance.Now());
	}


	void UpdateTimer()
	{	
		if(isTimerRunning)
		{
			//<---------------- Timer for increase life count---->
			TimeSpan diff = (refillTimer - UnbiasedTime.Instance.Now());
			isFullLifeCalled = false;
			// The refill countdown shows only minutes and seconds.
			string display = string.Format("{1:D2}:{2:D2}",diff.Hours,diff.Minutes,diff.Seconds);
			if(OnLifeTimerUpdateEvent!=null)
			{
				OnLifeTimerUpdateEvent(display,isInfiniteTimer);
			}
			
			
			if(diff.TotalSeconds <= 0)
			{
				AddLife(1);
				// Rearms only while lives are still below max; otherwise the timer stays stopped
				// and FULL goes out on the next tick.
				RestartTimer(lifeRefillTime.TotalSeconds);
			}
		}
		else if(isInfiniteTimer)
		{
			//<---------------- Timer for infinite_Life Duration---->
			TimeSpan diff = (refillTimer - UnbiasedTime.Instance.Now());
			// The infinite countdown also shows the Hours component.
			string display = string.Format("{0}:{1:D2}:{2:D2}",diff.Hours,diff.Minutes,diff.Seconds);
			isFullLifeCalled = false;
			if(OnLifeTimerUpdateEvent!=null)
			{
				OnLifeTimerUpdateEvent(display,isInfiniteTimer);
			}
			
			if(diff.TotalSeconds <= 0)
			{
				OnInfiniteTimeComplete();
			}
		}
		else if(!isFullLifeCalled)
		{
			//<---------------- Timer for Life Full---->
			if(OnLifeTimerUpdateEvent!=null)
			{
				// Set only when a listener exists, so FULL is retried each second until one
				// subscribes.
				isFullLifeCalled = true;
				OnLifeTimerUpdateEvent("FULL",isInfiniteTimer);
			}
		}
	}
	
	DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		long tempData = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
		// A missing key reads as "0", and the default is written back so that later reads return
		// the same time.
		if(tempData == 0)
		{
			WriteTimestamp(key, defaultValue);
			return defaultValue;
		}
		return DateTime.FromBinary(tempData);
	}

	void WriteTimestamp(string key, DateTime time)
	{
		PlayerPrefs.SetString(key, time.ToBinary().ToString());
	}

	void StopTimer()
	{
		isTimerRunning = false;
	}

	void StartTimer(double seconds)
	{
		isTimerRunning = true;
		refillTimer = UnbiasedTime.Instance.Now().AddSeconds(seconds);
	}
	
	void RestartTimer(double seconds)
	{
		StopTimer ();
		if (_livesCount < _maxLivesCount)
		{
			isTimerRunning = true;
			refillTimer = UnbiasedTime.Instance.Now().AddSeconds(seconds);
		}
	}

	public void StartInfiniteTimer(double seconds)
	{
		AddInfiniteTimer(seconds);
		WriteTimestamp("InfiniteTimer", refillTimer);

		CallOnLiveCountUpdated(_livesCount, isInfiniteTimer);
	}
	
	/// <summary>
	/// Deletes the refill stamp, fills lives and stops the refill countdown. If infinite lives are
	/// already active the seconds are added to what remains, so 300 s left plus 3600 gives 3900 s
	/// from now; otherwise they count from now.
	/// </summary>
	void AddInfiniteTimer(double seconds)
	{
		PlayerPrefs.DeleteKey("LastLifeRefillTime");
		
		AddLife(_maxLivesCount);

		isTimerRunning = false;
		if(!isInfiniteTimer)
		{
			refillTimer = UnbiasedTime.Instance.Now();
			isInfiniteTimer = true;
		}
		TimeSpan diff = (refillTimer - UnbiasedTime.Instance.Now());
			
		double TotalSeconds = diff.TotalSeconds + seconds;
	
		refillTimer = UnbiasedTime.Instance.Now().AddSeconds(TotalSeconds);
	}

	/// <summary>
	/// Persists the end time so that ReadStoredData can restore the remaining infinite time on the
	/// next launch.
	/// </summary>
	void OnApplicationQuit()
	{
		if(isInfiniteTimer)
			WriteTimestamp("InfiniteTimer", refillTimer);
	}
	
	void OnInfiniteTimeComplete()
	{
		isInfiniteTimer = false;
		CallOnLiveCountUpdated(_livesCount, isInfiniteTimer);
	}
	
	private void CallOnLiveCountUpdated(int lvsCount, bool isInfiniteLives)
	{
		if(OnLifeCountUpdatedEvent!=null)
		{
			OnLifeCountUpdatedEvent(lvsCount, isInfiniteLives);
		}
	}



	/// <summary>
	/// Re-sends the current state so a newly shown UI can sync without waiting for a change.
	/// </summary>
	public void RefreshTimerData()
	{
		if(OnLifeCountUpdatedEvent!=null)
		{
			OnLifeCountUpdatedEvent(_livesCount,isInfiniteTimer);
		}
		
		if(_livesCount >= _maxLivesCount && (!isInfiniteTimer))
		{
			if(OnLifeTimerUpdateEvent!=null)
			{
				OnLifeTimerUpdateEvent("FULL",isInfiniteTimer);
			}
		}
	}

	public void StartInfiniteTimerEvent()
	{
		if(OnLifeTimerUpdateEvent!=null)
		{
			OnLifeTimerUpdateEvent("FULL",isInfiniteTimer);
		}
	}
}
