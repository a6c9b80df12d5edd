/*
 * Drives the orange boss's Spine skeleton through its stage. A ship first flies in along an iTween
 * path, and then the boss jumps onto a cloud. After that, gameplay code calls the public methods,
 * each of which clears track 0 and starts a pose. Boss2AnimationsCompleteCallbacks then chooses
 * the follow-up animation from the name of the one that just finished. The fields
 * Boss2_Hit_DizzinessFlag, Thunder_ShockCount, BoosPowerThrowFlag and Boss2LevelFailFlag decide
 * which requests are honoured. A single crystal-power object lives in boss_play_crystle_power, and
 * its visibility is kept opposite to the boss's own ball slots.
 */
using UnityEngine;
using System.Collections;
using System;
using Spine.Unity;
using Spine;
using LannoLin.Controllers;

public class Boss2AnimationController : MonoBehaviour {

	/// <summary>
	/// Singleton slot: Awake keeps the first instance and destroys any later duplicate object.
	/// </summary>
	public static Boss2AnimationController instance = null;
	public  SkeletonAnimation skeletonAnimation;
	/// <summary>
	/// True while a new hit reaction may start. Boss2_Hit_Dizziness clears it, and completions of
	/// the hit loops set it back.
	/// </summary>
	private Boolean Boss2_Hit_DizzinessFlag =  true;
	[HideInInspector]
	public Boolean Boss2Entry = false;
	[HideInInspector]
	public Boolean BossIdleRandomAnimation =false;
	[HideInInspector]
	public int Boss2LevelFailFlag = 0;
	private Transform BossShip;
	/// <summary>
	/// Counts Idle loop completions so that only every third pass triggers a variation.
	/// </summary>
	private int BossIdleCount = 0;
	
	/// <summary>
	/// The one crystal-power object currently in the scene. Each replacement destroys the previous
	/// one first.
	/// </summary>
	private GameObject boss_play_crystle_power;
	private AudioSource CurrentAudioSource;
	private Transform cloudFront;
	private Transform cloudBack;
	/// <summary>
	/// Set to 1 while the thunder-shock animation plays. While it is nonzero, Boss2Dizziness and
	/// the take-power branch are blocked.
	/// </summary>
	private int Thunder_ShockCount = 0;
	/// <summary>
	/// True once the boss has taken the crystal from behind; cleared when it is thrown up or the
	/// boss is shocked. Boss2_Hit_Dizziness uses it to pick the with-power hit pose.
	/// </summary>
	private bool BoosPowerThrowFlag = false;
	
	public void Awake()
	{
		if (instance == null) 
		{
			instance = this;
		}
		else 
		{
			GameObject.Destroy(gameObject);
			return; 
		}
	}
	
	
	
	// Use this for initialization
	void Start () 
	{
		// Fetches the components and the ship transform that every later method relies on.
		skeletonAnimation = GetComponent<SkeletonAnimation> ();
		CurrentAudioSource = GetComponent<AudioSource>();
		BossShip = GamePlayUI.instance.TopPanel.transform.Find("BossContainer/BossShip");
		BossShip.gameObject.SetActive(true);
		// Both orientations place the boss and its idle loop the same way; only the ship
		// container's start position differs.
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
		{
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,-150,-650);
			skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Idle",true);
			BossShip.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1015,-175,0);
			BossShip.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,-600);
		}
		else 
		{
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,-150,-650);
			skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Idle",true);
			BossShip.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(815,-375,0);
			BossShip.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,-600);
		}
		
		// Started by name, which runs the entrance sequence that ends in BossUPComplete.
		StartCoroutine("moveBossUP");
		// Subscribed here and removed in OnDestroy. This handler drives the whole animation chain.
		skeletonAnimation.state.Complete += Boss2AnimationsCompleteCallbacks;
		cloudFront = GamePlayUI.instance.TopPanel.transform.Find("cloudFront");
		cloudBack = GamePlayUI.instance.TopPanel.transform.Find("cloudBack");
		// The front cloud stays at sorting order 0 during the entrance and is raised to 1 once the
		// boss lands.
		cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 0;
		
	}

	public void OnPowerClick()
	{
		// Tap reaction is skipped while the boss is dizzy, holding or taking the crystal, or
		// shocked. Contains covers every Dizziness animation (pose, loop, reverse), while the
		// others need an exact name match.
		if (!skeletonAnimation.state.ToString().Contains("Boss_Orange_Dizziness") && !(skeletonAnimation.state.ToString().Equals("Boss_Orange_Play_With_Power")) && !(skeletonAnimation.state.ToString().Equals("Boss_Orange_Take_Power_From_Back_Side")) && !(skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_By_Thunder_Shock")))
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Afraid_Pose",false);
			// The afraid loop is queued to follow the pose with no delay.
			skeletonAnimation.state.AddAnimation(0,"Boss_Orange_Afraid_Loop",true,0.0f);
			GamePlaySounds.instance.transform.audio_playOneShot(GamePlaySounds.instance.BossShocking);
		}
	}

	public void OnPowerComplete()
	{
		// Contains matches the Afraid pose, loop and reverse alike. A call made during the reverse
		// therefore restarts it.
		if (skeletonAnimation.state.ToString().Contains("Boss_Orange_Afraid"))
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Afraid_Reverse",false);
			skeletonAnimation.state.AddAnimation(0,"Boss_Orange_Idle",true,0.0f);
		}
	}
	
	/// <summary>
	/// Entrance: with help on screen it waits 0.5 s and flies for 3 s, otherwise 1 s and 4 s. The
	/// game is paused here and unpaused when the jump-on-cloud animation completes.
	/// </summary>
	IEnumerator moveBossUP()
	{
		float BossShipUPTime = 4.0f;
		if (GamePlayUI.instance.isHelpOnScreen) 
		{
			yield return new WaitForSeconds(0.5f);
			BossShipUPTime = 3.0f;
		}
		else 
			yield return new WaitForSeconds(1.0f);
		GamePlayUI.instance.isGamePaused = true;
		if(AudioManager.isSoundEnabled){
			GamePlayUI.instance.GetComponent<AudioSource>().PlayOneShot (GamePlaySounds.instance.ShipEntry);
		}
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipFanVoice,1.5f));
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipVoiceLoop,1.5f));
		
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
		{
			// iTween calls BossUPComplete on this object when the ship reaches the end of the
			// path.
			iTween.MoveTo(BossShip.parent.gameObject, iTween.Hash("path", iTweenPath.GetPath("BossShipPathL"), "time",BossShipUPTime,"easeType", iTween.EaseType.linear ,"oncompletetarget", gameObject, "oncomplete", "BossUPComplete", "ignoretimescale", false, "isLocal", false));
		}
		else
		{
			iTween.MoveTo(BossShip.parent.gameObject, iTween.Hash("path", iTweenPath.GetPath("BossShipPath"), "time",BossShipUPTime,"easeType", iTween.EaseType.linear ,"oncompletetarget", gameObject, "oncomplete", "BossUPComplete", "ignoretimescale", false, "isLocal", false));
		}
	}

	/// <summary>
	/// Reaction to a hit, applied 1.1 s later. If the boss holds the crystal and is in a with-power
	/// animation, it switches to the with-power hit pose and hides the crystal. Otherwise it plays
	/// the plain hit pose, unless a hit or throw-up is already running.
	/// </summary>
	public IEnumerator Boss2_Hit_Dizziness() 
	{
		yield return new WaitForSeconds (1.1f);
		if (BoosPowerThrowFlag) 
		{
			if (skeletonAnimation.state.ToString().Equals("Boss_Orange_Play_With_Power") || skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_Pose_With_Power") || skeletonAnimation.state.ToString().Equals("Boss_Orange_Take_Power_From_Back_Side")) 
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation (0, "Boss_Orange_Hit_Pose_With_Power", false);
				onCrystlePowerShow(false);
				// Ends here so the plain hit pose below cannot replace the with-power one.
				yield break;
			}
		}
		if (Boss2_Hit_DizzinessFlag && !skeletonAnimation.state.ToString().Equals("Boss_Orange_Power_Throw_Up_Side") && !skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_Loop_With_Power") && !skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_Reverse_With_Power"))
		{
			// Cleared so that repeated hits do not restart the pose until a hit loop completion
			// sets the flag again.
			Boss2_Hit_DizzinessFlag = false;
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation (0, "Boss_Orange_Hit_Pose", false);
		}
	}
	
	private void BossUPComplete()
	{
		// Stops the ship's tween and hides it; Boss2Entry then lets the completion callback take
		// over.
		iTween.Stop(BossShip.gameObject);
		BossShip.gameObject.SetActive(false);
		Boss2Entry = true;
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossJumpOnCloud,0.0f));
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Jump_On_Cloud",false);
		// Repositions the boss onto the cloud after 0.1 s, and shakes the clouds at 0.25 s as it
		// lands.
		Invoke ("setPos", 0.1f);
		Invoke ("onCloudJump", 0.25f);
		cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 1;
	}
	
	
	private void onCloudJump()
	{
		// The two clouds shake in opposite directions for 0.3 s. The particle is placed at the
		// back cloud's x and y with z fixed at -5.
		iTween.ShakePosition (cloudFront.gameObject, iTween.Hash ("x", 0.02f, "y", 0.02f, "time", 0.3f));
		iTween.ShakePosition (cloudBack.gameObject, iTween.Hash ("x", -0.02f, "y", -0.02f, "time", 0.3f));
		Transform cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn ("cloud_boss_jump");
		cloud_boss_jump.position = new Vector3 (cloudBack.position.x, cloudBack.position.y, -5.0f);
	}
	
	
	/// <summary>
	/// Thunder shock discards any crystal first. Setting the count to 1 holds off dizziness and
	/// power taking until the shock animation completes.
	/// </summary>
	public void BossThunderShock()
	{
		destroyCrystlePower ();
 		Thunder_ShockCount = 1;
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Hit_By_Thunder_Shock", false);
	}
	
	
	
	
	/// <summary>
	/// Throws the crystal down at the block of bm, but only when the current object has a
	/// crystle_throw_anim child; otherwise it just discards the crystal. The thrown copy goes on
	/// the game board, starts above the old position and flies to the block, then
	/// destroyCrystlePower runs.
	/// </summary>
	public void onBossThrowCrystlePower(BlockManager bm)
	{
   		if (boss_play_crystle_power != null && boss_play_crystle_power.transform.Find ("crystle_throw_anim") != null) 
		{
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ThrowDownSide,0.0f));
			GamePlay.instance.BossThrowCrystlePowerFlag = true;
			Vector3 lastCrysPowerPos = boss_play_crystle_power.transform.position;
			Destroy (boss_play_crystle_power);
			boss_play_crystle_power = null;
			boss_play_crystle_power = (GameObject)Instantiate (Resources.Load ("GamePlay/boss_throw_crystle_power1"));
			// This name is what destroyCrystlePower checks to play the blast and laugh.
			boss_play_crystle_power.name = "boss_throw_crystle_power1";
			boss_play_crystle_power.transform.SetParent (GameProcess.instance.gameBoard.transform);
			
			if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
			{
				// Landscape starts at x -3, 7 units higher, with a 0.4 s flight. Portrait starts
				// at x 0, 5 higher, with a 0.7 s flight.
				boss_play_crystle_power.transform.position = new Vector3(-3, lastCrysPowerPos.y + 7, lastCrysPowerPos.z);
				iTween.MoveTo (boss_play_crystle_power, iTween.Hash ( "x", bm._Block.position.x, "y", bm._Block.position.y, "time", 0.4f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyCrystlePower", "ignoretimescale", false));
 			} 
			else 
			{	
				boss_play_crystle_power.transform.position = new Vector3(0, lastCrysPowerPos.y + 5, lastCrysPowerPos.z);
				iTween.MoveTo (boss_play_crystle_power, iTween.Hash ( "x", bm._Block.position.x, "y", bm._Block.position.y, "time", 0.7f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyCrystlePower", "ignoretimescale", false));
			}
		}
		else 
		{
			destroyCrystlePower();
		}
	}
	
	/// <summary>
	/// Does nothing when there is no crystal. Only the thrown copy triggers the blast sound and
	/// laugh. If the level has already failed, the fail pose is replayed afterwards.
	/// </summary>
	private void destroyCrystlePower()
	{
		if (boss_play_crystle_power != null) 
		{
			if (boss_play_crystle_power.name == "boss_throw_crystle_power1")
			{
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.CrystalBallBlast,0.0f));
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss1_2AfterThrowLaugh,0.0f));
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Devil_Laugh",false);
			}
			Destroy (boss_play_crystle_power);
			// Cleared before Boss2LevelFail runs, so its own call back into this method finds null
			// and stops.
			boss_play_crystle_power = null;
			if (Boss2LevelFailFlag == 1) 
			{
				Boss2LevelFail();
			}
		}
	}
	
	
	/// <summary>
	/// Puts the boss on the cloud: the parent goes to the origin and the boss moves to the cloud
	/// offset. The completion callback sets the landscape z to -600 afterwards.
	/// </summary>
	private void setPos()
	{
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
		{
			transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450,30,-650);	
		}
		else 
		{
			transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,280,-600);	
		}
	}
	
	/// <summary>
	/// Win sequence: drop any crystal, play the fall sounds and animation, then blast the clouds
	/// away.
	/// </summary>
	public void Boss2LevelComplete()
	{
		destroyCrystlePower();
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossFallDown,0.0f));
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossHandShaking,0.0f));
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Fall_Down",false);
		StartCoroutine("onCloudBlast");
	}
	
	/// <summary>
	/// The blast particle appears 0.1 s in, and the clouds are hidden 0.1 s after that.
	/// </summary>
	private IEnumerator onCloudBlast()
	{
		yield return new WaitForSeconds(0.1f);
		Transform cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn ("cloud_blast");
		cloud_boss_jump.position = new Vector3 (cloudBack.position.x, cloudBack.position.y, -5.0f);
		yield return new WaitForSeconds (0.1f);
		cloudFront.gameObject.SetActive (false);
		cloudBack.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Ignored while a thunder shock is playing. The shock's completion resets the count before
	/// calling this method.
	/// </summary>
	public void Boss2Dizziness()
	{
		if (Thunder_ShockCount == 0) 
		{
			destroyCrystlePower();
			Thunder_ShockCount = 0;
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation (0, "Boss_Orange_Dizziness_Pose", false);
		}
	}
	
	/// <summary>
	/// Skipped during a thunder shock. Otherwise it plays the mouth sound, reverses the dizziness
	/// and spawns drops one unit above the boss.
	/// </summary>
	public void Boss2DizzinessEnd()
	{
		if (!skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_By_Thunder_Shock")) 
		{
			PlayClip(GamePlaySounds.instance.BossMouth);
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Dizziness_Reverse", false);
			Transform boss_face_drops = ParticleSpawner.ParticlePool.Spawn ("boss_face_drops");
			boss_face_drops.position = new Vector3(transform.position.x, transform.position.y+1, -7.25f);
			
		}
	}
	
	/// <summary>
	/// The flag is set even during a thunder shock, so the shock completion and destroyCrystlePower
	/// can call this method again later.
	/// </summary>
	public void Boss2LevelFail()
	{
		Boss2LevelFailFlag = 1;
		if (!skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_By_Thunder_Shock")) 
		{
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss1_2LevelFail,1.0f));
			destroyCrystlePower();
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Happy_Jump",false);
		}
	}
	
	
	/// <summary>
	/// With false, the boss takes the crystal from behind, and a hidden crystal is spawned that
	/// appears when that animation completes. With true, the boss throws it upward. The throw only
	/// happens if a crystal exists or the help stage is 2, and it plays at 1.5x speed until the
	/// next completion resets the speed.
	/// </summary>
	public void BoosPowerThrow(bool PowerThrowFlag = false)
	{
		if (PowerThrowFlag) 
		{
			BoosPowerThrowFlag = false;
			if (boss_play_crystle_power != null || (Constants.showHelp && GamePlay.instance.helpMatchBoss2Stage == 2)) 
			{
				if (boss_play_crystle_power != null)
					Destroy (boss_play_crystle_power);

				boss_play_crystle_power = (GameObject)Instantiate (Resources.Load ("GamePlay/boss_throw_crystle_power"));

				boss_play_crystle_power.transform.SetParent(GamePlayUI.instance.TopPanel.transform);
				if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
				{
					boss_play_crystle_power.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-545, 150, -600);
				} 
				else 
				{
					boss_play_crystle_power.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-95, 405, -600);
				}
				// SetParent keeps the world transform by default, so the local scale is forced
				// back to one.
				boss_play_crystle_power.transform.localScale = Vector3.one;
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ThrowUpSide,1.0f));
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossMakePower,0.0f));
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Power_Throw_Up_Side",false);
				skeletonAnimation.timeScale = 1.5f;
			}
		}
		else 
		{
			BoosPowerThrowFlag = true;
			if (Thunder_ShockCount == 0) 
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Take_Power_From_Back_Side",false);
				if (boss_play_crystle_power!= null)
					Destroy (boss_play_crystle_power);
				boss_play_crystle_power = (GameObject)Instantiate (Resources.Load ("GamePlay/boss_play_crystle_power"));

				boss_play_crystle_power.transform.SetParent(GamePlayUI.instance.TopPanel.transform);
				if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
				{
					boss_play_crystle_power.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-550, 140, -600);
				} 
				else 
				{
					boss_play_crystle_power.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-100, 400, -600);
				}
				boss_play_crystle_power.transform.localScale = Vector3.one;
				// Stays hidden until onCrystlePowerShow runs after the take-power animation
				// completes.
				boss_play_crystle_power.SetActive(false);
			}
		}
	}
	
	void OnDestroy()
	{
		if (boss_play_crystle_power != null) 
		{
			Destroy (boss_play_crystle_power);
		}
		// Restores the front cloud's sorting order and unsubscribes the callback that Start added.
		cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 0;
		skeletonAnimation.state.Complete -= Boss2AnimationsCompleteCallbacks;
	}
	
	/// <summary>
	/// Runs at every animation end, including each pass of a looping one. It resets the speed and
	/// picks the next animation from the name of the one that finished.
	/// </summary>
	private void Boss2AnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (Boss2Entry) 
		{
			skeletonAnimation.timeScale = 1.0f;
			
			if (state.ToString().Equals("Boss_Orange_Jump_On_Cloud")) 
			{
				if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) 
				{
					transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450,30,-600);
				}
				else 
				{
					transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,280,-600);
				}
				GamePlayUI.instance.TopPanel.transform.Find("bossObj").gameObject.SetActive(true);
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss1_2Laugh,0.0f));
				// Landing ends the pause that moveBossUP began.
				GamePlayUI.instance.isGamePaused = false;
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0,"Boss_Orange_Devil_Laugh",false);
			}
			else if (state.ToString().Equals("Boss_Orange_Devil_Laugh") || state.ToString().Equals("Boss_Orange_Idle_Eye_Blink") || state.ToString().Equals("Boss_Orange_Idle_Eye_Movement") || state.ToString().Equals("Boss_Orange_Happy_Jump") || state.ToString().Equals("Boss_Orange_Dizziness_Reverse") || state.ToString().Equals("Boss_Orange_Power_Throw_Up_Side") || state.ToString().Equals("Boss_Orange_Hit_Reverse")) 
			{
				// One-shot animations return to the looping idle. The ball slots are made opaque
				// again and the hit and shock gates are reset.
				skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Front").SetColor(new Color (1.0f, 1.0f, 1.0f, 1.0f));
				skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Center").SetColor(new Color (1.0f, 1.0f, 1.0f, 1.0f));
				skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Back").SetColor(new Color (1.0f, 1.0f, 1.0f, 1.0f));
				Boss2_Hit_DizzinessFlag = true;
				Thunder_ShockCount = 0;
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Idle", true);
			}
			else if(state.ToString().Equals("Boss_Orange_Idle"))
			{
				// Acts on every third Idle pass. For example, counts 3 and 6 trigger a variation,
				// while 4 and 5 let Idle keep looping.
				BossIdleCount++;
				if (BossIdleCount % 3 == 0) 
				{
					if(Boss2LevelFailFlag == 1)
					{
						Boss2LevelFailFlag = 2;
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Devil_Laugh", false);
					}
					else if(Boss2LevelFailFlag == 2)
					{
						Boss2LevelFailFlag = 1;
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Happy_Jump", false);
					}
					else
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Idle_Eye_Blink", false);
					}
				}
			}
			else if(state.ToString().Equals ("Boss_Orange_Hit_By_Thunder_Shock"))
			{
				// Shock finished: clear the shock gate and the crystal hold, go dizzy, and replay
				// the fail pose if the level already failed.
				Thunder_ShockCount = 0;
				BoosPowerThrowFlag = false;
				Boss2Dizziness();
				GamePlay.instance.BossDizzinessFlag = 2;
				if (Boss2LevelFailFlag == 1) 
				{
					Boss2LevelFail();
				}
			}
			else if(state.ToString().Equals ("Boss_Orange_Dizziness_Pose"))
			{
				PlayClip(GamePlaySounds.instance.BossDizzinessPose);
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Dizziness_Loop", true);
			}
			else if(state.ToString().Equals ("Boss_Orange_Hit_Pose"))
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Hit_Loop", true);
			}
			else if(state.ToString().Equals ("Boss_Orange_Hit_Pose_With_Power"))
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Hit_Loop_With_Power", true);
			}
			else if(state.ToString().Equals ("Boss_Orange_Hit_Reverse_With_Power"))
			{
				onCrystlePowerShow(true);
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Play_With_Power", true);
			}
			else if(state.ToString().Equals ("Boss_Orange_Hit_Loop_With_Power"))
			{
				// The first loop end after a hit finds the flag false (Boss2_Hit_Dizziness cleared
				// it) and only sets it. The second finds it true and plays the reverse, so the
				// loop always plays at least twice.
				if (Boss2_Hit_DizzinessFlag) 
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Hit_Reverse_With_Power", false);
				}
				Boss2_Hit_DizzinessFlag = true;
			}
			else if(state.ToString().Equals ("Boss_Orange_Hit_Loop") || state.ToString().Equals("Boss_Orange_Hit_Heavy_Loop"))
			{
				if (Boss2_Hit_DizzinessFlag) 
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Hit_Reverse", false);
				}
				Boss2_Hit_DizzinessFlag = true;
			}
			else if(state.ToString().Equals ("Boss_Orange_Take_Power_From_Back_Side"))
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Play_With_Power", true);
				// Shows the crystal object and hides the boss's own ball slots.
				onCrystlePowerShow();
			}
			// Checked after the chain above, so on an Idle completion it overrides any variation
			// that branch just started.
			if (BossIdleRandomAnimation && state.ToString().Equals("Boss_Orange_Idle")) 
			{
				BossIdleRandomAnimation = false;
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossEyeMovement,0.0f));
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Boss_Orange_Idle_Eye_Movement", false);
			}
		}
	}
	
	/// <summary>
	/// Keeps the crystal object and the skeleton's ball slots opposite. Showing the object makes
	/// the slots transparent (alpha 0), and hiding it makes them opaque.
	/// </summary>
	private void onCrystlePowerShow(bool flag = true)
	{
		if (flag) 
		{
			if (boss_play_crystle_power != null)
				boss_play_crystle_power.SetActive(true);
			skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Front").SetColor(new Color (1.0f, 1.0f, 1.0f, 0.0f));
			skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Center").SetColor(new Color (1.0f, 1.0f, 1.0f, 0.0f));
			skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Back").SetColor(new Color (1.0f, 1.0f, 1.0f, 0.0f));
		} 
		else 
		{
			if (boss_play_crystle_power != null)
				boss_play_crystle_power.SetActive(false);
			skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Front").SetColor(new Color (1.0f, 1.0f, 1.0f, 1.0f));
			skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Center").SetColor(new Color (1.0f, 1.0f, 1.0f, 1.0f));
			skeletonAnimation.Skeleton.Slots.Find(obj => obj.Data.name == "Ball_Back").SetColor(new Color (1.0f, 1.0f, 1.0f, 1.0f));
		}
	}

	/// <summary>
	/// Plays through this object's own source and cuts off any clip already playing on it.
	/// </summary>
	private void PlayClip(AudioClip CurrentClip)
	{
		if (AudioManager.isSoundEnabled) 
		{		
			if (CurrentAudioSource.isPlaying) 
			{
				CurrentAudioSource.Stop();
			}
			CurrentAudioSource.clip = CurrentClip;
			CurrentAudioSource.Play();
		}
	}


	/// <summary>
	/// The sound setting is checked before the delay, not after it.
	/// </summary>
	private IEnumerator DelayedPlayClip(AudioClip CurrentClip,float Delay)
	{
		if (AudioManager.isSoundEnabled) 
		{
			yield return new WaitForSeconds(Delay);
			if (CurrentAudioSource.isPlaying) 
			{
				CurrentAudioSource.Stop();
			}
			CurrentAudioSource.clip = CurrentClip;
			CurrentAudioSource.Play();
		}
	}
	
}
