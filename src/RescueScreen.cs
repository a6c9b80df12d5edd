using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class RescueScreen : MonoBehaviour {

	private Vector3 regularObjectposition;

	public GameObject RegularCharacterObject;

	public GameObject SoCloseCharacterObject;

	public GameObject RegularTextObject;

	public GameObject SoCloseTextObject;

	public Text txtCoinValue;

	public AudioClip EnableSound;



	[HideInInspector]
	public bool isRegularObject = true;

	private int coinsToRescue = 12;

	public Transform BossTextObj;

	private bool isBossMode,isCatMode,isCaramleMode;

	private Transform CharacterToAnimate;
	private bool resetToOrigional;

	DataBaseManager.RequestStages lastRequestStage = DataBaseManager.RequestStages.NotDefined;

	void Awake()
	{
		regularObjectposition = RegularCharacterObject.transform.position;
		if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Cat) {
			isCatMode = true;
			CharacterToAnimate = transform.Find ("Objective/Image-Header/Cat");
			if (CharacterToAnimate.GetComponent<Rescue_character> () != null) {
				CharacterToAnimate.GetComponent<Rescue_character> ().isCatMode = true;
			}
		} else if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Caramel) {
			isCaramleMode = true;
			CharacterToAnimate = transform.Find ("Objective/Image-Header/Cat_Rabbit");
			if (CharacterToAnimate.GetComponent<Rescue_character> () != null) {
				CharacterToAnimate.GetComponent<Rescue_character> ().isCaremalMode = true;
			}
		}
	}

	void OnEnable()
	{
		coinsToRescue = 12;
		GamePlayUI.instance.isRescueDone = false;
		InputController.Instance.DisableInputForDelay (1.5f);
		GamePlayUI.instance.gameplayBG.Stop ();
		if (AudioManager.isSoundEnabled) {
			transform.audioSource ().PlayOneShot (EnableSound);
		}

		Invoke ("PlayBackGroundSound", EnableSound.length);
		DataBaseManager.OnUserGoldDetailFetched += OnUserGoldReceived;

				SupersonicAds.OnAdVideoCompleted += SupersonicAds_OnAdVideoCompleted;
				SupersonicAds.OnAdVideoFailed += SupersonicAds_OnAdVideoFailed;

			GamePlayUI.instance.HasWatchedVideoInRescue = true;

	}
	
	void SupersonicAds_OnAdVideoCompleted ()
	{
		DataBaseManager.Instance.UpdateAdViewData (DataBaseManager.AdResponse.Completed);
		StartCoroutine ("ResetFairyPosition", true);
	}

	void OnDisable()
	{

		if (GamePlayUI.instance.Rescuedetails.Obj != null) {
			GamePlayUI.instance.Rescuedetails.Obj.SetParent (GamePlayUI.instance.Rescuedetails.ObjectParent);
			GamePlayUI.instance.Rescuedetails.Obj.position = new Vector3 (10f, 15f);
		}
		if (Boss1AnimationController.instance != null) {
			Boss1AnimationController.instance.Boss1LevelFailFlag = 0;
		}
		if (Boss2AnimationController.instance != null) {
			Boss2AnimationController.instance.Boss2LevelFailFlag = 0;
		}
        if (Boss3AnimationController.instance != null)
        {
            Boss3AnimationController.instance.Boss3LevelFailFlag = 0;
        }
		DataBaseManager.OnUserGoldDetailFetched -= OnUserGoldReceived;

		SupersonicAds.OnAdVideoCompleted -= SupersonicAds_OnAdVideoCompleted;
		SupersonicAds.OnAdVideoFailed -= SupersonicAds_OnAdVideoFailed;


	}
	
	void SupersonicAds_OnAdVideoFailed ()
	{
		DataBaseManager.Instance.UpdateAdViewData (DataBaseManager.AdResponse.Failed);
	}

	void Start()
	{
		StartCoroutine ("StartCharacterAnimation");
		if (isRegularObject) {
			if (RegularTextObject != null) {
				RegularTextObject.SetActive (true);
			}
			if (SoCloseTextObject != null) {
				SoCloseTextObject.SetActive (false);
			}
		} else {
			if (SoCloseTextObject != null) {
				SoCloseTextObject.SetActive (true);
			}
			if (RegularTextObject != null) {
				RegularTextObject.SetActive (false);
			}
		}

		coinsToRescue = coinsToRescue + (GamePlay.instance.RescueUseCountInLevel * 3);

		txtCoinValue.text = coinsToRescue.ToString ();

		if(GamePlayUI.instance != null)
			if(GamePlayUI.instance.isGamePlay)
				GamePlayUI.instance.isGamePaused = true;
	}

	public void OnCloseButtonPress(Transform clickedButton)
	{
		if (InputController.canInput) {
			float time = 0.5f;
			if (isBossMode || isCatMode) {
				time = 1.5f;
				if (BossTextObj != null) {
					if (BossTextObj.GetComponent<Animator> () != null) {
						BossTextObj.GetComponent<Animator> ().enabled = false;
					}
					iTween.ScaleTo (BossTextObj.gameObject, iTween.Hash ("x", 0, "y", 0, "time", .3f));
				}
				CharacterToAnimate.GetComponent<Rescue_character> ().StartFairySadForBossMode ();
			}
			if (FairyAnimationController.instance != null) {
				FairyAnimationController.instance.FairySadAnimation (1);
			}
			if (CatAnimationController.instance != null) {
				CatAnimationController.instance.CatLevelFail (1);

			}
			if (RabbitAnimationController.instance != null) {
				RabbitAnimationController.instance.RabbitLevelFail (1);
			}
			InputController.Instance.DisableInputForDelay (1f);

			GameUIController.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.close_button);
			Invoke ("OnClose", time);
		}
	}

	public void OnWatchButtonPress(Transform clickedButton)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay (0.5f);

				GameUIController.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Pink_button_type_1);
			
				if (UserProfile.instance.isInternetAvailable ())
					StartCoroutine ("ResetFairyPosition",true);
				else {
					StackManager.Instance.PopScreeen ();
					StackManager.Instance.SpawnUIScreen ("CommonPopup_rescue");
					Destroy (gameObject);
				}
		}
	}

	public void OnPlayOnButtonPress(Transform clickedButton)
	{
		if (InputController.canInput) {
			InputController.Instance.DisableInputForDelay (2f);
			GameUIController.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Green_button_type_1);
			if (!UserProfile.allowToUseGoldDirectly) {
					if (UserProfile.instance.isInternetAvailable ()) {

						lastRequestStage = DataBaseManager.RequestStages.Sending;
						Invoke ("CheckGoldOnServer", 0.4f);
					} else {
						StackManager.Instance.PopScreeen ();
						StackManager.Instance.SpawnUIScreen ("CommonPopup_rescue");
						Destroy (gameObject);
					}
			} else {
				Invoke ("CheckForGoldValue", 0.4f);
			}
		}
	}

	void OnClose()
	{
		StackManager.Instance.OnBackButtonPressed (true);
		GamePlayUI.instance.OnGameRescueFinished (false);
	}

	void CheckGoldOnServer()
	{
		if (Constants.AWSSync) {
			Invoke ("StartThresholdTimer", UserProfile.DefaultThresoldTime);
			DataBaseManager.Instance.EnableCommonSync (false, 0f);
			if (!DataBaseManager.Instance.isSyncBefore)
				DataBaseManager.Instance.GetUserProfileData (UserProfile.uniqueId);
			else {
				DataBaseManager.Instance.GetUserGems ();
			}
		} else {
			OnUserGoldReceived (true);
		}
	}

	void OnUserGoldReceived(bool isReceived)
	{
			if (lastRequestStage != DataBaseManager.RequestStages.Sending)
				return;
			DataBaseManager.Instance.DisableCommonSync (false);
			CancelInvoke ("StartThresholdTimer");
			lastRequestStage = DataBaseManager.RequestStages.NotDefined;
			CheckForGoldValue ();

	}

	void StartThresholdTimer()
	{
		lastRequestStage = DataBaseManager.RequestStages.Cancelled;
		DataBaseManager.Instance.DisableCommonSync (false);
		StackManager.Instance.ShowMessage ("txt_error", "msg_internet", false);
	}

	void StartThresholdTimerForDeductGems()
	{
		if (lastRequestStage == DataBaseManager.RequestStages.Updating) {
			lastRequestStage = DataBaseManager.RequestStages.Cancelled;
			UserProfile.AddGems (coinsToRescue);
			UserProfile.UpdateGemsBalance ();
			DataBaseManager.Instance.DisableCommonSync (false);
			StackManager.Instance.ShowMessage ("txt_error", "msg_internet", false);
		}
	}

	void CheckForGoldValue()
	{
		if (UserProfile.GemsBalance >= coinsToRescue) {
			UserProfile.DeductGems (coinsToRescue);
			UserProfile.UpdateGemsBalance ();

			if (Constants.AWSSync) {
				lastRequestStage = DataBaseManager.RequestStages.Updating;
				Invoke ("StartThresholdTimerForDeductGems", UserProfile.DefaultThresoldTime);
				DataBaseManager.Instance.EnableCommonSync (true, UserProfile.DefaultThresoldTime);
				DataBaseManager.Instance.UpdateUserProfileGolds (true, (obj) => {
					InputController.Instance.DisableInputForDelay (1f);
					CancelInvoke ("StartThresholdTimerForDeductGems");
					if (lastRequestStage == DataBaseManager.RequestStages.Updating) {
						if (obj == DataBaseManager.RequestStatus.Success) {
							lastRequestStage = DataBaseManager.RequestStages.Successful;
							GamePlayUI.instance.moveCount += 5;
							GamePlayUI.instance.updateMovesCountText (5, false);
							StartCoroutine ("ResetFairyPosition", false);
						} else {
							lastRequestStage = DataBaseManager.RequestStages.Exception;
							UserProfile.AddGems (coinsToRescue);
							UserProfile.UpdateGemsBalance ();
							StackManager.Instance.ShowMessage ("txt_error", "msg_internet", false);
						}
					}
				});
			} else {
				GamePlayUI.instance.moveCount += 5;
				GamePlayUI.instance.updateMovesCountText (5, false);
				StartCoroutine ("ResetFairyPosition", false);
			}
		} else {
			StackManager.Instance.PopScreeen ();
			StackManager.Instance.OpenGemsShopScreen("Rescue");
			Destroy (gameObject);
		}
	}

	void WatchAdPlay()
	{

		if (isBossMode) {
			DOTweenAnimation[] animations = transform.Find ("BlackBG").GetComponents<DOTweenAnimation> ();
			foreach (DOTweenAnimation a in animations) {
				a.DORestartById ("fadeout");
			}
		}
		GamePlayUI.instance.moveCount += 3;
		GamePlayUI.instance.updateMovesCountText (3, false);
		GamePlayUI.instance.OnGameRescueFinished (true);
		GamePlay.instance.gameOver = false;
		GamePlay.instance.gameComplete = false;
		GamePlay.instance.askedOnce = false;
		GamePlay.instance.sugerCrushComplete = false;
		GameProcess.instance.levelResultCalled = false;

		GamePlayUI.instance.isGamePaused = false;
		StackManager.Instance.OnBackButtonPressed (true);
		if(AudioManager.isMusicEnabled)
			GamePlayUI.instance.gameplayBG.Play ();
		GamePlayUI.instance.ShowPowerPanel (0f, false);
		GamePlayUI.instance.ShowPauseButton ();
		MatchIndicator.instance.StopHint ();
		MatchIndicator.instance.StartHint ();
	}

	void OnPlay(bool CallWatchAdPlay)
	{
		if (isBossMode || isCatMode) {
			if (BossTextObj != null) {
				if (BossTextObj.GetComponent<Animator> () != null) {
					BossTextObj.GetComponent<Animator> ().enabled = false;
				}
				iTween.ScaleTo (BossTextObj.gameObject, iTween.Hash ("x", 0, "y", 0, "time", .3f));
			}

			CharacterToAnimate.GetComponent<Rescue_character> ().StartFairyHappyForBossMode ();

		}
		if (CharacterToAnimate != null) {
			if (CharacterToAnimate.GetComponent<UIRectPosition> () != null)
				CharacterToAnimate.GetComponent<UIRectPosition> ().enabled = true;
		}
		if (CallWatchAdPlay)
			Invoke ("WatchAdPlay", 0.5f);
		else
			Invoke ("RescueComplete", 0.5f);
	}


	void RescueComplete()
	{
		if (isBossMode) {
			DOTweenAnimation[] animations = transform.Find ("BlackBG").GetComponents<DOTweenAnimation> ();
			foreach (DOTweenAnimation a in animations) {
				a.DORestartById ("fadeout");
			}
		}
		GameProcess.instance.isRescueUsed = true;
		GameProcess.instance.isRescueUsedCount = GameProcess.instance.isRescueUsedCount + 1;
		GamePlayUI.instance.OnGameRescueFinished (true);
		GamePlay.instance.gameOver = false;
		GamePlay.instance.gameComplete = false;
		GamePlay.instance.askedOnce = false;
		GamePlay.instance.sugerCrushComplete = false;
		GameProcess.instance.levelResultCalled = false;

		GamePlayUI.instance.isGamePaused = false;
		StackManager.Instance.OnBackButtonPressed(true);
		if(AudioManager.isMusicEnabled)
			GamePlayUI.instance.gameplayBG.Play ();
		GamePlayUI.instance.ShowPowerPanel (0f, false);
		GamePlayUI.instance.ShowPauseButton ();
		MatchIndicator.instance.StopHint ();
		MatchIndicator.instance.StartHint ();
	}
		
void PlayBackGroundSound()
		{
	if(AudioManager.isMusicEnabled)
			transform.audioSource ().Play ();
		}

	void ShowVideo()
	{
		#if UNITY_IOS
		SupersonicAds.Instance.ShowRewardedVideo(SupersonicAds.AdPlacement.Rescue);
		#elif UNITY_ANDROID
		this.SendMessage("PlayAndroidRewardedVideo",SupersonicAds.AdPlacement.Rescue.ToString());
		#endif
	}

	public Transform GetCharacterToAnimate()
	{
		switch (GamePlayUI.instance.thisLevelObjective) {
		case ObjectiveMode.Regular:
		case ObjectiveMode.Cat:
		case ObjectiveMode.Bird:
		case ObjectiveMode.Jelly:
		case ObjectiveMode.Stone:
		case ObjectiveMode.RokCandy:
		case ObjectiveMode.WobbleToy:
		case ObjectiveMode.GummyRabbit:
			return FairyAnimationController.instance.transform;
		case ObjectiveMode.Gumball:
		case ObjectiveMode.Rabbit:
			return RabbitAnimationController.instance.transform;
		case ObjectiveMode.Boss1:
		case ObjectiveMode.Boss2:
		case ObjectiveMode.Boss3:
			return null;
		}
		return null;
	}

	IEnumerator StartCharacterAnimation()
	{
		if (!isCatMode && !isCaramleMode) {
			CharacterToAnimate = GetCharacterToAnimate ();
			if (!GamePlayUI.instance.Rescuedetails.ValueAssigned || CharacterToAnimate == null) {
				if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
					yield return new WaitForSeconds (0.5f);
				}
				float offset = 0.7f;
				if (FairyAnimationController.instance == null) {
					offset = 0.2f;
				}
				if (CharacterToAnimate == null) {
					isBossMode = true;
					GameObject FairyCharacter = (GameObject)Instantiate (Resources.Load ("Fairy_rescue"));
					FairyCharacter.name = "Fairy_rescue";
					FairyCharacter.transform.SetParent (transform.Find ("Objective"));
					FairyCharacter.transform.localScale = Vector3.one * 20f;
					if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Landscape) {
						FairyCharacter.transform.position = new Vector3 (regularObjectposition.x + 12f, regularObjectposition.y, regularObjectposition.z);
					} else {
						FairyCharacter.transform.position = new Vector3 (regularObjectposition.x + 5, regularObjectposition.y - 2, regularObjectposition.z);
					}
					CharacterToAnimate = FairyCharacter.transform;
					FairyCharacter.gameObject.SetActive (true);
					yield return new WaitForSeconds (0.5f);
				} else if (CharacterToAnimate.GetComponent<UIRectPosition> () != null) {
					CharacterToAnimate.GetComponent<UIRectPosition> ().enabled = false;
				}
				GamePlayUI.instance.Rescuedetails = new RescueSpawnDetails (CharacterToAnimate, CharacterToAnimate.parent, CharacterToAnimate.position,
					                                   CharacterToAnimate.GetComponent<MeshRenderer> ().sortingOrder, CharacterToAnimate.GetComponent<MeshRenderer> ().sortingLayerName,
					                                   CharacterToAnimate.localScale, Singleton<OrientationDetector>.Instance.currentOrientation, true);
				if (FairyAnimationController.instance != null || isBossMode) {
					CharacterToAnimate.GetComponent<MeshRenderer> ().sortingLayerName = "particle";
					CharacterToAnimate.GetComponent<MeshRenderer> ().sortingOrder = 0;
				} else {
					CharacterToAnimate.GetComponent<MeshRenderer> ().sortingLayerName = "particle";
					CharacterToAnimate.GetComponent<MeshRenderer> ().sortingOrder = 2;
				}



				DOTweenAnimation[] animations = transform.Find ("BlackBG").GetComponents<DOTweenAnimation> ();
				foreach (DOTweenAnimation a in animations) {
					a.DORestartById ("fadein");
				}
				RescueSpawnDetails detail = GamePlayUI.instance.Rescuedetails;
				if (CharacterToAnimate.name == "Fairy_rescue") {
					if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Landscape) {
						iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("path",
							new Vector3[] {
								CharacterToAnimate.transform.position,
								new Vector3 (regularObjectposition.x + 3f, regularObjectposition.y - 3f, detail.OrigionalPosition.z),
								new Vector3 (regularObjectposition.x, regularObjectposition.y - 2f, detail.OrigionalPosition.z),
								new Vector3 (regularObjectposition.x, regularObjectposition.y - 2f, regularObjectposition.z)
							}, "time", 1.3f, "easeType", iTween.EaseType.linear));
					} else
						iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("path",
							new Vector3[] {
								new Vector3 (regularObjectposition.x + 5f, regularObjectposition.y - 3f, detail.OrigionalPosition.z),
								new Vector3 (regularObjectposition.x + 3f, regularObjectposition.y - 2f, detail.OrigionalPosition.z),
								new Vector3 (regularObjectposition.x, regularObjectposition.y - 1.2f, regularObjectposition.z)
							}, "time", 1f, "easeType", iTween.EaseType.linear));
					iTween.RotateFrom (CharacterToAnimate.gameObject, iTween.Hash ("z", 25, "time", 1.1f, "easeType", iTween.EaseType.linear));
					CharacterToAnimate.GetComponent<Rescue_character> ().Invoke ("StartFairyIntroForBoss", 0.5f);
				} else
					StartCoroutine (AnimateCharacter (detail.OrigionalPosition, regularObjectposition, offset));
				if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Landscape) {
					iTween.ScaleTo (CharacterToAnimate.gameObject, iTween.Hash ("x", detail.OrigionalScale.x, "y", detail.OrigionalScale.y, "time", 1f));
				} else {
					iTween.ScaleTo (CharacterToAnimate.gameObject, iTween.Hash ("x", detail.OrigionalScale.x + 5f, "y", detail.OrigionalScale.y + 5f, "time", 1f));
				}
				yield return new WaitForSeconds (1.1f);

				if (CharacterToAnimate.Find ("shadow") != null) {
					CharacterToAnimate.Find ("shadow").gameObject.SetActive (true);
				}

				CharacterToAnimate.transform.SetParent (transform.Find ("Objective"));
			} else {
				float offset = 0.7f;
				if (FairyAnimationController.instance == null) {
					offset = 0.2f;
				}
				RescueSpawnDetails details = GamePlayUI.instance.Rescuedetails;
				CharacterToAnimate = details.Obj;
				DOTweenAnimation[] animations = transform.Find ("BlackBG").GetComponents<DOTweenAnimation> ();
				foreach (DOTweenAnimation a in animations) {
					a.DORestartById ("fadein");
				}
				CharacterToAnimate.transform.SetParent (transform.Find ("Objective"));
				CharacterToAnimate.transform.position = new Vector3 (RegularCharacterObject.transform.position.x, RegularCharacterObject.transform.position.y - offset, RegularCharacterObject.transform.position.z);


			}
		} else {
			DOTweenAnimation[] animations = transform.Find ("BlackBG").GetComponents<DOTweenAnimation> ();
			foreach (DOTweenAnimation a in animations) {
				a.DORestartById ("fadein");
			}
		}
	}

	IEnumerator ResetFairyPosition(bool callWatchPlay=false)
	{
		if (!isCatMode && !isCaramleMode) {
			resetToOrigional = true;
			if (resetToOrigional) {
				RescueSpawnDetails details = GamePlayUI.instance.Rescuedetails;
				Transform CharacterToAnimate = details.Obj;

			
				if (FairyAnimationController.instance != null) {
					FairyAnimationController.instance.FairySadAnimation (2);
				}
				if (RabbitAnimationController.instance != null) {
					RabbitAnimationController.instance.RabbitLevelFail (2);
				}
				if (CatAnimationController.instance != null) {
					CatAnimationController.instance.CatLevelFail (2);
				}
				if (Singleton<OrientationDetector>.Instance.currentOrientation != details.orientation && CharacterToAnimate != null) {
					if (CharacterToAnimate.GetComponent<UIRectPosition> () != null) {
						Vector3 pos = Vector3.zero;
						if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Landscape) {
							pos = CharacterToAnimate.GetComponent<UIRectPosition> ().LandScapeAnchoredPosition;
							Transform tempObj=GamePlayUI.instance.TopPanel.transform.Find("RescuePositionObj");
							Transform tempParent=tempObj.parent;
							tempObj.SetParent(details.ObjectParent);
							tempObj.GetComponent<RectTransform>().anchoredPosition=pos;
							float tempZ=details.OrigionalPosition.z;
							details.OrigionalPosition=tempObj.transform.position;
							tempObj.SetParent(tempParent);
							details.OrigionalPosition.z=tempZ;
						} else { 
							pos = CharacterToAnimate.GetComponent<UIRectPosition> ().PortraitAnchoredPosition;
							Transform tempObj=GamePlayUI.instance.TopPanel.transform.Find("RescuePositionObj");
							Transform tempParent=tempObj.parent;
							tempObj.SetParent(details.ObjectParent);
							tempObj.GetComponent<RectTransform>().anchoredPosition=pos;
							float tempZ=details.OrigionalPosition.z;
							details.OrigionalPosition=tempObj.transform.position;
							tempObj.SetParent(tempParent);
							details.OrigionalPosition.z=tempZ;
						}
					}
				}
				if (!isBossMode && !isCatMode && !isCaramleMode) {
					StartCoroutine (AnimateCharacterBack (details.OrigionalPosition, details.OrigionalScale));
				}
				if (!isBossMode) {
					DOTweenAnimation[] animations = transform.Find ("BlackBG").GetComponents<DOTweenAnimation> ();
					foreach (DOTweenAnimation a in animations) {
						a.DORestartById ("fadeout");
					}
					OnPlay (callWatchPlay);
					yield return new WaitForSeconds (0.5f);
					CharacterToAnimate.GetComponent<MeshRenderer> ().sortingLayerName = details.SortingLayer;
					CharacterToAnimate.GetComponent<MeshRenderer> ().sortingOrder = details.SortingOrder;
				} else
					OnPlay (callWatchPlay);
				CharacterToAnimate.transform.SetParent (details.ObjectParent);
				GamePlayUI.instance.Rescuedetails = new RescueSpawnDetails ();

			}
		} else {

			if (FairyAnimationController.instance != null) {
				FairyAnimationController.instance.FairySadAnimation (2);
			}
			if (RabbitAnimationController.instance != null) {
				RabbitAnimationController.instance.RabbitLevelFail (2);
			}
			if (CatAnimationController.instance != null) {
				CatAnimationController.instance.CatLevelFail (2);
			}
			OnPlay (callWatchPlay);
		}
	}
public IEnumerator AnimateCharacterBack(Vector3 origionalPosition,Vector3 scale)
{
	if(Singleton<OrientationDetector>.Instance.currentOrientation ==  ScreenOrientation.Portrait)
	{	
		iTween.MoveTo(CharacterToAnimate.gameObject,iTween.Hash("path",
			new Vector3[]{CharacterToAnimate.transform.position,new Vector3(origionalPosition.x,origionalPosition.y+.5f,origionalPosition.z),
				new Vector3(origionalPosition.x,origionalPosition.y,origionalPosition.z)},"time",1f,"easeType",iTween.EaseType.linear));

	iTween.ScaleTo (CharacterToAnimate.gameObject, iTween.Hash ("x", (scale.x + 5f), "y", (scale.y + 5f), "time", .5f));
	iTween.ScaleTo (CharacterToAnimate.gameObject, iTween.Hash ("delay", .5f, "x", scale.x, "y", scale.y, "time", .5f));

		}

	else 
	{
		
		Vector3 currentPosition=CharacterToAnimate.transform.position;
		iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("y", (currentPosition.y + 3f),"time",0.5f,"easeType", iTween.EaseType.linear));
		yield return new WaitForSeconds(0.6f);
		CharacterToAnimate.transform.position = new Vector3 (origionalPosition.x,origionalPosition.y+7f,origionalPosition.z);
		yield return new WaitForEndOfFrame ();
		iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("y", origionalPosition.y,"time",0.7f,"easeType", iTween.EaseType.linear));
		iTween.ScaleTo (CharacterToAnimate.gameObject, iTween.Hash ("delay",0.7f,"x", scale.x, "y", scale.y, "time", .5f));
	}
}

	public IEnumerator AnimateCharacter(Vector3 origionalPosition,Vector3 regualarObjectPosition,float offset)
	{
		if(Singleton<OrientationDetector>.Instance.currentOrientation ==  ScreenOrientation.Portrait)iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("path",
			new Vector3[]{origionalPosition,new Vector3(origionalPosition.x,origionalPosition.y+1,origionalPosition.z),
			new Vector3(regualarObjectPosition.x,regualarObjectPosition.y-offset,regualarObjectPosition.z)},"time",1f,"easeType", iTween.EaseType.linear));
		else
		{
			iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("path",
				new Vector3[]{origionalPosition,new Vector3(origionalPosition.x-4,origionalPosition.y+1f,origionalPosition.z),
					new Vector3(origionalPosition.x-4,origionalPosition.y+3f,origionalPosition.z)},"time",.7f,"easeType", iTween.EaseType.linear));
			yield return new WaitForSeconds(.7f);
			offset = offset == 0.7f ? .9f : .3f;
			CharacterToAnimate.transform.position = new Vector3 (regualarObjectPosition.x,regualarObjectPosition.y+4f,origionalPosition.z);
			iTween.MoveTo (CharacterToAnimate.gameObject, iTween.Hash ("path",
				new Vector3[]{new Vector3(regualarObjectPosition.x,regualarObjectPosition.y+4f,origionalPosition.z),
					new Vector3(regualarObjectPosition.x,regualarObjectPosition.y-offset,regualarObjectPosition.z)},"time",0.6f,"easeType", iTween.EaseType.linear));
			Vector3 scale = GamePlayUI.instance.Rescuedetails.OrigionalScale;
            if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Gumball || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Rabbit)
            {
                iTween.ScaleTo(CharacterToAnimate.gameObject, iTween.Hash("x", scale.x - 3f, "y", scale.y - 3f, "time", .6f));
            }
        }
	}
}
