/*
 * Runs the episode-unlocked popup. On enable it fades in the background and mutes the UI music
 * while the unlock sound plays, and it later shows the banner for the episode that holds the last
 * unlocked level. The Facebook and Twitter buttons post after a 0.5 s input lock and log in first
 * when needed. facebooksharestatus and twittersharestatus move from 0 (no attempt) to 1 (dialog
 * opened) to 2 (shared); on disable a status still at 1 is logged as an unfinished share. After
 * the first successful share on either network, isOtherShare makes the next success close the
 * popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class EpisodeUnlock : MonoBehaviour
{
    Image thisCanvasGroup;
    /// <summary>
    /// Public, but AfterFadeInAlpha overwrites it. Its value minus one indexes lstEpisodeNames,
    /// because episodes are counted from 1.
    /// </summary>
    public int episodeToUnlock;
    public AudioClip episodeUnlockSound;
    /// <summary>
    /// Becomes true after the first successful share on either network, so a second success closes
    /// the popup.
    /// </summary>
    bool isOtherShare;
    GameObject TW_Share;
    GameObject FB_Share;
    /// <summary>
    /// 0 means no attempt, 1 means the share dialog was opened, and 2 means the share completed.
    /// OnEnable resets it to 0 each time the popup opens.
    /// </summary>
    int facebooksharestatus = 0;
    int twittersharestatus = 0;
    /// <summary>
    /// Chooses both the Banner_N child and the Facebook banner image name; it equals
    /// episodeToUnlock once AfterFadeInAlpha has run.
    /// </summary>
    int bannerNumber = 1;

    void Start()
    {
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so a login finished while the popup is open reaches
        // OnLoginCompleted.
        FacebookManager.OnLoginCompleted += OnLoginCompleted;
        // Tweens the BG CanvasGroup alpha from 0 to 1 over 0.3 s. AfterFadeInAlpha is scheduled
        // for the same 0.3 s, so the banner appears as the fade ends.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.3f, "easetype", "linear", "onupdate", (System.Action<object>)((newVal) =>
        {
            this.transform.Find("BG").GetComponent<CanvasGroup>().alpha = (float)newVal;
        })));
        Invoke("AfterFadeInAlpha", 0.3f);
        // Music is muted for the length of the unlock clip, and then StartBGSound restores it.
        // OnDisable also sets the volume back to 1.
        Singleton<GameUIController>.Instance.UIBGSound.volume = 0f;
        EpisodeScreenManager.instance.transform.audio_playOneShot(episodeUnlockSound);
        Invoke("StartBGSound", episodeUnlockSound.length);
        TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW-share").gameObject;
        FB_Share = transform.Find("MainContent/Bottom-Panel/btn-share").gameObject;
        // Once the Twitter reward has been claimed (the stored flag is 1), the coin icon on the
        // Twitter button is hidden, because later tweets grant no gems.
        if (PlayerPrefs.GetInt("isEpisodeUnlockTwitterShare", 0) == 1 && TW_Share.transform.Find("container/img-coin") != null)
        {
            TW_Share.transform.Find("container/img-coin").gameObject.SetActive(false);
        }
        twittersharestatus = 0;
        facebooksharestatus = 0;
        UserProfile.instance.UpdateCurrentUserType();
    }
    void StartBGSound()
    {
        Singleton<GameUIController>.Instance.UIBGSound.volume = 1f;
    }
    void AfterFadeInAlpha()
    {
        // Derived from UserProfile.LastUnlokedLevel, so any value set in the Inspector is
        // replaced.
        episodeToUnlock = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel, false);
        bannerNumber = episodeToUnlock;
        // Banner children are named Banner_1, Banner_2 and so on; if none matches the episode
        // number, no banner is shown.
        if ((bool)transform.Find("MainContent/Banner/Banner_" + bannerNumber))
        {
            transform.Find("MainContent/Banner/Banner_" + bannerNumber).gameObject.SetActive(true);
        }
    }

    public void OnshareButtonPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.blue_button_type_fconnect);
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            // The share waits 0.5 s, matching the input lock, so the button tap effect plays
            // first.
            Invoke("OnshareButton", 0.5f);
        }
    }

    void OnshareButton()
    {
        // When offline it shows an error and stops. When logged in it opens the share dialog
        // directly. Otherwise it opens Facebook-Connection, whose login result comes back through
        // OnLoginCompleted.
        if (!UserProfile.instance.isInternetAvailable())
        {
            StackManager.Instance.ShowMessage("txt_error", "msg_internet");
            return;
        }
        if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            ShareDialogCalled();
        }
        else
        {
            StackManager.Instance.SpawnUIScreen("Facebook-Connection");
        }

    }

    void ShareDialogCalled()
    {
        // Checked again because this method also runs from the delayed Invoke after login; if
        // login failed, nothing is shared.
        if (Singleton<FacebookManager>.Instance.isUserLoggedIn())
        {
            facebooksharestatus = 1;
            // Example: with bannerNumber 3 the image path is FBBanner_Path +
            // "unlock_episode_banner_3.jpg".
            string bannerPath = Singleton<FacebookManager>.Instance.FBBanner_Path + "unlock_episode_banner_" + bannerNumber + ".jpg";
            Singleton<FacebookManager>.Instance.ShareMessage("Episode Unlocked!", "I've unlocked " + Singleton<FacebookManager>.Instance.lstEpisodeNames[episodeToUnlock - 1] + " in Gummy Paradise!", Singleton<FacebookManager>.Instance.FBStoreLink, bannerPath, OnShareCompleted);
        }
    }

    /// <summary>
    /// Closes the popup and calls ShareDialogCalled 1 s later, whatever isSuccess is; the logged-in
    /// check there stops failed logins from sharing.
    /// </summary>
    void OnLoginCompleted(bool isSuccess)
    {
        OnClose();
        Invoke("ShareDialogCalled", 1f);
    }

    void OnShareCompleted(bool isDone)
    {
        // A failed or cancelled share leaves facebooksharestatus at 1, so OnDisable logs it as
        // unfinished.
        if (isDone)
        {
            if (isOtherShare)
            {
                OnClose();
            }
            isOtherShare = true;
            FB_Share.SetActive(false);
            facebooksharestatus = 2;
            // The third argument is false here; the Twitter branch passes true only when it also
            // grants gems.
            Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeUnlock", "Facebook", false);
        }
    }
    public void OnTwShareClick(GameObject button)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(button.transform, GameUIController.ButtonTypes.blue_button_type_1);
            Invoke("TwShare", 0.5f);
        }
    }

    void TwShare()
    {
        if (UserProfile.instance.isInternetAvailable())
        {
            // When not logged in, the tweet is posted only after a successful login; a failed
            // login leaves twittersharestatus at 0.
            if (!Singleton<FacebookManager>.Instance.twitterInstance.isUserLoggin())
            {
                Singleton<FacebookManager>.Instance.twitterInstance.Login((bool IsUserLogedIn) =>
                {
                    if (IsUserLogedIn == true)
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

    void OnSuccessfullyTwittwePost()
    {

        twittersharestatus = 1;
        // The tweet text cycles through txtTwEuMsg1 to txtTwEuMsg3, and the stored id advances
        // only after a successful tweet.
        int Getid = PlayerPrefs.GetInt("isEpisodeUnlockTwitterShareId", 1);
        string textId = "txtTwEuMsg" + Getid;
        string tweetMessage = Singleton<LocaleManager>.Instance.GetTextFromID(textId) + string.Empty;
        // Only the EN text has the episode name put into its "###" marker; other locales use their
        // text unchanged.
        if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale == "EN")
        {
            tweetMessage = Singleton<LocaleManager>.Instance.GetFormattedTextFromID(textId, new TextFormation("###", Singleton<FacebookManager>.Instance.lstEpisodeNames[episodeToUnlock - 1]));
        }
        Singleton<FacebookManager>.Instance.twitterInstance.PostDialog(tweetMessage, (bool isShare) =>
        {
            if (isShare)
            {
                twittersharestatus = 2;
                // The first successful tweet ever grants 5 gems and is logged with true; later
                // tweets are logged with false. The flag is kept in PlayerPrefs between sessions.
                if (PlayerPrefs.GetInt("isEpisodeUnlockTwitterShare", 0) == 0)
                {
                    UserProfile.AddGems(5, true, "Free");
                    Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeUnlock", "Twitter", true);
                }
                else
                {
                    Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeUnlock", "Twitter", false);
                }
                PlayerPrefs.SetInt("isEpisodeUnlockTwitterShare", 1);
                // Example: a stored id of 3 becomes 4 and wraps to 1, so the next popup uses
                // txtTwEuMsg1.
                Getid = PlayerPrefs.GetInt("isEpisodeUnlockTwitterShareId", 1);
                Getid++;
                if (Getid > 3)
                    Getid = 1;
                PlayerPrefs.SetInt("isEpisodeUnlockTwitterShareId", Getid);
                if (isOtherShare)
                {
                    OnClose();
                }
                isOtherShare = true;
                TW_Share.SetActive(false);
            }
        });
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.None);
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            // Closing waits 0.5 s to match the input lock and the tap effect.
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    void OnDisable()
    {
        FacebookManager.OnLoginCompleted -= OnLoginCompleted;
        // Runs on every close, however the popup was dismissed.
        EpisodeScreenManager.instance.AfterUnlockAnimation();
        Singleton<GameUIController>.Instance.UIBGSound.volume = 1f;
        // A status still at 1 means a dialog opened but never reported success; these cases are
        // logged with an extra false argument.
        if (twittersharestatus == 1)
        {
            Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeUnlock", "Twitter", false, false);
        }
        if (facebooksharestatus == 1)
        {
            Singleton<DataBaseManager>.Instance.InsertSharingData("EpisodeUnlock", "Facebook", false, false);
        }
    }
}
