/*
 * Counts an offer's remaining seconds down once per second and publishes them as HH:MM:SS through
 * a static event. At zero it stops, destroys its GameObject, and OnDisable then resets the offer
 * data. A pause schedules a notification, and a resume subtracts the whole seconds spent away.
 */
using UnityEngine;
using System;

public class TimerController : MonoBehaviour {

	#region Variables
	float pauseTime;
	float resumeTime;

    public double OfferRemainingTime=0;
	#endregion

	#region UnityDelegates
	void Awake ()
	{
	}
	#endregion

	public static event Action<string> OfferTimerUpdateEvent;

	#region timer

	/// <summary>
	/// Cancelling first keeps a single repeating call, so repeated starts don't speed up the
	/// countdown.
	/// </summary>
	public void StartTimer()
	{
		if (IsInvoking ("CalculateTimer")) 
		{
			CancelInvoke ("CalculateTimer");
			InvokeRepeating ("CalculateTimer", 0.0f, 1f);
		}
		else
		{
			InvokeRepeating ("CalculateTimer", 0.0f, 1f);
		}
	}

	void CalculateTimer()
	{
		OfferRemainingTime--;
		UpdateTimer ();
		if (OfferRemainingTime <= 0) 
		{
			OfferRemainingTime = 0;
			CancelInvoke ("CalculateTimer");
			Destroy (this.gameObject);
		}
	}

	void OnDisable()
	{
		// Zero follows the countdown's clamp, so disabling mid-offer keeps the data.
		if (OfferRemainingTime == 0) {
			Singleton<DataBaseManager>.Instance.ResetOfferData();
		}
	}

	void UpdateTimer()
	{
		if (OfferTimerUpdateEvent != null) 
		{
			// Example: 3725 seconds gives 01:02:05 (3725/3600=1, 125/60=2, 125%60=5).
			OfferTimerUpdateEvent ((((int)OfferRemainingTime / 3600)).ToString ("00") + ":" + (((int)OfferRemainingTime % 3600) / 60).ToString ("00") + ":" + (((int)OfferRemainingTime % 3600) % 60).ToString ("00"));
		}
	}

	void OnApplicationPause(bool isPause)
	{
		if (isPause) 
		{
			pauseTime = Time.realtimeSinceStartup;
			Singleton<OfferController>.Instance.SetOfferNotification(OfferRemainingTime);
		}
		else
		{
			resumeTime = Time.realtimeSinceStartup;
			// pauseTime is reset to 0, so one pause subtracts once; 12.7 s away subtracts 12.
			if (pauseTime > 0)
			{
				OfferRemainingTime = OfferRemainingTime - (Mathf.Floor (resumeTime - pauseTime));
				pauseTime = 0;
			}
		}
	}

	#endregion
}
