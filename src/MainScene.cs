/*
 * Runs the main menu. The play and Facebook connect buttons appear as soon as the menu animation
 * flag is set. StartupMainScreen runs once per instance, when both the data-load and animation
 * flags are true, whichever setter fires last. Startup pushes this screen onto the stack, raises
 * OnMainMenuInitiazed, initialises several managers, may suggest a language on first launch, and
 * sets isGameLoaded. Pressing play waits for data (showing loadingScreen if needed), then routes
 * to gameplay, the first storyboard or the episode screen. Facebook init and login events refresh
 * the connect button, and Escape opens the quit dialog.
 */
using UnityEngine;
using System.Collections;
using System;
using Firebase.Analytics;
using LannoLin.Controllers;
using System.Linq;

public class MainScene : MonoBehaviour, INavigationController
{
    /// <summary>
    /// variable Declaration
    /// </summary>
    public GameObject loadingScreen;
    /// <summary>
    /// Android plugin class, created lazily in StartupMainScreen together with activity; both must
    /// be set before getCountryCode is called.
    /// </summary>
    AndroidJavaClass plugin;
    AndroidJavaObject activity;
    #region Public Variables

    /// <summary>
    /// Setting this to true after MainMenuAnimationDone is already true triggers StartupMainScreen;
    /// the call order between the two setters does not matter.
    /// </summary>
    public bool DataLoadDone
    {
        get
        {
            return dataLoadDone;
        }
        set
        {
            dataLoadDone = value;
            // mainSceneOperationInitialized is set before the call and never cleared, so setting
            // either flag again later never restarts the startup sequence.
            if (dataLoadDone && mainMenuAnimationDone && !mainSceneOperationInitialized)
            {
                mainSceneOperationInitialized = true;
                StartupMainScreen();
            }
        }
    }

    public UnityEngine.UI.Button btnFBConnect;
    public UnityEngine.UI.Button btnPlay;
    public AudioClip playButtonTapSound;
    public AudioClip LogoSound;

    /// <summary>
    /// Raised from StartupMainScreen right after this screen is pushed onto the stack.
    /// </summary>
    public static event Action OnMainMenuInitiazed;

    public bool MainMenuAnimationDone
    {
        get
        {
            return mainMenuAnimationDone;
        }
        set
        {
            mainMenuAnimationDone = value;

            // Buttons are shown before startup finishes. The Facebook button uses whatever
            // doEnableFacebookButton holds at that moment, which stays false until
            // HandleFBConnectButton has run.
            if (mainMenuAnimationDone && !mainSceneOperationInitialized)
            {
                btnPlay.gameObject.SetActive(true);
                btnFBConnect.gameObject.SetActive(doEnableFacebookButton ? true : false);
            }

            if (mainMenuAnimationDone && dataLoadDone && !mainSceneOperationInitialized)
            {
                mainSceneOperationInitialized = true;
                StartupMainScreen();
            }
        }
    }

    #endregion

    #region Private Variables

    /// <summary>
    /// Once true, the delayed language popup and SpawnFacebookPopup stop showing anything over the
    /// menu.
    /// </summary>
    bool PlayButtonPressed = false;
    bool dataLoadDone = false;
    bool mainMenuAnimationDone = false;
    bool mainSceneOperationInitialized = false;
    bool doEnableFacebookButton = false;
    /// <summary>
    /// 0 means play not yet handled and no Facebook login reported, 1 means a login completed
    /// before play, and 2 means play has been handled; PlayButtonPress uses it to pick a single
    /// analytics event.
    /// </summary>
    int ClickCount = 0;

    #endregion

    #region Public variable 

    /// <summary>
    /// Static, so it outlives this instance; a later OnEnable uses it to refresh the Facebook
    /// button immediately instead of waiting for startup.
    /// </summary>
    public static bool isGameLoaded = false;
    public static int dataLoadProgress = 0;

    #endregion
    /// <summary>
    /// QuitConfirmDialog
    /// </summary>
    /// 
    public GameObject quitConfirmDialogue;

    /// <summary>
    /// Looks up the object named "Cameras" by name and turns on its MainMenuDataLoadAsync
    /// component; it throws if either is missing.
    /// </summary>
    void EnableAsyncLoadControllers()
    {
        GameObject.Find("Cameras").GetComponent<MainMenuDataLoadAsync>().enabled = true;
    }

        void Awake()
    {
        int savedLevel = 0;
        int.TryParse(PlayerPrefs.GetString("lastPlayedLevel", "0"), out savedLevel);


    }

    void Start()
    {
        // The animation flag is set straight away here, so startup effectively waits only for
        // DataLoadDone.
        MainMenuAnimationDone = true;
    }

    void OnEnable()
    {
        // These subscriptions are paired with the unsubscriptions in OnDisable, so a disabled menu
        // gets no Facebook callbacks.
        FacebookManager.OnInitCompleted += OnInitCompleted;
        FacebookManager.OnLoginCompleted += OnLoginCompleted;

        btnPlay.onClick.AddListener(OnPlayButtonPressed);
        btnFBConnect.onClick.AddListener(OnFBConnectButtonPressed);

        // Only after a completed startup; on the first enable the button is refreshed at the end
        // of StartupMainScreen instead.
        if (isGameLoaded)
        {
            HandleFBConnectButton();
        }
    }

    void OnDisable()
    {
        FacebookManager.OnInitCompleted -= OnInitCompleted;
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
    }

    /// <summary>
    /// The plugin reports "0" when it has no country; that result is turned into string.Empty,
    /// which is what callers test for.
    /// </summary>
    public string getCountryCode()
    {
        string contryCode = "0";
        contryCode = plugin.CallStatic<string>("getCountryCode", activity);
        if (contryCode.Equals("0"))
        {
            return string.Empty;
        }
        else
        {
            return contryCode;
        }
    }

    void StartupMainScreen()
    {
        // main menu activities after completion of animation

        StackManager.Instance.PushScreen(gameObject);

        if (OnMainMenuInitiazed != null)
        {
            OnMainMenuInitiazed();
        }

        if (GamePlayUI.withCreator)
            GameUIController.Instance.UICanvas.transform.Find("CreatorUI").gameObject.SetActive(true);

        if (UnbiasedTime.Instance != null)
        {
            Debug.Log("Unbiased Time :: IsUsingSystemTime :: " + UnbiasedTime.Instance.IsUsingSystemTime());
        }

        GoogleAnalyticsManager.Instance.EnableGoogleAnalytics();

        LifeController.Instance.Init();
        DayManager_DailyBonus.Instance.isRewardAvailableForDay();
        DailyRewardManager.Instance.isDayChanged();
        AppsFlyerManager.Instance.Init();

        FirebaseHandler.Instance.Init();


        // Clears any pending power purchase id on every menu startup.
        PlayerPrefs.SetString("PowerPurchasePowerId", string.Empty);

        // Called by name after half a second through Invoke.
        Invoke("GoogleAnalyticsEntry", 0.5f);

        GameUIController.Instance.EnableBGSoundForUI();
        PlayerPrefs.SetInt("isReplayButtonPress", 0);


        //To Find Appropriate Language to suggest to user
        if (PlayerPrefs.GetInt("systemLanguageOnLaunch", 0) == 0)
        {
            // The flag is written before the lookup, so the suggestion is attempted only on the
            // first launch.
            PlayerPrefs.SetInt("systemLanguageOnLaunch", 1);

            string contryLanguage = GetSystemLanguageCode();
            // For a non-English system language the locale is switched directly, with no popup.
            // For example, a French system gives "FR", which is matched against each locale's
            // languageLocale.
            if (contryLanguage != "EN")
            {
                int i = LocaleManager.Instance.locales.FindIndex((item) =>
                {
                    return item.languageLocale == contryLanguage;
                });
                // FindIndex returns -1 when no locale matches, and then the current locale is
                // kept.
                if (i != -1)
                    LocaleManager.Instance.ChangeLocale(LocaleManager.Instance.locales[i], false);
            }
            else
            {
                //For iOS devices
                string placeName = InAppDataManager.Instance.getLanguageFromCurrancyCode();
                // For an English system, a place is taken first from the currency-code mapping
                // and, failing that, from the Android country code mapped to a country name;
                // findflag records whether either lookup succeeded.
                bool findflag = false;
                if (placeName != string.Empty)
                {
                    findflag = true;
                }
                else
                {
                    // for Android devices
                    if (plugin == null)
                    {
                        // Created only once and stored in the fields, so getCountryCode can use
                        // them.
                        plugin = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");
                        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                    }
                    placeName = getCountryCode();
                    if (placeName != string.Empty)
                    {
                        // The alpha code is upper-cased before the lookup, so "fr" and "FR"
                        // resolve the same way.
                        placeName = InAppDataManager.Instance.GetcountryFromAlphaCode(placeName.ToUpper());
                        findflag = (placeName != string.Empty) ? true : false;
                    }
                }

                // The popup is considered only when input is allowed. Input is locked for one
                // second, and the popup starts only if this menu is on top and play has not been
                // pressed; the coroutine checks play again after its delay.
                if (findflag && InputController.canInput)
                {
                    InputController.Instance.DisableInputForDelay(1f);
                    if (placeName != string.Empty && StackManager.Instance.PeekScreen() == this.gameObject && PlayButtonPressed == false)
                    {
                        StartCoroutine("CallLanguagePopUp", placeName);
                    }
                }
            }
        }
        HandleFBConnectButton();
        // Set last, so a later OnEnable only refreshes the button once startup has fully run.
        isGameLoaded = true;
        UserProfile.instance.GameLoadingTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Waits 0.3 seconds and checks PlayButtonPressed again, since the player can tap play during
    /// the delay. The spawned screen gets "EN" as the default and the looked-up place as the
    /// suggestion.
    /// </summary>
    IEnumerator CallLanguagePopUp(string SuggestedLanguageCode)
    {
        yield return new WaitForSeconds(0.3f);
        if (PlayButtonPressed == false)
        {
            GameObject Sit = StackManager.Instance.SpawnUIScreen("languageSelection", false, true);
            if (Sit != null)
            {
                Sit.GetComponent<languageSelectionForLaunch>().DefaultLanguageCode = "EN";
                Sit.GetComponent<languageSelectionForLaunch>().SuggestedLanguageCode = SuggestedLanguageCode;
            }
        }
    }


    void GoogleAnalyticsEntry()
    {
        GoogleAnalyticsManager.Instance.GoogleAnalyticsLogScreens("App_Launch");
        FlurryController.Instance.LogFlurryScreen("App_Launch");
    }

    /// <summary>
    /// The login popup appears only when this menu is on top, play has not been pressed and
    /// Facebook is available; input is re-enabled in every case.
    /// </summary>
    public void SpawnFacebookPopup()
    {
        if (StackManager.Instance.PeekScreen() == gameObject && PlayButtonPressed == false && FacebookManager.Instance.isFacebookAvaiable)
            StackManager.Instance.SpawnUIScreen("FacebookLogin", false, true);

        InputController.Instance.EnableInput();
    }

    void OnInitCompleted(bool isLoggedIn)
    {
        HandleFBConnectButton();
    }

    void OnLoginCompleted(bool isSuccess)
    {
        // The isSuccess value is not checked. ClickCount moves from 0 to 1, and once
        // PlayButtonPress has set it to 2 it stays 2.
        if (ClickCount < 2)
            ClickCount = 1;

        HandleFBConnectButton();
    }

    /// <summary>
    /// Decides visibility from three inputs. Online, the button shows only if the user is not
    /// logged in. Offline it shows, and a tap then opens the connection screen. If Facebook is
    /// unavailable it is hidden regardless. Before startup the result is applied by the
    /// MainMenuAnimationDone setter instead.
    /// </summary>
    void HandleFBConnectButton()
    {
        if (btnFBConnect != null)
        {
            if (UserProfile.instance.isInternetAvailable())
            {
                doEnableFacebookButton = FacebookManager.Instance.isUserLoggedIn() ? false : true;
            }
            else
            {
                doEnableFacebookButton = true;
            }

            if (!FacebookManager.Instance.isFacebookAvaiable)
                doEnableFacebookButton = false;
        }

        if (mainSceneOperationInitialized)
            btnFBConnect.gameObject.SetActive(doEnableFacebookButton ? true : false);
    }

    /// <summary>
    /// The tap sound plays only when data is loaded. Input is locked for 7 seconds to cover the
    /// transition that the coroutine starts.
    /// </summary>
    void OnPlayButtonPressed()
    {
        if (InputController.canInput)
        {
            if (AudioManager.isSoundEnabled && dataLoadDone)
                GameUIController.Instance.transform.audioSource().PlayOneShot(playButtonTapSound);

            PlayButtonPressed = true;
            btnPlay.transform.Find("particle").gameObject.SetActive(true);
            if (InputController.Instance != null)
            {
                InputController.Instance.DisableInputForDelay(7f);
            }
            StartCoroutine("PlayButtonPress");
        }
    }

    IEnumerator PlayButtonPress()
    {
        // With data ready, the coroutine waits 0.7 seconds so the button particle can play.
        // Otherwise it shows loadingScreen and re-checks dataLoadDone every frame until it is
        // true.
        if (dataLoadDone)
        {
            yield return new WaitForSeconds(0.7f);
        }
        else
        {
            loadingScreen.SetActive(true);
            yield return new WaitUntil(() =>
           {
               bool value = true;
               return dataLoadDone == value;
           });

        }
        loadingScreen.SetActive(false);
        // One analytics event per instance: ClickCount 0 logs play only, 1 logs play after
        // Facebook login, and setting it to 2 prevents any further logging.
        if (ClickCount < 2)
        {
            if (ClickCount == 0)
            {
                FlurryController.Instance.LogFlurryScreen("Click_Play_Button_Only");
            }
            else
            {
                FlurryController.Instance.LogFlurryScreen("Click_Play_And_FB_Button_Only");
            }
        }
        ClickCount = 2;
        PlayerPrefs.SetInt("storyBoard1_display", 1);
        if (PlayerPrefs.GetInt("storyBoard1_display", 0) == 0 && !GamePlayUI.withCreator)
            PlayerPrefs.SetInt("FirstLaunchLevelPlay", 1);
        else
        {
            PlayerPrefs.SetInt("FirstLaunchLevelPlay", 1);
            // Three routes. Creator mode with the sort flow opens gameplay directly. A first play
            // while level 1 is the last unlocked level opens storyboard 1 for level 1. Every other
            // case opens the episode screen with the episode index reset to 0 and despawns this
            // menu.
            if (GamePlayUI.withCreator && GamePlayUI.enableSortFlow)
            {
                StackManager.Instance.SpawnUIScreen("GamePlay", true, 0.7f, true);

                //Need to call For Level Generation but No Animation 
                GameObject gameplayCanvas = GamePlayUI.instance.GamePlayRootPanel;
                gameplayCanvas.AddComponent<GameProcess>();
                gameplayCanvas.AddComponent<GamePlay>();
                gameplayCanvas.AddComponent<LevelReader>();
                gameplayCanvas.AddComponent<MatchIndicator>();
            }
            else if (PlayerPrefs.GetInt("FirstLevelOnLaunch", 0) == 0 && UserProfile.LastUnlokedLevel == 1)
            {
                // Marks the storyboard route as used, so the next play takes the episode-screen
                // route, which stores 2.
                PlayerPrefs.SetInt("FirstLevelOnLaunch", 1);
                UserProfile.SetCurrentLevel(1);

                GameObject SB = StackManager.Instance.SpawnUIScreen("StoryBoard1", false, false);
                SB.GetComponent<StoryBoard>().levelToPlay = 1;
                SB.GetComponent<StoryBoard>().StoryBoardId = 1;
            }
            else
            {

                PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
                if (EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData != null)
                    EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = 0;
                StackManager.Instance.SpawnUIScreen("EpisodeScreen", true, 2f, true);

                this.gameObject.OnWindowDepawned();
            }
        }
    }

    /// <summary>
    /// Pushes the prespawned episode and boost screens (when present) so they sit beneath GamePlay
    /// on the stack. It then costs one life, opens GamePlay with its level components and hides
    /// this menu. SingleOrDefault throws if a screen name appears twice.
    /// </summary>
    void playFirstlaunch()
    {
        var EpisodeScreenManagerru = StackManager.Instance.prespawedScreens.SingleOrDefault(item => item.screenName == "EpisodeScreen");
        if (EpisodeScreenManagerru != null && EpisodeScreenManagerru.screenObject != null)
        {
            StackManager.Instance.PushScreen(EpisodeScreenManagerru.screenObject);
        }
        var boosterScreen = StackManager.Instance.prespawedScreens.SingleOrDefault(item => item.screenName == "BoostScreen");
        if (boosterScreen != null && boosterScreen.screenObject != null)
        {
            StackManager.Instance.PushScreen(boosterScreen.screenObject);
        }
        LifeController.Instance.ReduceLife(1);
        StackManager.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);

        GameObject gameplayCanvas = GamePlayUI.instance.GamePlayRootPanel;
        gameplayCanvas.AddComponent<GameProcess>();
        gameplayCanvas.AddComponent<GamePlay>();
        gameplayCanvas.AddComponent<LevelReader>();
        gameplayCanvas.AddComponent<MatchIndicator>();
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Locks input for 0.5 seconds, plays the tap feedback and particle, then acts 0.4 seconds
    /// later in connectButtonTap.
    /// </summary>
    void OnFBConnectButtonPressed()
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(.5f);
            GameUIController.Instance.OnButtonTap(btnFBConnect, GameUIController.ButtonTypes.None, true);

            btnFBConnect.transform.Find("particle").gameObject.SetActive(true);

            Invoke("connectButtonTap", 0.4f);
        }
    }

    /// <summary>
    /// Offline, the connection screen opens with isConnectionCalled set to false. Online, it opens
    /// only if the user is not logged in; otherwise nothing happens.
    /// </summary>
    void connectButtonTap()
    {
        if (!UserProfile.instance.isInternetAvailable())
        {
            GameObject login = StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, .5f, true);
            login.GetComponent<LoginToFacebook>().isConnectionCalled = false;
        }
        else
        {
            if (!FacebookManager.Instance.isUserLoggedIn())
            {
                StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 1f, true);
            }
        }
    }

    public bool OnBackButton()
    {
        return true;
    }

    /// <summary>
    /// Matches the name of Application.systemLanguage by substring, in this order. Greek,
    /// Hungarian, Romanian, Slovak and any unlisted language yield "EN". For example, Portuguese
    /// yields "PT" and ChineseSimplified yields "ZHsi".
    /// </summary>
    public string GetSystemLanguageCode()
    {
        string languageCode = "EN";
        string language = Application.systemLanguage.ToString();
        if (language.Contains("Czech"))
            languageCode = "CS";
        else if (language.Contains("Danish"))
            languageCode = "DA";
        else if (language.Contains("German"))
            languageCode = "DE";
        else if (language.Contains("Greek"))
            return languageCode;
        else if (language.Contains("English"))
            languageCode = "EN";
        else if (language.Contains("Spanish"))
            languageCode = "ES";
        else if (language.Contains("Finnish"))
            languageCode = "FI";
        else if (language.Contains("French"))
            languageCode = "FR";
        else if (language.Contains("Hungarian"))
            return languageCode;
        else if (language.Contains("Indonesian"))
            languageCode = "IN";
        else if (language.Contains("Italian"))
            languageCode = "IT";
        else if (language.Contains("Japanese"))
            languageCode = "JA";
        else if (language.Contains("Korean"))
            languageCode = "KO";
        else if (language.Contains("Dutch"))
            languageCode = "NL";
        else if (language.Contains("Norwegian"))
            languageCode = "NO";
        else if (language.Contains("Polish"))
            languageCode = "PL";
        else if (language.Contains("Portuguese"))
            languageCode = "PT";
        else if (language.Contains("Romanian"))
            return languageCode;
        else if (language.Contains("Russian"))
            languageCode = "RU";
        else if (language.Contains("Slovak"))
            return languageCode;
        else if (language.Contains("Swedish"))
            languageCode = "SV";
        else if (language.Contains("Turkish"))
            languageCode = "TR";
        else if (language.Contains("Vietnamese"))
            languageCode = "VI";
        else if (language.Contains("ChineseSimplified"))
            languageCode = "ZHsi";
        else if (language.Contains("ChineseTraditional"))
            languageCode = "ZHtr";
        else
            languageCode = "EN";
        return languageCode;
    }

    //To Get QuitGame Popup On Clicking Back Button in MainMenu Screen
    void Update()
    {
        // Escape opens the quit dialog only when StackManager.isStackReady is false, the dialog is
        // not already showing and nothing is loading.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (StackManager.isStackReady == false && quitConfirmDialogue.activeSelf == false && InputController.isLoading == false)
            {
                quitConfirmDialogue.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Defers QuitThisGame by the given delay, 0.5 seconds by default.
    /// </summary>
    public void QuitGame(float delay = 0.5f)
    {
        Invoke("QuitThisGame", delay);
    }

    /// <summary>
    /// Does not end the process; it calls the Android activity's moveTaskToBack(true), which sends
    /// the app to the background. It needs the Android player.
    /// </summary>
    private void QuitThisGame()
    {
        AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call<bool>("moveTaskToBack", true);
    }
}
