/*
 * Screen shown when a tournament has ended: on start it logs the view, clears the controller's
 * flag asking for it and blocks input for a second. When it goes away, it resets tournament data
 * and spawns "LevelGiftEventClose" if the level gift event also wants its close screen.
 */
using UnityEngine;
using LannoLin.Controllers;
public class TournamentClosedScreen : MonoBehaviour
{


    void Start()
    {
        FirebaseController.analytics.LogScreenName(ScreenName.blast_tournament_closed.ToString());
        Singleton<TournamentController>.Instance.doShowCloseScreen = false;
        Singleton<InputController>.Instance.DisableInputForDelay(1);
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

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
    void OnDisable()
    {
        Singleton<TournamentController>.Instance.ResetTournamentData();
        if (Singleton<LevelGiftEventController>.Instance.doShowCloseScreen)
        {
            Singleton<StackManager>.Instance.SpawnUIScreen("LevelGiftEventClose");
        }
    }
}
