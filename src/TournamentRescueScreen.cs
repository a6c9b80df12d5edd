/*
 * Prompt offered when a tournament run can be rescued, showing the current blast count. Both
 * buttons just pop the screen stack. OnDisable then opens the rescue screen if Continue was
 * tapped, or calls OnGameRescueFinished(false) otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
public class TournamentRescueScreen : MonoBehaviour
{
    public Text txtScore;
    bool isContinueButtonClicked;


    void OnEnable()
    {
        txtScore.text = GamePlay.instance.TournamentBlastCounter.ToString();
        GamePlayUI.instance.isRescueDone = false;
        Singleton<InputController>.Instance.DisableInputForDelay(1);
    }

    public void OnSelectAllButtonPressed(bool state)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
        }
        // Flips TournamentShowRescue between 0 and 1 on each call; a missing key reads as 0, so
        // the first call stores 1.
        if (PlayerPrefs.GetInt("TournamentShowRescue", 0) == 0)
        {
            PlayerPrefs.SetInt("TournamentShowRescue", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TournamentShowRescue", 0);
        }
    }

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button);
            // Close pops after 0.5 seconds, Continue at once.
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnContinuePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            // Set before OnClose so the flag is in place when OnDisable runs.
            isContinueButtonClicked = true;
            Singleton<InputController>.Instance.DisableInputForDelay();
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);
            OnClose();
        }
    }

    void OnClose()
    {

        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
    void OnDisable()
    {
        if (isContinueButtonClicked)
        {
            GamePlayUI.instance.OpenRescueScreen();
        }
        else
        {
            GamePlayUI.instance.OnGameRescueFinished(false);

        }
    }
}
