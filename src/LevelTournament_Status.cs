/*
 * Shows a level tournament popup in one of three modes, chosen by IsCompletePopup and
 * IsRewardsDisplayPopup: an intro screen, a rewards display, or a completion screen that grants
 * the rewards. OnEnable runs before the Start coroutine. In completion mode it adds any pending
 * event score, prepares repeat mode and sets up the share buttons. Start then shows a
 * PowerContainer entry for each reward in CurrentTournamentDetails. In completion mode it also
 * starts the fly-to-counter coroutines, records the rewards and stops the tournament. The buttons
 * either start the tournament levels, pop the screen, or share through Facebook or Twitter.
 * isOtherShare makes a later successful share close the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class LevelTournament_Status : MonoBehaviour
{
    public Text Title_txt;
    public bool IsCompletePopup;
    public bool IsRewardsDisplayPopup;
    GameObject TW_Share, FB_Share;
    bool isLoginClick;
    bool isOtherShare;
    public Transform coinPaticle;
    public Transform rewardsContainer;
    TournamentTypes CurrentActiveType;
    public AudioClip TournamentCompleteSound;
    public AudioClip CoinCollectSound;
    public AudioClip LifeCollectSound;
    public Sprite img_Coin;
    public Sprite img_Gems;
    public Transform LifeAnim;
    GameObject LifeHeartAnim;
    /// <summary>
    /// Reward list taken from the current tournament in Start and read again by StartLifeAnimation
    /// when the life animation lands.
    /// </summary>
    List<RewardDetails> rewards = new List<RewardDetails>();
    /// <summary>
    /// Candidate reward entries; each reward is matched to an entry whose GameObject name equals
    /// the reward Id's enum name.
    /// </summary>
    public List<GameObject> PowerContainer = new List<GameObject>();
    IEnumerator Start()
    {
        // Keeps taps from reaching the popup while it appears; after the wait at the end of Start,
        // the block is extended to 3 s on completion, to cover the animations, or 1 s otherwise.
        LannoLin.Controllers.InputController.Instance.DisableInputForDelay(0.5f);
        // Intro and rewards-display popups both set the seen flag, but only the intro logs a start
        // screen; the completion popup plays its sound and logs completion for Level_5 or
        // Level_10.
        if (!IsCompletePopup)
        {
            //1 - User Seen the Tournament Popup
            PlayerPrefs.SetInt("LevelTournamentPopup", 1);
            if (!IsRewardsDisplayPopup)
            {
                if (LevelTournamentManager.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5)
                    FirebaseController.analytics.LogScreenName(ScreenName.level_5_start.ToString());
                else if (LevelTournamentManager.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_10)
                    FirebaseController.analytics.LogScreenName(ScreenName.level_10_start.ToString());
            }
        }
        else
        {
            if (AudioManager.isSoundEnabled)
                this.transform.audio_playOneShot(TournamentCompleteSound);
            if (LevelTournamentManager.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5)
            {
                FirebaseController.analytics.SetUserProperty(UserProperty.EventPlayers, UserPropertyType.Level_5.ToString());
                FirebaseController.analytics.LogScreenName(ScreenName.level_5_complete.ToString());
            }
            else if (LevelTournamentManager.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_10)
            {
                FirebaseController.analytics.SetUserProperty(UserProperty.EventPlayers, UserPropertyType.Level_10.ToString());
                FirebaseController.analytics.LogScreenName(ScreenName.level_10_complete.ToString());
            }
        }

        if (LevelTournamentManager.Instance.CurrentTournamentDetails != null)
        {
            rewards = LevelTournamentManager.Instance.CurrentTournamentDetails.rewards;
            CurrentActiveType = LevelTournamentManager.Instance.CurrentTournamentDetails.tournamentType;
            // Shrinks the reward row to fit: more than 6 rewards gives scale 0.7, 5 or 6 gives
            // 0.78, and 4 or fewer keeps the prefab scale.
            if (rewards.Count > 6)
                rewardsContainer.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            else if (rewards.Count > 4)
                rewardsContainer.transform.localScale = new Vector3(0.78f, 0.78f, 0.78f);

            for (int i = 0; i < rewards.Count; i++)
            {
                // Matching is by name, so a reward with Id InfiniteLife turns on the entry named
                // "InfiniteLife"; rewards with no matching entry get index -1 and are not shown.
                int ind = PowerContainer.FindIndex(f => f.name == rewards[i].Id.ToString());
                if (ind > -1)
                {
                    PowerContainer[ind].SetActive(true);
                    // Infinite life is shown as a duration, e.g. Value 2 becomes "2 hr"; other
                    // rewards show the bare amount and re-enable their text.
                    if (PowerContainer[ind].name == "InfiniteLife")
                        PowerContainer[ind].transform.Find("Image/Text").GetComponent<Text>().text = rewards[i].Value + " hr";
                    else
                    {
                        PowerContainer[ind].transform.Find("Image/Text").gameObject.SetActive(true);
                        PowerContainer[ind].transform.Find("Image/Text").GetComponent<Text>().text = rewards[i].Value.ToString();
                    }
                    // Moving each shown entry to the end of its parent lays the active entries out
                    // in reward-list order.
                    PowerContainer[ind].transform.SetAsLastSibling();

                }
                if (IsCompletePopup)
                {
                    // The balance is read before UpdateCollectedRewards runs below, so the counter
                    // animation can count up from the old value toward the new one.
                    if (rewards[i].Id == GameRewardType.Coin)
                    {
                        totalCoins = UserProfile.CurrencyBalance;
                        CoinsToAdd = rewards[i].Value;
                        StartCoroutine("StartCoinAnimation", PowerContainer[ind]);
                    }
                    if (rewards[i].Id == GameRewardType.Gems)
                    {
                        totalGems = UserProfile.GemsBalance;
                        GemsToAdd = rewards[i].Value;
                        StartCoroutine("StartGemsAnimation", PowerContainer[ind]);
                    }
                    // Infinite life is not recorded here; StartLifeAnimation records it once its
                    // flight reaches the lives counter.
                    if (rewards[i].Id == GameRewardType.InfiniteLife)
                    {
                        StartCoroutine("StartLifeAnimation", PowerContainer[ind]);
                    }
                    if (rewards[i].Id != GameRewardType.InfiniteLife)
                        UserProfile.instance.UpdateCollectedRewards(rewards[i].Id, rewards[i].Value);
                }
            }
            List<GameObject> objs = new List<GameObject>();
            // Infinite life is always moved to the end of the row, after the other rewards.
            if (rewardsContainer.Find("InfiniteLife") != null && rewardsContainer.Find("InfiniteLife").gameObject.activeSelf)
            {
                rewardsContainer.Find("InfiniteLife").SetAsLastSibling();

            }
            // Collects the visible entries in sibling order, so the last item is the rightmost
            // reward.
            foreach (Transform item in rewardsContainer)
            {
                if (item.gameObject.activeSelf)
                {
                    objs.Add(item.gameObject);
                }
            }

            if ((objs[objs.Count - 1]) != null)
            {

                GameObject ob = (objs[objs.Count - 1]);
                // Hides the plus marker on the final visible reward so none is shown after it.
                if (ob != null && ob.transform.Find("Image-plus") != null)
                    ob.transform.Find("Image-plus").gameObject.SetActive(false);
            }
            if (IsCompletePopup)
            {
                // Completion is saved and reported with the stored tournament id ("0" if none),
                // and then the tournament is stopped so it is not completed again.
                PlayerPrefs.SetInt("LevelTournamentCompleted", 1);
                DataBaseManager.Instance.UpdateLevelTournamentCompleteUser(PlayerPrefs.GetString("LevelTournamentId", "0"), false);
                LevelTournamentManager.Instance.StopTournament();
            }
        }
        yield return new WaitForSeconds(0.5f);
        if (IsCompletePopup)
            LannoLin.Controllers.InputController.Instance.DisableInputForDelay(3);
        else
            LannoLin.Controllers.InputController.Instance.DisableInputForDelay(1);
    }
    /// <summary>
    /// Amounts and starting balances shared between Start, which sets them, and the coin and gem
    /// coroutines, which read them.
    /// </summary>
    int CoinsToAdd, totalCoins, GemsToAdd, totalGems;
    /// <summary>
    /// Flies at most 10 coin icons to the coin button, e.g. 250 coins gives 10 icons and 3 coins
    /// gives 3. They launch 0.05 s apart and each takes 0.5 s. When it arrives, each icon spawns a
    /// particle, bumps the counter, plays a sound and is destroyed. A final pass sets the exact
    /// balance.
    /// </summary>
    public IEnumerator StartCoinAnimation(GameObject coinObj)
    {
        if (coinObj != null)
        {

            Text cointxt = transform.Find("btn-coins/Text-coins").GetComponent<Text>();
            for (int i = 1; i <= (CoinsToAdd > 10 ? 10 : CoinsToAdd); i++)
            {
                {
                    var obj = Instantiate(coinObj.transform.Find("Image").gameObject);
                    obj.GetComponent<Image>().sprite = img_Coin;
                    obj.transform.Find("Text").gameObject.SetActive(false);
                    // The copy is reparented two levels up, so it is no longer a child of the
                    // reward row while it flies across the screen.
                    obj.transform.SetParent(coinObj.transform.parent.parent.transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.position = coinObj.transform.Find("Image").position;
                    obj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f);
                    obj.transform.DOMove(transform.Find("btn-coins/Image-coins").transform.position, 0.5f).OnComplete(() =>
                    {
                        var star = Instantiate(coinPaticle.gameObject);
                        star.transform.SetParent(transform);
                        star.transform.position = transform.Find("btn-coins/Image-coins").transform.position;
                        star.gameObject.SetActive(true);
                        // Stops the interim count from ever showing more than the real balance.
                        if ((totalCoins + i) <= UserProfile.CurrencyBalance)
                        {
                            // "##,#" with the invariant culture adds comma grouping, e.g. 12345
                            // shows as "12,345".
                            cointxt.text = (totalCoins + i).ToString("##,#", CultureInfo.InvariantCulture);
                        }
                        if (AudioManager.isSoundEnabled)
                            this.transform.audio_playOneShot(CoinCollectSound);
                        Destroy(obj);

                    });
                }
                yield return new WaitForSeconds(0.05f);
            }
            // Waits for the last flight to finish, then writes the real balance so the counter
            // ends on the exact value whatever the icon count.
            yield return new WaitForSeconds(0.5f);
            {
                cointxt.text = UserProfile.CurrencyBalance.ToString("##,#", CultureInfo.InvariantCulture);
            }

        }
    }
    /// <summary>
    /// Works like StartCoinAnimation but targets the gem button, uses the gem sprite and shows
    /// plain, ungrouped numbers.
    /// </summary>
    public IEnumerator StartGemsAnimation(GameObject coinObj)
    {
        if (coinObj != null)
        {

            Text cointxt = transform.Find("btn-gems/Text-coins").GetComponent<Text>();
            for (int i = 1; i <= (GemsToAdd > 10 ? 10 : GemsToAdd); i++)
            {
                {
                    var obj = Instantiate(coinObj.transform.Find("Image").gameObject);
                    obj.GetComponent<Image>().sprite = img_Gems;
                    obj.transform.Find("Text").gameObject.SetActive(false);
                    obj.transform.SetParent(coinObj.transform.parent.parent.transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.position = coinObj.transform.Find("Image").position;
                    obj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f);
                    obj.transform.DOMove(transform.Find("btn-gems/Image-coins").transform.position, 0.5f).OnComplete(() =>
                    {
                        var star = Instantiate(coinPaticle.gameObject);
                        star.transform.SetParent(transform);
                        star.transform.position = transform.Find("btn-gems/Image-coins").transform.position;
                        star.gameObject.SetActive(true);
                        if ((totalGems + i) <= UserProfile.GemsBalance)
                        {
                            cointxt.text = (totalGems + i).ToString();
                        }
                        if (AudioManager.isSoundEnabled)
                            this.transform.audio_playOneShot(CoinCollectSound);
                        Destroy(obj);

                    });
                }
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(0.5f);
            {
                cointxt.text = UserProfile.GemsBalance.ToString();
            }
        }
    }
    /// <summary>
    /// Flies one LifeAnim copy from the reward's text to the lives counter over 2 s with InOutSine
    /// easing. On arrival it shows "∞", plays the life sound and records the InfiniteLife reward,
    /// if the list has one.
    /// </summary>
    IEnumerator StartLifeAnimation(GameObject coinObj)
    {
        yield return new WaitForSeconds(0.15f);
        Text cointxt = transform.Find("life-button-panel/btn-life/Image-heart/Text-LivesCount").GetComponent<Text>();
        var obj = Instantiate(LifeAnim.gameObject);
        obj.transform.localScale = Vector3.one;
        obj.transform.position = coinObj.transform.Find("Image/Text").position;
        obj.gameObject.SetActive(true);
        obj.transform.DOMove(cointxt.transform.position, 2f).OnComplete(() =>
        {
            var star = Instantiate(coinPaticle.gameObject);
            star.transform.SetParent(transform);
            star.transform.position = cointxt.transform.position;
            star.gameObject.SetActive(true);
            cointxt.text = "∞";

            if (AudioManager.isSoundEnabled)
                this.transform.audio_playOneShot(LifeCollectSound);
            Destroy(obj);
            int i = rewards.FindIndex(o => o.Id == GameRewardType.InfiniteLife);
            if (i != -1)
                UserProfile.instance.UpdateCollectedRewards(rewards[i].Id, rewards[i].Value);


        }).SetEase(Ease.InOutSine);
    }


    /// <summary>
    /// The rewards display only closes itself; any other mode goes to StartTournament.
    /// </summary>
    public void OnOkPressed(Transform clickedButton)
    {
        Debug.Log("Tournament " + LannoLin.Controllers.InputController.canInput);
        if (InputController.canInput)
        {
            LannoLin.Controllers.InputController.Instance.DisableInputForDelay(0.5f);
            UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);
            if (IsRewardsDisplayPopup)
                StackManager.Instance.OnBackButtonPressed(true);
            else
                StartTournament();
        }
    }
    /// <summary>
    /// The order matters: start the tournament levels, pop this popup, then re-run the episode
    /// screen's StateManager coroutine.
    /// </summary>
    void StartTournament()
    {
        LevelTournamentManager.Instance.StartTournamentLevels();
        OnClose();
        EpisodeScreenManager.instance.StartCoroutine("StateManager");
    }
    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            LannoLin.Controllers.InputController.Instance.DisableInputForDelay(0.5f);
            UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);
            OnClose();
        }
    }
    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    /// <summary>
    /// Acts only on logins started from this popup's share button (isLoginClick). It pops the top
    /// screen, which is the Facebook connection screen spawned by OnshareButton, and opens the
    /// share dialog 1 s later. The flag is cleared whether or not login succeeded.
    /// </summary>
    void OnLoginCompleted(bool isSuccess)
    {
        if (isLoginClick && isSuccess)
        {
            StackManager.Instance.OnBackButtonPressed(true);
            Invoke("ShareDialogCalled", 1f);
        }
        isLoginClick = false;
    }
    public void OnshareButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.blue_button_type_fconnect);
            LannoLin.Controllers.InputController.Instance.DisableInputForDelay(0.5f);
            // Invoke calls the method by name string, so renaming OnshareButton would silently
            // stop the share.
            Invoke("OnshareButton", 0.5f);
        }
    }
    /// <summary>
    /// Checks for internet first, then shares right away if already logged in; otherwise it opens
    /// the Facebook connection screen and lets OnLoginCompleted continue the share.
    /// </summary>
    void OnshareButton()
    {
        if (!UserProfile.instance.isInternetAvailable())
        {
            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
        }
        else if (FacebookManager.Instance.isUserLoggedIn())
        {
            ShareDialogCalled();
        }
        else
        {
            isLoginClick = true;
            StackManager.Instance.SpawnUIScreen("Facebook-Connection");
        }
    }

    void OnEnable()
    {
        LannoLin.Controllers.InputController.Instance.DisableInput();
        // Subscribed here and removed in OnDisable, so a hidden popup does not react to logins.
        FacebookManager.OnLoginCompleted += OnLoginCompleted;
        if (IsCompletePopup)
        {
            if (UserProfile.instance.GetCurrentRunningSpecialTheme() == TournamentTypes.Level_5.ToString() && TournamentController.Instance.isTournamentStarted)
            {
                //to update score if there is any magical tiles not been collected    
                string getblastData = PlayerPrefs.GetString("Level5EventBlastCount", string.Empty);
                // Pending blast counts are stored dash-separated, e.g. "3-2-x" adds up to 5,
                // because TryParse leaves unparseable pieces at 0. An empty string gives 0, so
                // nothing is added and the key is kept.
                var gettileCountData = getblastData.Split('-');
                int sum = 0;
                for (int i = 0; i < gettileCountData.Length; i++)
                {
                    int data;
                    int.TryParse(gettileCountData[i], out data);
                    sum = sum + data;
                }
                if (sum > 0)
                {
                    TournamentController.Instance.IncreamentTournamentScore(sum);
                    PlayerPrefs.DeleteKey("Level5EventBlastCount");
                }
            }
            {


                // Shows plain balances before any animation; StartCoinAnimation later rewrites the
                // coin text in grouped form.
                Text cointxt = transform.Find("btn-coins/Text-coins").GetComponent<Text>();
                cointxt.text = UserProfile.CurrencyBalance.ToString();
                Text cointxt1 = transform.Find("btn-gems/Text-coins").GetComponent<Text>();
                cointxt1.text = UserProfile.GemsBalance.ToString();
                if (Constants.LevelTournamentWithRepeatMode)
                {
                    //To Add Repeat time
                    if (LevelTournamentTimer.Instance.RemainingTime > Constants.LT_RepeatModeStartSeconds + Constants.LT_EndSecondsbeforEndTime && TournamentManager.Instance.GetCurrentLTRepeatMode() < 3)
                    {
                        string tournamentDetailData = string.Empty;
                        string tournamentRewardData = string.Empty;
                        tournamentDetailData = PlayerPrefs.GetString("LevelTournamentDetails", string.Empty);
                        tournamentRewardData = PlayerPrefs.GetString("LevelTournamentRewardsDetails", string.Empty);
                        TournamentManager.Instance.SetLTRepeatModeStatus();
                        PlayerPrefs.SetString("LevelTournamentDetails_Repeat", tournamentDetailData);
                        PlayerPrefs.SetString("LevelTournamentRewardsDetails_Repeat", tournamentRewardData);
                        PlayerPrefs.SetString("LevelTournament_RepeatModeStartTime", IpAddressManager.Instance.GetCurrentServerTime().AddSeconds(Constants.LT_RepeatModeStartSeconds - 60).ToString());
                        PlayerPrefs.SetString("LevelTournament_RepeatModeStartTime_Unbiased", UnbiasedTime.Instance.Now().ToUniversalTime().AddSeconds(Constants.LT_RepeatModeStartSeconds - 60).ToString());
                    }
                    else
                        LevelTournamentManager.Instance.EndLevelTournamentEvent();
                }
            }
            // The key uses the enum's name, e.g. "lastplayed_Level_5".
            PlayerPrefs.DeleteKey("lastplayed_" + LevelTournamentManager.Instance.CurrentTournamentDetails.tournamentType);


            TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW-share").gameObject;
            FB_Share = transform.Find("MainContent/Bottom-Panel/btn-share").gameObject;
            // With Facebook available, Twitter is hidden when unavailable, and isOtherShare is
            // then set so the first Facebook share closes the popup. Without Facebook, both share
            // buttons are hidden.
            if (Constants.isFacebookAvaiable)
            {
                if (TW_Share.transform.Find("img-coin") != null)
                    TW_Share.transform.Find("img-coin").gameObject.SetActive(false);
                if (!FacebookManager.Instance.isTwitterAvaiable)
                {
                    TW_Share.SetActive(false);
                    isOtherShare = true;
                }
            }
            else
            {
                TW_Share.SetActive(false);
                FB_Share.SetActive(false);
            }
        }
    }
    void OnDisable()
    {
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
        // When leaving the completion popup, the repeat timer starts only if OnEnable saved both
        // repeat snapshots. The episode screen is then reset to episode 0 and its state machine
        // re-run.
        if (IsCompletePopup)
        {
            if (Constants.LevelTournamentWithRepeatMode)
            {
                string tournamentDetailData = PlayerPrefs.GetString("LevelTournamentDetails_Repeat", string.Empty);
                string tournamentRewardData = PlayerPrefs.GetString("LevelTournamentRewardsDetails_Repeat", string.Empty);
                if (!string.IsNullOrEmpty(tournamentDetailData) && !string.IsNullOrEmpty(tournamentRewardData))
                    TournamentManager.Instance.StartRepeatModeTimer();
            }
            if (EpisodeScreenManager.instance != null)
            {
                EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = 0;
                EpisodeScreenManager.instance.StartCoroutine("StateManager");
            }
        }
        // Closing the intro popup lets the episode screen check whether another tournament popup
        // is due.
        if (!IsCompletePopup && !IsRewardsDisplayPopup)
            EpisodeScreenManager.instance.CheckForTournamentPopup();
    }
    void ShareDialogCalled()
    {
        // Login is checked again because this can be reached through the delayed Invoke after
        // login.
        if (FacebookManager.Instance.isUserLoggedIn())
        {
            List<int> listOfNumbers = new List<int>()
            {
                1,3,4,5,6,8,9,11,14
            };
            // Random.Range with ints excludes the upper bound, so the index falls in 0 to Count−1
            // and picks one of the listed banner numbers for the image file name.
            int ind = UnityEngine.Random.Range(0, listOfNumbers.Count);
            string imgPath = FacebookManager.Instance.FBBanner_Path + "level_completed_banner_" + listOfNumbers[ind] + ".jpg";


            // Level_5 gets one link title; every other tournament type gets the other.
            string titleForLink = CurrentActiveType == TournamentTypes.Level_5 ? "Puzzle Palace" : "Treasure Trail";


            string txt = "I got some awesome prizes for completing the latest special event in Gummy Paradise. Want some rewards of your own? Come join me!";
            FacebookManager.Instance.ShareMessage(titleForLink,
                  txt, FacebookManager.Instance.FBStoreLink, imgPath, OnShareCompleted);
        }
    }

    /// <summary>
    /// The first successful share hides the Facebook button and sets isOtherShare; a successful
    /// share after that also closes the popup. A failed share changes nothing.
    /// </summary>
    private void OnShareCompleted(bool isDone)
    {
        if (isDone)
        {

            if (isOtherShare)
                OnClose();
            isOtherShare = true;
            FB_Share.SetActive(false);
        }
        else
        {

        }
    }

    public void OnTwShareClick(GameObject button)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            UIAudioController.Instance.OnButtonTap(button.transform, ButtonTypes.blue_button_type_1);
            Invoke("TwShare", 0.5f);
        }
    }

    /// <summary>
    /// Needs internet, then logs in to Twitter; posting happens only in the login callback when it
    /// succeeds.
    /// </summary>
    void TwShare()
    {
        if (UserProfile.instance.isInternetAvailable())
            FacebookManager.Instance.twitterInstance.Login(onTwitterLoginSuccessfully);
        else
        {
            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }

    void onTwitterLoginSuccessfully(bool isResult, TwitterKit.Unity.TwitterSession twsession)
    {
        if (isResult)
        {
            OnSuccessfullyTwittwePost(twsession);
        }
    }

    /// <summary>
    /// Posts the localized "txtTwEvent" text followed by the store link. On success it follows the
    /// same two-share rule as OnShareCompleted, hiding the Twitter button.
    /// </summary>
    void OnSuccessfullyTwittwePost(TwitterKit.Unity.TwitterSession twsession)
    {
        string key = "txtTwEvent";
        string txt = Singleton<LocaleManager>.Instance.GetTextFromID(key) + string.Empty;
        FacebookManager.Instance.twitterInstance.PostDialog(txt + " " + FacebookManager.Instance.TWStoreLink, twsession, (bool isShare) =>
        {
            if (isShare)
            {
                if (isOtherShare)
                    OnClose();
                isOtherShare = true;
                TW_Share.SetActive(false);
            }
        });
    }
}
