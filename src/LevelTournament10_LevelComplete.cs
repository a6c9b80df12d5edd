/*
 * Runs the level-complete screen for a tournament level. Each time it is shown, OnEnable logs the
 * screen, fades the music in, blocks input briefly, adds a life, moves tournament unlock progress
 * forward when the last unlocked level was finished, and fills in the title and score. The Next,
 * Close, Rate and Share handlers block input, play tap feedback and then act 0.5 s later through
 * Invoke. The share flow can pass through a Facebook login, using a login event that OnEnable
 * subscribes and OnDisable removes. OnDisable undoes the screen's visual and score state, so the
 * next showing starts clean. The static pressedNext, playLevelWithoutEpisode and levData hold
 * state that other code can read or set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LannoLin;
using System.Collections.Generic;
using DG.Tweening;
using System;
using LannoLin.Controllers;

public class LevelTournament10_LevelComplete : MonoBehaviour
{
	public Text levelTitle;
	public Animator StarAnimations;
	public Transform star1;
	public Transform star2;
	public Transform star3;
	/// <summary>
	/// The "star-active" child of each star, cached in Awake. These are the objects that get
	/// tweened, hidden and put back in place.
	/// </summary>
	Transform starparticle1;
	Transform starparticle2;
	Transform starparticle3;

	/// <summary>
	/// Only each curve's start point, GetPoint(0f), is read here, to snap a star-active object back
	/// to where it starts.
	/// </summary>
	BezierCurve curve1;
	BezierCurve curve2;

	BezierCurve curve3;
	public Transform displayGameplayMode;
	public Text ScoreTitleText;
	public Text ScoreText;
	public AudioClip starSound;
	/// <summary>
	/// Cleared on every enable and set only in the Next path, just before the delayed close.
	/// </summary>
	public static bool pressedNext = false;
	/// <summary>
	/// Copy of UserProfile.CurrentLevel taken in OnEnable. Brag and share text keep the finished
	/// level even after Next calls SetCurrentLevel.
	/// </summary>
	int GetCurrentLevel = 1 ;
	private bool isShareButtonClick = false;
	bool LevelUpdated;
	List<int> RateUsPopupFrequency;
	List<int> RateUsButtonFrequency;
	List<int> FacebookPopupFrequency;
	   
	/// <summary>
	/// 0 means no share started, 1 means the share dialog was opened, 2 means the share finished.
	/// OnDisable records an unfinished share only while this is still 1.
	/// </summary>
	int facebooksharestatus = 0;
	float AnimationTime = 1.2f;

	/// <summary>
	/// Lets only the first like or dislike of each showing through. It is reset in OnDisable.
	/// </summary>
	bool isLevelStatusReceived = false;

	/// <summary>
	/// Star result for the level. When it is null, StopStarAnimation and StarAnimation treat the
	/// level as having one star.
	/// </summary>
	public static LevelData levData = null;



	void Awake()
	{
		// Points the canvas at the UI camera, then caches each star's active child and curve once,
		// since the same objects are reused on every showing.
		this.GetComponent<Canvas>().worldCamera = GameUIController.Instance.UICamera;
		starparticle1 = star1.Find("star-active");
		starparticle2 = star2.Find("star-active");
		starparticle3 = star3.Find("star-active");

		curve1 = star1.GetComponent<BezierCurve>();
		curve2 = star2.GetComponent<BezierCurve>();
		curve3 = star3.GetComponent<BezierCurve>();
	}

	void Start()
	{
		// The Contains check stops a second entry for this object, as judged by PrespawedScreen's
		// equality.
		PrespawedScreen screenDetails = new PrespawedScreen(this.gameObject,false);
		if (!StackManager.Instance.prespawedScreens.Contains(screenDetails))
		{
			StackManager.Instance.prespawedScreens.Add(screenDetails);
		}
	}
	bool disableStartCalled = false;
	/// <summary>
	/// Set true by Next. Close sets it false only when an episode screen exists.
	/// </summary>
	public static bool playLevelWithoutEpisode = false;
	void OnEnable()
	{
		FirebaseController.analytics.LogScreenName(ScreenName.level_10_levelcomplete.ToString());
	   
		if (AudioManager.isMusicEnabled)
		{
			transform.GetComponent<AudioSource>().Play();
			// Play starts at the source's current volume, so volume drops to 0 at once and iTween
			// raises it linearly to 1 over GamePlay.TimeDecreaseFactor seconds.
			transform.GetComponent<AudioSource>().volume = 0;
			iTween.AudioTo(gameObject, iTween.Hash("audiosource", transform.GetComponent<AudioSource>(), "volume", 1.0f, "time", GamePlay.TimeDecreaseFactor * 1, "easetype", iTween.EaseType.linear));
		}
		pressedNext = false;
		// Input is blocked during the entry, and DisableInputForDelay(1) puts a one-second timed
		// block on top of that.
		InputController.Instance.DisableInput();
		GetCurrentLevel = UserProfile.CurrentLevel;
		InputController.Instance.DisableInputForDelay(1);
		isShareButtonClick = false;
		// Subscribed on each enable and removed in OnDisable, so repeated showings do not stack
		// handlers.
		FacebookManager.OnLoginCompleted += OnLoginCompleted;
		GamePlayUI.instance.gameplayBG.Stop();
		levelTitle.setTextWithID("txtEvent_levelComplete");

		LifeController.Instance.AddLife(1);
		LifeController.Instance.RefreshTimerData();

		// Runs SetTitleText at once, then writes the score again 0.1 s later if levData is set.
		StartCoroutine("UpdateLevelData");

		// Progress moves only when the finished level is the last unlocked one and below the
		// tournament's total. For example, with 10 levels and CurrentLevelProgress 4, finishing
		// level 4 raises progress to 5 and saves 5 as the unlocked level, while finishing level 10
		// changes nothing.
		if (EpisodeScreenManager.instance != null && UserProfile.CurrentLevel == UserProfile.Theme_LastUnlokedLevel && UserProfile.CurrentLevel < LevelTournamentManager.Instance.CurrentTournamentDetails.totalLevels)
		{
			EpisodeScreenManager.instance.EpisodeData._unlockLevel = true;
			LevelTournamentManager.Instance.CurrentLevelProgress++;
			UserProfile.SetThemeLastUnlokedLevel(LevelTournamentManager.Instance.CurrentLevelProgress);
		}

		OrientationDetector.OnOrientationChanged += HandleOnOrientationChangedLevelComplete;
		// GamePlayUI's isPowerInUse is cleared 1 s after the screen appears.
		Invoke("SetUnlockOrientation",1f);
		StartCoroutine("Enableparticle");
		facebooksharestatus = 0;
		ScoreText.text = GameProcess.instance.TotalLevelScore.ToString();
	}
	/// <summary>
	/// Shows the level complete particle from 1 s to 2.5 s after the coroutine starts.
	/// </summary>
	IEnumerator Enableparticle()
	{
		yield return new WaitForSeconds(1);
		transform.GetChild(0).Find("level complete particle").gameObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		transform.GetChild(0).Find("level complete particle").gameObject.SetActive(false);
	}
	IEnumerator EnableStarParticle(Transform star)
	{
		// With AnimationTime 1.2 the burst appears at 1.1 s, just before the star's move ends.
		yield return new WaitForSeconds(AnimationTime - 0.1f);
		star.Find("starParticle").gameObject.SetActive(true);
	}

	/// <summary>
	/// Cuts the star effects short before the screen closes. It stops tweens, hides trails and
	/// bursts, and snaps each earned star-active object to its curve start with unit scale and zero
	/// rotation. Z comes from the object's current position, so only x and y move. Star 1 resets
	/// when levData is null or has one star or more, while stars 2 and 3 need levData with that
	/// many stars.
	/// </summary>
	void StopStarAnimation()
	{
		// StopCoroutine with a string only stops coroutines that were started with the same string
		// name.
		StopCoroutine("EnableStarParticle");
		transform.GetChild(0).Find("level complete particle").gameObject.SetActive(false);
		iTween.Stop(starparticle1.gameObject);
		iTween.Stop(starparticle2.gameObject);
		iTween.Stop(starparticle3.gameObject);
		starparticle1.Find("star_trail").gameObject.SetActive(false);
		starparticle2.Find("star_trail").gameObject.SetActive(false);
		starparticle3.Find("star_trail").gameObject.SetActive(false);
		star1.Find("starParticle").gameObject.SetActive(false);
		star2.Find("starParticle").gameObject.SetActive(false);
		star3.Find("starParticle").gameObject.SetActive(false);
		float Z = starparticle1.position.z;
		if (levData == null || levData.LevelStar >= 1)
		{
			starparticle1.transform.position = new Vector3(curve1.GetPoint(0f).x, curve1.GetPoint(0f).y, Z);
			starparticle1.transform.localScale = Vector3.one;
			starparticle1.transform.eulerAngles = Vector3.zero;
		}
		if (levData != null && levData.LevelStar >= 2)
		{
			Z = starparticle2.position.z;
			starparticle2.transform.position = new Vector3(curve2.GetPoint(0f).x, curve2.GetPoint(0f).y, Z);
			starparticle2.transform.localScale = Vector3.one;
			starparticle2.transform.eulerAngles = Vector3.zero;
		}
		if (levData != null && levData.LevelStar >= 3)
		{
			Z = starparticle3.position.z;
			starparticle3.transform.position = new Vector3(curve3.GetPoint(0f).x, curve3.GetPoint(0f).y, Z);

			starparticle3.transform.localScale = Vector3.one;
			starparticle3.transform.eulerAngles = Vector3.zero;
		}

	}

	/// <summary>
	/// Takes a star index from 1 to 3. It hides that star's trail, and when the index matches
	/// levData.LevelStar it turns off override sorting on the StarAnimations canvas, so the last
	/// earned star gives up its sorting override. It then shakes the content root by 0.05 in x and
	/// y.
	/// </summary>
	void OnStarAnimationComplete(int CompleteAnimation)
	{
		Transform obj = null;
		switch (CompleteAnimation)
		{
		case 1:
			obj = star1.Find("star-active/star_trail");
			break;
		case 2:
			obj = star2.Find("star-active/star_trail");
			break;
		case 3:
			obj = star3.Find("star-active/star_trail");
			break;
		default:
			break;
		}

		if (levData.LevelStar == CompleteAnimation)
		{
			StarAnimations.GetComponent<Canvas>().overrideSorting = false;
		}
		obj.gameObject.SetActive(false);

		iTween.ShakePosition(transform.GetChild(0).gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "speed", GamePlay.SpeedIncreaseFactor * .05f, "easeType", iTween.EaseType.easeOutCirc));
	}

	/// <summary>
	/// Shows the earned stars one by one. Each star gets its star_levelComplete image, its sound
	/// 0.3 s later if sound is on, and its active object 0.3 s after that, in the same frame as the
	/// next star's image. Three stars take 7 waits of 0.3 s, or 2.1 s. Two stars take 1.5 s, and
	/// one star takes 0.9 s.
	/// </summary>
	IEnumerator StarAnimation()
	{
		if (levData != null)
		{
			if (levData.LevelStar == 3)
			{
				yield return new WaitForSeconds(0.3f);
				star1.Find("star_levelComplete").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if (AudioManager.isSoundEnabled)
				{
					ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
				}

				yield return new WaitForSeconds(0.3f);
				star1.Find("star-active").gameObject.SetActive(true);

				star2.Find("star_levelComplete").gameObject.SetActive(true);

				yield return new WaitForSeconds(0.3f);
				if (AudioManager.isSoundEnabled)
				{
					ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
				}

				yield return new WaitForSeconds(0.3f);
				star2.Find("star-active").gameObject.SetActive(true);

				star3.Find("star_levelComplete").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if (AudioManager.isSoundEnabled)
				{
					ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
				}
				
				yield return new WaitForSeconds(0.3f);
				star3.Find("star-active").gameObject.SetActive(true);


			}
			else if (levData.LevelStar == 2)
			{

				yield return new WaitForSeconds(0.3f);
				star1.Find("star_levelComplete").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if (AudioManager.isSoundEnabled)
				{
					ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
				}
				yield return new WaitForSeconds(0.3f);

				star1.Find("star-active").gameObject.SetActive(true);

				star2.Find("star_levelComplete").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if (AudioManager.isSoundEnabled)
				{
					ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
				}
				yield return new WaitForSeconds(0.3f);
				star2.Find("star-active").gameObject.SetActive(true);

			}

			else
			{
				// Any LevelStar other than 2 or 3, 0 included, ends up here and shows one star.
				yield return new WaitForSeconds(0.3f);
				star1.Find("star_levelComplete").gameObject.SetActive(true);
				yield return new WaitForSeconds(0.3f);
				if (AudioManager.isSoundEnabled)
				{
					ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
				}
				yield return new WaitForSeconds(0.3f);
				star1.Find("star-active").gameObject.SetActive(true);
			}
		}
		else
		{
			yield return new WaitForSeconds(0.3f);
			star1.Find("star_levelComplete").gameObject.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			if (AudioManager.isSoundEnabled)
			{
				ExtentionMenthods.audioSource(transform).PlayOneShot(starSound);
			}
			yield return new WaitForSeconds(0.3f);
			star1.Find("star-active").gameObject.SetActive(true);
		}
	}
	void SetUnlockOrientation()
	{
		GamePlayUI.instance.isPowerInUse = false;
	}

	/// <summary>
	/// Empty. It is still subscribed in OnEnable and removed in OnDisable.
	/// </summary>
	public void HandleOnOrientationChangedLevelComplete(ScreenOrientation obj)
	{
	}

	/// <summary>
	/// Shows the score label and hides the reward text, title and image beside it. On the
	/// tournament's last level Next is hidden. Rate is hidden in both branches, and Share is hidden
	/// when Facebook is unavailable.
	/// </summary>
	public void SetTitleText()
	{
		LocalizationExtention.setTextWithID(ScoreTitleText, "txt_score");
		ScoreTitleText.transform.parent.Find("Text-Reward").gameObject.SetActive(false);
		ScoreTitleText.transform.parent.Find("Text-RewardTitle").gameObject.SetActive(false);
		ScoreTitleText.transform.parent.Find("Image").gameObject.SetActive(false);

		Transform bottomPanel = transform.Find("LevelComplete-Content/MainContent/Bottom-Panel");

		if (UserProfile.CurrentLevel == LevelTournamentManager.Instance.CurrentTournamentDetails.totalLevels)
		{
			bottomPanel.Find("btn-next").gameObject.SetActive(false);
			bottomPanel.Find("btn-rate").gameObject.SetActive(false);
		}
		else
		{
			bottomPanel.Find("btn-rate").gameObject.SetActive(false);
			bottomPanel.Find("btn-next").gameObject.SetActive(true);
		}
			
		if (!Constants.isFacebookAvaiable)
		{
			bottomPanel.Find("btn-share").gameObject.SetActive(false);
		}
	}


	public void EnableMole()
	{
	}

	public IEnumerator UpdateLevelData()
	{
		SetTitleText();
		yield return new WaitForSeconds(0.1f);
		if (levData != null)
		{
			ScoreText.text = GameProcess.instance.TotalLevelScore.ToString();
		}
	}

	string GetCurrentTimeStamp()
	{
		// ToBinary packs the DateTime's ticks and kind into one long, which is returned as decimal
		// text.
		return UnbiasedTime.Instance.Now().ToBinary().ToString();
	}

	/// <summary>
	/// Decides whether to show the ahead-of-friends screen. It needs Facebook, the player's own
	/// entry in the friends list, internet, a level above the saved BragLevel, and a level other
	/// than UserProfile.TotalLevels.
	/// </summary>
	public void BragFriend()
	{
		PlayerPrefs.SetInt("AllowBrag", 0);
		int meId = FacebookManager.Instance.lstPlayingFriendsData.FindIndex(f => f.id == FacebookManager.Instance.MeId);
		if (Constants.isFacebookAvaiable == true && meId > -1 && UserProfile.instance.isInternetAvailable() && 
			GetCurrentLevel > PlayerPrefs.GetInt("BragLevel", 0) && GetCurrentLevel != UserProfile.TotalLevels)
		{
			// For example, LastUnlockedLevel 8 gives 7, so a GetCurrentLevel of 7 or higher passes
			// the next check.
			int myLevel = FacebookManager.Instance.lstPlayingFriendsData[meId].LastUnlockedLevel - 1;
			if (FacebookManager.Instance.isUserLoggedIn() && GetCurrentLevel >= myLevel && PlayerPrefs.GetInt("AllowBrag", 0) == 0)
			{
				if (FacebookManager.Instance.lstPlayingFriendsData.Count > 1)
				{
					// Other friends whose unlocked level is at or above the finished level.
					List<PlayingFriendsData> getsamelevellistfriend = FacebookManager.Instance.lstPlayingFriendsData.FindAll(data => data.LastUnlockedLevel >= GetCurrentLevel && data.id != FacebookManager.Instance.MeId);
					
					if (getsamelevellistfriend.Count > 0)
					{
						PlayerPrefs.SetInt("NumberOfBrag",0);
						// Only friends exactly at this level open the screen. BragLevel then saves
						// the level, so the GetCurrentLevel > BragLevel check blocks a second brag
						// for it.
						List<PlayingFriendsData> sameLevelfriend = FacebookManager.Instance.lstPlayingFriendsData.FindAll(data1 => data1.LastUnlockedLevel == GetCurrentLevel && data1.id != FacebookManager.Instance.MeId);
						if (sameLevelfriend.Count > 0)
						{
							GameObject aheadOfFriendScreen = StackManager.Instance.SpawnUIScreen("Facebook-AheadOfFriends", false, true);
							aheadOfFriendScreen.GetComponent<FacebookAheadFriend>().SetAhedadFriendData(GetCurrentLevel, false);
							PlayerPrefs.SetInt("BragLevel", GetCurrentLevel);
						}
					}
					else
					{
						// When no friend is at or above this level, BragLevel is saved only while
						// NumberOfBrag is 0. Setting NumberOfBrag to 1 then skips that save until
						// a later run with such friends, or with only the player listed, sets it
						// back to 0.
						if (PlayerPrefs.GetInt("NumberOfBrag", 0) == 0)
						{
							PlayerPrefs.SetInt("BragLevel", GetCurrentLevel);
						}

						PlayerPrefs.SetInt("NumberOfBrag",1);
					}
				}
				else
				{
					PlayerPrefs.SetInt("NumberOfBrag",0);
				}
			}
		}
	}

	public void OnCompleteTransition()
	{

	}

	public void OnLikeLevelButtonPressed()
	{
		if (!isLevelStatusReceived)
		{
			isLevelStatusReceived = true;
			UIAudioController.Instance.PlayButtonTapSound();
			UserProfile.instance.SetLevelLikeStatus(UserProfile.CurrentLevel, 1); // 1 : like, -1 : dislike
		}
	}

	public void OnDislikeLevelButtonPressed()
	{
		if (!isLevelStatusReceived)
		{
			isLevelStatusReceived = true;
			UIAudioController.Instance.PlayButtonTapSound();
			UserProfile.instance.SetLevelLikeStatus(UserProfile.CurrentLevel, -1); // 1 : like, -1 : dislike
		}
	}

	/// <summary>
	/// With an episode screen, the current level becomes CurrentLevelProgress if it is within the
	/// tournament's total, and the boost screen is flagged. Without one, the LaunchBoost preference
	/// is set. The stars are reset at once and the screen closes 0.5 s later.
	/// </summary>
	public void OnNextButtonPressed(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			playLevelWithoutEpisode = true;

			if (EpisodeScreenManager.instance != null)
			{
				if (LevelTournamentManager.Instance.CurrentLevelProgress <= LevelTournamentManager.Instance.CurrentTournamentDetails.totalLevels)
				{
					EpisodeScreenManager.instance.EpisodeData._callBoostScreen = true;
					UserProfile.SetCurrentLevel(LevelTournamentManager.Instance.CurrentLevelProgress);
				}
			}
			else
			{
				// GetInt returns 0 for a missing key, so the first Next without an episode screen
				// stores 1.
				if (PlayerPrefs.GetInt("LaunchBoost") == 0)
				{
					PlayerPrefs.SetInt("LaunchBoost", 1);
				}
			}
			pressedNext = true;
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1, true);
			StopStarAnimation();

			Invoke("OnClose", 0.5f);
		}
	}

	public void OnrateClick(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Pink_button_type_1, true);
			Invoke("Onrate", 0.5f);
		}
	}

	void Onrate()
	{
		UserProfile.instance.OpenApplicationReviewPage();
	}

	public void OnShareButtonPressed(Button clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.blue_button_type_1, true);
			Invoke("ShareButtonClickCalled", 0.5f);
		}
	}

	/// <summary>
	/// Without internet, it opens the connection screen with isConnectionCalled false. With
	/// internet it marks isShareButtonClick first, so that a login begun from the connection screen
	/// can pick the share up again in OnLoginCompleted.
	/// </summary>
	void ShareButtonClickCalled()
	{
		if (!UserProfile.instance.isInternetAvailable())
		{
			GameObject loginToFB = StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f, true);
			loginToFB.GetComponent<LoginToFacebook>().isConnectionCalled = false;
		}
		else
		{
			isShareButtonClick = true;
			if (FacebookManager.Instance.isUserLoggedIn())
			{
				ShareDialogCalled();
			}
			else
			{
				StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f, true);
			}
		}
	}

	private void OnLoginCompleted(bool isSuccess)
	{
		// The share starts again 0.5 s after a successful login only when that login came from
		// this screen's share button. The flag is cleared in either case.
		if (isSuccess && isShareButtonClick)
		{
			Invoke("ShareDialogCalled", 0.5f);
		}
		isShareButtonClick = false;
	}

	void ShareDialogCalled()
	{
		if (FacebookManager.Instance.isUserLoggedIn())
		{
			facebooksharestatus = 1;
			// One of these 9 banner numbers is picked at random with equal odds. For example, r =
			// 2 picks 4 and builds FBBanner_Path + "level_completed_banner_4.jpg".
			List<int> BannerNumberList = new List<int>() {1, 3, 4, 5, 6, 8 ,9 ,11 ,14};
			int r = UnityEngine.Random.Range(0, BannerNumberList.Count);
			string ImageUrl = FacebookManager.Instance.FBBanner_Path + "level_completed_banner_" + BannerNumberList[r] + ".jpg";
			FacebookManager.Instance.ShareMessage("Level " + GetCurrentLevel + " Completed", "I've completed Level " + GetCurrentLevel + " in Gummy Paradise by LannoLin!", FacebookManager.Instance.FBStoreLink, ImageUrl, OnShareCompleted);
		}
	}

	void OnShareCompleted(bool isDone)
	{
		if (isDone)
		{
			// Moving to 2 also stops OnDisable from recording this share a second time as
			// unfinished.
			facebooksharestatus = 2;
			DataBaseManager.Instance.InsertSharingData("LevelComplete", "Facebook", false, true);
		}
	}

	public bool OnBackButton()
	{
		return true;
	}

	/// <summary>
	/// Close with an episode screen clears playLevelWithoutEpisode, resets the stars, and pops the
	/// screen 0.5 s later.
	/// </summary>
	public void OnCloseButtonPressed(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			if (EpisodeScreenManager.instance != null)
			{
				playLevelWithoutEpisode = false;
			}
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button, true);
			StopStarAnimation();

			Invoke("OnClose", 0.5f);
		}
	}

	void OnClose()
	{
		StackManager.Instance.OnBackButtonPressed(true);
	}

	void OnDisable()
	{
		// Reverses what OnEnable set up. The star-active objects go back to fixed anchored
		// positions and are hidden, both event handlers are removed, the vote guard is reset and
		// the orientation is unlocked.
		if (GamePlayUI.instance != null)
		{
			GamePlayUI.instance.ResetLevel();
		}

		star1.Find("star-active").GetComponent<RectTransform>().anchoredPosition = new Vector2 (-330f,-694f);
		star2.Find("star-active").GetComponent<RectTransform>().anchoredPosition = new Vector2 (-900f,-1300f);
		star3.Find("star-active").GetComponent<RectTransform>().anchoredPosition = new Vector2 (-900f,-1300f);
		FacebookManager.OnLoginCompleted -= OnLoginCompleted;
		if (GamePlayUI.instance != null)
		{
			GamePlayUI.instance.ShowPauseButton();
		}

		isLevelStatusReceived = false;
		star1.Find("star-active").gameObject.SetActive(false);
		star2.Find("star-active").gameObject.SetActive(false);
		star3.Find("star-active").gameObject.SetActive(false);

		OrientationDetector.OnOrientationChanged -= HandleOnOrientationChangedLevelComplete;

		GameProcess.instance.isHighScore = false;
		// The total score is cleared here. OnEnable's score text therefore shows whatever
		// GameProcess holds when the screen is next shown.
		GameProcess.instance.TotalLevelScore = 0;
		if (facebooksharestatus == 1)
		{
			DataBaseManager.Instance.InsertSharingData("LevelComplete", "Facebook", false, false);
		}
		OrientationDetector.Instance.UnlockOrientation (true);
	}


}
