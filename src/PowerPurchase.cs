/*
 * Shows a pop-up that sells a number of one power for coins, or, with isPowerPurchase false, a
 * reward screen where Spine cat and rabbit figures whistle in turn. Start sets the price, the
 * amount and the visible content from Power_Id. A buy first optionally fetches the gold balance
 * from the server, with a timer that cancels the request if no answer comes. OnBuy then deducts
 * the coins locally before syncing, and refunds them if the server fails or the deduct timer fires
 * first. lastRequestStage links these steps, so a late callback or timer finds the stage moved on
 * and does nothing.
 */
using UnityEngine;
using System.Collections;
using LannoLin.Controllers;
using System;
using UnityEngine.UI;

public class PowerPurchase : MonoBehaviour {
    public Transform PowerContainer;
    public Text CoinTex,Title;
    public int Power_Id;
    public Transform Cat;
    public Transform Rabbit;
    /// <summary>
    /// Set in Start and used only when isPowerPurchase is false; OnDestroy relies on them being
    /// assigned in that case.
    /// </summary>
    Spine.Unity.SkeletonAnimation CatAnimation;
    Spine.Unity.SkeletonAnimation RabbitAnimation;
    public AudioClip rabbitWhistleSound;

    /// <summary>
    /// Picks between the two screen variants and decides whether touch is paused, audio plays,
    /// Spine handlers are hooked up and the boost screen is refreshed on disable.
    /// </summary>
    public bool isPowerPurchase = true;
    /// <summary>
    /// Default price and amount, kept for any Power_Id that Start's switch does not list; for
    /// example Power_Id 20 would cost 50 coins for 3 powers and show no content.
    /// </summary>
    int coinsToPurcahse = 50;
    int PowerCountToAdd = 3;
    /// <summary>
    /// Goes from NotDefined to Sending to Updating, then to Successful, Exception or Cancelled;
    /// each callback and timer checks it before acting.
    /// </summary>
    DataBaseManager.RequestStages lastRequestStage = DataBaseManager.RequestStages.NotDefined;
    private void OnEnable()
    {
        // The event is static, so it fires for every gold fetch; OnDisable removes this handler to
        // match.
        DataBaseManager.OnUserGoldDetailFetched += OnUserGoldReceived;
        // The pause is set a quarter second after enabling rather than at once.
        Invoke("DisableGamePlayTouch", 0.25f);
        if(!isPowerPurchase){
            if(AudioManager.isSoundEnabled){
                // Only the reward variant plays the clip on its own AudioSource, and only when
                // sound is on.
                transform.audioSource().Play();
            }
        }
    }
    private void DisableGamePlayTouch()
    {
        if (isPowerPurchase && GamePlayUI.instance)
        {
            GamePlayUI.instance.isGamePaused = true;
        }
    }
    void Start()
    {
        // Power_Id 0 leaves the default price and amount and sets no content or title.
        if (Power_Id != 0)
        {
            switch (Power_Id)
            {
                case 1:
                    coinsToPurcahse = 42;
                    PowerContainer.Find("Content_01").gameObject.SetActive(true);
                    break;
                case 2:
                    coinsToPurcahse = 30;
                    PowerContainer.Find("Content_02").gameObject.SetActive(true);
                    break;
                case 3:
                    coinsToPurcahse = 50;
                    PowerContainer.Find("Content_03").gameObject.SetActive(true);
                    break;
                case 4:
                    coinsToPurcahse = 44;
                    PowerContainer.Find("Content_04").gameObject.SetActive(true);
                    break;
                case 5:
                    coinsToPurcahse = 44;
                    PowerContainer.Find("Content_05").gameObject.SetActive(true);
                    break;
                case 6:
                    coinsToPurcahse = 36;
                    PowerContainer.Find("Content_06").gameObject.SetActive(true);
                    break;
                case 7:
                    // Ids 7, 9, 11 and 12 grant a single power at a higher price; every other
                    // listed id keeps the default of 3 powers.
                    coinsToPurcahse = 150;
                    PowerCountToAdd = 1;
                    PowerContainer.Find("Content_07").gameObject.SetActive(true);
                    break;
                case 8:
                    coinsToPurcahse = 25;
                    PowerContainer.Find("Content_08").gameObject.SetActive(true);
                    break;
                case 9:
                    coinsToPurcahse = 120;
                    PowerCountToAdd = 1;
                    PowerContainer.Find("Content_09").gameObject.SetActive(true);
                    break;
                case 10:
                    coinsToPurcahse = 30;
                    PowerContainer.Find("Content_10").gameObject.SetActive(true);
                    break;
                case 11:
                    coinsToPurcahse = 180;
                    PowerCountToAdd = 1;
                    PowerContainer.Find("Content_11").gameObject.SetActive(true);
                    break;
                case 12:
                    coinsToPurcahse = 220;
                    PowerCountToAdd = 1;
                    PowerContainer.Find("Content_12").gameObject.SetActive(true);
                    break;
            }
            if (isPowerPurchase)
            {
                // Appending string.Empty turns the int into the label text, so 42 shows as "42".
                CoinTex.text = coinsToPurcahse + string.Empty;
                // The title key is built by appending the id, so Power_Id 3 reads the key ending
                // in 3.
                Title.setTextWithID("txt_pwrPurchseTitle" + Power_Id);
            }else{
                Title.setTextWithID("txt_pwrUnlockedTitle" + Power_Id);
            }
        }

        if(!isPowerPurchase){
            CatAnimation = Cat.GetComponent<Spine.Unity.SkeletonAnimation>();
            RabbitAnimation = Rabbit.GetComponent<Spine.Unity.SkeletonAnimation>();
            // These handlers are removed in OnDestroy under the same isPowerPurchase check.
            CatAnimation.state.Complete += CatAnimation_state_Complete;
            RabbitAnimation.state.Complete += RabbitAnimation_state_Complete;
            
            // The coroutine is started by name with true, which waits 1.5 seconds before the first
            // whistle.
            StartCoroutine("setWhistleAnimation",true);
        }

    }
    void RabbitAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // The state's string form is compared with the animation name; once the whistle ends, the
        // idle loop takes over.
        if(state.ToString().Equals("Rabbit_Reward_Whistle")){
            state.ClearTracks();
            state.SetAnimation(0,"Rabbit_Idle_Breathing",true);
        }else if(state.ToString().Equals("Rabbit_Idle_Breathing") && loopCount == 10){
            StartCoroutine("setWhistleAnimation",false);
        }

    }

    void CatAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {

        // Same cycle as the rabbit handler: after the whistle, idle breathing loops, and a loop
        // count of 10 restarts the whistle.
        if(state.ToString().Equals("Cat_Reward_Whistle")){
            state.ClearTracks();
            state.SetAnimation(0,"Cat_Idle_Breathing_Eye_Blink",true);
        }else if(state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink") && loopCount == 10){
            StartCoroutine("setWhistleAnimation",false);
        }
        
    }

    IEnumerator setWhistleAnimation(bool calledFromLaunch){
        // Waits 1.5 seconds on launch and no time when called from a completion handler.
        yield return new WaitForSeconds(calledFromLaunch ? 1.5f : 0f);
        RabbitAnimation.state.ClearTracks();
        RabbitAnimation.state.SetAnimation(0,"Rabbit_Reward_Whistle",false) ;

        // The cat whistles 0.3 seconds after the rabbit, and the sound plays with the cat.
        yield return new WaitForSeconds(0.3f);

        CatAnimation.state.ClearTracks();
        CatAnimation.state.SetAnimation(0,"Cat_Reward_Whistle",false) ;
        transform.audio_playOneShot(rabbitWhistleSound);
    }

    void OnDestroy(){
        if(!isPowerPurchase){
            CatAnimation.state.Complete -= CatAnimation_state_Complete;
            RabbitAnimation.state.Complete -= RabbitAnimation_state_Complete;
        }
    }

    public void OnBuyButtonClick(UnityEngine.UI.Button clickedButton)
    {
        // Input stays locked for 0.5 seconds, so repeated taps during that time are ignored.
        if (InputController.canInput)
        {
            // When gold may not be used directly, the balance is refreshed from the server first,
            // and only with internet; otherwise the purchase runs at once against the local
            // balance.
            if (!UserProfile.allowToUseGoldDirectly)
            {
                if (UserProfile.instance.isInternetAvailable())
                {
                    Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
                    // Marking Sending is what lets OnUserGoldReceived and StartThresholdTimer act
                    // on this request later.
                    lastRequestStage = DataBaseManager.RequestStages.Sending;
                    Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
                    // The 0.4 second delay lets the button tap animation play before the server
                    // check.
                    Invoke("CheckGoldOnServer", 0.4f);
                }
                else
                {
                    Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
                }
            }
            else
            {
                OnBuy();
            }
           
        }
    }

    public void OnGreatClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            Invoke("OnClose", 0.5f);
        }
    }

    void CheckGoldOnServer()
    {
        if (Constants.AWSSync)
        {
            // Cancelling first leaves at most one pending timeout, even when a check is repeated.
            CancelInvoke("StartThresholdTimer");
            Invoke("StartThresholdTimer", UserProfile.DefaultThresoldTime);

            Singleton<DataBaseManager>.Instance.EnableCommonSync(false, 0f);
            // Before the first sync the whole profile is fetched; after that only the gold. Either
            // answer comes back through OnUserGoldDetailFetched.
            if (!Singleton<DataBaseManager>.Instance.isSyncBefore)
                Singleton<DataBaseManager>.Instance.GetUserProfileData(UserProfile.uniqueId);
            else
                Singleton<DataBaseManager>.Instance.GetUserGold();
        }
        else
            OnUserGoldReceived(true);
    }
    /// <summary>
    /// The isReceived value is ignored; the purchase runs only for the request this screen sent.
    /// </summary>
    void OnUserGoldReceived(bool isReceived)
    {
        // Stops the timeout so StartThresholdTimer cannot cancel a request that has already been
        // answered.
        Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
        CancelInvoke("StartThresholdTimer");
        if (lastRequestStage == DataBaseManager.RequestStages.Sending)
            OnBuy();
    }
    /// <summary>
    /// Runs after DefaultThresoldTime when no gold answer has arrived; switching to Cancelled makes
    /// a later answer be ignored.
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
    /// The timeout for the deduct sync: it refunds the coins deducted in OnBuy and marks Cancelled,
    /// so a late server callback neither grants powers nor refunds a second time.
    /// </summary>
    void StartThresholdTimerForDeductGems()
    {
        if (lastRequestStage == DataBaseManager.RequestStages.Updating)
        {
            lastRequestStage = DataBaseManager.RequestStages.Cancelled;
            UserProfile.AddCurrency(coinsToPurcahse, false, "Purchased");
            UserProfile.UpdateCurrencyBalance();
            Singleton<DataBaseManager>.Instance.DisableCommonSync(false);
            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }
    void OnBuy()
    {
        // An equal balance is enough; for example a balance of 42 buys Power_Id 1 and leaves 0.
        if (UserProfile.CurrencyBalance >= coinsToPurcahse)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            // The coins leave the local balance before the server confirms; with a balance of 100
            // and a price of 42 it shows 58 and goes back to 100 on failure or timeout.
            UserProfile.DeductCurrency(coinsToPurcahse, false);
            UserProfile.UpdateCurrencyBalance();
        
            if (Constants.AWSSync)
            {
                lastRequestStage = DataBaseManager.RequestStages.Updating;
                // The timeout is armed before the request, and the callback cancels it.
                Invoke("StartThresholdTimerForDeductGems", UserProfile.DefaultThresoldTime);
                Singleton<DataBaseManager>.Instance.EnableCommonSync(true, UserProfile.DefaultThresoldTime);
                Singleton<DataBaseManager>.Instance.UpdateUserProfileGolds(true, (obj) =>
                {
                    Singleton<InputController>.Instance.DisableInputForDelay(1f);
                    CancelInvoke("StartThresholdTimerForDeductGems");
                    // The callback only acts while the stage is still Updating, so after a timeout
                    // it changes nothing.
                    if (lastRequestStage == DataBaseManager.RequestStages.Updating)
                    {
                        if (obj == DataBaseManager.RequestStatus.Success)
                        {
                            lastRequestStage = DataBaseManager.RequestStages.Successful;
                            // Adds PowerCountToAdd to the stored count, for example 3 owned plus 3
                            // gives 6.
                            UserProfile.instance.SetPowerCount(Power_Id, UserProfile.instance.GetPowerCount(Power_Id) + PowerCountToAdd, false);
                            if(GameObject.Find("BoostScreen") != null){
                                GameObject.Find("BoostScreen").transform.GetComponent<BoostScreen>().UpdatePowerData();
                            }
                            
                            Invoke("OnClose", 0.3f);
                        }
                        else
                        {
                            lastRequestStage = DataBaseManager.RequestStages.Exception;
                            // On a failed sync the deducted coins are added back and an internet
                            // error is shown.
                            UserProfile.AddCurrency(coinsToPurcahse, false, "Purchased");
                            UserProfile.UpdateCurrencyBalance();
                            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
                        }
                    }
                });
            }
            else
            {
                // Without server sync the powers are granted at once, with no rollback path.
                UserProfile.instance.SetPowerCount(Power_Id, UserProfile.instance.GetPowerCount(Power_Id) + PowerCountToAdd, false);
                if (GameObject.Find("BoostScreen") != null)
                {
                    GameObject.Find("BoostScreen").transform.GetComponent<BoostScreen>().UpdatePowerData();
                }
                Invoke("OnClose", 0.3f);
            }
        }
        else
        {
            // Records which power was wanted before this screen is popped and destroyed, so the
            // coin shop opened next can refer to it.
            PlayerPrefs.SetString("PowerPurchasePowerId","powerPurchase" + Power_Id);
            Singleton<StackManager>.Instance.PopScreeen();
            Singleton<StackManager>.Instance.OpenCoinShopScreen("powerPurchase" + Power_Id);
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
        // Closes the pop-up through the screen stack's back handling instead of destroying it
        // directly.
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }
    void OnDisable()
    {
        // Refreshes any visible boost screen only for the purchase variant, then unpauses gameplay
        // and drops the gold event handler.
        if(isPowerPurchase && GameObject.Find("BoostScreen") != null){
            GameObject.Find("BoostScreen").transform.GetComponent<BoostScreen>().UpdatePowerData();
        }
        if(GamePlayUI.instance != null)
        {
            GamePlayUI.instance.isGamePaused = false;
        }
        DataBaseManager.OnUserGoldDetailFetched -= OnUserGoldReceived;

    }
}
