/*
 * Hides the power panel, and the on-fire button except on level 9, while enabled. On disable it
 * restores them or resumes help levels, then places boost powers unless named VideoHelp.
 */
using UnityEngine;

public class PowerHide : MonoBehaviour {
	
	void OnEnable ()
	{
		GamePlayUI.instance.HidePowerPanel (false);

		if(UserProfile.CurrentLevel!=9){
			GamePlayUI.instance.HideOnFireButton();
		}
	}

	void OnDisable ()
	{
		if (!GamePlayUI.instance.HelpLevelNoList.Contains (UserProfile.CurrentLevel))
		{
			GamePlayUI.instance.ShowPowerPanel(0f,false);
			GamePlayUI.instance.ShowOnFireButton ( 0f);
		}
		else
		{
			GamePlayUI.instance.ResumeGame();
		}
		if(this.name != "VideoHelp"){
			GamePlay.instance.CallPlaceSelectedBoostPowers();
		}
	}
}
