/*
 * Shows the failed-level screen for a level tournament and marks which tournament levels are done,
 * which one was just failed and which are still ahead. Start registers the screen with the
 * StackManager once; OnEnable pauses gameplay, blocks input and sets up the level icons through
 * DisplayLevelStatus, which starts the delayed cross-mark coroutine for the failed level. The Next
 * and Close buttons both leave through OnClose half a second after the tap. OnDisable then resets
 * the level and score state and unlocks orientation, so the cleanup runs whenever the screen is
 * hidden, not only after a button press.
 */
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class LevelTournament_LevelFailed : MonoBehaviour
{
    public Transform LevelContainer;
    public Sprite icon_CurrentLevel, icon_CompletedLevel;
    public AudioClip CrossMarkAudio;
    bool disableStartCalled = false;

    int GetCurrentLevel = 1;
    float AnimationTime = 1.2f;
    private void Awake()
    {
    }
    void Start()
    {

        // The Contains check keeps repeated Start calls from adding a second entry for this screen
        // to the shared prespawned list.
        PrespawedScreen prespawedScreen = new PrespawedScreen(gameObject, false);
        if (!Singleton<StackManager>.Instance.prespawedScreens.Contains(prespawedScreen))
        {
            Singleton<StackManager>.Instance.prespawedScreens.Add(prespawedScreen);
        }

    }
    void OnEnable()
    {
        FirebaseController.analytics.LogScreenName(ScreenName.level_5_levelfailed.ToString());
        Singleton<StackManager>.Instance.CallBoost = false;
        LevelComplete.pressedNext = false;

        if (EpisodeScreenManager.instance != null)
        {
            EpisodeScreenManager.instance.EpisodeData._unlockLevel = false;
            EpisodeScreenManager.instance.EpisodeData._callBoostScreen = false;
        }
        GamePlayUI.instance.isGamePaused = true;
        GamePlayUI.instance.gameplayBG.Stop();
        disableStartCalled = false;
        Singleton<InputController>.Instance.DisableInput();

        // GetCurrentLevel is a copy of the level at the time the screen opens; DisplayLevelStatus
        // reads UserProfile.CurrentLevel directly instead.
        GetCurrentLevel = UserProfile.CurrentLevel;
        Singleton<LannoLin.Controllers.InputController>.Instance.DisableInputForDelay(1f);
        GamePlayUI.instance.gameplayBG.Stop();


        // For a Level_5 tournament the failed level is stored as the episode's reset point, and
        // only when an episode screen exists to take it.
        if (Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5 &&
            EpisodeScreenManager.instance != null)
        {
            EpisodeScreenManager.instance.ResetEventProgress = UserProfile.CurrentLevel;

        }
        // Clears the power-in-use flag one second after opening, the same delay given to the input
        // block above.
        Invoke("SetUnlockOrientation", 1f);
        DisplayLevelStatus();





    }
    /// <summary>
    /// Compares the number in each "level-N" child name under "Level-Back" with the current level.
    /// For example, with current level 3, "level-1" and "level-2" show the completed icon,
    /// "level-3" gets the fail marker, and "level-4" and above stay hidden. Completed levels get
    /// one outline colour, and the current and later levels share another.
    /// </summary>
    public void DisplayLevelStatus()
    {
        foreach (Transform t in LevelContainer.Find("Level-Back"))
        {
            if (t.name.Contains("level-"))
            {
                // The text after the first dash is parsed, so "level-3" gives 3; a result of 0
                // leaves that child untouched.
                int levelData = t.name.Split('-')[1].TryParseInt();
                if (levelData != 0)
                {
                    if (levelData < UserProfile.CurrentLevel)
                    {
                        t.Find("enable").gameObject.SetActive(true);
                        t.Find("enable").GetComponent<Image>().sprite = icon_CompletedLevel;
                        t.Find("txt-level").GetComponent<Outline>().effectColor = new Color(0f, 0.30980393f, 0.7137255f, 1f);

                    }
                    else if (levelData == UserProfile.CurrentLevel)
                    {

                        t.Find("enable").gameObject.SetActive(false);
                        // Moves the single shared fail particle onto the failed level's icon
                        // before the coroutine switches the particle on.
                        LevelContainer.Find("Level-Back").Find("failParticle").GetComponent<RectTransform>().anchoredPosition =
                        t.GetComponent<RectTransform>().anchoredPosition;
                        // The coroutine is started by name with the level transform as its
                        // argument, so renaming StartCrossAnimation would break this call.
                        StartCoroutine("StartCrossAnimation", t);

                        t.Find("txt-level").GetComponent<Outline>().effectColor = new Color(0.37254903f, 0.37254903f, 0.37254903f, 1f);


                    }
                    else
                    {
                        t.Find("enable").gameObject.SetActive(false);
                        t.Find("txt-level").GetComponent<Outline>().effectColor = new Color(0.37254903f, 0.37254903f, 0.37254903f, 1f);

                    }
                }

            }

        }
    }
    IEnumerator StartCrossAnimation(Transform t)
    {

        // Waits one second so the cross mark plays after the screen has opened; the sound plays
        // only when sound is enabled.
        yield return new WaitForSeconds(1f);
        if (AudioManager.isSoundEnabled)
        {
            transform.audio_playOneShot(CrossMarkAudio);
        }
        LevelContainer.Find("Level-Back").Find("failParticle").gameObject.SetActive(true);

    }

    void SetUnlockOrientation()
    {
        GamePlayUI.instance.isPowerInUse = false;
    }

    public void OnNextButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<StackManager>.Instance.CallBoost = false;
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);

            // Closing is delayed 0.5 s, matching the input block, so the tap sound plays before
            // the stack pops this screen.
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button);

            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
    void OnDisable()
    {
        if (GamePlayUI.instance != null)
        {
            GamePlayUI.instance.ResetLevel();
        }
        if (GamePlayUI.instance != null)
        {
            GamePlayUI.instance.isGamePaused = true;
        }

        if (GamePlayUI.instance != null)
        {
            GamePlayUI.instance.ShowPauseButton();
        }
        // These score resets run on every disable, however the screen was closed.
        GameProcess.instance.isHighScore = false;
        GameProcess.instance.TotalLevelScore = 0;
        Singleton<OrientationDetector>.Instance.UnlockOrientation();
    }
}
