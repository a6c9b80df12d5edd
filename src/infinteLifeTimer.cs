/*
 * Counts down an infinite-lives period in a coroutine. While Difference is positive it swaps the
 * normal lives UI for a timer readout, and when the count is used up it restores that UI and
 * records the state as ended. The coroutine is restarted on enable, on a locale change and by
 * OnInfiteTimeStart. It is stopped on disable and while the app is paused or unfocused.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class infinteLifeTimer : MonoBehaviour {

	[Header(" Things To Enable")]
	public Text InfinteLifeTime;
	public Image InfinteIcon;
	public GameObject Timerbar;

	[Header(" Things To Disable")]
	public Text LivesCount;
	public GameObject LivesBgPanel;
	public GameObject PlusBtn;
	public GameObject FullText;

	float Difference;
	/// <summary>
	/// Shared by the focus and pause callbacks so each pause or resume transition stops or starts
	/// the timer only once, even when both callbacks fire.
	/// </summary>
	bool PauseCalled=false;
	void OnEnable()
	{
		StartCoroutine("StartTimer");
		LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
	}

	public void OnInfiteTimeStart()
	{
		// Stopping first keeps two copies of the coroutine from counting down together.
		StopCoroutine("StartTimer");
		StartCoroutine("StartTimer");
	}

	void OnLocaleChanged(Locale obj)
	{
		StopCoroutine ("StartTimer");
		StartCoroutine ("StartTimer");
	}

	void OnDisable()
	{
		StopCoroutine("StartTimer");
		LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
	}
	
	void OnApplicationFocus(bool focus)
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
	
	void OnApplicationPause(bool ispaused)
	{
		if(ispaused)
		{
			if(!PauseCalled)
			{
				PauseCalled = true;
				CallFromPause(ispaused);
			}
		}
		else
		{
			if(PauseCalled)
			{
				PauseCalled = false;
				CallFromPause(ispaused);
			}
		}
	}
	
	void CallFromPause(bool IsPaused){
		if(IsPaused){
			StopCoroutine("StartTimer");
		}else{
			StartCoroutine("StartTimer");
		}
	}
	
	IEnumerator StartTimer()
	{
		if (Difference > 0) 
		{
			LivesCount.gameObject.SetActive(false);
			LivesBgPanel.SetActive (false);
			PlusBtn.SetActive (false);
			FullText.SetActive (false);
			InfinteLifeTime.gameObject.SetActive (true);
			InfinteIcon.gameObject.SetActive (true);
			Timerbar.gameObject.SetActive (true);

			while (Difference > 0) {
				yield return new WaitForSeconds (1.0f);
				// Days are folded into hours, so 90061 seconds (1 day, 1 h, 1 min, 1 s) shows as
				// "25:01:01".
				TimeSpan t = TimeSpan.FromSeconds(Difference);
				
				// Format as you want, the timespan structure contains all components (days, hours, minutes, secs, ms).
				InfinteLifeTime.text= string.Format("{0:D2}:{1:D2}:{2:D2}", 
			              t.Hours +( t.Days*24), 
			              t.Minutes, 
			              t.Seconds);
				Difference--;
			}
		} 
		// Also reached at once when Difference starts at zero or below, so the normal lives UI is
		// shown.
		if(Difference <= 0)
		{
			PlayerPrefs.SetString("InfinteEnergyTimerState","ended");
			InfinteLifeTime.gameObject.SetActive(false);
			InfinteIcon.gameObject.SetActive(false);
			Timerbar.gameObject.SetActive(false);
			LivesCount.gameObject.SetActive(true);
			LivesBgPanel.SetActive (true);
			PlusBtn.SetActive (true);
			FullText.SetActive (true);
		}
	}
}
