/*
 * Shows the time-limited chest rewards (gold, silver, wood) for the episode that holds the last
 * unlocked level, with a countdown and animated cat and rabbit reactions. OnEnable writes the gold
 * and silver hour limits from PlayerPrefs into that episode's reward entries. CheckTimer then
 * turns a stored per-episode start timestamp into remaining seconds for each hour limit, picks the
 * tier to show, and starts the SetContainerselected and StartTimer coroutines.
 * SetContainerselected redraws the reward items, chest visuals and character reactions, while
 * StartTimer ticks the countdown once per second. Chest taps and app resume rerun CheckTimer, and
 * the Spine Complete handlers chain each character's animations afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class EpisodeRewardManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake or OnEnable only while empty and cleared in OnDisable, so a disabled panel
    /// releases it and the next enabled one takes it.
    /// </summary>
    public static EpisodeRewardManager instance;

    /// <summary>
    /// Per-episode reward tiers; OnEnable overwrites the hours of the gold and silver entries, so
    /// the hour limits stored here are only defaults until then.
    /// </summary>
    public EpisodeCompleteReward RewardsDetails;

    public Text timerText;

    /// <summary>
    /// Tier currently shown. It survives between CheckTimer calls, so CheckTimer auto-selects only
    /// while it is null; chest taps replace it.
    /// </summary>
    RewardTimerDetails RewardDataToDisplay = null;

    
    public Transform TreasureContainer;

    public Transform TreasureImgContainer;

    public Transform TreasureRewardContainer;

    public Transform RewardContent;

    public Sprite selectedContainer;
    public Sprite regularContainer;

    /// <summary>
    /// Remaining seconds keyed by a tier's hour limit; tiers sharing an hour limit share one entry.
    /// Rebuilt by CheckTimer and lowered by one each second by StartTimer.
    /// </summary>
    Dictionary <int, double> TimerDetails = new Dictionary<int, double>();


    /// <summary>
    /// The episode's tier list as returned by GetRewardsForEpisode; its order matters because every
    /// Find on it picks the first match.
    /// </summary>
    List<RewardTimerDetails> RewardDetails;

    List<Sprite> RewardSprites = new List<Sprite>();

    /// <summary>
    /// Starts as gold, so a first display of the gold tier skips the flash rays and popup sound in
    /// SetContainerselected.
    /// </summary>
    treasureType lastSelectedTreasure = treasureType.gold;

    public Transform Cat;

    public Transform Rabbit;   

    public Transform FlashRays;   

    /// <summary>
    /// Fetched in Start; SetContainerselected only uses them after its 0.15 s wait, by which time
    /// Start has run even though OnEnable started the coroutine first.
    /// </summary>
    SkeletonAnimation CatskeletonAnimation;
    SkeletonAnimation RabbitskeletonAnimation;
    

    public AudioClip popupSound;

    [Header("CatSounds")]
    public AudioClip cat_happySound;

    public AudioClip cat_happyVoice;

    public AudioClip cat_pointing;

    public AudioClip cat_happyNormal;

    [Header("RabbitSounds")]
    public AudioClip rabbit_happyJump;
    public AudioClip rabbit_dance;
    public AudioClip rabbit_excitedJump;
    public AudioClip rabbit_legsClapping;
    public AudioClip rabbit_pointing;


    /// <summary>
    /// Read in OnDisable only when the episode data does not ask for the treasure animation.
    /// </summary>
    [HideInInspector]
    public bool DoCallLevelTransition;

    /// <summary>
    /// Countdown for the shown tier, copied from TimerDetails when StartTimer begins.
    /// </summary>
    double timerRemaining;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Serializes the clock as DateTime.ToBinary in decimal text; ReadTimestamp reverses this with
    /// Convert.ToInt64 and DateTime.FromBinary.
    /// </summary>
    public string GetCurrentTimeStamp()
    {
        return UnbiasedTime.Instance.Now().ToBinary().ToString();
    }

    public DateTime GetCurrentTime()
    {
        return UnbiasedTime.Instance.Now();
    }

    void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }

        int CurrentEpisodeNumber = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;

        // Hour limits are only written for episodes after the first, and only for the episode that
        // holds the last unlocked level.
        if (CurrentEpisodeNumber > 1 && CurrentEpisodeNumber == UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel))
        {
            if (RewardsDetails != null)
            {
                // Defaults: gold 72 hours and silver 48 more, that is 120.
                var gold = 72;
                var silver = gold + 48;

                //set gold and silver reward days
                if (!PlayerPrefs.HasKey("Episode_" + CurrentEpisodeNumber + "_UnlockRewards_Gold"))
                {
                    //old flow where everyone will share same playerpref to store number of days
                    gold = PlayerPrefs.GetInt("EpisodeUnlockReward_Gold", 72);

                    // First visit for this episode: values come from the shared keys and are
                    // copied to per-episode keys below, so later changes to the shared keys no
                    // longer affect it. Silver's fallback follows the shared gold value: a stored
                    // gold of 60 with no stored silver gives 108.
                    var dfd = gold + 48;

                    silver = PlayerPrefs.GetInt("EpisodeUnlockReward_Silver", dfd);

                    //Save to a new version to track days according to episodes
                    PlayerPrefs.SetInt("Episode_" + CurrentEpisodeNumber + "_UnlockRewards_Gold", gold);

                    PlayerPrefs.SetInt("Episode_" + CurrentEpisodeNumber + "_UnlockRewards_Silver", silver);               
                }
                else 
                {
                    // gold is still 72 here, so the silver fallback is always 120, not the
                    // per-episode gold plus 48.
                    var set = gold + 48;

                    gold = PlayerPrefs.GetInt("Episode_" + CurrentEpisodeNumber + "_UnlockRewards_Gold", 72);

                    silver = PlayerPrefs.GetInt("Episode_" + CurrentEpisodeNumber + "_UnlockRewards_Silver", set);                   
                }

                // Requires an entry for this episode in RewardData, since rewardDetails is read
                // straight from the outer Find. The inner Find only serves to visit every tier:
                // its predicate writes hours for gold and silver and always returns false, so it
                // returns null and wood tiers keep their hours.
                RewardsDetails.RewardData.Find(o => o.episodeID == CurrentEpisodeNumber).rewardDetails.Find(
                    o =>
                    {
                        switch (o.rewardType)
                        {
                            case treasureType.gold:
                                o.hours = gold;
                                break;

                            case treasureType.silver:
                                o.hours = silver;
                                break;
                        }
                        return false;
                    }
                    );
            }
        }

        // Runs whether or not the hour limits were rewritten above.
        DisplayTreasureBox();
    }

    void Start()
    {
        // Start follows the first OnEnable, so these handlers are attached after the first
        // CheckTimer has already started its coroutines.
        CatskeletonAnimation = Cat.GetComponent<SkeletonAnimation>();
        RabbitskeletonAnimation = Rabbit.GetComponent<SkeletonAnimation>();

        CatskeletonAnimation.state.Complete += CatskeletonAnimation_state_Complete;
        RabbitskeletonAnimation.state.Complete += RabbitskeletonAnimation_state_Complete;
    }

    /// <summary>
    /// Null checks let this run before Start has fetched the skeletons; afterwards each Complete
    /// handler moves the character from pointing to idle and back again.
    /// </summary>
    void StartCatRabbitRewardPointing()
    {
        if (RabbitskeletonAnimation != null)
        {
            // Clearing first keeps only track 0 playing; the Complete handlers identify the
            // finished animation by comparing state.ToString() with a single name.
            RabbitskeletonAnimation.state.ClearTracks(); 
            RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Reward_Pointing", false);
            PlaySoundsForAnimation(rabbit_pointing);
        }

        if (CatskeletonAnimation != null)
        {
            CatskeletonAnimation.state.ClearTracks(); 
            CatskeletonAnimation.state.SetAnimation(0, "Cat_Reward_Pointing", false);
            PlaySoundsForAnimation(cat_pointing);
        }
    }

    /// <summary>
    /// Plays a reaction per tier. The rabbit's jumps return to idle through its handler, while gold
    /// first runs the dance pose, loop and reverse; the cat loops Excited_Jump and Dance until its
    /// handler sees two completions.
    /// </summary>
    void StartHappJumpForRabbitAndCat(treasureType selectedChest)
    {
        switch(selectedChest)
        {
            case treasureType.wood:
                {
                    RabbitskeletonAnimation.state.ClearTracks(); 
                    RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Happy_Jump", false);
                    PlaySoundsForAnimation(rabbit_happyJump);
                    PlaySoundsForAnimation(rabbit_legsClapping);
                    // The legs-clapping clip plays at once and again 0.2 s later, giving two
                    // claps.
                    StartCoroutine(PlaySoundsWithDelay(rabbit_legsClapping, 0.2f));

                    CatskeletonAnimation.state.ClearTracks(); 
                    CatskeletonAnimation.state.SetAnimation(0, "Cat_Reward_Normal_Happy", false);
                    PlaySoundsForAnimation(cat_happyNormal);
                }
                break;

            case treasureType.silver:
                {
                    RabbitskeletonAnimation.state.ClearTracks(); 
                    RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Excited_Jump", false);
                    PlaySoundsForAnimation(rabbit_excitedJump);

                    CatskeletonAnimation.state.ClearTracks(); 
                    CatskeletonAnimation.state.SetAnimation(0, "Cat_Excited_Jump", true);
                    PlaySoundsForAnimation(cat_happySound);
                }
                break;

            case treasureType.gold:
                {
                    RabbitskeletonAnimation.state.ClearTracks(); 
                    RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Pose", false);
                    PlaySoundsForAnimation(rabbit_dance);

                    CatskeletonAnimation.state.ClearTracks(); 
                    CatskeletonAnimation.state.SetAnimation(0, "Cat_Dance", true);
                    PlaySoundsForAnimation(cat_happyVoice);
                }
                break;
        }
    }

    /// <summary>
    /// Plays nothing while the AudioManager sound setting is off; PlayOneShot lets several clips
    /// overlap on one source instead of cutting each other off.
    /// </summary>
    public void PlaySoundsForAnimation(AudioClip clipToPlay)
    {
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(clipToPlay);
        }                
    }

    /// <summary>
    /// The sound setting is checked when the delay ends, not when it starts.
    /// </summary>
    IEnumerator PlaySoundsWithDelay(AudioClip clipToPlay, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(clipToPlay);
        }      
    }

    /// <summary>
    /// Rabbit flow: pointing leads to looping idle, and after the fourth idle completion it points
    /// again; jumps and the end of the dance return to idle, and the gold dance runs pose, loop and
    /// reverse in turn.
    /// </summary>
    void RabbitskeletonAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Rabbit_Reward_Pointing"))
        {
            RabbitskeletonAnimation.state.ClearTracks();
            RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
        }

        // loopCount counts completions of the looping entry, so pointing repeats after every four
        // idle cycles.
        if (loopCount == 4 && state.ToString().Equals("Rabbit_Idle_Breathing"))
        {
            RabbitskeletonAnimation.state.ClearTracks();
            RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Reward_Pointing", false);
        }

        if (state.ToString().Equals("Rabbit_Happy_Jump") || state.ToString().Equals("Rabbit_Excited_Jump") || state.ToString().Equals("Rabbit_Dance_Reverse"))
        {
            RabbitskeletonAnimation.state.ClearTracks();
            RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
        }

        if (state.ToString().Equals("Rabbit_Dance_Pose"))
        {
            RabbitskeletonAnimation.state.ClearTracks();
            RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Loop", false);
        }
        else if (state.ToString().Equals("Rabbit_Dance_Loop"))
        {
            RabbitskeletonAnimation.state.ClearTracks();
            RabbitskeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Reverse", false);
        }
    }

    /// <summary>
    /// Cat flow mirrors the rabbit: pointing leads to idle and idle returns to pointing after four
    /// completions; the normal happy animation returns to idle at once, while the looping excited
    /// jump and dance return after their second completion.
    /// </summary>
    void CatskeletonAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Cat_Reward_Pointing"))
        {
            CatskeletonAnimation.state.ClearTracks();
            CatskeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
        }

        if (loopCount == 4 && state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink"))
        {
            CatskeletonAnimation.state.ClearTracks();
            CatskeletonAnimation.state.SetAnimation(0, "Cat_Reward_Pointing", false);
        }

        if (state.ToString().Equals("Cat_Reward_Normal_Happy") 
            || (state.ToString().Equals("Cat_Excited_Jump") && loopCount == 2) 
            || (state.ToString().Equals("Cat_Dance") && loopCount == 2))
        {
            CatskeletonAnimation.state.ClearTracks();
            CatskeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
        }
    }

    void OnDestroy()
    {
        // Detaches the handlers added in Start.
        CatskeletonAnimation.state.Complete -= CatskeletonAnimation_state_Complete;
        RabbitskeletonAnimation.state.Complete -= RabbitskeletonAnimation_state_Complete;
    }

    void OnDisable()
    {
        // Hands control back to EpisodeScreenManager: the treasure animation coroutine takes
        // precedence, otherwise the level is centred when DoCallLevelTransition is set.
        if (EpisodeScreenManager.instance.EpisodeData._ShowTreasureAnim)
        {
            EpisodeScreenManager.instance.StartCoroutine("AfterTreasureBoxAnimationComplete");
        }
        else if(DoCallLevelTransition)
        {
            EpisodeScreenManager.instance.CallBringthisLevelToCenter();
        }

        // Cleared so the next OnEnable claims the static reference again.
        instance = null;
    }

    public void DisplayTreasureBox()
    {
        // All the work, including tier choice and restarting both coroutines, happens in
        // CheckTimer.
        CheckTimer();
    }

    public void CheckTimer()
    {
        // String-based StopCoroutine only stops coroutines started by name, which is why
        // StartTimer is started with a string below; this keeps a single countdown running across
        // repeated calls.
        StopCoroutine("StartTimer");

        int CurrentlyVisisbleEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);

        // Nothing is refreshed unless the shown episode holds the last unlocked level, so panels
        // for other episodes keep their previous state.
        if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == CurrentlyVisisbleEpisode)
        {
            RewardDetails = instance.GetRewardsForEpisode(EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);

            TimerDetails.Clear();

            if (RewardDetails != null && RewardDetails.Count > 0)
            {
                RewardDetails.ForEach(o =>
                {
                    // Tiers with 0 hours get no timer entry and so never count down.
                    if (o.hours != 0)
                    {
                        if (!TimerDetails.ContainsKey(o.hours))
                        {
                            // Each call may also record the episode start time through
                            // CurrentEpisodeStartTimer.
                            var interruptedTi = instance.GetRemainingTimeForEpisode(EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, o.hours);

                            TimerDetails.Add(
                                o.hours,
                                instance.GetRemainingTimeForEpisode(EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, o.hours)
                            );

                            // 0 means the tier's window has passed and -1 means no start time;
                            // either way the gold or silver chest fades to half alpha and stops
                            // taking taps. Example: started 100 hours ago with gold 72 and silver
                            // 120, gold fades and silver has 20 hours left.
                            if (interruptedTi <= 0)
                            {
                                switch (o.rewardType)
                                {
                                    case treasureType.gold:
                                        TreasureContainer.Find("reward-gold").GetComponent<Image>().raycastTarget = false;
                                        TreasureContainer.Find("reward-gold").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                                        break;

                                    case treasureType.silver:
                                        TreasureContainer.Find("reward-silver").GetComponent<Image>().raycastTarget = false;
                                        TreasureContainer.Find("reward-silver").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // A tier whose hour limit was already seen only refreshes the shared
                            // value; its chest is not faded here.
                            TimerDetails[o.hours] = instance.GetRemainingTimeForEpisode(EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, o.hours);
                        }
                    }
                }
                );
            }

            // Auto-selection: the first entry in dictionary order with time left wins, and more
            // valuable chests are faded. In the example, 72 has 0 left and 120 has 72000 s, so
            // silver is chosen and gold faded.
            if (RewardDataToDisplay == null)
            {
                foreach (var data in TimerDetails)
                {
                    if (data.Value > 0)
                    {
                        // With duplicate hour limits, Find returns the first tier in the list with
                        // that limit.
                        RewardDataToDisplay = RewardDetails.Find(o => o.hours == data.Key);

                        if (RewardDataToDisplay.rewardType == treasureType.silver)
                        {
                            TreasureContainer.Find("reward-gold").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                            TreasureContainer.Find("reward-gold").GetComponent<Image>().raycastTarget = false;
                        }
                        else if (RewardDataToDisplay.rewardType == treasureType.wood)
                        {
                            TreasureContainer.Find("reward-gold").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                            TreasureContainer.Find("reward-gold").GetComponent<Image>().raycastTarget = false;

                            TreasureContainer.Find("reward-silver").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
                            TreasureContainer.Find("reward-silver").GetComponent<Image>().raycastTarget = false;
                        }
                        break;
                    }
                }

                // If no timer has time left, the wood tier is shown; Find returns null when the
                // list has no wood tier.
                if(RewardDataToDisplay == null)
                {
                    RewardDataToDisplay = RewardDetails.Find(o => o.rewardType == treasureType.wood);
                }
            }

            // Both are started by name so that the StopCoroutine call above can stop StartTimer.
            StartCoroutine("SetContainerselected");
            StartCoroutine("StartTimer"); 
        }
    }

    /// <summary>
    /// Redraws the panel for RewardDataToDisplay after a short pause: reward items, chest images
    /// and animator flags, selected background, timer position and the character reaction.
    /// </summary>
    IEnumerator SetContainerselected()
    {
        if(RewardDataToDisplay != null)
        {
            if(lastSelectedTreasure != RewardDataToDisplay.rewardType)
            {
                lastSelectedTreasure = RewardDataToDisplay.rewardType;

                // Switching the rays off and on across a frame puts them through a disable and
                // enable cycle, which happens only when the selected tier changes.
                FlashRays.gameObject.SetActive(false);

                yield return new WaitForEndOfFrame();

                FlashRays.gameObject.SetActive(true);

                PlaySoundsForAnimation(popupSound);
            }

            yield return new WaitForSeconds(0.15f);

            GameObject Panel1 = TreasureRewardContainer.Find("panel-1").gameObject;
            GameObject Panel2 = TreasureRewardContainer.Find("panel-2").gameObject;

            //Destroy the existing child elements

            foreach (Transform child in Panel1.transform)
            {
                // Destroy is deferred to the end of the frame, so removing children while
                // enumerating the transform does not disturb the loop.
                Destroy (child.gameObject);
            }


            foreach (Transform child in Panel2.transform)
            {
                Destroy (child.gameObject);
            }


            if(RewardDataToDisplay != null)
            {
                //Set Reward details
                int i = 1;

                // Items alternate between panels: odd positions go to panel-1 and even to panel-2,
                // so three items put reward-1 and reward-3 in panel-1 and reward-2 in panel-2.
                foreach (RewardDetails data in RewardDataToDisplay.rewardData)
                {
                    // Clones the RewardContent template; the SetActive(true) further down makes
                    // each copy visible whatever the template's own active state.
                    GameObject RewardItem = Instantiate(RewardContent.gameObject) as GameObject;

                    if(i % 2 == 0)
                        RewardItem.transform.SetParent(Panel2.transform);
                    else
                        RewardItem.transform.SetParent(Panel1.transform);

                    RewardItem.name = "reward-" + i;

                    RewardItem.transform.localScale = Vector3.one;

                    RewardItem.transform.Find("txt-reward").GetComponent<Text>().text = data.Value+string.Empty;

                    // The image is looked up by the item's Id; without a match the clone keeps the
                    // template's sprite.
                    RewardImageManager rewardImage = UserProfile.instance.rewardimageslist.rewardImages.Find(o => o.rewardType == data.Id);

                    if(rewardImage != null && rewardImage.rewardImage != null)
                    {
                        RewardItem.transform.Find("img-reward").GetComponent<Image>().sprite = rewardImage.rewardImage;
                    }
                    RewardItem.SetActive(true);


                    i++;
                }

            }

            //set images chests based in selected reward
            TreasureImgContainer.Find("reward-gold").gameObject.SetActive(RewardDataToDisplay.rewardType == treasureType.gold ? true : false);
            TreasureImgContainer.Find("reward-silver").gameObject.SetActive(RewardDataToDisplay.rewardType == treasureType.silver ? true : false);
            TreasureImgContainer.Find("reward-wood").gameObject.SetActive(RewardDataToDisplay.rewardType == treasureType.wood ? true : false);

            // Only the selected chest's animator gets chestEnable set to true.
            TreasureContainer.Find("reward-gold").GetChild(0).GetComponent<Animator>().SetBool("chestEnable",RewardDataToDisplay.rewardType == treasureType.gold ? true : false);
            TreasureContainer.Find("reward-silver").GetChild(0).GetComponent<Animator>().SetBool("chestEnable",RewardDataToDisplay.rewardType == treasureType.silver ? true : false);
            TreasureContainer.Find("reward-wood").GetChild(0).GetComponent<Animator>().SetBool("chestEnable",RewardDataToDisplay.rewardType == treasureType.wood ? true : false);

            //set background color red for selected treasure container
            TreasureContainer.Find("reward-gold").GetComponent<Image>().overrideSprite = RewardDataToDisplay.rewardType == treasureType.gold ? selectedContainer : regularContainer;
            TreasureContainer.Find("reward-silver").GetComponent<Image>().overrideSprite = RewardDataToDisplay.rewardType == treasureType.silver ? selectedContainer : regularContainer;
            TreasureContainer.Find("reward-wood").GetComponent<Image>().overrideSprite = RewardDataToDisplay.rewardType == treasureType.wood ? selectedContainer : regularContainer;

            // The timer panel slides over 0.5 s to a local y that depends on the tier and, for
            // gold and silver, on this object's name.
            if(RewardDataToDisplay.rewardType == treasureType.wood)
            {
                iTween.MoveTo(timerText.transform.parent.gameObject,iTween.Hash("isLocal",true,"y",229f,"time",0.5f));
            }
            else
            {
                if(name.Contains("EpisodeUnlockRewards_text"))
                {
                    iTween.MoveTo(timerText.transform.parent.gameObject,iTween.Hash("isLocal",true,"y",345f,"time",0.5f));
                }
                else
                {
                    //Show timer above the text
                    iTween.MoveTo(timerText.transform.parent.gameObject,iTween.Hash("isLocal",true,"y",300f,"time",0.5f));
                }
            }

            // The reaction starts only after the 0.15 s pause above.
            StartHappJumpForRabbitAndCat(RewardDataToDisplay.rewardType);
        }
    }

    /// <summary>
    /// The argument must match a treasureType name such as "gold"; taps on the tier already shown,
    /// or while input is blocked, are ignored. A tier must already be shown, since its type is read
    /// first.
    /// </summary>
    public void OnTreasureContainerTap(string TreasureBoxtype)
    {
        if (InputController.canInput && !RewardDataToDisplay.rewardType.ToString().Equals(TreasureBoxtype))
        {
            RewardDataToDisplay = RewardDetails.Find(o => o.rewardType.ToString() == TreasureBoxtype);
            // Blocks input for 1.5 s so repeated taps cannot restart the panel while it animates.
            InputController.Instance.DisableInputForDelay(1.5f);

                //Start Countdown
            if(RewardDataToDisplay != null)
            {
                // RewardDataToDisplay is now set, so CheckTimer skips auto-selection and redraws
                // for the tapped tier; if no tier matched, it stays null and the next CheckTimer
                // auto-selects.
                CheckTimer();
            }
        }
    }

    void ShowDebugMessage(string message)
    {
    }

    /// <summary>
    /// Counts down the shown tier's seconds once per second; a tier without a TimerDetails entry,
    /// such as one with 0 hours, gets no countdown.
    /// </summary>
    IEnumerator StartTimer()
    {
        if (RewardDataToDisplay != null && TimerDetails.ContainsKey(RewardDataToDisplay.hours))
        {
            timerRemaining = TimerDetails [RewardDataToDisplay.hours];

            // The separate timer label is shown only while the English locale is active.
            timerText.transform.parent.Find("txt-timer_txt").gameObject.SetActive(LocaleManager.Instance.currentLocale.languageName == "English" ? true : false);

            // The countdown runs only when the stored finished hours for the episode, defaulting
            // to -1, are below this tier's limit.
            if (PlayerPrefs.GetInt("Episode_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_FinishedHours", -1) < RewardDataToDisplay.hours)
            {
                while (timerRemaining > 0)
                {                    
                    // Days are folded into the hour field: 100000 s is 1 day 3:46:40 and shows as
                    // 27:46:40; a value over 99 hours shows three hour digits.
                    TimeSpan t = TimeSpan.FromSeconds(timerRemaining);

                    if (timerRemaining > 0)
                    {
                        //show countdown
                        string val = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours + (t.Days * 24), t.Minutes, t.Seconds);
                        timerText.text = val;
                    }

                    // The keys are copied first because assigning through the indexer while
                    // enumerating the dictionary's own Keys can invalidate that enumerator.
                    var keysList = new List<int>(TimerDetails.Keys);

                    foreach (var key in keysList)
                    {
                        TimerDetails [key] = TimerDetails [key] - 1;
                    }

                    timerRemaining--;
                    // Each tick waits one second of scaled time; drift and time spent in the
                    // background are corrected when the pause or focus callbacks rerun CheckTimer.
                    yield return new WaitForSeconds(1f);
                }
            }
        }
    }

    /// <summary>
    /// Picks the tier to award: the first tier whose positive hour limit exceeds the stored
    /// finished hours, else the first 0-hour tier, else null. Example: finished hours 80 with tiers
    /// gold 72, silver 120, wood 0 gives silver; with no stored value (-1) it gives the first
    /// positive tier.
    /// </summary>
    public RewardTimerDetails GetRewardsOnEpisodeCompletion(int EpisodeNumber)
    {
        //tmp arrays to hold display values

        List<RewardTimerDetails> tmpToShowRewards = instance.GetRewardsForEpisode(EpisodeNumber);

        // The finished hours are read for EpisodeData's current episode, while the tier list comes
        // from EpisodeNumber.
        int FinishedHours = PlayerPrefs.GetInt("Episode_" + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber + "_FinishedHours", -1);

        int i = tmpToShowRewards.FindIndex(o => o.hours > 0 && FinishedHours < o.hours);

        i = i == -1 ? tmpToShowRewards.FindIndex(o => o.hours == 0) : i;

        if (i != -1)
        {
            return tmpToShowRewards [i];
        }

        return null;
    }

    /// <summary>
    /// Shared by the pause and focus callbacks so that leaving and returning to the app triggers
    /// one refresh, whichever resume event arrives first.
    /// </summary>
    bool pauseCalled = false;

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (pauseCalled)
            {
                // The 0.5 s Invoke recomputes the timers from the clock, since the countdown
                // coroutine only subtracts seconds while it runs.
                Invoke("CheckTimer", 0.5f);

                pauseCalled = false;
            }
        }
        else
        {
            pauseCalled = true;
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {            
            if (pauseCalled)
            {
                Invoke("CheckTimer", 0.5f);

                pauseCalled = false;
            }
        }
        else
        {
            pauseCalled = true;
        }        
    }

    /// <summary>
    /// Records a start time for the episode holding the last unlocked level the first time it is
    /// requested while that episode is shown, and returns the stored timestamp, or "0" when none
    /// exists.
    /// </summary>
    public string CurrentEpisodeStartTimer()
    {
        //get episode number

        int CurrentlyVisisbleEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);

        ShowDebugMessage("from CurrentEpisodeStartTimer " + CurrentlyVisisbleEpisode + "," + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
            
        //start timer for the first visible episode 
        if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == CurrentlyVisisbleEpisode)
        {
            ShowDebugMessage("from CurrentEpisodeStartTimer " + PlayerPrefs.GetString(
                    "Episode_" + CurrentlyVisisbleEpisode + "_StartTime",
                    "0"
                )
                     + "," + GetCurrentTimeStamp());

            //Need to start timer if never played before
            if (PlayerPrefs.GetString(
                    "Episode_" + CurrentlyVisisbleEpisode + "_StartTime",
                    "0"
                ) == "0")
            {
                // Written only once; later calls keep the first timestamp, so all tiers of an
                // episode count from the same moment.
                PlayerPrefs.SetString(
                "Episode_" + CurrentlyVisisbleEpisode + "_StartTime",
                    GetCurrentTimeStamp()
                );
            }
        }

        return PlayerPrefs.GetString(
            "Episode_" + CurrentlyVisisbleEpisode + "_StartTime",
            "0"
        );
    }

    /// <summary>
    /// The start time is read for the episode of the last unlocked level rather than EpisodeNumber.
    /// Returns -1 when no start time is stored, otherwise the seconds until start plus totalHours,
    /// clamped at 0; started 70 hours ago with 72 hours gives 7200.
    /// </summary>
    public double GetRemainingTimeForEpisode(int EpisodeNumber, int totalHours)
    {        
        CurrentEpisodeStartTimer();

        int CurrentlyVisisbleEpisode = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);

        ShowDebugMessage("from GetRemainingTimeForEpisode " + CurrentlyVisisbleEpisode + "," + EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber);
        if(PlayerPrefs.GetString(
            "Episode_" + CurrentlyVisisbleEpisode + "_StartTime",
            "0"
        ) == "0")
        {
            return -1;
        }
        else
        {
            DateTime lastDate = ReadTimestamp(
            PlayerPrefs.GetString(
                "Episode_" + CurrentlyVisisbleEpisode + "_StartTime",
                "0"
            ), GetCurrentTime()
            );

            // totalHours * 3600 is int arithmetic and overflows above 596523 hours.
            lastDate = lastDate.AddSeconds(totalHours * 60 * 60);

            var totalTime = lastDate - GetCurrentTime();

            return totalTime.TotalSeconds > 0 ? totalTime.TotalSeconds : 0;
        }

    }

    /// <summary>
    /// The text must be a decimal Int64 as written by GetCurrentTimeStamp; anything else makes
    /// Convert.ToInt64 throw.
    /// </summary>
    private DateTime ReadTimestamp(string str_time, DateTime defaultValue)
    {      
        long tempval = System.Convert.ToInt64(str_time);
            
        return DateTime.FromBinary(tempval);
    }

    /// <summary>
    /// Returns the stored list itself, so changes made through it reach RewardsDetails; a new empty
    /// list comes back when RewardsDetails is unassigned or has no entry for the episode.
    /// </summary>
    public List<RewardTimerDetails> GetRewardsForEpisode(int episodeNo)
    {
        if (RewardsDetails != null)
        {
            var details = RewardsDetails.RewardData.Find(o => o.episodeID == episodeNo);

            if (details != null)
                return details.rewardDetails;
        }

        return new List<RewardTimerDetails>();
    }

    /// <summary>
    /// Gated by canInput and blocks input for 0.5 s, the same delay after which OnClose pops the
    /// screen, so no second tap lands during the button feedback.
    /// </summary>
    public void OnCloseButtonPressed(Button clickedButton)
    {
        if (InputController.canInput )
        {           
            InputController.Instance.DisableInputForDelay (0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton,GameUIController.ButtonTypes.close_button);

            Invoke("OnClose",0.5f);
        }
    }

    private void OnClose()
    {
        // Closes through StackManager's back-button path with insideAnimation set.
        StackManager.Instance.OnBackButtonPressed (insideAnimation: true);
    }
}
