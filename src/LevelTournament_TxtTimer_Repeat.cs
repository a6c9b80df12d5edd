/*
 * Shows the repeat-mode countdown in this object's Text, which is looked up again on every enable
 * rather than assigned. The text resets to 00:00:00, then copies each string
 * LevelTournamentTimer_Repeat raises. Unsubscribing on disable means a hidden label gets no
 * updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTournament_TxtTimer_Repeat : MonoBehaviour
{
    Text txtTimer_Repeat;
    void OnEnable()
    {
        LevelTournamentTimer_Repeat.OnLevelTournamentRepeatModeTimerUpdateEvent += LevelTournamentTimer_OnLevelTournamentRepeatTimerUpdateEvent;
        txtTimer_Repeat = transform.GetComponent<Text>();

        if (txtTimer_Repeat == null)
            txtTimer_Repeat = GetComponent<Text>();

        txtTimer_Repeat.text = "00:00:00";
    }

    private void LevelTournamentTimer_OnLevelTournamentRepeatTimerUpdateEvent(string obj)
    {
        txtTimer_Repeat.text = obj;
    }

    void OnDisable()
    {
        LevelTournamentTimer_Repeat.OnLevelTournamentRepeatModeTimerUpdateEvent -= LevelTournamentTimer_OnLevelTournamentRepeatTimerUpdateEvent;
    }
}
