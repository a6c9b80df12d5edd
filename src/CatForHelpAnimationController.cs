/*
 * Animates the helper cat's Spine skeleton in a shorter scene. It is a singleton that starts the
 * blinking idle two seconds after Start, plays the eating animation on request and walks in four
 * directions. The walk coroutine keeps the last direction, so switching into or out of upward
 * walking inserts a flip. The Complete handler follows the eating animation with a looping dance.
 */
using Spine.Unity;
using UnityEngine.SceneManagement;
using UnityEngine;
using Spine;
using System.Collections;
using System.Collections.Generic;

public class CatForHelpAnimationController : MonoBehaviour {

    /// <summary>
    /// Claimed by the first Awake; later instances destroy their own GameObject.
    /// </summary>
    public static CatForHelpAnimationController instance = null;

    SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// Previous direction code passed to CatWalk; 2 means walking up.
    /// </summary>
    int PriCatWalk;

    /// <summary>
    /// Fixed wait between a flip and the walk loop that follows it.
    /// </summary>
    float dealyCount = 0.54f;  

    public void Awake()
    {
        //if singleton is empty then assign the current one
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            //there is already an instance and shouldn't be a new one
            //destroy this current one
            Destroy(gameObject);
            return;
        }
    }

    IEnumerator Start ()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Subscribes before the two-second wait, so completions are handled from the start; the
        // idle begins only after the wait.
        skeletonAnimation.state.Complete += CatAnimationsCompleteCallbacks;

        yield return new WaitForSeconds(2);

        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
    }

    void OnDestroy()
    {
        skeletonAnimation.state.Complete -= CatAnimationsCompleteCallbacks;
    }

    public IEnumerator CatEatingFish(GameObject FishCharacter, GameObject CatCharacter)
    {

            // Plays the eating animation, removes the fish after 0.1 s and moves the cat under its
            // parent's grandparent. A caller yielding on this coroutine waits about 3.1 s in
            // total.
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Eating_Fish", false);
     

        yield return new WaitForSeconds(0.1f);

        if (FishCharacter != null)
        {
            Destroy(FishCharacter);
        }

        if (CatCharacter != null)
        {
            CatCharacter.transform.SetParent(CatCharacter.transform.parent.parent.parent);
        }

        yield return new WaitForSeconds(3);
    }


    public IEnumerator CatWalk(int i=-1, int side=-1)
    {            
            // Uses the same direction codes as the main cat: 0 and 6 sideways, 2 up, 4 front,
            // anything else stops. There is no sound, no facing scale and no entry check.
            if (i == 0)
            {
                if (PriCatWalk == 2)
                {                    
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side_Reverse", false);
                    yield return new WaitForSeconds(dealyCount);
                
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                }
                else
                {                   

                    // Left running if it already plays, so repeated calls don't restart the loop.
                    if (!skeletonAnimation.state.ToString().Equals("walk_Side_Fast"))
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                    }                   
                }
            }
            else if (i == 2)
            {
                if (PriCatWalk == i)
                {                   

                    if (!skeletonAnimation.state.ToString().Equals("walk_Up_Side_Fast"))
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "walk_Up_Side_Fast", true);
                    }
                }
                else
                {
                    // Entering direction 2 from another direction flips first, then waits
                    // dealyCount before walking up.
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side", false);
                    yield return new WaitForSeconds(dealyCount);

                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Up_Side_Fast", true);
                }
            }
            else if (i == 4)
            {                
                if (!skeletonAnimation.state.ToString().Equals("walk_Front_Fast"))
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Front_Fast", true);
                }
            }
            else if (i == 6)
            {
                if (PriCatWalk == 2)
                {                    
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side_Reverse", false);
                    yield return new WaitForSeconds(dealyCount);

                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                }
                else
                {                   

                    if (!skeletonAnimation.state.ToString().Equals("walk_Side_Fast"))
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                    }                  
                }
            }
            else
            {               
                if (PriCatWalk == 2)
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side_Reverse", false);
                }
                else
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
                    yield return null;
                }
            }
            // Stored for stop codes too, so the walk after a stop starts without a flip.
            PriCatWalk = i;
    }

    void CatAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Only the end of eating is handled; every other animation stays as it finished or keeps
        // looping.
        if (state.ToString().Equals("Cat_Eating_Fish"))
        {
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Dance", true);
        }
    }
}
