/*
 * Runs the lives-refill popup, which offers three refills: spending LifeRefillCoinValue gems for a
 * full refill, asking Facebook friends, or a rewarded video for one life. Start sets which buttons
 * show from the life count and Facebook availability. OnEnable subscribes to life, gold, locale
 * and ad events, and OnDisable unsubscribes. A gem refill runs OnReloadClick, then the server gold
 * check in CheckGoldOnServer and OnUserGoldReceived, then OnReload. With AWS sync on, OnReload
 * deducts gems locally and refunds them on a failed or timed-out server update, tracked through
 * lastRequestStage. Every exit goes through OnClose, which pops the screen stack.
 */
using UnityEngine;
using LannoLin.Controllers;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class LifeScreen : MonoBehaviour {

	public GameObject btnAskFriends;
	public GameObject btnReload;
	public GameObject btnWatchAds;
	public GameObject lifeRefillInstruction;

	public Text LifeText;
	bool isCloseButtonPress;
	public GameObject txt_refillmessage;
	bool isReloadClicked;
	/// <summary>
	/// Set to true after a completed rewarded video and never reset here; being static, it outlives
	/// this screen instance.
	/// </summary>
	public static bool HasWatchedVideoAd = false;

	/// <summary>
	/// Gem price of a full refill; the same amount is refunded on failure and added to the level's
	/// LifeRefillCoins on success.
	/// </summary>
	int LifeRefillCoinValue = 15;
	/// <summary>
	/// Stage of the gem-deduction request: Sending on click, Updating while the server update is
	/// pending, Cancelled by timeout, Exception on a failed reply. The server callback acts only
	/// while Updating, so a reply that arrives after a timeout refund is ignored.
	/// </summary>
	DataBaseManager.RequestStages lastRequestStage = DataBaseManager.RequestStages.NotDefined;

	void Start () {

		Singleton<InputController>.Instance.DisableInputForDelay(0.5f);

		if (Singleton<LifeController>.Instance.livesCount > 0) {
			btnReload.SetActive(false);		
		}

		if (txt_refillmessage != null) {
			if (Singleton<FacebookManager>.Instance.isUserLoggedIn()) {
				txt_refillmessage.GetComponent<Text>().setTextWithID("txt_liferefillconnect");
			} else {
				txt_refillmessage.GetComponent<Text>().setTextWithID("txt_liferefillconnect");
			}
		}

		if (LifeText != null) {
			LifeText.text = LifeRefillCoinValue+string.Empty;
		}

		// Without Facebook, the reload button is forced visible even when lives are above zero,
		// undoing the hide above, and the ask-friends button is hidden.
		if (!Singleton<FacebookManager>.Instance.isFacebookAvaiable) {
			btnReload.SetActive(true);
			btnAskFriends.SetActive(false);

			if (Singleton<LifeController>.Instance.livesCount != Singleton<LifeController>.Instance.maxLivesCount) {			
				btnReload.transform.parent.GetComponent<VerticalLayoutGroup>().spacing = 40;
			}
		}

		if (btnWatchAds != null) {
			btnWatchAds.SetActive (false);
		}

		SetHearts();
	}

	/// <summary>
	/// Toggles the first five children of the heart container by life count: with 3 lives, children
	/// 0 to 2 show and 3 to 4 hide. Any count of 5 or more shows all five, and the container needs
	/// at least five children.
	/// </summary>
	void SetHearts() {
		Transform heartContainer = this.transform.Find ("MainContent/Content/Image-Hearts");

		for(int i=0;i<5;i++) {
			if(i < Singleton<LifeController>.Instance.livesCount) {
				heartContainer.GetChild(i).gameObject.SetActive(true);
			} else {
				heartContainer.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	void OnEnable () {
		LifeController.OnLifeCountUpdatedEvent += OnLifeCountUpdated;
		DataBaseManager.OnUserGoldDetailFetched += OnUserGoldReceived;
		LocaleManager.OnLocaleChangedEvent += onLocalchange;

		SupersonicAds.OnAdVideoCompleted += SupersonicAds_OnAdVideoCompleted;
		SupersonicAds.OnAdVideoFailed += SupersonicAds_OnAdVideoFailed;

		// The locale event fires only on change, so the current locale is applied once, 0.1 s
		// after enabling.
		Invoke("callonLocalchange", .1f);

	}

	void OnDisable() {
		LifeController.OnLifeCountUpdatedEvent -= OnLifeCountUpdated;
		DataBaseManager.OnUserGoldDetailFetched -= OnUserGoldReceived;
		LocaleManager.OnLocaleChangedEvent -= onLocalchange;

		SupersonicAds.OnAdVideoCompleted -= SupersonicAds_OnAdVideoCompleted;
		SupersonicAds.OnAdVideoFailed -= SupersonicAds_OnAdVideoFailed;

		// Only after the close button with zero lives: the cross-promotion screen is offered once,
		// since the PlayerPrefs flag set to 1 blocks later offers, and only when online with a
		// banner already shown.
		if (isCloseButtonPress) {
			if(Singleton<LifeController>.Instance.livesCount == 0)
			{
				if (PlayerPrefs.GetInt("ClickedBalloonParadiseLifeController", 0) == 0)
				{
					if(UserProfile.instance.isInternetAvailable()){
					if(CrossPromotionBannerManager.Instance.LastShowedBanner != null){
						PlayerPrefs.SetInt("ClickedBalloonParadiseLifeController", 1);
						GameObject go = StackManager.Instance.SpawnUIScreen("TryOtherGameScreen", false, true);
						go.GetComponent<TryOtherGameScreen>().BtnSpotAd = EpisodeScreen.instance.SpotAdContainer;
						go.GetComponent<TryOtherGameScreen>().clickedfrom = "LifeController";
					   }
					}
				}

			}
		}
	}

	/// <summary>
	/// A finished video grants one life, reports completion to the database, starts the heart
	/// animation on the episode screen and closes this popup.
	/// </summary>
	void SupersonicAds_OnAdVideoCompleted()
	{
		Singleton<LifeController>.Instance.AddLife(1);
		Singleton<LifeController>.Instance.RefreshTimerData ();
		Singleton<DataBaseManager>.Instance.UpdateAdViewData (DataBaseManager.AdResponse.Completed);

		HasWatchedVideoAd = true;
		EpisodeScreen.instance.StartCoroutine ("HeartAnim");
		OnClose ();
	}

	void SupersonicAds_OnAdVideoFailed()
	{
		Singleton<DataBaseManager>.Instance.UpdateAdViewData (DataBaseManager.AdResponse.Failed);
	}

	void callonLocalchange(){
		onLocalchange(Singleton<LocaleManager>.Instance.currentLocale);
	}
	void onLocalchange(Locale obj)
	{
		// At full lives the instruction is left as it is; below full it shows only for the "EN"
		// locale.
		if (Singleton<LifeController>.Instance.livesCount < Singleton<LifeController>.Instance.maxLivesCount) {
			if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale != "EN") {

				lifeRefillInstruction.SetActive (false);
			} else {
				
				lifeRefillInstruction.SetActive (true);
			}
		}
	}

	/// <summary>
	/// With infinite lives, only the hearts are refreshed. Otherwise, reaching max hides the
	/// instruction. Below max, the instruction is shown for "EN", and the reload button is hidden
	/// when lives are above zero and Facebook is unavailable.
	/// </summary>
	void OnLifeCountUpdated (int livesCount, bool isInfiniteLives) {
		if (isInfiniteLives == false) {
			if (livesCount >= Singleton<LifeController>.Instance.maxLivesCount) {
				lifeRefillInstruction.SetActive(false);
			} else {
				if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale == "EN") {
				
					lifeRefillInstruction.SetActive(true);}

				if (livesCount>0 && !Singleton<FacebookManager>.Instance.isFacebookAvaiable) {
					btnReload.SetActive(false);
				}

			}
		}
		SetHearts();
	}

	public void OnCloseButtonPressed (Transform clickedButton) {
		if (InputController.canInput) {

			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
			// Read in OnDisable to decide whether to offer the cross-promotion screen; OnClose
			// waits out the same 0.5 s input block.
			isCloseButtonPress = true;

			Invoke("OnClose",0.5f);
		}
	}


	public void OnReloadClick(Button clickedButton) {
		if (InputController.canInput) {
			// When gold may be used directly, the local balance is spent at once. Otherwise an
			// internet connection is required, and the server gold check runs after the 0.5 s
			// button animation.
			if (!UserProfile.allowToUseGoldDirectly)
			{
				if(UserProfile.instance.isInternetAvailable())
				{
					Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
					lastRequestStage = DataBaseManager.RequestStages.Sending;
					Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);
					Invoke("CheckGoldOnServer" , 0.5f);
				}
				else
				{
					StackManager.Instance.ShowMessage("txt_error","msg_internet",false);
				}
			}
			else
				OnReload();
		}
	}

	void CheckGoldOnServer(){
		// isReloadClicked blocks duplicate requests while one is pending. A timeout of
		// DefaultThresoldTime is armed, then the full profile is fetched if never synced, else
		// only gold, and the reply lands in OnUserGoldReceived. With sync on and a request
		// pending, nothing happens.
		if (Constants.AWSSync && !isReloadClicked) {
			isReloadClicked = true;
			Invoke ("StartThresholdTimer", UserProfile.DefaultThresoldTime);
			Singleton<DataBaseManager>.Instance.EnableCommonSync (false, 0.0f);
			if (!Singleton<DataBaseManager>.Instance.isSyncBefore) {
				Singleton<DataBaseManager>.Instance.GetUserProfileData (UserProfile.uniqueId);
			} else {
				Singleton<DataBaseManager>.Instance.GetUserGold ();	
			}
		} else if (!Constants.AWSSync) {
			OnReload ();
		}
	}

	/// <summary>
	/// Stops sync and cancels the timeout. It reloads only if the request is still pending, so a
	/// reply after StartThresholdTimer has cleared the flag does nothing more.
	/// </summary>
	void OnUserGoldReceived(bool isReceived){
		Singleton<DataBaseManager>.Instance.DisableCommonSync (false);
		CancelInvoke ("StartThresholdTimer");
		if (isReloadClicked) {
			isReloadClicked = false;
			OnReload ();
		}
	}
	/// <summary>
	/// Fires when no gold reply arrived in time: clears the pending flag so the button works again,
	/// and shows the internet error.
	/// </summary>
	void StartThresholdTimer(){
		isReloadClicked = false;
		Singleton<DataBaseManager>.Instance.DisableCommonSync (false);
		StackManager.Instance.ShowMessage("txt_error","msg_internet",false);
	}


	void StartThresholdTimerForDeductGems(){
		// Runs only if the server update is still pending. It marks the request Cancelled so the
		// late callback is ignored, and refunds the 15 gems.
		if (lastRequestStage == DataBaseManager.RequestStages.Updating) {
			lastRequestStage = DataBaseManager.RequestStages.Cancelled;
			UserProfile.AddGems(LifeRefillCoinValue, false, "Purchased");
			UserProfile.UpdateGemsBalance ();
			Singleton<DataBaseManager>.Instance.DisableCommonSync (false);
			StackManager.Instance.ShowMessage("txt_error","msg_internet",false);
		}
	}

	void OnReload () {
		// Gems are deducted locally before any server call; a balance of 20 drops to 5. A short
		// balance closes this screen and opens the gems shop instead.
		if (UserProfile.GemsBalance >= LifeRefillCoinValue) {
			UserProfile.DeductGems(LifeRefillCoinValue, false);
			UserProfile.UpdateGemsBalance ();
			if (Constants.AWSSync) {
				lastRequestStage = DataBaseManager.RequestStages.Updating;
				// The timeout is armed before the request, so a reply that never arrives still
				// ends in a refund.
				Invoke ("StartThresholdTimerForDeductGems", UserProfile.DefaultThresoldTime);
				Singleton<DataBaseManager>.Instance.EnableCommonSync (true, UserProfile.DefaultThresoldTime);
				Singleton<DataBaseManager>.Instance.UpdateUserProfileGolds (true, delegate(DataBaseManager.RequestStatus obj) {
					Singleton<InputController>.Instance.DisableInputForDelay (1.0f);
					CancelInvoke ("StartThresholdTimerForDeductGems");
					// On success, the spent gems are recorded on the current level unless in Cage
					// mode, lives fill to max and the popup closes after 0.5 s. On failure, the
					// stage becomes Exception and the gems are refunded.
					if (lastRequestStage == DataBaseManager.RequestStages.Updating) {
						if (obj == DataBaseManager.RequestStatus.Success) {
							if (UserProfile.instance.levelmode != UserProfile.LevelMode.Cage) {
								LevelData _Data = UserProfile.instance.GetLevelData (UserProfile.CurrentLevel, false);
								_Data.LifeRefillCoins += LifeRefillCoinValue;
								UserProfile.instance.UpdateLevelData (_Data, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
							}
							Singleton<LifeController>.Instance.AddLife (Singleton<LifeController>.Instance.maxLivesCount);
							Singleton<LifeController>.Instance.RefreshTimerData ();
							Invoke ("OnClose", 0.5f);
						} else {
							lastRequestStage = DataBaseManager.RequestStages.Exception;
							UserProfile.AddGems(LifeRefillCoinValue, false, "Purchased");
							UserProfile.UpdateGemsBalance ();
							StackManager.Instance.ShowMessage ("txt_error", "msg_internet", false);
						}
					}
				});
			} else {
				// Without sync, the success path runs at once with no server confirmation.
				if (UserProfile.instance.levelmode != UserProfile.LevelMode.Cage) {
					LevelData _Data = UserProfile.instance.GetLevelData (UserProfile.CurrentLevel, false);
					_Data.LifeRefillCoins += LifeRefillCoinValue;
					UserProfile.instance.UpdateLevelData (_Data, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
				}
				Singleton<LifeController>.Instance.AddLife (Singleton<LifeController>.Instance.maxLivesCount);
				Singleton<LifeController>.Instance.RefreshTimerData ();
				Invoke ("OnClose", 0.5f);

			}
		} else {
			OnClose ();
			StackManager.Instance.OpenGemsShopScreen ("LifeScreen");
		}
	}

	void OnClose()
	{
		Singleton<StackManager>.Instance.OnBackButtonPressed(true);
	}

	public void OnAskFriendsButtonPressed (Transform clickedButton) {
		if (InputController.canInput) {
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_1, true);

			Invoke("onLifeScreen",0.4f);
		}
	}

	/// <summary>
	/// Offline, the Facebook-Connection popup opens over this screen. Online, this screen closes
	/// first, then Facebook-Lives opens for a logged-in user, else Facebook-Connection.
	/// </summary>
	void onLifeScreen(){
		if (!UserProfile.instance.isInternetAvailable())
		{
			GameObject popup = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f, true);
			popup.GetComponent<LoginToFacebook>().isConnectionCalled = false;
		}
		else
		{		
			// Without the despawn animation and delay, this screen leaves at once, before the next
			// popup spawns.
			if (GetComponent<WindowTransition> () != null) {
				GetComponent<WindowTransition> ().doAnimateOnDespawn = false;
				GetComponent<WindowTransition> ().DespawnDelay = 0;
			}
			Singleton<StackManager>.Instance.OnBackButtonPressed(true);
			if (Singleton<FacebookManager>.Instance.isUserLoggedIn()) {
				Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Lives", false, 0.7f, true);
			} else {
				Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", false, 0.7f, true);
			}
		}
	}

	public void OnWatchButtonPress(Transform clickedButton)
	{
		
		if (InputController.canInput) {
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Pink_button_type_1, true);
			// The ad result comes back through the SupersonicAds events subscribed in OnEnable.
			// Offline, this screen is popped, the rescue popup shown and this object destroyed.
			if (UserProfile.instance.isInternetAvailable())
			{
				WatchAdPlay();
			}
			else
			{
				StackManager.Instance.PopScreeen();
				StackManager.Instance.SpawnUIScreen("CommonPopup_rescue", false, true);
				Destroy(this.gameObject);
			}
		}
	}


	void WatchAdPlay()
	{
		Singleton<SupersonicAds>.Instance.ShowRewardedVideo(SupersonicAds.AdPlacement.LifeScreen);
	}
}
