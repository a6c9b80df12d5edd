/*
 * Popup for the treasure intro: on enable it finds the node of the last unlocked level within the
 * viewed episode, and on disable the episode screen centres that node. OK and Close both play a
 * tap effect, lock input for 4.5 seconds and pop the screen stack.
 */
using UnityEngine;
using LannoLin.Controllers;

public class EpisodeTreasureIntro : MonoBehaviour
{

	Transform LastUnlockedLevelObj;

	void OnEnable ()
	{
		int levelnumber = 0;
		if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == 1) {
			levelnumber = UserProfile.LastUnlokedLevel;
		} else {
			// The previous episode's entry must exist. E.g. a previous last level of 40 and last
			// unlocked level 45 give "Level-5".
			levelnumber = UserProfile.LastUnlokedLevel - UserProfile.instance.AllEpisodeLastLevelDetails.Find ((Details) => {
				return Details._episodeNumber == EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber - 1;
			})._lastLevelNumber;
		}
		LastUnlockedLevelObj = EpisodeScreenManager.instance._container_episodeLevel.Find ("Level-" + levelnumber);
	}
	void OnDisable ()
	{
		EpisodeScreenManager.instance.BringThisLevelToCenter (LastUnlockedLevelObj, true);
	}

	public void OnOKClick (Transform clickedButton)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay (4.5f);
			GameUIController.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
			StackManager.Instance.OnBackButtonPressed (true);
		}
	}

	public void OnCloseClick (Transform clickedButton)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay (4.5f);
			GameUIController.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.close_button);
			StackManager.Instance.OnBackButtonPressed (true);
		}
	}
}
