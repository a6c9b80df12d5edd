/*
 * Introduces the level gift event by writing the level of each gift tier (Bronze, Silver, Gold)
 * into its own text field, shown one above the stored level. The screen closes itself on OK or
 * when the controller reports the event completed. On disable it does one of two things: it marks
 * the start screen as seen and refreshes the episode map's gift boxes, or, if the controller wants
 * the close screen, it pushes LevelGiftEventClose in its place.
 */
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class LevelGiftEventStart : MonoBehaviour {
	[SerializeField] Text txt_Gift1;
	[SerializeField] Text txt_Gift2;
	[SerializeField] Text txt_Gift3;


	void OnEnable()
	{
		FirebaseController.analytics.LogScreenName (ScreenName.gift_tournament_start.ToString ());

		foreach (LevelGiftEventRewards tempGift in LevelGiftEventController.Instance.lstLevelGiftDetails)
		{
			if (tempGift.GiftType == LevelGiftEventController.GiftboxType.Gold)
			{
				// Level 29 in the details is shown as level 30. A tier missing from the list
				// leaves its label unchanged.
				txt_Gift3.text = LocaleManager.Instance.GetTextFromID ("txt_level").Replace ("###", (tempGift.Level+1).ToString ());
			}
			else if(tempGift.GiftType == LevelGiftEventController.GiftboxType.Silver)
			{
				txt_Gift2.text = LocaleManager.Instance.GetTextFromID ("txt_level").Replace ("###", (tempGift.Level+1).ToString ());
			}
			else if(tempGift.GiftType == LevelGiftEventController.GiftboxType.Bronze)
			{
				txt_Gift1.text = LocaleManager.Instance.GetTextFromID ("txt_level").Replace ("###", (tempGift.Level+1).ToString ());
			}
		}

		LevelGiftEventController.OnLevelGiftEventCompleted += HandleOnLevelGiftEventCompleted;

	}

	void HandleOnLevelGiftEventCompleted ()
	{
		OnClose ();
	}

	public void OnOkPressed(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1, true);
			OnClose();
		
		}
	}

	void OnClose()
	{
		StackManager.Instance.OnBackButtonPressed (true);
	}
	void OnDisable()
	{
		LevelGiftEventController.OnLevelGiftEventCompleted -= HandleOnLevelGiftEventCompleted;

		if (!LevelGiftEventController.Instance.doShowCloseScreen) {
		
			LevelGiftEventController.Instance.doShowStartScreen = false;
			if (EpisodeScreenManager.instance!=null) {
				EpisodeScreenManager.instance.SetLevelGiftboxes (0, true);
			}
		} else {
			StackManager.Instance.SpawnUIScreen ("LevelGiftEventClose", false, true);
		}
	
	}
}
