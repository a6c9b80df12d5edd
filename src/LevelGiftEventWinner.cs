/*
 * Opens the event's completed gift. OnEnable picks the box for the completed reward's tier,
 * gathers the matching reward tiles, claims the gift at once and starts RewardAnim, which flies a
 * clone of each tile from the box to that tile's slot. The tier number kept in levelGift sets the
 * size of the flying tiles and chooses the Twitter message. After one share its button hides;
 * after both shares, or after one when the other is unavailable, the screen closes. OnBackButton
 * reports isClaimed to the navigation stack, and OnDisable releases any orientation lock the
 * animation still holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class LevelGiftEventWinner : MonoBehaviour,INavigationController {
	public GameObject Giftbox_1;
	public GameObject Giftbox_2;
	public GameObject Giftbox_3;

	private bool isClaimed = false;

	private GameObject TW_Share;
	private GameObject FB_Share;
	private bool isLoginClick;
	/// <summary>
	/// True once one share channel is done or unavailable, so the next successful share closes the
	/// screen.
	/// </summary>
	private bool isOtherShare;
	/// <summary>
	/// Tracks whether RewardAnim holds the orientation lock, so OnDisable can release it if the
	/// screen closes mid-animation.
	/// </summary>
	private bool isOrientationLocked;

	[SerializeField] GameObject PowerParentObject;
	[SerializeField] AudioClip BoxVibrateSound;

	/// <summary>
	/// Tier of the opened box: 1 for Bronze, 2 for Silver and 3 otherwise. It is passed to
	/// Slerp_Fountain and used as the suffix of the Twitter message key.
	/// </summary>
	private int levelGift = 1;

	public List<GameObject> PowerContainer = new List<GameObject>();

	private LevelGiftEventRewards levelGiftDetails = new LevelGiftEventRewards();
	List<GameObject> RewardPowers = new List<GameObject>();

	// Use this for initialization
	void OnEnable () {
		FirebaseController.analytics.LogScreenName(ScreenName.gift_tournament_rewards.ToString());
		FirebaseController.analytics.SetUserProperty(UserProperty.EventPlayers, UserPropertyType.Gift.ToString());
		LevelGiftEventRewards tempLvl = LevelGiftEventController.Instance.GetCompletedLevelRewardDetails (string.Empty);
		if (tempLvl != null)
		{
			if (tempLvl.GiftType == LevelGiftEventController.GiftboxType.Bronze)
			{
				levelGift = 1;
				Giftbox_1.SetActive (true);
				Giftbox_1.transform.parent.Find ("Image-dhakkan").gameObject.SetActive (true);
			}
			else if (tempLvl.GiftType == LevelGiftEventController.GiftboxType.Silver)
			{
				levelGift = 2;
				Giftbox_2.SetActive (true);
				Giftbox_2.transform.parent.Find ("Image-dhakkan").gameObject.SetActive (true);
			}
			else 
			{
				levelGift = 3;
				Giftbox_3.SetActive (true);
				Giftbox_3.transform.parent.Find ("Image-dhakkan").gameObject.SetActive (true);
			}

			foreach (RewardDetails rewardsData in tempLvl.Rewards)
			{
				int _rewardFoundIndex = PowerContainer.FindIndex (f => f.name == rewardsData.Id.ToString());
				if (_rewardFoundIndex > -1)
				{
					RewardPowers.Add(PowerContainer[_rewardFoundIndex]);
					// The reward value rides in the tile's tag so that RewardAnim can still label
					// each clone after the list is shuffled.
					RewardPowers [RewardPowers.Count - 1].tag = rewardsData.Value.ToString ();

					// The original tiles stay active at zero scale, so their positions serve as
					// flight targets while they remain unseen.
					PowerContainer[_rewardFoundIndex].transform.localScale = Vector3.zero;
					PowerContainer[_rewardFoundIndex].SetActive(true);
					if (PowerContainer[_rewardFoundIndex].name == "InfiniteLife") {
						PowerContainer [_rewardFoundIndex].transform.Find ("Image/Text").GetComponent<Text> ().text = rewardsData.Value  + " hrs";
					} else if (PowerContainer [_rewardFoundIndex].name == "Coin") {
						PowerContainer [_rewardFoundIndex].transform.Find ("Image/Text").GetComponent<Text> ().text = rewardsData.Value.ToString();
					} 
					else {
						PowerContainer [_rewardFoundIndex].transform.Find ("Image/Text").GetComponent<Text> ().text = rewardsData.Value.ToString();
					}
				}
			}
			// The claim is made on enable, before any button is pressed; OnClaim repeats the same
			// steps.
			isClaimed = true;
			LevelGiftEventController.Instance.ClaimLevelGift ();

			StartCoroutine ("RewardAnim");

		}
		else
		{
			OnClose();
		}

		FacebookManager.OnLoginCompleted += OnLoginCompleted;
		TW_Share = transform.Find("MainContent/Bottom-Panel/btn-TW-share").gameObject;
		FB_Share = transform.Find("MainContent/Bottom-Panel/btn-share").gameObject;

		// When Facebook is unavailable, both share buttons hide. When only Twitter is unavailable,
		// its button hides and isOtherShare starts true, so a single Facebook share closes the
		// screen.
		if (Constants.isFacebookAvaiable)
		{
			if (TW_Share.transform.Find("container/img-coin") != null)
			{
				TW_Share.transform.Find("container/img-coin").gameObject.SetActive(false);
			}
			if (!FacebookManager.Instance.isTwitterAvaiable)
			{
				TW_Share.SetActive(false);
				isOtherShare = true;
			}
		}
		else
		{
			TW_Share.SetActive(false);
			FB_Share.SetActive(false);
		}
	}

	IEnumerator RewardAnim()
	{
		if (levelGiftDetails != null)
		{
			// Orientation stays locked for the whole sequence: a 0.5 s wait, the box sound, 1.35 s
			// more, then tiles leave one every 0.1 s.
			OrientationDetector.Instance.LockOrientation (false);
			isOrientationLocked = true;
			yield return new WaitForSeconds (0.5f);
			if (AudioManager.isSoundEnabled) {
				GetComponent<AudioSource> ().PlayOneShot (BoxVibrateSound);
			}
			yield return new WaitForSeconds (1.35f);
				
			ShuffleGenericList (RewardPowers);

			foreach (GameObject Reward in RewardPowers) {
				// The slot position is captured from the original tile before the clone is made
				// and moved.
				Vector3 pos = Reward.transform.position;
				GameObject Power = Instantiate (Reward) as GameObject;
				Power.GetComponent<RectTransform> ().anchorMax = Vector2.one * 0.5f;
				Power.GetComponent<RectTransform> ().anchorMin = Vector2.one * 0.5f;
				Power.GetComponent<RectTransform> ().pivot = Vector2.one * 0.5f;
				// Removing the "(Clone)" suffix keeps the InfiniteLife name check below working on
				// the copy.
				Power.name = Power.name.Replace ("(Clone)", string.Empty);
				if (Power.transform.Find ("Image-plus") != null) {
					Power.transform.Find ("Image-plus").localScale = Vector3.zero;
				}
				// The clone starts at scale 0.35 at (0, 105) under PowerParentObject's parent,
				// with its own overriding Canvas so it sorts separately at order 1.
				Power.transform.SetParent (PowerParentObject.transform.parent);
				Power.transform.localScale = Vector3.one * 0.35f;
				Power.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 105, 0);
				Power.SetActive (true);
				Power.AddComponent<Canvas> ().overrideSorting = true;
				Power.GetComponent<Canvas> ().sortingOrder = 1;
				if (Power.name == "InfiniteLife") {
					Power.transform.Find ("Image/Text").GetComponent<Text> ().text = Reward.tag + " hrs";
				} else {
					Power.transform.Find ("Image/Text").GetComponent<Text> ().text = Reward.tag + "";
				}
				Power.gameObject.AddComponent<Slerp_Fountain> ();
				// Slerp_Fountain flies the clone from the centre to the captured slot in 0.9 s,
				// and the tier decides its final scale.
				Power.gameObject.GetComponent<Slerp_Fountain> ().startAnimation (Power.transform.position, pos, Power, 0.9f, levelGift);
				yield return new WaitForSeconds (0.1f);
			}
			OrientationDetector.Instance.UnlockOrientation (false);
			isOrientationLocked = false;
		}

	}

	/// <summary>
	/// Shuffles in place by walking _count down from the end and swapping each position with a
	/// random index from _count to the end. For three items, index 2 swaps with itself, then index
	/// 1 swaps with 1 or 2, then index 0 with any of 0 to 2. An empty list is left unchanged.
	/// </summary>
	void ShuffleGenericList<T>(List<T> list)
	{
		System.Random _random = new System.Random();
		int _count = list.Count;

		T _temp;

		while (_count >= 1)
		{
			_count--;
			int _randomVal = _random.Next (_count, list.Count);
			_temp = list[_randomVal];
			list[_randomVal] = list[_count];
			list[_count] = _temp;
		}
	}

	public void OnClaimPressed(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.Green_button_type_1, true);
			Invoke ("OnClaim", 0.3f);
		
		}
	}

	public void OnClosePressed(Transform clickedButton)
	{
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.close_button, true);
			OnClose();
		
		}
	}
	void OnClaim()
	{
		isClaimed = true;
		LevelGiftEventController.Instance.ClaimLevelGift ();
		OnClose();
	}

	void OnClose()
	{
	
		StackManager.Instance.OnBackButtonPressed (true);
	}

	void OnDisable()
	{
		FacebookManager.OnLoginCompleted -= OnLoginCompleted;
		if (isOrientationLocked)
		{
			OrientationDetector.Instance.UnlockOrientation (false);
			isOrientationLocked = false;
		}
	}

	/// <summary>
	/// Acts only on logins started by this screen's share button: it closes the connection screen,
	/// then opens the share dialog a second later. The flag is reset either way.
	/// </summary>
	void OnLoginCompleted(bool isSuccess)
	{
		if(isLoginClick && isSuccess)
		{
			StackManager.Instance.OnBackButtonPressed(true);
			Invoke("ShareDialogCalled", 1f);
		}
		isLoginClick = false;
	}

	public void OnShareButtonPressed(Button clickedButton)
	{
		if(InputController.canInput)
		{
			UIAudioController.Instance.OnButtonTap(clickedButton, ButtonTypes.blue_button_type_fconnect, true);
			InputController.Instance.DisableInputForDelay(0.5f);
			Invoke("OnShareButton", 0.5f);
		}
	}

	void OnShareButton()
	{
		if (!UserProfile.instance.isInternetAvailable()) {
			StackManager.Instance.ShowMessage ("txt_error", "msg_internet", false);
		} else if (FacebookManager.Instance.isUserLoggedIn ()) {
			ShareDialogCalled ();
		} else {
			isLoginClick = true;
			StackManager.Instance.SpawnUIScreen ("Facebook-Connection", false, 0.5f, true);
		}
	}

	private void ShareDialogCalled()
	{
		if(FacebookManager.Instance.isUserLoggedIn())
		{
			// The banner file is chosen uniformly from the listed suffixes, since Random.Range
			// with integers excludes its upper bound.
			var items = new List<int>{ 1, 3, 4, 5, 6, 8, 9, 11, 14 };
			int random = UnityEngine.Random.Range (0, items.Count);
			string bannerPath = FacebookManager.Instance.FBBanner_Path + ("level_completed_banner_" + items [random]) + ".jpg";

			string _title = LocaleManager.Instance.GetTextFromID("txtRewardFbTitle");
			string _msg = LocaleManager.Instance.GetTextFromID("txtRewardFbMsgGift");

			FacebookManager.Instance.ShareMessage(_title, _msg, FacebookManager.Instance.FBStoreLink, bannerPath, OnShareCompleted);

		}
	}

	/// <summary>
	/// The first successful share hides its button and arms isOtherShare; a second successful share
	/// closes the screen.
	/// </summary>
	private void OnShareCompleted(bool isDone)
	{
		if(isDone)
		{
			if (isOtherShare)
			{
				OnClose();
			}
			isOtherShare = true;
			FB_Share.SetActive(false);
		}
	}

	public void OnTwShareClick(Button button)
	{
		if(InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(button, ButtonTypes.blue_button_type_1, true);
			Invoke("TwShare", 0.5f);
		}
	}

	void TwShare()
	{
		if (UserProfile.instance.isInternetAvailable()) {
			FacebookManager.Instance.twitterInstance.Login(onTwitterLoginSuccessfully);
		} else {
			StackManager.Instance.ShowMessage ("txt_error", "msg_internet", false);
		}
	}

	private void onTwitterLoginSuccessfully(bool isResult, TwitterKit.Unity.TwitterSession twsession)
	{
		if (isResult) {
			OnSuccessfullyTwittwePost (twsession);
		}
	}

	private void OnSuccessfullyTwittwePost(TwitterKit.Unity.TwitterSession twsession)
	{
		// The message key ends with the tier number, so each box tier has its own localized text.
		string TW_Str = ("txtRewardTwMsgGift"+(levelGift));
		string shareIdiom = LocaleManager.Instance.GetTextFromID (TW_Str) + string.Empty;
		FacebookManager.Instance.twitterInstance.PostDialog((shareIdiom) + " " + FacebookManager.Instance.TWStoreLink, twsession, (bool isShare) =>
			{
				if(isShare)
				{
					if (isOtherShare)
					{
						OnClose();
					}

					isOtherShare = true;
					TW_Share.SetActive(false);
				}
			}
		);
	}
	public bool OnBackButton()
	{
		return isClaimed;
	}

}
