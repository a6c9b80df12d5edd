/*
 * Shows the user's tournament rank as a label such as "#5" for rank 5. The label is refreshed
 * whenever TournamentController raises its rank-update event while this object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class LeagueUserRank : MonoBehaviour
{

    [SerializeField]
    Text txtRank;


    void OnEnable()
    {
        if (txtRank == null)
        {
            txtRank = GetComponent<Text>();
        }
        TournamentController.OnTournamentRankUpdate += TournamentController_OnTournamentRankUpdate;
        // Refreshed once directly so the label is correct on enable, before any event arrives.
        TournamentController_OnTournamentRankUpdate();

    }

    public void TournamentController_OnTournamentRankUpdate()
    {
        txtRank.text = "#" + Singleton<TournamentController>.Instance.UserRank.ToString();
    }

    void OnDisable()
    {
        TournamentController.OnTournamentRankUpdate -= TournamentController_OnTournamentRankUpdate;
    }
}
