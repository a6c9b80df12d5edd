/*
 * Drives a Spine-animated boss through its whole stage, from entry to win or loss. On Start it
 * parks the boss and its ship for the current orientation and flies the ship along an iTween path.
 * On arrival the boss jumps onto the clouds, and from then on the Spine Complete handler chains
 * each finished animation into the next. Public methods called by gameplay (power clicks, hits,
 * thunder shocks, power throws, level end) clear track 0 and start a new animation, which that
 * handler later picks up. A separate crystal GameObject and three skeleton "Ball_" slots take
 * turns showing the boss's power ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class Boss1AnimationController : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake. Any later copy destroys its own GameObject in Awake.
	/// </summary>
	public static Boss1AnimationController instance = null;
	public SkeletonAnimation skeletonAnimation;
	/// <summary>
	/// Boss1Entry stays false until the ship lands, and the Complete handler does nothing before
	/// then. BossIdleRandomAnimation swaps the next finished idle loop for the eye-movement
	/// animation.
	/// </summary>
	[HideInInspector] public bool Boss1Entry,BossIdleRandomAnimation;
	/// <summary>
	/// Cleared when a plain hit starts. Each finished hit loop sets it again, and a hit loop
	/// reverses only when it is already set.
	/// </summary>
	private bool Boss1_Hit_DizzinessFlag = true;
	/// <summary>
	/// 0 is normal play. Boss1LevelFail sets 1, and every third finished idle loop then toggles it
	/// between 1 (happy jump next) and 2 (devil laugh next), so the failed boss alternates both
	/// celebrations.
	/// </summary>
	[HideInInspector] public int Boss1LevelFailFlag;
	private Transform BossShip;
	/// <summary>
	/// Counts finished idle loops so the handler can act on every third one, e.g. counts 3, 6, 9.
	/// </summary>
	private int BossIdleCount;

	public void Awake(){
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
	}

	private void Start (){
		CurrentAudioSource = GetComponent<AudioSource>();
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		// These panel children must exist; the ship starts visible for its entry flight.
		BossShip = GamePlayUI.instance.TopPanel.transform.Find("BossContainer/BossShip");
		BossShip.gameObject.SetActive(true);
		// Only the parent's position differs between the two branches: (1015, -175) in
		// landscape-left, (815, -375) otherwise.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,-150f,-650f);
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Idle", true);
			BossShip.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1015f,-175f, 0f); 
			BossShip.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,-600f);
		} else {
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,-150f,-650f);
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Idle", true); 
			BossShip.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(815f,-375f, 0f);
			BossShip.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,-600f);
		}
		// Started by name, so the coroutine is found by its string name.
		StartCoroutine("moveBossUP");
		// This subscription is removed in OnDestroy.
		skeletonAnimation.state.Complete += Boss1AnimationsCompleteCallbacks;
		cloudFront = GamePlayUI.instance.TopPanel.transform.Find("cloudFront");
		cloudBack = GamePlayUI.instance.TopPanel.transform.Find("cloudBack");
		// BossUPComplete raises the front cloud to order 1 once the boss lands; 0 keeps it at its
		// starting order during the flight.
		cloudFront.gameObject.GetComponent<Canvas>().sortingOrder = 0;
	}

	public void OnPowerClick() {
		// Skips the afraid reaction during dizziness, power play, power pickup or thunder shock.
		// Contains covers every Dizziness variant (pose, loop, reverse); the other checks need
		// exact names.
		if (!skeletonAnimation.state.ToString().Contains ("Boss_Blue_Dizziness") &&
			!skeletonAnimation.state.ToString ().Equals ("Boss_Blue_Play_With_Power") &&
			!skeletonAnimation.state.ToString ().Equals ("Boss_Blue_Take_Power_From_Back_Side") &&
			!skeletonAnimation.state.ToString ().Equals ("Boss_Blue_Hit_By_Thunder_Shock")) {
			skeletonAnimation.state.ClearTracks ();	
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Afraid_Pose", false);
			// Queued behind the pose with no delay, so the afraid loop follows the pose without a
			// Complete-handler step.
			skeletonAnimation.state.AddAnimation (0, "Boss_Blue_Afraid_Loop",true,0f);
			GamePlaySounds.instance.transform.audio_playOneShot(GamePlaySounds.instance.BossShocking);
		}
	}
	public void OnPowerComplete() {
		// Contains matches both Afraid_Pose and Afraid_Loop. The reverse plays once, and the
		// queued idle loop then continues as usual.
		if (skeletonAnimation.state.ToString().Contains("Boss_Blue_Afraid")) {
			skeletonAnimation.state.ClearTracks ();	
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Afraid_Reverse", false);
			skeletonAnimation.state.AddAnimation (0, "Boss_Blue_Idle", true,0f);
		}
	}

	IEnumerator moveBossUP() {
		// Gives the scene a second before the entry sequence begins.
		yield return new WaitForSeconds (1f);
		var BossShipUPTime = 4f;
		// If the help video is on screen, the flight waits for it to close and takes 3 s instead
		// of 4 s.
		if (GamePlayUI.instance.isHelpOnScreen && GamePlayUI.instance.videoHelp.activeInHierarchy) {
			yield return new WaitUntil(()=> !GamePlayUI.instance.videoHelp.activeInHierarchy);
			BossShipUPTime = 3f;
		}
		// Gameplay stays paused until the Complete handler sees the cloud jump finish.
		GamePlayUI.instance.isGamePaused = true;
		if (LannoLin.Controllers.AudioManager.isSoundEnabled) { 
			GamePlayUI.instance.GetComponent<AudioSource>().PlayOneShot (GamePlaySounds.instance.ShipEntry);
		}
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipFanVoice,1.5f));
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipVoiceLoop,1.5f));
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			// Only the named path differs between orientations. iTween calls BossUPComplete on
			// this GameObject when the path ends.
			iTween.MoveTo (BossShip.parent.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("BossShipPathL"),
				"time", BossShipUPTime, "easeType", iTween.EaseType.linear, 
				"oncompletetarget",this.gameObject,"oncomplete","BossUPComplete","ignoretimescale", false,
				"isLocal",false));
		}else{
			iTween.MoveTo (BossShip.parent.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("BossShipPath"),
				"time", BossShipUPTime, "easeType", iTween.EaseType.linear, 
				"oncompletetarget",this.gameObject,"oncomplete","BossUPComplete","ignoretimescale", false,
				"isLocal",false));		
		}
	}
	/// <summary>
	/// Waits 1.1 s and then picks a hit reaction from what is playing at that moment, not from what
	/// was playing when it was called.
	/// </summary>
	public IEnumerator Boss1_Hit_Dizziness() {
		yield return new WaitForSeconds (1.1f);
		// While the boss holds the power ball (set by BoosPowerThrow(false)), a hit during play or
		// pickup uses the with-power hit. The ball object is hidden and the skeleton's ball slots
		// shown instead.
		if (BoosPowerThrowFlag) {
			if (skeletonAnimation.state.ToString().Equals("Boss_Blue_Play_With_Power") ||
				skeletonAnimation.state.ToString().Equals("Boss_Blue_Hit_Pose_With_Power") ||
				skeletonAnimation.state.ToString().Equals("Boss_Blue_Take_Power_From_Back_Side")) {
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_Pose_With_Power", false);
				onCrystlePowerShow(false);
				yield break;
			}
		}
		// A plain hit starts only if no hit is already running (flag set) and the boss is not
		// throwing or in the with-power hit loop or reverse.
		if (Boss1_Hit_DizzinessFlag && !skeletonAnimation.state.ToString().Equals ("Boss_Blue_Power_Throw_Up_Side") &&
			!skeletonAnimation.state.ToString().Equals("Boss_Blue_Hit_Loop_With_Power") &&
			!skeletonAnimation.state.ToString().Equals("Boss_Blue_Hit_Reverse_With_Power")) {
			Boss1_Hit_DizzinessFlag = false;
			skeletonAnimation.state.ClearTracks ();	
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_Pose", false);
		}
	}
	/// <summary>
	/// Runs when the ship's path tween ends. Setting Boss1Entry here turns on the Complete handler,
	/// whose first job is the Jump_On_Cloud completion.
	/// </summary>
	private void BossUPComplete(){
		GamePlayUI.instance.BossCharacter.GetComponent<UIRectPosition>().enabled = true;
		iTween.Stop (BossShip.gameObject);
		BossShip.gameObject.SetActive(false);
		Boss1Entry = true;
		StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.BossJumpOnCloud));
		skeletonAnimation.state.ClearTracks ();	
		skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Jump_On_Cloud", false);
		// The boss is repositioned 0.1 s into the jump and the clouds shake at 0.25 s, which
		// matches the landing.
		Invoke ("setPos", 0.1f);
		Invoke ("onCloudJump", 0.25f);
		cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 1;
	}
	private void onCloudJump() {
		// The two clouds shake by ±0.02 in opposite directions for 0.3 s.
		iTween.ShakePosition (cloudFront.gameObject,iTween.Hash("x",0.02f,"y",0.02f,"time",0.3f));
		iTween.ShakePosition (cloudBack.gameObject,iTween.Hash("x",-0.02f,"y",-0.02f,"time",0.3f));
		var cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn("cloud_boss_jump");
		cloud_boss_jump.position = new Vector3 (cloudBack.position.x,cloudBack.position.y,-5f);
	}

	/// <summary>
	/// Thunder_ShockCount = 1 blocks Boss1Dizziness and the power pickup until the shock animation
	/// completes. The Complete handler then clears it and starts dizziness.
	/// </summary>
	public void BossThunderShock() {
		destroyCrystlePower ();
		Thunder_ShockCount = 1;
		skeletonAnimation.state.ClearTracks ();	
		skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_By_Thunder_Shock", false);
	}

	/// <summary>
	/// Acts only if the current crystal has a "crystle_throw_anim" child; otherwise any crystal is
	/// removed at once. The crystal is replaced by a projectile on the game board and tweened to
	/// the target block.
	/// </summary>
	public void onBossThrowCrystlePower(BlockManager bm) {
		if (boss_play_crystle_power != null && boss_play_crystle_power.transform.Find ("crystle_throw_anim") != null) {
			StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.ThrowDownSide));
			GamePlay.instance.BossThrowCrystlePowerFlag = true;
			var CrystlePos = boss_play_crystle_power.transform.position;
			Destroy (boss_play_crystle_power);
			boss_play_crystle_power = null;
			boss_play_crystle_power = (GameObject)Instantiate (Resources.Load ("GamePlay/boss_throw_crystle_power1"));
			boss_play_crystle_power.name = "boss_throw_crystle_power1";
			boss_play_crystle_power.transform.SetParent (GameProcess.instance.gameBoard.transform);
			if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
				// Starts above the old crystal: 7 units higher at x = -3 in landscape-left and a
				// 0.4 s flight, or 5 units higher at x = 0 and a 0.7 s flight otherwise.
				boss_play_crystle_power.transform.position = new Vector3 (-3f, CrystlePos.y + 7f, CrystlePos.z); 
				iTween.MoveTo (boss_play_crystle_power, iTween.Hash ("x", bm._Block.position.x,
					"y",bm._Block.position.y, 
					"time", 0.4f, "easeType", iTween.EaseType.linear, "oncompletetarget",this.gameObject,
					"oncomplete","destroyCrystlePower","ignoretimescale", false));		
			} else {
				boss_play_crystle_power.transform.position = new Vector3 (0f,CrystlePos.y + 5f, CrystlePos.z); 
				iTween.MoveTo (boss_play_crystle_power, iTween.Hash ("x", bm._Block.position.x,
					"y",bm._Block.position.y, 
					"time", 0.7f, "easeType", iTween.EaseType.linear, "oncompletetarget",this.gameObject,
					"oncomplete","destroyCrystlePower","ignoretimescale", false));		
			}
		} else {
			destroyCrystlePower ();
		}
	}
	/// <summary>
	/// Only the thrown projectile (named "boss_throw_crystle_power1") triggers the blast sound and
	/// devil laugh. Any crystal is destroyed and the field nulled.
	/// </summary>
	private void destroyCrystlePower() {
		if (boss_play_crystle_power != null) {
			if (boss_play_crystle_power.name.Equals ("boss_throw_crystle_power1")) {
				StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.CrystalBallBlast));
				StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss1_2AfterThrowLaugh));
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Devil_Laugh", false);
			}
			Destroy (boss_play_crystle_power);
			boss_play_crystle_power = null;
			// The field is nulled before this call, so Boss1LevelFail's own call back here finds
			// nothing and the recursion stops after one level.
			if (Boss1LevelFailFlag == 1) {
				Boss1LevelFail ();
			}
		}
	}
	private void setPos() {
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			// The parent is reset to the origin; the boss's own offset then puts it on the cloud:
			// (-450, 30) in landscape-left, (0, 280) otherwise.
			transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f, 0f); 
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f,30f,-650f);
		} else {
			transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f, 0f); 
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,280f,-600f);
		}
	}

	public void Boss1LevelComplete() {
		destroyCrystlePower ();
		StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.BossFallDown));
		StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.BossHandShaking));
		skeletonAnimation.state.ClearTracks ();	
		skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Fall_Down", false);
		// Leads to both clouds being hidden 0.2 s later, after a blast effect at the back cloud.
		StartCoroutine("onCloudBlast");
	}
	IEnumerator onCloudBlast() {
		yield return new WaitForSeconds (0.1f);
		var cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn("cloud_blast");
		cloud_boss_jump.position = new Vector3 (cloudBack.position.x,cloudBack.position.y,-5f);
		yield return new WaitForSeconds (0.1f);
		cloudFront.gameObject.SetActive (false);
		cloudBack.gameObject.SetActive (false);
	}

	private int Thunder_ShockCount;
	public void Boss1Dizziness() {
		// Ignored while a thunder shock is pending (count 1). The shock's completion clears the
		// count first and then calls this.
		if (Thunder_ShockCount == 0) {
			destroyCrystlePower ();
			Thunder_ShockCount = 0;
			skeletonAnimation.state.ClearTracks ();	
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Dizziness_Pose", false);
		}
	}
	public void Boss1DizzinessEnd() {
		// Does not cut short a running thunder shock. The reverse completes into idle and restores
		// the ball slots.
		if (!skeletonAnimation.state.ToString().Equals ("Boss_Blue_Hit_By_Thunder_Shock")) {
			PlayClip (GamePlaySounds.instance.BossMouth);
			skeletonAnimation.state.ClearTracks ();	
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Dizziness_Reverse", false);
			var boss_sweat = ParticleSpawner.ParticlePool.Spawn ("boss_face_drops");
			boss_sweat.position = new Vector3 (transform.position.x, transform.position.y + 1f, -7.25f);
		}
	}
	public void Boss1LevelFail() {
		// The flag is set even during a thunder shock, and the shock's completion calls this again
		// so the celebration still plays.
		Boss1LevelFailFlag = 1;
		if (!skeletonAnimation.state.ToString().Equals ("Boss_Blue_Hit_By_Thunder_Shock")) {
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss1_2LevelFail,1f));
			destroyCrystlePower ();
			skeletonAnimation.state.ClearTracks ();	
			skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Happy_Jump", false);
		}
	}
	private bool BoosPowerThrowFlag;
	/// <summary>
	/// true throws a crystal the boss already holds, or one made just for help stage 2, upward at
	/// 1.5× animation speed. false picks up a new crystal, made hidden here and shown when the
	/// pickup animation completes.
	/// </summary>
	public void BoosPowerThrow(bool PowerThrowFlag = false) {
		if (PowerThrowFlag) {
			BoosPowerThrowFlag = false;
			// With no crystal, the throw goes ahead only in help mode at help stage 2.
			if (boss_play_crystle_power != null || (Constants.showHelp && GamePlay.instance.helpMatchBossStage == 2)) {
				if (boss_play_crystle_power != null) {
					Destroy (boss_play_crystle_power);	
				}
				boss_play_crystle_power = (GameObject)Instantiate (Resources.Load ("GamePlay/boss_throw_crystle_power"));
				boss_play_crystle_power.transform.SetParent (GamePlayUI.instance.TopPanel.transform);
				if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
					boss_play_crystle_power.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-545f, 150f, -600f);
				} else {
					boss_play_crystle_power.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-95f, 405f, -600f);
				}
				boss_play_crystle_power.transform.localScale = Vector3.one;

				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ThrowUpSide,1f));
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossMakePower));
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Power_Throw_Up_Side", false);
				// Every completion after entry resets timeScale to 1, so only this throw runs
				// fast.
				skeletonAnimation.timeScale = 1.5f;
			}
		} else {
			BoosPowerThrowFlag = true;
			// A pending thunder shock blocks the pickup, but the flag is still set.
			if (Thunder_ShockCount == 0) {
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Take_Power_From_Back_Side", false);
				if (boss_play_crystle_power != null) {
					Destroy (boss_play_crystle_power);	
				}
				boss_play_crystle_power = (GameObject)Instantiate (Resources.Load ("GamePlay/boss_play_crystle_power"));
				boss_play_crystle_power.transform.SetParent (GamePlayUI.instance.TopPanel.transform);
				if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
					boss_play_crystle_power.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-550f, 140f, -600f);
				} else {
					boss_play_crystle_power.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-100f, 400f, -600f);
				}
				boss_play_crystle_power.transform.localScale = Vector3.one;
				boss_play_crystle_power.SetActive (false);
			}
		}
	}
	void OnDestroy() {
		if (boss_play_crystle_power != null) {
			Destroy (boss_play_crystle_power);
		}
		// Puts the front cloud back to its starting order and detaches the Complete handler from
		// the skeleton state.
		cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 0;
		skeletonAnimation.state.Complete -= Boss1AnimationsCompleteCallbacks;
	}
	/// <summary>
	/// Called by Spine each time a track-0 animation finishes, including every cycle of a looping
	/// one. The state's string form gives the name of the animation that finished, and the branches
	/// route it to the next animation.
	/// </summary>
	private void Boss1AnimationsCompleteCallbacks (Spine.AnimationState state, int trackIndex, int loopCount){
		if (Boss1Entry) {
			skeletonAnimation.timeScale = 1f;
			// The landing: the final position keeps setPos's x and y but uses z = -600. The boss
			// object is revealed and gameplay unpaused.
			if (state.ToString ().Equals ("Boss_Blue_Jump_On_Cloud")) {
				if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
					transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-450f, 30f, -600f);
				} else {
					transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0f, 280f, -600f);
				}
				GamePlayUI.instance.TopPanel.transform.Find ("bossObj").gameObject.SetActive (true);
				StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.Boss1_2Laugh));
				GamePlayUI.instance.isGamePaused = false;
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Devil_Laugh", false);	
			} else if (state.ToString().Equals ("Boss_Blue_Devil_Laugh") ||
				state.ToString().Equals ("Boss_Blue_Idle_Eye_Blink") ||
				state.ToString().Equals ("Boss_Blue_Idle_Eye_Movement") ||
				state.ToString().Equals ("Boss_Blue_Happy_Jump") ||
				state.ToString().Equals ("Boss_Blue_Dizziness_Reverse") ||
				state.ToString().Equals ("Boss_Blue_Power_Throw_Up_Side") ||
				state.ToString().Equals ("Boss_Blue_Hit_Reverse")) {
				// All one-shots that end a reaction land here. They restore the skeleton's ball
				// slots, reset both hit and shock state, and return to idle.
				skeletonAnimation.Skeleton.FindSlot ("Ball_Front").SetColor (new Color (1f, 1f, 1f, 1f));
				skeletonAnimation.Skeleton.FindSlot ("Ball_Center").SetColor (new Color (1f, 1f, 1f, 1f));
				skeletonAnimation.Skeleton.FindSlot ("Ball_Back").SetColor (new Color (1f, 1f, 1f, 1f));
				Boss1_Hit_DizzinessFlag = true;
				Thunder_ShockCount = 0;
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Idle", true);	
			} else if (state.ToString().Equals ("Boss_Blue_Idle")) {
				BossIdleCount++;
				// Example: with the fail flag at 0, the 3rd, 6th and 9th idle loops each play an
				// eye blink, which returns to idle through the branch above.
				if (BossIdleCount % 3 == 0) {
					if (Boss1LevelFailFlag == 1) {
						Boss1LevelFailFlag = 2;
						skeletonAnimation.state.ClearTracks ();	
						skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Devil_Laugh", false);	
					} else if (Boss1LevelFailFlag == 2) {
						Boss1LevelFailFlag = 1;
						skeletonAnimation.state.ClearTracks ();	
						skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Happy_Jump", false);	
					} else {
						skeletonAnimation.state.ClearTracks ();	
						skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Idle_Eye_Blink", false);	
					}
				}
			} else if (state.ToString().Equals ("Boss_Blue_Dizziness_Loop")) {
			} else if (state.ToString().Equals ("Boss_Blue_Hit_By_Thunder_Shock")) {
				Thunder_ShockCount = 0;
				BoosPowerThrowFlag = false;
				Boss1Dizziness ();
				// Setting the game-wide dizziness flag to 2 happens after Boss1Dizziness has
				// started the pose.
				GamePlay.instance.BossDizzinessFlag = 2;
				if (Boss1LevelFailFlag == 1) {
					Boss1LevelFail ();
				}
			} else if (state.ToString().Equals ("Boss_Blue_Dizziness_Pose")) {
				PlayClip (GamePlaySounds.instance.BossDizzinessPose);
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Dizziness_Loop", true);
			} else if (state.ToString ().Equals ("Boss_Blue_Hit_Pose")) {
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_Loop", true);
			} else if (state.ToString ().Equals ("Boss_Blue_Hit_Pose_With_Power")) {
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_Loop_With_Power", true);
			} else if (state.ToString ().Equals ("Boss_Blue_Hit_Reverse_With_Power")) {
				onCrystlePowerShow (true);
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Play_With_Power", true);
			} else if (state.ToString().Equals ("Boss_Blue_Hit_Loop_With_Power")) {
				// With the flag cleared by a plain hit, the first loop cycle only sets it, so the
				// reverse comes one cycle later.
				if (Boss1_Hit_DizzinessFlag) {
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_Reverse_With_Power", false);
				}
				Boss1_Hit_DizzinessFlag = true;
			} else if (state.ToString().Equals ("Boss_Blue_Hit_Loop")) {
				if (Boss1_Hit_DizzinessFlag) {
					skeletonAnimation.state.ClearTracks ();	
					skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Hit_Reverse", false);
				}
				Boss1_Hit_DizzinessFlag = true;
			} else if (state.ToString ().Equals ("Boss_Blue_Take_Power_From_Back_Side")) {
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Play_With_Power", true);
				// The crystal object becomes visible only once the pickup animation finishes, and
				// the skeleton's own ball slots are hidden to match.
				onCrystlePowerShow (true);
			}

			// Checked after the branches above, so on an idle completion it overrides whatever the
			// third-loop rule just set.
			if (BossIdleRandomAnimation && state.ToString ().Equals ("Boss_Blue_Idle")) {
				BossIdleRandomAnimation = false;
				StartCoroutine (GamePlay.instance.PlayClip(GamePlaySounds.instance.BossEyeMovement));
				skeletonAnimation.state.ClearTracks ();	
				skeletonAnimation.state.SetAnimation (0, "Boss_Blue_Idle_Eye_Movement", false);
			}
		}
	}
	/// <summary>
	/// Shows the ball either as the separate crystal object (flag true, slots at alpha 0) or on the
	/// skeleton (flag false, slots at alpha 1), never both.
	/// </summary>
	private void onCrystlePowerShow(bool flag = true) {
		if (flag) {
			if (boss_play_crystle_power != null) {
				boss_play_crystle_power.SetActive (true);	
			}
			skeletonAnimation.Skeleton.FindSlot ("Ball_Front").SetColor (new Color (1f, 1f, 1f, 0f));
			skeletonAnimation.Skeleton.FindSlot ("Ball_Center").SetColor (new Color (1f, 1f, 1f, 0f));
			skeletonAnimation.Skeleton.FindSlot ("Ball_Back").SetColor (new Color (1f, 1f, 1f, 0f));
		} else {
			if (boss_play_crystle_power != null) {
				boss_play_crystle_power.SetActive (false);	
			}
			skeletonAnimation.Skeleton.FindSlot ("Ball_Front").SetColor (new Color (1f, 1f, 1f, 1f));
			skeletonAnimation.Skeleton.FindSlot ("Ball_Center").SetColor (new Color (1f, 1f, 1f, 1f));
			skeletonAnimation.Skeleton.FindSlot ("Ball_Back").SetColor (new Color (1f, 1f, 1f, 1f));
		}
	}

	/// <summary>
	/// Plays through this boss's own AudioSource, stopping whatever it was playing, so only one
	/// boss clip sounds at a time. Nothing plays when sound is disabled.
	/// </summary>
	private void PlayClip(AudioClip CurrentClip) {
		if (LannoLin.Controllers.AudioManager.isSoundEnabled) {
			if (CurrentAudioSource.isPlaying) {
				CurrentAudioSource.Stop ();
			}
			CurrentAudioSource.clip = CurrentClip;		
			CurrentAudioSource.Play();	
		}
	}
	/// <summary>
	/// The sound setting is read before the delay and is not checked again after it.
	/// </summary>
	IEnumerator DelayedPlayClip(AudioClip CurrentClip, float Delay) {
		if (LannoLin.Controllers.AudioManager.isSoundEnabled) {
			yield return new WaitForSeconds (Delay);
			if (CurrentAudioSource.isPlaying) {
				CurrentAudioSource.Stop ();
			}
			CurrentAudioSource.clip = CurrentClip;		
			CurrentAudioSource.Play();	
		}
	}

	private AudioSource CurrentAudioSource;
	private GameObject boss_play_crystle_power;
	private Transform cloudFront, cloudBack;
}
