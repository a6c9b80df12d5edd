/*
 * Shows the levels left in the running level tournament 0.2 s after enabling. For example, 10
 * levels with theme level 4 unlocked gives 10 − (4 − 1) = 7, and zero or less leaves the text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTournamentTextSetter : MonoBehaviour {

	public Text txtLevel;
	void OnEnable () {
		Invoke("SetText",0.2f);
	}

	void SetText()
	{
		if(TournamentManager.Instance.GetCurrentRunningLevelTournamentName() != string.Empty)
		{
			int levelLeft =  LevelTournamentManager.Instance.CurrentTournamentDetails.totalLevels - (UserProfile.Theme_LastUnlokedLevel - 1);
			if( levelLeft > 0)
			{
				txtLevel.setFormattedTextWithID("txtEvent_LevelLeft", new TextFormation("###",levelLeft.ToString()));
			}
		}
	}
}
