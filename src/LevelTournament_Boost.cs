/*
 * Runs the boost screen shown before a level-tournament level. When enabled, it resets its state,
 * subscribes to ad-video events and styles the level map. After a short delay it loads the level's
 * objective XML from Resources, shows the matching objective panel and refreshes the power
 * buttons. Power state lives in the powerDetails list, which the click, refresh and purchase
 * methods read and toggle; StartGame then hands those same objects to the GameProcess component it
 * adds to the gameplay panel. OnDisable resets the display and removes the ad handlers that
 * OnEnable added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Purpose : for set all data while come from Level Slots
/// </summary>

public class LevelTournament_Boost : MonoBehaviour, INavigationController
    {

    //Total level Text
    public Text levelTitle;
	//Root Container for level objective
	public Transform ObjectiveRootContainer;
	//list of powers details
	[SerializeField] public List<PowerDetails> powerDetails;

	//set Power container
	public Transform powerContainer;

	//Power tap sound clip
	public AudioClip powerTapSound;
		
	//handParent for power ups
	private Transform Handparent;
		
	/// <summary>
	/// Parent whose children are named "objective-&lt;id&gt;"; visiableGameMode leaves exactly one
	/// of them active.
	/// </summary>
	public Transform displayGameplayMode;
	
	public GameObject Maincontent;
	public GameObject PrefabhandParent;
	public GameObject PlayButton;
    /// <summary>
    /// Power id chosen for the watch-video reward. 0 means none is chosen yet: WatchVideoTap fills
    /// it, and the ad-completed handler resets it to 0.
    /// </summary>
    private int Power_Id_Watch;

	//list to store the order numbers read from XML
	private List<int> orderNo = new List<int>();
	//arrays to hold the objectives to be shown
	private bool[] objectives = new bool[5];

	/// <summary>
	/// Holds a "Level-Back" child whose "level-N" children are styled by DisplayLevelStatus.
	/// </summary>
	public Transform LevelContainer;
	public Sprite icon_CurrentLevel;
	public Sprite icon_CompletedLevel;

	/// <summary>
	/// Power id of the help overlay, with 0 meaning no overlay. SetPowerData hides the overlay only
	/// when this is above 0. OnPowerClick refuses to deselect the power whose id equals it.
	/// </summary>
	int ShowBoostHelpNo;

	/// <summary>
	/// Overlay whose "BoostHelpBox" child receives Handparent back in onHideBoostHelp; it must be
	/// set whenever Handparent is.
	/// </summary>
	Transform blackbg;

	/// <summary>
	/// Level XML last parsed by displayObjectives.
	/// </summary>
	private XDocument xDoc;
		
		
	/// <summary>
	/// For powers 7 through 12, shows "boost_tap_phone" when isPhone is false and
	/// "boost_tap_tablet" when it is true. Every "power-i/particle_power" path, including 8 and 10,
	/// must exist, or Find returns null and the next line throws.
	/// </summary>
	private void Awake()
		{
			for (int i = 7; i <= 12; i++)
			{
				Transform action_power = powerContainer.Find("power-" + i +"/particle_power");
				action_power.Find("boost_tap_phone").gameObject.SetActive(!GameUIController.Instance.isPhone);
				action_power.Find("boost_tap_tablet").gameObject.SetActive(GameUIController.Instance.isPhone);
			}
			
			
		}

		/// <summary>
		/// Restores the play button and its label to opaque white, then adds this screen to
		/// StackManager's prespawned list unless an equal entry is already there.
		/// </summary>
		private void Start()
		{
			PlayButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
			PlayButton.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
			PrespawedScreen obj = new PrespawedScreen(gameObject, false);
			if (!StackManager.Instance.prespawedScreens.Contains(obj))
			{
				StackManager.Instance.prespawedScreens.Add(obj);
			}
		}
		
	    /// <summary>
	    /// Acts only while a Level_5 tournament is active. Each "level-N" child is compared with
	    /// Theme_LastUnlokedLevel: lower levels get the completed icon, a checkmark and a blue
	    /// outline, plus their blast count once the tournament has started. The equal level gets
	    /// the current icon and a green outline. Higher levels are disabled with a grey outline.
	    /// </summary>
	    public void DisplayLevelStatus()
		{
			if (TournamentManager.Instance.CurrentActiveTournaments.Contains(TournamentTypes.Level_5))
            {
                // Stays null unless the tournament has started; the blast-count lines below are
                // gated by the same flag.
                string[] LevelPlayBlastCount = null;
                if(TournamentController.Instance.isTournamentStarted)
		     	    LevelPlayBlastCount = PlayerPrefs.GetString("Level5EventBlastCount", string.Empty).Split('-');

                foreach (Transform transform in LevelContainer.Find("Level-Back"))
                {
                    if (transform.name.Contains("level-"))
                    {
                        // A name like "level-12" yields 12. A name with no number parses to the
                        // fallback 0, and the child is then skipped.
                        int lvlNo = transform.name.Split('-')[1].TryParseInt(0);
                        if (lvlNo != 0)
                        {
                            if (lvlNo < UserProfile.Theme_LastUnlokedLevel)
                            {
                            transform.Find("enable").gameObject.SetActive(true);
                            transform.Find("checkMark").gameObject.SetActive(true);
                            if (TournamentController.Instance.isTournamentStarted)
                            {
                            transform.Find("BlastEvent").gameObject.SetActive(true);
                            // The dash-separated pref is indexed by level minus one. For example,
                            // "3-0-7" gives level 2 the text "0". The pref therefore needs an
                            // entry for every completed level shown.
                            transform.Find("BlastEvent/Score").transform.GetComponent<Text>().text = LevelPlayBlastCount[lvlNo - 1].ToString();
                            }
                            transform.Find("enable").GetComponent<Image>().sprite = icon_CompletedLevel;
                            transform.Find("txt-level").GetComponent<Outline>().effectColor = new Color(0f, 0.30980393f, 0.7137255f, 1f);
                            }
                            else if (lvlNo == UserProfile.Theme_LastUnlokedLevel)
                            {
                            transform.Find("enable").gameObject.SetActive(true);
                            transform.Find("checkMark").gameObject.SetActive(false);
                            if (TournamentController.Instance.isTournamentStarted)
                            {
                            transform.Find("BlastEvent").gameObject.SetActive(false);
                            }
                            transform.Find("enable").GetComponent<Image>().sprite = icon_CurrentLevel;
                            transform.Find("txt-level").GetComponent<Outline>().effectColor = new Color(0.22352941f, 0.40392157f, 0, 1);
                            }
                            else
                            {
                            transform.Find("enable").gameObject.SetActive(false);
                            transform.Find("checkMark").gameObject.SetActive(false);
                            if (TournamentController.Instance.isTournamentStarted)
                            {
                            transform.Find("BlastEvent").gameObject.SetActive(false);
                            }
                            transform.Find("txt-level").GetComponent<Outline>().effectColor = new Color(0.37254903f, 0.37254903f, 0.37254903f, 1f);
                            }
                        }
                    }
                }

            }
        }

	/// <summary>
	/// Logs the screen name, checking Level_10 before Level_5. It then clears the episode flags,
	/// shows the boost backdrop unless the episode screen is visible, and locks input. It resets
	/// the order list and objective flags and defers ReadLevelObjective by 0.1 s. The ad handlers
	/// added here are removed in OnDisable, so each enable adds exactly one of each.
	/// </summary>
	private void OnEnable()
	{
		if (TournamentManager.Instance.CurrentActiveTournaments.Contains(TournamentTypes.Level_10))
			FirebaseController.analytics.LogScreenName(ScreenName.level_10_boost.ToString());
		else if (TournamentManager.Instance.CurrentActiveTournaments.Contains(TournamentTypes.Level_5))
			FirebaseController.analytics.LogScreenName(ScreenName.level_5_boost.ToString());

		if (EpisodeScreenManager.instance != null)
        {
		    EpisodeScreenManager.instance.EpisodeData._unlockLevel = false;
			EpisodeScreenManager.instance.EpisodeData._callBoostScreen = false;

		}
		// The empty branch means the backdrop is shown only when the episode screen is absent or
		// inactive.
		if (EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.gameObject.activeSelf)
			 {}
		else
		{
			GameUIController.Instance.BoostBG.gameObject.SetActive(true);
		}
		// Input stays locked until GetPowerData calls EnableInput at the end of the deferred
		// ReadLevelObjective run.
		InputController.Instance.DisableInput();
		PlayerPrefs.SetString("PowerPurchasePowerId", string.Empty);
		powerContainer.GetComponent<HorizontalLayoutGroup>().enabled = true;
		orderNo = new List<int>();
		objectives = new bool[5];

		// Invoke finds the method by its string name, so renaming ReadLevelObjective would
		// silently stop the screen from filling in.
		Invoke("ReadLevelObjective", 0.1f);
		
		DisplayLevelStatus();

		AdMobController.OnAdVideoCompleted += SupersonicAds_OnAdVideoCompleted;
        AdMobController.OnAdVideoFailed += SupersonicAds_OnAdVideoFailed;
	}
 

    /// <summary>
    /// Stores the id as the current ObjectiveMode, hides every child of displayGameplayMode, then
    /// shows "objective-&lt;id&gt;". When it is called several times, the last id wins both the
    /// panel and the stored mode.
    /// </summary>
    private void visiableGameMode(int id)
		{
            Singleton<LevelAverageRetryController>.Instance.currentObjectiveMode = (ObjectiveMode)id;

			foreach (Transform transform in displayGameplayMode)
			{
				transform.gameObject.SetActive(false);
			}
			displayGameplayMode.Find("objective-" + id).gameObject.SetActive(true);
		}

	/// <summary>
	/// Used to get Power data and set to buttons
	/// </summary>
	public void GetPowerData()
	{
		// Forces powers 7, 9, 11 and 12 to unlocked before the status read below. Powers 8 and 10
		// keep their stored value, which defaults to 0 and so reads as locked.
		PlayerPrefs.SetInt("Power_7_Status",1);
		PlayerPrefs.SetInt("Power_9_Status",1);
		PlayerPrefs.SetInt("Power_11_Status",1);
		PlayerPrefs.SetInt("Power_12_Status",1);
		
		// Syncs powerDetails with the profile. Existing entries get a fresh count and lock state,
		// and their per-level flags (isUsed and the free-power fields) are cleared. Missing
		// entries are appended. Ids whose profile data is null are skipped.
		for (int i = 7; i <= 12; i++)
		{
			//read the powerdata from plugin
			PowerData powerdata = UserProfile.instance.GetPowerDetails(i);
			//used to get the status of the power i.e whether the power is locked or not
			var isLocked = PlayerPrefs.GetInt("Power_"+i+"_Status", 0) ==  0? true : false;
			//whether power data exists on not
			if(powerdata != null)
			{
				//if already each object exists in the list , it updates its value,so that recent value can be updated everytime
				//new level is played
				var index = powerDetails.FindIndex(o => o.power_id == powerdata._powerId);
				if(index != -1)
				{
					powerDetails[index].power_count = powerdata._powerCount;
					powerDetails[index].isLocked = isLocked;
					powerDetails[index].isUsed = false;
					powerDetails[index].GetFreePowerCount = 0;
					powerDetails[index].isGetFreePower = false;
				}
				//if not it creates one and adds to the  list
				else
					powerDetails.Add(new PowerDetails(i,powerdata._powerCount,isLocked,0,false,0,false,0));
			}
		}

		// Draws and shows only four buttons, in the order 11, 9, 12, 7. SetPowerData expects an
		// entry for each of these ids.
		List<int> powerIdOrder = new List<int>();
		powerIdOrder.Add(11);
		powerIdOrder.Add(9);
		powerIdOrder.Add(12);
		powerIdOrder.Add(7);
		for (int i = 0; i < powerIdOrder.Count; i++)
		{
			SetPowerData(powerIdOrder[i]);
			Transform power_Button = powerContainer.Find("power-"+powerIdOrder[i]);
			power_Button.gameObject.SetActive(true);
			
		}
		
		powerIdOrder.Clear();
		powerIdOrder  = null;
		// Ends the input lock set in OnEnable.
		InputController.Instance.EnableInput();
        ShowBoostHelpNo = 0;
        // ShowBoostHelpNo was just set to 0, so only the level and ad checks matter. For example,
        // with the default threshold of 12 and a boost-screen video ready, LastUnlokedLevel 13
        // shows the button and 12 hides it.
        if (ShowBoostHelpNo == 0 && UserProfile.LastUnlokedLevel > PlayerPrefs.GetInt("AdLastUnlockedLevel", 12) && AdMobController.Instance.IsAdAvailable(AdMobController.AdPlacement.BoostScreen, AdMobController.AdType.Video))
                Maincontent.transform.Find("MainContent/Bottom-Panel/btn-watchVideo").gameObject.SetActive(true);
        else
                Maincontent.transform.Find("MainContent/Bottom-Panel/btn-watchVideo").gameObject.SetActive(false);

     
        // Clears both replay flags each time the powers are set up.
        PlayerPrefs.SetInt("isReplayButtonPress", 0);
        PlayerPrefs.SetInt("isReplayButtonLevel", 0);
    }

	/// <summary>
	/// Same sync as GetPowerData, but it keeps isUsed and the free-power fields and does not force
	/// any power unlocked. It redraws only the buttons of unlocked powers.
	/// </summary>
	public void UpdatePowerData()
	{
		for (int i = 7; i <= 12; i++)
		{
			//read the powerdata from plugin
			PowerData powerdata = UserProfile.instance.GetPowerDetails(i);
			//used to get the status of the power i.e whether the power is locked or not
			var isLocked = PlayerPrefs.GetInt("Power_"+i+"_Status", 0) ==  0? true : false;
			//whether power data exists on not
			if(powerdata != null)
			{
				//if already each object exists in the list , it updates its value,so that recent value can be updated everytime
				//new level is played
				var index = powerDetails.FindIndex(o => o.power_id == powerdata._powerId);
				if(index != -1)
				{
					powerDetails[index].power_count = powerdata._powerCount;
					powerDetails[index].isLocked = isLocked;
				}
				//if not it creates one and adds to the  list
				else
					powerDetails.Add(new PowerDetails(i,powerdata._powerCount,isLocked,0,false,0,false,0));

				if(!isLocked)
					SetPowerData(i);

					
			}
		}
	}

	/// <summary>
	/// Flips isUsed on an unlocked power and redraws its button; unknown or locked ids are ignored.
	/// Two calls in a row return the power to its starting state.
	/// </summary>
	public void CheckPowerAfterInApp(int powerNumber)
	{
			var index = powerDetails.Find(o => o.power_id == powerNumber);
			if (index != null)
			if(!index.isLocked)
			{
				index.isUsed = !index.isUsed;
				SetPowerData(index.power_id);
			}
	}
	/// <summary>
	/// Used to set power details to the power buttons
	/// </summary>
	/// <param name="powerNumber"></param>
	public void SetPowerData(int powerNumber)
	{
		// For an unlocked power, the checkmark follows isUsed. An unused power shows the count
		// button when its count is above 0, and otherwise the add button with coinValue. For
		// example, unused with count 3 shows "3", and a used power shows neither button. The
		// locked branch shows the unlock level and reads UnlockLevelNo, so it expects an entry to
		// exist.
		Transform power_Button = powerContainer.Find("power-"+powerNumber);
		
			var index = powerDetails.Find(o => o.power_id == powerNumber);
			if( index != null && !index.isLocked)
			{
					// While a help overlay is up, drawing any selected power closes it.
					if(ShowBoostHelpNo > 0)
					{
						if(index.isUsed == true)
						{
							onHideBoostHelp();
						}
					}
					
					power_Button.Find("img-locked").gameObject.SetActive(false);
					power_Button.Find("checkmark").gameObject.SetActive(index.isUsed);
					power_Button.Find("add-button").gameObject.SetActive((index.isUsed) ? false : (index.power_count > 0) ? false : true);
					power_Button.Find("add-button/txt-count").GetComponent<Text>().text = index.coinValue.ToString();
					power_Button.Find("count-button").gameObject.SetActive((index.isUsed) ? false : (index.power_count > 0) ? true : false);
					power_Button.Find("count-button/txt-count").GetComponent<Text>().text = index.power_count.ToString();
					
			}
			else
			{
				power_Button.Find("checkmark").gameObject.SetActive(false);
				power_Button.Find("add-button").gameObject.SetActive(false);
				power_Button.Find("count-button").gameObject.SetActive(false);
				power_Button.Find("img-locked").gameObject.SetActive(true);
				power_Button.Find("img-locked/txt-levelNo").gameObject.GetComponent<Text>().text = index.UnlockLevelNo + "";
				power_Button.Find("particle_power").gameObject.SetActive(false);
			}
	}
/// <summary>
/// Disables the layout group, so the buttons stop being re-laid out. Then it moves Handparent back
/// under blackbg's "BoostHelpBox" and hides blackbg.
/// </summary>
private void onHideBoostHelp()
	{
						powerContainer.GetComponent<HorizontalLayoutGroup>().enabled = false;
				            if (Handparent != null)
				            {
				                Handparent.SetParent(blackbg.Find("BoostHelpBox").transform);
				            }
				            if (blackbg != null)
				            {
				                blackbg.gameObject.SetActive(false);
				            }
	}

	/// <summary>
	/// Re-enables input before showing the no-internet message, so the popup can be dismissed.
	/// </summary>
	private void CallInternetPopup()
        {
            InputController.Instance.EnableInput();
            StackManager.Instance.ShowMessage("txt_error", "msg_internet", false);
        }

        /// <summary>
        /// Invoked when clicking in the power Buttons
        /// </summary>
        /// <param name="powerNumber"></param>
        public void OnPowerClick(int powerNumber)
		{
			
			// The id 1111111 is ignored outright, before the input check.
			if(powerNumber == 1111111)
			return;
			if(!InputController.canInput)
			return;
			var index = powerDetails.Find(o => o.power_id == powerNumber);
			// Unknown and locked powers do nothing here. Purchase is only offered for unlocked
			// powers with no stock.
			if(index != null && !index.isLocked && index.isLocked != true)
			{
			Transform power_Button = powerContainer.Find("power-"+powerNumber);
				// With stock, a tap toggles selection. With a count of 0, it opens PowerPurchase
				// for this id instead.
				if (index.power_count > 0)
				{	
					// Blocks only the case where this power is the help power and is already
					// selected, so the help power cannot be deselected while its overlay is shown.
					if(ShowBoostHelpNo == 0 || ShowBoostHelpNo != index.power_id || (ShowBoostHelpNo == index.power_id && index.isUsed== false))
						{
							if (!index.isUsed)
						{
							
							// Deactivating and then reactivating restarts the particle effect;
							// this happens only when selecting.
							power_Button.Find("particle_power").gameObject.SetActive(false);
							power_Button.Find("particle_power").gameObject.SetActive(true);

							UIAudioController.Instance.PlayButtonTapSound();
						}
						else
						{
							UIAudioController.Instance.PlayButtonTapSound();
						}
						index.isUsed = !index.isUsed;
						SetPowerData(index.power_id); 
						}

					}
				else
				{
					UIAudioController.Instance.PlayButtonTapSound();
					var obj = StackManager.Instance.SpawnUIScreen("PowerPurchase", false);
					if (obj != null)
					{
						obj.GetComponent<PowerPurchase>().Power_Id = powerNumber;
					}
				}
			}
		}

		/// <summary>
		/// Sets the level Text
		/// </summary>
		private void SetTitleText()
		{
			// For a Level_5 theme, the title shows levels left as totalLevels -
			// (Theme_LastUnlokedLevel - 1). For example, 5 total with last unlocked 4 gives 2 and
			// the plural key; exactly 1 uses the singular key. Other themes show the current level
			// number.
			if (UserProfile.instance.GetCurrentRunningSpecialTheme() == TournamentTypes.Level_5.ToString())
			{
			   int LvlLeft = Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.totalLevels - (UserProfile.Theme_LastUnlokedLevel - 1);
			     if (LvlLeft > 1)
			     {
				    levelTitle.setFormattedTextWithID("txtEvent_LevelLeft_2", new TextFormation("###",
				    LvlLeft.ToString()));}
			     else
			     {
				    levelTitle.setFormattedTextWithID("txtEvent_LevelLeft", new TextFormation("###",
				    LvlLeft.ToString()));
			     }
			}
			else
			{
			levelTitle.setFormattedTextWithID("txt_level", new TextFormation("###",
				UserProfile.CurrentLevel.ToString()));
			}
		}


	/// <summary>
	/// Undoes OnEnable and the objective display: it restores the play button, clears the pending
	/// purchase id, closes the help overlay and stops particles 7–12. It then renames and hides the
	/// objective children, hides Maincontent and removes the ad handlers.
	/// </summary>
	private void OnDisable()
	{

		// Each link is null-checked, since Unity also calls OnDisable while objects are being
		// destroyed.
		if(GameUIController.Instance != null && GameUIController.Instance.BoostBG != null && GameUIController.Instance.BoostBG.gameObject.activeSelf)
        {
            GameUIController.Instance.DisableBlackScreenForboostScreen();
        }


		PlayButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
		PlayButton.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
		PlayerPrefs.SetString("PowerPurchasePowerId", string.Empty);
		ShowBoostHelpNo = 0;
		onHideBoostHelp();
		ObjectiveRootContainer.gameObject.SetActive(true);
		ObjectiveRootContainer.Find("ObjectiveContent").gameObject.SetActive(true);
		
		powerContainer.Find("power-7/particle_power").gameObject.SetActive(false);
		powerContainer.Find("power-8/particle_power").gameObject.SetActive(false);
		powerContainer.Find("power-9/particle_power").gameObject.SetActive(false);
		powerContainer.Find("power-10/particle_power").gameObject.SetActive(false);
		powerContainer.Find("power-11/particle_power").gameObject.SetActive(false);
		powerContainer.Find("power-12/particle_power").gameObject.SetActive(false);
		
		// Both are rebuilt in OnEnable before displayObjectives runs again.
		orderNo = null;
		objectives = null;

		// resert all the objective
		int index = 1;
		// index advances only for children other than "ObjectiveContent", so the names stay
		// consecutive: the first such child becomes "objective-1", the next "objective-2".
		foreach (Transform child in ObjectiveRootContainer)
		{
			if (child.name != "ObjectiveContent")
			{
				//const child and change its state
				iTween.Stop(child.gameObject, true);
				child.gameObject.SetActive(false);
				
				//set child name again
				child.name = "objective-"+index.ToString(); 

				//set childs default states
				child.Find("txt-Count").gameObject.SetActive(true);
				child.Find("img-status").gameObject.SetActive(false);
				// Puts the objective image back at the origin with its 65 by 65 default size.
				child.Find("img-objective").GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
				child.Find("img-objective").GetComponent<RectTransform>().sizeDelta =new Vector2(65, 65);
				index++;
			}
		}
		Maincontent.SetActive(false);

        AdMobController.OnAdVideoCompleted -= SupersonicAds_OnAdVideoCompleted;
        AdMobController.OnAdVideoFailed -= SupersonicAds_OnAdVideoFailed;
    }

    /// <summary>
    /// Credits one free power and one ad view, logs the completion, and then opens
    /// "WatchVideo_Boost" in reward mode (isWatchVideoScreen false) with the chosen id. Clearing
    /// Power_Id_Watch afterwards makes the next tap pick a new power.
    /// </summary>
    public void SupersonicAds_OnAdVideoCompleted()
    {
        UserProfile.instance.UpdateFreePowersInLevel(1, false);
        UserProfile.instance.UpdateTotalAdSeenInLevel();

        DataBaseManager.Instance.UpdateAdViewData(DataBaseManager.AdResponse.Completed, AdMobController.AdPlacement.BoostScreen);

        GameObject obj = StackManager.Instance.SpawnUIScreen("WatchVideo_Boost", false, true);
        obj.GetComponent<BoostScreen_WatchVideo>().ObjBoostScreen = this.transform;
        obj.GetComponent<BoostScreen_WatchVideo>().Power_Id = Power_Id_Watch;
        obj.GetComponent<BoostScreen_WatchVideo>().isWatchVideoScreen =false;
        Power_Id_Watch = 0;
    }



    /// <summary>
    /// Only logs the failure; Power_Id_Watch is kept, so the next WatchVideoTap reuses the same
    /// power.
    /// </summary>
    private void SupersonicAds_OnAdVideoFailed()
    {
        DataBaseManager.Instance.UpdateAdViewData(DataBaseManager.AdResponse.Failed, AdMobController.AdPlacement.BoostScreen);
    }

    /// <summary>
    /// Starts StartGame by its string name with the current level.
    /// </summary>
    public void WatchVideo_StartGame()
    {
        StartCoroutine("StartGame", UserProfile.CurrentLevel);
    }




		
		/// <summary>
		/// when watch video Tap happen
		/// </summary>
		public void onWatchVideoTap(Button clickedButton)
		{
			// Locks input for 0.5 s, plays the tap sound, then runs WatchVideoTap after the same
			// 0.5 s.
			if(InputController.canInput)
			{
				InputController.Instance.DisableInputForDelay(0.5f);
				UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Pink_button_type_1, true);
				Invoke("WatchVideoTap", 0.5f);
			}
		


		}

			private void WatchVideoTap()
		{
			// Needs internet. A power is picked only while none is pending, so retries after a
			// failed ad keep the same one. The screen opens in watch mode, and the watch button is
			// hidden.
			if (UserProfile.instance.isInternetAvailable())
            {
			if (Power_Id_Watch== 0)
					{
						Power_Id_Watch = WatchPowerIdReturn();
					}
				 

				GameObject obj = StackManager.Instance.SpawnUIScreen("WatchVideo_Boost", false, true);
                obj.GetComponent<BoostScreen_WatchVideo>().ObjBoostScreen = this.transform;
                obj.GetComponent<BoostScreen_WatchVideo>().Power_Id = Power_Id_Watch;
                obj.GetComponent<BoostScreen_WatchVideo>().isWatchVideoScreen = true;
                
			Maincontent.transform.Find("MainContent/Bottom-Panel/btn-watchVideo").gameObject.SetActive(false);
			}
			else
                StackManager.Instance.ShowMessage("txt_error", "msg_internet", false);

			
		}    
		

         /// <summary>
         /// Weighted random pick: each unlocked id adds entries (7 adds 4, 9 adds 13, 11 adds 2, 12
         /// adds 1), and 8 and 10 are skipped. With all four unlocked there are 20 entries, so 9
         /// comes up 13 times in 20 and 12 once in 20. The int overload of Random.Range excludes
         /// its upper bound. An empty list returns 7.
         /// </summary>
         private int WatchPowerIdReturn()
         {
             List<int> powerList = new List<int>();

			 for (int i = 7; i <= 12; i++){
				 //PowerId 8 and 10 are not used
				 if(i == 8 || i == 10)
				 continue;
				 var isNotLocked = PlayerPrefs.GetInt("Power_"+i+"_Status", 0) == 1 ? true : false;
				 if(isNotLocked)
				 {
					 if(i == 7)
					 {
						 //adding 4 entries for +3 for every power get
					 	for (int j = 0; j < 4; j++){
							 powerList.Add(7);
				 		}
					 }
					 else if(i == 9)
					 {
						for (int j = 0; j < 13; j++){
							 powerList.Add(9);
				 		}
					 }
					 else if(i == 11)
					 {
						for (int j = 0; j < 2; j++){
							 powerList.Add(11);
				 		}
					 }
					 else if(i == 12)
					 {
						for (int j = 0; j < 1; j++){
							 powerList.Add(12);
				 		}
					 }
				
				 }
				
				 
			 }
			if(powerList.Count > 0)
               return powerList[Random.Range(0,powerList.Count)];
			else
               return 7;
         }

		/// <summary>
		/// shows the gameplay screen when user clicks on play
		/// </summary>
		/// <param name="clickedButton"></param>
		public void OnPlayButtonPressed(Button clickedButton)
		{
			// With time left, a Level_5 tournament first updates the current level's status, then
			// the game starts. With no time left, the screen simply backs out.
			if(InputController.canInput)
			{
				InputController.Instance.DisableInputForDelay(0.5f);
				UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.green_button_type_2, true);
				if (LevelTournamentTimer.Instance.RemainingTime > 0)
				{

					if (Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5)
						Singleton<LevelTournamentManager>.Instance.SetLevelStatus(UserProfile.CurrentLevel, false);
					StartCoroutine("StartGame", UserProfile.CurrentLevel);
				
				}
				else 
                    StackManager.Instance.OnBackButtonPressed(true);
			}
				
		}
		
		/// <summary>
		/// closes the boost screen when user clicks on X button
		/// </summary>
		/// <param name="clickedButton"></param>
		public void OnCloseButtonPressed(Transform clickedButton)
		{
			// Locks input for 0.5 s and plays the close sound before going back.
			if(InputController.canInput)
			{
				InputController.Instance.DisableInputForDelay(0.5f);
				UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button, true);
				OnClose();
			}
		}

		private void OnClose(){
			 StackManager.Instance.OnBackButtonPressed(true);
		}

		/// <summary>
		/// Returns true unconditionally. StartGame calls it and ignores the result.
		/// </summary>
		public bool OnBackButton()
		{
			 return true;
		}

	/// <summary>
	/// Despawns this window, then waits 0.8 s if the episode screen is visible and 0.4 s otherwise.
	/// It spawns GamePlay, adds GameProcess, GamePlay, LevelReader and MatchIndicator to its root
	/// panel, takes one life and disables the episode screen.
	/// </summary>
	private IEnumerator StartGame(int level)
	{
    		ExtentionMenthods.OnWindowDepawned(this.gameObject);
		OnBackButton();
		if (EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.gameObject.activeSelf)
            yield return new WaitForSeconds(0.8f);
        else
		    yield return new WaitForSeconds(0.4f);
        StackManager.Instance.SpawnUIScreen("GamePlay", true, 1.5f);
        PlayerPrefs.SetInt("FirstLaunchLevelPlay", 2);
        var GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;

        GamePlayScreen.AddComponent<GameProcess>();

        // AddRange copies references, so GameProcess shares the same PowerDetails objects, and
        // later changes to them show on both sides.
        GamePlayScreen.GetComponent<GameProcess>().powerDetails.AddRange(powerDetails);

        GamePlayScreen.AddComponent<GamePlay>();

        GamePlayScreen.AddComponent<LevelReader>();

        GamePlayScreen.AddComponent<MatchIndicator>();

        LifeController.Instance.ReduceLife(1);
  
         StackManager.Instance.DisableEpisodeScreen();
	}

		/// <summary>
		/// loads Xml and reads it
		/// </summary>
		private void ReadLevelObjective()
		{
			// Shows the content, defers the title by 0.1 s, then fills the objectives before the
			// powers. GetPowerData runs last and ends the input lock.
			Maincontent.SetActive(true);
			Invoke("SetTitleText", 0.1f);
			
			displayObjectives();
			
			GetPowerData();
		}


		
		/// <summary>
		/// checks the objective details present in Level Xml
		/// and displays accordingly
		/// </summary>
		private void displayObjectives()
		{
			// The folder is "Level5_<slot>" for a Level_5 theme and "Level10_<slot>" otherwise.
			// RandomlevelDetails may remap the level number. For example, slot 2 and level 7 on a
			// Level_5 theme load "Xmls/Levels/Level5_2/Level-7".
			string filterName = ((UserProfile.instance.GetCurrentRunningSpecialTheme() == TournamentTypes.Level_5.ToString()) ? "Level5" : "Level10") + "_" + Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.levelSlot;
			
			var CurrentLevel = UserProfile.CurrentLevel;
			if (TournamentManager.Instance != null && TournamentManager.Instance.RandomlevelDetails.Count > 0 && TournamentManager.Instance.RandomlevelDetails.ContainsKey(CurrentLevel))
				CurrentLevel = TournamentManager.Instance.RandomlevelDetails[CurrentLevel];

			 // Parses the loaded asset's text. A missing asset makes Resources.Load return null,
			 // and ToString then throws.
			 xDoc = XDocument.Parse(Resources.Load("Xmls/Levels/" + filterName + "/Level-" + CurrentLevel).ToString());
			
			// Objectives is a comma-separated list of bools, such as "false,true,false". Indices 1
			// and 2 are read without a length check, so at least three values are needed; higher
			// indices are length-checked.
			objectives = xDoc.Root.Element("Objectives").Value.Split(',').Select(bool.Parse).ToArray<bool>();
			if (objectives[2])
			{
				// Orders/No is a comma-separated list of ints; only its first entry picks the
				// panel below.
				orderNo = ((IEnumerable<string>)xDoc.Root.Element("Orders").Element("No").Value.Split(',')).Select(int.Parse).ToArray<int>().ToList<int>();
			}
			//bool Ingredient
			if (objectives[1])
			{
				// Each set flag calls visiableGameMode in turn, and later calls override earlier
				// ones. The time limit, checked last, therefore wins over boss, obstacle, order,
				// game mode and ingredient.
				visiableGameMode(9);
			}
	        //bool GameMode
			if (objectives.Length > 3 && objectives[3])
			{
				visiableGameMode(10);
			}
	     
			//bool Order
			if (objectives[2])
			{
				if (orderNo.Count > 0)
				{
					// For example, "43,10" selects panel 1, and 42 and 54 share panel 11. Any
					// unlisted first number, or an empty list, selects panel 0.
					switch (orderNo[0])
					{
						case 30:
						{
							visiableGameMode(12);
							break;
						}
						case 42:
						case 54:
						{
							visiableGameMode(11);
							break;
						}
						
						case 43:
						{
								visiableGameMode(1);
								break;
						}

						case 44:
						{
							visiableGameMode(2);
							break;
						}
						case 52:
						{
							visiableGameMode(3);
							break;
						}
						case 53:
						{
							visiableGameMode(13);
							break;
						}
						case 55:
						{
							visiableGameMode(15);
							break;
						}
						case 56:
						{
							visiableGameMode(16);
							break;
						}
						default:
						{
							visiableGameMode(0);
							break;
						}
						
					}
				}
				else
				{
						visiableGameMode(0);
				}
				
				
				

			}
			// bool Obstacle
			if (objectives.Length > 5 && objectives[5])
			{
				visiableGameMode(4);
			}
	      
			// bool BossLevel
			if (objectives.Length > 8 && objectives[8])
			{
				// The first boss health element found decides both the panel and the stored hint
				// (1, 2 or 3). With none present, the panel stays as before.
				if(xDoc.Root.Element("boss1HealthCount") != null)
				{
					PlayerPrefs.SetInt("LoadingHintBoostBoss", 1);
					visiableGameMode(5);
				}
				else if(xDoc.Root.Element("boss2HealthCount") != null)
				{
					PlayerPrefs.SetInt("LoadingHintBoostBoss", 2);
					visiableGameMode(6);
				}
				else if(xDoc.Root.Element("boss3HealthCount") != null)
				{
					PlayerPrefs.SetInt("LoadingHintBoostBoss", 3);
					visiableGameMode(7);
				}
			

				
			}
			//bool TimeLimit
			if (objectives.Length > 4 && objectives[4])
			{
					visiableGameMode(8);
			}
	
	}
	

		/// <summary>
		/// returns type of xml to be loaded
		/// </summary>
		/// <param name="loadAlternate"></param>
		/// <returns></returns>
		private XDocument GetLevelXML(bool loadAlternate = false)
		{
			// Loads from the persistent file when withCreator is set, from the runtime episode
			// lookup when isRuntimeEpisode is set, and from Resources otherwise.
			XDocument temp = null;
			//custom levels
			if (GamePlayUI.withCreator)
				temp = XDocument.Load(Application.persistentDataPath + "/Level-" + UserProfile.CurrentLevel + ".xml");
			//dynamic levels
			else if(UserProfile.isRuntimeEpisode)
					temp = UserProfile.instance.CheckIfLevelExists("Level-"+UserProfile.CurrentLevel, XMLParser.PersistantDirectory.Episodelevels.ToString());
			else
			temp = XDocument.Parse(Resources.Load("Xmls/Levels/Level-" + UserProfile.CurrentLevel).ToString());
            //static levels
			return temp;
		}


		/// <summary>
		/// Maps an order number to a sprite in the "Game-Objectives" sheet, with 0 through 6 giving
		/// Candy_1 through Candy_7. Numbers not listed leave the image unchanged.
		/// </summary>
		private void setOrderSprite(Transform t, int i)
		{
			if (i == 0)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_1");
			}
			else if (i == 1)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_2");
			}
			else if (i == 2)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_3");
			}
			else if (i == 3)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_4");
			}
			else if (i == 4)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_5");
			}
			else if (i == 5)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_6");
			}
			else if (i == 6)
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_7");
			}
			else if (i == 7) //Box objective
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "boss_box_1");
			}
			else if (i == 8) //Candy bag
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objCandyBag");
			}
			else if (i == 22) //Collect HoneyComb
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objHoneyComb");
			}
			else if (i == 34)  //Six Layer
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objSixLayer");
			}
			else if (i == 42) //Collectible
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Collectible");
			}
			else if (i == 54) //Rock candy
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objrockcandy");
			}
			else if (i == 55) //Mold
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objMold");
			}
			else if (i == 56) //Count Candy
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objCountCandy");
			}
			else if (i == 57) 
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "layer_5");
			}
			else if (i == 58) 
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "chocolate");
			}
			else if (i == 43) //Jam
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "jam");
			}
			else if (i == 44) //Goalpath
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "goalpath");
			}
			else if (i == 52) //Make Strawberry Children
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "strawberry");
			}
			else if (i == 53) //Parachute
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objParachute");
			}
			else if (i == 33) //Robot
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objRobot");
			}
			else if (i == 9) //FruitBox
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "fruit-box-apple");
			}
			else if (i == 10) //totalBirds
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "bird and objective");
			}
			else if (i == 11) //Churro
			{
				t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "churroObj");
			}
		
		else if (i == 12) //Power blast
		{
			t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "power-blast-object");
		}
		else if (i == 13) //Gum mine
		{
			t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "gumMineObj");
		}
		else if (i == 14)
		{
			t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "EMOCObj");
		}
		else if (i == 15) //Pineapple
			 {
				 t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Pineapple");
			 }
	}
}
