/*
 * Shows the reward preview for one event level, whose index must be in levelNo before Start runs.
 * Start writes the level caption and records the gift button click under the stored event id. It
 * then reveals the matching gift box, plus one reward tile for each reward whose Id matches the
 * name of a PowerContainer object. The screen closes itself when no reward details exist for that
 * level, when OK is pressed, or when the controller raises its timer-stopped event, which it
 * listens to only while enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

public class LevelGiftEventScreen : MonoBehaviour {
	public GameObject Giftbox_1;
	public GameObject Giftbox_2;
	public GameObject Giftbox_3;
	public string levelNo;

	[SerializeField] Text levelInfoText;

	public List<GameObject> PowerContainer = new List<GameObject>();
	// Use this for initialization
	void OnEnable () {
		FirebaseController.analytics.LogScreenName(ScreenName.gift_tournament_tap.ToString());

		LevelGiftEventController.OnLevelGiftTimerStopped += HandleOnLevelGiftTimerStopped;
	}

	void HandleOnLevelGiftTimerStopped ()
	{
		OnClose ();
	}

	void OnDisable()
	{
		LevelGiftEventController.OnLevelGiftTimerStopped -= HandleOnLevelGiftTimerStopped;
	
	}

	void Start () {
		
		levelInfoText.setFormattedTextWithID("txtGiftEventScreen", new TextFormation("###", (levelNo.TryParseInt () + 1).ToString()));

		// The event id falls back to "0" when no "GiftEventId" preference has been saved.
		DataBaseManager.Instance.UpdateGiftButtonClick(PlayerPrefs.GetString("GiftEventId", "0"));

		LevelGiftEventRewards tempLvl = LevelGiftEventController.Instance.GetCompletedLevelRewardDetails (levelNo);
		if (tempLvl != null)
		{
			// Any gift type other than Bronze or Silver shows the third box.
			if (tempLvl.GiftType == LevelGiftEventController.GiftboxType.Bronze)
			{
				Giftbox_1.SetActive (true);
			}
			else if (tempLvl.GiftType == LevelGiftEventController.GiftboxType.Silver)
			{
				Giftbox_2.SetActive (true);
			}
			else 
			{
				Giftbox_3.SetActive (true);
			}

			foreach (RewardDetails rewardsData in tempLvl.Rewards)
			{
				// Tiles are matched by GameObject name against the string form of the reward Id;
				// rewards with no matching tile are skipped without error.
				int _rewardFoundIndex = PowerContainer.FindIndex (f => f.name == rewardsData.Id.ToString());
				if (_rewardFoundIndex > -1)
				{
					PowerContainer[_rewardFoundIndex].SetActive(true);
					// Infinite life values get an " hr" suffix; every other tile shows the bare
					// value.
					if (PowerContainer[_rewardFoundIndex].name == "InfiniteLife") {
						PowerContainer [_rewardFoundIndex].transform.Find ("Image/Text").GetComponent<Text> ().text = rewardsData.Value + " hr";
					} else if (PowerContainer [_rewardFoundIndex].name == "Coin") {
					
						PowerContainer [_rewardFoundIndex].transform.Find ("Image/Text").GetComponent<Text> ().text = rewardsData.Value.ToString();
					} 
					else {
						PowerContainer [_rewardFoundIndex].transform.Find ("Image/Text").GetComponent<Text> ().text = rewardsData.Value.ToString();
					}
				}
			}
		}
		else
		{
			OnClose();
		}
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
}
