/*
 * Tournament start screen: on Start it logs the screen view, clears the controller's start-screen
 * flag and blocks input for a second. Closing goes back through the stack manager, and disabling
 * asks the episode screen to check for a tournament popup.
 */
using LannoLin.Controllers;
using UnityEngine;

public class TournamentStartScreen : MonoBehaviour
{
    void Start()
    {
        FirebaseController.analytics.LogScreenName(ScreenName.blast_tournament_start.ToString());
        Singleton<TournamentController>.Instance.doShowStartScreen = false;
        Singleton<InputController>.Instance.DisableInputForDelay(1f);
    }

    #region EVENTS

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput == true)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button, true);
            OnClose();
        }
    }
    #endregion

    #region METHODS

    private void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }
    #endregion
    private void OnDisable()
    {
        EpisodeScreenManager.instance.CheckForTournamentPopup();
    }
}
