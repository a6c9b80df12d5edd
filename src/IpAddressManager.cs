/*
 * Keeps a UTC clock that is seeded from the Date header of an HTTP response, and classifies the
 * device as Local or Live by comparing the trimmed response body with a fixed list. OnEnable seeds
 * the clock from device time and starts CheckForLocalUser, which waits for GetIpAddress and then
 * hands the user type to an optional callback. After the request, the clock advances one second
 * per second through InvokeRepeating, and focus changes add the whole seconds spent out of focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IpAddressManager : Singleton<IpAddressManager>
{
	public enum GameUser
	{
		NotDefined = default(int),
		Local,
		Live
	}

	/// <summary>
	/// The clock value that GetCurrentServerTime returns.
	/// </summary>
	private DateTime newServerTime;
	private float seconds;
	private float pauseStartTime;
	private float pauseEndTime;

	public GameUser gameUserType;
	/// <summary>
	/// True while the clock runs from the device's UTC time, false once a server date was read.
	/// </summary>
	public bool isLocalTimeUsed = true;

	private List<string> localIpAddress = new List<string>();

	private void OnEnable()
	{
		newServerTime = DateTime.UtcNow;
		localIpAddress.Add("203.0.113.10");
		localIpAddress.Add("203.0.113.11");
		localIpAddress.Add("203.0.113.12");
		localIpAddress.Add("203.0.113.13");
		localIpAddress.Add("203.0.113.14");
		localIpAddress.Add("203.0.113.15");
		StartCoroutine(CheckForLocalUser());
	}

	public void SetServerTime(DateTime awsTime)
	{
	}

	public DateTime GetCurrentServerTime()
	{
		return newServerTime;
	}

	private IEnumerator GetIpAddress()
	{
		string url = "http://ipcheck.example/myip/";

		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			newServerTime = DateTime.MinValue;
			isLocalTimeUsed = false;
			if (www.responseHeaders.Count > 0)
			{
				foreach (KeyValuePair<string, string> entry in www.responseHeaders)
				{
					// Header keys are matched case-insensitively by substring; if several keys
					// match, the last one wins.
					if (entry.Key.ToLower().Contains("date"))
					{
						newServerTime = DateTime.Parse(entry.Value);
						newServerTime = newServerTime.ToUniversalTime();
					}
				}
			}
			else
			{
				newServerTime = DateTime.UtcNow;
				isLocalTimeUsed = true;
			}

			if (localIpAddress.Contains(www.text.Trim()))
			{
				gameUserType = GameUser.Local;
			}
			else
			{
				gameUserType = GameUser.Live;
			}
		}
		else
		{
			newServerTime = DateTime.UtcNow;
			isLocalTimeUsed = true;
		}
		// Cancelling first keeps repeated requests from stacking several one-second tickers on the
		// same clock.
		if (IsInvoking("UpdateSeconds"))
		{
			CancelInvoke("UpdateSeconds");            
		}
		seconds = 0f;
		InvokeRepeating("UpdateSeconds", 1.0f, 1.0f);
	}

	private void UpdateSeconds()
	{
		newServerTime = newServerTime.AddSeconds(1);
	}

	private float GetSeconds()
	{
		return seconds;
	}

	public IEnumerator CheckForLocalUser(Action<GameUser> callback = null)
	{
		yield return GetIpAddress();
		if (callback != null)
		{
			callback(gameUserType);
		}
	}

	private void OnApplicationFocus(bool isFocus)
	{
		if (isFocus)
		{
			// Both ends are floored to whole seconds: losing focus at 100.7 and regaining it at
			// 160.2 adds 160 − 100 = 60 seconds.
			pauseEndTime = Mathf.Floor(Time.realtimeSinceStartup);
			newServerTime = newServerTime.AddSeconds(pauseEndTime - pauseStartTime);
		}
		else
		{
			pauseStartTime = Mathf.Floor(Time.realtimeSinceStartup);
		}
	}
}
