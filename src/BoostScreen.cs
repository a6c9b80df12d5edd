/*
 * Runs the pre-level screen that lists a level's objectives and stars, offers power buttons 7 to
 * 12 and starts gameplay. OnEnable resets per-visit state, subscribes to ad video events and after
 * 0.1 s calls ReadLevelObjective. That method loads the level XML and fills the objective slots
 * and stars, then GetPowerData syncs the shared powerDetails list from the profile and
 * PlayerPrefs. Taps toggle a power's isUsed flag or open a purchase screen, and starting play
 * either shows a storyboard or builds the gameplay screen and copies powerDetails into it.
 * OnDisable restores slot names, sizes and visibility so the next enable starts from the same
 * layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.Linq;
using DG.Tweening;

/// <summary>
/// booster screen
/// </summary>
public class BoostScreen : MonoBehaviour, INavigationController
{
    #region Variable

    /// <summary>
    /// The orderno.
    /// </summary>
    List<int> orderNo = new List<int>();
    /// <summary>
    /// The ordercounts.
    /// </summary>
    List<int> orderCounts = new List<int>();

    /// <summary>
    /// The objectives.
    /// </summary>
    bool[] objectives = new bool[5];

    /// <summary>
    /// The level title.
    /// </summary>
    public Text levelTitle;

    /// <summary>
    /// The objective root container.
    /// </summary>
    public Transform ObjectiveRootContainer;

    /// <summary>
    /// Power Details.
    /// </summary>
    [SerializeField]
    public List<PowerDetails> powerDetails;
    /// <summary>
    /// Holds children named "power-7" to "power-12", and every lookup is by that name. Each child
    /// needs particle_power, img-locked (with txt-levelNo), checkmark, add-button and count-button
    /// (with txt-count), or Find returns null and the next access throws.
    /// </summary>
    public Transform powerContainer;
    public AudioClip powerTapSound;
    /// <summary>
    /// Moved back under blackbg's BoostHelpBox when the help is hidden, and cleared in OnDisable;
    /// while it is null those moves are skipped.
    /// </summary>
    private Transform Handparent;
    public Transform displayGameplayMode;
    public GameObject Maincontent;
    /// <summary>
    /// Power offered by the watch-video reward, where 0 means none has been chosen yet.
    /// WatchVideoTap picks it once and the ad-completed handler sets it back to 0, so repeated taps
    /// before a completed ad keep offering the same power.
    /// </summary>
    private int Power_Id_Watch;
    /// <summary>
    /// Power id whose unlock help runs on this visit, 0 for none. GetPowerData sets it, and
    /// onShowBoostHelp and OnDisable clear it. While it is non-zero, OnPowerClick and SetPowerData
    /// treat that power differently.
    /// </summary>
    private int ShowBoostHelpNo;
    private Transform blackbg;
    /// <summary>
    /// Level XML loaded by displayObjectives. setOrderSprite reads cone elements from it for order
    /// type 41, so it must be loaded before any order slot is filled.
    /// </summary>
    private XDocument xDoc;

    #endregion

    #region Unity Events

    /// <summary>
    /// Chooses one of two tap effects under each power button from 7 to 12 by device type:
    /// boost_tap_phone is active when isPhone is false, and boost_tap_tablet when it is true.
    /// </summary>
    private void Awake()
    {
        for (int i = 7; i <= 12; i++)
        {
            Transform tmp_powerContainer = powerContainer.Find("power-" + i + "/particle_power");
            tmp_powerContainer.Find("boost_tap_phone").gameObject.SetActive(!GameUIController.Instance.isPhone);
            tmp_powerContainer.Find("boost_tap_tablet").gameObject.SetActive(GameUIController.Instance.isPhone);
        }
    }

    private void Start()
    {
        // Registers this object in the stack manager's prespawned list; the Contains check skips
        // the add when an equal entry is already present.
        PrespawedScreen screen = new PrespawedScreen(gameObject);
        if (!StackManager.Instance.prespawedScreens.Contains(screen))
            StackManager.Instance.prespawedScreens.Add(screen);
    }

    private void OnEnable()
    {
        // Empties the stored purchase power id at the start of each visit; OnDisable empties it
        // again at the end.
        PlayerPrefs.SetString("PowerPurchasePowerId", string.Empty);
        // onHideBoostHelp turns the layout group off, and turning it back on here lets it arrange
        // the power buttons again.
        powerContainer.GetComponent<HorizontalLayoutGroup>().enabled = true;
        // OnDisable sets these three to null, so they are rebuilt here before displayObjectives
        // fills them; orderNo stays empty when the level has no orders.
        orderNo = new List<int>();
        orderCounts = new List<int>();
        objectives = new bool[5];
        // Invoked by name 0.1 s later, so renaming ReadLevelObjective would stop it running
        // without any compile error.
        Invoke("ReadLevelObjective", 0.1f);

        // These subscriptions are removed in OnDisable. Keeping the pair balanced stops handlers
        // piling up across repeated enables, which would make each completed ad spawn one reward
        // screen per handler.
        SupersonicAds.OnAdVideoCompleted += SupersonicAds_OnAdVideoCompleted;
        SupersonicAds.OnAdVideoFailed += SupersonicAds_OnAdVideoFailed;
    }


    #endregion


    #region Private Methods

    /// <summary>
    /// Visiables the state of the mode.
    /// </summary>
    /// <param name="id">Identifier.</param>
    void visiableGameMode(int id)
    {
        // Records the mode for the retry controller, then hides every child of displayGameplayMode
        // and shows only "objective-" + id. Each call overrides the previous one, so in
        // displayObjectives the last matching objective decides. For example, jelly (9) followed
        // by an order of type 30 (12) leaves mode 12 shown.
        Singleton<LevelAverageRetryController>.Instance.currentObjectiveMode = (ObjectiveMode)id;
        foreach (Transform item in displayGameplayMode)
        {
            item.gameObject.SetActive(false);
        }

        displayGameplayMode.Find("objective-" + id).gameObject.SetActive(true);
    }

    /// <summary>
    /// Loads the power data and shows the power buttons
    /// </summary>
    public void GetPowerData()
    {
        // Reset first so that at most one power gets the help on this visit.
        ShowBoostHelpNo = 0;
        // Each of the four blocks below ties a power to a level: 7 to 25, 9 to 33, 11 to 10 and 12
        // to 14. A power's status key becomes 1 once the player is on that level or has unlocked
        // past it, and 0 while progress is below it. When that level is the frontier but another
        // level is being played, the key keeps its value. A status of 0 later means locked.
        LevelData currentLevelData = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel);

        //7
        if (UserProfile.CurrentLevel == 25 || UserProfile.LastUnlokedLevel > 25)
        {
            // Help is chosen only on the first visit to the power's level while it is the
            // frontier, with no easy-level retries and the key still 0. Example: first time on
            // level 25 with LastUnlokedLevel 25 and EasyLevelRetry 0 gives ShowBoostHelpNo 7, and
            // the next line sets the key to 1 so a later visit does not repeat it. At most one
            // block can match, because CurrentLevel equals only one of the four levels.
            if (UserProfile.CurrentLevel == 25 && UserProfile.LastUnlokedLevel == 25 &&
                currentLevelData.EasyLevelRetry == 0 && PlayerPrefs.GetInt("Power_7_Status", 0) == 0)
                ShowBoostHelpNo = 7;
            PlayerPrefs.SetInt("Power_7_Status", 1);
        }
        else if (UserProfile.LastUnlokedLevel < 25)
            PlayerPrefs.SetInt("Power_7_Status", 0);

        //9
        if (UserProfile.CurrentLevel == 33 || UserProfile.LastUnlokedLevel > 33)
        {
            if (UserProfile.CurrentLevel == 33 && UserProfile.LastUnlokedLevel == 33 &&
                currentLevelData.EasyLevelRetry == 0 && PlayerPrefs.GetInt("Power_9_Status", 0) == 0)
                ShowBoostHelpNo = 9;
            PlayerPrefs.SetInt("Power_9_Status", 1);
        }
        else if (UserProfile.LastUnlokedLevel < 33)
            PlayerPrefs.SetInt("Power_9_Status", 0);

        //11
        if (UserProfile.CurrentLevel == 10 || UserProfile.LastUnlokedLevel > 10)
        {
            if (UserProfile.CurrentLevel == 10 && UserProfile.LastUnlokedLevel == 10 &&
                currentLevelData.EasyLevelRetry == 0 && PlayerPrefs.GetInt("Power_11_Status", 0) == 0)
                ShowBoostHelpNo = 11;
            PlayerPrefs.SetInt("Power_11_Status", 1);
        }
        else if (UserProfile.LastUnlokedLevel < 10)
            PlayerPrefs.SetInt("Power_11_Status", 0);

        //12
        if (UserProfile.CurrentLevel == 14 || UserProfile.LastUnlokedLevel > 14)
        {
            if (UserProfile.CurrentLevel == 14 && UserProfile.LastUnlokedLevel == 14 &&
                currentLevelData.EasyLevelRetry == 0 && PlayerPrefs.GetInt("Power_12_Status", 0) == 0)
                ShowBoostHelpNo = 12;
            PlayerPrefs.SetInt("Power_12_Status", 1);
        }
        else if (UserProfile.LastUnlokedLevel < 14)
            PlayerPrefs.SetInt("Power_12_Status", 0);

        // Powers 8 and 10 have no block above, so their lock comes only from what their status key
        // holds, which is 0 (locked) when it was never set.
        for (int powerNumber = 7; powerNumber <= 12; powerNumber++)
        {
            PowerData data = UserProfile.instance.GetPowerDetails(powerNumber);
            // isPowerOpen is true when the status is 0, and that value is stored as isLocked, so
            // status 0 means locked and 1 means unlocked. Example: Power_11_Status 1 gives
            // isLocked false.
            bool isPowerOpen = PlayerPrefs.GetInt("Power_" + powerNumber + "_Status", 0) == 0 ? true : false;
            if (data != null)
            {
                // Existing entries keep their object but get a fresh count and lock state, and
                // have isUsed and the free-power fields cleared, so selections from an earlier
                // visit do not carry over. Entries are matched by data._powerId, while a new entry
                // uses the loop's powerNumber.
                int powerIndex = powerDetails.FindIndex(o => o.power_id == data._powerId);
                if (powerIndex != -1)
                {
                    powerDetails[powerIndex].power_count = data._powerCount;
                    powerDetails[powerIndex].isLocked = (isPowerOpen);
                    powerDetails[powerIndex].isUsed = false;
                    powerDetails[powerIndex].GetFreePowerCount = 0;
                    powerDetails[powerIndex].isGetFreePower = false;
                }
                else
                {
                    powerDetails.Add(new PowerDetails(powerNumber, data._powerCount, (isPowerOpen), 0, false, 0, false,
                        0));
                }
            }
        }

        // Staggered start delays, consumed from the front by RemoveAt(0), one per shown button.
        // With four buttons shown, 0.47, 0.58, 0.69 and 0.8 are used.
        List<float> delayTime = new List<float>();
        delayTime.Add(0.47f);
        delayTime.Add(0.58f);
        delayTime.Add(0.69f);
        delayTime.Add(0.8f);
        delayTime.Add(0.69f);
        delayTime.Add(0.8f);

        // Display order of the animated buttons: 11, 12, 7, then 9. Only these four are drawn and
        // activated here; buttons 8 and 10 keep whatever state they already have.
        List<int> boostSHow = new List<int>();
        boostSHow.Add(11);
        boostSHow.Add(12);
        boostSHow.Add(7);
        boostSHow.Add(9);

        for (int i = 0; i < boostSHow.Count; i++)
        {
            SetPowerData(boostSHow[i]);
            Transform TmpObj = powerContainer.Find("power-" + boostSHow[i]);
            TmpObj.gameObject.SetActive(true);
            // Each button takes the current first delay, so 11 starts at 0.47 s and 9 at 0.8 s.
            TmpObj.GetComponent<ButtonUIState>().initDelay = delayTime[0];
            delayTime.RemoveAt(0);
            TmpObj.GetComponent<ButtonUIState>().StartAnimationAfterDelay();
        }

        boostSHow.Clear();
        boostSHow = null;
        delayTime.Clear();
        delayTime = null;

        // The help runs only if that power is not already selected and has stock. Input is blocked
        // for 2 s while onShowBoostHelp waits its default 1 s and then spawns PowerUnlock.
        if (ShowBoostHelpNo > 0 && !powerDetails.Find(o => o.power_id == ShowBoostHelpNo).isUsed &&
            powerDetails.Find(o => o.power_id == ShowBoostHelpNo).power_count > 0)
        {
            InputController.Instance.DisableInputForDelay(2f);
            StartCoroutine(onShowBoostHelp(ShowBoostHelpNo));
        }

        // The watch-video layout is used only when the replay flag is set for this same level and
        // a Power video ad is available. It makes the panel 820 tall instead of 730, and lifts the
        // close button by 45 and the bottom panel by 95. power-panel keeps the same position in
        // both layouts.
        if (PlayerPrefs.GetInt("isReplayButtonPress", 0) == 1 &&
            PlayerPrefs.GetInt("isReplayButtonLevel", 0) == UserProfile.CurrentLevel &&
            Singleton<SupersonicAds>.Instance.IsAdAvailable(SupersonicAds.AdPlacement.Power,
                SupersonicAds.AdType.Video))
        {
            Maincontent.transform.Find("MainContent").GetComponent<RectTransform>().sizeDelta =
                new Vector2(630f, 820f);
            Maincontent.transform.Find("MainContent/btn-close").GetComponent<RectTransform>().anchoredPosition =
                new Vector2(285f, 320f);
            Maincontent.transform.Find("MainContent/power-panel").GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0f, -415f);
            Maincontent.transform.Find("MainContent/Bottom-Panel").GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0f, 130f);
            Maincontent.transform.Find("MainContent/Bottom-Panel/btn-watchVideo").gameObject.SetActive(true);
        }
        else
        {
            Maincontent.transform.Find("MainContent").GetComponent<RectTransform>().sizeDelta =
                new Vector2(630f, 730f);
            Maincontent.transform.Find("MainContent/btn-close").GetComponent<RectTransform>().anchoredPosition =
                new Vector2(285f, 275f);
            Maincontent.transform.Find("MainContent/power-panel").GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0f, -415f);
            Maincontent.transform.Find("MainContent/Bottom-Panel").GetComponent<RectTransform>().anchoredPosition =
                new Vector2(0f, 35f);
            Maincontent.transform.Find("MainContent/Bottom-Panel/btn-watchVideo").gameObject.SetActive(false);
        }

        // Both replay flags are cleared once they have been read, so a later visit needs them to
        // be set again before it shows the watch-video layout.
        PlayerPrefs.SetInt("isReplayButtonPress", 0);
        PlayerPrefs.SetInt("isReplayButtonLevel", 0);
    }

    /// <summary>
    /// Refreshes the power counts and lock states
    /// </summary>
    public void UpdatePowerData()
    {
        // Unlike GetPowerData, this only refreshes counts and lock states. It leaves isUsed and
        // the free-power fields alone, so a selection made on this visit survives.
        for (int powerNumber = 7; powerNumber <= 12; powerNumber++)
        {
            PowerData data = UserProfile.instance.GetPowerDetails(powerNumber);
            bool isPowerOpen = PlayerPrefs.GetInt("Power_" + powerNumber + "_Status", 0) == 0 ? true : false;
            if (data != null)
            {
                int powerIndex = powerDetails.FindIndex(o => o.power_id == data._powerId);
                if (powerIndex != -1)
                {
                    powerDetails[powerIndex].power_count = data._powerCount;
                    powerDetails[powerIndex].isLocked = isPowerOpen;
                }
                else
                {
                    powerDetails.Add(new PowerDetails(powerNumber, data._powerCount, isPowerOpen, 0, false, 0, false,
                        0));
                }

                // Only unlocked powers (isPowerOpen false) are redrawn; locked buttons keep their
                // current look.
                if (isPowerOpen != true)
                    SetPowerData(powerNumber);
            }
        }
    }

    /// <summary>
    /// Set the power Count, checkmark and +Button
    /// </summary>
    /// <param name="powerNumber"></param>
    public void SetPowerData(int powerNumber)
    {
        Transform power = powerContainer.Find("power-" + powerNumber);

        PowerDetails powerDetaisInfo = powerDetails.Find(o => o.power_id == powerNumber);
        // An unlocked entry is drawn in one of three states below; a locked entry is drawn with
        // the lock image.
        if (powerDetaisInfo != null && powerDetaisInfo.isLocked != true)
        {
            // Selecting any power while a help id is pending hides the help overlay.
            if (ShowBoostHelpNo > 0 && powerDetaisInfo.isUsed)
                onHideBoostHelp();

            power.Find("img-locked").gameObject.SetActive(false);
            power.Find("checkmark").gameObject.SetActive(powerDetaisInfo.isUsed);
            // Exactly one of three states shows. Selected gives the checkmark only, unselected
            // with stock gives count-button, and unselected with zero stock gives add-button.
            // Example: power_count 3 with isUsed false shows count-button with the text 3.
            power.Find("add-button")
                .gameObject.SetActive((powerDetaisInfo.isUsed ? false : powerDetaisInfo.power_count > 0 ? false : true));
            power.Find("count-button")
                .gameObject.SetActive((powerDetaisInfo.isUsed ? false : powerDetaisInfo.power_count > 0 ? true : false));
            // The text is written even when count-button is hidden, so it is current whenever the
            // button shows again.
            power.Find("count-button/txt-count").GetComponent<Text>().text = powerDetaisInfo.power_count.ToString();
        }
        else
        {
            // Locked: hides all three state objects and the particle effect, and shows the lock
            // image with the entry's UnlockLevelNo.
            power.Find("checkmark").gameObject.SetActive(false);
            power.Find("add-button").gameObject.SetActive(false);
            power.Find("count-button").gameObject.SetActive(false);
            power.Find("img-locked").gameObject.SetActive(true);
            power.Find("img-locked/txt-levelNo").gameObject.GetComponent<Text>().text = powerDetaisInfo.UnlockLevelNo + "";
            power.Find("particle_power").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// on booster purchase panel open
    /// </summary>
    IEnumerator onShowBoostHelp(int powerNumber, float delaytime = 1f)
    {
        // Waits delaytime (1 s by default) before spawning the PowerUnlock screen, then passes it
        // the power id when the spawn returned an object.
        yield return new WaitForSeconds(delaytime);
        GameObject powerpurchase =
            StackManager.Instance.SpawnUIScreen("PowerUnlock", false, 0.5f, true);
        if (powerpurchase != null)
            powerpurchase.GetComponent<PowerPurchase>().Power_Id = powerNumber;
        // Cleared after the spawn, so OnPowerClick and SetPowerData stop treating this power as
        // the help power.
        ShowBoostHelpNo = 0;
    }

    /// <summary>
    /// Hides the boost help.
    /// </summary>
    void onHideBoostHelp()
    {
        // Turns off the horizontal layout so it no longer moves the buttons; OnEnable turns it
        // back on.
        powerContainer.GetComponent<HorizontalLayoutGroup>().enabled = false;
        if (Handparent != null)
            Handparent.SetParent(blackbg.Find("BoostHelpBox").transform);
        if (blackbg != null)
            blackbg.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the no internet message.
    /// </summary>
    void CallInternetPopup()
    {
        // Re-enables the input that OnPowerClick disabled before it scheduled this popup by name
        // 0.4 s earlier.
        InputController.Instance.EnableInput();
        StackManager.Instance.ShowMessage("txt_error", "msg_internet");
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Power tab
    /// </summary>
    /// <param name="powerNumber">Power number.</param>
    public void OnPowerClick(int powerNumber)
    {
        // The value 1111111 is ignored; any other id that has an unlocked entry is handled.
        if (powerNumber != 1111111)
        {
            PowerDetails powerDetaisInfo = powerDetails.Find(o => o.power_id == powerNumber);
            if (powerDetaisInfo != null && powerDetaisInfo.isLocked != true)
            {
                // Offline taps show the internet popup instead, but only while input is allowed
                // and the power is not the help power. A tap on the help power while offline falls
                // through to the normal handling below.
                if (UserProfile.instance.isInternetAvailable() == false &&
                    ShowBoostHelpNo != powerNumber && (!powerDetaisInfo.isLocked) && InputController.canInput)
                {
                    InputController.Instance.DisableInput();
                    Invoke("CallInternetPopup", 0.4f);
                }
                else if (powerDetaisInfo.isLocked != true)
                {
                    Transform power = powerContainer.Find("power-" + powerNumber);
                    // With stock, the tap toggles the selection; with no stock, it opens the
                    // purchase screen for this power.
                    if (powerDetaisInfo.power_count > 0)
                    {
                        // Only one case is blocked here: deselecting the help power while its help
                        // is still pending. Any other power, or the help power while it is
                        // unselected, toggles.
                        if (ShowBoostHelpNo == 0 || (ShowBoostHelpNo != powerDetaisInfo.power_id) ||
                            (ShowBoostHelpNo == powerDetaisInfo.power_id && !powerDetaisInfo.isUsed))
                        {
                            if (powerDetaisInfo.isUsed == false)
                            {
                                // Turning the effect off and on restarts it, so it plays on each
                                // selection.
                                power.Find("particle_power").gameObject.SetActive(false);
                                power.Find("particle_power").gameObject.SetActive(true);
                                if (AudioManager.isSoundEnabled)
                                {
                                    GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController
                                        .Instance.ButtonTapSound2);
                                }
                            }
                            else
                            {
                                if (AudioManager.isSoundEnabled)
                                {
                                    GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController
                                        .Instance.ButtonTapSound2);
                                }
                            }

                            // The flip is stored on the PowerDetails entry in powerDetails, the
                            // same list later handed to gameplay, and SetPowerData redraws the
                            // button from it.
                            powerDetaisInfo.isUsed = !powerDetaisInfo.isUsed;
                            SetPowerData(powerDetaisInfo.power_id);
                        }
                    }
                    else
                    {
                        if (AudioManager.isSoundEnabled)
                        {
                            GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance
                                .ButtonTapSound2);
                        }

                        // Zero stock opens PowerPurchase with this power's id; the lock state and
                        // selection stay unchanged.
                        GameObject powerpurchase =
                            StackManager.Instance.SpawnUIScreen("PowerPurchase", false, 0.5f, true);
                        if (powerpurchase != null)
                            powerpurchase.GetComponent<PowerPurchase>().Power_Id = powerNumber;
                    }
                }
            }
        }
    }

    public void WatchVideo_StartGame()
    {
        // Started by name with the current level, the same way OnPlayButtonPressed starts it.
        StartCoroutine("StartGame", UserProfile.CurrentLevel);
    }

    public void onWatchVideoTap(Button clickedButton)
    {
        if (InputController.canInput)
        {
            // Input is blocked for 0.5 s, which matches the delay before WatchVideoTap runs. When
            // offline, the error message shows at once instead.
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Pink_button_type_1);
            if (UserProfile.instance.isInternetAvailable())
                Invoke("WatchVideoTap", 0.5f);
            else
                StackManager.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }

    /// <summary>
    /// Picks a random unlocked power for the video reward, weighted by how many times each id is
    /// added: 7 four times, 9 thirteen, 11 twice and 12 once. Powers 8 and 10 are never offered.
    /// Example: with all four unlocked, the list has 20 entries, so 9 comes up 13 times in 20 and
    /// 12 once in 20.
    /// </summary>
    private int WatchPowerIdReturn()
    {
        List<int> checkStatus = new List<int>();
        for (int powerNumber = 7; powerNumber <= 12; powerNumber++)
        {
            if (powerNumber != 8 && powerNumber != 10)
            {
                // A status of 1 counts as unlocked here, the same meaning GetPowerData gives it.
                bool isPowerOpen = PlayerPrefs.GetInt("Power_" + powerNumber + "_Status", 0) == 1 ? true : false;
                if (isPowerOpen == true)
                {
                    if (powerNumber == 7)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            checkStatus.Add(7);
                        }
                    }

                    else if (powerNumber == 9)
                    {
                        for (int i = 0; i < 13; i++)
                        {
                            checkStatus.Add(9);
                        }
                    }

                    else if (powerNumber == 11)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            checkStatus.Add(11);
                        }
                    }

                    else if (powerNumber == 12)
                    {
                        for (int i = 0; i < 1; i++)
                        {
                            checkStatus.Add(12);
                        }
                    }
                }
            }
        }

        if (checkStatus.Count > 0)
            return checkStatus[UnityEngine.Random.Range(0, checkStatus.Count)];
        // With no unlocked power, the reward falls back to 7.
        return 7;
    }

    private void WatchVideoTap()
    {
        // Keeps an earlier pick until an ad completes, so the offered power does not change
        // between taps.
        if (Power_Id_Watch == 0)
            Power_Id_Watch = WatchPowerIdReturn();
        GameObject videoScreen =
            StackManager.Instance.SpawnUIScreen("WatchVideo_Boost", false, true);
        // isWatchVideoScreen true marks this spawn as the offer shown before the ad; the completed
        // handler spawns the same screen with false.
        videoScreen.GetComponent<BoostScreen_WatchVideo>().ObjBoostScreen = this.transform;
        videoScreen.GetComponent<BoostScreen_WatchVideo>().Power_Id = Power_Id_Watch;
        videoScreen.GetComponent<BoostScreen_WatchVideo>().isWatchVideoScreen = true;
    }

    public void SupersonicAds_OnAdVideoCompleted()
    {
        // Records the completion, then respawns WatchVideo_Boost with the same power and
        // isWatchVideoScreen false. Finally it resets Power_Id_Watch so the next offer picks a
        // power again. It runs only while this screen is enabled, because OnDisable unsubscribes
        // it.
        DataBaseManager.Instance.UpdateAdViewData(DataBaseManager.AdResponse.Completed);
        GameObject videoScreen =
            StackManager.Instance.SpawnUIScreen("WatchVideo_Boost", false, true);
        videoScreen.GetComponent<BoostScreen_WatchVideo>().ObjBoostScreen = this.transform;
        videoScreen.GetComponent<BoostScreen_WatchVideo>().Power_Id = Power_Id_Watch;
        videoScreen.GetComponent<BoostScreen_WatchVideo>().isWatchVideoScreen = false;
        Power_Id_Watch = 0;
    }

    private void SupersonicAds_OnAdVideoFailed()
    {
        // Failures are only recorded; Power_Id_Watch keeps its value, so the next tap offers the
        // same power.
        DataBaseManager.Instance.UpdateAdViewData(DataBaseManager.AdResponse.Failed);
    }

    public void SetPosition()
    {
    }

    /// <summary>
    /// Sets the title text.
    /// </summary>
    void SetTitleText()
    {
        // Localize title text
        levelTitle.setFormattedTextWithID("txt_level", new TextFormation("###", UserProfile.CurrentLevel.ToString()));
    }

    /// <summary>
    /// Raises the orientation changed level complete event.
    /// </summary>
    /// <param name="obj">Orientation.</param>
    public void HandleOnOrientationChangedLevelComplete(ScreenOrientation obj)
    {
    }

    /// <summary>
    /// Display the Stars after game
    /// </summary>
    void displayStars()
    {
        // Get earned stars and save to previous page
        int indexLevel = UserProfile.LevelDetails.FindIndex(o => o.LevelNo == UserProfile.CurrentLevel);
        // Starts at 0, so a level missing from LevelDetails shows no stars. For any level other
        // than the last unlocked one, a stored 0 is shown as 1, while the last unlocked level
        // shows its stored value. Example: replaying an earlier level stored with 0 stars shows
        // one star.
        int starCount = 0;
        if (indexLevel != -1)
        {
            starCount = UserProfile.LevelDetails[indexLevel].LevelStar;
            starCount = UserProfile.LevelDetails[indexLevel].LevelNo != UserProfile.LastUnlokedLevel
                ? (starCount == 0 ? 1 : starCount)
                : starCount;
        }

        Transform star = transform.Find("BoostScreen-Content/MainContent/Stars-Content/Stars-Back");
        // The stars group is activated every time, even when there are 0 stars.
        star.parent.gameObject.SetActive(true);
        for (int i = 1; i <= 3; i++)
        {
            // Star i is shown at scale one when starCount is at least i. For a count of 2, stars 1
            // and 2 show and star 3 is scaled to zero.
            star.Find("star-" + i + "/star-active").localScale = (starCount >= i) ? Vector3.one : Vector3.zero;
        }
    }

    /// <summary>
    /// Ons the disable.
    /// </summary>
    void OnDisable()
    {
        // Clears the stored purchase power id, as OnEnable does.
        PlayerPrefs.SetString("PowerPurchasePowerId", string.Empty);
        if (Handparent != null)
        {
            // Moves the hand back under BoostHelpBox before the reference is dropped.
            Handparent.SetParent(blackbg.Find("BoostHelpBox"));
            Handparent = null;
        }

        // Clearing the help id before onHideBoostHelp leaves no help pending for the next visit.
        ShowBoostHelpNo = 0;
        onHideBoostHelp();
        // displayObjectives only activates slots, so the container and its ObjectiveContent are
        // switched back on here for the next visit.
        ObjectiveRootContainer.gameObject.SetActive(true);
        ObjectiveRootContainer.Find("ObjectiveContent").gameObject.SetActive(true);
        //Unscubscribe for Orientation Change
        OrientationDetector.OnOrientationChanged -= HandleOnOrientationChangedLevelComplete;
        // Stops every power's particle effect so a selection from this visit is not still playing
        // when the screen reopens.
        powerContainer.Find("power-7/particle_power").gameObject.SetActive(false);
        powerContainer.Find("power-8/particle_power").gameObject.SetActive(false);
        powerContainer.Find("power-9/particle_power").gameObject.SetActive(false);
        powerContainer.Find("power-10/particle_power").gameObject.SetActive(false);
        powerContainer.Find("power-11/particle_power").gameObject.SetActive(false);
        powerContainer.Find("power-12/particle_power").gameObject.SetActive(false);
        // Dropped here and recreated in OnEnable.
        orderNo = null;
        orderCounts = null;
        objectives = null;
        // Renames the slots other than ObjectiveContent back to objective-1, objective-2 and so
        // on, in child order, and restores their default look. displayObjectives finds free slots
        // by these names and renames the ones it fills, so without this a filled slot would never
        // be found again. The 0,0 position and 65 by 65 size undo the jelly branch's -9 offset and
        // 54 by 51 size, and the native sizes set by setOrderSprite.
        int i = 1;
        foreach (Transform item in ObjectiveRootContainer)
        {
            if (item.name != "ObjectiveContent")
            {
                // Stops any iTween animation on the slot before it is hidden and reset.
                iTween.Stop(item.gameObject, true);
                item.gameObject.SetActive(false);
                item.name = "objective-" + i.ToString();
                item.Find("txt-Count").gameObject.SetActive(true);
                item.Find("img-status").gameObject.SetActive(false);
                item.Find("img-objective").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                item.Find("img-objective").GetComponent<RectTransform>().sizeDelta = new Vector2(65, 65);
                i++;
            }
        }

        // ReadLevelObjective turns this back on during the next visit.
        Maincontent.SetActive(false);

        // Matches the subscriptions made in OnEnable.
        SupersonicAds.OnAdVideoCompleted -= SupersonicAds_OnAdVideoCompleted;
        SupersonicAds.OnAdVideoFailed -= SupersonicAds_OnAdVideoFailed;
    }

    public void OnPlayButtonPressed(Button clickedButton)
    {
        // Play is gated on input and blocks input for 0.5 s, so a double tap starts StartGame only
        // once.
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2);
            StartCoroutine("StartGame", UserProfile.CurrentLevel);
        }
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);

            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            // Closes 0.5 s later through the stack manager, the same time input stays blocked.
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    public bool OnBackButton()
    {
        // Hides the hard-level particle and closes the Facebook panel. StartGame also calls this
        // directly before gameplay, and it always returns true.
        GetComponent<ResetHardLevelDesign>().txtHardParticle.SetActive(false);
        transform.Find(("BoostScreen-Content/FacebookContainer")).GetComponent<FacebookPanel>().ExitFacebookPanel();
        return true;
    }

    /// <summary>
    /// Initiates New Game
    /// </summary>
    /// <returns>The game.</returns>
    IEnumerator StartGame(int level)
    {
        // When DisplayStoryBoard starts a storyboard, this coroutine ends here; AfterStoryBoard
        // holds the matching setup for that path.
        if (!DisplayStoryBoard(level))
        {
            // Despawns this screen and closes its side panels, then waits 0.8 s before spawning
            // GamePlay.
            gameObject.OnWindowDepawned();
            OnBackButton();
            // wait for boost screen goes
            yield return new WaitForSeconds(0.8f);
            StackManager.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);
            PlayerPrefs.SetInt("FirstLaunchLevelPlay", 2);
            // Components are added in this order, and GameProcess receives the power list before
            // GamePlay, LevelReader and MatchIndicator are attached.
            GameObject GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;

            //Add GameProcess Component to this screen
            GamePlayScreen.AddComponent<GameProcess>();
            // AddRange appends the entries of powerDetails to GameProcess's own list, carrying
            // each entry's isUsed selection into gameplay.
            GamePlayScreen.GetComponent<GameProcess>().powerDetails.AddRange(powerDetails);
            GamePlayScreen.AddComponent<GamePlay>();
            GamePlayScreen.AddComponent<LevelReader>();
            GamePlayScreen.AddComponent<MatchIndicator>();

            //Reduce Life
            Singleton<LifeController>.Instance.ReduceLife(1);
            // One life is taken on this path just before the episode screen is disabled;
            // AfterStoryBoard takes it before building the screen instead.
            StackManager.Instance.DisableEpisodeScreen();
        }
    }

    private bool DisplayStoryBoard(int LevelNo)
    {
        // Progress past a storyboard's level marks that board as seen, so replaying the level
        // skips it. Levels map to boards as 5 to 4, 56 to 5, 81 to 2 and 161 to 3, while board 3
        // is marked once progress passes 181. Example: LastUnlokedLevel 60 marks boards 4 and 5.
        if (UserProfile.LastUnlokedLevel > 5)
            PlayerPrefs.SetInt("storyBoard4_display", 1);
        if (UserProfile.LastUnlokedLevel > 56)
            PlayerPrefs.SetInt("storyBoard5_display", 1);
        if (UserProfile.LastUnlokedLevel > 81)
            PlayerPrefs.SetInt("storyBoard2_display", 1);
        if (UserProfile.LastUnlokedLevel > 181)
            PlayerPrefs.SetInt("storyBoard3_display", 1);

        // Returns true after starting the board, which tells StartGame not to build gameplay; the
        // display key itself is not set in this method.
        if (LevelNo == 5 && PlayerPrefs.GetInt("storyBoard4_display", 0) == 0)
        {
            StartCoroutine("SpawnStoryBorad", 4);
            return true;
        }

        if (LevelNo == 56 && PlayerPrefs.GetInt("storyBoard5_display", 0) == 0)
        {
            StartCoroutine("SpawnStoryBorad", 5);
            return true;
        }

        if (LevelNo == 81 && PlayerPrefs.GetInt("storyBoard2_display", 0) == 0)
        {
            StartCoroutine("SpawnStoryBorad", 2);
            return true;
        }

        if (LevelNo == 161 && PlayerPrefs.GetInt("storyBoard3_display", 0) == 0)
        {
            StartCoroutine("SpawnStoryBorad", 3);
            return true;
        }

        // No storyboard applies, so StartGame goes on to build gameplay.
        return false;
    }

    public IEnumerator SpawnStoryBorad(int storyBordId)
    {
        // Blocks input for 1 s, spawns the board after 0.5 s, and passes it the current level, its
        // id and powerDetails. The list reference is shared rather than copied, so the board works
        // with the same entries and selections.
        InputController.Instance.DisableInputForDelay(1f);
        yield return new WaitForSeconds(0.5f);
        GameObject storyboard =
            StackManager.Instance.SpawnUIScreen("StoryBoard" + storyBordId, false, false);
        storyboard.GetComponent<StoryBoard>().levelToPlay = UserProfile.CurrentLevel;
        storyboard.GetComponent<StoryBoard>().powerDetails = powerDetails;
        storyboard.GetComponent<StoryBoard>().StoryBoardId = storyBordId;
    }

    /// <summary>
    /// Starts the game after the story board
    /// </summary>
    public void AfterStoryBoard(int Level)
    {
        // Same gameplay setup as StartGame, except that the life is taken first, there is no 0.8 s
        // wait, and OnBackButton is not called.
        Singleton<LifeController>.Instance.ReduceLife(1);
        gameObject.OnWindowDepawned();
        StackManager.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);
        PlayerPrefs.SetInt("FirstLaunchLevelPlay", 2);
        GameObject GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;
        //Add GameProcess Component to this screen
        GamePlayScreen.AddComponent<GameProcess>();
        // Hands the same selections to GameProcess as StartGame does.
        GamePlayScreen.GetComponent<GameProcess>().powerDetails.AddRange(powerDetails);
        GamePlayScreen.AddComponent<GamePlay>();
        GamePlayScreen.AddComponent<LevelReader>();
        GamePlayScreen.AddComponent<MatchIndicator>();
        StackManager.Instance.DisableEpisodeScreen();
    }

    /// <summary>
    /// Reads the level objective.
    /// </summary>
    void ReadLevelObjective()
    {
        // Order matters. Maincontent is shown, the title is set by name after another 0.1 s, and
        // displayObjectives loads xDoc and fills the slots. Stars, the orientation subscription
        // and GetPowerData follow.
        Maincontent.SetActive(true);
        Invoke("SetTitleText", 0.1f);
        displayObjectives();
        displayStars();

        //Subscribe for Orientation Change
        OrientationDetector.OnOrientationChanged += HandleOnOrientationChangedLevelComplete;

        GetPowerData();
    }

    /// <summary>
    /// Displays the objectives.
    /// </summary>
    void displayObjectives()
    {
        // A level with no score and some easy retries may load its alternate XML, chosen by the
        // retry count for its episode.
        bool alternateLevel = false;
        LevelData level = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel);
        int retry = 0;
        if (level != null && level.LevelScore == 0)
        {
            retry = level.EasyLevelRetry;
            if (retry > 0)
            {
                // The episode is the level number divided by levels per episode, rounded up.
                // Example: with 20 levels per episode, level 25 gives ceil(1.25) = 2.
                int episodeNo = (Mathf.CeilToInt(float.Parse(Constants.LevelNo) / UserProfile.EpisodeTotalLevels));
                // Episode 1 alternates on every third retry (3, 6, 9) and episode 2 on every
                // fourth. Episode 3 alternates on retries 15, 27 and 37, then on every tenth after
                // 37 (47, 57). Other episodes never alternate.
                if (episodeNo == 1)
                {
                    if ((retry % 3) == 0)
                        alternateLevel = true;
                }
                else if (episodeNo == 2)
                {
                    if ((retry % 4) == 0)
                        alternateLevel = true;
                }
                else if (episodeNo == 3)
                {
                    if ((retry == 15) || (retry == 27) || (retry == 37))
                        alternateLevel = true;
                    else if (retry > 37 && (retry - 37) % 10 == 0)
                        alternateLevel = true;
                }
            }
        }

        xDoc = GetLevelXML(alternateLevel);
        // Objectives is a comma-separated list of booleans, such as "false,true,true". Index 1 is
        // jelly, 2 orders, 3 stone, 4 princess, 5 ingredient, 6 flower, 7 special object and 8
        // boss. Indexes 1 and 2 are read without a length check, so the list needs at least three
        // entries; the other indexes are checked against Length.
        objectives = xDoc.Root.Element("Objectives").Value.Split(',').Select(bool.Parse).ToArray();

        if (objectives[2])
        {
            // Orders/No and Orders/Counts are parallel lists: entry i of No is an order type and
            // entry i of Counts is how many are needed, so Counts must have at least as many
            // entries as No.
            orderNo = xDoc.Root.Element("Orders").Element("No").Value.Split(',').Select(int.Parse).ToArray().ToList();
            orderCounts = xDoc.Root.Element("Orders").Element("Counts").Value.Split(',').Select(int.Parse).ToArray().ToList();
        }

        // Each objective takes the first inactive slot named objective-1 to objective-4, activates
        // it, renames it so later scans skip it, and stops. Slots fill in this method's order:
        // jelly, stone, orders, ingredient, flower, special, princess. When all four are taken,
        // the objective is not shown.
        if (objectives[1])
        {
            visiableGameMode(9);
            int candyObstacleCount = int.Parse(xDoc.Root.Element("JellyObjectiveCount").Value);
            for (int j = 1; j <= 4; j++)
            {
                Transform imageObstacle = ObjectiveRootContainer.Find("objective-" + j);
                if (imageObstacle != null && imageObstacle.gameObject.activeSelf != true)
                {
                    imageObstacle.gameObject.SetActive(true);
                    imageObstacle.name = "ObjJelly";
                    imageObstacle.Find("img-objective").GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objLayer");
                    imageObstacle.Find("txt-Count").GetComponent<Text>().text = candyObstacleCount.ToString();
                    // The jelly image is shifted down 9 and shrunk to 54 by 51; OnDisable restores
                    // 0,0 and 65 by 65.
                    imageObstacle.Find("img-objective").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -9);
                    imageObstacle.Find("img-objective").GetComponent<RectTransform>().sizeDelta = new Vector2(54, 51);
                    break;
                }

            }
        }

        if (objectives.Length > 3 && objectives[3])
        {
            visiableGameMode(10);
            int stoneCount = int.Parse(xDoc.Root.Element("StoneObjectiveCount").Value);
            for (int j = 1; j <= 4; j++)
            {
                Transform imageStone = ObjectiveRootContainer.Find("objective-" + j);
                if (imageStone != null && imageStone.gameObject.activeSelf != true)
                {
                    imageStone.gameObject.SetActive(true);
                    imageStone.name = "ObjStone";
                    imageStone.Find("img-objective").GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objWalnut");
                    imageStone.Find("txt-Count").GetComponent<Text>().text = stoneCount.ToString();
                    break;
                }

            }
        }

        if (objectives[2])
        {
            // Each order type takes its own slot and sets the mode, so with several orders the
            // last one's mode stands. Example: orders 43 then 30 leave mode 12.
            for (int i = 0; i < orderNo.Count; i++)
            {
                for (int j = 1; j <= 4; j++)
                {
                    Transform imageOrder = ObjectiveRootContainer.Find("objective-" + j);
                    if (imageOrder != null && imageOrder.gameObject.activeSelf != true)
                    {
                        imageOrder.gameObject.SetActive(true);
                        imageOrder.name = "img-gameobjective-" + orderNo[i];
                        setOrderSprite(imageOrder.Find("img-objective"), orderNo[i]);
                        imageOrder.Find("txt-Count").GetComponent<Text>().text = orderCounts[i].ToString();
                        // Type 30 maps to mode 12, 42 or 54 to 11, 43 to 1, 44 to 2, 52 to 3, and
                        // any other type to 0.
                        if (orderNo[i] == 30)
                        {
                            visiableGameMode(12);
                        }
                        else if (orderNo[i] == 42 || orderNo[i] == 54)
                        {
                            visiableGameMode(11);
                        }
                        else if (orderNo[i] == 43)
                        {
                            visiableGameMode(1);
                        }
                        else if (orderNo[i] == 44)
                        {
                            visiableGameMode(2);
                        }
                        else if (orderNo[i] == 52)
                        {
                            visiableGameMode(3);
                        }
                        else
                        {
                            visiableGameMode(0);
                        }
                        break;
                    }
                }
            }
        }

        if (objectives.Length > 5 && objectives[5])
        {
            visiableGameMode(4);
            int ing = int.Parse(xDoc.Root.Element("Ingredient").Value);
            for (int j = 1; j <= 4; j++)
            {
                Transform imageIng = ObjectiveRootContainer.Find("objective-" + j);
                if (imageIng != null && imageIng.gameObject.activeSelf != true)
                {
                    imageIng.gameObject.SetActive(true);
                    imageIng.name = "ObjIng";
                    imageIng.Find("img-objective").GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objFish");
                    imageIng.Find("txt-Count").GetComponent<Text>().text = ing.ToString();
                    break;
                }
            }
        }

        if (objectives.Length > 6 && objectives[6])
        {
            int obstacleFlowerCount = int.Parse(xDoc.Root.Element("FlowerObjectiveCount").Value);
            // The flower scan also checks objective-5, one slot beyond the other scans.
            for (int j = 1; j <= 5; j++)
            {
                Transform imageFlower = ObjectiveRootContainer.Find("objective-" + j);
                if (imageFlower != null && imageFlower.gameObject.activeSelf != true)
                {
                    imageFlower.gameObject.SetActive(true);
                    imageFlower.name = "ObjFlower";
                    imageFlower.Find("img-objective").GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objFlower");
                    imageFlower.Find("txt-Count").GetComponent<Text>().text = obstacleFlowerCount.ToString();
                    break;
                }

            }
        }

        if (objectives.Length > 7 && objectives[7])
        {
            int specialObstorder = int.Parse(xDoc.Root.Element("spObjCount").Value);
            for (int j = 1; j <= 4; j++)
            {
                Transform imagesp = ObjectiveRootContainer.Find("objective-" + j);
                if (imagesp != null && imagesp.gameObject.activeSelf != true)
                {
                    imagesp.gameObject.SetActive(true);
                    imagesp.name = "spObj";
                    imagesp.Find("img-objective").GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "spObj");
                    imagesp.Find("txt-Count").GetComponent<Text>().text = specialObstorder.ToString();
                    break;
                }

            }
        }

        // Boss levels take no slot. The first health element present among boss1, boss2 and boss3
        // sets LoadingHintBoostBoss to 1, 2 or 3 and the mode to 5, 6 or 7.
        if (objectives.Length > 8 && objectives[8])
        {
            if (xDoc.Root.Element("boss1HealthCount") != null)
            {
                PlayerPrefs.SetInt("LoadingHintBoostBoss",1);
                visiableGameMode(5);
            }
            else if (xDoc.Root.Element("boss2HealthCount") != null)
            {
                PlayerPrefs.SetInt("LoadingHintBoostBoss",2);
                visiableGameMode(6);
            }
            else if (xDoc.Root.Element("boss3HealthCount") != null)
            {
                PlayerPrefs.SetInt("LoadingHintBoostBoss",3);
                visiableGameMode(7);
            }
        }

        // Princess is checked last, so its mode 8 overrides any mode set above.
        if (objectives.Length > 4 && objectives[4])
        {
            visiableGameMode(8);
            int princess = int.Parse(xDoc.Root.Element("totalPrincess").Value);
            for (int j = 1; j <= 4; j++)
            {
                Transform imagepri = ObjectiveRootContainer.Find("objective-" + j);
                if (imagepri != null && imagepri.gameObject.activeSelf != true)
                {
                    imagepri.gameObject.SetActive(true);
                    imagepri.name = "ObjPrincess";
                    imagepri.Find("img-objective").GetComponent<Image>().sprite =
                        SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_1");
                    imagepri.Find("txt-Count").GetComponent<Text>().text = princess.ToString();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Gets the level X.
    /// </summary>
    /// <returns>The level X.</returns>
    XDocument GetLevelXML(bool loadAlternate = false)
    {
        // Creator mode reads Level-N.xml from persistentDataPath. Levels 1 to 6 come from the
        // Sequence-2 folder when GetLevelSequence returns 2, and every other case parses the text
        // of Resources Xmls/Levels/Level-N.
        XDocument xDoc = null;
        if (GamePlayUI.withCreator)
        {
            xDoc = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.CurrentLevel + ".xml").ToString());
        }
        else if (UserProfile.CurrentLevel <= 6)
        {
            if (UserProfile.GetLevelSequence() == 2)
            {
                xDoc = XDocument.Parse(Resources.Load("Xmls/Levels/Sequence-2/Level-" + UserProfile.CurrentLevel).ToString());
            }
            else
            {
                xDoc = XDocument.Parse(Resources.Load("Xmls/Levels/Level-" + UserProfile.CurrentLevel).ToString());
            }
        }
        else
        {
            xDoc = XDocument.Parse(Resources.Load("Xmls/Levels/Level-" + UserProfile.CurrentLevel).ToString());
        }

        return xDoc;
    }

    /// <summary>
    /// Sets the order sprite.
    /// </summary>
    /// <param name="t">T.</param>
    /// <param name="i">The index.</param>
    void setOrderSprite(Transform t, int i)
    {
        // Maps an order type to a sprite in the Game-Objectives sheet. Types 35 to 38, and any
        // type above 41, leave the image's current sprite in place.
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
        else if (i == 7)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Stripe-+-Stripe");
        }
        else if (i == 8)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Stripe-+-Blast");
        }
        else if (i == 9)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Stripe-+-Rainbow");
        }
        else if (i == 10)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Stripe-+-Special");
        }
        else if (i == 11)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Blast-+-Blast");
        }
        else if (i == 12)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Blast-+-Rainbow");
        }
        else if (i == 13)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Blast-+-Special");
        }
        else if (i == 14)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Rainbow-+-Rainbow");
        }
        else if (i == 15)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Rainbow-+-Special");
        }
        else if (i == 16)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Special-+-Special");
        }
        else if (i == 17)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objArrow");
        }
        else if (i == 18)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objGranade");
        }
        else if (i == 19)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "butterfly");
        }
        else if (i == 20)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objSurprisePower");
        }
        else if (i == 21)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Licorice");
        }
        else if (i == 22)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objHoneyComb");
        }
        else if (i == 23)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objKey");
        }
        else if (i == 24)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objLock");
        }
        else if (i == 25)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "SpecialCandy");
        }
        else if (i == 26)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "bugPositive");
        }
        else if (i == 27)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "bugNagative");
        }
        else if (i == 28)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "eggPositive");
        }
        else if (i == 29)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "eggNegative");
        }
        else if (i == 30)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objObjectB");
        }
        else if (i == 31)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objObjectA");
        }
        else if (i == 32)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Candy_1_Cherry");
        }
        else if (i == 33)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objRinggg");
            // SetNativeSize sizes the slot to the sprite; OnDisable sets it back to 65 by 65.
            t.GetComponent<Image>().SetNativeSize();
        }
        else if (i == 34)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "objSixLayer");
        }
        else if (i == 39)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "party-pack");
        }
        else if(i == 40)
        {
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "special-object");
            // Type 40 gets a fixed 173 by 114 size instead of the slot default.
            t.GetComponent<RectTransform>().sizeDelta = new Vector2(173, 114);
        }
        else if (i == 41)
        {
            // Type 41 builds its sprite name from two xDoc elements, each with its first two
            // characters dropped before parsing. For example, values ending in 3 and 1 after that
            // prefix give "Delicious3_1". This needs xDoc to have been loaded by
            // displayObjectives.
            int sizeRow = int.Parse(xDoc.Root.Element("coneSizeRow").Value.Substring(2));
            int variationId = int.Parse(xDoc.Root.Element("coneVariationId").Value.Substring(2));
            t.GetComponent<Image>().sprite = SpriteLoader.GetSpriteFromSheet("Game-Objectives", "Delicious" + sizeRow + "_" + variationId);
            t.GetComponent<Image>().SetNativeSize();
        }
    }

    #endregion
}
