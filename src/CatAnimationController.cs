/*
 * Drives the cat's Spine skeleton through its animations and voice clips during play. Outside
 * calls switch the track directly. Power use starts a dance. A hint shows a scaled-up preview
 * sprite of the block to break, then a particle burst. Landing moves the cat's candy holder onto a
 * block, and the walk coroutines pick a direction animation based on the previous one. The
 * Complete handler registered in Start chains each finished animation to the next, gated by
 * CatEntry, CatHint and IsPowerClicked, so most idle behaviour runs without outside calls. Every
 * clip plays through one AudioSource, so a new clip cuts off the one before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using Spine.Unity;
using UnityEngine;
using Spine;

public class CatAnimationController : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject, so callers reach the cat
    /// through this field.
    /// </summary>
    public static CatAnimationController instance = null;

    /// <summary>
    /// Public, but Start replaces it with the component on this GameObject; DropCat fetches it
    /// again if it is still null because it was called before Start.
    /// </summary>
    public SkeletonAnimation skeletonAnimation;


    /// <summary>
    /// Set by DropCat; until then the completion chain and CatWalk do nothing.
    /// </summary>
    [HideInInspector]
    public bool CatEntry;

    /// <summary>
    /// Set from outside to request one extra idle animation; the completion handler clears it after
    /// starting the next animation in the fixed rotation tracked by randomNo.
    /// </summary>
    [HideInInspector]
    public bool CatIdleRandomAnimation;

    public UnityEngine.AnimationCurve Scalecurve;
    public UnityEngine.AnimationCurve Rotationcurve;

    /// <summary>
    /// Preview sprite shown over the board during a hint; its position also places the hint
    /// particles.
    /// </summary>
    public tk2dSprite BlockbreakBox;

    /// <summary>
    /// While true, hints are not started and the completion chain stops; the end of a hint keeps
    /// the dance instead of returning to idle.
    /// </summary>
    public bool IsPowerClicked = false;


    /// <summary>
    /// Wait between a flip animation and the following walk loop; CatWalk sets it to 0.25 s when
    /// Count is above 3, otherwise 0.5 s.
    /// </summary>
    float dealyCount = 0.5f;

    /// <summary>
    /// Counts completions of the blinking idle; every third one switches to another animation.
    /// </summary>
    int CatIdleCount;

    /// <summary>
    /// Index of the next extra idle in the rotation: 0 pointing, 1 yawning, 2 headphones, 3 blowing
    /// air, then back to 0.
    /// </summary>
    int randomNo;

    /// <summary>
    /// Shared by every clip; PlayClip and DelayedPlayClip stop whatever it is playing before
    /// starting a new one.
    /// </summary>
    AudioSource CurrentAudioSource;

    /// <summary>
    /// True from BlockBreakhintOver until PlayHintSound; while it is set, the completion handler
    /// skips its chain and only schedules the return to idle.
    /// </summary>
    bool CatHint = false;

    /// <summary>
    /// Set by CatOneObjectiveLeft so the happy voice plays only once, and cleared again by
    /// CatEatingFish; while it is set, every third idle completion becomes an excited jump.
    /// </summary>
    bool CatOneObjectiveLeftFlag = false;

    /// <summary>
    /// While true, any finished one-shot idle restarts the feeding-point pose instead of the
    /// blinking idle; CatLevelFail sets and clears it.
    /// </summary>
    bool CatRescueFlag = false;

    /// <summary>
    /// Direction code from the previous CatWalk call; 2 means the cat last walked up, which needs a
    /// flip animation before walking sideways.
    /// </summary>
    int PriCatWalk;

    /// <summary>
    /// Counts excited-jump completions so the jump returns to idle only on every second one.
    /// </summary>
    int CatExitedJumpCount=0;

    /// <summary>
    /// Keeps a single controller: the first instance claims the static field, and any later one
    /// removes its whole GameObject.
    /// </summary>
    public void Awake()
    {
        //if singleton is empty then assign the current one
        if(instance == null)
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

    public void OnPowerClick()
    {
        // The flag set here blocks hints and the completion chain until OnPowerComplete clears it.
        IsPowerClicked = true;
        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Cat_Dance", true);
    }

    public void OnPowerComplete()
    {
        // Cleared before the idle restarts so the completion handler resumes its chain from this
        // idle.
        IsPowerClicked = false;        
        skeletonAnimation.state.ClearTracks();
        // This idle loops, and each completion re-enters the callback chain
        // and restarts the idle rotation.
        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
    }

    void Start()
    {
        CurrentAudioSource = GetComponent<AudioSource>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);

        // Registering this handler is what keeps the cat moving from one animation to the next;
        // OnDestroy removes the same handler.
        skeletonAnimation.state.Complete += CatAnimationsCompleteCallbacks;
    }

    //cat hint
    public void EnableHintAnimationForGoalPath(BlockManager block, int stickBreakCount = -1)
    {
        // No hint starts while the power dance runs; a stickBreakCount of -1 takes the preview
        // from the block itself, while 1 to 3 pick a stick sprite.
        if(!IsPowerClicked)
        StartCoroutine(ShowBlockBreakHint(block, stickBreakCount));
    }

    /// <summary>
    /// Runs a hint of about 1.4 s: the hint animation and sound, the preview growing from zero
    /// scale in 0.2 s, particles at 1 s, the preview hidden at 1.15 s and BlockBreakhintOver at 1.4
    /// s.
    /// </summary>
    IEnumerator ShowBlockBreakHint(BlockManager block, int stickBreakCount = -1)
    {
        if (!IsPowerClicked)
        {
            PlayClip(GamePlaySounds.instance.CatHintSound);
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Hint", false);

            if (stickBreakCount == -1)
            {
                // Six-layer blocks show the sprite of their currently visible layer rather than
                // the outer sprite.
                if (block._BlockType == (int)GamePlay.BlockType.SIX_LAYER_1_LAYER_BISCUIT ||
               block._BlockType == (int)GamePlay.BlockType.SIX_LAYER_KITKAT ||
               block._BlockType == (int)GamePlay.BlockType.SIX_LAYER_MARSH ||
               block._BlockType == (int)GamePlay.BlockType.SIX_LAYER_TOP_BISCUIT)
                {
                    Transform sixLayerObj = block._BlockOuterSprite.transform.Find("sixLayerObj");
                    // Takes the first active child that has a SpriteRenderer and stops there; if
                    // none matches, the box keeps the sprite it had before.
                    foreach (Transform child in sixLayerObj)
                    {
                        if (child.gameObject.activeSelf && child.GetComponent<SpriteRenderer>() != null)
                        {

                            string name = child.GetComponent<SpriteRenderer>().sprite.name;
                            // Layer sprite names map to preview sprite names, e.g. "3-layer"
                            // becomes "threeLayer"; any other name passes through unchanged.
                            if (name == "1-layer")
                            {
                                name = "oneLayer";
                            }
                            else if (name == "2-layer")
                            {
                                name = "twoLayer";
                            }
                            else if (name == "3-layer")
                            {
                                name = "threeLayer";
                            }
                            else if (name == "4-layer")
                            {
                                name = "fourLayer";
                            }
                            BlockbreakBox.SetSprite(name);
                            break;
                        }
                    }
                }
                else if (block._Candy != null && block._Candy.tag == "8")
                {
                    BlockbreakBox.SetSprite(block._Candy.GetComponent<tk2dSprite>().CurrentSprite.name);
                }

                else
                {
                    BlockbreakBox.SetSprite(block._BlockOuterSprite.CurrentSprite.name);
                }
            }
            else
            {
                //for moving breaking count
                switch (stickBreakCount)
                {
                    // Stick counts 1 and 2 have their own sprites; 3 and any other value fall to
                    // the plain stick sprite.
                    case 1:
                        BlockbreakBox.SetSprite("stickBreakable1");
                        break;
                    case 2:
                        BlockbreakBox.SetSprite("stickBreakable2");
                        break;
                    case 3:
                    default:
                        BlockbreakBox.SetSprite("stickBreakable");
                        break;
                }
            }

            BlockbreakBox.gameObject.SetActive(true);
            // Starting from zero scale lets the tween grow the preview to 3.5 times its size over
            // 0.2 s.
            BlockbreakBox.transform.localScale = new Vector3(0, 0, 0);
            iTween.ScaleTo(BlockbreakBox.gameObject, iTween.Hash("x", 3.5f, "y", 3.5f, "z", 1, "time", 0.2f));

            yield return new WaitForSeconds(1);

            // Particles appear only if a hint animation is still on the track after the wait, so a
            // power click or another animation started meanwhile skips them.
            if (skeletonAnimation.state.ToString() == "Cat_Hint" || skeletonAnimation.state.ToString() == "Cat_Hint_2")
            {
                SpawnParticleForBoardHint(block, stickBreakCount);
            }

            yield return new WaitForSeconds(0.15f);

            // Hidden 0.15 s after the particles and 0.25 s before the cat moves on.
            BlockbreakBox.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.25f);

            BlockBreakhintOver();
        }
    }

    /// <summary>
    /// Ends a hint. Setting CatHint makes the completion of Cat_Hint_2 schedule PlayHintSound,
    /// which returns the cat to idle; during power use the dance is restored instead. Hiding the
    /// box and zeroing its scale readies it for the next hint.
    /// </summary>
    public void BlockBreakhintOver()
    {
        CatHint = true;
        skeletonAnimation.state.ClearTracks();

        if (!IsPowerClicked)
        {
            skeletonAnimation.state.SetAnimation(0, "Cat_Hint_2", false);
        }
        else
        {
            skeletonAnimation.state.SetAnimation(0, "Cat_Dance", true);
        }

        BlockbreakBox.gameObject.SetActive(false);
        BlockbreakBox.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Chooses a burst by stick count or, for -1, by candy or block type, then places it on the
    /// hint preview. Counts 1 and 2 spawn the stick burst numbered one higher, while 3 and any
    /// other value spawn stick1. Block types not listed leave Box null, so nothing spawns.
    /// </summary>
    public void SpawnParticleForBoardHint(BlockManager b, int stickBreakCount = -1)
    {
        Transform Box = null;
        switch (stickBreakCount)
        {
            case 1:
                Box = ParticleSpawner.ParticlePool.Spawn("breakable stick2");           
                break;
            case 2:
                Box = ParticleSpawner.ParticlePool.Spawn("breakable stick3");
                break;
            // -1 spawns nothing here and falls through to the block-based choice below.
            case -1:
                break;
            case 3:
            default:
                Box = ParticleSpawner.ParticlePool.Spawn("breakable stick1");
                break;
        }

        if (stickBreakCount == -1)
        {
            if (b._Candy != null && b._Candy.tag == "8")
            {
                // A candy tagged "8" picks between two bursts by the text of its child named
                // "type".
                if (b._Candy.transform.Find("type").GetComponent<TextMesh>().text == "2")
                {
                    Box = ParticleSpawner.ParticlePool.Spawn("popcon_&_donut_choco_drops");
                }
                else
                {
                    Box = ParticleSpawner.ParticlePool.Spawn("popcorn_scal_sprite");
                }
            }
            else
            {
                switch (b._BlockType)
                {

                    case (int)GamePlay.BlockType.JELLY_PINK:
                    case (int)GamePlay.BlockType.JELLY_BLUE:
                    case (int)GamePlay.BlockType.JELLY_PURPLE:

                    case (int)GamePlay.BlockType.BUSCUIT_PINK:
                    case (int)GamePlay.BlockType.BUSCUIT_BLUE:
                    case (int)GamePlay.BlockType.BUSCUIT_PURPLE:

                        Box = ParticleSpawner.ParticlePool.Spawn("jelly_buscuit_splash");
                        break;
                    case (int)GamePlay.BlockType.DONUTS_PINK:
                    case (int)GamePlay.BlockType.DONUTS_BLUE:
                    case (int)GamePlay.BlockType.DONUTS_PURPLE:

                    case (int)GamePlay.BlockType.WRAPPER_3d_PINK:
                    case (int)GamePlay.BlockType.WRAPPER_3d_BLUE:
                    case (int)GamePlay.BlockType.WRAPPER_3d_PURPLE:

                        Box = ParticleSpawner.ParticlePool.Spawn("donute_dots");
                        break;

                    case (int)GamePlay.BlockType.WRAPPER_HORIZONTAL:
                    case (int)GamePlay.BlockType.WRAPPER_VERTICAL:
                    case (int)GamePlay.BlockType.WRAPPER_ALL:
                        Box = ParticleSpawner.ParticlePool.Spawn("wrapper_2_blast");
                        break;

                    case (int)GamePlay.BlockType.SIX_LAYER_MARSH:
                        Box = ParticleSpawner.ParticlePool.Spawn("sixLayer_marsh_mallow_ sprite");
                        break;

                    case (int)GamePlay.BlockType.SIX_LAYER_1_LAYER_BISCUIT:
                        Box = ParticleSpawner.ParticlePool.Spawn("sixLayer_down_biscuit_sprite");
                        break;

                    case (int)GamePlay.BlockType.SIX_LAYER_TOP_BISCUIT:
                        Box = ParticleSpawner.ParticlePool.Spawn("sixLayer_top_biscuit_sprite");
                        break;

                    case (int)GamePlay.BlockType.SIX_LAYER_KITKAT:
                        Box = ParticleSpawner.ParticlePool.Spawn("sixLayer_kitkat_sprite");
                        break;
                }
            }
        }

        if (Box != null)
        {
            // Every particle renderer in the spawned object gets sorting order 3, so the burst
            // draws above sprites with a lower order.
            Component[] ps = Box.GetComponentsInChildren(typeof(ParticleSystem));
            foreach (ParticleSystem p in ps)
            {
                ParticleSystemRenderer par = p.GetComponent<ParticleSystemRenderer>();
                if (par != null)
                {
                    par.sortingOrder = 3;
                }
            }
            Box.transform.position = BlockbreakBox.transform.position;
        }
    }

    //cat landing
    public void DropCatOnBoard(BlockManager bm, Vector3 bmposition, float delay = 0)
    {
        // Runs the landing as a coroutine, which begins one frame later.
        StartCoroutine(DropCatOnBoard1(bm, bmposition, delay));
    }

    IEnumerator DropCatOnBoard1(BlockManager bm, Vector3 bmposition, float delay = 0)
    {
        yield return new WaitForSeconds(0);
        // Starts the idle and the tween that moves the candy holder toward the block.
        DropCat(bm);
        bm._Candy.gameObject.SetActive(true);

        // The cat becomes a child of the candy, so the tween carries it along; the local offset
        // puts it 0.35 below the candy and 0.5 toward negative z.
        GamePlayUI.instance.CatCharacter.transform.SetParent(bm._Candy.transform);
        GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(0, -0.35f, -0.5f);

        // The scale sign sets facing: positive x for a left-right path, mirrored x otherwise, with
        // magnitude 0.23 in both cases.
        if(GamePlay.instance.CatPathLeftRight)
            GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
        else
            GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(-0.23f, 0.23f, 0.23f);      
      
        DropCat(bm);
    }

    /// <summary>
    /// Marks the cat as on the board, which enables the completion chain and CatWalk. It then
    /// tweens the candy linearly to the block's position over 1 s and calls RabbitAway on this
    /// object when the tween is done.
    /// </summary>
    public void DropCat(BlockManager bm)
    {
        CatEntry = true;

        if (skeletonAnimation == null)
        {
            skeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);

        iTween.MoveTo(bm._Candy, iTween.Hash("x", bm._Block.transform.position.x,
        "y", bm._Block.transform.position.y, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "RabbitAway"));
    }

    void RabbitAway()
    {       
        // Reapplies facing after the tween, using the same path rule as the landing.
        if (GamePlay.instance.CatPathLeftRight)
            GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
        else
            GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(-0.23f, 0.23f, 0.23f);
    }
  

    // cat eating
    public IEnumerator CatEatingFish()
    {
        // Clearing the flag lets CatOneObjectiveLeft play the happy voice again on a later board.
        CatOneObjectiveLeftFlag = false;


        // Clips are queued at 1, 1.5, 1.5, 3 and 4.7 s; they share one AudioSource, so each start
        // stops any clip still playing.
        StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.CatMouthOpenBeforeEat, 1));

        StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.FishThrowUpSide, 1.5f));

        StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.FishUp, 1.5f));

        StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.CatEatingSound, 3));

        StartCoroutine(DelayedPlayClip(GamePlaySounds.instance.CatSwellowSound, 4.7f));

        skeletonAnimation.state.ClearTracks();
        skeletonAnimation.state.SetAnimation(0, "Cat_Eating_Fish", false);

        // Sorting order 1 holds for about 3.1 s while the cat eats and is reset to 0 below.
        GamePlayUI.instance.CatCharacter.GetComponent<MeshRenderer>().sortingOrder = 1;

        yield return new WaitForSeconds(0.1f);

        // With one fish, index 0 is used; otherwise the current board's fish is used, with boards
        // counted from 1, so board 2 uses index 1.
        if (GamePlayUI.instance.FishCharacter.Count == 1)
        {
            Destroy(GamePlayUI.instance.FishCharacter[0]);
        }
        else if (GamePlayUI.instance.FishCharacter[GamePlayUI.instance.CurrentBoard - 1] != null)
        {
            Destroy(GamePlayUI.instance.FishCharacter[GamePlayUI.instance.CurrentBoard - 1]);
        }

        yield return new WaitForSeconds(3);

        GamePlayUI.instance.CatCharacter.GetComponent<MeshRenderer>().sortingOrder = 0;

        Transform cat_music = ParticleSpawner.ParticlePool.Spawn("cat_eat_drops");
        // The burst offset follows facing: +0.16 on x when scale x is positive, -0.23 when
        // mirrored, 0.26 up in both cases, at z -5.
        if (GamePlayUI.instance.CatCharacter.transform.localScale.x > 0)
        {
            cat_music.transform.position = new Vector3(this.transform.position.x + 0.16f, this.transform.position.y + 0.26f, -5f);
        }
        else
        {
            cat_music.transform.position = new Vector3(this.transform.position.x-0.23f , this.transform.position.y + 0.26f, -5f);
        }
    }

    //cat happyvoice
    public void CatOneObjectiveLeft()
    {
        // Only the first call after CatEatingFish has any effect; the looping jump it starts
        // returns to idle through the jump count in the completion handler.
        if (!CatOneObjectiveLeftFlag)
        {
            CatOneObjectiveLeftFlag = true;

            PlayClip(GamePlaySounds.instance.CatHappyVoice);

            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Excited_Jump", true);
        }
    }

    //cat sad voice on level lost
    public void CatLevelFail(int reverseAnimation = 0)
    {
        // 0 starts the feeding-point pose and sets CatRescueFlag, so the handler repeats that
        // pose. 1 clears the flag and starts the sad pose, which chains to its loop and then its
        // reverse. 2 clears the flag and starts the looping jump. Other values do nothing.
        if (reverseAnimation == 0)
        {
            CatRescueFlag = true;

            PlayClip(GamePlaySounds.instance.CatPointingMouthForFeed);

            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Pointing_Mouth_For_Feeding", false);
        }
        else if (reverseAnimation == 1)
        {
            CatRescueFlag = false;           

            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Sad_Pose", false);
        }
        else if(reverseAnimation == 2)
        {
            CatRescueFlag = false;

            PlayClip(GamePlaySounds.instance.CatHappyVoice);

            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Excited_Jump", true);
        }
    }
   
    public void CatAfraidPose(bool flag=true)
    {
        // Nothing changes while the dance plays. true starts the afraid pose, which chains to its
        // loop; false starts the reverse, which chains back to idle.
        if (!skeletonAnimation.state.ToString().Equals("Cat_Dance"))
        {
            if (flag)
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Afraid_Pose", false);
            }
            else
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Afraid_Reverse", false);
            }
        }
    }

    public IEnumerator CatWalk(int i=-1, int side=-1 ,int Count=0)
    {
        // Picks a walk from direction code i and the previous code. 0 and 6 walk sideways, facing
        // positive and mirrored; 2 walks up; 4 walks to the front; any other value stops. Leaving
        // direction 2 plays a reverse flip and waits dealyCount before walking, and entering 2
        // from elsewhere plays the forward flip first.
        if (CatEntry)
        {
            // For example, Count 4 gives 0.25 s and Count 3 gives 0.5 s.
            dealyCount = Count > 3 ? 0.25f : 0.5f;

            if(i == 0)
            {
                if(PriCatWalk == 2)
                {
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side_Reverse", false);
                    yield return new WaitForSeconds(dealyCount);

                    PlayClip(GamePlaySounds.instance.CatWalkOnPath);
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                }
                else
                {
                    PlayClip(GamePlaySounds.instance.CatWalkOnPath);

                    // Skipped if this walk already plays, so repeated calls for the same direction
                    // don't restart the loop.
                    if (!skeletonAnimation.state.ToString().Equals("walk_Side_Fast"))
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                    }
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
                }               
            }
            else if(i == 2)
            {
                if (PriCatWalk == i)
                {
                    PlayClip(GamePlaySounds.instance.CatWalkOnPath);

                    if (!skeletonAnimation.state.ToString().Equals("walk_Up_Side_Fast"))
                    {                        
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "walk_Up_Side_Fast", true);
                    }
                }
                else
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side", false);
                    yield return new WaitForSeconds(dealyCount);

                    PlayClip(GamePlaySounds.instance.CatWalkOnPath); 
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Up_Side_Fast", true);
                }
            }
            else if(i == 4)
            {
                PlayClip(GamePlaySounds.instance.CatWalkOnPath);
                if (!skeletonAnimation.state.ToString().Equals("walk_Front_Fast"))
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Front_Fast", true);
                }
            }
            else if(i == 6)
            {
                if (PriCatWalk == 2)
                {
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(-0.23f, 0.23f, 0.23f);
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Flip_Back_Side_Reverse", false);
                    yield return new WaitForSeconds(dealyCount);

                    PlayClip(GamePlaySounds.instance.CatWalkOnPath);
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                }
                else
                {
                    PlayClip(GamePlaySounds.instance.CatWalkOnPath);

                    if (!skeletonAnimation.state.ToString().Equals("walk_Side_Fast"))
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
                    }
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(-0.23f, 0.23f, 0.23f);
                }                
            }
            else
            {
                // For a stop, side 1 faces positive and side 2 mirrored, each holding one frame
                // before the stop pose.
                if(side == 1)
                {
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
                    yield return null;
                }
                else if(side == 2)
                {
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(-0.23f, 0.23f, 0.23f);
                    yield return null;
                }
                // Stopping right after walking up plays the reverse flip and stays on it, since
                // the handler has no follow-up for that animation.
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
            // Recorded for stop codes too, so the walk after a stop needs no flip unless it goes
            // up.
            PriCatWalk = i;
        }
    }


    void OnDestroy()
    {
        // Pairs with the subscription in Start, so the destroyed controller stops receiving
        // completions.
        skeletonAnimation.state.Complete -= CatAnimationsCompleteCallbacks;
    }

    void CatAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Chains each finished animation to the next while the cat is on the board and neither a
        // hint nor the power dance is active. The finished animation is identified by comparing
        // the state's text form with an animation name.
        if (CatEntry && !CatHint && !IsPowerClicked)
        {
            if (state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink"))
            {
                CatIdleCount++;

                // For example, completions 1 and 2 keep blinking, and completion 3 switches to eye
                // movement, or to the excited jump with the happy voice when one objective is
                // left.
                if (CatIdleCount % 3 == 0 && CatOneObjectiveLeftFlag)
                {
                    PlayClip(GamePlaySounds.instance.CatHappyVoice);
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Excited_Jump", true);
                }
                else if (CatIdleCount % 3 == 0)
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Movement", false);
                }
            }           

            else if (state.ToString().Equals("Cat_Idle_Wear_Headphone_Pose"))
            {
                // Headphone sequence: the pose, then music particles and a single loop, then the
                // reverse, then back to idle through the group below.
                Transform cat_music = ParticleSpawner.ParticlePool.Spawn("cat_music");
                cat_music.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.26f, -5f);

                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Wear_Headphone_Loop", false);
            }
            //music animation end

            else if (state.ToString().Equals("Cat_Idle_Wear_Headphone_Loop"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Wear_Headphone_Reverse", false);
            }          

            else if (state.ToString().Equals("Cat_Idle_Breathing_Eye_Movement") 
                        || state.ToString().Equals("Cat_Idle_Pointing_Mouth_For_Feeding") 
                        || state.ToString().Equals("Cat_Idle_Yawning")
                        || state.ToString().Equals("Cat_Idle_Wear_Headphone_Reverse")
                        || state.ToString().Equals("Cat_Idle_Blowing_Air_Up_Side")
                        || state.ToString().Equals("Cat_Afraid_Reverse"))
            {
                // These one-shot idles all end here; while CatRescueFlag is set, the feeding-point
                // pose repeats instead of the blinking idle.
                if (CatRescueFlag)
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Pointing_Mouth_For_Feeding", false);
                }
                else
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
                }                
            }

            else if (state.ToString().Equals("Cat_Excited_Jump"))
            {
                int number = 2;

                if (!state.ToString().Equals("Cat_Excited_Jump"))
                {
                    number = 1;
                }

                // The jump loops, so each loop raises the counter; with number at 2, the cat
                // returns to idle on completions 2, 4, 6 and so on.
                CatExitedJumpCount++;

                if (CatExitedJumpCount % number == 0)
                {
                    skeletonAnimation.state.ClearTracks();
                    skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
                }
            }

            else if (state.ToString().Equals("Cat_Flip_Right_Side"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "walk_Side_Fast", true);
            }          

            else if (state.ToString().Equals("Landing_On_Board_Step_2"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
            }

            else if(state.ToString().Equals("Cat_Sad_Pose"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Sad_Loop", true);
            }
            else if (state.ToString().Equals("Cat_Sad_Loop"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Sad_Reverse", false);
            }

            else if (state.ToString().Equals("Cat_Afraid_Pose"))
            {
                skeletonAnimation.state.ClearTracks();
                skeletonAnimation.state.SetAnimation(0, "Cat_Afraid_Loop", true);
            }
            else if (state.ToString().Equals("Cat_Eating_Fish"))
            {
                // The track is not cleared here; the dance simply replaces the finished eating
                // animation on track 0.
                skeletonAnimation.state.SetAnimation(0, "Cat_Dance", true);
            }
            // Checked after the chain above has run, so it can replace the animation that chain
            // just started. randomNo advances one step each time, e.g. 2 plays the headphones and
            // leaves 3.
            if (CatIdleRandomAnimation)
            {
                if (state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink") || state.ToString().Equals("Cat_Idle_Breathing_Eye_Movement"))
                {
                    CatIdleRandomAnimation = false;
                    if (randomNo == 0)
                    {
                        PlayClip(GamePlaySounds.instance.CatPointingMouthForFeed);

                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Pointing_Mouth_For_Feeding", false);
                        randomNo = 1;
                    }
                    else if (randomNo == 1)
                    {
                        PlayClip(GamePlaySounds.instance.CatYawing);

                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Yawning", false);
                        randomNo = 2;
                    }
                    else if (randomNo == 2)
                    {
                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Wear_Headphone_Pose", false);
                        randomNo = 3;
                    }
                    else if (randomNo == 3)
                    {
                        PlayClip(GamePlaySounds.instance.BlowingAirUp);

                        skeletonAnimation.state.ClearTracks();
                        skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Blowing_Air_Up_Side", false);
                        randomNo = 0;
                    }
                }
            }
        }
        
        // Checked outside the gate, so any completion during a hint, such as Cat_Hint_2 ending,
        // schedules PlayHintSound after 0.2 s.
        if (CatHint)
        {
            Invoke("PlayHintSound", 0.2f);
        }
    }

    void PlayHintSound()
    {
        // Ends the hint state and returns to the blinking idle unless the dance is running; no
        // clip is played here.
        CatHint = false;
        if (!IsPowerClicked)
        {
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
        }
    }

    #region audio
    void PlayClip(AudioClip CurrentClip)
    {
        // Does nothing when sound is off; otherwise it stops the current clip so only the new one
        // is heard.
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

    private IEnumerator DelayedPlayClip(AudioClip CurrentClip, float Delay)
    {
        // The sound setting is read before the wait, so turning sound off during the delay does
        // not stop this clip.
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
    #endregion
}
