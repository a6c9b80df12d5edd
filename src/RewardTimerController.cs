/*
 * Runs a claim cooldown of TotalRefillTimeinSeconds, stored in PlayerPrefs under a key built from
 * PrefsString, so instances with different PrefsString values keep separate timers. onCliamPresss
 * stamps the current time, and ReadStoredData works out how much of the cooldown remains.
 * UpdateTimer ticks once a second until the countdown ends, then deletes the key and cancels
 * itself. Resuming from pause rereads storage.
 */
using UnityEngine;
using System;

public class RewardTimerController : MonoBehaviour {

	public int TotalRefillTimeinSeconds;
	TimeSpan lifeRefillTime;
	bool isTimerRunning;
	DateTime refillTimer;
	public string PrefsString = string.Empty;
	
	void Start ()
	{
		lifeRefillTime = TimeSpan.FromSeconds(TotalRefillTimeinSeconds);
		ReadStoredData();
	}

	public void onCliamPresss()
	{
		WriteTimestamp("Last"+PrefsString+"RefillTime", UnbiasedTime.Instance.Now());
		ReadStoredData();
	}
	
	void ReadStoredData()
	{
		StopTimer ();

		if(IsInvoking("UpdateTimer"))
			CancelInvoke("UpdateTimer");
		
		// A missing key is seeded with the current time, so a first read starts a full-length
		// countdown.
		DateTime lastLifeRefillTime = ReadTimestamp("Last"+PrefsString+"RefillTime", UnbiasedTime.Instance.Now());
		TimeSpan diff = UnbiasedTime.Instance.Now() - lastLifeRefillTime;
		
		int livesToRestore = (int)((int)diff.TotalSeconds / lifeRefillTime.TotalSeconds);	// full refills since last check

		// At least one full period has passed, so the cooldown is over: the key is removed and no
		// countdown runs.
		if(livesToRestore > 0)
		{
			PlayerPrefs.DeleteKey("Last"+PrefsString+"RefillTime");
		}
		else
		{
			int timeFromLastLifeRefill = Mathf.RoundToInt((float)(diff.TotalSeconds % lifeRefillTime.TotalSeconds));	// differenct in time (from last refill)
			
			Debug.Log(diff.TotalSeconds+" :: "+lifeRefillTime.TotalSeconds);
			Debug.Log(timeFromLastLifeRefill);
		
			if(!IsInvoking("UpdateTimer"))
				InvokeRepeating("UpdateTimer", 0, 1);
			
			// Sets the remaining time: with 3600 s total and 1000 s elapsed, the countdown is 2600
			// s.
			StartTimer(lifeRefillTime.TotalSeconds-timeFromLastLifeRefill);			// diff in time
		}
	}

	void UpdateTimer()
	{	
		if(isTimerRunning)
		{
			TimeSpan diff = (refillTimer - UnbiasedTime.Instance.Now());
			// Only minutes and seconds go into the logged text.
			string display = string.Format("{1:D2}:{2:D2}",diff.Hours,diff.Minutes,diff.Seconds);
			Debug.Log(display);
			if(diff.TotalSeconds <= 0)
			{
				PlayerPrefs.DeleteKey("Last"+PrefsString+"RefillTime");
				StopTimer();
				if(IsInvoking("UpdateTimer"))
					CancelInvoke("UpdateTimer");
			}
		}
		else
		{
			if(IsInvoking("UpdateTimer"))
				CancelInvoke("UpdateTimer");
		}
	}

	void OnApplicationPause(bool paused)
	{
		if(!paused)
		{
			ReadStoredData();
			
			if(!IsInvoking("UpdateTimer"))
				InvokeRepeating("UpdateTimer", 0, 1);
		}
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

	DateTime ReadTimestamp(string key, DateTime defaultValue)
	{
		long tempData = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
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
}
