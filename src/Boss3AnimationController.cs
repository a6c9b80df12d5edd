/*
 * Drives a boss and its parrot sidekick through Spine animations, iTween moves, particles and
 * sounds for one boss level. Start places the boss with either a cage or a parrot in the top
 * panel. The moveBossUP coroutine then flies the ship along an iTween path, and BossUPComplete
 * either lands the boss on the cloud or drops the cage and destroys this object. After landing,
 * the two Complete callbacks act as state machines: each finished clip, identified by the
 * animation state's string form, picks the next clip. Public methods called by gameplay (hit,
 * thunder shock, power throw, level complete or fail) interrupt them by clearing track 0 and
 * setting a new clip. Flags and counters held in fields carry state between all these entry
 * points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using LannoLin.Controllers;

/// <summary>
/// Kept as a single instance reachable through the static instance field; the parrot members are
/// usable only outside cage mode, because Start creates the parrot only there.
/// </summary>
public class Boss3AnimationController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject, so this field always
	/// points at the first boss.
	/// </summary>
	public static Boss3AnimationController instance = null;
	public SkeletonAnimation skeletonAnimation;
	/// <summary>
	/// Assigned only in non-cage mode, so every parrot call below relies on the cage branch of
	/// Start not having run.
	/// </summary>
	SkeletonAnimation skeletonAnimationParrot;
	/// <summary>
	/// Gates both Complete callbacks. It becomes true only when the boss jumps onto the cloud in
	/// BossUPComplete and false again in Boss3LevelComplete, so no clip chaining happens during the
	/// ship entry, in cage mode, or after the level ends.
	/// </summary>
	[HideInInspector] public bool Boss3Entry;
	/// <summary>
	/// Set by other code; the next completion of Boss_Pink_Idle consumes it to play one
	/// eye-movement clip and then clears it.
	/// </summary>
	[HideInInspector] public bool BossIdleRandomAnimation;
	/// <summary>
	/// 0 while the level is live. Boss3LevelFail sets 1, and the idle callback flips it between 1
	/// and 2 on every third idle loop to alternate laugh and happy jump. Any nonzero value blocks
	/// BoosPowerThrow and keeps the parrot in its left-right flight.
	/// </summary>
	[HideInInspector] public int Boss3LevelFailFlag;
	Transform BossShip;
	/// <summary>
	/// Counts completed Boss_Pink_Idle loops; every third one triggers an extra clip.
	/// </summary>
	int BossIdleCount;
	/// <summary>
	/// Not random: it toggles between 0 and 1 so the parrot alternates eye-movement and mouth
	/// clips.
	/// </summary>
	int randomNo;
	/// <summary>
	/// The boss's own AudioSource, used by PlayClip so a new boss sound cuts off the previous one.
	/// </summary>
	AudioSource CurrentAudioSource;
	/// <summary>
	/// True when a new hit may start; Boss3_Hit_Dizziness clears it, and the hit-loop and
	/// idle-bound completions set it back.
	/// </summary>
	bool Boss3_Hit_DizzinessFlag=true;
	Transform cloudFront,cloudBack;
	GameObject ParrotChar;
	/// <summary>
	/// 1 from BossThunderShock until the thunder clip completes, 0 otherwise; while it is 1,
	/// Boss3Dizziness and the upward throw are skipped.
	/// </summary>
	int Thunder_ShockCount;
	/// <summary>
	/// Set by BossThunderShock and consumed once: the next crystal throw or non-power
	/// BoosPowerThrow skips its parrot action and clears it.
	/// </summary>
	bool Thunder_ShockFlag;
	/// <summary>
	/// 0 outside the parrot's dizziness flight. It becomes 1 when Fly_Up_At_Dizziness_Time
	/// completes, grows by one per Fly_Down loop so every fifth loop inserts a blink, and is reset
	/// to 0 by Boss_Pink_Dizziness_Reverse.
	/// </summary>
	int Flying_Eye_BlinkFlag;
	/// <summary>
	/// True while the parrot is up after a non-power throw; it selects the without-parrot hit clips
	/// and decides whether the parrot's hold loop ends by flying off screen.
	/// </summary>
	bool BoosPowerThrowFlag;
	/// <summary>
	/// True once ParrotUpSideMoveBy has lifted the parrot, so a second call does not lift it again;
	/// ParrotDownSideMoveBy and the parrot's sit-down completions clear it.
	/// </summary>
	public bool ParrotUpSideMoveByFlag=false;
	/// <summary>
	/// One counter shared by the idle, hold and left-right parrot loops, so switching loops carries
	/// the count over.
	/// </summary>
	int parrotIdleCnt;

	public void Awake()
	{
		// Singleton guard; the early return keeps a duplicate from touching the shared field.
		if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
	}

	void Start()
	{
		// Runs after Awake and needs GamePlayUI, StackManager and OrientationDetector instances to
		// exist already.
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		CurrentAudioSource = GetComponent<AudioSource>();
		// Found by hierarchy path under the top panel; the entry tween later moves this ship's
		// parent container, not the ship.
		BossShip = GamePlayUI.instance.TopPanel.transform.Find ("BossContainer/BossShip");
		BossShip.gameObject.SetActive (true);
		// Cage mode hangs a cage prefab under the ship instead of creating a parrot. The sorting
		// orders 2, 3 and 5 draw the ship behind the boss and the boss behind the cage.
		if (GamePlayUI.instance.IsCageMode) {
			GameObject Cage = StackManager.Instance.SpawnPrefabFromResources ("Prefabs/GamePlay/cage",false);
			Cage.name = "cage";
			Cage.transform.SetParent (BossShip.transform);
			Cage.transform.localScale = Vector3.one;
			Cage.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(-53f,-545f,0f);
			GetComponent<MeshRenderer> ().sortingOrder = 3;
			Cage.GetComponent<Canvas> ().sortingOrder = 5;
			BossShip.GetComponent<Canvas> ().sortingOrder = 2;


		} else {
			//Instantiate Parrot and asign spine component and change it's position
			GamePlayUI.instance.ParrotCharacter = (GameObject)Instantiate (Resources.Load ("Parrot"));
			// Stored in GamePlayUI too, so other scripts reach the same parrot object.
			ParrotChar = GamePlayUI.instance.ParrotCharacter; 
			ParrotChar.name = "Parrot";
			ParrotChar.transform.SetParent (GamePlayUI.instance.TopPanel.transform.Find ("BossContainer"));
			// Scale 15 is the parrot's resting size; destroyCrystlePower1 squashes it to 12.5 and
			// restores 15.
			ParrotChar.transform.localScale = Vector3.one * 15;
			// Temporary; both orientation branches below move the parrot to y -90.
			ParrotChar.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(50f, -20f, -650f);
			skeletonAnimationParrot = ParrotChar.transform.GetComponent<SkeletonAnimation>();

		}

		//Change boss position according to orientation
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{


			// The boss offset is the same in both orientations; only the ship container's start
			// point differs.
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,-150f,-630f);
			if (GamePlayUI.instance.IsCageMode) {
				skeletonAnimation.state.ClearTracks ();
				// In cage mode this clip plays once and nothing follows, because Boss3Entry is
				// never set in that mode and the callback ignores its completion.
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Take_Idle_Position", false);
			} else {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle", true);
				skeletonAnimationParrot.state.ClearTracks ();
				skeletonAnimationParrot.state.SetAnimation (0, "Idle_Animation", true);
				ParrotChar.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (50f, -90f, -650f);
				// Subscribed only when a parrot exists; OnDestroy unsubscribes under the same
				// cage-mode test.
				skeletonAnimationParrot.state.Complete += ParrotAnimationsCompleteCallbacks;
			}
			// Start offset of the ship container, which moveBossUP then drives along the
			// orientation's path.
			BossShip.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(1015f, -175f, 0f);
			BossShip.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -600f);

		}
		else
		{
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, -150f, -630f);
			if (GamePlayUI.instance.IsCageMode) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Take_Idle_Position", false);
			} else {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle", true);
				skeletonAnimationParrot.state.ClearTracks ();
				skeletonAnimationParrot.state.SetAnimation (0, "Idle_Animation", true);
				ParrotChar.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (50f, -90f, -650f);
				skeletonAnimationParrot.state.Complete += ParrotAnimationsCompleteCallbacks;
			}
			BossShip.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(815f, -375f, 0f);
			BossShip.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, -600f);
		}
		// Started by name; the coroutine waits, plays the entry sounds and launches the path
		// tween.
		StartCoroutine("moveBossUP");

		// Subscribed in both modes and removed in OnDestroy.
		skeletonAnimation.state.Complete += Boss3AnimationsCompleteCallbacks;
		cloudFront = GamePlayUI.instance.TopPanel.transform.Find ("cloudFront");
		cloudBack = GamePlayUI.instance.TopPanel.transform.Find ("cloudBack");
		// Cage mode draws the front cloud at order 2, otherwise at 0; BossUPComplete and DropCage
		// change it again.
		cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = GamePlayUI.instance.IsCageMode ? 2 : 0;
	}
	/// <summary>
	/// Called on a power click; reacts only when the boss is not dizzy, hit or shocked.
	/// </summary>
	public void OnPowerClick()
	{
		//if in any of this state then don't go for power shocking
		if (!skeletonAnimation.state.ToString().Contains("Boss_Pink_Dizziness") && !skeletonAnimation.state.ToString().Contains("Boss_Pink_Hit_Pose_Without_Parrot")
			&& !skeletonAnimation.state.ToString().Contains("Boss_Pink_Hit_Loop_Without_Parrot") && !skeletonAnimation.state.ToString().Contains("Boss_Pink_Hit_By_Thunder_Shock"))
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Boss_Pink_Afraid_Pose", false);
			// The afraid loop is queued to follow the one-shot pose on the same track.
			skeletonAnimation.state.AddAnimation(0, "Boss_Pink_Afraid_Loop", true,0f);

			GamePlaySounds.instance.transform.audio_playOneShot(GamePlaySounds.instance.BossShocking);
		}
	}
	public void OnPowerComplete()
	{

		// "Boss_Pink_Afraid" matches the pose, the loop and the reverse clip, so a second call
		// during the reverse restarts it.
		if (skeletonAnimation.state.ToString().Contains("Boss_Pink_Afraid"))
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Boss_Pink_Afraid_Reverse", false);
			// Idle is queued after the reverse, so the idle chain in the boss callback resumes
			// once it completes.
			skeletonAnimation.state.AddAnimation(0, "Boss_Pink_Idle", true,0f);
		
		}

	}
	/// <summary>
	/// Entry sequence for the ship. With help on screen it waits 0.5 s and flies 3.5 s (4 s total);
	/// otherwise it waits 1 s and flies 4.5 s (5.5 s total).
	/// </summary>
	IEnumerator moveBossUP()
	{
		//boss UP time
		float BossShipUPTime = 4.5f;
		if (GamePlayUI.instance.isHelpOnScreen)
		{
			//0.5 delay in entry and total time will be 4
			yield return new WaitForSeconds(0.5f);
			BossShipUPTime = 3.5f;
		}
		else
		{
			yield return new WaitForSeconds(1f);
          
		}
		// Gameplay stays paused during the entry; in non-cage mode the parrot callback unpauses it
		// when the parrot's entry sit-down clip finishes.
		GamePlayUI.instance.isGamePaused = true;

		{
			// In quest mode the entry sound goes through GamePlay.PlayClip; otherwise it plays at
			// once on GamePlayUI's AudioSource, and only when sound is on.
			if (LevelReader.instance.CheckQuestMode) 
			{
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipEntry,1.5f));
			}

			else
			{
				if (AudioManager.isSoundEnabled)
				{
					GamePlayUI.instance.GetComponent<AudioSource>().PlayOneShot(GamePlaySounds.instance.ShipEntry);
				}

			}

			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipFanVoice,1.5f));
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ShipVoiceLoop,1.5f));
			if (GamePlayUI.instance.IsCageMode) {
				// Invoked by name 2 s into the flight so the caged character reacts while the ship
				// approaches.
				RabbitCat_Cage_AnimationController.instance.Invoke("StartAfraidAnimation",2f);
			}
		}
		// Both branches differ only in the path name; when the tween ends, iTween calls
		// BossUPComplete on this object.
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			iTween.MoveTo(BossShip.parent.gameObject, iTween.Hash(
												 "path", iTweenPath.GetPath("BossShipPathL"),
												 "time", BossShipUPTime,
												 "easeType", iTween.EaseType.linear,
												 "oncompletetarget", this.gameObject,
												 "oncomplete", "BossUPComplete",
												 "ignoretimescale", false,
												 "isLocal", false
												 ));
			
		}
		else
		{
			iTween.MoveTo(BossShip.parent.gameObject, iTween.Hash(
												 "path", iTweenPath.GetPath("BossShipPath"),
												 "time", BossShipUPTime,
												 "easeType", iTween.EaseType.linear,
												 "oncompletetarget", this.gameObject,
												 "oncomplete", "BossUPComplete",
												 "ignoretimescale", false,
												 "isLocal", false
												 ));

		}
	}
	/// <summary>
	/// Started by gameplay on a hit. After 1.1 s it starts a hit with the parrot when no hit is
	/// running, no throw is active and the boss is not ordering the parrot down; during a throw it
	/// plays the without-parrot hit instead.
	/// </summary>
	public IEnumerator Boss3_Hit_Dizziness()
	{

		yield return new WaitForSeconds(1.1f);
		// Equals on the whole string, unlike the substring tests in OnPowerClick, matches only
		// when that clip is the single current animation.
		if (Boss3_Hit_DizzinessFlag && !BoosPowerThrowFlag && !skeletonAnimation.state.ToString().Equals("Boss_Pink_Parrot_Order_Down_Side")) {
			Boss3_Hit_DizzinessFlag = false;
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_Pose", false);
			// The parrot joins the hit only while it is sitting, not after ParrotUpSideMoveBy has
			// lifted it.
			if (!ParrotUpSideMoveByFlag) {
				skeletonAnimationParrot.state.ClearTracks ();
				skeletonAnimationParrot.state.SetAnimation (0, "Hit_Animation_Pose", false);
			}
		} else if (BoosPowerThrowFlag) {
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_Pose_Without_Parrot", false);
		}
	}
	/// <summary>
	/// Called by the entry tween's oncomplete. Non-cage mode hides ship and parrot, sets Boss3Entry
	/// so the callbacks start chaining, and plays the cloud jump; cage mode drops the cage instead.
	/// </summary>
	void BossUPComplete()
	{
		// The tween ran on the ship's parent, so this only stops any tween still attached to the
		// ship itself.
		iTween.Stop(BossShip.gameObject);
		if (!GamePlayUI.instance.IsCageMode) {
			BossShip.gameObject.SetActive(false);
			Boss3Entry = true;
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossJumpOnCloud,0f));
			ParrotChar.SetActive(false);
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Jump_On_Cloud", false);
			// setPos runs 0.1 s into the jump to move boss and parrot onto the cloud; the shake
			// runs at 0.25 s, as the boss lands.
			Invoke ("setPos", 0.1f);
			Invoke ("onCloudJump", 0.25f);
			cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 1;
		} else {

			StartCoroutine("DropCage");
			cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 2;
		}

	}
	/// <summary>
	/// Drops the cage onto the cloud, shakes the clouds, then destroys this boss object, ending the
	/// boss's part in cage mode.
	/// </summary>
	IEnumerator DropCage(){
		if (BossShip != null) {

			Transform Cage = BossShip.Find ("cage");
			// Moves the cage out of the ship into the object that also holds cloudBack, so hiding
			// the ship below does not hide the cage.
			Cage.transform.SetParent (BossShip.parent.parent.transform);
			Transform cloud = Cage.parent.Find ("cloudBack");
			Cage.GetComponent<Animator> ().SetTrigger ("setIdle");
			Cage.transform.localScale = Vector3.one;

			Cage.GetComponent<Canvas> ().sortingOrder = 1;
			// Lines up x with the cloud, keeps the current y and takes z from the ship.
			Cage.transform.localPosition = new Vector3(cloud.transform.localPosition.x,Cage.transform.localPosition.y, BossShip.transform.localPosition.z);
			cloudFront.GetComponent<Canvas> ().sortingOrder = 2;

			// Falls to 10 units left of and 110 below the cloud in 0.6 s; the 0.6 s wait below
			// lines up with the landing.
			iTween.MoveTo(Cage.gameObject,iTween.Hash("isLocal", true, "x",((RectTransform)cloud.transform).localPosition.x - 10, "y",((RectTransform)cloud.transform).localPosition.y - 110, "time",0.6f,"easeType",iTween.EaseType.easeInQuint));


			BossShip.gameObject.SetActive (false);
			// Swaps the hanging rope for the dropped rope.
			Cage.transform.Find ("cageObj/cage_rope_pattern_drop").gameObject.SetActive (true);
			Cage.transform.Find ("cageObj/cage_rope_pattern").gameObject.SetActive (false);
			yield return new WaitForSeconds (0.6f);
			Cage.GetComponent<UIPopup_Position> ().enabled = true;
			iTween.ShakePosition (cloudFront.gameObject, iTween.Hash ("x", 0.02f,"y",0.02f, "time", 0.3f));
			iTween.ShakePosition (cloudBack.gameObject, iTween.Hash ("x", -0.02f,"y",-0.02f, "time", 0.3f));
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.CageFallOnFairy,0f));
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossEntryTada,0f));

			Transform cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn ("cloud_boss_jump");
			cloud_boss_jump.position = new Vector3 (cloudBack.position.x, cloudBack.position.y, -5);
			RabbitCat_Cage_AnimationController.instance.StartSadAnimation ();

			// OnDestroy then runs; in cage mode it only removes the boss callback.
			Destroy (this.gameObject);



		}

	}
	/// <summary>
	/// Invoked 0.25 s into the cloud jump; the clouds shake in opposite directions for 0.3 s, and
	/// the dust particle spawns at z -9.
	/// </summary>
	void onCloudJump()
	{
		iTween.ShakePosition (cloudFront.gameObject, iTween.Hash ("x", 0.02f,"y",0.02f, "time", 0.3f));
		iTween.ShakePosition (cloudBack.gameObject, iTween.Hash ("x", -0.02f,"y",-0.02f, "time", 0.3f));
		Transform cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn ("cloud_boss_jump");
		cloud_boss_jump.position = new Vector3 (cloudBack.position.x, cloudBack.position.y, -9);
	}
	/// <summary>
	/// Thunder hit: marks the shock so Boss3Dizziness and the next throw are skipped, lifts the
	/// parrot, and leaves the rest to the completion of the thunder clip in the boss callback.
	/// </summary>
	public void BossThunderShock()
	{
		Thunder_ShockCount = 1;
		Thunder_ShockFlag = true;
		skeletonAnimation.state.ClearTracks ();
		skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_By_Thunder_Shock", false);
		ParrotUpSideMoveBy ();
		skeletonAnimationParrot.state.ClearTracks ();
		skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_At_Dizziness_Time", false);
	}
	/// <summary>
	/// Sends the parrot to the given block and schedules its return, unless a thunder shock is
	/// pending. The flag is cleared either way, so one shock cancels exactly one throw.
	/// </summary>
	public void onBossThrowCrystlePower(BlockManager bm)
	{
		if (!Thunder_ShockFlag) {
			GamePlay.instance.BossThrowCrystlePowerFlag = true;
			// Each call adds a fresh movement component to the parrot.
			ParrotChar.AddComponent<SlerpTest10> ().startAnimation (ParrotChar.transform.position, new Vector3(bm._Block.position.x,bm._Block.position.y,-5.5f), 0);
			StartCoroutine ("destroyCrystlePower1");
		}
		Thunder_ShockFlag = false;

	}
	void destroyCrystlePower()
	{
		StartCoroutine ("destroyCrystlePower1");
	}
	/// <summary>
	/// Return timeline: 1.7 s wait, squash to 12.5 over 0.3 s, back to 15, then 0.2 s later fly off
	/// toward (5,5) or (10,5) in landscape. The parrot hides 1.3 s (landscape) or 1 s later, 3.5 s
	/// or 3.2 s after the start.
	/// </summary>
	IEnumerator destroyCrystlePower1()
	{
		yield return new WaitForSeconds (1.7f);
		iTween.ScaleTo (ParrotChar, iTween.Hash ("x", 12.5f,"y",12.5f, "time", 0.3f));
		yield return new WaitForSeconds (0.3f);
		iTween.ScaleTo (ParrotChar, iTween.Hash ("x", 15f,"y",15f, "time", 0.3f));
		yield return new WaitForSeconds (0.2f);
		float xpos = 5;
		float ypos = 5;
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			
			xpos=10;
		}
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.PerrotWingsVoice,0f));
		ParrotChar.AddComponent<SlerpTest11> ().startAnimation (ParrotChar.transform.position, new Vector3(xpos,ypos,-5.5f), 0);
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{

			yield return new WaitForSeconds (1.3f);
		}
		else
		{
		yield return new WaitForSeconds (1f);
		}
		ParrotChar.SetActive (false);
		// Releases the lock taken by the power branch of BoosPowerThrow; the rotation reset undoes
		// any turn made during the flight.
		OrientationDetector.Instance.UnlockOrientation (true);
		ParrotChar.transform.localRotation = Quaternion.Euler (Vector3.zero);
	}
	/// <summary>
	/// Invoked 0.1 s into the jump. It zeroes the boss's parent and places boss and parrot on the
	/// cloud; the jump's completion later sets the boss's landscape z from -650 to -600.
	/// </summary>
	void setPos()
	{
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {

			ParrotChar.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-235f, 500f, -700f);
			transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f,30f,-650f);
		} else {
			ParrotChar.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (214f, 750f, -700f);
			transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
			transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,280f,-600f);

		}

	}
	/// <summary>
	/// The parrot's sitting spot, reused whenever it returns to idle.
	/// </summary>
	void setParrotPos()
	{
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			ParrotChar.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-400f,110f,-650f);
		}
		else
		{
			ParrotChar.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(50f,360f,-650f);

		}
	}

	/// <summary>
	/// Shows the renderer that the boss callback hid when reactivating the parrot; invoked 0.1 s
	/// after setParrotPos, so the parrot appears only at its new spot.
	/// </summary>
	void ActivateParrot()
	{
		ParrotChar.GetComponent<MeshRenderer> ().enabled = true;
	}
	/// <summary>
	/// Win sequence. Boss3Entry is cleared last, so the Fall_Down completion and any later clips
	/// start no more chaining.
	/// </summary>
	public void Boss3LevelComplete()
	{

		skeletonAnimation.state.ClearTracks ();
		skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Fall_Down", false);
		BoosPowerThrowFlag = false;
		// ParrotUpSide also lifts the parrot if it is still sitting, so the MoveBy below adds a
		// further (1,5) local move.
		ParrotUpSide();
		iTween.MoveBy (ParrotChar, iTween.Hash("x", 1f,"y", 5f, "time", 0.5f, "easeType", iTween.EaseType.linear, 
			"ignoretimescale", false, "isLocal", true));
		// 0.52 s is just after the 0.5 s move ends, so the parrot disappears at the end of its
		// flight.
		Invoke("DisableParrot", 0.52f);
		StartCoroutine("onCloudBlast");
		Boss3Entry = false;

	}

	/// <summary>
	/// Spawns the blast particle at 0.1 s, then hides both clouds 0.1 s later.
	/// </summary>
	IEnumerator onCloudBlast()
	{
		yield return new WaitForSeconds(0.1f);
		Transform cloud_boss_jump = ParticleSpawner.ParticlePool.Spawn ("cloud_blast");
		cloud_boss_jump.position = new Vector3 (cloudBack.position.x, cloudBack.position.y, -5);
		yield return new WaitForSeconds(0.1f);
		cloudFront.gameObject.SetActive(false);
		cloudBack.gameObject.SetActive(false);


	}
	/// <summary>
	/// Skipped while the thunder clip is still playing; its completion zeroes the count and calls
	/// this again.
	/// </summary>
	public void Boss3Dizziness()
	{
		if (Thunder_ShockCount == 0) {
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Dizziness_Pose", false);
			ParrotUpSideMoveBy ();
			// Leaves the parrot alone when it is already in its dizziness blink or Fly_Down loop.
			if (!skeletonAnimationParrot.state.ToString().Equals("Flying_Eye_Blink") && !skeletonAnimationParrot.state.ToString().Equals("Fly_Down"))
			{
				skeletonAnimationParrot.state.ClearTracks ();
				skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_At_Dizziness_Time", false);
			}
		}
	}
	public void Boss3DizzinessEnd()
	{
		// Not during the thunder clip, whose completion starts dizziness itself; the reverse's
		// completion decides how boss and parrot return to idle.
		if (!skeletonAnimation.state.ToString().Equals("Boss_Pink_Hit_By_Thunder_Shock")) {
			PlayClip(GamePlaySounds.instance.BossMouth);
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation(0, "Boss_Pink_Dizziness_Reverse", false);
			Transform Dizzy= ParticleSpawner.ParticlePool.Spawn ("boss_face_drops");
			// Drops particle 1 unit above the boss.
			Dizzy.position = new Vector3 (transform.position.x, transform.position.y + 1f, -7.25f);
		}
	}
	/// <summary>
	/// Lose sequence. The happy jump's completion leads to idle, and from then on every third idle
	/// loop alternates laugh and happy jump.
	/// </summary>
	public void Boss3LevelFail()
	{
		BoosPowerThrowFlag = false;
		Boss3LevelFailFlag = 1;
		// Restarted so the parrot's left-right flight counts from 0: the second loop switches to
		// the _2 variant.
		parrotIdleCnt = 0;
		skeletonAnimation.state.ClearTracks ();
		skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Happy_Jump", false);
		ParrotUpSide();

	}
	/// <summary>
	/// true makes the boss order the parrot down, locking orientation until destroyCrystlePower1
	/// unlocks it; false throws the parrot up. Both are ignored after a fail.
	/// </summary>
	public void BoosPowerThrow(bool PowerThrowFlag=false)
	{
		if (Boss3LevelFailFlag == 0) {
			if (PowerThrowFlag) {
				// A pending thunder shock cancels the order; this branch leaves the flag set for
				// onBossThrowCrystlePower to clear.
				if (!Thunder_ShockFlag) {
					OrientationDetector.Instance.LockOrientation (true);
					BoosPowerThrowFlag = false;
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.OderPerrot,0f));
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Parrot_Order_Down_Side", false);
					Invoke ("ParrotPowerPose", 0.5f);
				}
			}
			else
			{
				// The throw flag is set even when the throw clip is skipped. Example: after
				// BossThunderShock the count is 1, so no clip plays, the flag becomes true and
				// Thunder_ShockFlag is cleared.
				BoosPowerThrowFlag=true;
				if (Thunder_ShockCount == 0) {
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Throw_Parrot_Up_Side", false);
					// The parrot leaves 0.5 s into the boss's throw clip.
					Invoke ("ParrotUpSide", 0.5f);
				}
				Thunder_ShockFlag = false;
			}
		}
	}
	/// <summary>
	/// Invoked 0.5 s into the order clip; the parrot callback loops the drop pose afterwards.
	/// </summary>
	void ParrotPowerPose()
	{
		BoosPowerThrowFlag=false;
		skeletonAnimationParrot.state.ClearTracks ();
		skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down_For_Drop_Power_Pose", false);
	}
	/// <summary>
	/// Lifts the parrot; the parrot callback then holds it up or, after a fail, makes it fly left
	/// and right.
	/// </summary>
	void ParrotUpSide()
	{
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.PerrotVoice,0f));
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.PerrotWingsVoice,0f));
		skeletonAnimationParrot.state.ClearTracks ();
		skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_For_Drop_Power_Pose", false);
		ParrotUpSideMoveBy ();
	}
	/// <summary>
	/// Moves the parrot by (0.3,2) in landscape or (1,0.9) otherwise over 0.5 s;
	/// ParrotDownSideMoveBy moves back by the same amounts, so the pair returns it to its spot.
	/// </summary>
	void ParrotUpSideMoveBy()
	{

			if (!ParrotUpSideMoveByFlag) {
				ParrotUpSideMoveByFlag=true;
				if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
					iTween.MoveBy (ParrotChar, iTween.Hash ("x", 0.3f, "y", 2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", true));
				} else {
					iTween.MoveBy (ParrotChar, iTween.Hash ("x", 1f, "y", 0.9f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", true));
				}
			}

	
	}
	void DisableParrot()
	{
		ParrotChar.SetActive (false);

	}
	/// <summary>
	/// Undoes ParrotUpSideMoveBy without checking the flag, so it relies on the caller knowing the
	/// parrot is up.
	/// </summary>
	void ParrotDownSideMoveBy()
	{
		ParrotUpSideMoveByFlag = false;
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			iTween.MoveBy (ParrotChar, iTween.Hash ("x", -0.3f, "y", -2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", true));
		} else {
			iTween.MoveBy (ParrotChar, iTween.Hash ("x", -1f, "y", -0.9f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", true));
		}
	}
	/// <summary>
	/// Mirrors Start: the parrot handler and the sorting reset apply only outside cage mode.
	/// </summary>
	void OnDestroy()
	{
		if (!GamePlayUI.instance.IsCageMode) {
			cloudFront.gameObject.GetComponent<Canvas> ().sortingOrder = 0;
			skeletonAnimationParrot.state.Complete -= ParrotAnimationsCompleteCallbacks;
		}
		skeletonAnimation.state.Complete -= Boss3AnimationsCompleteCallbacks;
	}
	/// <summary>
	/// Parrot state machine, active only after the boss lands. Each completed clip, matched by
	/// exact name, chooses the next parrot clip from the flags the boss methods set.
	/// </summary>
	void ParrotAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (Boss3Entry) {
			// Sit-down and idle-variant clips all return the parrot to its sitting spot and
			// looping idle.
			if (state.ToString ().Equals ("Fly_Down_And_Sit_Sample") || 
				state.ToString ().Equals ("Fly_Down_And_Sit_Sample2") ||
				state.ToString ().Equals ("Idle_Eye_Blinking") || 
				state.ToString ().Equals ("Idle_Eye_Movement") ||
				state.ToString ().Equals ("Idle_Mouth_Animation") ||
				state.ToString ().Equals ("Hit_Animation_Reverse") ||
				state.ToString ().Equals ("Fly_Down_&_Sit") ||
				state.ToString ().Equals ("Fly_Down_And_Sit")) {
				setParrotPos ();
				ParrotUpSideMoveByFlag = false;
				// Only the two entry sit-down clips end the pause set in moveBossUP.
				if (state.ToString ().Equals ("Fly_Down_And_Sit_Sample2") || state.ToString ().Equals ("Fly_Down_And_Sit_Sample"))
					GamePlayUI.instance.isGamePaused = false;
				skeletonAnimationParrot.state.ClearTracks ();
				skeletonAnimationParrot.state.SetAnimation (0, "Idle_Animation", true);
			} else if (state.ToString ().Equals ("Idle_Animation")) {
				// Every third idle loop plays a blink, at counts 3, 6, 9; the blink's completion
				// comes back through the branch above.
				parrotIdleCnt++;
				if (parrotIdleCnt % 3 == 0) {
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Idle_Eye_Blinking", false);

				}

			} else {
				// Without an active throw, the hold ends with the parrot flying off screen.
				if (!BoosPowerThrowFlag && (state.ToString ().Equals ("Fly_Up_For_Drop_Power_Hold") || state.ToString ().Equals ("Fly_Up_For_Drop_Power_Hold_With_Expression"))) {
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_Gone_Out_Of_Screen_Sample", false);
				} else if (state.ToString ().Equals ("Fly_Up_For_Drop_Power_Hold_With_Expression")) {
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_For_Drop_Power_Hold", true);
				} else if (state.ToString ().Equals ("Fly_Up_For_Drop_Power_Hold")) {
					// Every third hold loop adds an expression clip, whose completion returns to
					// the hold loop while a throw is active.
					parrotIdleCnt++;
					if (parrotIdleCnt % 3 == 0) {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_For_Drop_Power_Hold_With_Expression", false);
					}

				} else if (state.ToString ().Equals ("Fly_Left_&_Right_2")) {
					// During a fail the parrot keeps flying left and right; otherwise it sits
					// again.
					if (Boss3LevelFailFlag != 0) {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Left_&_Right", true);
					} else {
						setParrotPos ();
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Idle_Animation", true);
					}
				} else if (state.ToString ().Equals ("Fly_Left_&_Right")) {
					// After a fail reset the count goes 1, 2: the first loop keeps looping and the
					// second switches to the _2 variant. Outside a fail the parrot sits on every
					// completion.
					parrotIdleCnt++;
					if (parrotIdleCnt % 2 == 0) {
						if (Boss3LevelFailFlag != 0) {
							skeletonAnimationParrot.state.ClearTracks ();
							skeletonAnimationParrot.state.SetAnimation (0, "Fly_Left_&_Right_2", false);
						} else {
							setParrotPos ();
							skeletonAnimationParrot.state.ClearTracks ();
							skeletonAnimationParrot.state.SetAnimation (0, "Idle_Animation", true);
						}
					} else {
						if (Boss3LevelFailFlag == 0) {
							setParrotPos ();
							skeletonAnimationParrot.state.ClearTracks ();
							skeletonAnimationParrot.state.SetAnimation (0, "Idle_Animation", true);
						}
					}
				} else if (state.ToString ().Equals ("Fly_Up_For_Drop_Power_Pose")) {
					// After a fail the lifted parrot flies left and right instead of holding.
					if (Boss3LevelFailFlag != 0) {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Left_&_Right", true);
					} else {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Up_For_Drop_Power_Hold", true);
					}
				} else if (state.ToString ().Equals ("Fly_Up_At_Dizziness_Time")) {
					// Starts the dizziness flight count at 1.
					Flying_Eye_BlinkFlag = 1;
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Flying_Eye_Blink", false);
				} else if (state.ToString ().Equals ("Flying_Eye_Blink")) {
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down", true);
				} else if (state.ToString ().Equals ("Fly_Down")) {
					if (Flying_Eye_BlinkFlag != 0) {
						// Example: the flag goes 2, 3 and 4 with Fly_Down restarting, then at 5 a
						// blink plays. With the flag at 0, set by the boss's dizziness reverse,
						// the parrot sits down instead.
						Flying_Eye_BlinkFlag++;
						if (Flying_Eye_BlinkFlag % 5 == 0) {
							skeletonAnimationParrot.state.ClearTracks ();
							skeletonAnimationParrot.state.SetAnimation (0, "Flying_Eye_Blink", false);
						} else {
							skeletonAnimationParrot.state.ClearTracks ();
							skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down", true);
						}
					} else {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down_And_Sit", false);
					}
				} else if (state.ToString ().Equals ("Hit_Animation_Pose")) {
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Hit_Animation_Loop", true);
				} else if (!BoosPowerThrowFlag && state.ToString ().Equals ("Hit_Animation_Loop")) {
					if (Boss3_Hit_DizzinessFlag) {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Hit_Animation_Reverse", false);
					}
				} else if (state.ToString ().Equals ("Fly_Down_For_Drop_Power_Pose")) {
					// Drop-power pose continues into its loop with a wing sound.
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.PerrotWingsVoice,0f));
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down_For_Drop_Power_Loop", true);
				}
			}
		}
	}
	/// <summary>
	/// Boss state machine, active only after the landing. Each completed clip, matched by exact
	/// name, chooses the next one; the trailing if can override the idle choice.
	/// </summary>
	void Boss3AnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (Boss3Entry) {
			if (state.ToString ().Equals ("Boss_Pink_Jump_On_Cloud")) {

				if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
					// Final spot on the cloud; the landscape z is -600 here, not setPos's -650.
					transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-450f, 30f, -600f);
				} else {
					transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0f, 280f, -600f);
				}

				GamePlayUI.instance.TopPanel.transform.Find ("bossObj").gameObject.SetActive (true);
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss3Laugh,0f));
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Devil_Laugh", false);
			} else if (state.ToString ().Equals ("Boss_Pink_Devil_Laugh")) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Take_Idle_Position", false);
			} else if (state.ToString ().Equals ("Boss_Pink_Idle_Eye_Blink")||
				     state.ToString ().Equals ("Boss_Pink_Idle_Eye_Movement")||
					 state.ToString ().Equals ("Boss_Pink_Happy_Jump")||
					 state.ToString ().Equals ("Boss_Pink_Dizziness_Reverse") ||
					 state.ToString ().Equals ("Boss_Pink_Hit_Reverse") ||
				     state.ToString ().Equals ("Boss_Pink_Take_Idle_Position")) {
				// Brings the parrot back whenever it is inactive, as after BossUPComplete or after
				// destroyCrystlePower1 hides it. It starts with its renderer off, is moved 0.1 s
				// later and is shown 0.2 s later.
				if (!ParrotChar.activeInHierarchy) {
					ParrotChar.SetActive (true);
					ParrotChar.GetComponent<MeshRenderer> ().enabled = false;
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.PerrotEntry,0f));
					if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down_And_Sit_Sample2", false);
					} else {
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down_And_Sit_Sample", false);
					}
					Invoke ("setParrotPos", 0.1f);
					Invoke ("ActivateParrot", 0.2f);
				}
				// Any idle-bound completion allows the next hit.
				Boss3_Hit_DizzinessFlag = true;
				if (state.ToString ().Equals ("Boss_Pink_Dizziness_Reverse")) {
					// If the parrot is in its dizziness flight it is brought down and reset, and
					// the boss goes to plain idle; otherwise the boss uses the after-order idle.
					if (Flying_Eye_BlinkFlag != 0) {
						Flying_Eye_BlinkFlag = 0;
						ParrotDownSideMoveBy ();
						skeletonAnimationParrot.state.ClearTracks ();
						skeletonAnimationParrot.state.SetAnimation (0, "Fly_Down", false);
						skeletonAnimation.state.ClearTracks ();
						skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle", true);
					} else {
						skeletonAnimation.state.ClearTracks ();
						skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle_After_Parrot_Order", true);
					}
				} else {
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle", true);
				}
			} else if (state.ToString ().Equals ("Boss_Pink_Idle")) {
				BossIdleCount++;
				// Every third idle loop: after a fail, flag 1 plays the laugh and becomes 2, and
				// the next third loop plays the happy jump and becomes 1; without a fail it plays
				// a blink. The laugh completes into Take_Idle_Position and back to idle, so the
				// cycle keeps going.
				if (BossIdleCount % 3 == 0) {
					if (Boss3LevelFailFlag == 1) {
						Boss3LevelFailFlag = 2;
						skeletonAnimation.state.ClearTracks ();
						skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Devil_Laugh", false);
					} else if (Boss3LevelFailFlag == 2) {
						Boss3LevelFailFlag = 1;
						skeletonAnimation.state.ClearTracks ();
						skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Happy_Jump", false);
					} else {
						skeletonAnimation.state.ClearTracks ();
						skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle_Eye_Blink", false);
					}
				}

			} else if (state.ToString ().Equals ("Boss_Pink_Dizziness_Pose")) {
				// Dizziness sound on the boss's own source, then the loop until Boss3DizzinessEnd
				// reverses it.
				PlayClip(GamePlaySounds.instance.BossDizzinessPose);
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Dizziness_Loop", true);
			} else if (state.ToString ().Equals ("Boss_Pink_Hit_Pose")) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_Loop", true);
			} else if (state.ToString ().Equals ("Boss_Pink_Hit_Pose_Without_Parrot")) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_Loop_Without_Parrot", true);
			} else if (state.ToString ().Equals ("Boss_Pink_Hit_Reverse_Without_Parrot")) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle_After_Parrot_Order", true);
			} else if (state.ToString ().Equals ("Boss_Pink_Hit_Loop_Without_Parrot") || 
				(state.ToString ().Equals ("Boss_Pink_Hit_Loop")&&BoosPowerThrowFlag)) {
				// If the flag is false, as right after Boss3_Hit_Dizziness, the loop runs one more
				// cycle before reversing, because the flag is set true here.
				if (Boss3_Hit_DizzinessFlag) {
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_Reverse_Without_Parrot", false);
				} 
				Boss3_Hit_DizzinessFlag = true;
			} else if (state.ToString ().Equals ("Boss_Pink_Hit_Loop")) {
				if (Boss3_Hit_DizzinessFlag) {
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Hit_Reverse", false);
				} 
				Boss3_Hit_DizzinessFlag = true;
			} 
			else if (state.ToString ().Equals ("Boss_Pink_Hit_By_Thunder_Shock"))
			{
				// Thunder clip finished: clear the shock count first so Boss3Dizziness is not
				// skipped, and report state 2 to GamePlay.
				Thunder_ShockCount = 0;
				BoosPowerThrowFlag = false;
				Boss3Dizziness ();
				GamePlay.instance.BossDizzinessFlag = 2;
			} 
			else if (state.ToString ().Equals ("Boss_Pink_Throw_Parrot_Up_Side")) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Throw_Parrot_Up_Side_Then_Idle", false);
			} else if (state.ToString ().Equals ("Boss_Pink_Throw_Parrot_Up_Side_Then_Idle")) {
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Idle_After_Parrot_Order", true);
			} else if (!BoosPowerThrowFlag && state.ToString ().Equals ("Boss_Pink_Parrot_Order_Down_Side")) {
				StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Boss3Laugh,0f));
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Boss_Pink_Devil_Laugh", false);
			}
			// Runs after the chain above and clears the track again, so a requested random clip
			// replaces whatever the idle branch just chose.
			if (BossIdleRandomAnimation && state.ToString ().Equals ("Boss_Pink_Idle")) {
				BossIdleRandomAnimation = false;
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation(0, "Boss_Pink_Idle_Eye_Movement", false);
				// Alternates the parrot's reaction: eye movement with a sound, then mouth
				// animation, then eye movement again.
				if (randomNo == 0) {
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.BossEyeMovement,0f));
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Idle_Eye_Movement", false);
					randomNo = 1;
				} else {
					skeletonAnimationParrot.state.ClearTracks ();
					skeletonAnimationParrot.state.SetAnimation (0, "Idle_Mouth_Animation", false);
					randomNo = 0;
				}
			}


		}

	}


	/// <summary>
	/// Plays on the boss's own source, first stopping any current clip; does nothing when sound is
	/// off.
	/// </summary>
	void PlayClip(AudioClip CurrentClip)
    {
        if (AudioManager.isSoundEnabled)
        {
			if (CurrentAudioSource.isPlaying) {
				CurrentAudioSource.Stop();
			}
            CurrentAudioSource.clip = CurrentClip;
            CurrentAudioSource.Play();
        }
    }
	/// <summary>
	/// Sound is checked before the wait, so turning sound on during the delay does not start the
	/// clip.
	/// </summary>
	IEnumerator DelayedPlayClip(AudioClip CurrentClip,float Delay)
    {
        if (AudioManager.isSoundEnabled)
        {
			yield return new WaitForSeconds(Delay);
			if (CurrentAudioSource.isPlaying) {
				CurrentAudioSource.Stop();
			}
            CurrentAudioSource.clip = CurrentClip;
            CurrentAudioSource.Play();
        }
    }
}
