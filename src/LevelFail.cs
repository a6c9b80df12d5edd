using LannoLin.Controllers;
using UnityEngine;

/// <summary>
/// The failed-level screen ("LevelFail"), opened by GamePlayUI.OnLevelFail over the level whose board
/// it has cleared; LevelTournament_LevelFailed is its tournament form. Retry and close both go back
/// to the map (the stack closes the level's screen with this one): retry counts the level's retry
/// (UpdateRetryCount, read back into the profile) and asks the map for the level's boost screen
/// again (on a first launch, whose map opens now, through CallBoostOnLevelFailed), which offers its
/// watch-video boost after a rescued level (isReplayButtonPress, set by OnLevelFail); close, or the
/// back key, drops that offer.
/// </summary>
public class LevelFail : MonoBehaviour, INavigationController
{
    public void OnReplayButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            UserProfile.instance.UpdateRetryCount(UserProfile.CurrentLevel);
            UserProfile.instance.LoadLevelData();
            EpisodeScreenManager.CallBoostOnLevelFailed = true;
            if (EpisodeScreenManager.instance != null)
            {
                EpisodeScreenManager.instance.EpisodeData._callBoostScreen = true;
            }
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            PlayerPrefs.SetInt("isReplayButtonPress", 0);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            Invoke("OnClose", 0.5f);
        }
    }

    public bool OnBackButton()
    {
        PlayerPrefs.SetInt("isReplayButtonPress", 0);
        return true;
    }

    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }
}
