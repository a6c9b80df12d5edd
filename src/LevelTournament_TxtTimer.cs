/*
 * Mirrors the level tournament countdown into a Text. On enable it subscribes to
 * LevelTournamentTimer's update event, falls back to this object's Text if none is assigned, and
 * shows 00:00:00 until the first update. It unsubscribes on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTournament_TxtTimer : MonoBehaviour
{

    public Text txtTimer;
    void OnEnable()
    {
        LevelTournamentTimer.OnLevelTournamentTimerUpdateEvent += LevelTournamentTimer_OnLevelTournamentTimerUpdateEvent;
        if (txtTimer == null)
            txtTimer = GetComponent<Text>();

        txtTimer.text = "00:00:00";
    }

    private void LevelTournamentTimer_OnLevelTournamentTimerUpdateEvent(string obj)
    {
        txtTimer.text = obj;
    }

    void OnDisable()
    {
        LevelTournamentTimer.OnLevelTournamentTimerUpdateEvent -= LevelTournamentTimer_OnLevelTournamentTimerUpdateEvent;
    }
}
