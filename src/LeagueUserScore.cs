/*
 * Shows the user's tournament total score as plain text, refreshed whenever TournamentController
 * raises its score-update event while this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class LeagueUserScore : MonoBehaviour
{

    [SerializeField]
    Text txtStar;


    void OnEnable()
    {
        // Without an inspector reference it falls back to a Text on this same object.
        if (txtStar == null)
        {
            txtStar = GetComponent<Text>();
        }
        TournamentController.OnTournamentScoreUpdate += TournamentController_OnTournamentScoreUpdate;
        TournamentController_OnTournamentScoreUpdate();

    }

    void TournamentController_OnTournamentScoreUpdate()
    {
        txtStar.text = Singleton<TournamentController>.Instance.TournamentTotalScore.ToString();
    }

    void OnDisable()
    {
        TournamentController.OnTournamentScoreUpdate -= TournamentController_OnTournamentScoreUpdate;
    }
}
