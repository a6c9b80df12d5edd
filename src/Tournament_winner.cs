/*
 * Tournament reward screen: on start it reads the user's rank and total score from
 * TournamentController and shows the rewards configured for that rank, a rank badge and the score.
 * It then claims the rewards from the server and applies them to the profile on success. It also
 * offers Facebook and Twitter sharing. isOtherShare and the two share button objects track which
 * share is still open, and the screen closes after the last available one succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using LannoLin.Controllers;
using TwitterKit.Unity;
/// <summary>
/// One rank's rewards as set up in the inspector; each Rewards entry pairs a power id with a count,
/// and ids 20 and 99 are handled specially when shown and claimed.
/// </summary>
[Serializable]
public class TournamentRewardDetails
{
    public int Rank;
    [SerializeField]
    public List<Rewards> RewardList = new List<Rewards>();
    public TournamentRewardDetails(int _Rank, List<Rewards> _RewardList)
    {
        Rank = _Rank;
        RewardList = _RewardList;
    }
    [Serializable]
    public class Rewards
    {
        public int PowerId;
        public int Count;
    }
}
public class Tournament_winner : MonoBehaviour
{
    /// <summary>
    /// Rank 0 means no rank: the reward rows, badge, score and reward grant are all skipped for it.
    /// </summary>
    int CurrentRank = 0;
    int blastCount = 0;
    public Transform ObjectsContainer;
    public Transform Content;
    [SerializeField]
    public List<TournamentRewardDetails> Tournament_Reward = new List<TournamentRewardDetails>();
    public GameObject loadingBar;
    GameObject TW_Share;
    GameObject FB_Share;
    /// <summary>
    /// isLoginClick marks a Facebook login started from this screen; isOtherShare is true once one
    /// share option is used up or unavailable, so the next successful share closes the screen.
    /// </summary>
    bool isLoginClick,isOtherShare;
    IEnumerator Start()
    {
        FirebaseController.analytics.LogScreenName(ScreenName.blast_tournament_rewards.ToString());
        Singleton<InputController>.Instance.DisableInputForDelay(1);
        if (AudioManager.isSoundEnabled)
        {
            GetComponent<AudioSource>().Play();
        }
        CurrentRank = Singleton<TournamentController>.Instance.UserRank;
        blastCount = Singleton<TournamentController>.Instance.TournamentTotalScore;
        if (CurrentRank!=0)
        {
            TournamentRewardDetails _data = Tournament_Reward.Find(o => o.Rank == CurrentRank);
            if (_data!=null)
            {
                foreach (TournamentRewardDetails.Rewards rew in _data.RewardList)
                {
                    // Each reward turns on a pre-built row named "Reward-" plus its id, e.g.
                    // PowerId 3 uses "Reward-3"; id 20 is shown in hours, so Count 2 reads "2h".
                    Transform _row = ObjectsContainer.Find("Reward-" + rew.PowerId);
                    _row.gameObject.SetActive(true);
                    if (rew.PowerId == 20)
                    {
                        _row.Find("icon/text").GetComponent<Text>().text = rew.Count + "h";
                    }
                    else
                    {
                        _row.Find("icon/text").GetComponent<Text>().text = rew.Count.ToString();
                    }
                }
            }
            // Ranks 1 to 3 have their own badges; higher ranks share badge-4 with the rank written
            // on it, e.g. rank 7 shows "7".
            if (CurrentRank < 4)
            {
                Content.Find("img-banner/badge-" + CurrentRank).gameObject.SetActive(true);
            }
            else
            {
                Content.Find("img-banner/badge-4").gameObject.SetActive(true);
                Content.Find("img-banner/badge-4/txt-badge").GetComponent<Text>().text = CurrentRank.ToString();
            }

            Content.Find("img-banner/reward-panel/txt-blastCount").GetComponent<Text>().text = blastCount.ToString();


        }
        // The reward rows shrink to 70% for rank 1 and 80% for rank 2; other ranks keep the
        // container's scale.
        if (CurrentRank == 1)
        {
            ObjectsContainer.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        else if (CurrentRank == 2)
        {
            ObjectsContainer.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        // The claim starts automatically once the screen is filled in; OnClaimPressed can run it
        // again after a 0.5-second delay.
        OnClaim();
        yield return new WaitForSeconds(1);
    }

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button);
            OnClose();
        }
    }
    public void OnClaimPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.green_button_type_2);
            Invoke("OnClaim", 0.5f);
        }
    }
    void ShowLoading()
    {
        if (loadingBar != null)
        {
            // Hides the bar after 15 seconds unless FinishLoading runs first, which also cancels
            // this timeout.
            Invoke("FinishLoading", 15);
            loadingBar.gameObject.SetActive(true);
        }
    }
    void FinishLoading()
    {
        if (loadingBar != null)
        {
            loadingBar.gameObject.SetActive(false);
            CancelInvoke("FinishLoading");
        }
    }
    void OnClaim()
    {
        // Without a connection nothing is claimed: input is turned back on and the internet error
        // shown.
        if (!UserProfile.instance.isInternetAvailable())
        {
            Singleton<InputController>.Instance.EnableInput();
            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
            return;
        }
        ShowLoading();
        // The callback hides the loading bar and looks the rank's rewards up again; they are
        // applied only on Success, and any other status shows the internet error.
        Singleton<TournamentController>.Instance.CallClaim(obj => {
                                                    FinishLoading();
                                                    TournamentRewardDetails _data = Tournament_Reward.Find(o => o.Rank == CurrentRank);
                                                    if(obj==DataBaseManager.RequestStatus.Success){
                                                        if (CurrentRank!=0 && _data!=null)
                                                        {
                                                            int totPower = 0;
                                                            foreach (TournamentRewardDetails.Rewards rew in _data.RewardList)
                                                            {
                                                                // Ids other than 20 and 99 are powers, added to the
                                                                // current counts and summed for
                                                                // UpdateFreePowersInLevel; 99 adds currency; 20
                                                                // starts an infinite timer of Count hours, e.g. 3
                                                                // gives 10800 seconds.
                                                                if (rew.PowerId!=20 && rew.PowerId!=99)
                                                                {
                                                                    totPower += rew.Count;
                                                                    UserProfile.instance.SetPowerCount(rew.PowerId, UserProfile.instance.GetPowerCount(rew.PowerId) + rew.Count);
                                                                }
                                                                else if(rew.PowerId==99){
                                                                    UserProfile.AddCurrency(rew.Count, false, "Free");
                                                                }
                                                                else{
                                                                    Singleton<LifeController>.Instance.StartInfiniteTimer(rew.Count*3600);
                                                                }
                                                            }
                                                            UserProfile.instance.UpdateFreePowersInLevel(totPower);
                                                        }
                                                    }
                                                    else{
                                                        Singleton<StackManager>.Instance.ShowMessage("txt_error","msg_internet");
                                                    }
                                                });
    }
    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }

    void OnEnable()
    {
        if(GamePlayUI.instance){
            GamePlayUI.instance.isGamePaused = true;
        }
        FacebookManager.OnLoginCompleted += OnLoginCompleted;
        TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW-share").gameObject;
        FB_Share = transform.Find("MainContent/Bottom-Panel/btn-share").gameObject;
        // With Facebook available but not Twitter, only the Facebook share remains, so
        // isOtherShare starts true; without Facebook both share buttons are hidden.
        if(Constants.isFacebookAvaiable){
            if(!Singleton<FacebookManager>.Instance.isTwitterAvaiable){
                TW_Share.SetActive(false);
                isOtherShare = true;
            }
        }
        else{
            TW_Share.SetActive(false);
            FB_Share.SetActive(false);
        }
    }
    void OnDisable()
    {
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
    }

    void OnLoginCompleted(bool isSuccess)
    {
        // Acts only on a successful login started by OnshareButton: it pops the top of the screen
        // stack, then opens the share dialog a second later; the click flag is cleared either way.
        if (isLoginClick && isSuccess)
        {
            Singleton<StackManager>.Instance.OnBackButtonPressed();
            Invoke("ShareDialogCalled", 1f);
        }
        isLoginClick = false;
    }
    public void OnshareButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.blue_button_type_fconnect);
            Singleton<InputController>.Instance.DisableInputForDelay();
            Invoke("OnshareButton", 0.5f);
        }
    }


    void OnshareButton()
    {
        if (!UserProfile.instance.isInternetAvailable())
        {
            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
        }
        else if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            ShareDialogCalled();
        }
        else
        {
            isLoginClick = true;
            // Login goes through the Facebook-Connection screen; OnLoginCompleted continues to
            // sharing once it succeeds.
            Singleton<StackManager>.Instance.SpawnUIScreen("Facebook-Connection", false, 0.5f, true);
        }
    }


    void ShareDialogCalled()
    {
        if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            // Random.Range with ints excludes the upper bound, so one of the nine listed banner
            // numbers is picked, e.g. index 2 gives "level_completed_banner_4.jpg".
            List<int> images = new List<int> { 1, 3, 4, 5, 6, 8, 9, 11, 14 };
            int rendomNumber = UnityEngine.Random.Range(0, images.Count);
            string banner = Singleton<FacebookManager>.Instance.FBBanner_Path + "level_completed_banner_" + images[rendomNumber] + ".jpg";
            string caption = Singleton<LocaleManager>.Instance.GetTextFromID("txtRewardFbTitle");
            string content = Singleton<LocaleManager>.Instance.GetTextFromID("txtRewardFbMsg");
            Singleton<FacebookManager>.Instance.ShareMessage(caption, content, Singleton<FacebookManager>.Instance.FBStoreLink, banner, OnShareCompleted);
        }
    }
    void OnShareCompleted(bool isDone)
    {
        if (isDone)
        {
            // The first successful share only hides its button and sets isOtherShare; a success
            // after that closes the screen.
            if(isOtherShare){
                OnClose();
            }
            isOtherShare = true;
            FB_Share.SetActive(false);
        }
    }

    public void OnTwShareClick(Transform button)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(button, ButtonTypes.blue_button_type_1);
            Invoke("TwShare", 0.5f);
        }
    }

    void TwShare()
    {
        if (UserProfile.instance.isInternetAvailable())
        {
            // Twitter login comes first; only a successful login leads to the post dialog.
            Singleton<FacebookManager>.Instance.twitterInstance.Login(onTwitterLoginSuccessfully);
        }
        else
        {
            Singleton<StackManager>.Instance.ShowMessage("txt_error", "msg_internet");
        }
    }
    void onTwitterLoginSuccessfully(bool isResult, TwitterSession twsession)
    {
        if (isResult)
        {
            OnSuccessfullyTwittwePost(twsession);
        }
    }

    void OnSuccessfullyTwittwePost(TwitterSession twsession)
    {
        string txt = "txtRewardTwMsg";
        string shareMsg = Singleton<LocaleManager>.Instance.GetTextFromID(txt) + string.Empty;
        // The post holds the localized reward message, a space and the Twitter store link; a
        // completed post follows the same close-or-hide rule as the Facebook share.
        Singleton<FacebookManager>.Instance.twitterInstance.PostDialog(shareMsg + " " + Singleton<FacebookManager>.Instance.TWStoreLink, twsession, (isShare) =>
                {
                    if (isShare)
                    {
                        if(isOtherShare){
                            OnClose();
                        }
                        isOtherShare = true;
                        TW_Share.SetActive(false);
                    }
                }
            );
    }
}
