/*
 * Drives the episode map screen: it registers itself once with the StackManager, wires up offer,
 * in-app offer, friend-request and screen-stack events on enable and removes the same handlers on
 * disable. Button handlers follow one pattern: check InputController.canInput, play tap feedback,
 * block input for 0.5 s, then Invoke the real action after 0.4–0.5 s. Level taps turn a button
 * name into a global level number and route to the BoostScreen, straight into gameplay or to a
 * life-refill screen, depending on lives and progress. Episode paging keeps EpisodeScreenManager's
 * current episode within 1..InGameEpisodes+1 and restarts its StateManager coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Facebook;
using LannoLin.Controllers;
public class EpisodeScreen : MonoBehaviour, INavigationController
{
	public GameObject SettingsPanel;
    /// <summary>
    /// Set by the first instance to reach Awake; later instances leave it unchanged.
    /// </summary>
    public static EpisodeScreen instance;
    public GameObject FBBadge, SpotAdContainer;
    public Sprite Change_Msg_Sprite;
    public GameObject OfferContainer, OfferContainerCat;
    public GameObject OfferContainerCatTitle;
    [HideInInspector]
    public bool IsCatAnimation;
    /// <summary>
    /// Set only by the offer button and cleared at the end of every OnOfferClick, so OnOfferClick
    /// can tell a user tap from an event-driven call.
    /// </summary>
    private bool isOfferClicked;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start () 
	{
		// Registers this screen object as prespawned once; the Contains check keeps repeated Start
		// calls from adding a duplicate entry.
		PrespawedScreen _prespawedScreen = new PrespawedScreen(gameObject,true);
		if(!Singleton<StackManager>.Instance.prespawedScreens.Contains(_prespawedScreen))
		{
			Singleton<StackManager>.Instance.prespawedScreens.Add(_prespawedScreen);
		}
	}
	
    void OnEnable()
    {
        StackManager.OnScreenStatusUpdatedEvent += OnScreenStatusUpdated;
        // The sale container starts hidden on every enable; inappOfferStatus hides it again
        // whenever that event fires.
        transform.Find("left-side-panel/sale-container").gameObject.SetActive(false);
        InAppoffersManager.InAppOfferStatus += inappOfferStatus;
        Singleton<InAppoffersManager>.Instance.CheckOffers();

        OfferController.OnOfferCountDownCompleted += OfferController_OnOfferCountDownCompleted;
        OfferController.OnOfferCountDownStarted += OfferController_OnOfferCountDownStarted;
        OfferController.OnOfferStarted += OfferController_OnOfferStarted;
        // Both the countdown-completed and the offer-completed events go to the same handler, and
        // OnDisable removes both.
        OfferController.OnOfferCompleted += OfferController_OnOfferCountDownCompleted;

        // Replays every child tween tagged "EPI-1", the same tag OnScreenStatusUpdated replays
        // when an overlay screen closes.
        DOTweenAnimation[] myAnimation = gameObject.GetComponentsInChildren<DOTweenAnimation>();
        foreach (DOTweenAnimation anim in myAnimation)
        {
            if (anim.id.Equals("EPI-1"))
            {
                anim.DORestartById("EPI-1");
            }
        }
        // Friend request data is fetched 0.2 s later; the result arrives through
        // onApprequestListReceived, which is subscribed a few lines below.
        Invoke("UpdateFriendsdata", 0.2f);
        Singleton<CrossPromotionBannerManager>.Instance.ShuffleLocalBanner();
        // The spot-ad button is shown only when the banner manager has a last shown banner after
        // the shuffle.
        if (Singleton<CrossPromotionBannerManager>.Instance.LastShowedBanner == null)
        {
            SpotAdContainer.SetActive(false);
        }
        else
        {
            SpotAdContainer.SetActive(true);
        }
        FacebookManager.OnApprequestListReceived += onApprequestListReceived;
        FacebookManager.OnLogoutCompleted += HandleOnLogoutCompleted;
        // On the second launch, the game quits if the running app identifier differs from the
        // decrypted stored package name.
        if (PlayerPrefs.GetInt("GameLaunchCount") == 2)
        {
            if (Application.identifier != DataEncryptor.Decrypt(Constants.packageName))
            {
                Application.Quit();
            }
        }
        // When either offer state is active, the button is set up 0.1 s later instead of now; when
        // neither is, the offer container is hidden.
        if (Singleton<OfferController>.Instance.isOfferCountDownStarted || Singleton<OfferController>.Instance.isOfferAvailable)
        {
            if (OfferContainer != null)
            {
                Invoke("SetAndEnableOfferButton", 0.1f);
            }
        }
        else
        {
            if (OfferContainer != null)
            {
                OfferContainer.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Public entry point that replays the "EPI-1" tweens without the rest of the OnEnable setup.
    /// </summary>
    public void EnableButtons() {
        DOTweenAnimation[] myAnimation = gameObject.GetComponentsInChildren<DOTweenAnimation> ();
        foreach (DOTweenAnimation anim in myAnimation) {
            if (anim.id.Equals ("EPI-1")) {
                anim.DORestartById ("EPI-1");
            }
        }
    }
    /// <summary>
    /// An available offer wins over a running countdown: it hides the cat container and shows the
    /// offer button with the offer title. During a countdown the button is hidden and the title
    /// goes on the cat title instead. When neither flag is set, nothing changes.
    /// </summary>
    public void SetAndEnableOfferButton()
    {
        if (Singleton<OfferController>.Instance.isOfferAvailable)
        {
            OfferContainerCat.SetActive(false);
            OfferContainer.transform.Find("btn-offer/txt-sale").GetComponent<SetLocaleByEvent>().SetDefaultEnglishText(Singleton<OfferController>.Instance.GetOfferTitle());
            OfferContainer.SetActive(true);
        }
        else if (Singleton<OfferController>.Instance.isOfferCountDownStarted)
        {
            OfferContainer.SetActive(false);
            OfferContainerCatTitle.transform.Find("Text").GetComponent<SetLocaleByEvent>().SetDefaultEnglishText(Singleton<OfferController>.Instance.GetOfferTitle());
        }
    }
    void OfferController_OnOfferCountDownStarted()
    {
        if (OfferContainer != null)
        {
            // IsCatAnimation is raised before OnOfferClick, which clears it only when it plays the
            // cat walk-in.
            IsCatAnimation = true;
            SetAndEnableOfferButton();
            OnOfferClick();
        }
    }

    void OfferController_OnOfferStarted()
    {
        if (OfferContainer != null)
        {
            // The button is refreshed only after a countdown has completed, but the offer popup
            // below is shown in every case, even with no OfferContainer.
            if (Singleton<OfferController>.Instance.OfferCountdownCompleted)
            {
                SetAndEnableOfferButton();
            }
        }
        EpisodeScreenManager.instance.DisplayOfferPopup("EpisodeScreen", false, false);
    }

    void OfferController_OnOfferCountDownCompleted()
    {
        if (OfferContainer != null)
        {
            // OfferCountdownCompleted makes the cat walk-out play only the first time; both
            // branches hide the container and set the flag.
            if (!Singleton<OfferController>.Instance.OfferCountdownCompleted)
            {
                CatSpineAnimationForSale.instance.CatWalkOutAnimation();
                OfferContainer.SetActive(false);
                Singleton<OfferController>.Instance.OfferCountdownCompleted = true;
            }
            else
            {
                OfferContainer.SetActive(false);
                Singleton<OfferController>.Instance.OfferCountdownCompleted = true;
            }
        }
    }

    void inappOfferStatus(bool arg1, int arg2)
    {
        // The event's arguments are ignored; any status change hides the sale container.
        transform.Find("left-side-panel/sale-container").gameObject.SetActive(false);
    }

    void UpdateFriendsdata()
    {
        Singleton<FacebookManager>.Instance.GetAppRequestData();
    }

    void HandleOnLogoutCompleted(bool obj)
    {
        FBBadge.SetActive(false);
    }

    void onApprequestListReceived(List<AppRequestsData> lstAppRequestsData)
    {
        // The badge appears only for a non-empty list and shows its count, e.g. 3 requests show
        // "3"; a null or empty list hides it.
        if (lstAppRequestsData != null)
        {
            if (lstAppRequestsData.Count > 0)
            {
                FBBadge.SetActive(true);
                FBBadge.transform.Find("txt-badge").GetComponent<Text>().text = lstAppRequestsData.Count.ToString();
            }
            else
            {
                FBBadge.SetActive(false);
            }
        }
        else
        {
            FBBadge.SetActive(false);
        }
    }

    /// <summary>
    /// Removes exactly the handlers OnEnable added, so a re-enable does not double-subscribe.
    /// </summary>
    void OnDisable()
    {
        OfferController.OnOfferCountDownCompleted -= OfferController_OnOfferCountDownCompleted;
        OfferController.OnOfferCompleted -= OfferController_OnOfferCountDownCompleted;
        OfferController.OnOfferCountDownStarted -= OfferController_OnOfferCountDownStarted;
        OfferController.OnOfferStarted -= OfferController_OnOfferStarted;
        InAppoffersManager.InAppOfferStatus -= inappOfferStatus;

        StackManager.OnScreenStatusUpdatedEvent -= OnScreenStatusUpdated;
        FacebookManager.OnApprequestListReceived -= onApprequestListReceived;
        FacebookManager.OnLogoutCompleted -= HandleOnLogoutCompleted;
    }

	void OnScreenStatusUpdated (bool isSpawned, string screenName)
	{
		if(isSpawned)
		{
			// "BoostScreen" must match exactly, while the other three names match anywhere in the
			// screen name, so every life-refill variant and every "StoryStep-" screen counts.
			// Opening one replays the "EPI-0" tweens; closing one replays "EPI-1".
			if( screenName=="BoostScreen"|| screenName.Contains("ShopScreen") || screenName.Contains("Life-Refill")||screenName.Contains("StoryStep-"))
			{
				DOTweenAnimation[] myAnimation =gameObject.GetComponentsInChildren<DOTweenAnimation>();
				foreach (DOTweenAnimation anim in myAnimation) {
					if(anim.id.Equals("EPI-0")){						
						anim.DORestartById("EPI-0");
					}
				}
			}
		}
		if(!isSpawned)
		{
			if(screenName=="BoostScreen" || screenName.Contains("ShopScreen") ||screenName.Contains("Life-Refill")||screenName.Contains("StoryStep-") )
			{
				DOTweenAnimation[] myAnimation =gameObject.GetComponentsInChildren<DOTweenAnimation>();
				foreach (DOTweenAnimation anim in myAnimation) {
					if(anim.id.Equals("EPI-1")){	
						anim.DORestartById("EPI-1");
					}
				}
			}
		}
	}

	#region Episode button methods
	public void OnSpotAdPressed(Button clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.None,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);

			// The screen opens after the same 0.5 s that input stays blocked.
			Invoke("SpotAdClick", 0.5f);
		}
	}

	void SpotAdClick()
	{
		GameObject TryOtherGameScreenObj = Singleton<StackManager> .Instance.SpawnUIScreen ("TryOtherGameScreen", false,true);
		// The spawned screen is handed the spot-ad container so it can work on this screen's
		// button.
		TryOtherGameScreenObj.GetComponent<TryOtherGameScreen> ().BtnSpotAd = SpotAdContainer;
	}

	/// <summary>
	/// Returns false after closing an open settings panel, so the back press is used up; otherwise
	/// returns true and leaves the press to the caller. StartGame and AfterStoryBoard call it to
	/// close the settings panel before gameplay starts.
	/// </summary>
	public bool OnBackButton()
	{
		if(SettingsPanel.GetComponent<SettingsPanel>().isPanelOpen)    
		{
			SettingsPanel.GetComponent<SettingsPanel>().OnSettingsMainButtonPressed(true);
			return false;
		}
		return true;
	}

	public void OnLevelButtonPressed(Transform levelButton)
	{
		// Drops the first six characters of the button name, e.g. "Level-3" gives 3; a remainder
		// that isn't a number parses to 0.
		Int32.TryParse(levelButton.name.Remove(0, 6),out int LevelNumber);
        // From episode 2 on, the local number is offset by the previous episode's last level
        // number: button 3 in episode 2, with episode 1 ending at level 20, gives level 23. This
        // runs before the input check.
        if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber > 1)
        {
            LevelNumber = LevelNumber + UserProfile.instance.AllEpisodeLastLevelDetails.Find(details => details._episodeNumber == EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber - 1)._lastLevelNumber;
        }

        if (InputController.canInput)
		{
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			if (LevelNumber != 0)
			{
				if (AudioManager.isSoundEnabled)
				{
					Singleton<GameUIController>.Instance.transform.audioSource().Play();
				}
				// The current level is stored only when at least one life remains; with none, the
				// life screen opens instead.
				if (Singleton<LifeController>.Instance.livesCount > 0)
				{
					UserProfile.SetCurrentLevel(LevelNumber);
					OpenBoostScreen(LevelNumber);
				}
				else
				{
					OpenLifeScreen();
				}
			}
		}
	}

	/// <summary>
	/// On frame Pressed will be triggered when user click the "Play" text.
	/// It will bring the last unlocked level to the center
	/// </summary>
	/// <param name="ClickedButton">Frame Image</param>
	public void OnFramePressed(Transform ClickedButton)
	{
		// Every episode is taken to have the current episode's level count, so episode 3 with 20
		// levels starts at 3*20-19 = 41. With last unlocked level 45, the child looked up is
		// "Level-5".
		int totalLevelInEpisode = UserProfile.instance.AllEpisodeLastLevelDetails.Find(o => o._episodeNumber == EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber)._totalLevelsInEpisode;
		int CurrentEpisodeLevelStart = ((EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber * totalLevelInEpisode) - (totalLevelInEpisode - 1));
		Transform tempLevel_tran = EpisodeScreenManager.instance._container_episodeLevel.Find("Level-" + (UserProfile.LastUnlokedLevel - (CurrentEpisodeLevelStart-1)));

		EpisodeScreenManager.instance.BringThisLevelToCenter(tempLevel_tran,true);
		// Hides the frame that was tapped once the level is centred.
		ClickedButton.gameObject.SetActive(false);
	}
	#endregion
	
	#region Navigation button methods
	public void OnNextbuttonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnEpisodeButtonClick(clickedButton,GameUIController.ButtonTypes.Circlebutton_blue,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Invoke("onnextButton",0.5f);
		}
	}
    /// <summary>
    /// Cancels any running intro animation before changing episode.
    /// </summary>
    void onnextButton()
    {
        if(EpisodeScreenManager.IntroAnimationRunning)
        {
            EpisodeScreenManager.IntroAnimationRunning = false;
        }
        // From the last in-game episode, the number goes to InGameEpisodes+1 without starting
        // StateManager; every other step also starts StateManager on the manager.
        if(EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == UserProfile.instance.InGameEpisodes)
        {
            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + 1;
        }
        else
        {
            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber++;
            EpisodeScreenManager.instance.StartCoroutine("StateManager");
        }
        // Episode details are refreshed after every step, including the one past the last episode.
        GetComponent<SetHardLevelData>().GetEpisodeDetails();
        
    }
	public void OnPreviousbuttonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnEpisodeButtonClick(clickedButton,GameUIController.ButtonTypes.Circlebutton_blue,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Invoke("onpreviousButton",0.4f);
		}
	}
    void onpreviousButton()
    {
        if (EpisodeScreenManager.IntroAnimationRunning)
        {
            EpisodeScreenManager.IntroAnimationRunning = false;
        }
        // When the "ComingSoon" screen is on top, the press only goes back from it and the episode
        // number stays the same.
        if (Singleton<StackManager>.Instance.PeekScreen() != null && Singleton<StackManager>.Instance.PeekScreen().name == "ComingSoon")
        {
            Singleton<StackManager>.Instance.OnBackButtonPressed(true);
        }
        else
        if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber <= 1)
        {
            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = 1;
        }
        else
        {
            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber--;
            EpisodeScreenManager.instance.StartCoroutine("StateManager");
        }
        GetComponent<SetHardLevelData>().GetEpisodeDetails();

    }

	public void OnPagingButtonPressed(Button clickedButton)
	{
		if(InputController.canInput)
		{
			if(Singleton<StackManager>.Instance.PeekScreen()!=null&&Singleton<StackManager>.Instance.PeekScreen().name=="ComingSoon")
			{
				Singleton<StackManager>.Instance.OnBackButtonPressed(true);
			}
			if(AudioManager.isSoundEnabled)
			{
				Singleton<GameUIController>.Instance.transform.audioSource().Play();
			}
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			// The episode number is the part after the first '-', e.g. "Page-4" gives 4; a part
			// that doesn't parse gives 0 and is ignored.
			if(clickedButton.name.Split(new char[] {'-'}).Length>0)
			{
				int tempInt = clickedButton.name.Split (new char[] {'-'})[1].TryParseInt (0);
				if(tempInt != 0)
				{
					onPagingButton(tempInt);
				}
			}
		}
	}
	public void onPagingButton(int EpisodeNumber)
	{
		// Tapping the current episode's page does nothing. Other numbers are clamped to
		// 1..InGameEpisodes+1. StateManager runs only when the requested number is at most
		// InGameEpisodes: with 10 episodes, 12 becomes 11 and nothing starts, while 0 becomes 1
		// and StateManager starts.
		if(EpisodeNumber != EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber)
        {
            if (EpisodeNumber <= 1)
            {
                EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = 1;
            }
            else if (EpisodeNumber > UserProfile.instance.InGameEpisodes)
            {
                EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = UserProfile.instance.InGameEpisodes + 1;
            }
            else
            {
                EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = EpisodeNumber;
            }
            if (EpisodeNumber < (UserProfile.instance.InGameEpisodes + 1))
            {
                EpisodeScreenManager.instance.StartCoroutine("StateManager");
            }
        }
	}
	#endregion
	#region Top panel buttons

	public void OnLifeButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Circlebutton_green,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			// The "Pressed" trigger fires only when the button has an Animator; the action waits
			// 0.5 s so it can play.
			if(clickedButton.GetComponent<Animator>())
				clickedButton.GetComponent<Animator>().SetTrigger("Pressed");
			Invoke("OpenLifeScreen",0.5f);
		}
	}

	public void OnCoinsButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Circlebutton_green,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			if(clickedButton.GetComponent<Animator>())
				clickedButton.GetComponent<Animator>().SetTrigger("Pressed");
			Invoke("OpenCoinsShop",0.5f);
		}
	}

	public void OnGemsButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Circlebutton_green,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			if(clickedButton.GetComponent<Animator>())
				clickedButton.GetComponent<Animator>().SetTrigger("Pressed");
			Invoke("OpenGemsShop",0.5f);
		}
	}
	public void OnMegabonusButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Circlebutton_orange,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Invoke("OpenMegabonusClicked",0.5f);
		}
	}

	void OpenMegabonusClicked()
	{
    }

	public void OnSaleButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Circlebutton_orange,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Invoke("OnSale",0.4f);
		}
	}

	void OnSale()
	{
		Singleton<StackManager>.Instance.SpawnUIScreen("SuperSaleShopScreen", false, true);
	}

    public void OnOfferButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Circlebutton_orange, true);
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            // OnOfferClick reads and then clears this flag.
            isOfferClicked = true; // To enable the click when screen spawns after animation or immediately.
            Invoke("OnOfferClick", 0.4f);
        }
    }

    public void OnOfferClick()
    {
        //When the cat and dialogbox moves, then cat was continuously shaking, that's why included this extra coding.
        if (Singleton<StackManager>.Instance.PeekScreen() != null && Singleton<StackManager>.Instance.PeekScreen().name == name)
        {
            if (Singleton<OfferController>.Instance.isOfferCountDownStarted)
            {
                Singleton<StackManager>.Instance.SpawnUIScreen("PreviousOfferScreen", false, true).GetComponent<PreviousOfferScreen>().isPopupClicked = isOfferClicked;
            }
            else if (Singleton<OfferController>.Instance.isOfferAvailable)
            {
                EpisodeScreenManager.instance.DisplayOfferPopup("EpisodeScreen", true, isOfferClicked);
            }
        }
        else
        {
            if (Singleton<OfferController>.Instance.isOfferCountDownStarted)
            {
                CatSpineAnimationForSale.instance.CatWalkInAnimation();
                IsCatAnimation = false;
            }
        }
        // The reset makes later event-driven calls, such as the one from the countdown-start
        // handler, pass false.
        isOfferClicked = false;
    }

	public void OnThemeSaleButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.Circlebutton_orange,true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			// The sale screen opens only while the stored count for the current theme is below
			// TotalRequiredSalesCount; at or above it, the button hides itself.
			if(PlayerPrefs.GetInt("ThemeSpecialSale_"+UserProfile.CurrentTheme+string.Empty,0) < UserProfile.instance.TotalRequiredSalesCount)
			{
                Invoke("OnThemeSale", 0.4f);
			}
			else
			{
				clickedButton.gameObject.SetActive(false);
			}
		}
	}

	void OnThemeSale()
	{
		Singleton<StackManager>.Instance.SpawnUIScreen("ThemeSale_paying_nonpaying", false, true);
	}
	
	public void OnInboxButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.orange_button, true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Invoke("OpenFacebookOInbox",0.5f);
		}
	}
	
	public void OnMapListButtonPressed(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.purple_button, true);
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			Invoke("ShowMapList",0.5f);
		}
	}
	void ShowMapList()
	{
		Singleton<StackManager>.Instance.SpawnUIScreen("MapProgress", false, true);
	}
	#endregion
    private bool DisplayStoryBoard(int LevelNo)
    {
        // Once the last unlocked level passes 5, the flag is stored as 1, so storyboard 4 is not
        // shown again.
        if (UserProfile.LastUnlokedLevel > 5)
        {
            PlayerPrefs.SetInt("storyBoard4_display", 1);
        }
        // Storyboard 4 is due at level 5, or at level 2 when the level sequence is 2, and only
        // while the flag is still 0.
        if ((LevelNo == 5 && PlayerPrefs.GetInt("storyBoard4_display", 0) == 0) || (UserProfile.GetLevelSequence() == 2 && (LevelNo == 2 && PlayerPrefs.GetInt("storyBoard4_display", 0) == 0)))
        {


            GameObject storyBoard4 = Singleton<StackManager>.Instance.SpawnUIScreen("StoryBoard4", false, false);
            // Returning true makes StartGame skip its launch steps, leaving the level to the
            // storyboard screen through levelToPlay.
            storyBoard4.GetComponent<StoryBoard>().levelToPlay = LevelNo;
            storyBoard4.GetComponent<StoryBoard>().StoryBoardId = 4;
            return true;
        }
            return false;
    }
	public void OpenBoostScreen(int level)
	{		
		// The current level is clamped to the last unlocked level before any screen opens.
		if (UserProfile.CurrentLevel > UserProfile.LastUnlokedLevel) {
			UserProfile.SetCurrentLevel (UserProfile.LastUnlokedLevel);
		}		

		if (Singleton<LifeController>.Instance.livesCount > 0)
		{
			// Players past level 6 get the BoostScreen; earlier levels skip it and start
			// CurrentLevel directly.
			if (UserProfile.LastUnlokedLevel > 6)
			{
				Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
				Singleton<StackManager>.Instance.SpawnUIScreen("BoostScreen", false, true);
			}
			else
			{
				StartCoroutine("StartGame", UserProfile.CurrentLevel);
            }
		} 
		else
		{
			OpenLifeScreen();
		}
	}
    void OpenLifeScreen()
	{
		GameObject Life_Refill_ScreenOBJ;
		// Full lives open a "Full" variant chosen by isFacebookAvaiable, some lives open
		// "Life-Refill" and zero opens "Life-Refill-Zero".
		if(Singleton<LifeController>.Instance.livesCount == Singleton<LifeController>.Instance.maxLivesCount)
		{
			if( Singleton<FacebookManager>.Instance.isFacebookAvaiable)
			{
				Life_Refill_ScreenOBJ = Singleton<StackManager>.Instance.SpawnUIScreen("Life-Refill-Full", false,true);
			}
			else
			{
				Life_Refill_ScreenOBJ = Singleton<StackManager>.Instance.SpawnUIScreen("Life-Refill-Full-FB", false,true);
			}
		}
		else if(Singleton<LifeController>.Instance.livesCount >0)
		{
			Life_Refill_ScreenOBJ = Singleton<StackManager>.Instance.SpawnUIScreen("Life-Refill", false,true);
		}
		else
		{
			Life_Refill_ScreenOBJ = Singleton<StackManager>.Instance.SpawnUIScreen("Life-Refill-Zero", false,true);
		}
		// Every variant is renamed "Life-Refill", so name checks on the stack see one name.
		Life_Refill_ScreenOBJ.name="Life-Refill";
	}

    IEnumerator StartGame(int level)
    {
        if (!DisplayStoryBoard(level))
        {
            // Closes the settings panel if it is open. The 0.6 s wait comes before GamePlay
            // spawns.
            OnBackButton();
            yield return new WaitForSeconds(0.6f);
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<StackManager>.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);
            PlayerPrefs.SetInt("FirstLaunchLevelPlay", 2);
            // The game components are added only after GamePlay has spawned, when
            // GamePlayUI.instance supplies the root panel.
            GameObject GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;
            GamePlayScreen.AddComponent<GameProcess>();
            GamePlayScreen.AddComponent<GamePlay>();
            GamePlayScreen.AddComponent<LevelReader>();
            GamePlayScreen.AddComponent<MatchIndicator>();
            // A life is taken after the components are attached and before the episode screen is
            // disabled.
            Singleton<LifeController>.Instance.ReduceLife(1);
            Singleton<StackManager>.Instance.DisableEpisodeScreen();
        }
    }
    public void CallAfterStoryBoard()
    {
        // Started by name, so the coroutine can also be stopped by name.
        StartCoroutine("AfterStoryBoard");
    }
    public IEnumerator AfterStoryBoard()
    {

        // Repeats StartGame's launch steps but takes the life before the 0.6 s wait instead of
        // after it.
        Singleton<LifeController>.Instance.ReduceLife(1);
        OnBackButton();

        yield return new WaitForSeconds(0.6f);
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        Singleton<StackManager>.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);
        PlayerPrefs.SetInt("FirstLaunchLevelPlay", 2);
        GameObject GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;
        GamePlayScreen.AddComponent<GameProcess>();
        GamePlayScreen.AddComponent<GamePlay>();
        GamePlayScreen.AddComponent<LevelReader>();
        GamePlayScreen.AddComponent<MatchIndicator>();
        Singleton<StackManager>.Instance.DisableEpisodeScreen();
    }
    void OpenCoinsShop()
	{
		Singleton<StackManager>.Instance.OpenCoinShopScreen("EpisodeScreen");
	}
	
	void OpenGemsShop()
	{
		Singleton<StackManager>.Instance.OpenGemsShopScreen("EpisodeScreen");
	}
	
	void OpenFacebookOInbox()
	{
		if (!UserProfile.instance.isInternetAvailable ()) {
			// Three routes: no internet gives the connection screen with isConnectionCalled
			// cleared, a logged-in user gets the inbox, and otherwise the connection screen opens
			// with LastScreen set to "Message_Box".
			GameObject Connection_Error_ScreenOBJ = Singleton<StackManager>.Instance.SpawnUIScreen ("Facebook-Connection", false, 0.5f, true);
			Connection_Error_ScreenOBJ.GetComponent<LoginToFacebook> ().isConnectionCalled = false;
		} else if (Singleton<FacebookManager>.Instance.isUserLoggedIn ())
		{
			Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Inbox", false, true);
		}
		else
		{
			GameObject FBConnectionScreenOBJ = Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f, true);
			FBConnectionScreenOBJ.GetComponent<LoginToFacebook>().LastScreen = "Message_Box";
		}
	}

    public void OnDailyRewardButtonTap()
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            GameObject _topScreen = Singleton<StackManager>.Instance.PeekScreen();
            // An open cage-mode help screen is popped and its black overlay removed before the
            // daily reward is opened.
            if (_topScreen != null && _topScreen.name == "CageModeHelp")
            {
                Singleton<StackManager>.Instance.PopScreeen();
                _topScreen.GetComponent<cageModeEpsiodeHelp>().DisableBlackScreen();
            }
            Invoke("CallDailyReward", 0.4f);
        }
    }

    void CallDailyReward()
    {
        // Nothing happens unless the day has changed; the intro screen also needs internet, and
        // without it an error message is shown.
        if (Singleton<DailyRewardManager>.Instance.isDayChanged())
        {

                if (UserProfile.instance.isInternetAvailable())
                {
                    Singleton<StackManager>.Instance.SpawnUIScreen("DailyRewardIntro", false, true);
                }
                else
                {
                    Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet", false);
                }
        }
    }
}
