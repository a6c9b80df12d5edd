/*
 * Drives the treasure chest on the episode screen: it picks the chest (gold, silver or wood),
 * counts down to the end of its tier and handles taps. OnEnable fixes per-episode gold and silver
 * hour thresholds in PlayerPrefs and writes them into the reward list. EnableTreasureBox then
 * decides whether to show the chest. DisplayTreasureBox reuses a stored reward type, or picks the
 * timed reward with the least time left since a stored start stamp and starts StartTimer. After a
 * pause or focus loss, the chest is re-evaluated half a second after resuming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class EpisodeTreasureDetails : MonoBehaviour
{
	int CurrentUnlockedEpisode;
	RewardTimerDetails rewardToShow;
	public EpisodeCompleteReward AllRewardsForEpisodes;
	public treasureType CurrentRewardType;
	public Transform Silver_TimerBadge, Gold_TimerBadge;
	public Text Silver_TimerText, Gold_TimerText;


	[NonSerialized]
	public bool unlockEpisode = true;
	/// <summary>
	/// True from a resume until EnableTreasureBox finishes; DisplayTreasureBox uses it to decide
	/// whether to play the chest-change animation.
	/// </summary>
	bool frompause;
	/// <summary>
	/// Set on pause or focus loss; whichever resume callback comes first clears it and schedules
	/// one refresh.
	/// </summary>
	bool pauseCalled;
	void OnEnable ()
	{
		frompause = false;
		int episodenumber = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;
		// Thresholds are set only for episodes after the first, and only when the viewed episode
		// holds the last unlocked level.
		if (episodenumber > 1 && episodenumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel)) {

			if (AllRewardsForEpisodes != null) {
				// Defaults are gold after 72 hours and silver after 72 + 48 = 120 hours.
				int goldrewarddays = 72;
				int silverrewarddays = goldrewarddays + 48;
				// On the first visit the global EpisodeUnlockReward values are read and copied to
				// episode keys. Later visits read the copies, so changing the global values leaves
				// an episode already started unchanged.
				if (!PlayerPrefs.HasKey ("Episode_" + episodenumber + "_UnlockRewards_Gold")) {
					goldrewarddays = PlayerPrefs.GetInt ("EpisodeUnlockReward_Gold", 72);
					silverrewarddays = PlayerPrefs.GetInt ("EpisodeUnlockReward_Silver", goldrewarddays + 48);
					PlayerPrefs.SetInt ("Episode_" + episodenumber + "_UnlockRewards_Gold", goldrewarddays);
					PlayerPrefs.SetInt ("Episode_" + episodenumber + "_UnlockRewards_Silver", silverrewarddays);
				} else {
					goldrewarddays = PlayerPrefs.GetInt ("Episode_" + episodenumber + "_UnlockRewards_Gold", 72);
					silverrewarddays = PlayerPrefs.GetInt ("Episode_" + episodenumber + "_UnlockRewards_Silver", silverrewarddays);
				}

				// RewardData must hold an entry for this episode. The inner Find always returns
				// false, so it only visits each reward, setting gold and silver hours and leaving
				// wood's as they are.
				AllRewardsForEpisodes.RewardData.Find ((o) => {
					return o.episodeID == episodenumber;
				}).rewardDetails.Find ((o) => {
					switch (o.rewardType) {
					case treasureType.gold:
						o.hours = goldrewarddays;
						
						break;
					case treasureType.silver:
						o.hours = silverrewarddays;
						
						break;
					case treasureType.wood:
						break;
					}
					return false;
				});
			}

		}
		EnableTreasureBox ();
	}

	void OnBecameVisible ()
	{
		if (PlayerPrefs.GetInt ("introOverForEpisode", 0) > 0 || EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber > 1) {
			if (EpisodeScreenManager.instance.gameObject.activeSelf) {
				EpisodeScreenManager.instance.OnTreasureBoxVisible ();
			}
		}
	}

	void OnBecameInvisible ()
	{
		if (PlayerPrefs.GetInt ("introOverForEpisode", 0) > 0 || EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber > 1) {
			if (EpisodeScreenManager.instance.gameObject.activeSelf) {
				EpisodeScreenManager.instance.OnTreasureBoxInVisible ();
			}
		}
	}

	void EnableTreasureBox ()
	{
		CurrentUnlockedEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel);
		if (UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel) > 1) {
			if (!EpisodeScreenManager.instance.EpisodeData._ShowTreasureAnim) {
				
				EpisodeLevels episodeDetails = UserProfile.instance.AllEpisodeLastLevelDetails.Find ((o) => {
					return o._episodeNumber == EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;
				});
				if (episodeDetails != null) {
					// Levels are numbered across episodes, e.g. last level 40 with 20 levels gives
					// a first level of 40 - 19 = 21.
					int startlevelnumber = episodeDetails._lastLevelNumber - (episodeDetails._totalLevelsInEpisode - 1);
					if (UserProfile.LastUnlokedLevel >= startlevelnumber) {
						PlayerPrefs.SetInt ("introOverForEpisode", EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
					}
				}
				

			}
		} else if (UserProfile.LastUnlokedLevel > EpisodeScreenManager.instance.Episode1TreasreIntroLevel) {
			PlayerPrefs.SetInt ("introOverForEpisode", 1);
		}

		// If the intro key equals the unlocked episode and that episode is viewed, the chest shows
		// with its timer unless the EpisdoeCompleteReward_ key is 1 or more. A viewed earlier
		// episode shows its chest without a timer, or with that key at 1 or more hides every child
		// but PopupContainer. If the intro key matches but another episode is viewed, nothing
		// changes here.
		if (PlayerPrefs.GetInt ("introOverForEpisode", 0) == CurrentUnlockedEpisode) {
			if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == CurrentUnlockedEpisode) {
				if (PlayerPrefs.GetInt ("EpisdoeCompleteReward_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, -1) < 1) {
					DisplayTreasureBox (true);
				}
			}
		} else if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber < CurrentUnlockedEpisode) {
			if (PlayerPrefs.GetInt ("EpisdoeCompleteReward_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, -1) < 1) {
				DisplayTreasureBox (false);
			} else {
				foreach (Transform child in this.transform) {
					if (!child.name.Equals ("PopupContainer")) {
						child.gameObject.SetActive (false);
					}
				}
			}
		} else {
			foreach (Transform child in this.transform) {
				if (!child.name.Equals ("PopupContainer")) {
					child.gameObject.SetActive (false);
				}
			}
		}
		frompause = false;
	}

	/// <summary>
	/// Returns the asset's own list for the episode, so edits to its entries are shared, or a new
	/// empty list when the asset or the entry is missing.
	/// </summary>
	public List<RewardTimerDetails> GetRewardsForEpisode (int episodeNo)
	{
		List<RewardTimerDetails> details = new List<RewardTimerDetails> ();
		if (AllRewardsForEpisodes != null && AllRewardsForEpisodes.RewardData.Find ((o) => {
			return o.episodeID == episodeNo;
		}) != null) {
			details = AllRewardsForEpisodes.RewardData.Find ((o) => {
				return o.episodeID == episodeNo;
			}).rewardDetails;
			return details;
		}
		return details;
	}

	public void DisplayTreasureBox (bool isCurrentEpisode = true)
	{
		bool temp = frompause;
		// Reward type stored for the viewed episode, -1 when none has been chosen.
		int RewardNumber = PlayerPrefs.GetInt ("EpisdoeCompleteReward_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_RewardType", -1);
		List<RewardTimerDetails> Rewards = GetRewardsForEpisode (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
		// For an episode earlier than the unlocked one that has a stored type, that type is shown
		// without a timer; an unmatched type gives null, which EnableTreasureType ignores.
		if (RewardNumber > -1 && EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel)) {
			rewardToShow = Rewards.Find ((o) => {
				return (int)o.rewardType == RewardNumber;
			});
			EnableTreasureType (rewardToShow);
		} else {
			string timestamp = CurrentEpisodeStartTimer ();
			if (timestamp != "0" && Rewards.Count > 0) {
				double RemainingTime = 0.0f;
				rewardToShow = null;
				if (Rewards != null && Rewards.Count > 0) {


					// Keeps the timed reward with the smallest positive time left, with 0 meaning
					// none found yet. E.g. if started 10 hours ago, gold (72h) has 62h left and
					// silver 110h, so gold wins.
					Rewards.ForEach ((RewardTimerDetails o) => {
						if (o.hours != 0) {
							double time = GetRemainingTimeForEpisode (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, o.hours);
							if (time > 0) {
								if (RemainingTime != 0 && RemainingTime > time) {
									RemainingTime = time;
									rewardToShow = o;
								} else if (RemainingTime == 0) {
									RemainingTime = time;
									rewardToShow = o;
								}
							}

						}
						
					});

					// When every timed tier has run out, the zero-hour reward is used; the list
					// must contain one, since its type is stored below.
					if (rewardToShow == null) {
						rewardToShow = Rewards.Find ((o) => {
							return o.hours == 0;
						});
					} else {
						// Stops any running countdown before starting a new one;
						// StopCoroutine(string) only stops coroutines started by name, so both
						// calls use the string form.
						StopCoroutine ("StartTimer");
						if (EpisodeScreenManager.instance.gameObject.activeSelf) {
							StartCoroutine ("StartTimer", RemainingTime);
						}
					}
					// Stored so that later visits, once this episode is no longer the unlocked
					// one, take the branch above and show the same type.
					PlayerPrefs.SetInt ("EpisdoeCompleteReward_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_RewardType", (int)rewardToShow.rewardType);
					EnableTreasureType (rewardToShow);

				}
			}
		}
		// After a resume, a stored last reward type of 1 or more that differs from the chest now
		// shown triggers the change animation.
		if (temp) {
			int lastrewardtype = PlayerPrefs.GetInt ("Episode_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_lastRewardType", -1);
			treasureType currentrewardtype = CurrentRewardType;
			if (lastrewardtype >= 1 && lastrewardtype != (int)currentrewardtype) {
				EpisodeScreenManager.instance.CallTreasureChangeAnimation (currentrewardtype, lastrewardtype);
			}
		}
	}

	/// <summary>
	/// Counts down once per second from timerRemaining, writing the time to the chest badge and the
	/// manager's timer text, then re-evaluates the chest.
	/// </summary>
	IEnumerator StartTimer (double timerRemaining)
	{
		int rewardHours = rewardToShow.hours;
		if (rewardHours != 0) {
			Text timerText;
			if (rewardToShow.rewardType == treasureType.gold) {
				timerText = Gold_TimerText;
			} else {
				timerText = Silver_TimerText;
			}
			timerText.transform.parent.gameObject.SetActive (true);
			if (PlayerPrefs.GetInt ("Episode_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_FinishedHours", -1) < rewardHours) {
				
				while (timerRemaining > 0) {
					TimeSpan time2 = TimeSpan.FromSeconds (timerRemaining);

					if (timerRemaining > 0) {
						// Hours include whole days, so 93784 seconds (1 day 2:03:04) shows as
						// 26:03:04.
						string str = string.Format ("{0:D2}:{1:D2}:{2:D2}",
							              time2.Hours + (time2.Days * 24),
							              time2.Minutes,
							              time2.Seconds);

						timerText.text = str;
						EpisodeScreenManager.instance.TreasureBoxTimer.text = str;
					}
					if (timerRemaining <= 0) {
						PlayerPrefs.SetInt ("Episode_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_FinishedHours", rewardHours);
						DisplayTreasureBox (true);
					}
					timerRemaining--;
					yield return new WaitForSeconds (1);
				}
				// Re-evaluating picks the next timed tier or the zero-hour fallback, and for a
				// timed tier starts a new countdown.
				DisplayTreasureBox (true);
			}
		}
		
	}

	/// <summary>
	/// Shows only the child for the given type, and does nothing for null or while
	/// _ShowTreasureAnim is set. Children named Gold, Silver and Wood, each with btn-Claim, must
	/// exist, or Find returns null.
	/// </summary>
	public void EnableTreasureType (RewardTimerDetails rewardDetails)
	{
		if (rewardDetails != null && !EpisodeScreenManager.instance.EpisodeData._ShowTreasureAnim) {
			treasureType type = rewardDetails.rewardType;

			// The timer badge shows only on the episode of the last unlocked level; elsewhere the
			// claim button shows instead. Wood has no timer badge.
			bool ShouldDisplayTimer = (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel)) ? true : false;
			switch (type) {
			case treasureType.gold:
				transform.Find ("Gold").gameObject.SetActive (true);
				transform.Find ("Silver").gameObject.SetActive (false);
				transform.Find ("Wood").gameObject.SetActive (false);
				Gold_TimerBadge.gameObject.SetActive (ShouldDisplayTimer);
				transform.Find ("Gold/btn-Claim").gameObject.SetActive (!ShouldDisplayTimer);
				break;
			case treasureType.silver:
				transform.Find ("Silver").gameObject.SetActive (true);
				transform.Find ("Gold").gameObject.SetActive (false);
				transform.Find ("Wood").gameObject.SetActive (false);
				Silver_TimerBadge.gameObject.SetActive (ShouldDisplayTimer);
				transform.Find ("Silver/btn-Claim").gameObject.SetActive (!ShouldDisplayTimer);
				break;
			case treasureType.wood:
				transform.Find ("Wood").gameObject.SetActive (true);
				transform.Find ("Gold").gameObject.SetActive (false);
				transform.Find ("Silver").gameObject.SetActive (false);
				transform.Find ("Wood/btn-Claim").gameObject.SetActive (!ShouldDisplayTimer);
				break;
			default:
				break;
			}
			CurrentRewardType = type;
		}
	}

	public string GetCurrentTimeStamp ()
	{
		return (UnbiasedTime.Instance.Now ().ToBinary ().ToString ());
	}

	public DateTime GetCurrentTime ()
	{
		return (UnbiasedTime.Instance.Now ());
	}



	/// <summary>
	/// The local CurrentUnlockedEpisode hides the field. The key read is always the unlocked
	/// episode's, whichever episode is viewed, and it is written only when that episode is viewed.
	/// </summary>
	public string CurrentEpisodeStartTimer ()
	{
		int CurrentUnlockedEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel);
		ShowDebugMessage ("currentepisode " + CurrentUnlockedEpisode + " , " + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
		if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == CurrentUnlockedEpisode) {
			

			ShowDebugMessage ("currentepisode start timer " + PlayerPrefs.GetString ("Episode_" + CurrentUnlockedEpisode + "_StartTime", "0") + " , " + GetCurrentTimeStamp ());
			if (PlayerPrefs.GetString ("Episode_" + CurrentUnlockedEpisode + "_StartTime", "0") == "0") {
				PlayerPrefs.SetString ("Episode_" + CurrentUnlockedEpisode + "_StartTime", GetCurrentTimeStamp ());
			}
		}
		return PlayerPrefs.GetString ("Episode_" + CurrentUnlockedEpisode + "_StartTime", "0");
	}
	void ShowDebugMessage (string message)
	{
		
	}

	/// <summary>
	/// Returns seconds until start + totalHours, clamped at 0, or -1 without a stored stamp. The
	/// stamp is the unlocked episode's; EpisodeNumber only reaches the debug message.
	/// </summary>
	public double GetRemainingTimeForEpisode (int EpisodeNumber, int totalHours)
	{
		ShowDebugMessage ("calling currentepisodestarttimer from getremainingtie forepisode " + EpisodeNumber + "," + totalHours);
		CurrentEpisodeStartTimer ();
		int CurrentUnlockedEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel);
		ShowDebugMessage ("from getremainingtie forepisode " + CurrentUnlockedEpisode + "," + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
		if (PlayerPrefs.GetString ("Episode_" + CurrentUnlockedEpisode + "_StartTime", "0") == "0") {
			return -1;
		} else {
			DateTime finalDate = ReadTimestamp (PlayerPrefs.GetString ("Episode_" + CurrentUnlockedEpisode + "_StartTime", "0"), GetCurrentTime ());
			finalDate = finalDate.AddSeconds (totalHours * 60 * 60);
			TimeSpan a = finalDate - GetCurrentTime ();
			return a.TotalSeconds > 0 ? a.TotalSeconds : 0;
		}

	}

	private DateTime ReadTimestamp (string str_time, DateTime defaultValue)
	{

		Int64 time = System.Convert.ToInt64 (str_time);
		if (time == 0) {
			return (defaultValue);
		}
		return (DateTime.FromBinary (time));
	}

	public void OnTreasureBoxTap ()
	{
		if (InputController.canInput) {
			
			InputController.Instance.DisableInputForDelay (1);
			int episodeNo = UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel);
			// Viewing the unlocked episode opens the unlock-rewards screen. Viewing an earlier
			// episode whose EpisdoeCompleteReward_ key is below 1 opens the chest when online, or
			// else shows the claim popup with UnlockEpisode off.
			if (episodeNo == EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber) {
				InputController.Instance.DisableInputForDelay (0.5f);
				StackManager.Instance.SpawnUIScreen ("EpisodeUnlockRewards");



			} else if (episodeNo > EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber) {
				if (PlayerPrefs.GetInt ("EpisdoeCompleteReward_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, -1) < 1) {

					if (UserProfile.instance.isInternetAvailable ()) {

						StartCoroutine ("OpenTreasureBoxForReward");

					} else {
						GameObject popup = StackManager.Instance.SpawnUIScreen ("CommonPopup_episodeclaim");
						if (popup != null) {
							popup.GetComponent<CommonPopup_episodeClaim> ().UnlockEpisode = false;
						}
					}
				}
			}
		}
	}

	IEnumerator OpenTreasureBoxForReward ()
	{
		unlockEpisode = false;
		InputController.Instance.DisableInputForDelay (3.0f);
		Transform EpisodeContainer = EpisodeScreenManager.instance._container_episodeContent.Find ("EpisodeContainer/EpisodeContent");
		Transform TreasureBox = EpisodeScreenManager.instance._container_episodeLevel.Find ("TreasureBox");
		ScrollRect currentScrollrect = EpisodeContainer.parent.GetComponent<ScrollRect> ();
		// Shifts the content by the chest's x position. Horizontal dragging is off during the 0.5
		// second tween and restored on completion, with the y anchor reset to 0.
		Vector3 pos = new Vector3 (EpisodeContainer.position.x - TreasureBox.transform.position.x, EpisodeContainer.position.y, EpisodeContainer.position.z);
		currentScrollrect.horizontal = false;
		EpisodeContainer.DOMove (pos, 0.5f).SetEase (Ease.Linear).OnComplete (() => {
			currentScrollrect.horizontal = true;
			((RectTransform)EpisodeContainer).anchoredPosition = new Vector2 (((RectTransform)EpisodeContainer).anchoredPosition.x, 0);
		});

		yield return new WaitForSeconds (0.8f);
		TreasureBox.gameObject.SetActive (true);
		// The first active child other than PopupContainer is the shown chest; its claim button
		// hides and its Treasure_Box animator gets CallReward.
		foreach (Transform child in TreasureBox) {
			if (child.name != "PopupContainer" && child.gameObject.activeSelf) {
				child.transform.Find ("btn-Claim").gameObject.SetActive (false);
				child.transform.Find ("Treasure_Box").GetComponent<Animator> ().SetTrigger ("CallReward");
				break;
			}
		}
	}

	void OnDisable ()
	{

	}

	void OnApplicationPause (bool pause)
	{
		if (!pause) {
			if (pauseCalled) {
				pauseCalled = false;
				frompause = true;
				Invoke ("EnableTreasureBox", 0.5f);
			}
		} else {
			pauseCalled = true;
		}
	}

	void OnApplicationFocus (bool focus)
	{
		if (focus) {
			
			if (pauseCalled) {
				pauseCalled = false;
				frompause = true;
				Invoke ("EnableTreasureBox", 0.5f);
			}
		} else {
			pauseCalled = true;
		}
	}
}
