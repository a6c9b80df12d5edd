/*
 * Drives the board-side animations and bookkeeping for powers and candy swaps, a once-per-second
 * countdown for Time mode, tutorial stage changes and order-objective text. The swap coroutines
 * share one pattern: disable input, stop and restart iTween motion on both candies, exchange the
 * two blocks' _Candy references, record both blocks in affectedBlockTemp and their columns in
 * affectedColumns, then, in most of them, wait for UpdateMatchBlocks, CheckAllAffectedColumns and
 * a follow-up coroutine in that order. Timer reschedules itself by string name, which is what lets
 * startTimer and stopTimer find it. showHelp attaches a tutorial component chosen by level and
 * sequence, and SwipeThisCandys then moves the active tutorial one stage on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using Firebase.Analytics;
using LannoLin;
using LannoLin.Controllers;
using Debug = UnityEngine.Debug;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Plays the extra-moves effect: it waits 0.2s, plays the sound, flies a spawned
	/// "+3-moves-animation" object from the board centre to the moves counter, and after 1.8s more
	/// hands it to destroyMoveIncrease, which adds a fixed 3 moves. isPowerInUse stays true for the
	/// whole sequence, about 2 seconds.
	/// </summary>
	public IEnumerator MoveIncrease(int moves = 5)
    {
		GamePlayUI.instance.isPowerInUse = true;

		yield return new WaitForSeconds(0.2f);

		StartCoroutine (PlayClip (GamePlaySounds.instance.ThreeMoveIncreaseSound,0f));

		// The object is parented with worldPositionStays false, so the local position set next is
		// relative to this GamePlay object, and z -5 puts it in front of the board.
		GameObject moveBar = Singleton<StackManager>.Instance.SpawnPrefabFromResources("+3-moves-animation", true);
		moveBar.transform.SetParent(transform, false);
		moveBar.transform.localPosition = new Vector3 (0f, 0f, -5f);
		Transform moveImage = GamePlayUI.instance.txtMoves.transform.parent;
		// endValueV3 has to be set before CreateTween, because the DOTween animation builds its
		// tween from the values present at creation; the target is the world position of the moves
		// text's parent.
		moveBar.GetComponent<DOTweenAnimation> ().endValueV3 = moveImage.position;
		moveBar.GetComponent<DOTweenAnimation> ().CreateTween ();
		// Restarting before playing the "movePlus" tween rewinds it, so a reused spawned object
		// starts its flight from the beginning again.
		moveBar.GetComponent<DOTweenAnimation> ().DORestartById ("movePlus");
		moveBar.GetComponent<DOTweenAnimation> ().DOPlayById ("movePlus");
		yield return new WaitForSeconds (1.8f);
		destroyMoveIncrease (moveBar);
		GamePlayUI.instance.isPowerInUse = false;
    }

    private void destroyMoveIncrease(GameObject obj)
    {
		// The move count and its label change together here, so the label matches the count once
		// the flying object arrives.
		GamePlayUI.instance.moveCount = GamePlayUI.instance.moveCount + 3;

		GamePlayUI.instance.txtMoves.text = GamePlayUI.instance.moveCount.ToString ();

		// The shrink starts after 0.3s and lasts 0.1s, so it ends at 0.4s, well before the object
		// is destroyed at 1s.
		iTween.ScaleTo(obj,iTween.Hash("delay",0.3f, "x", 0f, "y", 0f, "time", 0.1f, "easeType", iTween.EaseType.linear ));

		Destroy (obj, 1f);

    }

    /// <summary>
    /// Follows the music setting: true plays the gameplay background track and false stops it.
    /// </summary>
    void OnMusicChangeEvent(bool obj)
    {
        if (obj) {
            GamePlayUI.instance.gameplayBG.Play ();
        } else {
            GamePlayUI.instance.gameplayBG.Stop ();
        }
    }

	/// <summary>
	/// Runs once per second. In Time mode it decrements timeCounter and shows it in the moves
	/// label; at exactly 0 it ends the level and stops rescheduling. In other modes nothing
	/// changes, but the chain keeps restarting every second.
	/// </summary>
	IEnumerator Timer() {
			yield return new WaitForSeconds(1f);
		    bool stop = false;
            if(mode.Equals("Time")){
                timeCounter--;
			    GamePlayUI.instance.updateMovesCountText(timeCounter, false);
        		if (timeCounter == 0)
	            {
                    stop = true;   
        		    // The level counts as complete only when every checked objective flag is
        		    // false. Indices 0 to 2 are read without guards, so the array needs at least 3
        		    // entries; indices 3 to 8 and 10 are read only when the array is long enough.
        		    if(!(objectives[0] || objectives[1] || objectives[2] 
        		    || (objectives.Length > 3 && objectives[3]) || (objectives.Length > 4 && objectives[4]) || (objectives.Length > 5 && objectives[5]) 
        		    || (objectives.Length > 6 && objectives[6]) || (objectives.Length > 7 && objectives[7]) || (objectives.Length > 8 && objectives[8])
        		    || (objectives.Length > 10 && objectives[10])))
	                {
	                    gameComplete = true;
	        	    	GamePlayUI.instance.ClosePausedScreen();
	                }
	                else{
	                    gameOver = true;
	                }
        		    
        		    // On a win with input enabled the first time, both flags are cleared,
        		    // askedOnce blocks a second run, and SugerCrush is started by name. For
        		    // example, time runs out with no objectives left: gameComplete is set, then
        		    // cleared here, and SugerCrush runs.
        		    if (InputController.canInput && gameComplete && !askedOnce)
                    {
						Singleton<InputController>.Instance.DisableInput();
                        gameOver = false;
                        gameComplete = false;
                        askedOnce = true;
                        StartCoroutine("SugerCrush");
                    }
                    else if(!gameOver){
                        gameOver = false;
                        gameComplete = false;
                    }
                }
            }
			if (!stop)
			{
				// Starting by string name lets StopCoroutine("Timer") in startTimer and stopTimer
				// stop this chain.
				StartCoroutine("Timer");
			}
	}
	
	public void startTimer()
	{
	    if(mode.Equals("Time")){
		    // Stopping first keeps only one Timer chain running, so repeated calls never make the
		    // counter drop twice per second.
		    StopCoroutine("Timer");
	    	StartCoroutine ("Timer");
	    }
	}
	
	public void stopTimer()
	{
		StopCoroutine ("Timer");
	}

	/// <summary>
	/// Animates the swap power: both candies travel along curved paths into each other's places
	/// while two hand objects travel between the blocks. The candy references are exchanged only
	/// after the 1.5s animation finishes, and then the match and column processing runs.
	/// </summary>
	public IEnumerator ReplaceTheseCandiesBySwapPower(BlockManager startBlock, BlockManager endBlock)
	{
		Singleton<InputController>.Instance.DisableInput();

        // Lowers the start candy's z by 0.1 for the crossing; this offset is removed when local z
        // is set back to 0 after the animation.
        startBlock._Candy.transform.position = new Vector3(startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z - .1f);

        // Any running iTween on either candy is stopped so it cannot fight the new paths, and the
        // end-of-frame wait lets positions settle before they are read.
        iTween.Stop(startBlock._Candy);
        iTween.Stop(endBlock._Candy);

        yield return new WaitForEndOfFrame();

        float DurationAnimation = 1.0f;

        // Candy 1
        Vector3 point1 = new Vector3(startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z);
        Vector3 target1 = new Vector3(endBlock._Candy.transform.position.x, endBlock._Candy.transform.position.y, endBlock._Candy.transform.position.z);
        // The midpoint is halfway between the candies and raised 1 unit; candy 2's midpoint is
        // lowered 1 unit, so the two arcs bend apart. For example, start (0,0) and end (2,0) give
        // midpoints (1,1) and (1,-1).
        Vector3 Midpoint1 = new Vector3((point1.x + target1.x) / 2, ((point1.y + target1.y) / 2) + 1, endBlock._Candy.transform.position.z);
        iTween.MoveTo(startBlock._Candy, iTween.Hash("path", new[] { point1, Midpoint1,target1 }, "time", DurationAnimation, "easeType", iTween.EaseType.easeOutSine, "ignoretimescale", true));

        // Candy 2
        Vector3 point2 = new Vector3(endBlock._Candy.transform.position.x, endBlock._Candy.transform.position.y, endBlock._Candy.transform.position.z);
        Vector3 target2 = new Vector3(startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z);
        Vector3 Midpoint2 = new Vector3((point2.x + target2.x) / 2, ((point2.y + target2.y) / 2) - 1, endBlock._Candy.transform.position.z);
        iTween.MoveTo(endBlock._Candy, iTween.Hash("path", new[] { point2, Midpoint2,target2 }, "time", DurationAnimation, "easeType", iTween.EaseType.easeOutSine, "ignoretimescale", true));

        // Start block hand
        Transform hand1 = startBlock._Block.Find("hand1");

        // End block hand
        Transform hand2 = endBlock._Block.Find("hand2");

        Vector3 point3 = new Vector3(hand1.transform.position.x, hand1.transform.position.y, hand1.transform.position.z);
        Vector3 target3 = new Vector3(hand2.transform.position.x, hand2.transform.position.y, hand2.transform.position.z);
        // Each hand reuses its candy's midpoint, so it bends the same way as the candy it
        // accompanies while moving to the other hand's spot.
        iTween.MoveTo(hand1.gameObject, iTween.Hash("path", new[] { point3, Midpoint1, target3 }, "time", DurationAnimation, "easeType", iTween.EaseType.easeOutSine, "ignoretimescale", true));

        Vector3 point4 = new Vector3(hand2.transform.position.x, hand2.transform.position.y, hand2.transform.position.z);
        Vector3 target4 = new Vector3(hand1.transform.position.x, hand1.transform.position.y, hand1.transform.position.z);
        iTween.MoveTo(hand2.gameObject, iTween.Hash("path", new[] { point4, Midpoint2, target4 }, "time", DurationAnimation, "easeType", iTween.EaseType.easeOutSine, "ignoretimescale", true));

        yield return new WaitForSeconds(DurationAnimation + 0.5f);

        // The hands are destroyed after the move, so each block's hand child is used up by a
        // single swap.
        Destroy(hand1.gameObject);
        Destroy(hand2.gameObject);

        // Local z goes back to 0, which removes the earlier 0.1 offset and leaves both candies at
        // the board's layer.
        startBlock._Candy.transform.localPosition = new Vector3(startBlock._Candy.transform.localPosition.x, startBlock._Candy.transform.localPosition.y, 0);
        endBlock._Candy.transform.localPosition = new Vector3(endBlock._Candy.transform.localPosition.x, endBlock._Candy.transform.localPosition.y, 0);

        // The callbacks read startBlock._Candy on every update. Because the references are
        // exchanged a few lines later, this first callback ends up scaling the candy now sitting
        // on the start block; each sprite is pushed from 1.4 back to 1 over 0.15s.
        iTween.ValueTo(gameObject, iTween.Hash("from", new Vector3(1.4f, 1.4f, 1), "to", new Vector3(1, 1, 1), "time", .15f, "easetype", "linear", "onupdate", (System.Action<object>)((newVal) => { startBlock._Candy.transform.GetComponent<tk2dSprite>().scale = (Vector3)newVal; })));
        iTween.ValueTo(gameObject, iTween.Hash("from", new Vector3(1.4f, 1.4f, 1), "to", new Vector3(1, 1, 1), "time", .15f, "easetype", "linear", "onupdate", (System.Action<object>)((newVal) => { endBlock._Candy.transform.GetComponent<tk2dSprite>().scale = (Vector3)newVal; })));

		startBlock._Candy.GetComponent<CandyEffect>().SwapAnimation(false);
		endBlock._Candy.GetComponent<CandyEffect>().SwapAnimation(false);

        // Swipe candies
        var _TempCandy = startBlock._Candy;
        // The references are exchanged after the animation, so each block now owns the candy that
        // visually rests on it.
        startBlock._Candy = endBlock._Candy;
        endBlock._Candy = _TempCandy;

        yield return new WaitForSeconds(0f);
		endTapToGeneratePowerAnim(); 
		// Both blocks and their columns are added at most once each; the later match and column
		// checks work from these collections.
		if (!affectedBlockTemp.Contains(startBlock)) {
			affectedBlockTemp.Add (startBlock);
		}
		if (!affectedBlockTemp.Contains(endBlock)) {
			affectedBlockTemp.Add (endBlock);
		}

		if (!affectedColumns.Contains(startBlock._ColumnID)) {
			affectedColumns.Add (startBlock._ColumnID);
		}
		if (!affectedColumns.Contains(endBlock._ColumnID)) {
			affectedColumns.Add (endBlock._ColumnID);
		}
     	// Each yield return StartCoroutine waits for the nested coroutine to finish, so matching,
     	// column checks and afterMove(false, true) run strictly in sequence after a 0.7s pause.
     	yield return new WaitForSeconds (.7f);
     	yield return(StartCoroutine(UpdateMatchBlocks()));
     	yield return (StartCoroutine (CheckAllAffectedColumns ()));
		yield return(StartCoroutine(afterMove(false,true)));
	}

	/// <summary>
	/// Does a quick swap: the start candy grows to 1.5 while the end candy shrinks to 0.5 over
	/// 0.15s, both return to 1 over the next 0.1s, and both move across in 0.2s. The references are
	/// exchanged at once, while the moves are still running.
	/// </summary>
	public IEnumerator ReplaceDiamondCandys(BlockManager startBlock, BlockManager endBlock)
	{
		Singleton<InputController>.Instance.DisableInput();

		startBlock._Candy.transform.position = new Vector3(startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z - .1f);

		iTween.Stop(startBlock._Candy);
		iTween.Stop(endBlock._Candy);

		yield return new WaitForEndOfFrame();

		// Animation Candy
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.15f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f));


		// Reset Scale
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1f, "y", 1f, "time", 0.1f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1f, "y", 1f, "time", 0.1f));

        // Swipe candies
        MoveObjectToPositionForSwipeDiamond(startBlock._Candy, endBlock, 0.2f);
        MoveObjectToPositionForSwipe(endBlock._Candy, startBlock, 0.2f);

        var _TempCandy = startBlock._Candy;
        startBlock._Candy = endBlock._Candy;
        endBlock._Candy = _TempCandy;
         
        yield return new WaitForSeconds(0f);
		if (!affectedBlockTemp.Contains(startBlock)) {
			affectedBlockTemp.Add (startBlock);
		}
		if (!affectedBlockTemp.Contains(endBlock)) {
			affectedBlockTemp.Add (endBlock);
		}

		if (!affectedColumns.Contains(startBlock._ColumnID)) {
			affectedColumns.Add (startBlock._ColumnID);
		}
		if (!affectedColumns.Contains(endBlock._ColumnID)) {
			affectedColumns.Add (endBlock._ColumnID);
		}
     	// The 0.2s wait matches the move time, so matching starts after the candies land.
     	yield return new WaitForSeconds (.2f);
     	yield return(StartCoroutine(UpdateMatchBlocks()));
     	yield return (StartCoroutine (CheckAllAffectedColumns ()));
		yield return(StartCoroutine(afterMove(false,true)));
	}

	/// <summary>
	/// Works like the quick swap, but the end block may be empty. In that case only the start candy
	/// animates and moves, the end block takes it, and the start block is left with a null candy.
	/// No match processing runs; it only waits 1s, so follow-up checks belong to the caller.
	/// </summary>
	public IEnumerator ReplaceScoopCandys(BlockManager startBlock, BlockManager endBlock, bool isReverse=false)
	{
		Singleton<InputController>.Instance.DisableInput();

		// A reverse swap starts 0.3s later than a forward one.
		if (isReverse) {
			yield return new WaitForSeconds (.3f);
		}

		// The start block must hold a candy; unlike the end candy, it is used without a null
		// check.
		startBlock._Candy.transform.position = new Vector3(startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z - .1f);

		iTween.Stop(startBlock._Candy);
		if (endBlock._Candy != null) {
			iTween.Stop(endBlock._Candy);
		}

		yield return new WaitForEndOfFrame();

		// Animation Candy
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.15f));
		if (endBlock._Candy != null) {
			iTween.ScaleTo(endBlock._Candy, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f));
		}

		// Reset Scale
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1f, "y", 1f, "time", 0.1f));
		if (endBlock._Candy != null) {
			iTween.ScaleTo(endBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1f, "y", 1f, "time", 0.1f));
		}

		// Swipe candies
		MoveObjectToPositionForSwipe(startBlock._Candy, endBlock, 0.2f);
		if (endBlock._Candy != null) {
			MoveObjectToPositionForSwipe (endBlock._Candy, startBlock, 0.2f);
		}
		var _TempCandy = startBlock._Candy;
		// With an empty end block the start block becomes empty and the end block takes the candy.
		if (endBlock._Candy != null) {
			startBlock._Candy = endBlock._Candy;
			endBlock._Candy = _TempCandy;
		} else {
			startBlock._Candy = endBlock._Candy;
			endBlock._Candy = _TempCandy;
		}

		yield return new WaitForSeconds(0f);
		if (!affectedBlockTemp.Contains(startBlock)) {
			affectedBlockTemp.Add (startBlock);
		}
		if (!affectedBlockTemp.Contains(endBlock)) {
			affectedBlockTemp.Add (endBlock);
		}

		if (!affectedColumns.Contains(startBlock._ColumnID)) {
			affectedColumns.Add (startBlock._ColumnID);
		}
		if (!affectedColumns.Contains(endBlock._ColumnID)) {
			affectedColumns.Add (endBlock._ColumnID);
		}
		yield return new WaitForSeconds (1f);
	}

	/// <summary>
	/// Has the same pop, move and reference exchange as the quick swap, with the regular move
	/// helper for both candies. After matching and column checks it ends with
	/// CheckMatchingAutoUpdatedBlocks instead of afterMove.
	/// </summary>
	public IEnumerator ReplaceThisCandys(BlockManager startBlock, BlockManager endBlock)
	{
		Singleton<InputController>.Instance.DisableInput();

		startBlock._Candy.transform.position = new Vector3(startBlock._Candy.transform.position.x, startBlock._Candy.transform.position.y, startBlock._Candy.transform.position.z - .1f);

		iTween.Stop(startBlock._Candy);
		iTween.Stop(endBlock._Candy);

		yield return new WaitForEndOfFrame();

		// Animation Candy
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.15f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.15f));


		// Reset Scale
		iTween.ScaleTo(startBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1f, "y", 1f, "time", 0.1f));
		iTween.ScaleTo(endBlock._Candy, iTween.Hash("delay", 0.15f, "x", 1f, "y", 1f, "time", 0.1f));

		// Swipe candies
		MoveObjectToPositionForSwipe(startBlock._Candy, endBlock, 0.2f);
		MoveObjectToPositionForSwipe(endBlock._Candy, startBlock, 0.2f);

		var _TempCandy = startBlock._Candy;
		startBlock._Candy = endBlock._Candy;
		endBlock._Candy = _TempCandy;

		yield return new WaitForSeconds(0f);
		if (!affectedBlockTemp.Contains(startBlock)) {
			affectedBlockTemp.Add (startBlock);
		}
		if (!affectedBlockTemp.Contains(endBlock)) {
			affectedBlockTemp.Add (endBlock);
		}

		if (!affectedColumns.Contains(startBlock._ColumnID)) {
			affectedColumns.Add (startBlock._ColumnID);
		}
		if (!affectedColumns.Contains(endBlock._ColumnID)) {
			affectedColumns.Add (endBlock._ColumnID);
		}
     	yield return new WaitForSeconds (.7f);
     	yield return(StartCoroutine(UpdateMatchBlocks()));
     	yield return (StartCoroutine (CheckAllAffectedColumns ()));
     	// finishMoveCalled is cleared right before the final check, the same way setVarBeforeMove
     	// clears it before a move.
     	finishMoveCalled = false;
     	yield return(StartCoroutine(CheckMatchingAutoUpdatedBlocks()));
	}

	/// <summary>
	/// When help is shown, each call moves exactly one tutorial forward: the first stage variable
	/// in this else-if chain that matches is advanced and its component's transition method runs.
	/// If two tutorials had nonzero stages, the earlier one in the chain wins. For example, the
	/// box-coin tutorial goes 1→2→3→0 over three calls, and setting 0 leaves it matching nothing
	/// further. The component must already be attached by showHelp.
	/// </summary>
	public void SwipeThisCandys()
	{
		if (Constants.showHelp) {
			if (helpMatch3Stage == 1) {
				helpMatch3Stage = 2;
				transform.GetComponent<HelpMatch3>().finish1Start2();
			} else if (helpMatch8Stage == 1) {
				helpMatch8Stage = 2;
				transform.GetComponent<HelpMatch8>().finish1Start2();
			} else if (helpSurprisePowerStage == 1) {
				helpSurprisePowerStage = 2;
				transform.GetComponent<HelpSurprisePower>().finish1Start2();
			} else if (helpSurprisePowerStage == 2) {
				helpSurprisePowerStage = 3;
				transform.GetComponent<HelpSurprisePower>().finish2Start3();
			} else if (helpMatch5Stage == 1) {
				helpMatch5Stage = 2;
				transform.GetComponent<HelpMatch5>().finish1Start2();
			} else if (helpMatch5Stage == 2) {
				helpMatch5Stage = 3;
				transform.GetComponent<HelpMatch5>().finish2Start3();
			} else if (helpMatch5Stage == 6) {
				helpMatch5Stage = 0;
				transform.GetComponent<HelpMatch5>().finish4Start5();
			} else if (helpMatchCatPathStage == 1) {
				helpMatchCatPathStage = 2;
				transform.GetComponent<HelpMatchCatPath>().finish2Start3();
			} else if (helpMatchCatPathStage == 2) {
				helpMatchCatPathStage = 3;
				transform.GetComponent<HelpMatchCatPath>().finish3Start4();
			} else if (helpMatchCatPathStage == 3) {
				helpMatchCatPathStage = 0;
				transform.GetComponent<HelpMatchCatPath>().finish3Start4();
			} else if (helpMatchBossStage == 1) {
				helpMatchBossStage = 2;
				transform.GetComponent<HelpMatchBoss>().finish1Start2();
			} else if (helpMatchBoss2Stage == 1) {
				helpMatchBoss2Stage = 2;
				transform.GetComponent<HelpMatchBoss2>().finish1Start2();
			} else if (helpMatchBoss3Stage == 1) {
				helpMatchBoss3Stage = 2;
				transform.GetComponent<HelpMatchBoss3>().finish1Start2();
			} else if (helpMatchBoxCoinStage == 1) {
				helpMatchBoxCoinStage = 2;
				transform.GetComponent<HelpMatchBoxCoin>().finish1Start2();
			} else if (helpMatchBoxCoinStage == 2) {
				helpMatchBoxCoinStage = 3;
				transform.GetComponent<HelpMatchBoxCoin>().finish2Start3();
			} else if (helpMatchBoxCoinStage == 3) {
				helpMatchBoxCoinStage = 0;
				transform.GetComponent<HelpMatchBoxCoin>().finish3Start4();
			} else if (helpMatchRabbitStage == 1) {
				helpMatchRabbitStage = 2;
				transform.GetComponent<HelpMatchRabbit>().finish1Start2();
			} else if (helpMatchBirdStage == 1) {
				helpMatchBirdStage = 2;
				transform.GetComponent<HelpMatchBird>().finish1Start2();
			} else if (helpMatchBirdStage == 2) {
				helpMatchBirdStage = 3;
				transform.GetComponent<HelpMatchBird>().finish2Start3();
			} else if (helpMatchBirdStage == 4) {
				helpMatchBirdStage = 0;
				transform.GetComponent<HelpMatchBird>().finish4Start5();
			} else if (helpMatchPowerCombStage == 1) {
				helpMatchPowerCombStage = 0;
				transform.GetComponent<HelpMatchPowerComb>().finish1Start2();
			} else if (helpGummyRabbitStage == 1) {
				helpGummyRabbitStage = 2;
				transform.GetComponent<HelpGummyRabbit>().finish1Start2();
			} else if (helpMatchWrapperStage == 1) {
				helpMatchWrapperStage = 2;
				transform.GetComponent<HelpMatchWrapper>().finish1Start2();
			} else if (helpGummyRabbitStage == 2) {
				helpGummyRabbitStage = 0;
				transform.GetComponent<HelpGummyRabbit>().finish2Start3();
			} else if (helpMatchJamStage == 1) {
				helpMatchJamStage = 2;
				transform.GetComponent<HelpMatchJam>().finish1Start2();
			} else if (helpMatchRokCandyStage == 2) {
				helpMatchRokCandyStage = 0;
				transform.GetComponent<HelpMatchRokCandy>().finish2Start3();
			} else if (helpMatchRokCandyStage == 1) {
				helpMatchRokCandyStage = 2;
				transform.GetComponent<HelpMatchRokCandy>().finish1Start2();
			} else if (helpMatchTwoRokCandyStage == 2) {
				helpMatchTwoRokCandyStage = 0;
				transform.GetComponent<HelpMatchTwoRokCandy>().finish2Start3();
			} else if (helpMatchTwoRokCandyStage == 1) {
				helpMatchTwoRokCandyStage = 2;
				transform.GetComponent<HelpMatchTwoRokCandy>().finish1Start2();
			}
		}
	}

	/// <summary>
	/// Resets per-move counters and flags and disables input before a move resolves. The fairy and
	/// rabbit jump flags are set only when those controllers exist in the scene.
	/// </summary>
	public void setVarBeforeMove()
	{
        BombcountFlagForStick = 0;
        onfirechangesboardFlag = false;
		Singleton<InputController>.Instance.DisableInput();
		finishMoveCalled = false;

		TotalReducedMoleHealth = 0f;

		if (FairyAnimationController.instance != null) {
			FairyAnimationController.instance.FairyHappyJumpAnim = true;
		}

		if (RabbitAnimationController.instance != null) {
			RabbitAnimationController.instance.RabbitHappyJumpAnim = true;
		}

		infect = true;
		calledDizzines = false;
	}

	public void ShowInGameHelp()
	{
		// Input stays disabled while help is chosen; the branches that show no tutorial resume the
		// game themselves.
		Singleton<InputController>.Instance.DisableInput();

		StartCoroutine (showHelp ());
	}

	/// <summary>
	/// Chooses a tutorial by level number, compared as a string, and by level sequence. Levels 2, 4
	/// and 5 pick between cat-path, match-8 and match-5 help; levels 11 and 41 add boss or box-coin
	/// help after 3.5s or 2.5s. Every other level unpauses, resumes, starts hints and places the
	/// chosen boosters. The stage is set before the delay, and the component is added after it.
	/// </summary>
	IEnumerator showHelp()
	{
		if(UserProfile.CurrentLevel.ToString().Equals("2"))
        {
            if (UserProfile.GetLevelSequence() == 2)
            {
                helpMatchPowerCombFlag = false;
                helpMatchCatPathStage = 1;
                yield return new WaitForSeconds(0.5f);
                transform.gameObject.AddComponent<HelpMatchCatPath>();
            }
            else
            {
                helpMatchPowerCombFlag = false;
                helpMatch8Stage = 1;
                yield return new WaitForSeconds(0.5f);
                transform.gameObject.AddComponent<HelpMatch8>();
            }

        }
        else if (UserProfile.CurrentLevel.ToString().Equals("4"))
        {
            if (UserProfile.GetLevelSequence() == 2)
            {
                helpMatchPowerCombFlag = false;
                helpMatch8Stage = 1;
                yield return new WaitForSeconds(0.5f);
                transform.gameObject.AddComponent<HelpMatch8>();
            }
            else
            {
                // Sums RainbowTapCounts over every LevelDetails entry; the Select is an identity
                // projection. For example, totals of 1 and 0 give 1, which is below 2, so match-5
                // help is shown.
                var RainbowTapCount = UserProfile.LevelDetails.Select(e => e).Sum(o => o.RainbowTapCounts);
                if (RainbowTapCount < 2) {
					helpMatchPowerCombFlag = false;
					helpMatch5Stage = 1;
					yield return new WaitForSeconds(0.5f);
					transform.gameObject.AddComponent<HelpMatch5>();
                } else {
						// This resume path runs only when GamePlayUI.instance exists; it clears
						// the help and pause flags before resuming, then starts hints and places
						// boosters.
						if (GamePlayUI.instance != null) {
							GamePlayUI.instance.isHelpOnScreen = false;
							GamePlayUI.instance.isGamePaused = false;
							GamePlayUI.instance.ResumeGame();
							MatchIndicator.instance.StartHint();
							CallPlaceSelectedBoostPowers ();
						}
                }
            }
        }
        else if(UserProfile.CurrentLevel.ToString().Equals("5"))
        {
            if (UserProfile.GetLevelSequence() == 2)
            {
                var RainbowTapCount = UserProfile.LevelDetails.Select(e => e).Sum(o => o.RainbowTapCounts);
                if (RainbowTapCount < 2) {
					helpMatchPowerCombFlag = false;
					helpMatch5Stage = 1;
					yield return new WaitForSeconds(0.5f);
					transform.gameObject.AddComponent<HelpMatch5>();
                } else {
						if (GamePlayUI.instance != null) {
							GamePlayUI.instance.isHelpOnScreen = false;
							GamePlayUI.instance.isGamePaused = false;
							GamePlayUI.instance.ResumeGame();
							MatchIndicator.instance.StartHint();
							CallPlaceSelectedBoostPowers ();
						}
                }
            }
            else
            {
                helpMatchPowerCombFlag = false;
                helpMatchCatPathStage = 1;
                yield return new WaitForSeconds(0.5f);
                transform.gameObject.AddComponent<HelpMatchCatPath>();
            }
        }
        else if(UserProfile.CurrentLevel.ToString().Equals("11"))
        {
            helpMatchBossStage = 1;
            yield return new WaitForSeconds(3.5f);
            transform.gameObject.AddComponent<HelpMatchBoss>();
        }
        else if(UserProfile.CurrentLevel.ToString().Equals("41"))
        {
            helpMatchBoxCoinStage = 1;
            yield return new WaitForSeconds(2.5f);
            transform.gameObject.AddComponent<HelpMatchBoxCoin>();
        }
        else
        {
			if (GamePlayUI.instance != null) {
				GamePlayUI.instance.isHelpOnScreen = false;
				GamePlayUI.instance.isGamePaused = false;
				GamePlayUI.instance.ResumeGame();
				MatchIndicator.instance.StartHint();
				CallPlaceSelectedBoostPowers ();
			}
        }
	}

	/// <summary>
	/// Updates one order objective's label. The order id is parsed from the characters at index 18
	/// onward of the label's parent name, so that name must be at least 18 characters long and end
	/// in an integer. The id is looked up in orderNo, and its required count is read from
	/// orderCounts at the same index. An id that is not found changes nothing.
	/// </summary>
	void UpdateOrderStatus(int i, int orderCounter, Text orderTxt, List<int> orderToRemove, bool txtUpdate = true)
	{
		if (orderTxt != null) {
			int orderID = int.Parse (orderTxt.transform.parent.name.Substring (18));
			int index = orderNo.IndexOf (orderID);
			if ((index > -1) && (index < orderCounts.Count)) {
				int objectiveCount = orderCounts [index];
				// Below the target, the label shows what remains, e.g. target 10 with counter 7
				// shows "3"; txtUpdate false skips only this intermediate update.
				if (orderCounter < objectiveCount) {
					if (txtUpdate) {
						orderTxt.text =(objectiveCount-orderCounter)+"";
					}
				}
				else {
					// Once the target is met, index i is queued in the caller's list for removal,
					// and the label is zeroed and hidden. The check-mark animation plays on the
					// parent's "img-objective/img-status" child, which must exist.
					orderToRemove.Add (i);
					orderTxt.text = "0";
					orderTxt.gameObject.SetActive (false);
					StartCoroutine(rightMarkAnim(orderTxt.transform.parent.Find("img-objective/img-status").gameObject));
				}
			}
		}
	}
}
