/*
 * Runs the rabbit character's Spine animations and sounds for a level. Start places the rabbit in
 * a flying loop, and a coroutine flies its container along an orientation-specific iTween path.
 * When the path ends, the landing plays and RabbitEntry is set. From then on, the Complete handler
 * acts as a state machine: it picks each next animation from the one that just finished and from
 * flags that the public methods set for power-ups, level end, failure, fear and row-left. Sounds
 * share one AudioSource, so each new clip stops the previous one.
 */
using System;
using System.Collections;
using LannoLin.Controllers;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;
using Random = UnityEngine.Random;

public class RabbitAnimationController : MonoBehaviour
{
    /// <summary>
    /// Single live instance: Awake keeps the first one and destroys the game object of any later
    /// one.
    /// </summary>
    public static RabbitAnimationController instance = null;
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Gates the whole Complete state machine. It is false until the entry flight lands and is
    /// cleared during a power dance, so completions in those phases start no follow-up animation.
    /// </summary>
    [HideInInspector] public bool RabbitEntry;

    /// <summary>
    /// One-shot request: the next completion of Rabbit_Idle_Breathing or
    /// Rabbit_Idle_Ear_&amp;_Eye_Movement plays one of three idle variations and clears this flag,
    /// unless fear is active.
    /// </summary>
    [HideInInspector] public bool RabbitIdleRandomAnimation;

    /// <summary>
    /// Counts breathing loops that completed while fear was off. It is never reset, and every third
    /// count triggers a variation.
    /// </summary>
    private int RabbitIdleCount;

    /// <summary>
    /// Allows one jumping dance. RabbitHappyJump clears it, and nothing in this class sets it back
    /// to true.
    /// </summary>
    [HideInInspector] public bool RabbitHappyJumpAnim = true;
    /// <summary>
    /// While true, idle and reverse completions send the rabbit back to Rabbit_Afraid_Pose, and the
    /// afraid loops keep repeating.
    /// </summary>
    private bool RabbitAfraidPoseFlag;

    private Transform RabbitContainer;
    private AudioSource CurrentAudioSource;
    /// <summary>
    /// Rotation index for the requested idle variation: 0 is whistling, 1 is pointing at the mouth,
    /// 2 is saying hi, then back to 0.
    /// </summary>
    private int randomNo;
    private Transform cloudFront;
    private Transform cloudBack;
    public Transform BallonBlastParticle;
    /// <summary>
    /// Copy of RabbitEntry, taken by OnPowerClick and restored by OnPowerComplete.
    /// </summary>
    private bool RabbitEntryStatus;
    /// <summary>
    /// Set once by RabbitRowLeft and cleared by level completion or failure. While it is set, the
    /// every-third-breath variations become excited animations.
    /// </summary>
    public bool RabbitRowLeftFlag;
    /// <summary>
    /// Set when a failed level starts the rescue flight. It changes what follows the landing, skips
    /// the sounds in RabbitObjectiveComplete and makes the idle variations point at the mouth.
    /// </summary>
    private bool RabbitRescueFlag;

    /// <summary>
    /// Cooldown gate for the power-generated sound; EnableRabbitHappySound sets it back to true ten
    /// seconds after use.
    /// </summary>
    private bool shouldPlayRabbitSound = true;

    // Use this for initialization
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        CurrentAudioSource = GetComponent<AudioSource>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        RabbitContainer = GamePlayUI.instance.TopPanel.transform.Find("RabbitContainer");
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -150, -600);
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
            // The container starts at an orientation-specific spot. moveBossUP then moves it along
            // a path, and setPos later resets it to the origin.
            RabbitContainer.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(850, 500, 0);
        }
        else
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, -150, -600);
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
            RabbitContainer.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(615, -375, 0);
        }

        // Started by name, so renaming moveBossUP breaks this call without a compile error.
        StartCoroutine("moveBossUP");
        // Both handlers are added here and removed in OnDestroy.
        skeletonAnimation.state.Complete += RabbitAnimationsCompleteCallbacks;

        skeletonAnimation.state.Event += SkeletonAnimation_state_Event;

        cloudFront = GamePlayUI.instance.TopPanel.transform.Find("cloudFront");
        cloudBack = GamePlayUI.instance.TopPanel.transform.Find("cloudBack");

        // The front cloud is drawn at sorting order 0 during the flight. BossUPComplete raises it
        // to 1 on landing, and OnDestroy puts it back to 0.
        cloudFront.gameObject.GetComponent<Canvas>().sortingOrder = 0;

    }

    private void SkeletonAnimation_state_Event(Spine.AnimationState state, int trackIndex, Event e)
    {
        // Reacts to the Balloon_Blast event keyed in the animation data by showing the particle
        // object, when one is assigned.
        if (e.Data.name == "Balloon_Blast") {

            if (BallonBlastParticle != null) {

                BallonBlastParticle.gameObject.SetActive(true);

            }
       }
    }

    public void OnPowerClick() {
        // Saves and clears RabbitEntry so the Complete handler ignores the dance. The loop is
        // therefore queued with AddAnimation, because the handler will not chain it.
        RabbitEntryStatus = RabbitEntry;
        RabbitEntry = false;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Pose", false);
        skeletonAnimation.state.AddAnimation(0, "Rabbit_Dance_Loop", true, 0.0f);
    }

    public void OnPowerComplete() {
        // Restores the state saved by OnPowerClick. Without a prior OnPowerClick, it restores
        // whatever RabbitEntryStatus last held, which is false at first.
        RabbitEntry = RabbitEntryStatus;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Reverse", false);
        skeletonAnimation.state.AddAnimation(0, "Rabbit_Idle_Breathing", true, 0.0f);
    }

    private IEnumerator EnableRabbitHappySound() {
        yield return new WaitForSeconds(10f);
        shouldPlayRabbitSound = true;
    }

    private IEnumerator moveBossUP()
    {
        float BossShipUPTime = 3.2f;
        // Video-help levels and non-help levels wait one second and fly for 3.2 seconds. Other
        // help levels start at once with a 2.5-second flight.
        if (GamePlayUI.instance.VideoHelpLevelNoList.Contains(UserProfile.CurrentLevel) || !GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            BossShipUPTime = 2.5f;
        }
        // If the help video is showing, this waits until it is hidden and then uses the 2.5-second
        // flight.
        if (GamePlayUI.instance.isHelpOnScreen && GamePlayUI.instance.videoHelp.activeInHierarchy)
        {
            yield return new WaitUntil(delegate {return !GamePlayUI.instance.videoHelp.activeInHierarchy;});
            BossShipUPTime = 2.5f;
        }

        PlayClip(GamePlaySounds.instance.RabbitEntry);
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            // Flies the container along the named path, facing along it. When the path ends,
            // iTween calls BossUPComplete on this object by name.
            iTween.MoveTo(RabbitContainer.gameObject, iTween.Hash("path", iTweenPath.GetPath("RabbitPathL"), "time", BossShipUPTime, "orienttopath", true, "lookahead", 1f, "axis", "z", "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "BossUPComplete", "ignoretimescale", false, "isLocal", false));
        }
        else
        {
            iTween.MoveTo(RabbitContainer.gameObject, iTween.Hash("path", iTweenPath.GetPath("RabbitPath"), "time", BossShipUPTime, "orienttopath", true, "lookahead", 1f, "axis", "z", "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "BossUPComplete", "ignoretimescale", false, "isLocal", false));
        }
    }

    private void BossUPComplete()
    {

        // Landing turns on the Complete state machine, so the landing's own completion moves the
        // rabbit into breathing.
        RabbitEntry = true;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Landing_After_Flying", false);
        // setPos and onCloudJump are invoked by name 0.1 and 0.5 seconds later; renaming either
        // method silently stops the call.
        Invoke("setPos", 0.1f);
        Invoke("onCloudJump", 0.5f);
        cloudFront.gameObject.GetComponent<Canvas>().sortingOrder = 1;

    }

    private void onCloudJump()
    {
        PlayClip(GamePlaySounds.instance.BossJumpOnCloud);
        // Shakes the two cloud layers in opposite directions for 0.3 seconds. It then spawns the
        // pooled cloud particle at the back cloud's x and y, with z fixed at -5.
        iTween.ShakePosition(cloudFront.gameObject, iTween.Hash("x", .02f, "y", .02f, "time", .3f));
        iTween.ShakePosition(cloudBack.gameObject, iTween.Hash("x", -.02f, "y", -.02f, "time", .3f));
        Transform t = ParticleSpawner.ParticlePool.Spawn("cloud_boss_jump");
        t.position = new Vector3(cloudBack.position.x, cloudBack.position.y, -5f);
    }

    private void setPos()
    {
        // After landing, the container returns to its origin and the rabbit itself takes the
        // resting offset for the current orientation.
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            RabbitContainer.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-450f, 25f, -600);
        }
        else
        {
            RabbitContainer.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 275f, -600);
        }
    }

    public void RabbitAfraidPose(bool flag = true)
    {
        // True starts the afraid pose at once. False only clears the flag; the Complete handler
        // then ends the current afraid loop with Rabbit_Afraid_Reverse at its next completion.
        if (flag)
        {
            RabbitAfraidPoseFlag = true;
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Pose", false);
        }
        else
        {
            RabbitAfraidPoseFlag = false;
        }
    }

    public void RabbitLevelComplete()
    {
        // Clears the row-left state so idle variations stop being excited ones. Rabbit_Dance_Pose
        // then completes into the looping Rabbit_Dance_Loop through the handler.
        RabbitRowLeftFlag = false;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Pose", false);
        StartCoroutine("onCloudBlast");
    }

    public void RabbitRowLeft()
    {
        // Acts once: further calls do nothing until RabbitLevelComplete or RabbitLevelFail clears
        // the flag.
        if (!RabbitRowLeftFlag)
        {
            RabbitRowLeftFlag = true;
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Excited_Foot_Tapping", false);
        }
    }

    public void RabbitLevelFail(int reverseAnimation = 0)
    {
        RabbitRowLeftFlag = false;
        // Mode 0 starts the rescue: audio stops and the rabbit flies for one second, then lands.
        // With the rescue flag set, the landing leads to Rabbit_Idle_Pointing_Mouth. Mode 2 clears
        // the flag, and after one second SetRabbitAnimAfterRescue lands the rabbit. Any other
        // value only clears the row-left flag.
        if (reverseAnimation == 0)
        {
            if (CurrentAudioSource.isPlaying)
            {
                CurrentAudioSource.Stop();
            }
            RabbitRescueFlag = true;
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
            StartCoroutine("rabbitGotoRuscue");

        }
        else if (reverseAnimation == 2)
        {
            RabbitRescueFlag = false;
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
            Invoke("SetRabbitAnimAfterRescue", 1f);
        }
    }
    public void SetRabbitAnimAfterRescue()
    {
        // Plays the excited jump sound at once and starts the landing animation.
        StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.Exitedjump, 0.0f));
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Landing_After_Flying", false);
        skeletonAnimation.state.AddAnimation(0, "Rabbit_Idle_Ear_&_Eye_Movement", true, 0.0f);
    }
    private IEnumerator onCloudBlast()
    {
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.1f);
    }

    public void RabbitObjectiveComplete()
    {
        // During a rescue, the mouth-open and chewing sounds are skipped while the animations
        // still play.
        if(!RabbitRescueFlag)
        {
            StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.RabbitMouthOpen, 0.0f));
        }
        // Gumball objectives play chewing, which completes straight into the happy jump. Other
        // objectives run the mouth-open pose, loop and reverse, then Rabbit_Eating with its
        // sounds, then the happy jump.
        if (GamePlayUI.instance.thisLevelObjective.Equals(ObjectiveMode.Gumball))
        {
            if (!RabbitRescueFlag)
            {
                StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.ChewingGumBall, 1.0f));
            }
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Eating_ChewingGum", false);
        }
        else
        {
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Eating_Mouth_Open_Pose", false);
        }
    }

    public void RabbitFlyingLoop()
    {
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
    }

    public void RabbitHappyJump(bool powerGenerated = false)
    {
        // Plays one jumping dance only. With powerGenerated, the power sound also plays 0.4
        // seconds later, unless it already played in the last ten seconds.
        if (RabbitHappyJumpAnim)
        {
            if (powerGenerated && shouldPlayRabbitSound)
            {
                StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.Rabbit4810Sound, 0.4f));
                shouldPlayRabbitSound = false;
                StartCoroutine("EnableRabbitHappySound");
            }
            RabbitHappyJumpAnim = false;
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Rabbit_Jumping_Dance_Pose", false);
        }

    }

    private void OnDestroy()
    {
        // Resets the cloud sorting order raised at landing and unsubscribes both handlers added in
        // Start.
        cloudFront.gameObject.GetComponent<Canvas>().sortingOrder = 0;
        skeletonAnimation.state.Complete -= RabbitAnimationsCompleteCallbacks;
        skeletonAnimation.state.Event -= SkeletonAnimation_state_Event;
    }

    void RabbitAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // No completion starts a follow-up until the entry flight has landed, nor while a power
        // dance runs.
        if (RabbitEntry)
        {
            // Landing, the idle variations, the reverse animations and the excited ones all return
            // to the breathing loop, unless fear is active.
            if (state.ToString().Equals("Rabbit_Landing_After_Flying") ||
                state.ToString().Equals("Rabbit_Idle_Ear_&_Eye_Movement") ||
                state.ToString().Equals("Rabbit_Idle_Foot_Tapping_&_Whistling") ||
                state.ToString().Equals("Rabbit_Idle_Pointing_Mouth") ||
                state.ToString().Equals("Rabbit_Idle_Say_Hi") ||
                state.ToString().Equals("Rabbit_Jumping_Dance_Reverse") ||
                state.ToString().Equals("Rabbit_Afraid_Reverse") ||
                state.ToString().Equals("Rabbit_Happy_Jump") ||
                state.ToString().Equals("Rabbit_Excited_Foot_Tapping")||
                state.ToString().Equals("Rabbit_Excited_Jump"))
            {

                if (RabbitAfraidPoseFlag)
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Pose", false);
                }
                else
                {
                    // The two checks exclude each other, so exactly one runs: a landing during a
                    // rescue goes to pointing at the mouth, and every other case here goes to
                    // breathing.
                    if (state.ToString().Equals("Rabbit_Landing_After_Flying") && RabbitRescueFlag)
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Pointing_Mouth", false);
                    }
                    if (!RabbitRescueFlag || !state.ToString().Equals("Rabbit_Landing_After_Flying"))
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
                    }
                }
            }
            else if (state.ToString().Equals("Rabbit_Sad_Reverse") || state.ToString().Equals("Rabbit_Eating") 
                || state.ToString().Equals("Rabbit_Eating_ChewingGum"))
            {
                // The clapping sound is delayed 0.4 seconds, and DelayedPlayClip plays it only if
                // Rabbit_Happy_Jump is still the current animation.
                StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.HappyJumpLegsClapping, 0.4f));
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Happy_Jump", false);

            }
            else if (state.ToString().Equals("Rabbit_Jumping_Dance_Pose"))
            {
                skeletonAnimation.state.ClearTracks();
                // The dance loop is set non-looping, so it completes once and hands over to the
                // reverse.
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Jumping_Dance_Loop", false);

            }
            else if (state.ToString().Equals("Rabbit_Jumping_Dance_Loop"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Jumping_Dance_Reverse", false);

            }
            else if (state.ToString().Equals("Rabbit_Dance_Pose"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Dance_Loop", true);

            }
            else if (state.ToString().Equals("Rabbit_Eating_Mouth_Open_Pose"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Eating_Mouth_Open_Loop", false);
            }
            else if (state.ToString().Equals("Rabbit_Eating_Mouth_Open_Loop"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Eating_Mouth_Open_Reverse", false);
            }
            else if (state.ToString().Equals("Rabbit_Jump_For_Flying_Pose"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
                // Flies for one second, then rabbitGotoRuscue lands the rabbit.
                StartCoroutine("rabbitGotoRuscue");
            }
            else if (state.ToString().Equals("Rabbit_Eating_Mouth_Open_Reverse"))
            {
                // The eating sound starts now and the swallow sound two seconds later, through
                // DelayedPlayClip.
                StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.RabbitSwellowSound, 2.0f));
                PlayClip(GamePlaySounds.instance.RabbitEatingSound);
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Rabbit_Eating", false);
            }
            else if (state.ToString().Equals("Rabbit_Idle_Breathing"))
            {
                // Rabbit_Idle_Breathing loops, so this branch runs at the end of every breath.
                if (RabbitAfraidPoseFlag)
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Pose", false);
                }
                else
                {
                    // Every third breath starts a variation. Normally it is ear-and-eye movement.
                    // With row-left set and no rescue, counts 3, 9 and 15 give the excited jump,
                    // and 6, 12 and 18 give foot tapping. During a rescue, the rabbit points at
                    // its mouth with a sound.
                    RabbitIdleCount = RabbitIdleCount + 1;
                    if (!RabbitRescueFlag && !RabbitRowLeftFlag)
                    {
                        if (RabbitIdleCount % 3 == 0)
                        {
                            skeletonAnimation.state.ClearTracks();
                            skeletonAnimation.state.SetAnimation(0,
                                "Rabbit_Idle_Ear_&_Eye_Movement", false);
                        }
                    }
                    else if (RabbitRowLeftFlag && !RabbitRescueFlag)
                    {
                        if (RabbitIdleCount % 3 == 0)
                        {
                            if (RabbitIdleCount % 6 == 0)
                            {
                                skeletonAnimation.state.ClearTracks();
                                skeletonAnimation.state.SetAnimation(0, "Rabbit_Excited_Foot_Tapping", false);
                            }
                            else
                            {
                                skeletonAnimation.state.ClearTracks();
                                skeletonAnimation.state.SetAnimation(0, "Rabbit_Excited_Jump", false);
                            }
                        }
                    }
                    else
                    {
                        if (RabbitIdleCount % 3 == 0)
                        {
                            PlayClip(GamePlaySounds.instance.PointingMouth);
                            skeletonAnimation.state.ClearTracks();
                            skeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Pointing_Mouth", false);
                        }
                    }
                }
            }

            // Runs after the chain above: once the afraid pose completes, portrait plays a sound
            // and Rabbit_Afraid_Loop, while landscape plays Rabbit_Afraid_Loop_2 silently.
            if (state.ToString().Equals("Rabbit_Afraid_Pose"))
            {

                if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
                {
                    PlayClip(GamePlaySounds.instance.RabbitAfraid5moveLeft);
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Loop", true);
                }
                else
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Loop_2", true);
                }
            }
            // Both afraid loops are set looping, so this check runs at the end of every loop and
            // ends the fear at the first loop end after the flag clears.
            if (!RabbitAfraidPoseFlag)
            {
                if (state.ToString().Equals("Rabbit_Afraid_Loop") || state.ToString().Equals("Rabbit_Afraid_Loop_2"))
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Reverse", false);
                }
            }


            // These checks also run after the chain, so a variation picked here replaces whatever
            // the chain just set for the same completion, such as the ear-and-eye movement on a
            // third breath.
            if (RabbitIdleRandomAnimation)
            {

                if (state.ToString().Equals("Rabbit_Idle_Breathing") || state.ToString().Equals("Rabbit_Idle_Ear_&_Eye_Movement"))
                {
                    // Under fear, the request stays pending and the rabbit returns to the afraid
                    // pose.
                    if (!RabbitAfraidPoseFlag)
                    {
                        RabbitIdleRandomAnimation = false;

                        if (randomNo == 0)
                        {
                            PlayClip(GamePlaySounds.instance.BlowingWhistle);
                            skeletonAnimation.state.ClearTracks();
                            skeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Foot_Tapping_&_Whistling", false);
                            randomNo = 1;
                        }
                        else if (randomNo == 1)
                        {
                            PlayClip(GamePlaySounds.instance.PointingMouth);
                            skeletonAnimation.state.ClearTracks();
                            skeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Pointing_Mouth", false);
                            randomNo = 2;
                        }
                        else
                        {
                            PlayClip(GamePlaySounds.instance.RabbitSay);
                            skeletonAnimation.state.ClearTracks();
                            skeletonAnimation.state.SetAnimation(0, "Rabbit_Idle_Say_Hi", false);
                            randomNo = 0;
                        }
                    }
                    else {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Rabbit_Afraid_Pose", false);
                    }
                }

            }
        }
    }

    IEnumerator rabbitGotoRuscue()
    {
        // Used by failure mode 0 and by the Rabbit_Jump_For_Flying_Pose completion, and always
        // started by name.
        yield return new WaitForSeconds(1f);
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Rabbit_Landing_After_Flying", false);

    }

    private void PlayClip(AudioClip CurrentClip)
    {
        // With sound off, nothing changes, including any clip already playing. Otherwise the
        // current clip stops first; after game over the eating sound is skipped, while any other
        // clip plays.
        if (AudioManager.isSoundEnabled)
        {
            if (CurrentAudioSource.isPlaying)
            {
                CurrentAudioSource.Stop();
            }
            if (!GamePlay.instance.gameOver || CurrentClip != GamePlaySounds.instance.RabbitEatingSound)
            {
                CurrentAudioSource.clip = CurrentClip;
                CurrentAudioSource.Play();
            }
        }
    }
    private IEnumerator DelayedPlayClip(AudioClip CurrentClip, float Delay)
    {
        // With sound off, this ends at once without waiting. Otherwise, after the delay, whatever
        // is playing stops, even if this clip then is not played.
        if (AudioManager.isSoundEnabled)
        {
            yield return new WaitForSeconds(Delay);
            if (CurrentAudioSource.isPlaying)
            {
                CurrentAudioSource.Stop();
            }
            // After game over, the clapping and swallow clips are dropped.
            if (!GamePlay.instance.gameOver
                || (CurrentClip != GamePlaySounds.instance.HappyJumpLegsClapping && CurrentClip != GamePlaySounds.instance.RabbitSwellowSound))
            {
                // Clapping plays only while the state is still Rabbit_Happy_Jump. Any other clip,
                // swallow included, reaches a branch that plays it, so the eating check only
                // decides which branch that is.
                if (CurrentClip == GamePlaySounds.instance.HappyJumpLegsClapping && skeletonAnimation.state.ToString().Equals("Rabbit_Happy_Jump")) {
                        CurrentAudioSource.clip = CurrentClip;
                        CurrentAudioSource.Play();
                }
                else if (CurrentClip == GamePlaySounds.instance.RabbitSwellowSound && skeletonAnimation.state.ToString().Equals("Rabbit_Eating"))
                {
                    CurrentAudioSource.clip = CurrentClip;
                    CurrentAudioSource.Play();
                }
                else if(CurrentClip != GamePlaySounds.instance.HappyJumpLegsClapping)
                {
                    CurrentAudioSource.clip = CurrentClip;
                    CurrentAudioSource.Play();
                }
                   
            }
        }
    }
}
