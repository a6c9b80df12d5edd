/*
 * Shows the daily bonus reward popup: it picks a reward list, credits every entry to the user
 * profile, and fills the image, count and localized text from the first entry. In normal mode the
 * list comes from DayManager_DailyBonus for the current reward day, and the manager is then told
 * the reward was given. In notification mode the list must already be assigned on the component.
 * Start also wires Spine completion handlers so the rabbit and cat whistle, idle for ten loops,
 * then whistle again. The Facebook and Twitter share buttons share the isOtherShare flag, and the
 * second successful share closes the popup.
 */
using LannoLin.Controllers;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Spine;

public class DailyBonusSuccess : MonoBehaviour
{
    /// <summary>
    /// Set by the first successful Facebook or Twitter share; a successful share that finds it
    /// already true closes the popup, so the second share ends the screen.
    /// </summary>
    private bool isOtherShare = false;
    /// <summary>
    /// Share buttons cached in OnEnable so a finished share can hide its own button.
    /// </summary>
    private GameObject TW_Share, FB_Share;
    /// <summary>
    /// Day number from DayManager_DailyBonus; 0 means no reward is due, and Start then fills
    /// nothing in the reward area.
    /// </summary>
    private int currentRewardDay;
    public Image rewardImage;
    public Text powerCount;
    public Text powerDescription;
    public Transform Cat, Rabbit;
    /// <summary>
    /// Taken from Cat and Rabbit in Start; OnDestroy needs them to detach the completion handlers.
    /// </summary>
    private SkeletonAnimation CatAnimation, RabbitAnimation;
    public AudioClip rabbitWhistleSound;
    public Sprite Coin, Gems;
    /// <summary>
    /// Entry 0 alone drives the image, count and text, while every entry is credited. It must be
    /// filled beforehand when IsNotificationPopup is true, because Start only fills it in the other
    /// branch.
    /// </summary>
    public List<RewardDetails> rewards;
    /// <summary>
    /// Chooses the Start branch: false reads today's reward from the day manager, true uses the
    /// preassigned rewards and the 'great' bottom panel.
    /// </summary>
    public bool IsNotificationPopup;
    public Text contenttext;
    public AudioClip coinSplashCound;
    /// <summary>
    /// Runs after OnEnable, so the share buttons are already cached when the bottom panel's
    /// visibility is decided here.
    /// </summary>
    void Start()
    {
        if (!IsNotificationPopup)
        {
            transform.Find("MainContent/Bottom-Panel").gameObject.SetActive(true);
            // A zero day skips everything below, leaving the image and texts as they are, while
            // the character animations still start.
            currentRewardDay = Singleton<DayManager_DailyBonus>.Instance.GetRewardDay();
            int currentRewardSequence = PlayerPrefs.GetInt("currentRewardSequence", 1);
            if (currentRewardDay != 0)
            {
                // Picks the list configured for the current day; for day 3 it is the entry whose
                // day field equals 3.
                rewards = Singleton<DayManager_DailyBonus>.Instance.GetRewardDetails().Find(o => o.day == currentRewardDay).rewards;
                // Coins and gems use the sprites on this component; any other type is looked up by
                // reward type in the profile's image list.
                if (rewards[0].Id == GameRewardType.Coin)
                {
                    rewardImage.sprite = Coin;
                }
                else if (rewards[0].Id == GameRewardType.Gems)
                {
                    rewardImage.sprite = Gems;
                }
                else
                {
                    rewardImage.sprite = UserProfile.instance.rewardimageslist.rewardImages.Find(o => o.rewardType == rewards[0].Id).rewardImage;
                }
                // Resizes the Image to the chosen sprite's own size so a swapped sprite is not
                // stretched to the previous rect.
                rewardImage.SetNativeSize();
                powerCount.text = rewards[0].Value.ToString();

                // Every entry is credited, not just the one shown, so a day with two rewards
                // grants both but displays only the first.
                foreach (RewardDetails item in rewards)
                {
                    UserProfile.instance.UpdateCollectedRewards(item.Id, item.Value);
                }

                // Each case loads a localized template and, if it holds the ### placeholder,
                // replaces it. For a power-up with Value 3 the placeholder becomes "3 " followed
                // by that power's localized title; for coins, gems and infinite life it becomes
                // just "3". A type without a case leaves contenttext unchanged.
                string txt = string.Empty;
                switch (rewards[0].Id)
                {
                    case GameRewardType.Bomb:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle9"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.BombGameplay:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle3"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Coin:
                        txt = LocalizationExtention.GetTextFromID("txt_freecoins");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + string.Empty);
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Gems:
                        txt = LocalizationExtention.GetTextFromID("txt_freegems");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + string.Empty);
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Hammer:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle1"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Horizontal_Stripe:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle8"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.InfiniteLife:
                        txt = LocalizationExtention.GetTextFromID("txt_freelife");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + string.Empty);
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.MovesPlus:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle12"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.OnFire:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle11"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Rainbow:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle7"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Swap:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle2"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Vertical_Stripe:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle8"));
                        }
                        contenttext.text = txt;
                        break;
                }

                // Flags read by ActivateRewardsParticles one second later; other reward types
                // leave both false, so both particle objects get switched off.
                if (rewards[0].Id == GameRewardType.Coin)
                    DisplayCoins = true;
                else if (rewards[0].Id == GameRewardType.Gems)
                    DisplayGems = true;
                Invoke("ActivateRewardsParticles", 1);

                // Tells the day manager this day's reward is given; only this branch does so,
                // while the notification branch only credits the profile.
                Singleton<DayManager_DailyBonus>.Instance.OnRewardGiven();

                // When this saved flag is 1, the share panel turned on at the top of Start is
                // hidden again.
                if (PlayerPrefs.GetInt("isDailyBonusTwitterShare", 0) == 1)
                {
                    transform.Find("MainContent/Bottom-Panel/").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Notification mode shows a separate bottom panel and relies on rewards being filled
            // in beforehand; with an empty list only the animations run.
            transform.Find("MainContent/Bottom-Panel-great").gameObject.SetActive(true);

            if (rewards.Count > 0)
            {
                if (rewards[0].Id == GameRewardType.Coin)
                {
                    rewardImage.sprite = Coin;
                }
                else if (rewards[0].Id == GameRewardType.Gems)
                {
                    rewardImage.sprite = Gems;
                }
                else
                {
                    rewardImage.sprite = UserProfile.instance.rewardimageslist.rewardImages.Find(o => o.rewardType == rewards[0].Id).rewardImage;
                }
                rewardImage.SetNativeSize();
                powerCount.text = rewards[0].Value.ToString();

                // As in the normal branch, all entries are credited and entry 0 is shown.
                foreach (RewardDetails item in rewards)
                {
                    UserProfile.instance.UpdateCollectedRewards(item.Id, item.Value);
                }

                string txt = string.Empty;
                // Same template filling as the normal branch, so a change to the texts has to be
                // made in both switches.
                switch (rewards[0].Id)
                {
                    case GameRewardType.Bomb:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle9"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.BombGameplay:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle3"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Coin:
                        txt = LocalizationExtention.GetTextFromID("txt_freecoins");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + string.Empty);
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Gems:
                        txt = LocalizationExtention.GetTextFromID("txt_freegems");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + string.Empty);
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Hammer:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle1"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Horizontal_Stripe:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle8"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.InfiniteLife:
                        txt = LocalizationExtention.GetTextFromID("txt_freelife");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + string.Empty);
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.MovesPlus:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle12"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.OnFire:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle11"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Rainbow:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle7"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Swap:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle2"));
                        }
                        contenttext.text = txt;
                        break;
                    case GameRewardType.Vertical_Stripe:
                        txt = LocalizationExtention.GetTextFromID("txt_freepower");
                        if (txt.Contains("###"))
                        {
                            txt = txt.Replace("###", rewards[0].Value + " " + LocalizationExtention.GetTextFromID("txt_pwrPurchseTitle8"));
                        }
                        contenttext.text = txt;
                        break;
                }

                if (rewards[0].Id == GameRewardType.Coin)
                    DisplayCoins = true;
                else if (rewards[0].Id == GameRewardType.Gems)
                    DisplayGems = true;
                Invoke("ActivateRewardsParticles", 1);
            }
        }
        // Both branches reach this point, so the characters animate whether or not a reward was
        // shown.
        CatAnimation = Cat.GetComponent<SkeletonAnimation>();
        RabbitAnimation = Rabbit.GetComponent<SkeletonAnimation>();
        // These handlers drive the whistle and idle cycle; they are removed again in OnDestroy.
        CatAnimation.state.Complete += CatAnimation_state_Complete;
        RabbitAnimation.state.Complete += RabbitAnimation_state_Complete;
        // Passing true makes the first whistle wait 1.5 s after the popup opens.
        StartCoroutine("setWhistleAnimation", true);
    }

    /// <summary>
    /// Set in Start from the first reward's type and read once by the delayed particle call.
    /// </summary>
    bool DisplayGems, DisplayCoins;
    /// <summary>
    /// Called through Invoke one second after Start. It plays the splash sound only for coin or gem
    /// rewards, enables the matching particle object and disables the other.
    /// </summary>
    private void ActivateRewardsParticles()
    {
        if (DisplayCoins || DisplayGems)
        {
            transform.audio_playOneShot(coinSplashCound);
        }
        transform.Find("MainContent/Content/Gold-Gems_particles").Find("gold_coins").gameObject.SetActive(DisplayCoins);
        transform.Find("MainContent/Content/Gold-Gems_particles").Find("gold_gems").gameObject.SetActive(DisplayGems);
    }

    /// <summary>
    /// Runs at each completion on the rabbit's state; the state's string form is compared to an
    /// animation name to tell which one finished.
    /// </summary>
    private void RabbitAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Rabbit_Reward_Whistle"))
        {
            // After the one-shot whistle ends, the tracks are cleared and the breathing idle
            // loops.
            state.ClearTracks();
            state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
        }
        else if (state.ToString().Equals("Rabbit_Idle_Breathing"))
        {
            // loopCount counts completed idle loops; on the tenth, the whistle cycle restarts with
            // no delay.
            if (loopCount == 10)
            {
                StartCoroutine("setWhistleAnimation", false);
            }
        }
    }

    /// <summary>
    /// Mirror of the rabbit handler for the cat: the whistle ends in the blinking idle, and the
    /// tenth idle loop restarts the whistle cycle.
    /// </summary>
    private void CatAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Cat_Reward_Whistle"))
        {
            state.ClearTracks();
            state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
        }
        else if (state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink"))
        {
            if (loopCount == 10)
            {
                StartCoroutine("setWhistleAnimation", false);
            }
        }
    }

    /// <summary>
    /// Plays the rabbit whistle, then the cat whistle 0.3 s later together with the whistle sound.
    /// At launch the rabbit starts at 1.5 s and the cat at 1.8 s; a restart from an idle handler
    /// has no initial delay.
    /// </summary>
    IEnumerator setWhistleAnimation(bool calledFromLaunch)
    {
        yield return new WaitForSeconds(calledFromLaunch ? 1.5f : 0f);

        // Clearing first drops the looping idle so the whistle plays from its start on track 0.
        RabbitAnimation.state.ClearTracks();
        RabbitAnimation.state.SetAnimation(0, "Rabbit_Reward_Whistle", false);

        yield return new WaitForSeconds(0.3f);

        CatAnimation.state.ClearTracks();
        CatAnimation.state.SetAnimation(0, "Cat_Reward_Whistle", false);

        transform.audio_playOneShot(rabbitWhistleSound);
    }

    /// <summary>
    /// Detaches the handlers added in Start, so it relies on Start having set both animation
    /// fields.
    /// </summary>
    void OnDestroy()
    {
        CatAnimation.state.Complete -= CatAnimation_state_Complete;
        RabbitAnimation.state.Complete -= RabbitAnimation_state_Complete;
    }

    /// <summary>
    /// Subscribes to Facebook login results while the popup is enabled and caches the two share
    /// buttons under Bottom-Panel.
    /// </summary>
    private void OnEnable()
    {
        FacebookManager.OnLoginCompleted += OnLoginCompleted;
        TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW-share").gameObject;
        FB_Share = transform.Find("MainContent/Bottom-Panel/btn-share").gameObject;
        // Once a Twitter share has been rewarded, the coin badge on its button is hidden, in line
        // with the one-time 10-gem bonus in OnSuccessfullyTwittwePost.
        if (PlayerPrefs.GetInt("isDailyRewardTwitterShare", 0) == 1)
        {
            if (TW_Share.transform.Find("img-coin")!=null)
            TW_Share.transform.Find("img-coin").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the login subscription. If the screen now on top of the stack is named
    /// DailyRewards_New, it is popped as well, so closing this popup also closes that screen.
    /// </summary>
    private void OnDisable()
    {
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
        if (StackManager.Instance.PeekScreen() != null)
            if (StackManager.Instance.PeekScreen().name == "DailyRewards_New")
                StackManager.Instance.OnBackButtonPressed();
    }
    /// <summary>
    /// Closes by asking the stack manager for a back step.
    /// </summary>
    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed();
    }
    /// <summary>
    /// Runs when a Facebook login completes, whatever its result. It pops the top screen and
    /// retries sharing after 1 s, and the retry only goes ahead if the user is now logged in.
    /// </summary>
    void OnLoginCompleted(bool isSuccess)
    {
        OnClose();
        Invoke("ShareDialogCalled", 1);
    }
    /// <summary>
    /// Blocks input for 0.5 s and runs the real handler after the same delay, so a second tap
    /// during the button animation is ignored.
    /// </summary>
    public void OnshareButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_fconnect);
            InputController.Instance.DisableInputForDelay(0.5f);
            Invoke("OnshareButton", 0.5f);
        }
    }
    /// <summary>
    /// Without internet an error message is shown. Logged-in users share at once; everyone else
    /// gets the Facebook-Connection screen and returns through OnLoginCompleted.
    /// </summary>
    void OnshareButton()
    {
        if (!UserProfile.instance.isInternetAvailable())
        {
            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
        }
        else
        {
            if (FacebookManager.Instance.isUserLoggedIn())
            {
                ShareDialogCalled();
            }
            else
            {
                StackManager.Instance.SpawnUIScreen("Facebook-Connection");
            }
        }
    }
    void ShareDialogCalled()
    {
        if (FacebookManager.Instance.isUserLoggedIn())
        {
            // Range with ints excludes the upper bound, so rand is 1 to 17; rand 5 gives
            // FBBanner_Path followed by level_completed_banner_5.jpg.
            int rand = UnityEngine.Random.Range(1, 18);
            string BannerPath = FacebookManager.Instance.FBBanner_Path + "level_completed_banner_" + rand + ".jpg";
            FacebookManager.Instance.ShareMessage("FREE DAILY REWARD", "Received daily reward in Gummy Paradise by LannoLin! Play now", FacebookManager.Instance.FBStoreLink, BannerPath, OnShareCompleted);
        }
    }
    /// <summary>
    /// Only a completed share counts: it hides the Facebook button, and it closes the popup if a
    /// share had already succeeded.
    /// </summary>
    void OnShareCompleted(bool isDone)
    {
        if (isDone)
        {
            if (isOtherShare)
            {
                OnClose();
            }
            isOtherShare = true;
            FB_Share.SetActive(false);
        }
    }
    /// <summary>
    /// Same tap pattern as the Facebook button: input blocked for 0.5 s, then TwShare.
    /// </summary>
    public void OnTwShareClick(GameObject button)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(button.transform, GameUIController.ButtonTypes.blue_button_type_1);
            Invoke("TwShare", 0.5f);
        }
    }
    /// <summary>
    /// Logs in to Twitter first when needed and posts only after a successful login; without
    /// internet an error message is shown.
    /// </summary>
    void TwShare()
    {
        if (UserProfile.instance.isInternetAvailable())
        {
            if (!FacebookManager.Instance.twitterInstance.isUserLoggin())
            {
                FacebookManager.Instance.twitterInstance.Login((bool IsUserLogedIn) =>
                {
                    if (IsUserLogedIn)
                    {
                        OnSuccessfullyTwittwePost();
                    }
                });
            }
            else
            {
                OnSuccessfullyTwittwePost();
            }

        }
        else
        {
            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }
    /// <summary>
    /// Posts one of three rotating localized messages, keyed txtTwDrMsg1 to txtTwDrMsg3 by the
    /// saved id.
    /// </summary>
    void OnSuccessfullyTwittwePost()
    {
        int Getid = PlayerPrefs.GetInt("isDailyRewardTwitterShareId", 1);
        string GetText = "txtTwDrMsg" + Getid;
        string localeTxt = Singleton<LocaleManager>.Instance.GetTextFromID(GetText) + string.Empty;
        FacebookManager.Instance.twitterInstance.PostDialog(localeTxt, (bool isShare) =>
        {
            if (isShare)
            {
                // The 10 gems are given only on the first rewarded share, while the flag is still
                // 0.
                if (PlayerPrefs.GetInt("isDailyRewardTwitterShare", 0) == 0)
                {
                    UserProfile.AddGems(10, true, "Free");
                }
                PlayerPrefs.SetInt("isDailyRewardTwitterShare", 1);
                // The id is read again and advanced with wraparound: 1 becomes 2, 2 becomes 3, and
                // 3 goes to 4 and wraps back to 1, so the next share uses the next message.
                Getid = PlayerPrefs.GetInt("isDailyRewardTwitterShareId", 1);
                Getid++;
                if (Getid > 3)
                    Getid = 1;
                PlayerPrefs.SetInt("isDailyRewardTwitterShareId", Getid);
                // Same two-share rule as OnShareCompleted: a second success closes the popup, and
                // the Twitter button is hidden.
                if (isOtherShare)
                {
                    OnClose();
                }
                isOtherShare = true;
                TW_Share.SetActive(false);
            }
        });
    }
    /// <summary>
    /// Uses the same tap pattern and closes the popup after 0.5 s.
    /// </summary>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            InputController.Instance.DisableInputForDelay(0.5f);
            Invoke("OnClose", 0.5f);
        }
    }
    /// <summary>
    /// Same as the close button, with the green button tap style.
    /// </summary>
    public void OnGreatButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2);
            InputController.Instance.DisableInputForDelay(0.5f);
            Invoke("OnClose", 0.5f);
        }
    }
}
