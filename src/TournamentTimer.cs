/*
 * Shows the tournament's remaining time as HH:MM:SS. It draws the current value at once when
 * enabled, then takes each string the timer controller's update event sends, for as long as the
 * component stays enabled.
 */
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class TournamentTimer : MonoBehaviour
{
    public UnityEngine.UI.Text txtTimer;

    #region UNITY

    private void OnEnable()
    {
        TournamentTimerController.OnTournamentTimerUpdateEvent += OnTournamentTimerUpdateEvent;
        if (txtTimer == null)
        {
            txtTimer = GetComponent<Text>();
        }

        double tempRemainTime = Singleton<TournamentTimerController>.Instance.TournamentRemainingTime;
        // The remaining seconds are split into hours, minutes and seconds. For example, 3725
        // seconds gives 3725 / 3600 = 1, then (3725 % 3600) / 60 = 2, then 125 % 60 = 5, which
        // shows as "01:02:05".
        OnTournamentTimerUpdateEvent(((int) tempRemainTime / 3600).ToString("00") + ":" +
                                     ((int) (tempRemainTime % 3600) / 60).ToString("00") + ":" +
                                     ((int) (tempRemainTime % 3600) % 60).ToString("00"));
    }

    private void OnDisable()
    {
        TournamentTimerController.OnTournamentTimerUpdateEvent -= OnTournamentTimerUpdateEvent;
    }

    #endregion

    #region METHODS

    private void OnTournamentTimerUpdateEvent(string obj)
    {
        txtTimer.text = obj;
    }

    #endregion
}
