/*
 * Shows a gameplay pop-up that sells one power in several tiers for gems, each tier shown as a
 * "layer-<LevelId>" child filled from the inspector list powerData. A buy tap reads the tier from
 * the button's parent name and sets the price and amount. It then follows a request chain: an
 * optional server gem check with a timeout, a local deduct, then a server sync that refunds on
 * failure or timeout. lastRequestStage gates each callback and timer. Success raises the stored
 * power count and refreshes the in-game counter.
 */
using UnityEngine;
using LannoLin.Controllers;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class PowerPurchase_Gameplay : MonoBehaviour {

    public Transform PowerContainer;
    public Text CoinTex;
    public int Power_Id;
    [SerializeField]
    public List<gameplayPowers> powerData;
    public Text Title;
    public Text Description;

    /// <summary>
    /// Overwritten by OnBuyButtonClick from the chosen tier; these defaults apply only until a tier
    /// is picked.
    /// </summary>
    int GemsToPurcahse = 50;
    int PowerCountToAdd = 3;
    int LayerId = 1;

    List<gameplayPowerDetails> powerdetails = new List<gameplayPowerDetails>();

    /// <summary>
    /// Same stage chain as the coin screen: Sending during the gem check, Updating during the
    /// deduct sync, then Successful, Exception or Cancelled.
    /// </summary>
    DataBaseManager.RequestStages lastRequestStage = DataBaseManager.RequestStages.NotDefined;
    private void OnEnable()
    {
        DataBaseManager.OnUserGoldDetailFetched += OnUserGoldReceived;
        Invoke("DisableGamePlayTouch", 0.25f);
    }
	// Use this for initialization
	void Start () {
        // Fills the tier layers first; the title and description keys follow.
        SetPowersData();
        if (Power_Id == 1)
        {
            Title.setTextWithID("txt_pwrPurchseTitle1");
            Description.setTextWithID("txt_pwrPurchse1");
        }
        else if (Power_Id == 2)
        {
            Title.setTextWithID("txt_pwrPurchseTitle2");
            Description.setTextWithID("txt_pwrPurchse2");
        }
        else if (Power_Id == 3)
        {
            // Ids 3 and 4 use each other's numbered text keys, so the keys do not follow Power_Id;
            // any other id leaves both texts as they are.
            Title.setTextWithID("txt_pwrPurchseTitle4");
            Description.setTextWithID("txt_pwrPurchse4");
        }
        else if (Power_Id == 4)
        {
            Title.setTextWithID("txt_pwrPurchseTitle3");
            Description.setTextWithID("txt_pwrPurchse3");
        }
    }

    void SetPowersData()
    {
        // List.Find returns the first entry whose PowerId matches.
        powerdetails = powerData.Find(o => o.PowerId == Power_Id).powerDetails;
        if (powerdetails != null)
        {
            for (int i = 0; i < powerdetails.Count; i++)
            {
                // Tiers whose layer object is missing are skipped without error.
                var tempLayle = PowerContainer.Find("layer-" + powerdetails[i].LevelId);
                if (tempLayle != null)
                {
                    // The first tier gets the power's sprite at native size; later tiers instead
                    // turn on an image child named with the power id.
                    if (i == 0)
                    {
                        tempLayle.Find("img-power").GetComponent<Image>().sprite = powerData.Find(o => o.PowerId == Power_Id).ImgPower;
                        tempLayle.Find("img-power").GetComponent<Image>().SetNativeSize();
                    }
                    else
                    {
                        tempLayle.Find("img-power-" + Power_Id).gameObject.SetActive(true);
                    }

                    // A positive OfferValue fills the offer badge by replacing "###" in the
                    // localized text; zero or less hides the badge.
                    if (powerdetails[i].OfferValue > 0)
                    {
                        tempLayle.Find("img-offer/txt_offer").GetComponent<Text>().setFormattedTextWithID("txt_offerSave",
                            new TextFormation("###", powerdetails[i].OfferValue.ToString()));
                    }else{
                        tempLayle.Find("img-offer").gameObject.SetActive(false);
                    }

                    tempLayle.Find("power_count").GetComponent<Text>().text = powerdetails[i].PowerCount.ToString();
                    tempLayle.Find("btn-buy/coin_count").GetComponent<Text>().text = powerdetails[i].GemsValue.ToString();
                }
            }
        }
    }

    void DisableGamePlayTouch()
    {
        if (GamePlayUI.instance)
        {
            GamePlayUI.instance.isGamePaused = true;
        }
    }

    public void OnBuyButtonClick(UnityEngine.UI.Button clickedButton)
    {
        if (InputController.canInput)
        {
            // The tier comes from the parent's name after the dash, so a button under "layer-2"
            // selects LevelId 2; names without a number after a dash make the parse throw.
            LayerId = int.Parse(clickedButton.transform.parent.name.Split('-')[1]);
            // Price and amount both come from the first tier with that LevelId.
            GemsToPurcahse = powerdetails.Find(o => o.LevelId == LayerId).GemsValue;
            PowerCountToAdd = powerdetails.Find(o => o.LevelId == LayerId).PowerCount;
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            if (!UserProfile.allowToUseGoldDirectly)
            {
                if (UserProfile.instance.isInternetAvailable())
                {
                    lastRequestStage = DataBaseManager.RequestStages.Sending;
                    Invoke("CheckGemsOnServer", 0.4f);
                }
                else
                {
                    Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
                }
            }
            else
            {
                // Even when gems may be used directly, the buy waits 0.4 seconds, as the server
                // path does.
                Invoke("OnBuy", 0.4f);
            }

        }
    }
    void CheckGemsOnServer()
    {
        if (Constants.AWSSync)
        {
            CancelInvoke("StartThresholdTimer");
            Invoke("StartThresholdTimer", UserProfile.DefaultThresoldTime);

            Singleton<DataBaseManager>.Instance.EnableCommonSync(false, 0f);
            // Before the first sync the whole profile is fetched, and after it only the gems; this
            // screen listens on the gold detail event for the answer.
            if (!Singleton<DataBaseManager>.Instance.isSyncBefore)
                Singleton<DataBaseManager>.Instance.GetUserProfileData(UserProfile.uniqueId);
            else
                Singleton<DataBaseManager>.Instance.GetUserGems();
        }
        else
            OnUserGoldReceived(true);
    }

    /// <summary>
    /// Ignores its argument and buys only while the request from this screen is still Sending.
    /// </summary>
    void OnUserGoldReceived(bool isReceived)
    {
        Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
        CancelInvoke("StartThresholdTimer");
        if (lastRequestStage == DataBaseManager.RequestStages.Sending)
            OnBuy();
    }
    /// <summary>
    /// Fires after DefaultThresoldTime if no answer came, cancelling the request so a late answer
    /// is ignored.
    /// </summary>
    void StartThresholdTimer()
    {
        if (lastRequestStage == DataBaseManager.RequestStages.Sending)
        {
            lastRequestStage = DataBaseManager.RequestStages.Cancelled;
            Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }
    /// <summary>
    /// Refunds the gems taken in OnBuy if the deduct sync has not answered in time; Cancelled then
    /// makes the late callback do nothing.
    /// </summary>
    void StartThresholdTimerForDeductGems()
    {
        if (lastRequestStage == DataBaseManager.RequestStages.Updating)
        {
            lastRequestStage = DataBaseManager.RequestStages.Cancelled;
            UserProfile.AddGems(GemsToPurcahse, false, "Purchased");
            UserProfile.UpdateGemsBalance();
            Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }
    void OnBuy()
    {
        // Gems are deducted locally before the server sync and given back if the sync fails or
        // times out.
        if (UserProfile.GemsBalance >= GemsToPurcahse)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            UserProfile.DeductGems(GemsToPurcahse, false);
            UserProfile.UpdateGemsBalance();

            if (Constants.AWSSync)
            {
                lastRequestStage = DataBaseManager.RequestStages.Updating;
                Invoke("StartThresholdTimerForDeductGems", UserProfile.DefaultThresoldTime);
                Singleton<DataBaseManager>.Instance.EnableCommonSync(true, UserProfile.DefaultThresoldTime);
                Singleton<DataBaseManager>.Instance.UpdateUserProfileGolds(true, (obj) =>
                {
                    Singleton<InputController>.Instance.DisableInputForDelay(1f);
                    CancelInvoke("StartThresholdTimerForDeductGems");
                    if (lastRequestStage == DataBaseManager.RequestStages.Updating)
                    {
                        if (obj == DataBaseManager.RequestStatus.Success)
                        {
                            lastRequestStage = DataBaseManager.RequestStages.Successful;
                            UserProfile.instance.SetPowerCount(Power_Id, UserProfile.instance.GetPowerCount(Power_Id) + PowerCountToAdd, false);
                            // The on-screen counter is refreshed only while gameplay is running.
                            if (GamePlayUI.instance != null && GamePlayUI.instance.isGamePlay)
                            {
                                GamePlayUI.instance.setGamePowerTextCount(Power_Id);
                            }
                            
                            Invoke("OnClose", 0.3f);
                        }
                        else
                        {
                            lastRequestStage = DataBaseManager.RequestStages.Exception;
                            // A failed sync gives the gems back and shows an internet error; the
                            // pop-up stays open.
                            UserProfile.AddGems(GemsToPurcahse, false, "Purchased");
                            UserProfile.UpdateGemsBalance();
                            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
                        }
                    }
                });
            }
            else
            {
                UserProfile.instance.SetPowerCount(Power_Id, UserProfile.instance.GetPowerCount(Power_Id) + PowerCountToAdd, false);
                if (GamePlayUI.instance != null && GamePlayUI.instance.isGamePlay)
                {
                    GamePlayUI.instance.setGamePowerTextCount(Power_Id);
                }
            
                Invoke("OnClose", 0.3f);
            }
        }
        else
        {
            // With too few gems, this pop-up is popped and destroyed, and the gem shop opens with
            // a label naming the power.
            Singleton<StackManager>.Instance.PopScreeen();
            Singleton<StackManager>.Instance.OpenGemsShopScreen("powerPurchase" + Power_Id);
            Destroy(gameObject);
        }
    }
    public void OnCloseClick(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }
    void OnDisable()
    {
        // Unpauses gameplay, which DisableGamePlayTouch paused after enabling, and drops the
        // static gold event handler.
        if (GamePlayUI.instance != null)
        {
            GamePlayUI.instance.isGamePaused = false;
        }
        DataBaseManager.OnUserGoldDetailFetched -= OnUserGoldReceived;

    }
}

/// <summary>
/// Inspector record linking a power id to its sprite and its list of purchase tiers.
/// </summary>
[System.Serializable]
public class gameplayPowers
{
    public int PowerId;
    public Sprite ImgPower;
    public List<gameplayPowerDetails> powerDetails;
    public gameplayPowers(int _powerId, Sprite _imgPower, List<gameplayPowerDetails> _powerdetails)
    {
        PowerId = _powerId;
        ImgPower = _imgPower;
        powerDetails = _powerdetails;
    }
}

/// <summary>
/// One purchase tier: the layer it fills, the discount shown on its badge, its prices and how many
/// powers it grants.
/// </summary>
[System.Serializable]
public class gameplayPowerDetails
{
    public int LevelId;
    public int OfferValue; 
    public int CoinValue;
    public int GemsValue;
    public int PowerCount;
    public gameplayPowerDetails(int _levelId, int _offerValue, int _coinValue, int _gemsValue,int _powerCount)
    {
        LevelId = _levelId;
        OfferValue = _offerValue;
        CoinValue = _coinValue;
        GemsValue = _gemsValue;
        PowerCount = _powerCount;
    }
}
