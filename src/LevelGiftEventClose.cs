/*
 * Shows the closing state of the level gift event by restyling three gift slots from a
 * comma-separated progress string held by LevelGiftEventController. On enable, each slot is either
 * marked as opened or labelled with its target level, and then the controller is told the gift
 * timer is complete. If the string has too few entries, the screen closes at once. Closing goes
 * through StackManager's back navigation, and disabling this screen may chain straight into the
 * tournament closed screen when TournamentController asks for it.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

public class LevelGiftEventClose : MonoBehaviour {
	public Sprite Gift_1_Open;
	public Sprite Gift_2_Open;
	public Sprite Gift_3_Open;

	public Image LevelGift_1;
	public Image LevelGift_2;
	public Image LevelGift_3;

	// Use this for initialization
	void OnEnable () {
		FirebaseController.analytics.LogScreenName(ScreenName.gift_tournament_closed.ToString());

		// Each comma-separated entry belongs to one gift slot, in order. The string needs at least
		// three entries; otherwise the screen closes without touching any slot.
		string[] gifts = LevelGiftEventController.Instance.GiftEventLevels.Split(',');
		if (gifts.Length > 2) {
			string level = gifts [0];
			// An entry of "0" marks the slot as opened: it gets the open sprite, animator, rays
			// and check mark, and the slot's parent is doubled in scale. Any other entry is shown
			// as a level label instead.
			if (level == "0") {
				LevelGift_1.sprite = Gift_1_Open;
				LevelGift_1.GetComponent<Animator> ().enabled = true;
				LevelGift_1.transform.Find ("treasure_box_open").gameObject.SetActive (true);
				LevelGift_1.transform.Find ("Image-rays").gameObject.SetActive(true);

				LevelGift_1.GetComponent<RectTransform> ().sizeDelta = new Vector2 (133f, 133f);
				LevelGift_1.transform.parent.localScale = new Vector3 (2f, 2f, 2f);
				LevelGift_1.transform.parent.Find ("Image-Check").gameObject.SetActive (true);

			} else {
				LevelGift_1.transform.Find ("treasure_box_close").gameObject.SetActive (true);
				// The stored value is shown one higher through the "###" placeholder of the
				// localized text. For "0,14,29", slot 1 opens, slot 2 reads level 15 and slot 3
				// reads level 30.
				LevelGift_1.transform.parent.Find ("Text-level").GetComponent<Text> ().text = LocaleManager.Instance.GetTextFromID ("txt_level").Replace ("###", (level.TryParseInt () + 1).ToString ());
			}
			level = gifts [1];
			if (level == "0") {
				LevelGift_2.sprite = Gift_2_Open;
				LevelGift_2.GetComponent<Animator> ().enabled = true;
				LevelGift_2.transform.Find ("treasure_box_open").gameObject.SetActive (true);
				LevelGift_2.transform.Find ("Image-rays").gameObject.SetActive(true);

				LevelGift_2.GetComponent<RectTransform> ().sizeDelta = new Vector2 (140f, 140f);
				LevelGift_2.transform.parent.localScale = new Vector3 (2f, 2f, 2f);
				LevelGift_2.transform.parent.Find ("Image-Check").gameObject.SetActive (true);

			} else {
				LevelGift_2.transform.Find ("treasure_box_close").gameObject.SetActive (true);
				LevelGift_2.transform.parent.Find ("Text-level").GetComponent<Text> ().text = LocaleManager.Instance.GetTextFromID ("txt_level").Replace ("###", (level.TryParseInt () + 1).ToString ());
			}
			level = gifts [2];
			if (level == "0") {
				LevelGift_3.sprite = Gift_3_Open;
				LevelGift_3.GetComponent<Animator> ().enabled = true;
				LevelGift_3.transform.Find ("treasure_box_open").gameObject.SetActive (true);
				LevelGift_3.transform.Find ("Image-rays").gameObject.SetActive(true);

				LevelGift_3.GetComponent<RectTransform> ().sizeDelta = new Vector2 (166f, 166f);
				LevelGift_3.transform.parent.localScale = new Vector3 (2f, 2f, 2f);
				LevelGift_3.transform.parent.Find ("Image-Check").gameObject.SetActive (true);

			} else {
				LevelGift_3.transform.Find ("treasure_box_close").gameObject.SetActive (true);
				LevelGift_3.transform.parent.Find ("Text-level").GetComponent<Text> ().text = LocaleManager.Instance.GetTextFromID ("txt_level").Replace ("###", (level.TryParseInt () + 1).ToString ());
			}
			// Only the valid path reaches this call; the short-string path closes without
			// reporting timer completion.
			LevelGiftEventController.Instance.CallOnGiftTimerComplete ();
		} else {
			OnClose ();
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

	void OnDisable()
	{
		
		// Because this check lives in OnDisable rather than OnClose, the tournament closed screen
		// follows whenever this screen is disabled, not only after the OK button. The reward-popup
		// flag is reset before that screen is spawned.
		if (TournamentController.Instance.doShowCloseScreen) 
		{
			TournamentController.Instance.isRewardpopupViewed = false;

			StackManager.Instance.SpawnUIScreen ("TournamentClosedScreen", false, true);
		}

	
	}
}
