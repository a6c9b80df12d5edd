/*
 * Drives the Spine animations of a rescue character shown as a fairy, a cat (isCatMode) or a
 * rabbit with a cat child (isCaremalMode). Start caches the SkeletonAnimation, hooks its
 * completion events and, in the animal modes, pops the character in with a bouncing scale tween
 * and starts an idle cycle. Completion handlers then alternate idle clips, switching to a
 * mouth-pointing clip with a sound on a three-cycle rhythm. Outside callers switch to boss intro,
 * happy or sad clips, and OnDestroy removes the hooks added in Start.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;


/// <summary>
/// Serializable record of a spawned object's placement: its parent, position, sorting order and
/// layer, scale and screen orientation, plus a flag for whether the values were filled in.
/// </summary>
[System.Serializable]
public class RescueSpawnDetails
{
    public Transform Obj;
    public Transform ObjectParent;
    public Vector3 OrigionalPosition;
    public int SortingOrder;
    public string SortingLayer;
    public Vector3 OrigionalScale;
	public ScreenOrientation orientation;
    public bool ValueAssigned;

    public RescueSpawnDetails() { }

    /// <summary>
    /// Copies each argument into its field; ValueAssigned stays false unless the caller passes
    /// true.
    /// </summary>
    public RescueSpawnDetails(Transform _obj, Transform _objectparent, Vector3 _origionalPosition, int _sortingOrder, string _sortingLayer,
        Vector3 _origionalScale, ScreenOrientation _orientation, bool _valuesAssigned = false)
    {
        Obj = _obj;
        ObjectParent = _objectparent;
        OrigionalPosition = _origionalPosition;
        SortingLayer = _sortingLayer;
        SortingOrder = _sortingOrder;
        OrigionalScale = _origionalScale;
        ValueAssigned = _valuesAssigned;
        orientation = _orientation;
    }
}

public class Rescue_character : MonoBehaviour {

    /// <summary>
    /// Animation on this object itself, playing the fairy, the cat in cat mode or the rabbit in
    /// caremal mode.
    /// </summary>
    SkeletonAnimation fairyanimationcontroller = null;
    /// <summary>
    /// Only set in caremal mode, from the first child; the happy and sad methods use it in that
    /// mode.
    /// </summary>
    SkeletonAnimation catAnimationController = null;

    public bool isCatMode;
    public bool isCaremalMode;
    /// <summary>
    /// Counts completed cat idle clips in cat mode; every third one triggers the pointing clip.
    /// </summary>
    int CatIdealCount = 0;
    /// <summary>
    /// Set by StartFairyIntroForBoss so the completion handler only chains the entry clip into its
    /// loop after a boss intro.
    /// </summary>
    bool FairyEntry = false;

    void Start ()
    {
        fairyanimationcontroller = GetComponent<SkeletonAnimation>();
		// These subscriptions are removed in OnDestroy.
		fairyanimationcontroller.state.Complete += Fairyanimationcontroller_state_Complete;
		fairyanimationcontroller.state.Start += Fairyanimationcontroller_state_Start;

        if (isCatMode || isCaremalMode)
        {
            // The y scale is reused for all three axes, so the tween ends at a uniform scale even
            // if x or z differed.
            var tempScale = transform.localScale.y;
            transform.localScale = Vector3.zero;
            // Grows from zero to the saved scale after a 0.8 second delay over 1 second with a
            // bounce; e.g. a y scale of 0.5 ends at (0.5, 0.5, 0.5).
            iTween.ScaleTo(gameObject, iTween.Hash(
                                 "Delay", 0.8
								, "x", tempScale
                                , "z", tempScale
                                , "y", tempScale
                                , "time", 1f
                                , "EaseType", iTween.EaseType.easeOutBounce));
            if (isCatMode)
            {
                // The completion handlers fetch this AudioSource to play their sounds.
                transform.gameObject.AddComponent<AudioSource>();
                fairyanimationcontroller.state.ClearTracks();
                // Played once, not looping, so its completion starts the counting cycle in the
                // completion handler.
                fairyanimationcontroller.state.SetAnimation(0, "Cat_Idle_Pointing_Mouth_For_Feeding", false);
            }

            else
            {
                if (isCaremalMode)
                {
                    transform.gameObject.AddComponent<AudioSource>();
                    fairyanimationcontroller.state.ClearTracks();
                    fairyanimationcontroller.state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
                }

                // Reached only in caremal mode, since cat mode takes the other branch; the cat
                // here is a separate child animation with its own completion handler.
                catAnimationController = transform.GetChild(0).GetComponent<SkeletonAnimation>();
                catAnimationController.state.ClearTracks();
                catAnimationController.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
                catAnimationController.state.Complete += CatAnimationController_state_Complete;
            }
        }
    }

	void CatAnimationController_state_Complete (AnimationState state, int trackIndex, int loopCount)
	{
        // When the looping breathing clip finishes its third loop, plays the sound if enabled and
        // shows the pointing clip once; when that ends, the breathing loop restarts, so the cycle
        // repeats.
        if (state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink")&&loopCount==3)
        {
            if (LannoLin.Controllers.AudioManager.isSoundEnabled)
            {
                GetComponent<AudioSource>().PlayOneShot(GamePlaySounds.instance.CatPointingMouthForFeed);
            }
            state.ClearTracks();
            state.SetAnimation(0, "Cat_Idle_Pointing_Mouth_For_Feeding", false);
        }
        else if (state.ToString().Equals("Cat_Idle_Pointing_Mouth_For_Feeding"))
        {
            state.ClearTracks();
            state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
        }
	}

	void Fairyanimationcontroller_state_Start (AnimationState state, int trackIndex)
	{
        
	}

	void Fairyanimationcontroller_state_Complete (AnimationState state, int trackIndex, int loopCount)
	{
        // The entry clip is set without looping, so its completion swaps in the looping clip.
        if (FairyEntry && state.ToString().Equals("Fairy_Out_Of_Moves_Entry"))
        {
            state.ClearTracks();
            state.SetAnimation(0, "Fairy_Out_Of_Moves_Loop", true);
        }
        // Both clips play without looping here, so each finishes and raises this event. Trace:
        // Start plays pointing, count 1 gives breathing, 2 breathing, 3 pointing with sound, 4
        // breathing, and so on.
        if (isCatMode && (state.ToString().Equals("Cat_Idle_Pointing_Mouth_For_Feeding") || state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink")))
        {
            CatIdealCount = CatIdealCount + 1;
            if (CatIdealCount % 3 == 0)
            {
                if (LannoLin.Controllers.AudioManager.isSoundEnabled)
                {
                    GetComponent<AudioSource>().PlayOneShot(GamePlaySounds.instance.CatPointingMouthForFeed);
                }
                fairyanimationcontroller.state.ClearTracks();
                fairyanimationcontroller.state.SetAnimation(0, "Cat_Idle_Pointing_Mouth_For_Feeding", false);
            }
            else
            {
                fairyanimationcontroller.state.ClearTracks();
                fairyanimationcontroller.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", false);
            }
        }
        if (isCaremalMode)
        {
            // Same rhythm as the cat child: the third loop of the rabbit breathing clip gives one
            // pointing clip with a sound, whose end restarts breathing.
            if (state.ToString().Equals("Rabbit_Idle_Breathing") && loopCount == 3)
            {
                if (LannoLin.Controllers.AudioManager.isSoundEnabled)
                {
                    GetComponent<AudioSource>().PlayOneShot(GamePlaySounds.instance.PointingMouth);
                }
                fairyanimationcontroller.state.ClearTracks();
                fairyanimationcontroller.state.SetAnimation(0, "Rabbit_Idle_Pointing_Mouth", false);
            }
            else if (state.ToString().Equals("Rabbit_Idle_Pointing_Mouth"))
            {
                fairyanimationcontroller.state.ClearTracks();
                fairyanimationcontroller.state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
            }
        }
	}

    /// <summary>
    /// Plays the boss entry clip once and sets FairyEntry so its completion starts the looping
    /// clip.
    /// </summary>
    public void StartFairyIntroForBoss()
    {
        fairyanimationcontroller.state.ClearTracks();
        fairyanimationcontroller.state.SetAnimation(0, "Fairy_Out_Of_Moves_Entry", false);
        FairyEntry = true;
    }
    public void StartFairyHappyForBossMode()
    {

        // Clears the track first so the new clip replaces whatever idle cycle is running.
        if (isCatMode)
        {
            fairyanimationcontroller.state.ClearTracks();
            fairyanimationcontroller.state.SetAnimation(0, "Cat_Excited_Jump", true);
        }
        else if(isCaremalMode)
        {
            fairyanimationcontroller.state.ClearTracks();
            fairyanimationcontroller.state.SetAnimation(0, "Rabbit_Flying_Loop", true);
            // In caremal mode the cat child also switches, so both characters react together.
            catAnimationController.state.ClearTracks();
            catAnimationController.state.SetAnimation(0, "Cat_Excited_Jump", true);
        }
        else
        {
            fairyanimationcontroller.state.ClearTracks();
            fairyanimationcontroller.state.SetAnimation(0, "Fairy_Out_Of_Moves_Happy", false);
            // AddAnimation with zero delay queues the loop to start once the one-shot happy clip
            // ends.
            fairyanimationcontroller.state.AddAnimation(0, "Fairy_Out_Of_Moves_Happy_Loop", true, 0);
        }
       
    }

    public void StartFairySadForBossMode()
    {
        // Each branch plays a one-shot sad pose then queues its loop, except the rabbit, whose sad
        // clip plays once with nothing queued.
        if (isCatMode)
        {
            fairyanimationcontroller.state.ClearTracks();
            fairyanimationcontroller.state.SetAnimation(0, "Cat_Sad_Pose", false);
            fairyanimationcontroller.state.AddAnimation(0, "Cat_Sad_Loop", true, 0);
        }
        else if (isCaremalMode)
        {
            fairyanimationcontroller.state.ClearTracks();
            fairyanimationcontroller.state.SetAnimation(0, "Rabbit_Sad", false);
            catAnimationController.state.ClearTracks();
            catAnimationController.state.SetAnimation(0, "Cat_Sad_Pose", false);
            catAnimationController.state.AddAnimation(0, "Cat_Sad_Loop", true, 0);
        }
        else
        {
            fairyanimationcontroller.state.ClearTracks();
            fairyanimationcontroller.state.SetAnimation(0, "Fairy_Out_Of_Moves_Sad_Pose", false);
            fairyanimationcontroller.state.AddAnimation(0, "Fairy_Out_Of_Moves_Sad_Loop", true, 0);
        }
    }

    void OnDestroy()
    {
        fairyanimationcontroller.state.Complete -= Fairyanimationcontroller_state_Complete;
        fairyanimationcontroller.state.Start -= Fairyanimationcontroller_state_Start;

        // The cat child was only subscribed in caremal mode, so only then is it unsubscribed.
        if (isCaremalMode)
        {
            catAnimationController.state.Complete -= CatAnimationController_state_Complete;
        }
    }
}
