/*
 * Decides when to start a two-day in-app offer, based on a session count and a level retry count,
 * and keeps all of its state in PlayerPrefs so that it survives restarts. Half a second after
 * Start, CallCalculateSession counts a session and schedules CheckOffers 0.2 seconds later.
 * Regaining focus counts another session, and losing focus stores the time that the next count is
 * measured against. CheckOffers classifies the user through CheckForUserType and IsOfferActive,
 * reports a running offer through InAppOfferStatus, or calls StartOffer once the thresholds for
 * that user group are met. Counting and checking do nothing until the "NotEnoughConditionTriggerd"
 * pref is 1, and they stop once "offerFinishedFor" is non-zero.
 */
using UnityEngine;
using System;

public class InAppoffersManager : Singleton<InAppoffersManager>
{
	/// <summary>
	/// Holds "none", "nonpaying" or "paying", as set by CheckForUserType. CheckOffers stops when it
	/// is "none", and StartOffer and OnOfferinappDone treat any value other than "paying" as the
	/// non-paying case.
	/// </summary>
	[HideInInspector] public string UserType = "none";

	[HideInInspector] public bool SessionStarted = false;
	/// <summary>
	/// Mirrors the "sessionCountForInappOffer" pref, and is reloaded from that pref before each
	/// use.
	/// </summary>
	[HideInInspector] public int SessionCount = 0;

	[HideInInspector] public long lastsessionTimestamp;

	[Header("Paying user")]
	public int payingSessionCountToCheck = 7;
	public int payingRetryCountToCheck = 5;

	[Header("NonPaying user")]
	public int NonpayingSessionCountToCheck = 5;
	public int NonpayingRetryCountToCheck = 5;

	/// <summary>
	/// Measured in seconds. With 120, coming back after 3 minutes counts as a new session, while
	/// coming back after 1 minute does not.
	/// </summary>
	public int sessionTimeOut = 120;

	/// <summary>
	/// 2 * 24 * 3600 = 172800 seconds, counted from the stored offer start time.
	/// </summary>
	public int offerTimeout = 2*24*3600;

	/// <summary>
	/// Arguments are (offer running, offer kind), where kind 1 is the non-paying offer and kind 2
	/// is the paying offer.
	/// </summary>
	public static event Action<bool, int> InAppOfferStatus;

	[HideInInspector]
	public bool doOpenRescueScreen;

	public void Awake()
	{
		doOpenRescueScreen = false;
	}

	/// <summary>
	/// Until the delayed launch count has run, a focus event is counted as a launch, and that
	/// launch count also schedules CheckOffers.
	/// </summary>
	bool isApplaunchDone = false;
	void Start()
	{
		Invoke("CallCalculateSession", 0.5f);
	}

	void CallCalculateSession()
	{
		CalculateSession(true);
		isApplaunchDone = true;
	}

	[HideInInspector]
	public int currentRunningOffer = 0;

	/// <summary>
	/// When no offer is running, the purchase count decides the type: 0 or less gives "nonpaying",
	/// exactly 1 gives "paying", and 2 or more gives "none". A running offer overrides the count,
	/// so its group keeps being served even after a purchase changes the count.
	/// </summary>
	public void CheckForUserType()
	{
		int TotalOfferAmount = UserProfile.GetTotalInAppCount();
		int defaultData = IsOfferActive();
		if (defaultData == 0)
		{
			if(TotalOfferAmount <= 0)
			{
				UserType = "nonpaying";
				return;
			}

			if (TotalOfferAmount > 0 && TotalOfferAmount < 2)
			{
				UserType = "paying";
			}
			else if (TotalOfferAmount >= 2)
			{
				UserType = "none";
			}
		}
		else if (defaultData == 1)
		{
			UserType = "nonpaying";
		}
		else if (defaultData == 2)
		{
			UserType = "paying";
		}
	}


	void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			if (isApplaunchDone)
			{
				CalculateSession(false);
			}
			else
			{
				CalculateSession(true);
			}
		}
		else
		{
			// Stored as a string because PlayerPrefs has no long type. CalculateSession parses it
			// back to measure the gap.
			PlayerPrefs.SetString("LastSessionTimeStamp", GetCurrentTimeStamp().ToString());
		}
	}

	/// <summary>
	/// Writes 2 for a paying user and 1 otherwise. Any non-zero value stops later session counting
	/// and offer checks, and makes IsOfferActive return 0. Listeners are then told through
	/// InAppOfferStatus with false and kind 2.
	/// </summary>
	public void OnOfferinappDone()
	{
		if (UserType == "paying")
		{
			PlayerPrefs.SetInt("offerFinishedFor", 2);
		}
		else
		{
			PlayerPrefs.SetInt("offerFinishedFor", 1);
		}

		if (InAppOfferStatus != null)
		{
			InAppOfferStatus(false, 2);
		}
	}

	/// <summary>
	/// Returns whole seconds since the Unix epoch in UTC; the cast drops the fraction.
	/// </summary>
	public long GetCurrentTimeStamp()
	{
		DateTime unixStart = new DateTime(1970, 1, 1);
		long unixTimeStampInTicks = (long)(DateTime.UtcNow.Subtract(unixStart).TotalSeconds);
		long timestamp = (long)unixTimeStampInTicks;

		return timestamp;
	}

	/// <summary>
	/// The paying start time is checked first, and the non-paying key is read only when no paying
	/// start time is stored. Example: start 100000, now 200000, gap 100000 &lt; 172800, so the
	/// result is 2. An expired or unparsable start time falls through to 0.
	/// </summary>
	public int IsOfferActive()
	{
		if (PlayerPrefs.GetInt("offerFinishedFor", 0) != 0)
		{
			currentRunningOffer = 0;
			return 0;
		}

		long currenttime = GetCurrentTimeStamp();
		long starttime;
		if (PlayerPrefs.GetString("payingOfferStartTime", "0") != "0")
		{
			long.TryParse(PlayerPrefs.GetString("payingOfferStartTime", "0"), out starttime);
			if ((currenttime - starttime) < offerTimeout)
			{
				currentRunningOffer = 2;
				return 2;
			}
		}
		else if (PlayerPrefs.GetString("nonPayingOfferStartTime", "0") != "0")
		{
			long.TryParse(PlayerPrefs.GetString("nonPayingOfferStartTime", "0"), out starttime);
			if ((currenttime - starttime) < offerTimeout)
			{
				currentRunningOffer = 1;
				return 1;
			}
		}

		currentRunningOffer = 0;
		return 0;
	}

	/// <summary>
	/// The stored last timestamp defaults to "0", which makes the first gap huge, so the first
	/// count always increments. Only launch calls schedule CheckOffers; calls on returning to focus
	/// only count.
	/// </summary>
	void CalculateSession(bool FromAppLaunch = false)
	{
		bool IsRestoringPurchase = false;
		if (!IsRestoringPurchase)
		{	
			if (PlayerPrefs.GetInt("NotEnoughConditionTriggerd",0) != 1)
			{
				return;
			}

			if (PlayerPrefs.GetInt("offerFinishedFor", 0) == 0)
			{
				long LastSessionTimeStamp = 0;
				long.TryParse(PlayerPrefs.GetString("LastSessionTimeStamp", "0"), out LastSessionTimeStamp);
				SessionCount = PlayerPrefs.GetInt("sessionCountForInappOffer", 0);

				long currenttimestamp = GetCurrentTimeStamp();
				
				long TimePassed = currenttimestamp - LastSessionTimeStamp;
				if (TimePassed > sessionTimeOut)//120
				{
					SessionCount++;
				}

				// Saved even when unchanged, so the pref and the field stay in step.
				PlayerPrefs.SetInt("sessionCountForInappOffer", SessionCount);



				if (FromAppLaunch)
				{
					Invoke("CheckOffers",0.2f);
				}
			}
		}
	}

	/// <summary>
	/// An offer that has already started is either expired here, which stores the finished kind and
	/// notifies with false, or reported as running with true. When no offer has started, the
	/// session and retry thresholds for the user group decide whether StartOffer runs.
	/// </summary>
	public void CheckOffers()
	{
		bool IsRestoringPurchase = false;
		if (!IsRestoringPurchase)
		{
			if (PlayerPrefs.GetInt("NotEnoughConditionTriggerd", 0) != 1)
			{
				return;
			}

			if (PlayerPrefs.GetInt("offerFinishedFor", 0) == 0)
			{
				CheckForUserType();

				if (UserType != "none")
				{
					// Both expiry checks below use a strictly greater gap than offerTimeout.
					long currenttimestamp = GetCurrentTimeStamp();
					bool makeNonPaywall = true;
					if (PlayerPrefs.GetInt("offerFinishedFor", 0) > 0)
					{
						if (PlayerPrefs.GetInt("offerFinishedFor", 0) == 2)
						{
							makeNonPaywall = false;
						}
					}
					else if (UserType == "paying" ? PlayerPrefs.GetString("payingOfferStartTime", "0") != "0" : PlayerPrefs.GetString("nonPayingOfferStartTime","0") != "0")
					{
						currenttimestamp = GetCurrentTimeStamp();
						if (UserType == "paying")
						{
							long starttimestamp = 0;
							long.TryParse(PlayerPrefs.GetString("payingOfferStartTime", "0"), out starttimestamp);
							if (currenttimestamp - starttimestamp > offerTimeout)
							{
								PlayerPrefs.SetInt("offerFinishedFor", 2);
								if (InAppOfferStatus != null)
								{
									InAppOfferStatus(false, 2);
								}

								makeNonPaywall = false;
							}
							else
							{
								if (InAppOfferStatus != null)
								{
									InAppOfferStatus(true, 2);
								}
							}
						}
						else if (UserType == "nonpaying")
						{
							long starttimestamp = 0;
							long.TryParse(PlayerPrefs.GetString("nonPayingOfferStartTime", "0"), out starttimestamp);
							if (currenttimestamp - starttimestamp > offerTimeout)
							{
								PlayerPrefs.SetInt("offerFinishedFor", 1);
								if (InAppOfferStatus != null)
								{
									InAppOfferStatus(false, 1);
								}
								makeNonPaywall = false;
							}
							else
							{
								if (InAppOfferStatus != null)
								{
									InAppOfferStatus(true, 1);
								}
							}
						}
					}

					// Still true when no offer has started or the current offer is still running.
					// StartOffer keeps an existing start time, so passing the thresholds again
					// does not extend a running offer.
					if (makeNonPaywall)
					{
						int retryCount = 0;
						// Retries are taken from the easy-difficulty counter of the last unlocked
						// level.
						retryCount = UserProfile.instance.GetLevelData(UserProfile.LastUnlokedLevel, false).EasyLevelRetry;
						SessionCount = PlayerPrefs.GetInt("sessionCountForInappOffer", 0);

						if (UserType == "paying")
						{
							// With the defaults, a paying user needs at least 7 sessions and at
							// least 5 retries.
							if (SessionCount >= payingSessionCountToCheck && retryCount >= payingRetryCountToCheck)
							{
								StartOffer();
							}
						}
						else
						{
							if (SessionCount >= NonpayingSessionCountToCheck && retryCount >= NonpayingRetryCountToCheck)
							{
								StartOffer();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Only records the start time and raises no event; the running offer is first reported by a
	/// later CheckOffers call.
	/// </summary>
	void StartOffer()
	{
		long offerStarttime = GetCurrentTimeStamp();
		if (UserType == "paying")
		{
			if (PlayerPrefs.GetString("payingOfferStartTime", "0") == "0")
			{
				PlayerPrefs.SetString("payingOfferStartTime", offerStarttime.ToString());
			}
		}
		else
		{
			if (PlayerPrefs.GetString("nonPayingOfferStartTime", "0") == "0")
			{
				PlayerPrefs.SetString("nonPayingOfferStartTime", offerStarttime.ToString());
			}
		}
	}
}
