/*
 * Runs the level-complete screen. On enable it advances level and episode unlock state, grants
 * stars, coins and a life, and plays the star fly-in tweens, the score count-up and the particles.
 * After a delay it shows at most one follow-up popup: the rate-us prompt, Facebook login or a
 * friend brag. isLoadAllDetails gates the Next, Rate, Share, Close and Back actions until that
 * popup step has run. facebooksharestatus and the event subscriptions made in OnEnable are settled
 * in OnDisable, which also resets the stars, buttons and shared score state for the next time the
 * screen is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// The screen is enabled and disabled again for each completed level instead of being rebuilt, so
/// per-showing state is set in OnEnable and cleared in OnDisable.
/// </summary>
public class LevelComplete : MonoBehaviour, INavigationController
{
    public Text            levelTitle;
    /// <summary>
    /// Static and set from outside before the screen is enabled; the star animation, rewards and
    /// score count-up all read it, and several branches skip their work when it is null.
    /// </summary>
    public static LevelData levData;
    public static bool pressedNext = false;
    /// <summary>
    /// Its Canvas gets overrideSorting while the stars fly in so they draw above the rest of the
    /// screen; OnStarAnimationComplete turns it off after the last earned star lands.
    /// </summary>
    public Animator        StarAnimations;

    public Transform Levelparticle;
    public Transform star1;
    public Transform star2;
    public Transform star3;

    // GameMode:
    public Transform displayGameplayMode;

    public Text ScoreTitleText;
    public Text ScoreText;

    /// <summary>
    /// Seconds each star takes to scale, move and land; the rotation tween and the star particle
    /// use 0.1 s less so they finish just before the landing.
    /// </summary>
    private float AnimationTime = 1.2f;

    public AudioClip scoreLoop;

    public AudioClip popupparticle;
    public AudioClip starSound;

    //Like-Dislike button image sprites:
    public Sprite imgLike;
    public Sprite imgLikeDisabled;
    public Sprite imgDislike;
    public Sprite imgDislikeDisabled;
    
    //Like-Dislike buttons:
    public Transform buttonLike;
    public Transform buttonDislike;

    #region Private Variables

    /// <summary>
    /// Value shown by the score count-up so far; Update moves it toward
    /// GameProcess.instance.TotalLevelScore each frame and OnDisable resets it to 0.
    /// </summary>
    private int  CurrentScoreToUpdate;
    /// <summary>
    /// Set by UpdateLevelData once the score may start counting, and cleared by Update when the
    /// time window ends or by OnDisable.
    /// </summary>
    private bool EnableScoreAnimation;
    
    //Duration time of Level complete score animation duration:
    private float ScoreAnimationDuration;

    #region Facebook Variables
    bool isShareButtonClick;
    #endregion

    /// <summary>
    /// True only when this completion unlocked the next level; it decides whether an episode unlock
    /// is recorded and whether Next overwrites the episode number.
    /// </summary>
    private bool    LevelUpdated;
    /// <summary>
    /// Level numbers for the automatic popups and the Rate button; OnEnable rebuilds all three each
    /// showing, so removing an entry lasts for one showing only.
    /// </summary>
    private List<int> RateUsPopupFrequency;
    private List<int> RateUsButtonFrequency;
    private List<int> FacebookPopupFrequency;
    /// <summary>
    /// Share progress for this showing: 0 none, 1 share dialog opened, 2 share completed; OnDisable
    /// logs an unfinished share when it is still 1.
    /// </summary>
    private int     facebooksharestatus = 0;
    #endregion

    /// <summary>
    /// The canvas has to render through the shared UI camera or it would not line up with the other
    /// UI screens.
    /// </summary>
    private void Awake()
    {
        GetComponent<Canvas>().worldCamera =
            GameUIController.Instance.UICamera;
    }

    /// <summary>
    /// Registers this object as a prespawned screen once; the entry is skipped when the list
    /// already holds an equal one, which keeps repeated starts from duplicating it.
    /// </summary>
    void Start()
    {
        PrespawedScreen p3 = new PrespawedScreen(gameObject, false);
        if (!StackManager.Instance.prespawedScreens.Contains(p3))
        {
            StackManager.Instance.prespawedScreens.Add(p3);
        }
    }

    /// <summary>
    /// False while follow-up popups may still appear; button handlers and OnBackButton do nothing
    /// until it turns true.
    /// </summary>
    private bool isLoadAllDetails;

    /// <summary>
    /// Order matters here: input is locked first, the lock length depends on whether a popup is
    /// expected, and the coroutines started below drive the timed rewards, star and popup sequence.
    /// </summary>
    private void OnEnable()
    {
        GamePlayUI.instance.HasWatchedVideoInRescue        = false;
        StartupOfferController.Instance.doShowPopup = true;

        // TotalLevels is included so finishing the final level also counts as a rate-us point.
        RateUsPopupFrequency = new List<int>() {
            10, 31, 60, 83, 119, 150, 195, UserProfile.TotalLevels
        };

        RateUsButtonFrequency = new List<int>() {
            7, 20, 50, 70, 98, 134, 172
        };

        FacebookPopupFrequency = new List<int>() { 12, 24, 45, 74, 102, 125, 163 };
        InputController.Instance.DisableInput();
        isLoadAllDetails = false;
        // A rate-us or Facebook login popup is expected here, so input stays locked for 7 s and
        // isLoadAllDetails stays false until OtherPopUpCode runs about 3.5 s later.
        if (RateUsPopupFrequency.Contains(UserProfile.CurrentLevel) &&
            PlayerPrefs.GetInt("RateUsDone", 0) == 0 && UserProfile.instance.isInternetAvailable())
        {
            isLoadAllDetails = false;
            InputController.Instance.DisableInputForDelay(7f);
        }
        else if (FacebookPopupFrequency.Contains(UserProfile.CurrentLevel) &&
                 UserProfile.instance.isInternetAvailable() && FacebookManager.Instance.isFBInitialized &&
                 !FacebookManager.Instance.isUserLoggedIn())
        {
            isLoadAllDetails = false;
            InputController.Instance.DisableInputForDelay(7f);
        }
        else
        {
            // No popup is expected, so the buttons are usable at once and only a short 2.5 s input
            // lock covers the opening animation.
            isLoadAllDetails = true;
            InputController.Instance.DisableInputForDelay(2.5f);
        }
        isShareButtonClick   = false;
        // Unsubscribed in OnDisable; without that, a hidden screen would still react to later
        // logins.
        FacebookManager.OnLoginCompleted += OnLoginCompleted;

        GamePlayUI.instance.gameplayBG.Stop();
        levelTitle.setFormattedTextWithID("txt_levelComplete",
            new TextFormation("###", UserProfile.CurrentLevel.ToString()));

        // Each completed level gives back one life, and the life timer is recalculated right after
        // the count changes.
        LifeController.Instance.AddLife(1);
        LifeController.Instance.RefreshTimerData(); //Time Recalculation
        StartCoroutine("UpdateLevelData");

        // Only one objective badge should be visible: all children are hidden, then the one named
        // "objective-" plus the numeric objective value is shown.
        foreach (Transform child in displayGameplayMode)
        {
            child.gameObject.SetActive(false);
        }

        displayGameplayMode.Find("objective-" + (int) GamePlayUI.instance.thisLevelObjective).gameObject.SetActive(true);

        OrientationDetector.OnOrientationChanged += HandleOnOrientationChangedLevelComplete;
        // After 1 s this clears GamePlayUI's power-in-use flag.
        Invoke("SetUnlockOrientation", 1f);
        StartCoroutine("Enableparticle");
        StartCoroutine("StarAnimationnew");
        facebooksharestatus = 0;
    }
    /// <summary>
    /// Shows the level-complete particle 1 s after the screen opens and hides it 1.5 s later.
    /// </summary>
    IEnumerator Enableparticle()
    {
        yield return new WaitForSeconds(1f);
        transform.GetChild(0).Find("level complete particle").gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        transform.GetChild(0).Find("level complete particle").gameObject.SetActive(false);

    }
    /// <summary>
    /// Turns on the star's landing particle 0.1 s before its fly-in ends, so the burst starts as
    /// the star arrives.
    /// </summary>
    IEnumerator EnableStarParticle(Transform star)
    {
        yield return new WaitForSeconds(AnimationTime-0.1f);
        star.Find("starParticle").gameObject.SetActive(true);
    }
    /// <summary>
    /// Star fly-in: each earned star starts at 3x scale and shrinks to 1 while it travels along its
    /// Bézier curve and spins from 140 degrees to 0; stars start 0.2 s apart and nothing runs when
    /// levData is null.
    /// </summary>
    IEnumerator StarAnimationnew()
    {
        if (levData != null)
        {
            StarAnimations.GetComponent<Canvas>().overrideSorting = true;
            // With AnimationTime 1.2, a star goes from 3x to 1x scale in 1.2 s with cubic ease-in,
            // so it grows slowly at first and speeds up toward the end.
            float ScaleValue = 3;
            BezierCurve curve1 = star1.GetComponent<BezierCurve>();
            Transform starparticle1 = star1.Find("star-active");
            starparticle1.localScale = new Vector3(ScaleValue, ScaleValue, 1);
            starparticle1.gameObject.SetActive(true);
            // The oncomplete callback receives the star index (1 here), so OnStarAnimationComplete
            // knows whose trail to hide.
            iTween.ScaleTo(starparticle1.gameObject, iTween.Hash("x", 1, "y", 1, "time", AnimationTime, "easeType", iTween.EaseType.easeInCubic, "oncomplete", "OnStarAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", 1));
            
            Vector3 pos = Vector3.zero;
            // The original z is kept because the curve points only set x and y; the star keeps its
            // depth relative to the canvas.
            float zpos = starparticle1.transform.position.z;
            star1.Find("star-active/star_trail/trail").GetComponent<TrailRenderer>().sortingLayerName="particle";
            star1.Find("star-active/star_trail/trail").GetComponent<TrailRenderer>().sortingOrder = 1;
            StartCoroutine("EnableStarParticle",star1);
            // The curve parameter runs from 1 down to 0, so the star travels the curve from its
            // end point back to its start and lands at point 0.
            iTween.ValueTo(starparticle1.gameObject,iTween.Hash(
                 "from",1f,
                 "to", 0f,
                 "time",AnimationTime,
                  "easeType",iTween.EaseType.easeInCubic,
                 "onupdate",((Action<object>)(
           (newVal)=>
           {
                    if ((float)newVal >=0)
                    {
                        pos = curve1.GetPoint((float)newVal);
                        starparticle1.transform.position = new Vector3(pos.x,pos.y,zpos);
                    // Nested inside the >= 0 check, so the sound and landing particle fire only on
                    // the update where the value is exactly 0, the final one.
                    if ((float)newVal <= 0)
                    {
                        if (AudioManager.isSoundEnabled)
                        {
                            transform.audioSource().PlayOneShot(starSound);
                        }
                        star1.Find("starParticle").gameObject.SetActive(true);
                    }
                       
                    }
           }))
                 ));


            // Spin-in runs from 140 degrees to 0 in AnimationTime minus 0.1 s, so the star is
            // upright just before it stops moving.
            iTween.ValueTo(starparticle1.gameObject, iTween.Hash(
                                "from",140f,
                                "to", 0f,
                                "time",AnimationTime-0.1f,
                                 "easeType",iTween.EaseType.easeInCubic,
                                "onupdate",((Action<object>)(
                          (newVal)=>
                          {
                                   if ((float)newVal >=0)
                                   {
                                        starparticle1.transform.eulerAngles = new Vector3(0f,0f,(float)newVal);
                                   }
                          }))
                                ));
            // The trail turns on 0.2 s after launch, once the star has left its start point; the
            // same wait staggers the next star.
            yield return new WaitForSeconds(0.2f);
            
            starparticle1.Find("star_trail").gameObject.SetActive(true);

            // The second and third stars repeat the first star's sequence with their own curves
            // and oncomplete index, and only when LevelStar reaches 2 or 3.
            if (levData.LevelStar >= 2)
            {
                BezierCurve curve2 = star2.GetComponent<BezierCurve>();
                Transform starparticle2 = star2.Find("star-active");
                starparticle2.localScale = new Vector3(ScaleValue, ScaleValue, 1);
                starparticle2.gameObject.SetActive(true);
                iTween.ScaleTo(starparticle2.gameObject, iTween.Hash("x", 1, "y", 1, "time", AnimationTime, "easeType", iTween.EaseType.easeInCubic, "oncomplete", "OnStarAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", 2));
                Vector3 pos2 = Vector3.zero;
                float zpos2 = starparticle2.transform.position.z;
                star2.Find("star-active/star_trail/trail").GetComponent<TrailRenderer>().sortingLayerName = "particle";
                star2.Find("star-active/star_trail/trail").GetComponent<TrailRenderer>().sortingOrder = 1;
                StartCoroutine("EnableStarParticle", star2);
                iTween.ValueTo(starparticle2.gameObject, iTween.Hash(
                    "from", 1f,
                    "to", 0f,
                    "time", AnimationTime,
                     "easeType", iTween.EaseType.easeInCubic,
                    "onupdate", ((Action<object>)(
              (newVal) =>
              {
                  if ((float)newVal >= 0)
                  {
                      pos2 = curve2.GetPoint((float)newVal);
                      starparticle2.transform.position = new Vector3(pos2.x, pos2.y, zpos2);
                      if ((float)newVal <= 0)
                      {
                          star2.Find("starParticle").gameObject.SetActive(true);
                      }
                  }
              }))
                    ));


                iTween.ValueTo(starparticle2.gameObject, iTween.Hash(
                                    "from", 140f,
                                    "to", 0f,
                                    "time", AnimationTime-0.1f,
                                     "easeType", iTween.EaseType.easeInCubic,
                                    "onupdate", ((Action<object>)(
                              (newVal) =>
                              {
                                  if ((float)newVal >= 0)
                                  {
                                      starparticle2.transform.eulerAngles = new Vector3(0f, 0f, (float)newVal);
                                  }
                              }))
                                    ));
                yield return new WaitForSeconds(0.2f);

                starparticle2.Find("star_trail").gameObject.SetActive(true);
            }
            // Checked after the second star's 0.2 s wait, so with three stars the launches are 0.2
            // s apart.
            if (levData.LevelStar == 3)
            {
                BezierCurve curve3 = star3.GetComponent<BezierCurve>();
                Transform starparticle3 = star3.Find("star-active");
                starparticle3.localScale = new Vector3(ScaleValue, ScaleValue, 1);
                starparticle3.gameObject.SetActive(true);
                iTween.ScaleTo(starparticle3.gameObject, iTween.Hash("x", 1, "y", 1,  "easeType", iTween.EaseType.easeInCubic, "time", AnimationTime, "oncomplete", "OnStarAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", 3));
                Vector3 pos3 = Vector3.zero;
                float zpos3 = starparticle3.transform.position.z;
                star3.Find("star-active/star_trail/trail").GetComponent<TrailRenderer>().sortingLayerName = "particle";
                star3.Find("star-active/star_trail/trail").GetComponent<TrailRenderer>().sortingOrder = 1;
                StartCoroutine("EnableStarParticle", star3);
                iTween.ValueTo(starparticle3.gameObject, iTween.Hash(
                    "from", 1f,
                    "to", 0f,
                    "time", AnimationTime,
                     "easeType", iTween.EaseType.easeInCubic,
                    "onupdate", ((Action<object>)(
              (newVal) =>
              {
                  if ((float)newVal >= 0)
                  {
                      pos3 = curve3.GetPoint((float)newVal);
                      starparticle3.transform.position = new Vector3(pos3.x, pos3.y, zpos3);
                      if ((float)newVal <= 0)
                      {
                          star3.Find("starParticle").gameObject.SetActive(true);
                      }
                  }
              }))
                    ));


                iTween.ValueTo(starparticle3.gameObject, iTween.Hash(
                                    "from", 140f,
                                    "to", 0f,
                                    "time", AnimationTime-0.1f,
                                     "easeType", iTween.EaseType.easeInCubic,
                                    "onupdate", ((Action<object>)(
                              (newVal) =>
                              {
                                  if ((float)newVal >= 0)
                                  {
                                      starparticle3.transform.eulerAngles = new Vector3(0f, 0f, (float)newVal);
                                  }
                              }))
                                    ));
                yield return new WaitForSeconds(0.2f);
                starparticle3.Find("star_trail").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Called by iTween when a star's scale tween ends, with index 1 to 3; it hides that star's
    /// trail and shakes the content panel as an impact effect.
    /// </summary>
    void OnStarAnimationComplete(int CompleteAnimation)
    {
        Transform starPart = null;
        switch (CompleteAnimation)
        {
            case 1:
                starPart = star1.Find("star-active/star_trail");
                break;
            case 2:
                starPart = star2.Find("star-active/star_trail");
                break;
            case 3:
                starPart = star3.Find("star-active/star_trail");
                break;
        }
        // Sorting override is lifted only when the last earned star lands (index equal to
        // LevelStar), because earlier stars are still in flight.
        if (levData.LevelStar == CompleteAnimation)
        {
            StarAnimations.GetComponent<Canvas>().overrideSorting = false;
        }
        starPart.gameObject.SetActive(false);
        iTween.ShakePosition(transform.GetChild(0).gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "speed", 0.05f, "easeType", iTween.EaseType.easeOutCirc));
    }
    /// <summary>
    /// Plain star reveal: for each earned star it shows the outline, plays the star sound 0.3 s
    /// later, then the filled star after another 0.3 s; with no levData one star is shown.
    /// </summary>
    IEnumerator StarAnimation()
    {
        if (levData != null)
        {
            if (levData.LevelStar == 3)
            {
                yield return new WaitForSeconds(0.3f);
                star1.Find("star_levelComplete").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                if (AudioManager.isSoundEnabled)
                {
                    transform.audioSource().PlayOneShot(starSound);
                }
                yield return new WaitForSeconds(0.3f);
                star1.Find("star-active").gameObject.SetActive(true);
                star2.Find("star_levelComplete").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                if (AudioManager.isSoundEnabled)
                {
                    transform.audioSource().PlayOneShot(starSound);
                }
                yield return new WaitForSeconds(0.3f);
                star2.Find("star-active").gameObject.SetActive(true);
                star3.Find("star_levelComplete").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                if (AudioManager.isSoundEnabled)
                {
                    transform.audioSource().PlayOneShot(starSound);
                }
                yield return new WaitForSeconds(0.3f);
                star3.Find("star-active").gameObject.SetActive(true);
            }
            else if (levData.LevelStar == 2)
            {
                yield return new WaitForSeconds(0.3f);
                star1.Find("star_levelComplete").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                if (AudioManager.isSoundEnabled)
                {
                    transform.audioSource().PlayOneShot(starSound);
                }
                yield return new WaitForSeconds(0.3f);
                star1.Find("star-active").gameObject.SetActive(true);
                star2.Find("star_levelComplete").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                if (AudioManager.isSoundEnabled)
                {
                    transform.audioSource().PlayOneShot(starSound);
                }
                yield return new WaitForSeconds(0.3f);
                star2.Find("star-active").gameObject.SetActive(true);
            }
            else
            {
                yield return new WaitForSeconds(0.3f);
                star1.Find("star_levelComplete").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                if (AudioManager.isSoundEnabled)
                {
                    transform.audioSource().PlayOneShot(starSound);
                }
                yield return new WaitForSeconds(0.3f);
                star1.Find("star-active").gameObject.SetActive(true);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            star1.Find("star_levelComplete").gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            if (AudioManager.isSoundEnabled)
            {
                transform.audioSource().PlayOneShot(starSound);
            }
            yield return new WaitForSeconds(0.3f);
            star1.Find("star-active").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs 1 s after enable through Invoke; it only clears the power-in-use flag.
    /// </summary>
    private void SetUnlockOrientation()
    {
        GamePlayUI.instance.isPowerInUse = false;
    }
    public void HandleOnOrientationChangedLevelComplete(ScreenOrientation obj)
    {
    }
    /// <summary>
    /// Sets the score title, pays coins for improved stars, and picks which bottom buttons show for
    /// the current level.
    /// </summary>
    public void SetTitleText()
    {
        if (GameProcess.instance.isHighScore)
        {
            ScoreTitleText.setTextWithID("txt_newbest");
        }
        else
        {
            ScoreTitleText.setTextWithID("txt_score");
        }
        ScoreTitleText.transform.parent.Find("Text-Reward").GetComponent<Text>().text = "0";
        if (!GamePlayUI.withCreator)
        {
            int RandomReward=0;
            // Coins are paid only when the star count beats the count held before this play, so
            // replaying for the same stars gives 0.
            if (levData.LevelStar > GamePlayUI.instance.InitialLevelStar)
            {
                int reward500 = 0;
                if (levData.LevelStar > 2)
                {
                    // Random.Range with ints excludes the upper bound: 3 stars give 36 to 45, 2
                    // stars 26 to 35, 1 star 10 to 20.
                    reward500 = UnityEngine.Random.Range(36, 46);
                }
                else if (levData.LevelStar > 1)
                {
                    reward500 = UnityEngine.Random.Range(26, 36);
                }
                else
                {
                    reward500 = UnityEngine.Random.Range(10, 21);
                }

                if (levData.LevelNo == 40)
                {
                    UserProfile.instance.UpdateCurrentUserType();
                }


                // Only the gap over what this level already paid is granted; e.g. 20 stored
                // earlier and 40 rolled now gives 20 coins, and 40 becomes the stored reward.
                RandomReward = reward500 - levData.CoinRewards;
                UserProfile.instance.UpdateLevelCompleteRewards(levData, reward500);
                levData.CoinRewards = reward500;
                UserProfile.instance.UpdateLevelData(levData, true);
                DataBaseManager.Instance.UpdateUserLevelData(levData);
            }

            ScoreTitleText.transform.parent.Find("Text-Reward").GetComponent<Text>().text = RandomReward.ToString();
            if (RandomReward > 0)
                UserProfile.AddCurrency(RandomReward, false, "Free");
        }
        #region Like Dislike button show-hide code

        Transform btnSetting = transform.Find("LevelComplete-Content/MainContent/Bottom-Panel");

        // Final level: records the game as complete and shows only Share, since there is no next
        // level.
        if (UserProfile.CurrentLevel == UserProfile.TotalLevels)
        {
            PlayerPrefs.SetInt("gameComplete", UserProfile.TotalLevels);
            btnSetting.Find("btn-next").gameObject.SetActive(false);
            btnSetting.Find("btn-rate").gameObject.SetActive(false);
            btnSetting.Find("btn-share").gameObject.SetActive(true);
        }
        else
        {
            btnSetting.Find("btn-next").gameObject.SetActive(true);

            // On listed levels the Rate button replaces Share until the player has rated.
            if (RateUsButtonFrequency.Contains(UserProfile.CurrentLevel) &&
                PlayerPrefs.GetInt("RateUsDone", 0) == 0)
            {
                
                // Level 7 shows Rate only the first time through, with no easy retries and as the
                // furthest unlocked level; any other listed level always qualifies.
                if ((UserProfile.CurrentLevel == 7 && levData.EasyLevelRetry==0 && UserProfile.LastUnlokedLevel == 7) || UserProfile.CurrentLevel != 7)
                {
                    btnSetting.Find("btn-share").gameObject.SetActive(false);
                    btnSetting.Find("btn-rate").gameObject.SetActive(true);
                }
            }
            else
            {
                btnSetting.Find("btn-rate").gameObject.SetActive(false);
                btnSetting.Find("btn-next").gameObject.SetActive(true);
                btnSetting.Find("btn-share").gameObject.SetActive(true);
            }
        }

        // Runs after the branches above, so no earlier choice can show Share when Facebook is not
        // available.
        if (!FacebookManager.Instance.isFacebookAvaiable)
        {
            btnSetting.Find("btn-share").gameObject.SetActive(false);
        }
        btnSetting = null;
        #endregion
    }

    public void EnableMole()
    {
    }

    /// <summary>
    /// Unlocks the next level and episode, calls SetTitleText, starts the score count-up after 1.5
    /// s, then runs OtherPopUpCode 2 s later.
    /// </summary>
    public IEnumerator UpdateLevelData()
    {
        ScoreText.text = "0";
        int CurrentEpisodeLastLevel = 0;
        // The episode's last level is looked up through the episode number of the current level
        // and is used below to detect an episode finish.
        if (UserProfile.CurrentLevel <= UserProfile.TotalLevels)
        {
            LevelUpdated = false;
            CurrentEpisodeLastLevel = UserProfile.instance.AllEpisodeLastLevelDetails
                .Find(Details => Details._episodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel))._lastLevelNumber;
			
            // The next level is unlocked only when the furthest unlocked level is the one just
            // played; e.g. playing level 5 with 5 unlocked sets 6, while replaying level 3 changes
            // nothing.
            if (UserProfile.CurrentLevel == UserProfile.LastUnlokedLevel)
            {
                int x;
                x = UserProfile.CurrentLevel + 1;
                // Clamps to TotalLevels; the check below also keeps the final level from unlocking
                // anything past itself.
                x = x >= UserProfile.TotalLevels ? UserProfile.TotalLevels : x;
                if (UserProfile.CurrentLevel != UserProfile.TotalLevels)
                {
                    LevelUpdated = true;
                    UserProfile.SetLastUnlokedLevel(x);
                    if (EpisodeScreenManager.instance != null)
                    {
                        EpisodeScreenManager.instance.EpisodeData._unlockLevel = true;
                    }
                }
            }


            // Finishing an episode's last level for the first time opens the next episode and
            // stores completion and start timestamps under episode-numbered keys.
            if (UserProfile.CurrentLevel == CurrentEpisodeLastLevel && LevelUpdated)
            {
                if (UserProfile.CurrentLevel != UserProfile.TotalLevels && PlayerPrefs.GetInt("unlockedEpisode", 1) < UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel) && EpisodeScreenManager.instance != null)
                {
                    EpisodeScreenManager.instance.EpisodeData._unlockLevel = true;
                    EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);
                    EpisodeScreenManager.instance.EpisodeData._unlockEpisode = true;
                    //to find episode complete duration 
                    PlayerPrefs.SetString("Episode_" + UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel) + "_CompleteTime", GetCurrentTimeStamp());
                    // to start episode complete duration
                    PlayerPrefs.SetString("Episode_" + UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel) + "_StartTime", GetCurrentTimeStamp());
                }
            }
            else if (UserProfile.CurrentLevel == CurrentEpisodeLastLevel && UserProfile.CurrentLevel == UserProfile.TotalLevels)
            {
                // For the final level, the episode-complete flag is raised only once, guarded by a
                // per-total-levels PlayerPrefs key.
                if (EpisodeScreenManager.instance != null)
                {
                    if (PlayerPrefs.GetInt("LastLevelComplete_" + UserProfile.TotalLevels, 0) == 0)
                    {
                        EpisodeScreenManager.instance.EpisodeData._unlockEpisode = true;
                        PlayerPrefs.SetInt("LastLevelComplete_" + UserProfile.TotalLevels, 1);
                    }
                }
            }
        }
        SetTitleText();
        // Waits 1.5 s so the score count starts after the opening animation.
        yield return new WaitForSeconds(1.5f);
        if (levData != null)
        {
            EnableScoreAnimation = true;

            if (AudioManager.isSoundEnabled)
            {
                transform.audioSource().loop = true;
                transform.audioSource().clip = scoreLoop;
                transform.audioSource().Play();
            }
            // The count-up runs for 1.5 s of real time; Update shows the final score when this
            // time passes.
            ScoreAnimationDuration = Time.realtimeSinceStartup + 1.5f;
            // After 5 s this calls resetStarRotation.
            Invoke("resetStarRotation", 5f);
        }
        yield return new WaitForSeconds(2f);
        OtherPopUpCode();
    }
    void resetStarRotation()
    {
    }

    /// <summary>
    /// DateTime.ToBinary packs the unbiased time into a long, which is stored as a string and can
    /// be read back with DateTime.FromBinary.
    /// </summary>
    string GetCurrentTimeStamp()
    {
        return UnbiasedTime.Instance.Now().ToBinary()+  string.Empty;
    }

    /// <summary>
    /// Shows at most one follow-up popup when online, in priority order: rate-us, then Facebook
    /// login, then a brag check; then it unlocks the buttons.
    /// </summary>
    void OtherPopUpCode()
    {
        if (UserProfile.instance.isInternetAvailable())
        {
            
            // The same list and RateUsDone check used in OnEnable, so the 7 s lock set there
            // matches this popup.
            if (RateUsPopupFrequency.Contains(UserProfile.CurrentLevel) &&
                PlayerPrefs.GetInt("RateUsDone", 0) == 0)
            {
                StackManager.Instance.SpawnUIScreen("ReviewGame", false);
                // Removing the level keeps the popup from reopening during this showing; the list
                // is rebuilt on the next enable.
                RateUsPopupFrequency.Remove(UserProfile.CurrentLevel);
            }
            else if (FacebookManager.Instance.isFacebookAvaiable && FacebookPopupFrequency.Contains(UserProfile.CurrentLevel) &&
                UserProfile.instance.isInternetAvailable() && FacebookManager.Instance.isFBInitialized)
            {
                if (!FacebookManager.Instance.isUserLoggedIn())
                {
                    StackManager.Instance.SpawnUIScreen("FacebookLogin", false);
                }
                else
                {
                    BragFriend();
                }
            }
            else
            {
                BragFriend();
            }
        }
        // Set whether or not any popup appeared, so the buttons always work after this point.
        isLoadAllDetails = true;
    }

    /// <summary>
    /// Offers a brag popup when the player is logged in, listed among the playing friends, past the
    /// last level bragged about and not on the final level.
    /// </summary>
    public void BragFriend()
    {
        PlayerPrefs.SetInt("AllowBrag", 0);
        // Finds the player's own entry among the playing friends; -1 means the player is not in
        // the list and no brag happens.
        int playerDetails = FacebookManager.Instance.lstPlayingFriendsData.FindIndex(f => f.id == FacebookManager.Instance.MeId);
        if (FacebookManager.Instance.isFacebookAvaiable
            && playerDetails > -1
            && UserProfile.instance.isInternetAvailable()
            && UserProfile.CurrentLevel > PlayerPrefs.GetInt("BragLevel", 0)
            && UserProfile.CurrentLevel != UserProfile.TotalLevels)
        {
            // Level number just below the player's stored furthest unlocked level; the current
            // level must be at least this.
            int playerLastLevel = FacebookManager.Instance.lstPlayingFriendsData[playerDetails].LastUnlockedLevel - 1;
            if (FacebookManager.Instance.isUserLoggedIn()
                && UserProfile.CurrentLevel >= playerLastLevel
                && PlayerPrefs.GetInt("AllowBrag", 0) == 0)
            {
                if (FacebookManager.Instance.lstPlayingFriendsData.Count > 1)
                {
                    // Friends whose furthest unlocked level is at or past the current level,
                    // leaving out the player's own entry.
                    List<PlayingFriendsData> aheadFriendsList = FacebookManager.Instance.lstPlayingFriendsData.FindAll(data => data.LastUnlockedLevel >= UserProfile.CurrentLevel && data.id != FacebookManager.Instance.MeId);
                    if (aheadFriendsList.Count > 0)
                    {
                        PlayerPrefs.SetInt("NumberOfBrag", 0);
                        // The popup shows only when some friend stands exactly at the current
                        // level, and BragLevel is then set so the same level does not brag twice.
                        List<PlayingFriendsData> equalFriendsList = FacebookManager.Instance.lstPlayingFriendsData.FindAll(data1 => data1.LastUnlockedLevel == UserProfile.CurrentLevel && data1.id != FacebookManager.Instance.MeId);
                        if (equalFriendsList.Count > 0)
                        {
                            var popup = StackManager.Instance.SpawnUIScreen("Facebook-AheadOfFriends", false);
                            popup.GetComponent<FacebookAheadFriend>().SetAhedadFriendData(UserProfile.CurrentLevel, false);
                            PlayerPrefs.SetInt("BragLevel", UserProfile.CurrentLevel);
                        }
                    }
                    else
                    {
                        // With nobody ahead, BragLevel is recorded only on the first such
                        // completion, while NumberOfBrag stays 1 until a brag list or a lone
                        // player resets it.
                        if (PlayerPrefs.GetInt("NumberOfBrag", 0) == 0)
                        {
                            PlayerPrefs.SetInt("BragLevel", UserProfile.CurrentLevel);
                        }
                        PlayerPrefs.SetInt("NumberOfBrag", 1);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("NumberOfBrag", 0);
                }
            }
        }
    }
    /// <summary>
    /// Plays the popup sound and shows the level particle in front of the content at z -50.
    /// </summary>
    public void OnCompleteTransition()
    {
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(popupparticle);
        }
        // The z offset of -50 puts the particle in front of the screen content.
        Levelparticle.GetComponent<RectTransform>().anchoredPosition3D    = new Vector3(0, 0,-50);
        Levelparticle.gameObject.SetActive(true);
    }

    #region Like-Dislike Methods
    /// <summary>
    /// Makes like and dislike a single choice per showing; OnDisable clears it and restores the
    /// disabled sprites and idle animations.
    /// </summary>
    private bool isLevelStatusReceived;

    /// <summary>
    /// The first tap wins: it shows the active sprite, stops both button animations and stores 1
    /// for this level; later taps of either button are ignored.
    /// </summary>
    public void OnLikeLevelButtonPressed()
    {
        if (!isLevelStatusReceived)
        {
            isLevelStatusReceived = true;
            if (AudioManager.isSoundEnabled)
            {
                GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
            }
            buttonLike.GetComponent<Image>().sprite = imgLike;
            buttonLike.GetComponent<Animator>().enabled = false;
            buttonDislike.GetComponent<Animator>().enabled = false;
            UserProfile.instance.SetLevelLikeStatus(UserProfile.CurrentLevel, 1);
        }
    }

    public void OnDislikeLevelButtonPressed()
    {
        if (!isLevelStatusReceived)
        {
            isLevelStatusReceived = true;
            if (AudioManager.isSoundEnabled)
            {
                GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
            }
            buttonDislike.GetComponent<Image>().sprite = imgDislike;
            buttonLike.GetComponent<Animator>().enabled = false;
            buttonDislike.GetComponent<Animator>().enabled = false;
            UserProfile.instance.SetLevelLikeStatus(UserProfile.CurrentLevel, -1);
        }
    }
    #endregion
    /// <summary>
    /// Moves to the next level and closes the screen 0.5 s after the tap animation; both episode
    /// branches advance the level the same way.
    /// </summary>
    public void OnNextButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput && isLoadAllDetails)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            if (EpisodeScreenManager.instance != null)
            {
                EpisodeScreenManager.instance.EpisodeData._callBoostScreen = true;
            }
            else
            {
                // With no episode screen, the boost request is kept in PlayerPrefs instead of the
                // episode data.
                if (PlayerPrefs.GetInt("LaunchBoost") == 0)
                {
                    PlayerPrefs.SetInt("LaunchBoost", 1);
                }
            }
            // For normal play the level does not go past TotalLevels; creator mode always adds one
            // and stores the level name.
            if (EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode)
            {
                if (!GamePlayUI.withCreator)
                {
                    // When no unlock happened, the episode number is updated from the new level so
                    // the episode screen follows a replay.
                    if (UserProfile.CurrentLevel + 1 <= UserProfile.TotalLevels)
                    {
                        UserProfile.SetCurrentLevel(UserProfile.CurrentLevel + 1);
                        if (!LevelUpdated && EpisodeScreenManager.instance != null)
                        {
                            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel);
                        }

                    }
                }
                else
                {
                    UserProfile.SetCurrentLevel(UserProfile.CurrentLevel + 1);
                    UserProfile.LevelName = UserProfile.CurrentLevel.ToString();
                }
            }
            else
            {
                if (!GamePlayUI.withCreator)
                {
                    if (UserProfile.CurrentLevel + 1 <= UserProfile.TotalLevels)
                    {
                        UserProfile.SetCurrentLevel(UserProfile.CurrentLevel + 1);
                        if (!LevelUpdated && EpisodeScreenManager.instance != null)
                        {
                            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel);
                        }
                    }
                    
                }
                else
                {
                    UserProfile.SetCurrentLevel(UserProfile.CurrentLevel + 1);
                    UserProfile.LevelName = UserProfile.CurrentLevel.ToString();
                }
            }
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
            // Closing is delayed 0.5 s so the button tap animation can finish first.
            Invoke("OnClose", 0.5f);
        }
    }

    /// <summary>
    /// Only works after isLoadAllDetails is set, then opens the review page 0.5 s later.
    /// </summary>
    public void OnrateClick(Transform clickedButton)
    {
        if (InputController.canInput && isLoadAllDetails)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Pink_button_type_1);
            Invoke("Onrate", 0.5f);
        }
    }

    void Onrate()
    {
        UserProfile.instance.OpenApplicationReviewPage();
    }
    /// <summary>
    /// Counts the score up while EnableScoreAnimation is set and ScoreAnimationDuration has not
    /// passed, then snaps to the final value and stops the loop sound.
    /// </summary>
    private void Update()
    {
        if (EnableScoreAnimation)
        {
            if (CurrentScoreToUpdate < GameProcess.instance.TotalLevelScore)
            {
                if (Time.realtimeSinceStartup < ScoreAnimationDuration)
                {
                    // Each frame moves the shown value by a fraction deltaTime of the remaining
                    // gap; e.g. at 60 fps from 0 toward 6000 the first frame shows 100, and the
                    // int cast truncates.
                    int a = (int)Mathf.Lerp(CurrentScoreToUpdate,
                        GameProcess.instance.TotalLevelScore, Time.deltaTime);
                    ScoreText.text         = a.ToString("##,#", CultureInfo.InvariantCulture);
                    CurrentScoreToUpdate = a;
                }
                else
                {
                    EnableScoreAnimation = false;
                    transform.audioSource().loop = false;
                    transform.audioSource().Stop();
                    // The "##,#" format with invariant culture groups thousands with commas, e.g.
                    // 12345 shows as 12,345.
                    ScoreText.text = GameProcess.instance.TotalLevelScore.ToString("##,#", CultureInfo.InvariantCulture);
                }
            }
        }
    }

    #region Share via Facebook
    /// <summary>
    /// Only works after isLoadAllDetails is set; the share flow starts 0.5 s after the tap
    /// animation.
    /// </summary>
    public void OnShareButtonPressed(Button clickedButton)
    {
        if (InputController.canInput && isLoadAllDetails)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_1);
            Invoke("ShareButtonClickCalled", 0.5f);
        }
    }

    /// <summary>
    /// Offline opens the connection popup in connection-error mode; online it shares at once when
    /// logged in, or asks for login and lets OnLoginCompleted finish the share.
    /// </summary>
    void ShareButtonClickCalled()
    {
        if (!UserProfile.instance.isInternetAvailable())
        {
            GameObject ui = StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f);
            ui.GetComponent<LoginToFacebook>().isConnectionCalled = false;
        }
        else
        {
            isShareButtonClick = true;

            if (FacebookManager.Instance.isUserLoggedIn())
            {
                ShareDialogCalled();
            }
            else
            {
                StackManager.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f);
            }
        }
    }

    /// <summary>
    /// After a successful login the like/dislike container is moved for orientation and login
    /// state, and a pending share continues 0.5 s later.
    /// </summary>
    private void OnLoginCompleted(bool isSuccess)
    {
        if (isSuccess)
        {
            var orientation = OrientationDetector.Instance.currentOrientation;
            if(orientation == ScreenOrientation.LandscapeLeft)
            {
                buttonLike.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-500,-130);
            }
            else if (FacebookManager.Instance.isUserLoggedIn())
            {
                buttonLike.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -340);
            }
            else
            {
                buttonLike.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -300);
            }
            
            if (isShareButtonClick)
            {
                Invoke("ShareDialogCalled", 0.5f);
            }
        }
        // Cleared on success and on failure, so a later login elsewhere does not start a share.
        isShareButtonClick = false;
    }

    /// <summary>
    /// Opens the share dialog with a banner picked at random from the pool for the level's
    /// objective value; status 1 marks the dialog as opened.
    /// </summary>
    private void ShareDialogCalled()
    {
        if (FacebookManager.Instance.isUserLoggedIn())
        {
            facebooksharestatus = 1;

            int thisLevelObjectivenumber = (int)GamePlayUI.instance.thisLevelObjective;
            
            // Objective values 5, 6 and 7 share one pool, 2 and 4 have their own, and any other
            // value uses the default pool.
            int fileNumber = 1;
            List<int> lstBoolNumber;
            switch (thisLevelObjectivenumber)
            {
                case 5:
                case 6:
                case 7:
                    lstBoolNumber = new List<int>() { 1, 17 };
                    break;
                case 2: lstBoolNumber = new List<int>() { 4,7,9,11,14,15,16 }; break;
                case 4: lstBoolNumber = new List<int>() { 5, 8, 10, 14, 15 }; break;
                default:lstBoolNumber = new List<int>() { 2, 3, 6, 12, 13 }; break;
            }
            // Random.Range with ints excludes the upper bound, so the index always falls inside
            // the chosen pool.
            int randomnumber = UnityEngine.Random.Range(0, lstBoolNumber.Count);
            if(randomnumber > -1)
            {
                fileNumber = lstBoolNumber[randomnumber];
            }

            string ImagePath = FacebookManager.Instance.FBBanner_Path + "level_completed_banner_" + fileNumber + ".jpg";

            // OnShareCompleted receives the result and moves the status to 2 only when the share
            // went through.
            FacebookManager.Instance.ShareMessage
            (
             "Level " + UserProfile.CurrentLevel + " Completed",
                "I've completed Level " + UserProfile.CurrentLevel +
                " in Gummy Paradise by LannoLin!", FacebookManager.Instance.FBStoreLink, ImagePath,
             OnShareCompleted
            );
        }
    }

    /// <summary>
    /// A completed share is logged here with status 2; an unfinished one is logged in OnDisable.
    /// </summary>
    private void OnShareCompleted(bool isDone)
    {
        if (isDone)
        {
            facebooksharestatus = 2;
            DataBaseManager.Instance.InsertSharingData("LevelComplete", "Facebook", false, true);
        }
    }
    #endregion


    /// <summary>
    /// While popups are still pending the back action is refused by returning false; otherwise the
    /// hard-level particle and the Facebook panel are closed first.
    /// </summary>
    public bool OnBackButton()
    {
        if (isLoadAllDetails)
        {
            GetComponent<ResetHardLevelDesign>().txtHardParticle.SetActive(false);
            transform.Find("LevelComplete-Content/FacebookContainer").GetComponent<FacebookPanel>().ExitFacebookPanel();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Closes through the screen stack 0.5 s after the tap animation, the same path Next uses.
    /// </summary>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput && isLoadAllDetails)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed();
    }

    /// <summary>
    /// Puts the screen back in its start state for the next showing: stars parked offscreen and
    /// hidden, buttons reset, event handlers removed and shared score values cleared.
    /// </summary>
    private void OnDisable()
    {
        isLoadAllDetails = false;
        // Star one is parked at a different spot from stars two and three; the fly-in tweens move
        // them from here each showing.
        star1.Find("star-active").GetComponent<RectTransform>().anchoredPosition = new Vector2(-330, -694);
        star2.Find("star-active").GetComponent<RectTransform>().anchoredPosition = new Vector2(-900, -1300);
        star3.Find("star-active").GetComponent<RectTransform>().anchoredPosition = new Vector2(-900, -1300);
        StopCoroutine("StarAnimationnew");
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
        // Stops the count-up so Update does not write the score while the screen is hidden.
        CurrentScoreToUpdate = 0;
        EnableScoreAnimation = false;
        if (GamePlayUI.instance != null)
        {
            GamePlayUI.instance.ShowPauseButton(0f);
        }
        Levelparticle.gameObject.SetActive(false);
        isLevelStatusReceived = false;
        buttonLike.GetComponent<Image>().sprite = imgLikeDisabled;
        buttonDislike.GetComponent<Image>().sprite = imgDislikeDisabled;
        buttonLike.GetComponent<Animator>().enabled = true;
        buttonDislike.GetComponent<Animator>().enabled = true;
        star1.Find("star-active").gameObject.SetActive(false);
        star2.Find("star-active").gameObject.SetActive(false);
        star3.Find("star-active").gameObject.SetActive(false);
        OrientationDetector.OnOrientationChanged -= HandleOnOrientationChangedLevelComplete;
        // The high-score flag and level score are cleared here, so the next level starts from
        // zero.
        GameProcess.instance.isHighScore = false;
        GameProcess.instance.TotalLevelScore = 0;
        // Status 1 means the share dialog opened but never completed, so it is logged as not
        // completed.
        if (facebooksharestatus == 1) {
            DataBaseManager.Instance.InsertSharingData("LevelComplete", "Facebook", false, false);
        }
        OrientationDetector.Instance.UnlockOrientation(true);
    }
}
