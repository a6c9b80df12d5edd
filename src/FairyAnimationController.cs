/*
 * Drives a Spine-animated fairy on the gameplay screen, choosing what plays on track 0 in response
 * to game calls, touch input and animation events. Public methods start poses for power-ups,
 * rainbow blasts, level completion, failure and cage mode. The Complete callback then chains each
 * finished animation into the next by matching the current animation name against mode flags,
 * checked in a fixed priority: cage mode, then level-complete, then moves-collect, then the entry
 * idle cycle. Start fetches the SkeletonAnimation and subscribes the callbacks, so most methods
 * depend on it having run first. iTween moves the fairy and the spawned butterflies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LannoLin.Controllers;
using Spine.Unity;
using Spine;

public class FairyAnimationController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start. The level-complete and moves-collect entry points fetch it again if it is
	/// still null, so they can be called before Start.
	/// </summary>
	SkeletonAnimation skeletonAnimation;

	/// <summary>
	/// Holds the first instance that runs Awake. Later copies destroy their own GameObject.
	/// </summary>
	public static FairyAnimationController instance = null;

	/// <summary>
	/// Set true once the entry flight finishes (FairyUPComplete). While true, the Complete callback
	/// runs the idle, rotate, dance and pointing chains; while false, those transitions are
	/// skipped.
	/// </summary>
	[HideInInspector]
	public bool FairyEntry;

	/// <summary>
	/// One-shot request: the next completed Fairy_Idle_Flying loop plays a random idle extra, and
	/// the flag is then cleared.
	/// </summary>
	[HideInInspector]
	public bool FairyIdleRandomAnimation;

	/// <summary>
	/// Set by FairySadAnimation(2). When the happy animation finishes, this makes the fairy fly a
	/// round instead of going straight back to idle.
	/// </summary>
	[HideInInspector]
	public bool ShouldPlayFairyRoundAnim;

	/// <summary>
	/// Enables the remaining-moves chain in the Complete callback (collect pose, then collect loop;
	/// throw pose, then throw loop; throw reverse, then dance). It is outranked by
	/// FairyLevelCompleteAnimation.
	/// </summary>
	[HideInInspector]
	public bool FairyMovesCollectAnimation;

	/// <summary>
	/// Highest-priority flag outside cage mode. Fly_Round and Fly_Up_Pose completions then lead to
	/// idle flying, or to the level-complete handoff to GamePlayUI.
	/// </summary>
	[HideInInspector]
	public bool FairyLevelCompleteAnimation;

	/// <summary>
	/// Gates FairyHappyJump. Each jump clears it, so further calls do nothing until it is set true
	/// again.
	/// </summary>
	[HideInInspector]
	public bool FairyHappyJumpAnim = true;

	/// <summary>
	/// When true, Start flies the fairy up from below the screen. When false, Start only places it.
	/// CallFairyForLevelCompleteLandscape clears it.
	/// </summary>
	public bool StartFlyAnim = true;

	/// <summary>
	/// Throttles the happy sound. It is cleared when the sound plays and restored 10 seconds later
	/// by EnableFairyHappySound.
	/// </summary>
	private bool shouldPlayFairySound = true;

	public Transform fairylevelCompleteParticle;

	public List<Sprite> butterflySprite;

	/// <summary>
	/// Counts completed Fairy_Idle_Flying loops; every second loop plays an eye blink.
	/// </summary>
	private int FairyUpDownCount;
	/// <summary>
	/// Counts Fairy_Dance_Loop completions in the entry chain. It resets to 0 when it reaches 2 and
	/// the dance reverses.
	/// </summary>
	private int FairyDanceCount;
	/// <summary>
	/// Counts afraid-loop completions and is reset by FairyAfraidPose. Even counts trigger a blink
	/// variant; odd multiples of 3 in portrait trigger a look-around.
	/// </summary>
	private int FairyAfraidPoseCount;
	/// <summary>
	/// Alternates between 0 and 1, so random idle extras take turns: look left and right, then
	/// release butterflies.
	/// </summary>
	private int randomNo;

	public GameObject FairyStick;
	public GameObject FairyStickFlash;
	public Transform fairyRescueParticle;

	/// <summary>
	/// Holds FairyEntry during a power-up dance. OnPowerComplete puts it back.
	/// </summary>
	private bool FairyEntryStatus;

	/// <summary>
	/// The three butterflies spawned by blue_butterfly. They are kept so the coroutine and
	/// OnDestroy can remove any still alive.
	/// </summary>
	private GameObject butterfly;
	private GameObject butterfly1;
	private GameObject butterfly2;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Re-enables the happy sound 10 seconds after FairyHappyJump muted it, so the sound plays at
	/// most once per 10-second window.
	/// </summary>
	IEnumerator EnableFairyHappySound()
	{
		yield return new WaitForSeconds(10f);
		shouldPlayFairySound = true;
	}

	/// <summary>
	/// Outside cage mode, plays the rotate pose at normal speed. With FairyEntry set, the Complete
	/// callback continues: rotate pose, then laugh and looping rotate, then after the second loop
	/// completion the rotate reverse, then idle or afraid.
	/// </summary>
	public void OnRainbowBlast()
	{
		if (!GamePlayUI.instance.IsCageMode)
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.TimeScale = 1;
			skeletonAnimation.state.SetAnimation(0, "Fairy_Rotate_Pose", false);
		}
	}

	/// <summary>
	/// Saves and clears FairyEntry so the Complete callback does not step through the dance.
	/// Dance_Pose is followed by the queued Dance_Loop, which repeats until OnPowerComplete.
	/// </summary>
	public void OnPowerClick()
	{
		if (!GamePlayUI.instance.IsCageMode)
		{
			GamePlayUI.instance.TopPanel.transform.Find ("fairy_clouds").gameObject.SetActive (true);
			FairyEntryStatus = FairyEntry;
			FairyEntry = false;
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Pose", false);
			skeletonAnimation.state.AddAnimation(0, "Fairy_Dance_Loop", true, 0f);
		}
	}

	/// <summary>
	/// Restores FairyEntry before playing Dance_Reverse. That way the Complete callback handles the
	/// reverse's end and returns to idle flying, or to the afraid pose when 1 to 3 moves remain.
	/// </summary>
	public void OnPowerComplete()
	{
		if (!GamePlayUI.instance.IsCageMode)
		{
			GamePlayUI.instance.TopPanel.transform.Find ("fairy_clouds").gameObject.SetActive (false);
			FairyEntry = FairyEntryStatus;
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Reverse", false);
		}
	}

	/// <summary>
	/// Both orientation branches place the fairy at (500, -1000, -600) below the visible area. The
	/// fly-up loop is set before the callbacks are subscribed.
	/// </summary>
	void Start()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		if (StartFlyAnim)
		{
			if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			{
				skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Loop", true);
				this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(500, -1000, -600);
			}
			else
			{
				this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(500, -1000, -600);
				skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Loop", true);
			}
			// Started by name so that StopCoroutine("moveFairyUP") in the moves-collect and
			// level-complete methods can cancel a pending entry.
			StartCoroutine("moveFairyUP");
		}
		else
		{
			// Without the fly-up entry, cage mode hides the stick and its flash. Otherwise the
			// fairy is only parked off screen, at -500 x in landscape-left or +500 x otherwise.
			if (GamePlayUI.instance.IsCageMode)
			{
				FairyStick.gameObject.SetActive(false);
				FairyStickFlash.gameObject.SetActive(false);
			}
			else
			{
				if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
				{
					this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-500, -1000, -600);
				}
				else
				{
					this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(500, -1000, -600);
				}
			}
		}
		// Complete drives the animation state machine, Start toggles the stick, and Event reacts
		// to Spine keyframe events.
		skeletonAnimation.state.Complete += FairyAnimationsCompleteCallbacks;
		skeletonAnimation.state.Start += FairyAnimationsStartCallbacks;
		skeletonAnimation.state.Event += SkeletonAnimation_state_Event;
	}

	/// <summary>
	/// On the Sad_Particle_Start keyframe event, shows the rescue particle, except for Cat and
	/// Caramel objectives.
	/// </summary>
	void SkeletonAnimation_state_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (e.Data.name.Equals("Sad_Particle_Start"))
		{
			if (GamePlayUI.instance.thisLevelObjective != ObjectiveMode.Cat && GamePlayUI.instance.thisLevelObjective != ObjectiveMode.Caramel)
			{
				fairyRescueParticle.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Plays the afraid sound at once and the laugh 1.5 s later. Cage_Fairy_Caught starts 1.9666667
	/// s in; setting LastTime to the same value means events in the skipped part are not treated as
	/// passed. Cage idle is then queued, and the 10-second peek timer is restarted.
	/// </summary>
	public void FairyStickFallingDownAnimation()
	{
		StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.FairyAfraidInCage, 0));
		StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.Boss3Laugh, 1.5f));
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Cage_Fairy_Caught", false).Time = 1.9666667f;
		skeletonAnimation.state.GetCurrent(0).LastTime = 1.9666667f;
		skeletonAnimation.state.AddAnimation(0, "Cage_Fairy_Idle", true, 0f);
		CancelInvoke ("CallFairyIdleSeeRightAnimation");
		Invoke ("CallFairyIdleSeeRightAnimation", 10f);
	}

	public void FairyStickRewardForCageMode()
	{
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Cage_Fairy_Stick_Collect", false);
		// The pointing animation is queued with a 1-second delay parameter after the collect
		// animation.
		skeletonAnimation.state.AddAnimation(0, "Cage_Fairy_Pointing_Stick_On_Board", false, 1f);
	}

	/// <summary>
	/// Cage-mode version of the fly-in. Fly_Round plays while the fairy moves (a local target in
	/// landscape-left, the Entry_PortraitPath otherwise). Idle flying is forced after 1.7 s, which
	/// is longer than either tween.
	/// </summary>
	IEnumerator CallFairyForCageModeLevelComplete()
	{
		FairyEntry = false;
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyLaughSound, 0f));
		if (skeletonAnimation == null)
		{
			skeletonAnimation = GetComponent<SkeletonAnimation>();
		}
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Round", false);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			// In landscape-left, OnFairyUpAnimComplete runs when the 1.5 s tween ends. That
			// switches into the moves-collect pose.
			iTween.MoveTo(this.gameObject, iTween.Hash("x", -71f, "y", -568f, "time", 1.5f, "easeType", iTween.EaseType.linear,
				"oncompletetarget", this.gameObject, "oncomplete", "OnFairyUpAnimComplete", "ignoretimescale", true, "isLocal", true));
		}
		else
		{
			iTween.MoveTo(GamePlayUI.instance.FairyCharacter.gameObject, iTween.Hash("path", iTweenPath.GetPath("Entry_PortraitPath"), "time", 1.2f,
				"easeType", iTween.EaseType.linear, "oncompletetarget", GamePlayUI.instance.FairyCharacter.gameObject, "ignoretimescale", false, "isLocal", false));
		}
		yield return new WaitForSeconds(1.7f);
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Flying", true);
	}

	public void CallFaileyShockwaveAnimForCageMode()
	{
		skeletonAnimation.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_On_Board_Pose", false);
		skeletonAnimation.state.AddAnimation(0, "Fairy_Remaining_Moves_Throw_On_Board_Loop", true, 1f);
	}

	/// <summary>
	/// Fly a round, then loop idle flying; the idle is queued with no delay.
	/// </summary>
	public void CallFairyEntryToUnlockObjects()
	{
		skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Round", false);
		skeletonAnimation.state.AddAnimation(0, "Fairy_Idle_Flying", true, 0f);
	}

	/// <summary>
	/// Cage break plays first. CallFairyFlyUp is invoked by name after 1.2 s, so the fly-up starts
	/// partway through or after the break.
	/// </summary>
	public void CallFairyShockWaveToUnlockObjects()
	{
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Cage_Break", false);

		Invoke ("CallFairyFlyUp", 1.2f);
	}

	public void CallFairyFlyUp()
	{
		FairyCageModeFlyUp (false);
	}

	/// <summary>
	/// Spawns the cloud blast at cloudBack's x and y with z forced to -5. It hides both cloud
	/// layers 0.1 s later, so the burst covers their removal.
	/// </summary>
	public void ClouBlast()
	{
		Transform cloudBack = GamePlayUI.instance.TopPanel.transform.Find ("cloudBack");
		Transform cloud_blast = ParticleSpawner.ParticlePool.Spawn ("cloud_blast");
		cloud_blast.position = new Vector3 (cloudBack.position.x, cloudBack.position.y, -5);
		Invoke ("disableClouds", 0.1f);
	}

	void FairySadAnimForCageMode()
	{
	}

	void disableClouds()
	{
		Transform cloudFront = GamePlayUI.instance.TopPanel.transform.Find ("cloudFront");
		Transform cloudBack = GamePlayUI.instance.TopPanel.transform.Find ("cloudBack");
		cloudFront.gameObject.SetActive (false);
		cloudBack.gameObject.SetActive (false);

	}

	/// <summary>
	/// Both branches play Fly_Up_Pose and queue the looping flight. The tween passes no isLocal,
	/// unlike the other moves here, then goes to y 7 after a 0.15 s delay, easing in over 1.1 s.
	/// </summary>
	public void FairyCageModeFlyUp(bool IsFairyUnlocked)
	{
		if (IsFairyUnlocked)
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Pose", false);
		}
		else
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Pose", false);
			skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Pose", false);
		}
		skeletonAnimation.state.AddAnimation(0, "Fairy_Fly_Up_Loop", true, 0f);
		iTween.MoveTo(this.gameObject, iTween.Hash("delay", 0.15f, "y", 7, "time", 1.1f, "ignoretimescale", false, "easeType", iTween.EaseType.easeInExpo));
	}

	/// <summary>
	/// Starts pointing at the board. With FairyEntry set, the Complete callback turns the pose into
	/// the pointing loop.
	/// </summary>
	public void FairySelectCandyAnim()
	{
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Pointing_Stick_On_Board_Pose", false);
	}

	/// <summary>
	/// Turning the flash off and on again makes it re-enable, which restarts it for each candy
	/// selection.
	/// </summary>
	public void FairySelectCandyCompAnim()
	{
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Pointing_Stick_On_Board_Reverse", false);
		if(FairyStickFlash)
		{
			FairyStickFlash.SetActive(false);
			FairyStickFlash.SetActive(true);
		}
	}

	/// <summary>
	/// Waits 2 s unless the level is a help level without video help. Then it waits for any visible
	/// video help to close before flying in. Help levels fly in faster: 0.85 s instead of 1.2 s.
	/// </summary>
	IEnumerator moveFairyUP()
	{
		if (GamePlayUI.instance.VideoHelpLevelNoList.Contains (UserProfile.CurrentLevel)
			|| !GamePlayUI.instance.HelpLevelNoList.Contains (UserProfile.CurrentLevel)) {
			yield return new WaitForSeconds (2f);
		}

		if (GamePlayUI.instance.isHelpOnScreen) {
			if (GamePlayUI.instance.videoHelp.activeInHierarchy) {
				yield return new WaitUntil (() => !GamePlayUI.instance.videoHelp.activeInHierarchy);
			}
		}
		StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.FairyEntry, 0));
		float UpTime = 1.2f;
		if (GamePlayUI.instance.HelpLevelNoList.Contains (UserProfile.CurrentLevel)) {
			UpTime = 0.85f;
		}
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			// ignoretimescale lets the entry run even when game time is slowed or paused.
			// FairyUPComplete runs at the end of the tween.
			iTween.MoveTo(this.gameObject, iTween.Hash("x", -71f, "y", -568f, "time", UpTime, "easeType", iTween.EaseType.linear, 
				"oncompletetarget", this.gameObject, "oncomplete", "FairyUPComplete", "ignoretimescale", true, "isLocal", true));
		}
		else
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("x", 380f, "y", -348f, "time", UpTime, "easeType", iTween.EaseType.linear, 
				"oncompletetarget", this.gameObject, "oncomplete", "FairyUPComplete", "ignoretimescale", true, "isLocal", true));
		}
	}

	/// <summary>
	/// Cancels a pending entry first. With CallFairyupAnim false, it goes straight to the collect
	/// pose. Otherwise it flies a round and waits 1.7 s before switching.
	/// </summary>
	IEnumerator StartMovesCollectAnimation(bool CallFairyupAnim)
	{
		StopCoroutine("moveFairyUP");
		if (CallFairyupAnim)
		{
			FairyEntry = false;
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyLaughSound, 0f));
			if (skeletonAnimation == null)
			{
				skeletonAnimation = GetComponent<SkeletonAnimation>();
			}
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Round", false);
			if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			{
				iTween.MoveTo(this.gameObject, iTween.Hash("x", -71f, "y", -568f, "time", 1.5f, "easeType", iTween.EaseType.linear,
					"oncompletetarget", this.gameObject, "oncomplete", "OnFairyUpAnimComplete", "ignoretimescale", true, "isLocal", true));
			}
			else
			{
				iTween.MoveTo(GamePlayUI.instance.FairyCharacter.gameObject, iTween.Hash("path", iTweenPath.GetPath("Entry_PortraitPath"), "time", 1.2f, 
					"easeType", iTween.EaseType.linear, "oncompletetarget", GamePlayUI.instance.FairyCharacter.gameObject, "ignoretimescale", false, "isLocal", false));
			}
			yield return new WaitForSeconds(1.7f);
		}
		OnFairyUpAnimComplete();
	}

	/// <summary>
	/// Places the fairy at bottom-left and loops the fly-up. It only tweens upward (to local y
	/// -568) in landscape-left; in other orientations the fairy stays put.
	/// </summary>
	public void CallFairyForLevelCompleteLandscape()
	{
		FairyEntry = false;
		StartFlyAnim = false;
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyEntry, 0f));
		if (skeletonAnimation == null)
		{
			skeletonAnimation = GetComponent<SkeletonAnimation>();
		}
		this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-500, -1000, -600);
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Loop", true);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			iTween.MoveTo(this.gameObject, iTween.Hash("y", -568f, "time", 1.5f, "easeType", iTween.EaseType.linear, 
				"ignoretimescale", true, "isLocal", true));
		}
	}

	/// <summary>
	/// Fly_Round plays at 1.2x speed. The Complete callback picks it up afterwards; in
	/// level-complete mode it turns into idle flying.
	/// </summary>
	public void CallFairyForLevelcomplete()
	{
		StopCoroutine("moveFairyUP");
		FairyEntry = false;
		StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyEntry, 0f));
		if (skeletonAnimation == null)
		{
			skeletonAnimation = GetComponent<SkeletonAnimation>();
		}
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.TimeScale = 1.2f;
		skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Round", false);
	}

	/// <summary>
	/// Setting FairyMovesCollectAnimation routes the next completions into the remaining-moves
	/// chain. For example, the collect pose ends and the collect sound and loop start.
	/// </summary>
	void OnFairyUpAnimComplete()
	{
		FairyMovesCollectAnimation = true;
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Remaining_Moves_Collect_In_Stick_Pose", false);
	}

	/// <summary>
	/// false plays the throw pose, which the callback turns into the throw loop. true plays the
	/// laugh 1 s later and the throw reverse, which the callback follows with the dance pose and
	/// then the dance loop.
	/// </summary>
	IEnumerator StartMovesThrowAnimation(bool AnimationCompleted)
	{
		if (!AnimationCompleted)
		{
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_On_Board_Pose", false);
		}
		else
		{
			StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyLaughSound, 1f));
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_Reverse", false);
		}
		yield return new WaitForSeconds(0.0f);
	}

	/// <summary>
	/// Ends the entry flight. It enables the entry idle chain, shows the clouds and snaps to the
	/// final anchored position per orientation. Fly_Up_Reverse's completion then goes to idle or
	/// afraid.
	/// </summary>
	void FairyUPComplete()
	{
		FairyEntry = true;
		GamePlayUI.instance.TopPanel.transform.Find ("fairy_clouds").gameObject.SetActive (true);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450, 0, -600);
		}
		else
		{
			this.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 220, -600);
		}
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Reverse", false);
	}

	/// <summary>
	/// Resets the afraid counter so the blink and look-around cadence of the afraid loop starts
	/// again from 1.
	/// </summary>
	public void FairyAfraidPose()
	{
		if (!GamePlayUI.instance.IsCageMode)
		{
			FairyAfraidPoseCount = 0;
			skeletonAnimation.state.ClearTracks();
			skeletonAnimation.state.SetAnimation(0, "Fairy_Afraid_Pose", false);
		}
	}

	public void FairyLevelComplete()
	{
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Throw_Stick_Up_Side", false);
	}

	/// <summary>
	/// Both branches work the same way; only the animation name differs by mode. The sound needs
	/// powerGenerated and the throttle flag. In cage mode, the jump's completion returns to
	/// Cage_Fairy_Idle.
	/// </summary>
	public void FairyHappyJump(bool powerGenerated = false)
	{
		if (GamePlayUI.instance.IsCageMode)
		{
			if (FairyHappyJumpAnim)
			{
				if (powerGenerated && shouldPlayFairySound)
				{
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Fairy4810HappySound, 0f));
					shouldPlayFairySound = false;
					StartCoroutine("EnableFairyHappySound");
				}
				FairyHappyJumpAnim = false;
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Cage_Fairy_Happy_Jump", false);
			}
		}
		else
		{
			if (FairyHappyJumpAnim)
			{
				if (powerGenerated && shouldPlayFairySound)
				{
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Fairy4810HappySound, 0f));
					shouldPlayFairySound = false;
					StartCoroutine("EnableFairyHappySound");
				}
				FairyHappyJumpAnim = false;
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Fairy_Happy_Jump", false);
			}
		}
	}

	/// <summary>
	/// 0 plays the failed sound and the sad pose (the callback continues into the sad loop). 1
	/// plays the sound and the go-out animation. 2 plays the happy animation and arms the
	/// fly-round. Other values do nothing.
	/// </summary>
	public void FairySadAnimation(int reverseAnimation = 0)
	{
		if (!GamePlayUI.instance.IsCageMode)
		{
			 if (reverseAnimation == 0)
			{
				StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.FairyLevelFailed, 0f));
				skeletonAnimation.state.ClearTracks ();
				skeletonAnimation.state.SetAnimation (0, "Fairy_So_Close_Sad_Pose", false);
			} else 
			{
				if (reverseAnimation == 1) {
					StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.FairyLevelFailed, 0f));
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Fairy_So_Close_Sad_Go_Out", false);
				} else if (reverseAnimation == 2) {
					skeletonAnimation.state.ClearTracks ();
					skeletonAnimation.state.SetAnimation (0, "Fairy_So_Close_Happy", false);
					ShouldPlayFairyRoundAnim = true;
				}
			}
		}
	}

	/// <summary>
	/// Removes any butterflies still alive, since they are parented outside this object.
	/// </summary>
	void OnDestroy()
	{
		if(butterfly != null)
		{
			Destroy(butterfly);
		}
		if(butterfly1 != null)
		{
			Destroy(butterfly1);
		}
		if(butterfly2 != null)
		{
			Destroy(butterfly2);
		}
		skeletonAnimation.state.Start -= FairyAnimationsStartCallbacks;
		skeletonAnimation.state.Complete -= FairyAnimationsCompleteCallbacks;
	}

	/// <summary>
	/// Switches from moves-collect mode to level-complete mode before the delayed fly-up pose. Its
	/// completion then triggers the level-complete handoff.
	/// </summary>
	IEnumerator FairyLevelCompleteAnim()
	{
		FairyMovesCollectAnimation = false;
		FairyLevelCompleteAnimation = true;
		StartCoroutine("FairyMoveAnimationCompelte");
		yield return new WaitForSeconds(0.0f);
	}

	IEnumerator FairyMoveAnimationCompelte()
	{
		yield return new WaitForSeconds(0.2f);
		skeletonAnimation.state.ClearTracks();
		skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Pose", false);
	}

	/// <summary>
	/// Plays the rising clip on GamePlay's AudioSource, starting at volume 0 and fading to 1 over
	/// 0.5 s. Nothing plays when music is disabled.
	/// </summary>
	IEnumerator PlayFairyUpSound()
	{
		yield return new WaitForSeconds(1f);
		if (AudioManager.isMusicEnabled)
		{
			GamePlay.instance.GetComponent<AudioSource>().clip = GamePlaySounds.instance.FairyGoingToUp;
			GamePlay.instance.GetComponent<AudioSource>().Play();
			GamePlay.instance.GetComponent<AudioSource>().volume = 0;
			iTween.AudioTo(GamePlay.instance.gameObject, iTween.Hash("audiosource", GamePlay.instance.GetComponent<AudioSource>(), "volume", 1f,
				"time", 0.5f, "easetype", iTween.EaseType.linear));
		}
	}

	/// <summary>
	/// Runs when an animation starts. Any name containing Fairy_Idle, which also matches
	/// Cage_Fairy_Idle, hides the stick, as does the pointing reverse. Other animations show it
	/// outside cage mode; in cage mode they leave it as it is.
	/// </summary>
	void FairyAnimationsStartCallbacks(Spine.AnimationState state, int trackIndex)
	{
		if (state.ToString().Contains("Fairy_Idle") || state.ToString().Contains("Fairy_Pointing_Stick_On_Board_Reverse"))
		{
			if(FairyStick)
			{
				FairyStick.SetActive(false);
			}
		}
		else 
		if (!GamePlayUI.instance.IsCageMode)
		{
			if(FairyStick)
				FairyStick.SetActive(true);
		}
	}

	/// <summary>
	/// Touch down cancels the cage-idle peek and touch up schedules it 10 s later. The peek only
	/// plays after 10 s without a new touch.
	/// </summary>
	void OnEnable()
	{
		IT_Gesture.onTouchUpE += OnTouchUp;
		IT_Gesture.onTouchDownE += OnTouchDown;
	}

	void OnTouchDown(Vector2 pos)
	{
		CancelInvoke ("CallFairyIdleSeeRightAnimation");
	}

	void OnTouchUp(Vector2 pos)
	{
		Invoke ("CallFairyIdleSeeRightAnimation", 10f);
	}

	/// <summary>
	/// Only plays the look-around while Cage_Fairy_Idle is current, then queues the idle again. It
	/// always re-schedules itself, and cancels first so pending invokes collapse into one.
	/// </summary>
	void CallFairyIdleSeeRightAnimation()
	{
		if (skeletonAnimation.state.ToString ().Equals ("Cage_Fairy_Idle")) {
			skeletonAnimation.state.ClearTracks ();
			skeletonAnimation.state.SetAnimation (0, "Cage_Fairy_Idle_See_Right_Left", false);
			skeletonAnimation.state.AddAnimation (0, "Cage_Fairy_Idle", true, 0f);
		}
		CancelInvoke ("CallFairyIdleSeeRightAnimation");
		Invoke ("CallFairyIdleSeeRightAnimation", 10f);
	}

	void OnDisable()
	{
		GamePlayUI.instance.TopPanel.transform.Find ("fairy_clouds").gameObject.SetActive (false);
		IT_Gesture.onTouchUpE -= OnTouchUp;
		IT_Gesture.onTouchDownE -= OnTouchDown;
	}

	/// <summary>
	/// Compares the state's string form with animation names; every animation here runs on track 0.
	/// Because each branch calls SetAnimation, later checks in the same call see the newly set
	/// animation. loopCount counts completions of a looping animation, so loopCount == 2 is the end
	/// of its second loop.
	/// </summary>
	void FairyAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (GamePlayUI.instance.IsCageMode)
		{
			
			if (state.ToString().Equals("Cage_Fairy_Idle") && loopCount == 2)
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Cage_Fairy_Idle_EB", false);
				skeletonAnimation.state.AddAnimation(0, "Cage_Fairy_Idle", true, 0f);
			}
			else if (state.ToString().Equals("Cage_Fairy_Happy_Jump"))
			{
				skeletonAnimation.state.ClearTracks();
				skeletonAnimation.state.SetAnimation(0, "Cage_Fairy_Idle", true);
			}
		}
		else
		{
			// Level-complete mode: Fly_Up_Pose ends by hiding the stick and starting GamePlayUI's
			// OnLevelComplete coroutine by name, passing this fairy.
			if (FairyLevelCompleteAnimation)
			{
				if (state.ToString().Equals("Fairy_Fly_Round"))
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Flying", true);
				}
				else if (state.ToString().Equals("Fairy_Fly_Up_Pose"))
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Loop", true);
					FairyStick.gameObject.SetActive(false);
					FairyStickFlash.gameObject.SetActive(false);
					GamePlayUI.instance.StartCoroutine("OnLevelComplete", this.gameObject);
				}
			}
			else if (FairyMovesCollectAnimation)
			{
				if (state.ToString().Equals("Fairy_Remaining_Moves_Collect_In_Stick_Pose"))
				{
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyCollectMoves, 0f));
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Remaining_Moves_Collect_In_Stick_Loop", true);
				}
				else if (state.ToString().Equals("Fairy_Remaining_Moves_Throw_On_Board_Pose"))
				{
					StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyThrowMoves, 0f));
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_On_Board_Loop", true);
				}
				else if (state.ToString().Equals("Fairy_Remaining_Moves_Throw_Reverse"))
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Pose", false);
				}
				else if (state.ToString().Equals("Fairy_Dance_Pose"))
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Loop", true);
				}
			}
			else
			{
				if (FairyEntry)
				{
					if (skeletonAnimation.state.ToString().Equals("Fairy_Rotate_Pose"))
					{
						StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyLaughSound, 0f));
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Rotate", true);
					}
					else if (skeletonAnimation.state.ToString().Equals("Fairy_Rotate") && loopCount == 2)
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Rotate_Reverse", false);
					}
					else if (state.ToString().Equals("Fairy_Rotate_Reverse") || state.ToString().Equals("Fairy_Dance_Reverse"))
					{
						// With 1 to 3 moves left and the game still running, the fairy turns
						// afraid; with, say, 5 moves it returns to idle flying.
						if (!GamePlay.instance.gameComplete && !GamePlay.instance.gameOver && GamePlayUI.instance.moveCount <= 3 && GamePlayUI.instance.moveCount > 0)
						{
							FairyAfraidPose();
						}
						else
						{
							skeletonAnimation.state.ClearTracks();
							skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Flying", true);
							skeletonAnimation.timeScale = 1;
						}
					}
					else if (state.ToString().Equals("Fairy_Idle_Flying"))
					{
						// Every second idle loop blinks. For example, counts 2 and 4 blink, while
						// 1 and 3 keep flying.
						FairyUpDownCount++;
						if (FairyUpDownCount % 2 == 0)
						{
							skeletonAnimation.state.ClearTracks();
							skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Eye_Blink", false);
						}
					}
					else if (state.ToString().Equals("Fairy_Fly_Up_Loop"))
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Up_Reverse", false);
					}
					else if (state.ToString().Equals("Fairy_Fly_Up_Reverse") || state.ToString().Equals("Fairy_Idle_Eye_Blink") || state.ToString().Equals("Fairy_Idle_See_Left_&_Right") || 
						state.ToString().Equals("Fairy_Fly_Round") || state.ToString().Equals("Fairy_Pointing_Stick_On_Board_Reverse") || state.ToString().Equals("Fairy_Idle_Release_Butterfly"))
					{
						if (!GamePlay.instance.gameComplete && !GamePlay.instance.gameOver && GamePlayUI.instance.moveCount <= 3 && GamePlayUI.instance.moveCount > 0)
						{
							FairyAfraidPose();
						}
						else
						{
							if (state.ToString().Equals("Fairy_Fly_Round"))
							{
								// Tracks are cleared only after Fly_Round. The other listed
								// animations are replaced directly.
								skeletonAnimation.state.ClearTracks();
							}
							skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Flying", true);
						}
					}
					else if (state.ToString().Equals("Fairy_Happy_Jump") || state.ToString().Equals("Fairy_So_Close_Happy"))
					{
						if (ShouldPlayFairyRoundAnim)
						{
							ShouldPlayFairyRoundAnim = false;
							skeletonAnimation.state.ClearTracks();
							StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairySweetSound, 0f));
							StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyFlyRound, 0f));
							skeletonAnimation.state.SetAnimation(0, "Fairy_Fly_Round", false);
						}
						else
						{
							skeletonAnimation.state.ClearTracks();
							skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Flying", true);
						}
					}
					else if (state.ToString().Equals("Fairy_Pointing_Stick_On_Board_Pose"))
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Pointing_Stick_On_Board_Loop", true);
					}
					else if (state.ToString().Equals("Fairy_So_Close_Sad_Pose"))
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_So_Close_Sad_Loop", true);
					}
					else if (state.ToString().Equals("Fairy_Throw_Stick_Up_Side"))
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Pose", false);
					}
					else if (state.ToString().Equals("Fairy_Dance_Pose"))
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Loop", true);
					}
					else if (state.ToString().Equals("Fairy_Dance_Loop"))
					{
						// Two dance loops, then reverse. The counter returns to 0 for the next
						// dance.
						FairyDanceCount++;
						if (FairyDanceCount == 2)
						{
							FairyDanceCount = 0;
							skeletonAnimation.state.ClearTracks();
							skeletonAnimation.state.SetAnimation(0, "Fairy_Dance_Reverse", false);
						}
					}
				}
				// Runs whatever FairyEntry is. Each afraid variant returns to the looping afraid
				// flight.
				if (state.ToString().Equals("Fairy_Afraid_Pose") || state.ToString().Equals("Fairy_Afraid_Fly_Up_&_Down_With_Eye_Blink") || 
					state.ToString().Equals("Fairy_Afraid_See_Left_&_Right"))
				{
					skeletonAnimation.state.ClearTracks();
					skeletonAnimation.state.SetAnimation(0, "Fairy_Afraid_Fly_Up_&_Down_Loop", true);
				}
				if (state.ToString().Equals("Fairy_Afraid_Fly_Up_&_Down_Loop"))
				{
					FairyAfraidPoseCount++;
					// Count 2 blinks, count 3 looks around in portrait, count 4 blinks, count 5
					// only loops.
					if (FairyAfraidPoseCount % 2 == 0)
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Afraid_Fly_Up_&_Down_With_Eye_Blink", false);
					}
					else if (FairyAfraidPoseCount % 3 == 0 && Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Afraid_See_Left_&_Right", false);
					}
				}
				// The state is read after any switch above, so a loop that just started the blink
				// no longer reads Fairy_Idle_Flying. In that case the flag stays set until a later
				// loop.
				if (FairyIdleRandomAnimation && state.ToString().Equals("Fairy_Idle_Flying"))
				{
					FairyIdleRandomAnimation = false;
					if (randomNo == 0)
					{
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_See_Left_&_Right", false);
						randomNo = 1;
					}
					else
					{
						StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FairyThrowButterFlySound, 0f));
						skeletonAnimation.state.ClearTracks();
						skeletonAnimation.state.SetAnimation(0, "Fairy_Idle_Release_Butterfly", false);
						randomNo = 0;
						StartCoroutine("blue_butterfly");
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives the three butterflies the first three sprite indices other than a random one. For
	/// example, random 0 gives sprites 1, 2, 3, and random 2 gives 0, 1, 3, so indices up to 3 can
	/// be used. Each butterfly starts 80 left and 200 above the fairy and follows its own path for
	/// 3 s.
	/// </summary>
	IEnumerator blue_butterfly()
	{
		int butterflySpriteID = 0;
		int butterflySpriteIDFlag = 0;
		butterflySpriteID = Random.Range(0, butterflySprite.Count);

		butterfly = Singleton<StackManager>.Instance.SpawnPrefabFromResources("GamePlay/blue_butterfly", true);
		if(butterflySpriteID == butterflySpriteIDFlag)
		{
			butterflySpriteIDFlag ++;
		}
		butterfly.transform.Find("blue_butter").GetComponent<SpriteRenderer>().sprite = butterflySprite[butterflySpriteIDFlag];
		butterflySpriteIDFlag ++;
		butterfly.transform.SetParent(this.transform.parent);
		butterfly.transform.localPosition = new Vector3(this.transform.localPosition.x - 80, this.transform.localPosition.y + 200, -650);
		iTween.MoveTo(butterfly, iTween.Hash("path", iTweenPath.GetPath("butterflyPath1"), "time", 3.0f, "orienttopath", true, 
			"axis", "z", "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", false));

		butterfly1 = Singleton<StackManager>.Instance.SpawnPrefabFromResources("GamePlay/blue_butterfly", true);
		if(butterflySpriteID == butterflySpriteIDFlag)
		{
			butterflySpriteIDFlag ++;
		}
		butterfly1.transform.Find("blue_butter").GetComponent<SpriteRenderer>().sprite = butterflySprite[butterflySpriteIDFlag];
		butterflySpriteIDFlag ++;
		butterfly1.transform.SetParent(this.transform.parent);
		butterfly1.transform.localPosition = new Vector3(this.transform.localPosition.x - 80, this.transform.localPosition.y + 200, -650);
		iTween.MoveTo(butterfly1, iTween.Hash("path", iTweenPath.GetPath("butterflyPath2"), "time", 3.0f, "orienttopath", true, 
			"axis", "z", "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", false));

		butterfly2 = Singleton<StackManager>.Instance.SpawnPrefabFromResources("GamePlay/blue_butterfly", true);
		if(butterflySpriteID == butterflySpriteIDFlag)
		{
			butterflySpriteIDFlag ++;
		}
		butterfly2.transform.Find("blue_butter").GetComponent<SpriteRenderer>().sprite = butterflySprite[butterflySpriteIDFlag];
		butterfly2.transform.SetParent(this.transform.parent);
		butterfly2.transform.localPosition = new Vector3(this.transform.localPosition.x - 80, this.transform.localPosition.y + 200, -650);
		iTween.MoveTo(butterfly2, iTween.Hash("path", iTweenPath.GetPath("butterflyPath3"), "time", 3.0f, "orienttopath", true, 
			"axis", "z", "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", false));
		// Waits past the 3-second flights, then removes whichever butterflies still exist.
		yield return new WaitForSeconds(4f);
		if(butterfly != null)
		{
			Destroy(butterfly);
		}
		if(butterfly1 != null)
		{
			Destroy(butterfly1);
		}
		if(butterfly2 != null)
		{
			Destroy(butterfly2);
		}
	}
}
