/*
 * Shows the tournament-closed notice and carries out the tournament shutdown when the notice goes
 * away. On enable it raises the manager's close event, clears the stack's close-check flag and
 * shows the Level_5 image, or the Level_10 image for any other type. On disable, if the episode
 * screen is active, it stops the tournament and restarts the episode state coroutine. It also pops
 * a boost screen left on top of the stack.
 */
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class LevelTournament_closed : MonoBehaviour
{
    public Image img_level5, img_Level10;
    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<UIAudioController>.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1);

            OnClose();
        }
    }

    void OnEnable()
    {

        Singleton<LevelTournamentManager>.Instance.InvokeTournamentCloseEvent(Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType);
        // Clearing this flag after raising the close event means the stack's close flow runs once
        // for this closure.
        Singleton<StackManager>.Instance.DoCheckTournamentCloseFlow = false;


        if (Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5)
        {
            img_level5.gameObject.SetActive(true);
        }
        else
        {
            img_Level10.gameObject.SetActive(true);
        }
    }
    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
    void OnDisable()
    {
        if (EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.transform.gameObject.activeSelf == true)
        {
            Singleton<LevelTournamentManager>.Instance.StopTournament();

            // The episode number is reset to 0 before StateManager restarts, so the coroutine
            // starts from that value.
            EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber = 0;
            EpisodeScreenManager.instance.StartCoroutine("StateManager");
        }
        if (Singleton<StackManager>.Instance.PeekScreen() != null)
        {
            // Boost screens are matched by exact name, so a renamed boost screen would stay on the
            // stack.
            if (Singleton<StackManager>.Instance.PeekScreen().name == "LevelTournament_5_Boost" || Singleton<StackManager>.Instance.PeekScreen().name == "LevelTournament_10_Boost")
            {
                Singleton<StackManager>.Instance.PopScreeen();
            }
        }


    }
}
