/*
 * Shows gem-priced gold packs, lets the player buy one, and logs the visit when the screen closes.
 * OnEnable fills each pack row from InAppDataManager.Instance.GoldsData and staggers the
 * buy-button animations. With server sync on, a buy press first refreshes the gold data and only
 * then runs OnPurchase, which spends gems locally and pushes the change. lastRequestStage ties the
 * asynchronous replies to the threshold timers, so a reply that arrives after a timeout is ignored
 * and a failed push is rolled back. The static lastScreen names the screen that opened this one,
 * and OnDisable uses it to reopen or chain the matching follow-up screen before clearing it.
 */
using LannoLin.Controllers;
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public class ShopScreen_Coins : MonoBehaviour
{
    /// <summary>
    /// Set by other screens before this one opens. Being static, it outlives the instance, so
    /// OnDisable and AfterSpawnShopscreen reset it to empty once it has been used.
    /// </summary>
    public static string lastScreen = string.Empty;

    public Transform ShopContentRoot;
    public Transform LoadingScreen;
    /// <summary>
    /// Pack rows in the same order as GoldsData: the row at position i shows GoldsData[i].
    /// </summary>
    public List<Transform> lstShopTransforms = new List<Transform>();

    string clickedInApp = string.Empty;

    /// <summary>
    /// Holds the open time until OnDisable turns it into whole seconds on screen.
    /// OnApplicationFocus shifts it forward by each time away, so that time is not counted.
    /// </summary>
    float spentTime = 0;
    float pauseStartTime;

	/// <summary>
	/// Stage of the current buy: Sending while the gold refresh is pending, Updating while the gem
	/// deduction is being pushed. A timer that fires sets Cancelled, so any later reply does
	/// nothing.
	/// </summary>
	DataBaseManager.RequestStages lastRequestStage = DataBaseManager.RequestStages.NotDefined;
	/// <summary>
	/// One-based pack number taken from the pressed button's parent name; OnPurchase and the
	/// rollback read GoldsData[PressIndex - 1].
	/// </summary>
	int PressIndex;

	public void OnCloseButtonPressed(Transform clickedButton)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay(0.5f);
			GameUIController.Instance.OnButtonTap (clickedButton.transform, GameUIController.ButtonTypes.close_button);

			// Input stays off for the same half second, so the tap animation plays before the
			// stack pops and a second press cannot queue another close.
			Invoke("OnClose",0.5f);
		}
	}

	void OnClose()
	{
		StackManager.Instance.OnBackButtonPressed ();
	}

	void OnEnable()
	{
		if (this.transform.name.Equals ("ShopScreen_Coin_0_Offer")) {
			ShopContentRoot.parent.Find ("OfferScreen").GetComponent<OfferScreen> ().lastScreen = "ShopScreen_Coin";
		}	
        // Paired with the unsubscribe in OnDisable, so only an enabled screen reacts to gold
        // replies.
        DataBaseManager.OnUserGoldDetailFetched += OnUserGoldReceived;
        spentTime = Time.realtimeSinceStartup;
        SetShopData ();
        Invoke ("AfterSpawnShopscreen",1);
		// Opening from the life screen, the rescue screen or power purchases 1 to 10 sets a
		// not-enough flag in PlayerPrefs.
		switch (lastScreen) {
		case "LifeScreen":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "Rescue":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase1":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase2":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase3":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase4":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase5":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase6":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase7":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase8":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase9":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "powerPurchase10":
			PlayerPrefs.SetInt ("NotEnoughConditionTriggerd", 1);
			break;
		case "EpisodeScreen":
			break;
		}
	}

	void Start(){
		if (GamePlayUI.instance != null) {
			// Gameplay stays paused while the shop is open; OnDisable resumes it only if gameplay
			// is running.
			GamePlayUI.instance.isGamePaused = true;

		}
	}
	void AfterSpawnShopscreen(){
		// Reports the screen to the stack only when it was opened from LifeScreen, then clears
		// lastScreen; after this, OnDisable sees an empty origin.
		if (lastScreen == "LifeScreen") {
			StackManager.Instance.invokeScreenStatusMethod (true, transform.name);
			lastScreen = string.Empty;
		}
	}

	void OnDisable()
	{
		
		DataBaseManager.OnUserGoldDetailFetched -= OnUserGoldReceived;
		// Label for the analytics record. Power purchases map to a readable power name, and
		// unmatched origins pass through unchanged.
		string scenetype = string.Empty;
		if (lastScreen == "Rescue") {
			scenetype = "Rescue";
			GamePlayUI.instance.OpenRescueScreen ();
		}
		else if (lastScreen == "Rescue-Ad") {
			scenetype = "Rescue-Ad";
			GamePlayUI.instance.OpenRescueScreen ();
		} else if (lastScreen == "EpisodeScreen") {
			scenetype = "Episode";
		} else if (lastScreen == "LifeScreen") {
			scenetype = "Life";
		} else if (lastScreen.Contains ("powerPurchase") || (lastScreen.Contains ("ShopScreen") && PlayerPrefs.GetString ("PowerPurchasePowerId", string.Empty) != string.Empty)) {
			string tmpLastScreen = lastScreen;
			if (lastScreen.Contains ("ShopScreen") && PlayerPrefs.GetString ("PowerPurchasePowerId", string.Empty) != string.Empty) {
				tmpLastScreen = PlayerPrefs.GetString ("PowerPurchasePowerId", string.Empty);
			}
			// Stays 0 for any unmatched value, which skips the follow-up screen below.
			int powerId = 0;
			switch (tmpLastScreen) {
			case "powerPurchase1":
				scenetype = "Hammer Power";
				powerId = 1; 
				break;
			case "powerPurchase2":
				scenetype = "Swap Power";
				powerId = 2; 
				break;
			case "powerPurchase3":
				scenetype = "Plus Power";
				powerId = 3; 
				break;
			case "powerPurchase4":
				scenetype = string.Empty;
				powerId = 4; 
				break;
			case "powerPurchase5":
				scenetype = string.Empty;
				powerId = 5; 
				break;
			case "powerPurchase6":
				scenetype = string.Empty;
				powerId = 6; 
				break;
			case "powerPurchase7":
				scenetype = "Rainbow Power";
				powerId = 7; 
				break;
			case "powerPurchase8":
				scenetype = "Stripe Power";
				powerId = 8; 
				break;
			case "powerPurchase9":
				scenetype = "Bomb Power";
				powerId = 9; 
				break;
			case "powerPurchase10":
				scenetype = "Bomb-Stripe Power";
				powerId = 10; 
				break;
			case "powerPurchase11":
				scenetype = "OnFire Power";
				powerId = 11;
                break;
			case "powerPurchase12":
				scenetype = "MovesPlus Power";
				powerId = 12;
			    break;
			}
			//Update boost screen
			if (GameObject.Find ("BoostScreen") != null) {
				GameObject.Find ("BoostScreen").transform.GetComponent<BoostScreen> ().UpdatePowerData ();
			}

			// If the player still has none of that power after buying gold, the purchase screen
			// for it opens again: ids above 6 use PowerPurchase, ids 1 to 6 the gameplay variant.
			// For example, powerPurchase9 gives id 9 and, with a count of 0, spawns PowerPurchase
			// with Power_Id 9.
			int powerCount = UserProfile.instance.GetPowerCount (powerId);
			if (powerId != 0 && powerCount == 0) {
				if (powerId > 6) {
					GameObject tmpObject = StackManager.Instance.SpawnUIScreen ("PowerPurchase");
					if (tmpObject != null) {
						tmpObject.GetComponent<PowerPurchase> ().Power_Id = powerId;
					}
				} else {
					GameObject powerGameplayObject = StackManager.Instance.SpawnUIScreen ("PowerPurchase_Gameplay");
					if (powerGameplayObject != null) {
						powerGameplayObject.GetComponent<PowerPurchase_Gameplay> ().Power_Id = powerId;
					}
				}
			}
		} else {
			scenetype = lastScreen;
		}
		// The stored power id is cleared here so a later shop visit is not treated as a power
		// purchase.
		if (lastScreen.Contains ("ShopScreen") && PlayerPrefs.GetString ("PowerPurchasePowerId", string.Empty) != string.Empty) {
			PlayerPrefs.SetString ("PowerPurchasePowerId", string.Empty);
		}
		lastScreen = string.Empty;
		if (GamePlayUI.instance != null && GamePlayUI.instance.isGamePlay) {
			GamePlayUI.instance.isGamePaused = false;
		}
		// Whole seconds on screen, rounded up: opened at 12.3 and closed at 20.1 gives ceil(7.8) =
		// 8.
		spentTime = Mathf.Ceil (Time.realtimeSinceStartup - spentTime);
		// A negative result is replaced by a random 3 to 6 seconds, since the int overload of
		// Random.Range excludes 7.
		if (spentTime < 0) {
			spentTime = UnityEngine.Random.Range (3, 7);
		}
		if (Constants.AWSSync) {
            // Reports the origin, the time spent, the clicked item and the shop visit count before
            // purchase. The count is reset only when clickedInApp holds more than one character.
            Singleton<DataBaseManager>.Instance.InsertUserShopDetails (scenetype, spentTime, clickedInApp, UserProfile.instance.GetShopCountBeforePurchase (), "Shop Screen");
			if (clickedInApp.Length > 1) {
				UserProfile.instance.ResetShopCountOnPurchase ();
			}
		}
	}

	private void ShowLoading()
	{
		if(LoadingScreen!=null)
		{
			LoadingScreen.gameObject.SetActive(true);
		}
	}
	private void FinishLoading()
	{
		if(LoadingScreen!=null)
		{
			LoadingScreen.gameObject.SetActive(false);
		}
	}

    private void SetShopData()
    {
        // index walks GoldsData alongside lstShopTransforms; aniDelaycount numbers the rows of
        // ShopContentRoot for highlight timing.
        int index = 0,aniDelaycount=0;
        List<float> animationDelays = new List<float> { 0.36f,0.47f,0.58f,0.69f,0.8f,0.91f,0.102f };
        foreach (Transform shopItem in lstShopTransforms) {
			GoldData tmpGoldData = InAppDataManager.Instance.GoldsData [index];
			// The reward text must parse as an integer. The '##,#' format with the invariant
			// culture turns 12500 into '12,500' and 0 into an empty string.
			shopItem.Find ("Text").GetComponent<Text> ().text = int.Parse (tmpGoldData.rewardtext).ToString ("##,#",CultureInfo.InvariantCulture);
			shopItem.Find ("btn-buy/Text").GetComponent<Text> ().text = ("" + tmpGoldData.price);
			shopItem.Find ("txt_sku").GetComponent<Text> ().text = tmpGoldData.sku;
			index++;
		}
        // This runs only when the player already has gold. Moving each row to first sibling in
        // list order reverses the rows, so the last listed pack ends up on top.
        if (UserProfile.GetTotalGoldCount() >= 1) {
            foreach (Transform shopItem in lstShopTransforms) {
                shopItem.SetAsFirstSibling();
            }

        }

        // Each child takes the next initial delay from the front of the list, and its highlight
        // starts at 2 + 2n seconds: 2, 4 and 6 for the first three rows. Every child needs a
        // btn-buy with a ButtonUIState, and the list holds seven delays.
        foreach (Transform item in ShopContentRoot)
        {
            item.Find("btn-buy").GetComponent<ButtonUIState>().initDelay = animationDelays[0];
            item.Find("btn-buy").GetComponent<ButtonUIState>().HighlightDelay = 2f + 2f * aniDelaycount;
            animationDelays.RemoveAt(0);
            item.Find("btn-buy").GetComponent<ButtonUIState>().StartAnimationAfterDelay();
            aniDelaycount++;
        }
        animationDelays = null;
        
    }

    public void OnPurchaseButtonPressed(Button btn)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay(1f);
            if (AudioManager.isSoundEnabled)
            {
                GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
            }
            // For example, a parent named 'Pack-3' gives 3, so GoldsData[2] is bought.
            PressIndex = btn.transform.parent.name.Split('-')[1].TryParseInt(0);
            if (Constants.AWSSync) {
                if (UserProfile.instance.isInternetAvailable ()) {
				
				    // Marks the request so OnUserGoldReceived knows a buy is waiting; the 0.4 s
				    // delay lets the tap animation finish first.
				    lastRequestStage = DataBaseManager.RequestStages.Sending;
                    GameUIController.Instance.OnButtonTap(btn.transform, GameUIController.ButtonTypes.green_button_type_2, false);
                    Invoke("CheckGoldOnServer", 0.4f);
                } else {
                    StackManager.Instance.ShowMessage("txt_error", "msg_internet");
                }
            } else {
				
                   // Without server sync, the purchase runs at once against the local balance.
                   OnPurchase();
			}
        }
	}

    void CheckGoldOnServer()
    {
        if (Constants.AWSSync)
        {
            // Restarts the timeout: if no gold reply arrives within DefaultThresoldTime,
            // StartThresholdTimer cancels the buy and shows the internet error.
            CancelInvoke("StartThresholdTimer");
            Invoke("StartThresholdTimer", UserProfile.DefaultThresoldTime);
            ShowLoading();
            // A full profile fetch is used until the first sync has happened; after that, only
            // gold is fetched.
            if (!Singleton<DataBaseManager>.Instance.isSyncBefore)
            {
                Singleton<DataBaseManager>.Instance.GetUserProfileData(UserProfile.uniqueId);
            }
            else {
                Singleton<DataBaseManager>.Instance.GetUserGold();
            }
        }
        else if (UserProfile.allowToUseGoldDirectly)
        {
            // Offline path: when direct gold use is allowed, the reply is simulated so OnPurchase
            // still runs if the stage is Sending.
            OnUserGoldReceived(true);
        }
    }

    /// <summary>
    /// Called through OnUserGoldDetailFetched or directly. The isReceived flag is not read; only a
    /// stage still at Sending leads to a purchase, so a reply after the timeout is ignored.
    /// </summary>
    private void OnUserGoldReceived(bool isReceived)
    {
        FinishLoading();
        CancelInvoke("StartThresholdTimer");
        if (lastRequestStage == DataBaseManager.RequestStages.Sending)
            OnPurchase();
    }

    void StartThresholdTimer()
    {
        // Cancelled keeps a late gold reply from starting the purchase.
        lastRequestStage = DataBaseManager.RequestStages.Cancelled;
        FinishLoading();
        StackManager.Instance.ShowMessage("txt_error", "msg_internet");
    }

    /// <summary>
    /// Timeout for the gem deduction push. It undoes the local change made in OnPurchase: it
    /// returns the price in gems, removes the granted gold, switches off the common sync and shows
    /// the internet error. Setting Cancelled makes a later server callback do nothing.
    /// </summary>
    void StartThresholdTimerForDeductGems()
    {
        if (lastRequestStage == DataBaseManager.RequestStages.Updating)
        {
            lastRequestStage = DataBaseManager.RequestStages.Cancelled;
            
            GoldData tmpGoldData = InAppDataManager.Instance.GoldsData[PressIndex - 1];
            UserProfile.AddGems(int.Parse(tmpGoldData.price), false, "Purchased");
            UserProfile.DeductCurrency(int.Parse(tmpGoldData.rewardtext), false);
            UserProfile.UpdateGemsBalance();
            Singleton<DataBaseManager>.Instance.DisableCommonSync();
            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }

	void OnPurchase()
	{
		GoldData selectedOffer = InAppDataManager.Instance.GoldsData[PressIndex - 1];
		InputController.Instance.DisableInputForDelay(0.5f);
		// Price and reward text are parsed as integers, and the gem balance must cover the full
		// price. For example, 150 gems buys a 150-gem pack but 149 does not.
		if (UserProfile.GemsBalance >= int.Parse(selectedOffer.price))
		{
			// The purchase is applied locally first and undone later if the server push fails or
			// times out.
			UserProfile.DeductGems(int.Parse(selectedOffer.price), false);
            UserProfile.ProcessGoldReward(selectedOffer);
			UserProfile.UpdateGemsBalance();
            if (Constants.AWSSync)
            {
                lastRequestStage = DataBaseManager.RequestStages.Updating;
                Invoke("StartThresholdTimerForDeductGems", UserProfile.DefaultThresoldTime);
                Singleton<DataBaseManager>.Instance.EnableCommonSync(true, UserProfile.DefaultThresoldTime);
                Singleton<DataBaseManager>.Instance.UpdateUserProfileGolds(true, (obj) =>
                {
                    InputController.Instance.DisableInputForDelay(1f);
                    CancelInvoke("StartThresholdTimerForDeductGems");
                    // Acts only if no timeout has already rolled the purchase back.
                    if (lastRequestStage == DataBaseManager.RequestStages.Updating)
                    {
                        if (obj == DataBaseManager.RequestStatus.Success)
                        {
                            lastRequestStage = DataBaseManager.RequestStages.Successful;
                            SessionManager.Instance.UpdateTotalSpentGems(int.Parse(selectedOffer.price));
                            StartCoroutine(StackManager.Instance.ShowGoldSuccessWithDelay(selectedOffer));
                        }
                        else {
                            // A failed push undoes the local grant the same way
                            // StartThresholdTimerForDeductGems does.
                            lastRequestStage = DataBaseManager.RequestStages.Exception;

                            UserProfile.AddGems(int.Parse(selectedOffer.price), false, "Purchased");
                            UserProfile.DeductCurrency(int.Parse(selectedOffer.rewardtext), false);
                            UserProfile.UpdateGemsBalance();
                            Singleton<DataBaseManager>.Instance.DisableCommonSync();
                            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
                        }
                    }
                });
            }
		}
		else 
		{
			// Not enough gems: this screen is replaced by the gems shop, which is told it came
			// from ShopScreen_Coin.
			InputController.Instance.EnableInput();
			StackManager.Instance.PopScreeen();
			StackManager.Instance.OpenGemsShopScreen("ShopScreen_Coin");
			// Cleared before Destroy so that OnDisable, which runs during destruction, skips the
			// origin-specific follow-up screens.
			lastScreen = string.Empty;
			Destroy(gameObject);
		}

	}

	private int FlurryInappreasonId()
	{
		int reasonIdInApp = 8;
		switch(lastScreen)
		{
		case "Rescue":
			reasonIdInApp = 1;
			break;
		case "powerPurchase1":
			reasonIdInApp = 2;
			break;
		case "powerPurchase2":
			reasonIdInApp = 3;
			break;
		case "powerPurchase3":
			reasonIdInApp = 4;
			break;
		case "powerPurchase4":
			reasonIdInApp = 5;
			break;
		case "powerPurchase5":
			reasonIdInApp = 6;
			break;
		case "powerPurchase6":
			reasonIdInApp = 7;
			break;
		case "EpisodeScreen":
			reasonIdInApp = 8;
			break;
		case "LifeScreen":
			reasonIdInApp = 9;
			break;
		case "BoostScreen":
			reasonIdInApp = 10;
			break;

		}
		
		return reasonIdInApp;
	}	

    void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
        {
            // Regaining focus adds the time away to the stored start time, so that time drops out
            // of the final duration. For example, opened at 10, away from 20 to 50 and closed at
            // 60 gives 60 - 40 = 20 seconds.
            spentTime += (Mathf.Ceil(Time.realtimeSinceStartup) - pauseStartTime);
        }
        else {
            pauseStartTime = Mathf.Ceil(Time.realtimeSinceStartup);
        }
    }
}
