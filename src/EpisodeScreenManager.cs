using DG.Tweening;
using LannoLin.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// This script manages the Episode Screen for which include mainly the Scrolling and the
/// checking for the display of the Daily Reward and Coming Soon screen
/// 
/// This script holds all the References required for displaying the Episode Screen Information
/// like the Level Buttons displayed on the screen and the Level Data
public class EpisodeScreenManager : MonoBehaviour
{

    /// The refrence to hold the current episode data
    public EpisodeLevelData EpisodeData;

    /// This container holds all the levels which are required for the Episode
    /// This container is the prefab which is instantiated when we swipe down or go next for the Episode
    public Transform _container_episodeContent = null;

    /// This container holds all the levels which are required for the Episode
    /// This container only refers to the containter itself which basically holds the scrollabe components
    public Transform _container_episodeLevel = null;

    // This will get displayed as the current Level in which we are playing
    public Transform p_levelUnlock;

    // This will allow us to move to the level which we have entered and the episode should open based on the level information
    public Transform p_currentLevel;

    // This will allow us to show the stars based on how the player played the level
    public Transform p_starParticle;

    /// This is the reference to the frame which will move from one level to the other when unlocking the level
    /// and for the highlighting purposes on starting the game
    public EpisodeScreenFrameMove _movingObject;

    /// The map's buttons that open the running 5-level and 10-level tournaments.
    public Transform btn_5LevelTournament;
    public Transform btn_10LevelTournament;

    /// Level of a failed 5-level tournament run whose progress starts again; 0 when none.
    [HideInInspector]
    public int ResetEventProgress;

    /// Shows the button of the tournament that is running now and hides the other.
    public void CheckForTournamentPopup()
    {
        TournamentTypes type = Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType;
        btn_5LevelTournament.gameObject.SetActive(type == TournamentTypes.Level_5);
        btn_10LevelTournament.gameObject.SetActive(type == TournamentTypes.Level_10);
    }

    /// Shows or hides the gift box ("Giftbox" child) on the map's level buttons above fromLevel.
    public void SetLevelGiftboxes(int fromLevel, bool show)
    {
        for (int i = fromLevel + 1; i <= _container_episodeLevel.childCount; i++)
        {
            Transform level = _container_episodeLevel.Find("Level-" + i);
            Transform box = (level != null) ? level.Find("Giftbox") : null;
            if (box != null)
            {
                box.gameObject.SetActive(show);
            }
        }
    }

    /// This image is the sprite dispplayed as the level is the current level we unlocked
    public Sprite img_currentLevel;

    /// This is the sprite which is displayed when the level has been unlocked
    public Sprite img_unlockedLevel;

    /// This is the sprite array of the stars based on the level they have passed whether
    /// they have passed on first try, second, third or might not have passed at all
    public Sprite[] star;

    /// These are the sprites which will be displayed on the disabling of the paging dots
    /// Paging dots are used for the navigation for the episodes
    public Sprite Paging_disable;

    /// These are the sprites which will be displayed on the enabling of the paging dots
    /// Paging dots are used for the navigation for the episodes
    public Sprite paging_enable;

    /// This is the container in which the paging dots will be hold
    public Transform Paging_panel;

    /// This is the next button which uses to display and navigate to the next episode screen
    public Transform NextButtonPress;

    /// This is the previous button which is used to display and navigate to the previous episode screen
    public Transform PreviousButtonPress;

    /// This is the static variable to check if the animation is running for the Intro or not like the
    /// Gates are the Ship is coming to land on the first level of the game, then we need to manage the animations
    public static bool IntroAnimationRunning = false;

    // This is the list of all the Unlock Levels
    public List<Sprite> UnlockLevelSprites;

    // This is the list to get the Last Unlocked Level sprites for all the Symbols
    public List<Sprite> LastUnlockLevelSprites;

    // This is the list to get the Locked level sprites for all the Symbols
    public List<Sprite> LockLevelSprites;

    // This is the list to get the Hard Level sprites for all the Symbols
    public List<Sprite> HardLevelSprites;

    // This is the sprites of tne Level Buttons - Locked and Unlocked
    // The 0 index belongs to the Locked Sprite 
    // and 1 index belong to the Unlocked Sprite
    public List<Sprite> LevelButtonSprites;

    // This is the Sprite of a Level which we unlocked just now before entering into the level 
    public Sprite LastUnlockedLevelButtonSprite;

    // This is the Sprite of the lock level
    public Sprite LockLevelButtonSprite;

    // This is the color list for the Level Texts -  Locked and Unlocked
    // The 0 index belongs to the Locked Sprite
    // and 1 index belong to the Unlocked Sprite
    public List<Color> LevelTextColors;

    //This is the color of the text on the un lokced level for thenext attempt
    public Color lastUnlockedLevelColor;

    // The animator for the current level button which we will get from the Animation set
    public RuntimeAnimatorController BtnAnimator;

    // This is the reference of the animation for the current level button
    public RuntimeAnimatorController CurrentLevel;

    // This is the refernce for the first gate of the Episode screen to animate
    public Transform EntryGate;

    // This is the refernce for the second gate of the Episode screen to animate
    public Transform EndGate;

    // This is the reference of the camera which is used for the rendering the Episode UI Canvas
    public Camera CanvasCamera;

    // ** All the Sound references for the Gate and the Ship Particle

    // This is the sound which is played when we blast the gate and release the card power
    public AudioClip gateBlast;

    // This is the sound which is paly when the gate opens
    public AudioClip gateOpen;

    // This is the sound which is played when we just tap on the gates and
    // will be animated based on whether it is locked or not
    public AudioClip gateTap;

    // This is the sound which is played when the ship appears and gets into the level
    public AudioClip shipAppear;

    // This flag is used to set the frame of the moving object visible or Invisible on the Scrolling of the episode screen
    private bool MoveFrameToPosition = false;

    // This is the moving object we have set on the Episode Screen only for the animating purposes when we move from one
    // level to the next and specically unlocking the next level
    public Transform MovingObject_Episode;

    // This is a debug flag to not to display the Daily Reward
    private bool showDailyrewardPopup = false;

    // This is the reference for the Treasure Box Button which gives a call to open the Rewards Popup Screen
    public Transform TreasureBoxButton;

    // This is the refence to the text which will display the amount of time left to claim the reward
    public Text TreasureBoxTimer;

    //This is required if user neglects first level steps so call boost screen to be presented after step 2 is completed
    public static bool CallBoostOnLevelFailed = false;

    // This is the reference of the current scrollrect that player is on
    private ScrollRect currentScrollrect = null;

    // This is the refence of the containter we are currently dispalying 
    private Transform CurrentScrollContent = null;

    // This variable defines if the Episode Screen has been called with the help of the complete level screen
    public bool isFromLevelComplete = false;

    // This flag is showed to show if the event trigger is called from the start method or the onenabled method
    private bool calledFromEnable = true;

    #region BugFix

    // This is the list of objects which Episode Screen holds
    public List<GameObject> EpisodeObjects = new List<GameObject>();

    // This is the list of levels which are specified with the different sprites defined for the
    // Specific Symbols which we are using for the first phase like ec,tc
    private List<int> FirstPhase = new List<int>();

    // This total count defines the totol number of levels which has a different level symbol sprites
    private int FirstPhaseTotalLevel = 6;

    /// <summary>
    /// Level at which episode 1 shows its first treasure box intro, while the intro flag in
    /// PlayerPrefs is still 0.
    /// </summary>
    [HideInInspector]
    [NonSerialized]
    // This flag is specified for the Episode 1 to display the Treasure Box only once at some defined level
    public int Episode1TreasreIntroLevel = 9;

    #endregion BugFix

    #region BugFix2

    // Static instance of the EpisodeScreenManager instance
    public static EpisodeScreenManager instance = null;

    // This flag is used to Display the Episode Popup like the Special Offer Popup based on the location Like
    // The Offer Screen or the Theme Sale popup we keep on displaying on the first visit of the Episode and when we dont
    // display it we make this flag to false so it wont get called for the next time as well, but on restarting the game or on startup of this
    // screen it will call these screens
    private bool DisplayEpisodePopup = true;

    #endregion BugFix2

    // On Awake we Initialize the instance of the Episode Screen
    void Awake()
    {
        // Only the first instance becomes the static instance; a later copy keeps running but is
        // never reachable through it.
        if (instance == null)
        {
            instance = this;
        }
        // A fresh data object per Awake, so all flags start false and the episode number starts at
        // 0.
        EpisodeData = new EpisodeLevelData();
    }
    /// On Enabling the Object if it is the level complete then we need to do some things like display the correct 
    /// and change in scrollrect and the reflect/update the staus of a button in the items screen
    void OnEnable()
    {
        // Check for the last Stored Time for the Rewards for the particiclular day
        DailyRewardManager.Instance.CheckLastStoredTime();
        GameUIController.Instance.EnableBGSoundForUI();
        // Start Co-routine for the State Manager/episode
        StartCoroutine("StateManager");
        // This event is raised when the first play session is completed/closed
        // and checks for the daily availability for the rewards
        DayManager_DailyBonus.DailyBonusAvailble += DailyBonusAvailable;
        /// this callback is raised when the session count is updated and we check for the 
        /// different things like we display the treasure box on the specified level
        /// Episdoe 1 own its own different frequency to display the treasure box
        SessionManager.OnSessionCountUpdate += SessionManager_OnSessionCountUpdate;
        // Every handler added here is removed again in OnDisable; an extra add without the
        // matching remove would fire the handler twice on the next enable.
        OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
        // Set on each enable, but no code in this class reads it.
        showDailyrewardPopup = true;
        //Check if the CanvasCamera is Null then find the camera and assign it to reference
        if (CanvasCamera == null)
        {
            // Looked up by name only when no camera was assigned, so the scene object must keep
            // the name "Camera-Episode".
            GameObject _camera = GameObject.Find("Camera-Episode");
            if (_camera != null)
            {
                CanvasCamera = _camera.GetComponent<Camera>();
            }
        }

        #region BugFix
        // This function is used to optimise the code with the static instantiation we did above for the
        // Data list of the firstphase list
        if (FirstPhase.Count == 0)
        {
            // Six entries, one per level 1 to 6 (FirstPhaseTotalLevel); each value is an index
            // into the symbol sprite lists. The list is filled only once because of the Count
            // check, so repeated enables do not grow it.
            FirstPhase.Add(0);
            FirstPhase.Add(1);
            FirstPhase.Add(1);
            FirstPhase.Add(0);
            FirstPhase.Add(0);
            FirstPhase.Add(1);
        }

        #endregion BugFix

        // The daily reward panel is shown only while the internet is reachable, checked again on
        // every enable.
        ManagerCageModeButton(UserProfile.instance.isInternetAvailable());
    }

    /// This raised when the orientation of the device is changed
    /// it will scroll the screen to bring the level centre to the screen
    private void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
    {
        // Delayed so the layout settles after the rotation before the scroll position is read.
        Invoke("CheckOrientation", 0.2f);
    }

    /// Check current orientation and adjust scrolling if its horizontal
    private void CheckOrientation()
    {
        // Skipped while the scroll content is tweening so the clamp does not fight the running
        // move.
        if (!isAnimationRunning())
        {
            Vector2 scrollposition = currentScrollrect.normalizedPosition;

            if (scrollposition.x < 0 || scrollposition.x > 1 || scrollposition.y != 0)
            {
                // Clamps x into 0..1 and forces y to 0, e.g. x = 1.3 becomes (1, 0).
                currentScrollrect.normalizedPosition = new Vector2(scrollposition.x > 1 ? 1 : scrollposition.x < 0 ? 0 : scrollposition.x, 0);
            }

            // Keeps the content vertically at 0, because only horizontal scrolling is used.
            CurrentScrollContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(CurrentScrollContent.GetComponent<RectTransform>().anchoredPosition.x, 0);
        }
    }

    private void SessionManager_OnSessionCountUpdate(int obj)
    {

        // DisplayTreasureBoxOnFrequency writes PlayerPrefs when it returns true, so it is called
        // first and only once per event.
        if (DisplayTreasureBoxOnFrequency())
        {
            // Reacts only while this screen is on top of the stack and input is free, so no popup
            // interrupts another screen.
            if (StackManager.Instance.PeekScreen() != null && StackManager.Instance.PeekScreen().name == transform.name && InputController.canInput)
            {
                InputController.Instance.DisableInputForDelay(0.5f);
                // Passes true while the intro PlayerPrefs key is still 0, so the first box shows
                // the text variant of the rewards popup.
                StartCoroutine("DisplayTreasureBox", PlayerPrefs.GetInt("introOverForEpisode", 0) == 0 ? true : false);
            }
        }
    }
    private void DailyBonusAvailable(int obj)
    {
        // PeekScreen is not null-checked here, unlike the session handler, so the stack must hold
        // a screen when the bonus event fires.
        if (UserProfile.instance.isInternetAvailable() && StackManager.Instance.PeekScreen().name == transform.name && InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            callDailyrewardspopup();
        }
    }
    void OnDisable()
    {
        // Reset so the next enable treats its StateManager run as coming from OnEnable.
        calledFromEnable = true;
        IntroAnimationRunning = false;

        if (_container_episodeContent != null)
        {
            _container_episodeContent.gameObject.SetActive(false);
        }

        // MovingObject_Episode is used without a null check, so it must be assigned in the scene.
        MovingObject_Episode.gameObject.SetActive(false);
        DayManager_DailyBonus.DailyBonusAvailble -= DailyBonusAvailable;
        SessionManager.OnSessionCountUpdate -= SessionManager_OnSessionCountUpdate;

        OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;


    }

    IEnumerator StarAnimationForIntroScreen()
    {
        // FillData is a plain int method; it runs in full before the yield, and the returned 0
        // only makes the coroutine wait one frame.
        yield return FillData();

        if (!EpisodeData._unlockEpisode)
        {
            yield return StartCoroutine("LevelUnlockAnimation");
            // The boost screen is opened directly here; StateManager sends the same case through
            // OnCallBoostEnable, which may show other popups first.
            if (EpisodeData._callBoostScreen)
            {
                transform.GetComponent<EpisodeScreen>().OpenBoostScreen(UserProfile.CurrentLevel);
            }
            else
            {
                OtherPopupCode();
            }

            Resetdata();
        }
        else
        {
            InputController.Instance.EnableInput();
        }
        GetComponent<FacebookEpisodeFriendsData>().ShowFriendsData();
    }
    IEnumerator IntroAnim()
    {
        // Uses the static instance, not this, so the tweens restarted are those under the first
        // registered manager.
        DOTweenAnimation[] animations = instance.GetComponentsInChildren<DOTweenAnimation>();

        foreach (DOTweenAnimation anims in animations)
        {
            anims.DORestartById("EPI-0");
        }
        yield return new WaitForSeconds(1f);
        StartCoroutine("StateManager");
    }

    public void RemoveRightPanel()
    {
        if (transform.Find("right-side-panel-main"))
        {
            transform.Find("right-side-panel-main").GetComponent<RightSide_Panel>().SyncCompleted();
        }
    }

    /// <summary>
    /// Main refresh sequence. Order matters: level data must load before hard levels and the
    /// episode prefab are set up, and the prefab references must exist before FillData looks up
    /// level containers.
    /// </summary>
    IEnumerator StateManager()
    {
        EpisodeScreen.instance.EnableButtons();

        TreasureBoxButton.gameObject.SetActive(false);

        MoveFrameToPosition = false;

        InputController.Instance.DisableInput();

        // The current level marker is moved back under this screen before the episode container
        // can be destroyed or swapped, so it is not destroyed with it.
        p_currentLevel.transform.SetParent(transform);

        p_currentLevel.gameObject.SetActive(false);

        if (!IntroAnimationRunning)
        {
            // The loading screen is shown only when no intro animation is running; the second
            // argument is true only on runs after the first since enable.
            GameUIController.Instance.ShowLoadingScreen(2f, !calledFromEnable);
        }
        else
        {
            if (_movingObject != null)
                _movingObject.gameObject.SetActive(false);
        }

        // From here on, StateManager runs started by other methods count as not coming from
        // OnEnable.
        calledFromEnable = false;

        // Memory is released before the next episode prefab is loaded.
        UserProfile.instance.ReleaseAllMemeory();


        yield return StartCoroutine("LoadEpisodeDataIfNull");

        GetComponent<SetHardLevelData>().GetEpisodeDetails();
        yield return StartCoroutine("SetEpisodeEnvironment", EpisodeData._currentEpisodeNumber);

        yield return FillData();

        if (!EpisodeData._unlockEpisode)
        {
            // When the treasure animation flag is set, the box intro runs instead of the level
            // unlock; AfterTreasureBoxAnimationComplete later runs the unlock and the popups.
            if (!EpisodeData._ShowTreasureAnim)
            {
                yield return StartCoroutine("LevelUnlockAnimation");
                if (EpisodeData._callBoostScreen)
                {
                    OnCallBoostEnable();
                }
                else
                {
                    OtherPopupCode();
                }
                // Resetdata runs only on this path. The intro box path reaches it through
                // AfterTreasureBoxAnimationComplete.
                Resetdata();
            }
            else
            {
                // Started without waiting, so the friends data below appears while the box intro
                // plays.
                StartCoroutine("DisplayTreasureBoxForIntro");
            }
        }
        else
        {
            // When an episode unlock is still pending, no popups are chosen; input is simply given
            // back.
            InputController.Instance.EnableInput();
        }
        GetComponent<FacebookEpisodeFriendsData>().ShowFriendsData();
    }

    private void OnCallBoostEnable()
    {
        // Popup priority after a boost-eligible unlock: daily reward intro first, then the
        // treasure box, then cage mode with no lives, then the cage mode intro level; the boost
        // screen only comes when none of these apply.
        if (UserProfile.instance.isInternetAvailable() && PlayerPrefs.GetInt("Introover_Dailyreward", 0) == 0 && UserProfile.LastUnlokedLevel == DayManager_DailyBonus.Instance.dailyrewardIntroLevel && UserProfile.instance.GetPlayingDay() == 1)
        {
            DayManager_DailyBonus.Instance.ShowDailyrewardforFirstTime();
            // Delayed 1s so the first-time daily reward setup shows before the popup.
            Invoke("callDailyrewardspopup", 1f);
        }
        else if (DisplayTreasureBoxOnFrequency())
        {
            StartCoroutine("DisplayTreasureBox", PlayerPrefs.GetInt("introOverForEpisode", 0) == 0 ? true : false);
        }
        else if (UserProfile.instance.isInternetAvailable() && LifeController.Instance.livesCount == 0 && PlayerPrefs.GetInt("cageModeHelpOver", 0) == 0 && PlayerPrefs.GetInt("cagemode_played", 0) == 0)
        {
            DailyRewardManager.Instance.ShowCageModeForFirstTime(true);
            Invoke("callCageModepopup", 1f);
        }
        else if (UserProfile.LastUnlokedLevel == DailyRewardManager.Instance.CageModeIntroDay && PlayerPrefs.GetInt("cagemode_played", 0) == 0 && PlayerPrefs.GetInt("Introover_CageMode", 0) == 0)
        {
            DailyRewardManager.Instance.ShowCageModeForFirstTime(false);
            // The hand hint path must exist under this screen's right side panel.
            transform.Find("Right-Side-Panel/DailyReward/Hand").gameObject.SetActive(true);
            InputController.Instance.DisableInputForDelay(0.5f);
        }
        else
        {
            transform.GetComponent<EpisodeScreen>().OpenBoostScreen(UserProfile.CurrentLevel);
        }
    }

    private IEnumerator AfterTreasureBoxAnimationComplete()
    {
        yield return new WaitForSeconds(1);

        int LevelNumber = 0;

        if (instance.EpisodeData._currentEpisodeNumber == 1)
        {
            // Episode 1 levels are numbered from 1, so the global level number is already the
            // level's index in the container.
            LevelNumber = UserProfile.LastUnlokedLevel;
        }
        else
        {
            // Subtracts the previous episode's last level number, e.g. last unlocked 47 with
            // previous episode ending at 40 gives Level-7. There is no null check, so the previous
            // episode's details must exist.
            LevelNumber = UserProfile.LastUnlokedLevel - UserProfile.instance.AllEpisodeLastLevelDetails.Find((Details) => Details._episodeNumber == instance.EpisodeData._currentEpisodeNumber - 1)._lastLevelNumber;
        }

        BringThisLevelToCenter(instance._container_episodeLevel.Find("Level-" + LevelNumber), true);

        // Waits for the 1.5s centring tween to end before the unlock animation starts.
        yield return new WaitForSeconds(3);
        yield return StartCoroutine("LevelUnlockAnimation");
        // Cleared before the popups so CallTreasureChangeAnimation is no longer blocked by it.
        EpisodeData._ShowTreasureAnim = false;
        if (EpisodeData._callBoostScreen)
        {
            OnCallBoostEnable();
        }
        else
        {
            OtherPopupCode();
        }
        Resetdata();
    }

    public void CallBringthisLevelToCenter()
    {
        EpisodeData._ShowTreasureAnim = false;
        EpisodeLevels Details = UserProfile.instance.AllEpisodeLastLevelDetails.Find((o) => o._episodeNumber == EpisodeData._currentEpisodeNumber);
        int LevelNumber = 0;
        if (Details != null)
        {
            // First level of the episode is last level minus total levels, e.g. episode ending at
            // 80 with 40 levels starts after 40, so unlocked level 47 gives Level-7. Zero or less
            // means the unlocked level is before this episode, and nothing is centred.
            LevelNumber = UserProfile.LastUnlokedLevel - (Details._lastLevelNumber - Details._totalLevelsInEpisode);
            if (LevelNumber > 0)
            {
                InputController.Instance.DisableInputForDelay(3f);

                BringThisLevelToCenter(_container_episodeLevel.Find("Level-" + LevelNumber));
            }
        }
    }

    private bool isAnimationRunning()
    {
        // Only tweens on the ScrollRect transform are checked, not those on its content, which
        // MoveEpisodeContainer moves.
        return DOTween.IsTweening(currentScrollrect.transform);
    }


    /// This co-routine is used to display the Treasure Box for the intro
    /// Generally done with the first Treasure Box drop at the first Episode
    /// Where it has its own unique frequency to display the Treasure Box
    public IEnumerator DisplayTreasureBoxForIntro()
    {

        // Scrolling stays locked until the popup is spawned at the end, so the user cannot drag
        // the map mid-animation.
        LockScrolling();

        if (isAnimationRunning())
        {
            yield return new WaitWhile(() => isAnimationRunning());
        }
        Vector3 pos = CurrentScrollContent.position;
        // Moving content by minus the box's world x brings the box to world x 0, the centre of the
        // screen.
        pos.x = CurrentScrollContent.position.x - _container_episodeLevel.Find("TreasureBox").transform.position.x;
        CurrentScrollContent.DOMove(pos, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
        {

            // Resets content y to 0 after the move, since DOMove also wrote the y value.
            currentScrollrect.content.anchoredPosition = new Vector2(currentScrollrect.content.anchoredPosition.x, 0);
        });
        // Hidden during the scroll so it can reappear with the generate animation.
        _container_episodeLevel.Find("TreasureBox").gameObject.SetActive(false);

        yield return new WaitForSeconds(1.5f);

        var TreasureBox = _container_episodeLevel.Find("TreasureBox");
        TreasureBox.gameObject.SetActive(true);
        EpisodeData._ShowTreasureAnim = true;
        TreasureBox.GetComponent<EpisodeTreasureDetails>().Gold_TimerBadge.gameObject.SetActive(false);
        TreasureBox.Find("Gold").gameObject.SetActive(true);
        TreasureBox.Find("Gold/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");

        // The intro always shows the gold box; silver and wood are hidden.
        TreasureBox.Find("Silver").gameObject.SetActive(false);
        TreasureBox.Find("Wood").gameObject.SetActive(false);
        TreasureBox.Find("Gold/Treasure_Box").GetComponent<treasureBoxAnim>().Invoke("PlayIntroSound", 1f);
        // Stores the episode number, so the intro PlayerPrefs key becomes non-zero and the intro
        // checks stop returning true.
        PlayerPrefs.SetInt("introOverForEpisode", EpisodeData._currentEpisodeNumber);
        yield return new WaitForSeconds(2f);
        InputController.Instance.DisableInputForDelay(1f);
        TreasureBox.GetComponent<EpisodeTreasureDetails>().DisplayTreasureBox(true);

        StackManager.Instance.SpawnUIScreen("EpisodeUnlockRewards_text", false, true);
        UnlockScrolling();
    }

    /// This co-routine will get called when we have unlocked the current episode and we have scrolled down to the final level
    public IEnumerator DisplayTreasureBox(bool DoCallTextPopup = false)
    {
        LockScrolling();
        if (isAnimationRunning())
        {
            yield return new WaitWhile(() => isAnimationRunning());
        }
        // Waits 3s after centring to cover the 1.5s move plus the 0.2s OnScrollComplete delay.
        BringThisLevelToCenter(_container_episodeLevel.Find("TreasureBox"), true);
        _container_episodeLevel.Find("TreasureBox").gameObject.SetActive(false);

        yield return new WaitForSeconds(3f);

        var TreasureBox = _container_episodeLevel.Find("TreasureBox");
        TreasureBox.gameObject.SetActive(true);
        EpisodeData._ShowTreasureAnim = true;
        TreasureBox.GetComponent<EpisodeTreasureDetails>().Gold_TimerBadge.gameObject.SetActive(false);

        bool AnimDone = false;
        // Plays the generate animation on every active tier object. If none is active it falls
        // back to gold, so one box is always shown.
        if (TreasureBox.Find("Gold").gameObject.activeSelf)
        {
            AnimDone = true;
            TreasureBox.Find("Gold/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");
        }
        if (TreasureBox.Find("Silver").gameObject.activeSelf)
        {
            AnimDone = true;
            TreasureBox.Find("Silver/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");
        }
        if (TreasureBox.Find("Wood").gameObject.activeSelf)
        {
            AnimDone = true;
            TreasureBox.Find("Wood/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");
        }
        if (!AnimDone)
        {
            TreasureBox.Find("Gold").gameObject.SetActive(true);
            TreasureBox.Find("Gold/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");
        }
        PlayerPrefs.SetInt("introOverForEpisode", EpisodeData._currentEpisodeNumber);
        yield return new WaitForSeconds(2f);
        InputController.Instance.DisableInputForDelay(1f);
        TreasureBox.GetComponent<EpisodeTreasureDetails>().DisplayTreasureBox(true);
        GameObject EpisodeUnlockRewards;
        if (DoCallTextPopup)
        {
            EpisodeUnlockRewards = StackManager.Instance.SpawnUIScreen("EpisodeUnlockRewards_text", false, true);
        }
        else
        {
            EpisodeUnlockRewards = StackManager.Instance.SpawnUIScreen("EpisodeUnlockRewards", false, true);
        }
        UnlockScrolling();

        // SpawnUIScreen's result is used without a null check, so both popup prefab names must
        // exist.
        EpisodeUnlockRewards.GetComponent<EpisodeRewardManager>().DoCallLevelTransition = true;
    }

    public void DisplayTreasureBoxForReward()
    {
        if (UserProfile.instance.isInternetAvailable())
        {
            var TreasureBox = _container_episodeLevel.Find("TreasureBox");
            TreasureBox.gameObject.SetActive(true);
            // The first active child other than PopupContainer is taken as the tier being shown;
            // only that tier gets the reward trigger.
            foreach (Transform TreaureBox in TreasureBox)
            {
                if (TreaureBox.name != "PopupContainer" && TreaureBox.gameObject.activeSelf)
                {
                    TreaureBox.transform.Find("Treasure_Box").GetComponent<Animator>().SetTrigger("CallReward");
                    break;
                }
            }
        }
        else
        {
            GameObject popup = StackManager.Instance.SpawnUIScreen("CommonPopup_episodeclaim", false, true);
        }
    }

    public void SpawnRewardsPopup(RewardTimerDetails rewardDataToDisplay, bool UnlockEpisode = true)
    {
        GameObject gameobject = StackManager.Instance.UIScreensContainer.SpawnPrefab("EpisodeUnlockReward_Final", false);
        StackManager.Instance.PushScreen(gameobject);
        gameobject.GetComponent<EpisodeRewardsCollect>().RewardDataToDisplay = rewardDataToDisplay;
        gameobject.GetComponent<EpisodeRewardsCollect>().CallUnlockEpisode = UnlockEpisode;
        // The popup is parented under the box so it moves with the scroll content;
        // OpenRewardsPopup later moves it to the screen root.
        gameobject.transform.SetParent(_container_episodeLevel.Find("TreasureBox/PopupContainer"));
        gameobject.transform.localScale = Vector3.one;
        gameobject.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(110, 370, 0);
        // Created inactive; OpenRewardsPopup turns it on.
        gameobject.SetActive(false);

        // gameObject here is this screen, not the spawned popup, so the EPI-0 tweens are restarted
        // across the whole screen.
        DOTweenAnimation[] animations = gameObject.GetComponentsInChildren<DOTweenAnimation>();

        foreach (DOTweenAnimation anims in animations)
        {
            if (anims.id.Equals("EPI-0"))
            {
                anims.DORestartById("EPI-0");
            }
        }
    }

    public void EnableShipAnimation()
    {
        // Input stays disabled for 8s, which must cover the ship animation.
        InputController.Instance.DisableInputForDelay(8f);
        // The gate is looked up by name each time and overwrites the Inspector reference.
        EntryGate = GameObject.Find("StartGate").transform;
        EntryGate.GetComponent<gate_Animations>().EnableShipAnimation();
        PlayGateSounds(shipAppear);
    }

    public IEnumerator AfterUnlockRewardsCollected()
    {
        DOTweenAnimation[] animations = gameObject.GetComponentsInChildren<DOTweenAnimation>();

        foreach (DOTweenAnimation anims in animations)
        {
            if (anims.id.Equals("EPI-1"))
            {
                anims.DORestartById("EPI-1");
            }
        }

        var TreasureBox = _container_episodeLevel.Find("TreasureBox/PopupContainer");

        // Waits only on the ScrollRect tweens; the EPI-1 tweens restarted above can still be
        // running.
        yield return new WaitWhile(() => isAnimationRunning());
        foreach (Transform BG in TreasureBox.parent)
        {
            if (BG.name != "PopupContainer" && BG.gameObject.activeSelf)
            {
                BG.Find("black_bg").GetComponent<DOTweenAnimation>().DORestartById("1");
                break;
            }
        }
        EndGate = GameObject.Find("EndGate").transform;
        Transform EndGate_lock = EndGate.Find("gate_lock");
        EpisodeFrameCurve Curvedpath = _movingObject.transform.GetComponent<EpisodeFrameCurve>();

        // Three steps follow on fixed delays: centre the lock and send the frame to it, blast it,
        // open the gate, then move the frame through the gate. The waits must stay at least as
        // long as each animation.
        BringThisLevelToCenter(EndGate_lock, true);


        Curvedpath.CalculatePathPoints_worldpos(EndGate_lock);
        Curvedpath.TransitObject_worldpos(EndGate_lock.gameObject);


        yield return new WaitForSeconds(2.5f);
        // Disabling the ScrollRect stops drags during the gate sequence; FillData enables it again
        // on the next refresh.
        currentScrollrect.enabled = false;
        instance.PlayGateSounds(instance.gateBlast);

        yield return new WaitForSeconds(0.5f);
        EndGate.Find("lock_blast").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        EndGate.GetComponent<gate_Animations>().StartCoroutine("OpenGate");

        yield return new WaitForSeconds(1.5f);
        Curvedpath.CalculatePathPoints_worldpos(EndGate.Find("TransitionPosition"));
        Curvedpath.TransitObject_worldpos(EndGate.Find("TransitionPosition").gameObject);

        yield return new WaitForSeconds(1);

        StackManager.Instance.SpawnUIScreen("EpisodeUnlockPopup", false, true);
        // Cleared only after the unlock popup is spawned, so checks made during the sequence still
        // see an unlock in progress.
        EpisodeData._unlockEpisode = false;
    }
    public IEnumerator OpenRewardsPopup()
    {
        Transform popup = _container_episodeLevel.Find("TreasureBox/PopupContainer").Find("EpisodeUnlockReward_Final");

        popup.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.7f);

        // Reparented to the screen after 0.7s, taking it out of the scrolling content while it is
        // shown.
        popup.SetParent(transform.parent);
        RectTransform popuprect = popup.GetComponent<RectTransform>();

        yield return new WaitForSeconds(1f);
        var TreasureBox = _container_episodeLevel.Find("TreasureBox/PopupContainer");

        foreach (Transform BG in TreasureBox.parent)
        {
            if (BG.name != "PopupContainer" && BG.gameObject.activeSelf)
            {
                BG.Find("black_bg").GetComponent<DOTweenAnimation>().DORestartById("1");

                popup.Find("BlackBG").GetComponent<Image>().DOFade(0.7f, 0.1f).SetEase(Ease.Linear);
                break;
            }
        }
    }

    public void AfterUnlockAnimation()
    {
        EpisodeData._unlockLevel = true;
        EpisodeData._unlockEpisode = false;
        EpisodeData._ShowTreasureAnim = true;
        // The boost screen is wanted only when the player is on the newest unlocked level.
        if (UserProfile.CurrentLevel == UserProfile.LastUnlokedLevel)
        {
            EpisodeData._callBoostScreen = true;
        }
        else
        {
            EpisodeData._callBoostScreen = false;
        }
        // Sets up an unlock run: the level is animated as newly unlocked and the episode unlock is
        // treated as done.
        StartCoroutine("StateManager");
    }

    private void Resetdata()
    {
        EpisodeData._callBoostScreen = false;
        EpisodeData._swapEpisode = false;
        EpisodeData._unlockEpisode = false;
        EpisodeData._unlockLevel = false;
        MoveFrameToPosition = true;
        // Current episode: the box button shows the live reward tier. Earlier episode whose
        // completion reward key is still below 1: it shows the claim button.
        if (instance.EpisodeData._currentEpisodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
        {
            var TreasureBox = _container_episodeLevel.Find("TreasureBox");
            DisplayTreasureBoxButton(TreasureBox.GetComponent<EpisodeTreasureDetails>().CurrentRewardType);
        }
        else if (instance.EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel)
            && PlayerPrefs.GetInt("EpisdoeCompleteReward_" + instance.EpisodeData._currentEpisodeNumber + "", -1) < 1)
        {
            var TreasureBox = _container_episodeLevel.Find("TreasureBox");
            DisplayTreasureBoxButton(TreasureBox.GetComponent<EpisodeTreasureDetails>().CurrentRewardType, true);
        }
    }

    private void SetReferencesForEpisodeOnFirstLaunch()
    {
        EpisodeData._currentEpisodeNumber = 1;
        // Boost is shown after level 2 is reached, or when level 1 was retried and a level 1
        // failure asked for it.
        if (UserProfile.CurrentLevel == 2 || (UserProfile.CurrentLevel == 1 && UserProfile.instance.GetLevelData(1).TotalLevelRetry > 0 && CallBoostOnLevelFailed))
        {
            EpisodeData._callBoostScreen = true;
        }
        if (UserProfile.LastUnlokedLevel == 2)
        {
            EpisodeData._unlockLevel = true;
            // Moves the current level to 2 when level 2 has just been unlocked, so the first
            // unlock animation targets it.
            UserProfile.SetCurrentLevel(2);
        }
        EpisodeData._swapEpisode = false;
        EpisodeData._unlockEpisode = false;
    }

    private IEnumerator LoadEpisodeDataIfNull()
    {
        if (UserProfile.LevelDetails == null || UserProfile.LevelDetails.Count == 0)
        {
            // Waits for the level data to load, then rebuilds EpisodeData. Flags set before this
            // point are lost.
            yield return UserProfile.instance.LoadLevelData();
            instance.EpisodeData = new EpisodeLevelData();
            instance.EpisodeData._currentEpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);
        }

        // Runs once: the key is set to 2 first, so later launches skip the first-launch setup.
        if (PlayerPrefs.GetInt("FirstLevelOnLaunch", 0) <= 1)
        {
            PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
            SetReferencesForEpisodeOnFirstLaunch();
        }

        // Covers a missing object or an unset episode number 0 left by paths that skipped the
        // reload above.
        if (EpisodeData == null || EpisodeData._currentEpisodeNumber == 0)
        {
            EpisodeData = new EpisodeLevelData();
            EpisodeData._currentEpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);
        }

    }
    private void callDailyrewardspopup()
    {
        InputController.Instance.DisableInputForDelay(1f);
        // Checked again after the Invoke delay, because another screen may have opened in the
        // meantime.
        if (DayManager_DailyBonus.Instance.isRewardAvailableForDay() && StackManager.Instance.PeekScreen().name == transform.name)
            StackManager.Instance.SpawnUIScreen("DailyRewards_New", false, true);
    }

    private void callCageModepopup()
    {
        InputController.Instance.DisableInputForDelay(1f);
        // Parented to the main UI canvas, not the episode container, so it stays on screen when
        // episodes swap.
        GameObject CageModeHelp = StackManager.Instance.UIScreensContainer.SpawnPrefab("CageModeHelp");
        CageModeHelp.transform.SetParent(GameUIController.Instance.UICanvas.transform);
        CageModeHelp.transform.localScale = Vector3.one;
        CageModeHelp.SetActive(true);
        StackManager.Instance.PushScreen(CageModeHelp);
    }

    /// This bool value defines if we need to display the treasure box and the code will check
    /// if it is the Episode 1 then the Episode will alter here
    /// For Other Episodes the treasure box will display on 15 level interval
    /// that is on 15-30-45 etc
    private bool DisplayTreasureBoxOnFrequency()
    {
        // Episode 1 rule: while the intro is not done, level 9 or a third session at level 5 or
        // above shows the box. After that it appears at levels 16, 31, 46..., i.e. (level - 1) %
        // 15 == 0.
        if (EpisodeData._currentEpisodeNumber == 1 &&
                EpisodeData._currentEpisodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
        {
            if (PlayerPrefs.GetInt("introOverForEpisode", 0) == 0)
            {
                if (UserProfile.LastUnlokedLevel == Episode1TreasreIntroLevel ||
                        (SessionManager.Instance.SessionCount > 2 && UserProfile.LastUnlokedLevel >= 5))
                {
                    return true;
                }
            }
            if (UserProfile.LastUnlokedLevel != 1 && ((UserProfile.LastUnlokedLevel - 1) % 15) == 0)
            {
                // TreasureDisplayFrequency holds the last level at which a box was shown, so one
                // level triggers it only once; a higher trigger level replaces it.
                int frequency = PlayerPrefs.GetInt("TreasureDisplayFrequency", 0);
                if (frequency == 0)
                {
                    PlayerPrefs.SetInt("TreasureDisplayFrequency", UserProfile.LastUnlokedLevel);
                    return true;
                }
                else if (frequency < UserProfile.LastUnlokedLevel)
                {
                    PlayerPrefs.SetInt("TreasureDisplayFrequency", UserProfile.LastUnlokedLevel);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Below level 15 the stored level resets to 0, so progress that went back (e.g. reset
            // data) can trigger again.
            if (UserProfile.LastUnlokedLevel < 15)
            {
                PlayerPrefs.SetInt("TreasureDisplayFrequency", 0);
                return false;
            }
        }
        else if (EpisodeData._currentEpisodeNumber != 1 && UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel) == EpisodeData._currentEpisodeNumber)
        {
            EpisodeLevels Details = UserProfile.instance.AllEpisodeLastLevelDetails.Find((o) => o._episodeNumber == EpisodeData._currentEpisodeNumber);
            if (Details != null)
            {
                int _lastLevelNumber = Details._lastLevelNumber;
                // Number of levels before this episode, so Level_ForCurrentEpisode is the 1-based
                // index, e.g. 40 before it and unlocked 56 gives 16, which triggers because (16 -
                // 1) % 15 == 0.
                int _FirstLevelNumberInCurrentEpisode = Details._lastLevelNumber - Details._totalLevelsInEpisode;

                int Level_ForCurrentEpisode = UserProfile.LastUnlokedLevel - _FirstLevelNumberInCurrentEpisode;
                if (Level_ForCurrentEpisode > 1)
                {
                    // Uses the same TreasureDisplayFrequency key as episode 1, compared against
                    // global level numbers.
                    if ((Level_ForCurrentEpisode - 1) % 15 == 0)
                    {
                        int frequency = PlayerPrefs.GetInt("TreasureDisplayFrequency", 0);
                        if (frequency == 0)
                        {
                            PlayerPrefs.SetInt("TreasureDisplayFrequency", UserProfile.LastUnlokedLevel);
                            return true;
                        }
                        else if (frequency < UserProfile.LastUnlokedLevel)
                        {
                            PlayerPrefs.SetInt("TreasureDisplayFrequency", UserProfile.LastUnlokedLevel);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if ((Level_ForCurrentEpisode - 1) < 15)
                    {
                        PlayerPrefs.SetInt("TreasureDisplayFrequency", 0);
                        return false;
                    }
                }
            }
        }
        return false;
    }
    /// This callback is after the unlock of the level if we have to display something like offer screen or theme sale or anything
    /// then we will call it from here.
    /// We also have a check for the daily reward as well onlfy when the internet is available
    /// If we have internet then we display the popup else we wont
    /// If all the popup have been called then we move to the release control
    private void OtherPopupCode()
    {
        // Popups are chosen only while this screen is on top; otherwise input is just paused 1s.
        // The chain shows at most one popup per call, in the order written.
        if (StackManager.Instance.PeekScreen() != null && StackManager.Instance.PeekScreen().name == this.name)
        {
            MoveFrameToPosition = true;
            if (UserProfile.instance.isInternetAvailable() && PlayerPrefs.GetInt("Introover_Dailyreward", 0) == 0 && UserProfile.LastUnlokedLevel == DayManager_DailyBonus.Instance.dailyrewardIntroLevel && UserProfile.instance.GetPlayingDay() == 1)
            {
                DayManager_DailyBonus.Instance.ShowDailyrewardforFirstTime();
                Invoke("callDailyrewardspopup", 1f);
            }
            else if (DisplayTreasureBoxOnFrequency())
            {
                StartCoroutine("DisplayTreasureBox", PlayerPrefs.GetInt("introOverForEpisode", 0) == 0 ? true : false);
            }
            else if (UserProfile.instance.doShowUpdateScreen)
            {
                if (StackManager.Instance.PeekScreen().name == this.name)
                {
                    UserProfile.instance.ShowGameUpdateScreen();
                }
            }
            else if (StartupOfferController.Instance.isStartupOfferAvailable && StartupOfferController.Instance.doShowPopup && StartupOfferController.Instance.doShowOnEpisodeScreen)
            {
                if (StackManager.Instance.PeekScreen().name == this.name)
                {
                    StartupOfferController.Instance.ShowStartupOffer(true);
                }
            }
            else if (UserProfile.instance.isInternetAvailable() && LifeController.Instance.livesCount <= 0 && PlayerPrefs.GetInt("cageModeHelpOver", 0) == 0 && PlayerPrefs.GetInt("cagemode_played", 0) == 0)
            {
                DailyRewardManager.Instance.ShowCageModeForFirstTime(true);
                Invoke("callCageModepopup", 1f);
            }
            else if (UserProfile.instance.isInternetAvailable() && DayManager_DailyBonus.Instance.isRewardAvailableForDay())
            {
                Invoke("callDailyrewardspopup", 1f);
            }
            else if (EpisodeData._currentEpisodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
            {
                // -1 means no tier stored yet. The change animation runs only when both the stored
                // and the current tier are at least 1 and differ; otherwise the current tier is
                // saved without animation.
                int LastTreasureType = PlayerPrefs.GetInt("Episode_" + EpisodeData._currentEpisodeNumber + "_lastRewardType", -1);
                treasureType currentTreasureType = _container_episodeLevel.Find("TreasureBox").GetComponent<EpisodeTreasureDetails>().CurrentRewardType;
                if (LastTreasureType >= 1 && (int)currentTreasureType >= 1 && LastTreasureType != (int)currentTreasureType)
                {
                    PlayerPrefs.SetInt("Episode_" + EpisodeData._currentEpisodeNumber + "_lastRewardType", (int)currentTreasureType);

                    // The stored value is updated before the animation starts, so a repeated call
                    // does not replay it.
                    StartCoroutine(DisplayTreasureChangeAnimation((treasureType)LastTreasureType, currentTreasureType));
                }
                else
                {
                    PlayerPrefs.SetInt("Episode_" + EpisodeData._currentEpisodeNumber + "_lastRewardType", (int)currentTreasureType);

                    InputController.Instance.DisableInputForDelay(1f);
                }
            }
            else
            {
                // moving cage mode after first level becomes priority
                if (UserProfile.instance.isInternetAvailable() && UserProfile.LastUnlokedLevel == DailyRewardManager.Instance.CageModeIntroDay && PlayerPrefs.GetInt("cagemode_played", 0) == 0 && PlayerPrefs.GetInt("Introover_CageMode", 0) == 0)
                {
                    DailyRewardManager.Instance.ShowCageModeForFirstTime(false);
                    transform.Find("Right-Side-Panel/DailyReward/Hand").gameObject.SetActive(true);
                    InputController.Instance.DisableInputForDelay(0.5f);
                }
                InputController.Instance.DisableInputForDelay(1f);
            }
        }
        else
        {
            InputController.Instance.DisableInputForDelay(1f);
        }
    }


    public void CallTreasureChangeAnimation(treasureType currenttreasureType, int LastRewardType)
    {
        // Blocked during any unlock or treasure animation, so only one box sequence runs at a
        // time.
        if (InputController.canInput && StackManager.Instance.PeekScreen() != null && StackManager.Instance.PeekScreen().name == transform.name && !EpisodeData._unlockLevel && !EpisodeData._unlockEpisode && !EpisodeData._ShowTreasureAnim)
        {
            PlayerPrefs.SetInt("Episode_" + EpisodeData._currentEpisodeNumber + "_lastRewardType", (int)currenttreasureType);
            StartCoroutine(DisplayTreasureChangeAnimation((treasureType)LastRewardType, currenttreasureType));
        }
    }

    //Called when there is a change in the treasure box type
    IEnumerator DisplayTreasureChangeAnimation(treasureType currentType, treasureType changedType)
    {
        InputController.Instance.DisableInputForDelay(2.5f);
        if (isAnimationRunning())
        {
            yield return new WaitWhile(() => isAnimationRunning());
        }
        Vector3 pos = CurrentScrollContent.position;
        pos.x = CurrentScrollContent.position.x - _container_episodeLevel.Find("TreasureBox").transform.position.x;
        CurrentScrollContent.DOMove(pos, 1.5f).OnComplete(() =>
        {
            currentScrollrect.content.anchoredPosition = new Vector2(currentScrollrect.content.anchoredPosition.x, 0);
        });

        var TreasureBox = _container_episodeLevel.Find("TreasureBox");
        TreasureBox.gameObject.SetActive(true);
        // Only the gold and silver starting tiers are set up; any other starting tier shows
        // nothing before the swap.
        switch (currentType)
        {

            case treasureType.gold:
                TreasureBox.Find("Gold").gameObject.SetActive(true);
                TreasureBox.Find("Silver").gameObject.SetActive(false);
                TreasureBox.Find("Gold/Treasure_Box").GetComponent<Animator>().Play("treasure_box_idle");
                break;
            case treasureType.silver:
                TreasureBox.Find("Gold").gameObject.SetActive(false);
                TreasureBox.Find("Silver").gameObject.SetActive(true);
                TreasureBox.Find("Wood").gameObject.SetActive(false);
                TreasureBox.Find("Silver/Treasure_Box").GetComponent<Animator>().Play("treasure_box_idle");
                break;
        }

        TreasureBox.GetComponent<EpisodeTreasureDetails>().Gold_TimerBadge.gameObject.SetActive(false);
        TreasureBox.GetComponent<EpisodeTreasureDetails>().Silver_TimerBadge.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f + 1);
        // Only changes to silver or wood are animated, each 1.5s step after the previous. A change
        // to gold does nothing beyond the scroll.
        switch (changedType)
        {
            case treasureType.silver:
                TreasureBox.Find("Gold/Treasure_Box").GetComponent<Animator>().SetTrigger("DeSpawn");
                TreasureBox.Find("Gold/Treasure_Box").GetComponent<treasureBoxAnim>().DeActivateSigil();
                yield return new WaitForSeconds(0.5f + 1);
                TreasureBox.Find("Silver").gameObject.SetActive(true);
                TreasureBox.Find("Gold").gameObject.SetActive(false);
                TreasureBox.Find("Silver/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");
                TreasureBox.Find("Silver/Treasure_Box").GetComponent<treasureBoxAnim>().Invoke("PlayIntroSound", 1f);
                yield return new WaitForSeconds(0.5f + 1);
                StackManager.Instance.SpawnUIScreen("EpisodeUnlockRewards", false, true);
                InputController.Instance.DisableInputForDelay(1f);
                break;
            case treasureType.wood:
                TreasureBox.Find("Gold").gameObject.SetActive(false);
                TreasureBox.Find("Silver/Treasure_Box").GetComponent<Animator>().SetTrigger("DeSpawn");
                TreasureBox.Find("Silver/Treasure_Box").GetComponent<treasureBoxAnim>().DeActivateSigil();
                yield return new WaitForSeconds(0.5f + 1);
                TreasureBox.Find("Silver").gameObject.SetActive(false);
                TreasureBox.Find("Wood").gameObject.SetActive(true);
                TreasureBox.Find("Wood/Treasure_Box").GetComponent<Animator>().Play("treasure_box_generate");
                TreasureBox.Find("Wood/Treasure_Box").GetComponent<treasureBoxAnim>().Invoke("PlayIntroSound", 1f);
                yield return new WaitForSeconds(0.5f + 1);
                StackManager.Instance.SpawnUIScreen("EpisodeUnlockRewards", false, true);
                InputController.Instance.DisableInputForDelay(1f);
                break;
        }


    }

    /// This is ther popup which get shown on the first day of each new episode
    /// Onlt if the episode is new - Second time in the session it wont show up
    public IEnumerator DisplaySalePopup(string lastScreen)
    {
        yield return new WaitForSeconds(0);
        // Shown at most once per screen lifetime, when this display session count is above the
        // stored one and the episode is not special.
        if (UserProfile.LastUnlokedLevel > 1 && DisplayEpisodePopup && UserProfile.instance.TotalDisplaySessionCount > 1 && UserProfile.instance.TotalDisplaySessionCount > UserProfile.instance.DisplaySessioncount
            && StackManager.Instance.PeekScreen() != null && StackManager.Instance.PeekScreen().name == transform.name && !EpisodeData._isSpecialEpisode)
        {
            DisplayEpisodePopup = false;
            GameObject popup = StackManager.Instance.SpawnUIScreen("ThemeSale_nonPaying_1", false, true);
            popup.GetComponent<ThemeSale_Single>().lastScreen = lastScreen;
        }
        else
        {
            InputController.Instance.EnableInput();
        }
        // Input is enabled on both branches, even right after the popup spawns.
        InputController.Instance.EnableInput();
    }

    public void DisplayOfferPopup(string lastScreen, bool ignoreCount, bool isPopupClicked)
    {
        // && binds before ||, so ignoreCount alone shows the offer, skipping the availability,
        // count and top-screen checks.
        if (OfferController.Instance.isOfferAvailable && OfferController.Instance.CurrentOfferShowCount < OfferController.Instance.MaxOfferPopupShowCount && OfferController.Instance.CurrentPurchaseCount < OfferController.Instance.MaxOfferPurchaseCount
        && StackManager.Instance.PeekScreen() != null && StackManager.Instance.PeekScreen().name == transform.name || ignoreCount)
        {
            DisplayEpisodePopup = false;
            GameObject popup = StackManager.Instance.SpawnUIScreen("OfferScreen", false, true);
            popup.GetComponent<OfferScreen>().lastScreen = lastScreen;
            if (isPopupClicked)
            {
                popup.GetComponent<OfferScreen>().isPopupClicked = isPopupClicked;
            }
        }
    }

    private void dailyBonusActivated(bool arg1)
    {
        if (arg1 && StackManager.Instance.PeekScreen() == this.gameObject)
        {
            if (GamePlayUI.instance == null || (GamePlayUI.instance != null && !GamePlayUI.instance.isGamePlay))
            {
                InputController.Instance.DisableInputForDelay(1f);
                Invoke("CallDailyRewards", 0.4f);
            }
        }
    }
    /// <summary>
    /// Fills every level slot of the current episode: unlocked levels get stars and symbol sprites,
    /// the last unlocked level gets the current marker and is centred, and the rest show as locked.
    /// Returns 0 only so it can be yielded.
    /// </summary>
    int FillData()
    {
        currentScrollrect.enabled = true;

        List<LevelData> data = new List<LevelData>();

        if (EpisodeData._currentEpisodeNumber == 0)
        {
            EpisodeData._currentEpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);
        }

        if (UserProfile.LevelDetails != null && UserProfile.LevelDetails.Count > 0)
        {
            data = UserProfile.LevelDetails.FindAll((LevelData LevelDetails) => LevelDetails.EpisodeNumber == EpisodeData._currentEpisodeNumber);
            // Sorted by level number so data[i - 1] lines up with container Level-i.
            data = data.OrderBy(o => o.LevelNo).ToList();
        }
        // Find has no null check, so episode details must exist for the current episode.
        int totalFillableItems = UserProfile.instance.AllEpisodeLastLevelDetails.Find((Details) => Details._episodeNumber == EpisodeData._currentEpisodeNumber)._totalLevelsInEpisode;

        List<LevelSymbolsInfo> LevelSymbols = LevelSymbolGetter.instance.GetLevelSymbolsForEpisode(EpisodeData._currentEpisodeNumber);

        for (int i = 1; i <= totalFillableItems; i++)
        {
            Transform LevelContainer = _container_episodeLevel.Find("Level-" + i);
            Transform levelText = LevelContainer.Find("txt-level-" + i);
            Transform levelSymbol = LevelContainer.Find("img-levelsymbol");
            levelSymbol.gameObject.SetActive(true);

            if (i <= data.Count)
            {
                levelText.GetComponent<Text>().text = data[i - 1].LevelNo.ToString();
                LevelContainer.Find("disable").gameObject.SetActive(data[i - 1].status == 0 ? true : false);
                Transform EnabledObject = LevelContainer.Find("enable");
                EnabledObject.gameObject.SetActive(data[i - 1].status == 1 ? true : false);

                if (data[i - 1].status == 1)
                {
                    int Stars = data[i - 1].LevelStar;
                    // Levels other than the last unlocked show at least 1 star, e.g. 0 stars
                    // stored becomes 1; the last unlocked level keeps its real count.
                    Stars = data[i - 1].LevelNo != UserProfile.LastUnlokedLevel ? Stars == 0 ? 1 : Stars : Stars;

                    if (UserProfile.LastUnlokedLevel > 2)
                    {
                        PlayerPrefs.SetInt("IntroAnimation", 2);
                    }
                    // On an unlock, the previous level's stars start at scale 0, presumably for a
                    // later animation; other levels show them at full size.
                    if (EpisodeData._unlockLevel && data[i - 1].LevelNo == UserProfile.LastUnlokedLevel - 1 && PlayerPrefs.GetInt("IntroAnimation", 0) > 1)
                    {
                        EnabledObject.Find("star").localScale = Vector3.zero;
                    }
                    else
                    {
                        EnabledObject.Find("star").localScale = Vector3.one;
                    }
                    for (int k = 1; k <= 3; k++)
                    {
                        EnabledObject.Find("star/star-" + k).gameObject.SetActive((k <= Stars ? true : false));
                    }
                }

                levelText.gameObject.SetActive(true);
                levelText.position = EnabledObject.position;
                // The label is placed at the button and 35 units lower in local space.
                levelText.localPosition = new Vector3(levelText.localPosition.x, levelText.localPosition.y - 35, levelText.localPosition.z);

                if (data[i - 1].LevelNo == UserProfile.LastUnlokedLevel)
                {
                    int levelSymbolIndex = LevelSymbols.FindIndex(o => o.level == data[i - 1].LevelNo);
                    bool isHardLevel = false;

                    if (UserProfile.instance.HardLevelDataFromList.Contains(data[i - 1].LevelNo))
                    {
                        isHardLevel = true;
                    }
                    if (isHardLevel)
                    {
                        EnabledObject.GetComponent<Image>().sprite = LevelButtonSprites[1];
                        EnabledObject.GetComponent<Image>().SetNativeSize();
                        if (LevelSymbols.FindIndex(o => o.level == data[i - 1].LevelNo) != -1)
                        {
                            // With level sequence 2, levels 1 to 6 take their symbol from
                            // FirstPhase, e.g. level 2 uses index 1; later levels use levelSymbol
                            // - 1, so symbols are 1-based.
                            if (data[i - 1].LevelNo < FirstPhaseTotalLevel + 1 && UserProfile.GetLevelSequence() == 2)
                            {
                                levelSymbol.GetComponent<Image>().sprite = HardLevelSprites[FirstPhase[data[i - 1].LevelNo - 1]];
                            }
                            else
                            {
                                levelSymbol.GetComponent<Image>().sprite = HardLevelSprites[LevelSymbols.Find(o => o.level == data[i - 1].LevelNo).levelSymbol - 1];
                            }
                            levelSymbol.GetComponent<Image>().SetNativeSize();
                        }
                        levelText.GetComponent<Text>().color = LevelTextColors[1];
                    }
                    else
                    {
                        EnabledObject.GetComponent<Image>().sprite = LastUnlockedLevelButtonSprite;
                        EnabledObject.GetComponent<Image>().SetNativeSize();
                        if (LevelSymbols.FindIndex(o => o.level == data[i - 1].LevelNo) != -1)
                        {
                            if (data[i - 1].LevelNo < FirstPhaseTotalLevel + 1 && UserProfile.GetLevelSequence() == 2)
                            {
                                levelSymbol.GetComponent<Image>().sprite = LastUnlockLevelSprites[FirstPhase[data[i - 1].LevelNo - 1]];
                            }
                            else
                            {
                                levelSymbol.GetComponent<Image>().sprite = LastUnlockLevelSprites[LevelSymbols.Find(o => o.level == data[i - 1].LevelNo).levelSymbol - 1];
                            }
                            levelSymbol.GetComponent<Image>().SetNativeSize();
                        }
                        levelText.GetComponent<Text>().color = lastUnlockedLevelColor;
                    }
                    EnabledObject.GetComponent<Animator>().runtimeAnimatorController = CurrentLevel;

                    if (p_currentLevel != null)
                    {
                        p_currentLevel.SetParent(EnabledObject);
                        if (isHardLevel)
                        {
                            p_currentLevel.Find("flash_Hard").gameObject.SetActive(true);
                            p_currentLevel.Find("flash_Normal").gameObject.SetActive(false);
                        }
                        else
                        {
                            p_currentLevel.Find("flash_Normal").gameObject.SetActive(true);
                            p_currentLevel.Find("flash_Hard").gameObject.SetActive(false);
                        }
                    }
                    RectTransform rt = p_currentLevel.GetComponent<RectTransform>();
                    rt.anchoredPosition3D = new Vector3(0, 60, 0);
                    rt.localScale = Vector3.one;
                    rt.sizeDelta = Vector3.zero;

                    // Hidden during an unlock so the frame animation can show it; in that case the
                    // slot is shown as disabled until LevelUnlockAnimation enables it again.
                    p_currentLevel.gameObject.SetActive(EpisodeData._unlockLevel ? false : true);

                    if (EpisodeData._unlockLevel)
                    {
                        levelText.gameObject.SetActive(false);
                        EnabledObject.gameObject.SetActive(false);
                        LevelContainer.Find("disable").gameObject.SetActive(true);
                    }
                    // During an unlock, scrolling stays locked after centring.
                    BringThisLevelToCenter(LevelContainer, EpisodeData._unlockLevel ? false : true);
                }
                else
                {
                    int _sprite = 0;
                    if (LevelSymbols.FindIndex(o => o.level == data[i - 1].LevelNo) != -1)
                    {
                        _sprite = LevelSymbols.Find(o => o.level == data[i - 1].LevelNo).levelSymbol - 1;
                    }
                    int levelSymbolIndex = LevelSymbols.FindIndex(o => o.level == data[i - 1].LevelNo);
                    if (levelSymbolIndex != -1)
                    {
                        bool isHardLevel = false;
                        if (UserProfile.instance.HardLevelDataFromList.Contains(data[i - 1].LevelNo))
                        {
                            isHardLevel = true;
                        }
                        if (isHardLevel)
                        {
                            if (data[i - 1].LevelNo < FirstPhaseTotalLevel + 1 && UserProfile.GetLevelSequence() == 2)
                            {
                                levelSymbol.GetComponent<Image>().sprite = HardLevelSprites[FirstPhase[data[i - 1].LevelNo - 1]];
                            }
                            else
                            {
                                levelSymbol.GetComponent<Image>().sprite = HardLevelSprites[_sprite];
                            }
                            levelSymbol.GetComponent<Image>().SetNativeSize();
                            EnabledObject.GetComponent<Image>().sprite = LevelButtonSprites[1];
                            EnabledObject.GetComponent<Image>().SetNativeSize();
                            levelText.GetComponent<Text>().color = LevelTextColors[1];
                        }
                        else
                        {
                            // This assignment is overwritten by the branch below in both cases.
                            levelSymbol.GetComponent<Image>().sprite = UnlockLevelSprites[_sprite];
                            if (data[i - 1].LevelNo < FirstPhaseTotalLevel + 1 && UserProfile.GetLevelSequence() == 2)
                            {
                                Debug.Log(FirstPhase.Count + " :: " + data[i - 1].LevelNo);
                                levelSymbol.GetComponent<Image>().sprite = UnlockLevelSprites[FirstPhase[data[i - 1].LevelNo - 1]];
                            }
                            else
                            {
                                levelSymbol.GetComponent<Image>().sprite = UnlockLevelSprites[_sprite];
                            }
                            levelSymbol.GetComponent<Image>().SetNativeSize();
                            EnabledObject.GetComponent<Image>().sprite = LevelButtonSprites[0];
                            levelText.GetComponent<Text>().color = LevelTextColors[0];
                        }
                    }
                    else
                    {
                        levelSymbol.GetComponent<Image>().sprite = UnlockLevelSprites[0];
                        EnabledObject.GetComponent<Image>().sprite = LevelButtonSprites[0];
                        levelText.GetComponent<Text>().color = LevelTextColors[0];
                        levelSymbol.GetComponent<Image>().SetNativeSize();
                    }
                }
            }
            else
            {
                LevelContainer.Find("disable").gameObject.SetActive(true);
                // The level number is parsed from the slot label text, so the prefab's text must
                // be a plain integer.
                int levelNo = int.Parse(levelText.GetComponent<Text>().text);
                // Uses > 0, so a symbol at list index 0 keeps the prefab's locked sprite.
                if (LevelSymbols.FindIndex(o => o.level == levelNo) > 0)
                {
                    Sprite _ = LockLevelSprites[LevelSymbols.Find(o => o.level == levelNo).levelSymbol - 1];
                    LevelContainer.Find("disable").GetComponent<Image>().sprite = LockLevelButtonSprite;
                    levelSymbol.GetComponent<Image>().sprite = _;
                    levelSymbol.GetComponent<Image>().SetNativeSize();
                }
                LevelContainer.Find("enable").gameObject.SetActive(false);
                levelText.gameObject.SetActive(false);
            }
        }

        if (EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
        {
            // An earlier episode shows its end; assumes a Level-40 slot exists in every episode
            // prefab.
            BringThisLevelToCenter(_container_episodeLevel.transform.Find("Level-40").transform, true);
        }
        else if (EpisodeData._currentEpisodeNumber > UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
        {
            BringThisLevelToCenter(_container_episodeLevel.transform.Find("Level-1").transform, true);
        }

        int CurrentEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);

        if (instance.EpisodeData._currentEpisodeNumber > 0)
        {
            // The end-of-episode box shows opened once the completion reward key equals 1,
            // otherwise it shows closed.
            if (CurrentEpisode > instance.EpisodeData._currentEpisodeNumber || PlayerPrefs.GetInt("gameComplete", 0) == UserProfile.TotalLevels)
            {
                Transform Treaure_Box_Animation = instance._container_episodeLevel.Find("Treasure_Box_Animation");
                if (Treaure_Box_Animation != null)
                {
                    if (PlayerPrefs.GetInt("EpisdoeCompleteReward_" + instance.EpisodeData._currentEpisodeNumber + "", -1) == 1)
                    {
                        Treaure_Box_Animation.GetComponent<Animator>().SetTrigger("box_opened");
                        if (Treaure_Box_Animation.Find("tresurebox") != null)
                        {
                            Treaure_Box_Animation.Find("tresurebox").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (Treaure_Box_Animation.Find("tresurebox") != null)
                        {
                            Treaure_Box_Animation.Find("tresurebox").gameObject.SetActive(true);
                        }
                    }

                }

            }
        }

        return 0;
    }

    /// This co-routine is used to load the Episode data on the run time and fill the data
    IEnumerator SetEpisodeEnvironment(int EpisodeNumber)
    {
        bool lastlevelCompleted = false;

        // A pending unlock for an episode at or below the stored unlocked episode counts as done,
        // so the unlock animation runs only on the else branch when the final level is reached.
        if (PlayerPrefs.GetInt("unlockedEpisode", 1) >= EpisodeData._currentEpisodeNumber && EpisodeData._unlockEpisode)
        {
            if (UserProfile.LastUnlokedLevel == UserProfile.TotalLevels)
            {
                lastlevelCompleted = true;
            }
            EpisodeData._unlockEpisode = false;
        }

        if (!EpisodeData._unlockEpisode && !lastlevelCompleted)
        {
            if (_container_episodeContent == null)
            {
                _container_episodeContent = LoadEpisodeObject(EpisodeNumber).transform;
                yield return SetRefrencesForEpsiodeContainer(true);
            }
            else
            {
                int CurrentEpisodeContainer = 0;
                // Container names look like EpisodeScreen-Content-N; part [2] is N. If parsing
                // fails N stays 0, which forces a swap.
                int.TryParse(_container_episodeContent.name.Split('-')[2], out CurrentEpisodeContainer);

                if (CurrentEpisodeContainer != EpisodeNumber)
                {
                    yield return StartCoroutine(SwapEpisodes(_container_episodeContent.gameObject, EpisodeNumber));
                }
                else
                {
                    yield return SetRefrencesForEpsiodeContainer();
                }
            }
        }
        else
        {
            yield return SetRefrencesForEpsiodeContainer();
            yield return StartCoroutine("EpisodeUnlockAnimation", UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel));

            if (!lastlevelCompleted)
            {
                EpisodeData._unlockLevel = false;
                EpisodeData._unlockEpisode = false;
            }
        }

        if (PlayerPrefs.GetInt("StoryStep1Completed", 0) != 0)
        {
            if (NextButtonPress != null)
                NextButtonPress.gameObject.SetActive(EpisodeData._currentEpisodeNumber == UserProfile.instance.InGameEpisodes + 1 ? false : true);

            if (PreviousButtonPress != null)
                PreviousButtonPress.gameObject.SetActive(EpisodeData._currentEpisodeNumber == 1 ? false : true);
        }

        if (EpisodeNumber != UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
        {
            MovingObject_Episode.gameObject.SetActive(false);
        }
    }

    public bool SetRefrencesForEpsiodeContainer(bool Changedimensions = false)
    {
        _container_episodeContent.GetComponent<Canvas>().worldCamera = CanvasCamera;
        _container_episodeContent.SetAsFirstSibling();

        currentScrollrect = _container_episodeContent.Find("EpisodeContainer").GetComponent<ScrollRect>();
        CurrentScrollContent = _container_episodeContent.Find("EpisodeContainer/EpisodeContent");

        Transform NavigationButton = _container_episodeContent.transform.Find("EpisodeContainer/LevelContainer/NavigationButtons");

        _container_episodeContent.gameObject.SetActive(true);
        RectTransform RectComponent = _container_episodeContent.GetComponent<RectTransform>();
        currentScrollrect.StopMovement();
        // Only near either end is the position clamped and y set to 0, to undo overscroll left
        // from earlier.
        if (currentScrollrect.normalizedPosition.x > 0.99f || currentScrollrect.normalizedPosition.x < 0.01f)
        {
            float _ = currentScrollrect.normalizedPosition.x;
            currentScrollrect.normalizedPosition = new Vector2(_ > 1 ? 1 : _ < 0 ? 0 : _, 0);
        }

        _container_episodeLevel = _container_episodeContent.Find("EpisodeContainer").Find("LevelContainer");
        _movingObject = _container_episodeLevel.Find("MovingObject").GetComponent<EpisodeScreenFrameMove>();

        if (EpisodeData._currentEpisodeNumber == 1)
        {
            NavigationButton.Find("NextButton").gameObject.SetActive(UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel) > 1 ? true : false);
        }
        else if (EpisodeData._currentEpisodeNumber != UserProfile.instance.InGameEpisodes)
        {
            if (EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
            {
                NavigationButton.Find("NextButton").gameObject.SetActive(true);
            }
        }
        else if (EpisodeData._currentEpisodeNumber == UserProfile.instance.InGameEpisodes)
        {
        }

        return true;
    }

    public void LockScrolling()
    {
        if (currentScrollrect != null)
        {
            currentScrollrect.horizontal = false;
        }
    }

    public void UnlockScrolling()
    {
        if (currentScrollrect != null)
        {
            currentScrollrect.horizontal = true;
        }
    }

    /// This co-routine is used to manage the Gates and the Ship Animation which moves from one Gate to the other
    /// as we unlock one level after the other or for each new Episode that playre has completed
    /// and thus display the animation.
    /// When we are on the Episode 1 we animate the Gates and ship differently then thosed which are belong to the other screens
    private IEnumerator EpisodeUnlockAnimation(int EpisodeNumber)
    {
        LockScrolling();

        List<LevelData> data = new List<LevelData>();

        if (UserProfile.LevelDetails != null && UserProfile.LevelDetails.Count > 0)
        {
            data = UserProfile.LevelDetails.FindAll((LevelData LevelDetails) => LevelDetails.EpisodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel - 1));
            data = data.OrderBy(o => o.LevelNo).ToList();
        }

        // Marks the last level of this episode with the stars of the previous episode's matching
        // level, then moves the frame one past the last level, toward the end gate.
        int TotalLevels = UserProfile.instance.AllEpisodeLastLevelDetails.Find((Details) => Details._episodeNumber == EpisodeData._currentEpisodeNumber)._totalLevelsInEpisode;
        Transform LevelContainer = _container_episodeLevel.Find("Level-" + TotalLevels);
        Transform EnabledObject = LevelContainer.Find("enable");

        if (data.Count >= TotalLevels)
        {
            EnabledObject.Find("star").localScale = Vector3.zero;
            int Stars = data[TotalLevels - 1].LevelStar;
            for (int k = 1; k <= 3; k++)
            {
                EnabledObject.Find("star/star-" + k).gameObject.SetActive((k <= Stars ? true : false));
            }
        }
        yield return _movingObject.StartCoroutine("MoveToPath", UserProfile.instance.AllEpisodeLastLevelDetails.Find((details) => details._episodeNumber == EpisodeData._currentEpisodeNumber)._totalLevelsInEpisode + 1);

        // Stops a running StateManager so the unlock sequence is not followed by the regular
        // popups.
        StopCoroutine("StateManager");

        Transform TreasureBox = _container_episodeLevel.Find("TreasureBox");

        BringThisLevelToCenter(TreasureBox, true);

        // The delay lets the 1.5s centring finish before the reward trigger.
        Invoke("DisplayTreasureBoxForReward", 1.5f);
    }

    public void PagingForComingSoon()
    {
        if (LocaleManager.Instance.currentLocale.languageLocale != "EN")
        {
            transform.Find("Navigation-Content/Tab-Panel/pagingContainer/container-2").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Navigation-Content/Tab-Panel/pagingContainer/container-2").gameObject.SetActive(true);
            if (EpisodeData._currentEpisodeNumber == UserProfile.instance.InGameEpisodes + 1)
            {
                transform.Find("Navigation-Content/Tab-Panel/pagingContainer/container-2").GetComponent<Text>().setTextWithID("txt_comingsoon_title");
            }
            else
            {
                transform.Find("Navigation-Content/Tab-Panel/pagingContainer/container-2").GetComponent<Text>().setTextWithID("txt_Episode_" + EpisodeData._currentEpisodeNumber + "_Name");
            }
        }

        // Adds page dots up to InGameEpisodes + 1, cloning page-(i-1), so page-1 must exist in the
        // prefab.
        for (int i = 1; i <= UserProfile.instance.InGameEpisodes + 1; i++)
        {
            if (Paging_panel.Find("page-" + i))
            {
                Paging_panel.Find("page-" + i).GetComponent<Image>().sprite = (i == instance.EpisodeData._currentEpisodeNumber ? paging_enable : Paging_disable);
            }
            else
            {
                GameObject Page_less = Instantiate(Paging_panel.Find("page-" + (i - 1)).gameObject);
                RectTransform New = Page_less.GetComponent<RectTransform>();
                Page_less.name = "page-" + i + "";
                New.SetParent(Paging_panel);
                New.anchoredPosition3D = Vector3.zero;
                New.localScale = Vector3.one;
                New.SetAsLastSibling();
                Paging_panel.Find("page-" + i).GetComponent<Image>().sprite = (i == instance.EpisodeData._currentEpisodeNumber ? paging_enable : Paging_disable);
            }
        }

    }
    private IEnumerator CallEpisodeUnlock(int EpisodeNumber)
    {
        yield return StartCoroutine("EpisodeUnlockAnimation", EpisodeNumber);
    }

    private void SetNormalizedPosition()
    {
        Vector2 _Status = currentScrollrect.normalizedPosition;
        _Status.x = _Status.x > 1 ? 1 : _Status.x < 0 ? 0 : _Status.x;
        _Status.y = _Status.y > 1 ? 1 : _Status.y < 0 ? 0 : _Status.y;
        currentScrollrect.normalizedPosition = _Status;
    }

    /// This co-routine is used to display the animation of the Current Level animation and to move the frame to that location to highlight it
    /// After we uncock the level 
    private IEnumerator LevelUnlockAnimation()
    {
        // Levels in earlier episodes are summed, e.g. 40 + 40 before episode 3 turns global level
        // 93 into Level-13.
        int previousLevels = UserProfile.instance.AllEpisodeLastLevelDetails.Where(details => details._episodeNumber < EpisodeData._currentEpisodeNumber).Sum(details => details._totalLevelsInEpisode);
        yield return SetRefrencesForEpsiodeContainer();
        int currentUnlockedLevelNumber = UserProfile.LastUnlokedLevel - previousLevels;

        // The animation runs only when the last unlocked level is inside this episode; otherwise
        // the view is centred on the first or last slot.
        if (currentUnlockedLevelNumber > 0 && UserProfile.LastUnlokedLevel <= UserProfile.instance.AllEpisodeLastLevelDetails.Find((details) => details._episodeNumber == EpisodeData._currentEpisodeNumber)._lastLevelNumber)
        {
            Transform currentUnlockedLevel = _container_episodeLevel.Find("Level-" + currentUnlockedLevelNumber);

            _movingObject.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("StoryStep1Completed", 0) != 0)
            {
                RectTransform PositionObject = transform.Find("positionObject").GetComponent<RectTransform>();
                PositionObject.transform.position = new Vector3(currentUnlockedLevel.transform.position.x, currentUnlockedLevel.transform.position.y, 0);

                // The pivot is moved onto the target and then the content is tweened to the
                // origin, which brings the target to the centre.
                SetPivotAndRelativePosition(PositionObject.anchoredPosition);
                iTween.ValueTo(_container_episodeContent.gameObject, iTween.Hash("from", _container_episodeContent.transform.position,
                    "to", new Vector3(0, 0, 0),
                    "time", 1.5f,
                    "onupdate", (System.Action<System.Object>)((newVal) =>
                    {
                        Vector2 _Status = currentScrollrect.normalizedPosition;
                        Vector3 ScalePosiiton = (Vector3)newVal;

                        ScalePosiiton.z = _container_episodeContent.transform.position.z;

                        // Each axis keeps its position while the scroll is out of 0..1; on tablets
                        // outside LandscapeLeft y is always kept.
                        if (_Status.x < 0 || _Status.x > 1)
                            ScalePosiiton.x = _container_episodeContent.transform.position.x;

                        if (_Status.y < 0 || _Status.y > 1 || (!GameUIController.Instance.isPhone && OrientationDetector.Instance.currentOrientation != ScreenOrientation.LandscapeLeft))
                            ScalePosiiton.y = _container_episodeContent.transform.position.y;

                        _container_episodeContent.transform.position = ScalePosiiton;

                    })));
                if (EpisodeData._unlockLevel)
                {
                    LockScrolling();
                    // IntroAnimation > 1 means past level 2; the slot is hidden until the frame
                    // arrives.
                    if (PlayerPrefs.GetInt("IntroAnimation", 0) > 1)
                    {
                        currentUnlockedLevel.Find("disable").gameObject.SetActive(true);
                        currentUnlockedLevel.Find("enable").gameObject.SetActive(false);
                        _container_episodeLevel.Find("Level-" + currentUnlockedLevelNumber + "/txt-level-" + currentUnlockedLevelNumber).gameObject.SetActive(false);
                    }

                    if (currentUnlockedLevelNumber == 1)
                    {
                        if (EpisodeData._ShowTreasureAnim)
                        {
                            EnableShipAnimation();
                        }
                        yield return _movingObject.StartCoroutine("SetPositionForFrame", UserProfile.LastUnlokedLevel);
                    }
                    else
                    {
                        yield return _movingObject.StartCoroutine("MoveToPath", currentUnlockedLevelNumber);
                    }

                    _container_episodeLevel.Find("Level-" + currentUnlockedLevelNumber + "/txt-level-" + currentUnlockedLevelNumber).gameObject.SetActive(true);
                    currentUnlockedLevel.Find("disable").gameObject.SetActive(false);
                    currentUnlockedLevel.Find("enable").gameObject.SetActive(true);

                    UnlockScrolling();
                }
                else
                {
                    yield return _movingObject.StartCoroutine("SetPositionForFrame", UserProfile.LastUnlokedLevel);
                    currentUnlockedLevel.Find("disable").gameObject.SetActive(false);
                    _container_episodeLevel.Find("Level-" + currentUnlockedLevelNumber + "/txt-level-" + currentUnlockedLevelNumber).gameObject.SetActive(true);
                    currentUnlockedLevel.Find("enable").gameObject.SetActive(true);
                }
            }
            else
            {
                OnFirstLaunch();
            }
        }
        else
        {
            int TotalLevelsInCurrentEpisode = UserProfile.instance.AllEpisodeLastLevelDetails.Find((details) => details._episodeNumber == EpisodeData._currentEpisodeNumber)._totalLevelsInEpisode;
            int LastLevelOfThisEpisode = UserProfile.instance.AllEpisodeLastLevelDetails.Find((details) => details._episodeNumber == EpisodeData._currentEpisodeNumber)._lastLevelNumber;
            Transform currentUnlockedLevel = null;
            if (LastLevelOfThisEpisode < UserProfile.LastUnlokedLevel)
            {
                currentUnlockedLevel = _container_episodeLevel.Find("Level-" + TotalLevelsInCurrentEpisode);
            }
            else
            {
                currentUnlockedLevel = _container_episodeLevel.Find("Level-" + 1);
            }
            RectTransform PositionObject = transform.Find("positionObject").GetComponent<RectTransform>();
            PositionObject.transform.position = new Vector3(currentUnlockedLevel.transform.position.x, currentUnlockedLevel.transform.position.y, 0);

            SetPivotAndRelativePosition(PositionObject.anchoredPosition);
            iTween.ValueTo(_container_episodeContent.gameObject, iTween.Hash("from", _container_episodeContent.transform.position,
            "to", new Vector3(0, 0, 0),
            "time", 1.5f,
            "onupdate", (System.Action<System.Object>)((newVal) =>
            {
                Vector2 _Status = currentScrollrect.normalizedPosition;
                Vector3 ScalePosiiton = (Vector3)newVal;

                ScalePosiiton.z = _container_episodeContent.transform.position.z;

                if (_Status.x < 0 || _Status.x > 1)
                    ScalePosiiton.x = _container_episodeContent.transform.position.x;

                if (_Status.y < 0 || _Status.y > 1 || (!GameUIController.Instance.isPhone && OrientationDetector.Instance.currentOrientation != ScreenOrientation.LandscapeLeft))
                    ScalePosiiton.y = _container_episodeContent.transform.position.y;

                _container_episodeContent.transform.position = ScalePosiiton;

            })));

            _movingObject.gameObject.SetActive(false);
        }
    }

    public void OnFirstLaunch()
    {
        DOTweenAnimation[] animations = gameObject.GetComponentsInChildren<DOTweenAnimation>();

        foreach (DOTweenAnimation anims in animations)
        {
            anims.DORestartById("EPI-0");
        }
        // The first launch always centres on Level-9 without the frame animation.
        Transform currentUnlockedLevel = _container_episodeLevel.Find("Level-" + 9);

        RectTransform PositionObject = transform.Find("positionObject").GetComponent<RectTransform>();
        PositionObject.transform.position = new Vector3(currentUnlockedLevel.transform.position.x, currentUnlockedLevel.transform.position.y, 0);

        SetPivotAndRelativePosition(PositionObject.anchoredPosition);
    }

    public void EnableNavigationbutton()
    {
        InputController.Instance.DisableInputForDelay(1f);

        if (NextButtonPress != null)
            NextButtonPress.gameObject.SetActive(EpisodeData._currentEpisodeNumber == UserProfile.instance.InGameEpisodes + 1 ? false : true);

        if (PreviousButtonPress != null)
            PreviousButtonPress.gameObject.SetActive(EpisodeData._currentEpisodeNumber == 1 ? false : true);

    }

    public void HighlightAnimation()
    {
        StartCoroutine("HighlightFirstLevel");
    }

    public IEnumerator HighlightFirstLevel()
    {
        EpisodeData._unlockLevel = true;

        // Uses the global level number as the slot index, so it only matches in episode 1.
        Transform currentUnlockedLevel = _container_episodeLevel.Find("Level-" + UserProfile.LastUnlokedLevel);

        RectTransform PositionObject = transform.Find("positionObject").GetComponent<RectTransform>();
        PositionObject.transform.position = new Vector3(currentUnlockedLevel.transform.position.x, currentUnlockedLevel.transform.position.y, 0);

        SetPivotAndRelativePosition(PositionObject.anchoredPosition);
        iTween.ValueTo(_container_episodeContent.gameObject, iTween.Hash("from", _container_episodeContent.transform.position,
        "to", new Vector3(0, 0, 0),
        "time", 1.5f,
        "onupdate", (System.Action<System.Object>)((newVal) =>
        {
            Vector2 _Status = currentScrollrect.normalizedPosition;
            Vector3 ScalePosiiton = (Vector3)newVal;

            ScalePosiiton.z = _container_episodeContent.transform.position.z;

            if (_Status.x < 0 || _Status.x > 1)
                ScalePosiiton.x = _container_episodeContent.transform.position.x;

            if (_Status.y < 0 || _Status.y > 1 || (!GameUIController.Instance.isPhone && OrientationDetector.Instance.currentOrientation != ScreenOrientation.LandscapeLeft))
                ScalePosiiton.y = _container_episodeContent.transform.position.y;

            _container_episodeContent.transform.position = ScalePosiiton;

        })));

        currentUnlockedLevel.Find("enable").gameObject.SetActive(false);

        _container_episodeLevel.Find("Level-" + UserProfile.LastUnlokedLevel + "/txt-level-" + UserProfile.LastUnlokedLevel).gameObject.SetActive(false);
        currentUnlockedLevel.Find("disable").gameObject.SetActive(true);
        p_currentLevel.gameObject.SetActive(false);

        yield return _movingObject.StartCoroutine("MoveToPath", UserProfile.LastUnlokedLevel);

        EpisodeData._unlockLevel = false;

        DOTweenAnimation[] animations = gameObject.GetComponentsInChildren<DOTweenAnimation>();

        foreach (DOTweenAnimation anims in animations)
        {
            if (anims.id.Equals("EPI-1"))
            {
                anims.DORestartById("EPI-1");
            }
        }

        Invoke("EnableNavigationbutton", 0.5f);
    }

    public void SetPivotAndRelativePosition(Vector2 Position)
    {
        RectTransform rect1 = _container_episodeContent.GetComponent<RectTransform>();
        // Only localScale.x is used for both axes, so the content is assumed to be scaled evenly.
        Vector2 size = rect1.sizeDelta * rect1.localScale.x;
        Vector2 anchoredPos = rect1.anchoredPosition;
        Vector2 pivot = rect1.pivot;

        float _Xmax = (size.x) * (1 - pivot.x) + anchoredPos.x;
        float _Xmin = (anchoredPos.x) - (size.x) * pivot.x;

        float _Ymax = (size.y) * (1 - pivot.y) + anchoredPos.y;
        float _Ymin = (anchoredPos.y) - (size.y) * pivot.y;

        // Position as a 0..1 share of the content rect, e.g. x 300 within -500..1500 gives pivot
        // 0.4; setting this pivot with the same anchored position keeps the content in place.
        float Xpivot = (Position.x - _Xmin) / (_Xmax - _Xmin);
        float Ypivot = (Position.y - _Ymin) / (_Ymax - _Ymin);

        // On tablets outside LandscapeLeft only the x pivot changes, so vertical placement stays
        // fixed.
        if (GameUIController.Instance.isPhone || OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            rect1.pivot = new Vector2(Xpivot, Ypivot);
            rect1.anchoredPosition = new Vector2(Position.x, Position.y);
        }
        else
        {
            rect1.pivot = new Vector2(Xpivot, pivot.y);
            rect1.anchoredPosition = new Vector2(Position.x, anchoredPos.y);
        }

        Vector2 _Status = currentScrollrect.normalizedPosition;
        _Status.x = _Status.x > 1 ? 1 : _Status.x < 0 ? 0 : _Status.x;
        _Status.y = _Status.y > 1 ? 1 : _Status.y < 0 ? 0 : _Status.y;
        currentScrollrect.normalizedPosition = _Status;
    }

    /// This co-routine is used when we are swaiping the episodes on next and previous needs 
    /// and as precaution we are doing the destruction of the old episode and fresh instantiation of teh new containter
    /// which hold all the levels associated with it
    private IEnumerator SwapEpisodes(GameObject LastContainer, int NewEpisodeNumber, bool ShowLoading = true)
    {
        if (int.Parse(_container_episodeContent.name.Split('-')[2]) != NewEpisodeNumber)
        {
            if (ShowLoading)
            {
                yield return new WaitForSeconds(0.7f);
            }
            EpisodeData._currentEpisodeNumber = NewEpisodeNumber;

            Destroy(_container_episodeContent.gameObject);
            _container_episodeContent = LoadEpisodeObject(NewEpisodeNumber).transform;
            yield return SetRefrencesForEpsiodeContainer(true);
        }

    }

    public void BringThisLevelToCenter(Transform level, bool doUnlockScroll = true)
    {
        if (CurrentScrollContent != null)
        {
            // Stops an earlier centring coroutine by name; coroutines started with an IEnumerator
            // as here are not stopped by a name.
            StopCoroutine("MoveEpisodeContainer");
            LockScrolling();
            StartCoroutine(MoveEpisodeContainer(level, doUnlockScroll));
        }
    }
    IEnumerator MoveEpisodeContainer(Transform obj2, bool doUnlockScroll = true)
    {

        if (DOTween.IsTweening(CurrentScrollContent))
        {
            yield return new WaitWhile(() => DOTween.IsTweening(CurrentScrollContent));
        }
        Vector3 objPos = CurrentScrollContent.position;
        // This compares x with x - target, so direction is 1 when the target's world x is
        // positive.
        float direction = objPos.x > objPos.x - obj2.transform.position.x ? 1 : -1;
        objPos.x = objPos.x - obj2.transform.position.x;

        CurrentScrollContent.DOMove(objPos, 1.5f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            currentScrollrect.verticalNormalizedPosition = 0;
            //stop scrolling if it goes out of scroll rect 
            if ((direction == -1 && currentScrollrect.normalizedPosition.x < 0) || (direction == 1 && currentScrollrect.normalizedPosition.x > 1))
            {
                DOTween.Kill(CurrentScrollContent);
                if (doUnlockScroll)
                {
                    UnlockScrolling();
                }
                currentScrollrect.normalizedPosition = new Vector2(currentScrollrect.normalizedPosition.x < 0 ? 0 : currentScrollrect.normalizedPosition.x >= 1 ? 1 : currentScrollrect.normalizedPosition.x, currentScrollrect.normalizedPosition.y);
            }

        }).OnComplete(() =>
        {
            currentScrollrect.content.anchoredPosition = new Vector2(currentScrollrect.content.anchoredPosition.x, 0);
            if (doUnlockScroll)
            {
                UnlockScrolling();
            }
        });
        // Runs 0.2s after the 1.5s tween to reset y even when the tween was stopped early.
        Invoke("OnScrollComplete", 1.7f);
    }

    private void CallUnlockScrolling(bool doUnlockScroll)
    {
        if (doUnlockScroll)
        {
            UnlockScrolling();
        }
    }
    void OnScrollComplete()
    {
        currentScrollrect.content.anchoredPosition = new Vector2(currentScrollrect.content.anchoredPosition.x, 0);
    }

    // This is the method to play the sound from the any clip which is defined as a parameter
    // Intitally we have check if the Game Sound is Enabled or Disabled and do accordingly
    public void PlayGateSounds(AudioClip clipToPlay)
    {
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(clipToPlay);
        }
    }
    private GameObject LoadEpisodeObject(int NewEpisodeNumber)
    {
        EpisodePrefabContainer prefabsContainer = (EpisodePrefabContainer)Resources.Load("Scriptables/EpisodePrefabContainer");
        if (prefabsContainer)
        {
            // Prefab names must follow EpisodeScreen-Content-N; the clone suffix is removed so
            // SetEpisodeEnvironment can parse N. Returns null if the container asset is missing.
            GameObject gObj = prefabsContainer.SpawnPrefab("EpisodeScreen-Content-" + NewEpisodeNumber, false);
            gObj.name = gObj.name.Replace("(Clone)", string.Empty);
            return gObj;
        }
        return null;
    }
    public void FrameBecameInvisible()
    {
        if (MoveFrameToPosition && _movingObject.gameObject.activeSelf)
        {
            MovingObject_Episode.gameObject.SetActive(true);
            RectTransform movingFrameObj = MovingObject_Episode.GetChild(0).GetComponent<RectTransform>();

            iTween.Stop(movingFrameObj.gameObject);

            // On a fast fling (over 2000 units/s) the frame snaps at once; otherwise it glides
            // 0.2s.
            if (Mathf.Abs(currentScrollrect.velocity.x) > 2000)
            {

                movingFrameObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 0f);
            }
            else
            {
                movingFrameObj.transform.position = _movingObject.transform.position;
                Vector3 moving_frame = movingFrameObj.GetComponent<RectTransform>().anchoredPosition3D;
                iTween.ValueTo(movingFrameObj.gameObject, iTween.Hash("from", moving_frame,
                "to", new Vector3(0f, 0f, 0f),
                "time", 0.2f, "oncomplete", "disableFrame",
                "oncompletetarget", this.gameObject,
                  "onupdate", (System.Action<System.Object>)(newVal =>
                  {
                      movingFrameObj.anchoredPosition3D = (Vector3)newVal;
                  })));
            }
        }
    }
    public void FrameBecameVisible()
    {
        if (MoveFrameToPosition && _movingObject.gameObject.activeSelf && MovingObject_Episode.gameObject.activeSelf)
        {
            RectTransform movingFrameObj = MovingObject_Episode.GetChild(0).GetComponent<RectTransform>();
            iTween.Stop(movingFrameObj.gameObject);
            if (Mathf.Abs(currentScrollrect.velocity.x) > 2000)
            {
                MovingObject_Episode.gameObject.SetActive(false);
                movingFrameObj.anchoredPosition3D = Vector3.zero;
            }
            else
            {

                iTween.MoveTo(movingFrameObj.gameObject, iTween.Hash("position", _movingObject.transform.position,
                "time", 0.2f, "oncomplete", "enableFrame",
                "oncompletetarget", this.gameObject));
            }
        }
    }
    void disableFrame()
    {
        MovingObject_Episode.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }
    void enableFrame()
    {
        MovingObject_Episode.gameObject.SetActive(false);
        MovingObject_Episode.GetChild(0).GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }
    public void OnTreasureBoxVisible()
    {
        if (TreasureBoxButton.gameObject.activeSelf)
        {
            TreasureBoxButton.GetComponent<DOTweenAnimation>().CreateTween();
            TreasureBoxButton.GetComponent<DOTweenAnimation>().DORestartById("doInVisible");
        }
    }
    public void OnTreasureBoxInVisible()
    {
        if (TreasureBoxButton.gameObject.activeSelf)
        {
            TreasureBoxButton.GetComponent<DOTweenAnimation>().CreateTween();
            TreasureBoxButton.GetComponent<DOTweenAnimation>().DORestartById("doVisible");
        }
    }
    public void DisplayTreasureBoxButton(treasureType treasureBoxType, bool IsEpisodeCompleted = false)
    {
        if (IsEpisodeCompleted)
        {
            TreasureBoxButton.Find("timer-badge").gameObject.SetActive(false);
            TreasureBoxButton.Find("timer-text").gameObject.SetActive(false);
            TreasureBoxButton.Find("btn-claim").gameObject.SetActive(true);
        }
        else
        {
            TreasureBoxButton.Find("timer-badge").gameObject.SetActive(true);
            TreasureBoxButton.Find("timer-text").gameObject.SetActive(true);
            TreasureBoxButton.Find("btn-claim").gameObject.SetActive(false);
        }

        switch (treasureBoxType)
        {
            case treasureType.gold:
                TreasureBoxButton.gameObject.SetActive(true);
                TreasureBoxButton.Find("Gold").gameObject.SetActive(true);
                TreasureBoxButton.Find("Wood").gameObject.SetActive(false);
                TreasureBoxButton.Find("Silver").gameObject.SetActive(false);
                TreasureBoxButton.Find("Gold/Treasure_Box").GetComponent<Animator>().Play("treasure_box_idle");
                break;
            case treasureType.silver:
                TreasureBoxButton.gameObject.SetActive(true);
                TreasureBoxButton.Find("Silver").gameObject.SetActive(true);
                TreasureBoxButton.Find("Gold").gameObject.SetActive(false);
                TreasureBoxButton.Find("Wood").gameObject.SetActive(false);
                TreasureBoxButton.Find("Silver/Treasure_Box").GetComponent<Animator>().Play("treasure_box_idle");
                break;
            // The wood tier shows only as a completed-episode claim; with a timer running the
            // button is hidden.
            case treasureType.wood:
                if (IsEpisodeCompleted)
                {
                    TreasureBoxButton.Find("Wood").gameObject.SetActive(true);
                    TreasureBoxButton.Find("Gold").gameObject.SetActive(false);
                    TreasureBoxButton.Find("Silver").gameObject.SetActive(false);
                    TreasureBoxButton.Find("Wood/Treasure_Box").GetComponent<Animator>().Play("treasure_box_idle");
                }
                else
                {
                    TreasureBoxButton.gameObject.SetActive(false);
                }
                break;
        }
    }

    public void DisplayRewardsPopupOnTreasureTap()
    {
        if (InputController.canInput)
        {
            // Play sound
            if (AudioManager.isSoundEnabled)
            {
                GameUIController.Instance.transform.audio_playOneShot(GameUIController.Instance.ButtonTapSound2);
            }
            // On a finished earlier episode a tap opens that box; on the current one it shows the
            // rewards screen.
            if (EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
            {
                Transform TreasureBox = _container_episodeLevel.Find("TreasureBox");
                TreasureBox.GetComponent<EpisodeTreasureDetails>().OnTreasureBoxTap();
            }
            else
            {
                InputController.Instance.DisableInputForDelay(0.5f);
                StackManager.Instance.SpawnUIScreen("EpisodeUnlockRewards", false, true);
            }
        }
    }
    public void ManagerCageModeButton(bool ActiveStatus)
    {
        transform.Find("Right-Side-Panel/DailyReward").gameObject.SetActive(ActiveStatus);
    }
}
