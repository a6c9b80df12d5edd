/*
 * Runs the tournament's level-failed popup. OnEnable logs the screen, clears pending boost and
 * unlock flags, pauses gameplay and plays the enable sound, then schedules music for when that
 * sound ends. It also starts SetHearts to show the lives left and break the next heart. The close
 * and replay buttons block input for 0.5 s, play a tap sound and then return through
 * StackManager's back handling after a short delay, and OnDisable resets the level. Start
 * registers the screen with StackManager as prespawned, once.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
using System.Collections;
using System.Collections.Generic;

public class LevelTournament10_LevelFailed : MonoBehaviour
{

    public Transform heartRoot,infHeartRoot;
    public AudioClip EnableSound;
    public Transform HeartAnimation;
    public AudioClip HeartBreakSound;

    // Use this for initialization
    void Start()
    {
        // Contains relies on PrespawedScreen's equality, so the screen is added only when no equal
        // entry is already listed.
        PrespawedScreen pScrn = new PrespawedScreen (gameObject, false);
        if (!StackManager.Instance.prespawedScreens.Contains(pScrn))
        {
            StackManager.Instance.prespawedScreens.Add(pScrn);
        }

    }
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap (clickedButton, ButtonTypes.close_button, true);
			// OnClose is invoked by its name as a string after the tap delay, so renaming it
			// breaks both buttons.
			Invoke ("OnClose", 0.5f);
		}
	}
	public void OnReplayButtonPressed(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);

            if(EpisodeScreenManager.instance != null)
            {
                // Replay differs from close only by setting this flag before the same OnClose
                // path; OnEnable clears it again on the next showing.
                EpisodeScreenManager.instance.EpisodeData._callBoostScreen = true;
            }

			UIAudioController.Instance.OnButtonTap (clickedButton, ButtonTypes.Green_button_type_1, true);
			Invoke ("OnClose", 0.4f);
		}
	}

	/// <summary>
	/// Waits 0.4 s and spawns the GamePlay screen, then adds the gameplay components to
	/// GamePlayUI's root panel before despawning this window and starting the objective coroutine.
	/// </summary>
	IEnumerator StartGame(int level)
	{
		yield return new WaitForSeconds (0.4f);
		StackManager.Instance.SpawnUIScreen("GamePlay",true,0.7f,true);
        GameObject GamePlayScreen = GamePlayUI.instance.GamePlayRootPanel;

        GamePlayScreen.AddComponent<GameProcess>();
        GamePlayScreen.AddComponent<GamePlay>();
        GamePlayScreen.AddComponent<LevelReader>();
        GamePlayScreen.AddComponent<MatchIndicator>();
		
        this.gameObject.OnWindowDepawned();
        GamePlayUI.instance.StartCoroutine("ShowGameObjective");
	}

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }

    /// <summary>
    /// With finite lives, hearts below livesCount stay shown and the first empty slot is shown and
    /// then animated as breaking, while later slots are hidden. Example: 3 lives shows hearts 0 to
    /// 2, breaks heart 3 and hides heart 4. With 5 or more lives, or with the infinite timer,
    /// LifeReduceIndex stays -1 and no heart breaks.
    /// </summary>
    IEnumerator SetHearts()
    {
        int LifeReduceIndex = -1;

        heartRoot.gameObject.SetActive(false);
        infHeartRoot.gameObject.SetActive(false);
        HeartAnimation.gameObject.SetActive(false);

        if (LifeController.Instance.isInfiniteTimer)
        {
            infHeartRoot.gameObject.SetActive(true);
        }
        else
        {
            heartRoot.gameObject.SetActive(true);

            // Assumes heartRoot has at least five children.
            for (int i = 0; i < 5; i++)
            {
                if (i < LifeController.Instance.livesCount)
                {
                    heartRoot.GetChild(i).gameObject.SetActive(true);
                    heartRoot.GetChild(i).GetComponent<Image>().enabled = true;
                }
                else if (LifeReduceIndex == -1)
                {
                    LifeReduceIndex = i;
                    heartRoot.GetChild(LifeReduceIndex).gameObject.SetActive(true);
                    heartRoot.GetChild(LifeReduceIndex).GetComponent<Image>().enabled = true;
                }
                else
                {
                    heartRoot.GetChild(i).gameObject.SetActive(false);
                    heartRoot.GetChild(i).GetComponent<Image>().enabled = true;
                }
            }

            yield return new WaitForSeconds(0.3f);
        }

        if (LifeReduceIndex > -1)
        {
            // The animation is moved under the breaking heart so it plays at that heart's place,
            // and the heart's own image is hidden behind it.
            HeartAnimation.SetParent(heartRoot.GetChild(LifeReduceIndex).transform, false);
            HeartAnimation.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,-400f);
            HeartAnimation.gameObject.SetActive(true);
            heartRoot.GetChild(LifeReduceIndex).GetComponent<Image>().enabled = false;

            if (AudioManager.isSoundEnabled)
            {
                this.transform.audioSource().PlayOneShot(HeartBreakSound);
            }

            heartRoot.GetChild(LifeReduceIndex).GetComponent<Image>().enabled = false;

            yield return new WaitForSeconds(1.0f);

            // After 1 s the broken heart is hidden as a whole and its image re-enabled, so it is
            // ready for the next time it is shown.
            HeartAnimation.gameObject.SetActive(false);
            heartRoot.GetChild(LifeReduceIndex).gameObject.SetActive(false);
            heartRoot.GetChild(LifeReduceIndex).GetComponent<Image>().enabled = true;
        }
    }


    void OnEnable()
    {
        FirebaseController.analytics.LogScreenName(ScreenName.level_10_levelfailed.ToString());

        StackManager.Instance.CallBoost = false;
        LevelComplete.pressedNext = false;
        if (EpisodeScreenManager.instance != null)
        {
            EpisodeScreenManager.instance.EpisodeData._unlockLevel = false;
            EpisodeScreenManager.instance.EpisodeData._callBoostScreen = false;

        }
        StartCoroutine("SetHearts");
        GamePlayUI.instance.isGamePaused = true;
        GamePlayUI.instance.gameplayBG.Stop();
        if (AudioManager.isSoundEnabled)
        {
            this.transform.audioSource().PlayOneShot(EnableSound);
        }
        // EnableSound.length is read even when sound is off, so the clip must be assigned;
        // PlayBackGroundSound still checks the music setting.
        Invoke("PlayBackGroundSound", EnableSound.length);
    }

    IEnumerator SpawnUIScreenWithDelay(string screenName)
    {
        yield return new WaitForSeconds(0.5f);
        StackManager.Instance.SpawnUIScreen(screenName, false, true);

    }

    void PlayBackGroundSound()
    {
        if (AudioManager.isMusicEnabled)
            this.transform.audioSource().Play();
    }
    /// <summary>
    /// Both steps are skipped when GamePlayUI.instance is null; the game is left paused after the
    /// reset.
    /// </summary>
    void OnDisable()
    {
        if (GamePlayUI.instance != null)
        {
            GamePlayUI.instance.ResetLevel();
        }
        if (GamePlayUI.instance != null)
            GamePlayUI.instance.isGamePaused = true;
    }
}
