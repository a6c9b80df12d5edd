/*
 * Drives a Spine fish skeleton: it loops an idle animation and, on every fifth completed idle
 * loop, plays a one-shot jump, alternating between two jump animations, then returns to the idle
 * loop once the jump completes. All switching happens in the Complete handler that Start registers
 * and OnDestroy removes; randomNo picks the next jump and Fishcount counts idle loops.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class FishAnimationController : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Holds which jump comes next: 0 plays Fish_Jump and 1 plays Fish_Jump_New. Each jump flips
    /// it, so the fish alternates, starting with Fish_Jump.
    /// </summary>
    private int randomNo;
    
    // Use this for initialization
    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonAnimation.state.Complete += FishAnimationsCompleteCallbacks;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Fish_Idle", true);
    }

    /// <summary>
    /// Counts completed idle loops and is never reset, so jumps fall on counts 5, 10, 15 and so on.
    /// </summary>
    private int Fishcount;

    void OnDestroy()
    {
        if (skeletonAnimation)
        {
            skeletonAnimation.state.Complete -= FishAnimationsCompleteCallbacks;
        }
    }
    
    void FishAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // The idle is set to loop, so Complete fires at the end of every loop, and that drives the
        // count. Every animation here is set on track 0 after ClearTracks, and the handler matches
        // the state's string form against animation names.
        if (state.ToString().Equals("Fish_Idle"))
        {            
            Fishcount = Fishcount + 1;
            
            if(Fishcount%5==0)
            {
                if (randomNo == 0)
                {
                    if (GamePlay.instance != null)
                    {
                        StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FishJumpOnPlate, 1.2f));
                    }

                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Fish_Jump", false);
                    randomNo = 1;
                }
                else if (randomNo == 1)
                {
                    if (GamePlay.instance != null)
                    {
                        StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.FishJumpOnPlate, 1.2f));
                    }

                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Fish_Jump_New", false);
                    randomNo = 0;
                }
            }
           
        }
        else if (state.ToString().Equals("Fish_Jump") ||
                 state.ToString().Equals("Fish_Jump_New"))
        {
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Fish_Idle", true);
        }
    }
}
