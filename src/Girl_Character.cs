/*
 * Plays a Spine character's animations on track 0 as a small state machine. The public On… methods
 * mostly clear the track, play a one-shot reaction and queue a follow-up through
 * StartIdleAnimationAfter. The Complete handler chains loops and counts finished cycles to insert
 * break animations. Every name goes through getAnimationName, so LandscapeLeft uses "_L" variants
 * where they exist, and orientation changes rebuild the track. Touch events and a
 * self-rescheduling timer drive the user idle mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class Girl_Character : MonoBehaviour
{
   public static Girl_Character instance;
    Spine.Unity.SkeletonAnimation CharacterAnim;
   public AudioClip girl_levelcomplete;
   public AudioClip girl_sad;

    /// <summary>
    /// Whether the animation last set is meant to loop; RestartOrientedTrack uses it when track 0
    /// has no current entry.
    /// </summary>
    bool IsAnimationLoop;
    /// <summary>
    /// Counters of completed cycles that the Complete handler uses to time break animations;
    /// AfraidCount is shared by the afraid and sad loops.
    /// </summary>
    private int Match_Count,IdleCount,AfraidCount;
    /// <summary>
    /// "_L" in LandscapeLeft and empty otherwise, appended to each requested name by
    /// getAnimationName.
    /// </summary>
    private string AnimationSuffix=string.Empty;
    /// <summary>
    /// Lets OnlevelComplete act only once per enable/disable cycle.
    /// </summary>
    bool levelCompleteCalled=false;

    void Awake()
    {
        if(instance==null)
        {
            instance=this;
        } 


    }
   
    void OnEnable()
    {
        levelCompleteCalled = false;
        IT_Gesture.onTouchDownE +=IT_Gesture_onTouchDownE;
        IT_Gesture.onTouchUpE +=IT_Gesture_onTouchUpE;
        OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
        // Applies the current orientation right away so AnimationSuffix is set before any change
        // event arrives.
        OrientationDetector_OnOrientationChanged(OrientationDetector.Instance.currentOrientation);
        // On the first enable Start has not run yet, so CharacterAnim is null and Start sets up
        // Idle itself; later re-enables restart Idle and the idle-mode timer here.
        if(CharacterAnim!=null)
        {
            CharacterAnim.state.SetAnimation(0, getAnimationName("Idle"), true);
            IsAnimationLoop=true;
            Invoke("StartUserIdleMode",Random.Range(8f,12f));

        }
    }

    private void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
    {
        // Only LandscapeLeft selects the "_L" variants; LandscapeRight and both portrait modes use
        // the bare names.
        if (obj == ScreenOrientation.LandscapeLeft)
        {
            AnimationSuffix="_L";

        }
        else
        {
            AnimationSuffix="";
        }


        ChangeAnimaions();
    }

    void ChangeAnimaions()
    {
        if(CharacterAnim!=null)
        {
            // The state's string form is read as the current animation's name, so its "_L" ending
            // tells which variant is playing.
            string preState=CharacterAnim.state.ToString();
            if(preState.EndsWith("_L")&&OrientationDetector.Instance.currentOrientation==ScreenOrientation.Portrait)
            {
                // For example "Idle_L" loses its last two characters to become "Idle", which is
                // then looked up with the empty suffix.
                preState=preState.Remove(preState.Length-2,2);
                RestartOrientedTrack(preState);

            }
            else if(!preState.EndsWith("_L")&&OrientationDetector.Instance.currentOrientation==ScreenOrientation.LandscapeLeft)
            {
                RestartOrientedTrack(preState);
            }

        }
    }

    /// <summary>
    /// Replays track 0 under the new suffix: the queued names are copied and stripped of "_L"
    /// before ClearTracks discards them, then re-added in the same order with their loop flags,
    /// each looked up again through getAnimationName.
    /// </summary>
    private void RestartOrientedTrack(string preState)
    {
        TrackEntry current=CharacterAnim.state.GetCurrent(0);
        bool currentLoop=current!=null?current.loop:IsAnimationLoop;
        List<string> queuedNames=new List<string>();
        List<bool> queuedLoops=new List<bool>();
        for(TrackEntry entry=current!=null?current.Next:null;entry!=null;entry=entry.Next)
        {
            string queuedName=entry.animation.name;
            if(queuedName.EndsWith("_L"))
            {
                queuedName=queuedName.Remove(queuedName.Length-2,2);
            }
            queuedNames.Add(queuedName);
            queuedLoops.Add(entry.loop);
        }
        CharacterAnim.state.ClearTracks();
        CharacterAnim.state.SetAnimation(0, getAnimationName(preState), currentLoop);
        for(int i=0;i<queuedNames.Count;i++)
        {
            CharacterAnim.state.AddAnimation(0, getAnimationName(queuedNames[i]), queuedLoops[i], 0f);
        }
    }

        /// <summary>
        /// Tries the name plus suffix first and falls back to the bare name, so with suffix "_L" a
        /// request for "Idle" gets "Idle_L" if it exists and "Idle" otherwise.
        /// </summary>
        Spine.Animation getAnimationName(string AnimationName)
     {
        Spine.Animation ANimationExact =CharacterAnim.Skeleton.Data.FindAnimation(AnimationName+""+AnimationSuffix);
        if(ANimationExact==null)
        {
            ANimationExact=CharacterAnim.Skeleton.Data.FindAnimation(AnimationName);
        }

        return ANimationExact;
     }

    void Start()
    {
        CharacterAnim=GetComponent<Spine.Unity.SkeletonAnimation>();
        // Subscribed once here and removed only in OnDestroy, not in OnDisable.
        CharacterAnim.state.Complete += CharacterAnim_state_Complete;
        CharacterAnim.state.SetAnimation(0, getAnimationName("Idle"), true);
        IsAnimationLoop=true;
        Invoke("StartUserIdleMode",Random.Range(8f,12f));

    }
    void IT_Gesture_onTouchDownE(Vector2 pos)
    {
       // A touch holds off idle mode until the finger lifts, when it is scheduled again 8 to 12
       // seconds later.
       CancelInvoke("StartUserIdleMode");
    }
    void IT_Gesture_onTouchUpE(Vector2 pos)
    {
      Invoke("StartUserIdleMode",Random.Range(8f,12f));  
    }


    /// <summary>
    /// Spine raises this whenever a track entry finishes, including each cycle of a looping
    /// animation, so the counters count cycles. It matches the name actually found, which is why
    /// each case also lists the "_L" variant.
    /// </summary>
    void CharacterAnim_state_Complete (TrackEntry trackEntry)
    {
        switch (trackEntry.animation.name)
        {
            case "Idle":
            case "Idle_L":
                IdleCount++;
                // Idle runs for eight cycles, then Idle_EB plays once, and its completion resets
                // IdleCount and returns to Idle.
                if(IdleCount>=8)
                {
                    CharacterAnim.state.SetAnimation(0, getAnimationName("Idle_EB"), false);
                    IsAnimationLoop=false;
                }

                break;
            case "Idle_EB":
            case "Idle_EB_L":
                IdleCount=0;
                CharacterAnim.state.SetAnimation(0, getAnimationName("Idle"), true);
                IsAnimationLoop=true;
            break;
            case "Idle_To_US":
            case "Idle_To_US_L":
            case "Looking_FS":
            case "Looking_FS_L":
            IdleCount=0;
            CharacterAnim.state.SetAnimation(0, getAnimationName("Idle"), true);
            IsAnimationLoop=true;
                    break;

                case "Af_DS_2":
                case "Af_DS_2_L":
                    // Afraid chain: after four Af_DS_2 cycles it plays Af_DS_2_EB, then Af_O-S,
                    // then Af_U-S, each once and each started by the previous one's completion.
                    AfraidCount++;
                    if(AfraidCount>=4)
                    {
                      AfraidCount=0;
                      CharacterAnim.state.ClearTracks();
                      CharacterAnim.state.SetAnimation(0, getAnimationName("Af_DS_2_EB"), false);
                      IsAnimationLoop=false;
                    }
                break;
                  case "Af_DS_2_EB":
                  case "Af_DS_2_EB_L":
                  CharacterAnim.state.ClearTracks();
                   CharacterAnim.state.SetAnimation(0, getAnimationName("Af_O-S"), false);
                  IsAnimationLoop=false;
                break;
                  case "Af_O-S":
                  case "Af_O-S_L":
                   CharacterAnim.state.ClearTracks();
                   CharacterAnim.state.SetAnimation(0, getAnimationName("Af_U-S"), false);
                  IsAnimationLoop=false;
                break;
                case "Af_U-S":
                 case "Af_U-S_L":
                    // At the end of the chain a moveCount of 3 or less restarts the afraid loop;
                    // otherwise the character returns to Idle.
                    if(GamePlayUI.instance.moveCount <= 3)
                    {   
                        AfraidCount=0;
                        CharacterAnim.state.ClearTracks();
                        CharacterAnim.state.SetAnimation(0, getAnimationName("Af_DS_2"), true);
                        IsAnimationLoop=true;

                    }
                else
                {   IdleCount=0;
                    CharacterAnim.state.ClearTracks();
                    CharacterAnim.state.SetAnimation(0, getAnimationName("Idle"), true);
                  IsAnimationLoop=true;
                }

                break;

                case "Sad_Loop":
                case "Sad_Loop_L":

                // After eight Sad_Loop cycles, Sad_Loop_EB plays with Sad_U-S queued behind it,
                // and Sad_U-S completing restarts Sad_Loop.
                AfraidCount++;
                if(AfraidCount>=8)
                {
                    AfraidCount=0;
                        CharacterAnim.state.ClearTracks();
                  CharacterAnim.state.SetAnimation(0, getAnimationName("Sad_Loop_EB"), false);
                  CharacterAnim.state.AddAnimation(0, getAnimationName("Sad_U-S"), false, 0f);
                  IsAnimationLoop=false;
                }
 
                break;
                case "Sad_U-S":
                AfraidCount=0;
                    CharacterAnim.state.ClearTracks();
                    CharacterAnim.state.SetAnimation(0, getAnimationName("Sad_Loop"), true);
                    IsAnimationLoop=true;
                break;
                case "Match_P1":
                case "Match_P1_L":
                case "Match_P2_EB":
                case "Match_P2_EB_L":
                Match_Count = 0;

                CharacterAnim.state.SetAnimation(0, getAnimationName("Match_P2"), true);
                IsAnimationLoop=true;
                break;

                case "Match_P2":
                case "Match_P2_L":
                Match_Count++;
                // The check is strictly greater, so counts 1 through 8 pass and the break plays on
                // the ninth completed cycle.
                if (Match_Count >8 ) {
                    Match_Count = 0;
                    CharacterAnim.state.SetAnimation(0, getAnimationName("Match_P2_EB"), false);
                    IsAnimationLoop=false;
                }
            
                break;

        }
    }
    public void OnSaying_Yes()
    {
        CharacterAnim.state.ClearTracks();
        CharacterAnim.state.SetAnimation(0, getAnimationName("Saying_Yes"), false);
        IsAnimationLoop=false;
        StartIdleAnimationAfter();
    }
    public void OnWhen_Matched()
    {
         CharacterAnim.state.ClearTracks();
        CharacterAnim.state.SetAnimation(0, getAnimationName("When_Matched"), false);
        IsAnimationLoop=false;
        StartIdleAnimationAfter();
    }
    public void OnMatchStart()
    {
        Match_Count=0;
        CharacterAnim.state.ClearTracks();
        // Nothing is queued after Match_P1; its completion in the Complete handler starts the
        // Match_P2 loop.
        CharacterAnim.state.SetAnimation(0, getAnimationName("Match_P1"), false);
        IsAnimationLoop=false;
    }

    public void OnMatchEnded()
    {
        Match_Count=0;
        CharacterAnim.state.ClearTracks();
        CharacterAnim.state.SetAnimation(0, getAnimationName("Match_R"), false);
        IsAnimationLoop=false;
        StartIdleAnimationAfter();

    }
    public void StartUserIdleMode()
    {
        // Leaves any Idle animation alone, replays Sad_U-S then the Sad loop when a Sad_ animation
        // is current, and ignores every other animation; in each case it reschedules itself 12 to
        // 16 seconds later.
        if(CharacterAnim.state.GetCurrent(0).animation.name.Contains("Idle"))
        {
        }
        else if (CharacterAnim.state.GetCurrent(0).animation.name.Contains("Sad_"))
        {
                CharacterAnim.state.ClearTracks();
                CharacterAnim.state.SetAnimation(0, getAnimationName("Sad_U-S"), false);
                AfraidCount=0;
                CharacterAnim.state.AddAnimation(0, getAnimationName("Sad_Loop"), true, 0f);
                IsAnimationLoop=true;
        }
        Invoke("StartUserIdleMode",Random.Range(12f,16f));
        
    }
    
    public void StartAfraidAnimation()
    {
        string CurrentTrack=CharacterAnim.state.ToString();
        // Skips while the afraid chain named in the state's string form is playing, so repeated
        // calls do not keep replaying Af_DS_1.
        if(!CurrentTrack.Contains("Af_DS_1")&&!CurrentTrack.Contains("Af_DS_2")
        &&!CurrentTrack.Contains("Af_DS_2_EB")&&!CurrentTrack.Contains("Af_O-S"))
        {
            AfraidCount=0;

              CharacterAnim.state.ClearTracks();
            CharacterAnim.state.SetAnimation(0, getAnimationName("Af_DS_1"), false);
            CharacterAnim.state.AddAnimation(0, getAnimationName("Af_DS_2"), true, 0f);
            IsAnimationLoop=true;
        }
        
        
    }

    public void OnlevelComplete()
    {
        if(!levelCompleteCalled)
        {
            transform.audio_playOneShot(girl_levelcomplete);
            // From any "Af_" animation it plays Af_To_Hurray, otherwise Idle_To_Hurray; either way
            // a looping Idle is queued after it.
            if(CharacterAnim.state.GetCurrent(0).animation.name.Contains("Af_"))
            {
            CharacterAnim.state.ClearTracks();
            CharacterAnim.state.SetAnimation(0, getAnimationName("Af_To_Hurray"), false);
            IsAnimationLoop=false;
            }
            else{
                CharacterAnim.state.ClearTracks();
            CharacterAnim.state.SetAnimation(0,getAnimationName("Idle_To_Hurray"), false);
            IsAnimationLoop=false;

            }
            CharacterAnim.state.AddAnimation(0, getAnimationName("Idle"), true, 0f);
            IsAnimationLoop=true;
            levelCompleteCalled=true;

        }
    }
    public void OnRescue(bool isFromLevelFail=false)
    {
        // Does nothing while Af_To_Sad or Sad_Loop appears in the state's string form, so repeated
        // calls do not restart the sound and transition.
        if(!CharacterAnim.state.ToString().Contains("Af_To_Sad")&&!CharacterAnim.state.ToString().Contains("Sad_Loop"))
        {

            transform.audio_playOneShot(girl_sad);
            AfraidCount=0;
            CharacterAnim.state.ClearTracks();
            CharacterAnim.state.SetAnimation(0, getAnimationName("Af_To_Sad"), false);
            CharacterAnim.state.AddAnimation(0, getAnimationName("Sad_Loop"), true, 0f);
            IsAnimationLoop=true;

        }
    }
    public void OnRescueComplete()
    {
        AfraidCount=0;
        CharacterAnim.state.ClearTracks();
        CharacterAnim.state.SetAnimation(0, getAnimationName("Sad_To_Idle"), false);
        IsAnimationLoop=false;
        StartIdleAnimationAfter();
    }

    /// <summary>
    /// Queues, without clearing, what follows the current animation: a looping Idle when moveCount
    /// is above 3 or the game is complete, else Af_DS_1 then a looping Af_DS_2. For example,
    /// moveCount 3 with the game unfinished queues the afraid pair.
    /// </summary>
    public void StartIdleAnimationAfter()
    {
        
        if(GamePlayUI.instance.moveCount>3 || GamePlay.instance.gameComplete)
        {
            IdleCount=0;
            CharacterAnim.state.AddAnimation(0, getAnimationName("Idle"), true, 0f);
            IsAnimationLoop=true;
        }
        else
        {
            AfraidCount=0;
            CharacterAnim.state.AddAnimation(0, getAnimationName("Af_DS_1"), false, 0f);
            CharacterAnim.state.AddAnimation(0, getAnimationName("Af_DS_2"), true, 0f);
        IsAnimationLoop=true;

        }
    }

    public void OnObjectiveComplete()
    {
        // The int overload of Random.Range excludes its upper bound, so this gives -1 (Happy) or 0
        // (Happy_2), each about half the time.
        if(Random.Range(-1,1)<0)
        {
            CharacterAnim.state.SetAnimation(0, getAnimationName("Happy"), false);
            IsAnimationLoop=false;
        }
        else
        {
            CharacterAnim.state.SetAnimation(0, getAnimationName("Happy_2"), false);
            IsAnimationLoop=false;

        }

        StartIdleAnimationAfter();
    }
    public void OnPowerCombination()
    {
        CharacterAnim.state.SetAnimation(0, getAnimationName("2_Powers"), false);
        IsAnimationLoop=false;

        StartIdleAnimationAfter();

    }

    void OnDisable()
    {
        levelCompleteCalled=false;

        IT_Gesture.onTouchDownE -=IT_Gesture_onTouchDownE;
        IT_Gesture.onTouchUpE -=IT_Gesture_onTouchUpE;
         OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;

    }

    void OnDestroy()
    {
        // Pairs with the Complete subscription made in Start.
        CharacterAnim.state.Complete -= CharacterAnim_state_Complete;

    }
}
