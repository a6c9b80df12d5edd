/*
 * Runs several board effects and cat-path hint loops for the GamePlay class. WobbleToyanimation
 * takes each given block's up to eight neighbours, sends particles to qualifying neighbour candies
 * and recolours them after half a second, then feeds the source blocks into the match pipeline.
 * UpgradeSelectedBlocks scans eight straight lines from chosen blocks and appends fully clear
 * lines to selectedBlocks and emtyEdgeBlock. AfterCatPathMoveComplete and BlockShakeHintForCatPath
 * both read the current board's entry of NewGoalPathBlockList and re-schedule themselves with
 * Invoke while MatchIndicator.instance.GoalPathHintRunning stays true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public partial class GamePlay : MonoBehaviour {
	IEnumerator WobbleToyanimation(List<BlockManager> WobbleToyBlk){
		// A zero-second wait still yields, so the effect starts on a later frame and the caller's
		// StartCoroutine returns first.
		yield return new WaitForSeconds(0);
	
		foreach (BlockManager blk in WobbleToyBlk) {
			// GetAdjacentBlocks gives only the in-grid orthogonal neighbours, and the four
			// diagonal fields add the rest, so a block can gather up to eight neighbours.
			List<BlockManager> WToyBlk = GetAdjacentBlocks (blk);
			if (blk._LeftUpperAdjacentBlock != null) {
				WToyBlk.Add (blk._LeftUpperAdjacentBlock);
			}
			if (blk._RightUpperAdjacentBlock != null) {
				WToyBlk.Add (blk._RightUpperAdjacentBlock);
			}
			if (blk._LeftDownAdjacentBlock != null) {
				WToyBlk.Add (blk._LeftDownAdjacentBlock);
			}
			if (blk._RightDownAdjacentBlock != null) {
				WToyBlk.Add (blk._RightDownAdjacentBlock);
			}

			foreach (BlockManager temBlocks in WToyBlk) {
				// A neighbour qualifies only if it has a block of type 42 to 51 and a candy whose
				// name differs from the source candy's name in the single character at index 6.
				// That character is the digit later passed to changeCandyColor. A name shorter
				// than seven characters makes Substring throw.
				if (temBlocks._Block != null && temBlocks._BlockType > 41 && temBlocks._BlockType < 52) {
					if(temBlocks._Candy != null && temBlocks._Candy.name.Substring (6, 1) != blk._Candy.name.Substring (6, 1)){
						// int.Parse runs before the "37" and "38" checks, so a non-numeric tag
						// throws here. Numeric tags qualify only below 4 or when equal to 37 or
						// 38.
						if (int.Parse (temBlocks._Candy.tag) < 4 || temBlocks._Candy.tag == "37" || temBlocks._Candy.tag == "38") {
							int Value = int.Parse (blk._Candy.name.Substring (6, 1));
							// The particle ends up 0.911 lower on z than the source candy: 0.9
							// here plus 0.011 below.
							Vector3 tempPos = new Vector3 (blk._Candy.transform.position.x, blk._Candy.transform.position.y, blk._Candy.transform.position.z - 0.9f);
							// The pool key carries the source digit, so a digit of 3 spawns
							// "rainbow_blast_dots_3".
							Transform tempParticle = ParticleSpawner.ParticlePool.Spawn ("rainbow_blast_dots_" + Value);
							tempParticle.transform.position = new Vector3 (tempPos.x, tempPos.y, tempPos.z - 0.011f);
							// The added component gets the particle's start position and the
							// target candy's x and y at the particle's own z, so the path stays in
							// one z plane.
							tempParticle.transform.gameObject.AddComponent<SlerpTest12> ().startAnimation (tempParticle.transform.position, new Vector3 (temBlocks._Candy.transform.position.x, temBlocks._Candy.transform.position.y, tempParticle.transform.position.z));
							iTween.PunchScale (tempParticle.gameObject, iTween.Hash ("x", 1.5f, "y", 1.5f, "delay", 0.07, "time", 1.5f));

						}
					}
				}
			}

			// After the half-second wait the same checks run again, because candies and tags are
			// read fresh rather than cached from the first pass.
			yield return new WaitForSeconds (0.5f);
			foreach (BlockManager temBlocks in WToyBlk) {
				if (temBlocks._Block != null && temBlocks._BlockType > 41 && temBlocks._BlockType < 52) {
					if(temBlocks._Candy != null && temBlocks._Candy.name.Substring (6, 1) != blk._Candy.name.Substring (6, 1)){
						if (int.Parse (temBlocks._Candy.tag) < 4 || temBlocks._Candy.tag == "37" || temBlocks._Candy.tag == "38") {
							int Value = int.Parse (blk._Candy.name.Substring (6, 1));
							// For tag "3" the child named "soda idle" is swapped for an instance
							// of "GamePlay/soda idle_<digit>". The new object is renamed to "soda
							// idle" so a later Find locates it again.
							if(temBlocks._Candy.tag == "3"){
								Destroy (temBlocks._Candy.transform.Find ("soda idle").gameObject);
								GameObject go = (GameObject)Instantiate (Resources.Load ("GamePlay/soda idle_" + Value));
								go.name = "soda idle";
								go.transform.SetParent (temBlocks._Candy.transform);
								go.transform.localPosition = new Vector3 (0, 0, -0.01f);
								go.transform.localScale = Vector3.one;
								go.gameObject.SetActive (true);
							}
							changeCandyColor (temBlocks._Candy, Value,false);
						}
					}
				}
			}
		}

		// These steps run only after every source block is done. The sources are marked as
		// matched, then UpdateMatchBlocks and CheckAllAffectedColumns each run to completion in
		// that order.
		addToMatchedBlock (WobbleToyBlk, false, 2);
		yield return StartCoroutine( UpdateMatchBlocks (0, false, 0, 0,false, true));
		yield return StartCoroutine (CheckAllAffectedColumns(false));
	}

    /// <summary>
    /// Checks column+1, column−1, row+1 and row−1 in that order. Positions outside the grid are
    /// skipped, so a corner block yields two entries.
    /// </summary>
    List<BlockManager> GetAdjacentBlocks(BlockManager block) {
        List<BlockManager> allConnectedBlocks = new List<BlockManager>();
        GetBlockAtIndex(block._RowID, block._ColumnID + 1, ref allConnectedBlocks);
        GetBlockAtIndex(block._RowID, block._ColumnID - 1, ref allConnectedBlocks);
        GetBlockAtIndex(block._RowID + 1, block._ColumnID, ref allConnectedBlocks);
        GetBlockAtIndex(block._RowID - 1, block._ColumnID, ref allConnectedBlocks);

        return allConnectedBlocks;
    }

    /// <summary>
    /// The bounds test uses the full TotalRowCount and TotalColumnCount, not the per-board limits
    /// used by UpgradeSelectedBlocks.
    /// </summary>
    void GetBlockAtIndex(int rowID, int colID,ref List<BlockManager> allConnectedBlocks) {
        if (rowID >= 0 && rowID < TotalRowCount && colID >= 0 && colID < TotalColumnCount) {
            allConnectedBlocks.Add(_BlockList[rowID][colID]);
        }
    }

    public void UpgradeSelectedBlocks(bool edgeMode = false)
    {
        List<BlockManager> rowSelectedBlocks = new List<BlockManager>();
        List<BlockManager> tempBlocks = new List<BlockManager>();

        // In edge mode every EdgeBlocks entry is scanned. Otherwise only the first and last
        // selected blocks are scanned, which needs selectedBlocks to be non-empty. A single
        // selected block is then scanned twice.
        if (edgeMode)
            tempBlocks.AddRange(EdgeBlocks);
        else
        {
            tempBlocks.Add(selectedBlocks[0]);
            tempBlocks.Add(selectedBlocks[selectedBlocks.Count - 1]);
        }

        foreach (BlockManager currentBlock in tempBlocks)
        {
            // Boards are stacked nine rows apart, so the current board starts at row
            // (CurrentBoard−1)*9. With CurrentBoard 2 the offset is 9, and a block qualifies only
            // with row above 9 and below TotalRowCount−CurrentAddedSpaceRow−1+9. Its column must
            // also be above 0 and below TotalColumnCount−CurrentAddedSpaceColumn−1.
            if (currentBlock._RowID > ((GamePlayUI.instance.CurrentBoard - 1) * 9) && currentBlock._RowID < (TotalRowCount - CurrentAddedSpaceRow - 1)+(GamePlayUI.instance.CurrentBoard - 1)*9 && currentBlock._ColumnID > 0 && currentBlock._ColumnID < (TotalColumnCount - CurrentAddedSpaceColumn - 1))
            {
                List<BlockManager> newSelectedBlocks = new List<BlockManager>();
                // Each scan collects blocks along one line and empties the whole run at the first
                // block whose type is neither 0 nor 1. A line therefore counts only if all its
                // blocks are type 0 or 1. For example, row types 0,1,5 to the left of the block
                // add nothing.
                for (int i = 0; i < currentBlock._ColumnID; i++)
                {
                    newSelectedBlocks.Add(_BlockList[currentBlock._RowID][i]);
                    if (_BlockList[currentBlock._RowID][i]._BlockType != 0 && _BlockList[currentBlock._RowID][i]._BlockType != 1)
                    {
                        newSelectedBlocks.Clear();
                        break;
                    }
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                // The right-hand scan starts at the last grid column, with no
                // CurrentAddedSpaceColumn trim, and stops before the block itself.
                for (int i = TotalColumnCount - 1; i > currentBlock._ColumnID; i--)
                {
                    newSelectedBlocks.Add(_BlockList[currentBlock._RowID][i]);
                    if (_BlockList[currentBlock._RowID][i]._BlockType != 0 && _BlockList[currentBlock._RowID][i]._BlockType != 1)
                    {
                        newSelectedBlocks.Clear();
                        break;
                    }
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                // The upward vertical scan starts at the current board's first row, and the
                // downward scan below starts at its last row before the added space.
                for (int i = (GamePlayUI.instance.CurrentBoard - 1)*9; i < currentBlock._RowID; i++)
                {
                    newSelectedBlocks.Add(_BlockList[i][currentBlock._ColumnID]);
                    if (_BlockList[i][currentBlock._ColumnID]._BlockType != 0 && _BlockList[i][currentBlock._ColumnID]._BlockType != 1)
                    {
                        newSelectedBlocks.Clear();
                        break;
                    }
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                for (int i = (TotalRowCount - CurrentAddedSpaceRow - 1) +((GamePlayUI.instance.CurrentBoard - 1)*9); i > currentBlock._RowID; i--)
                {
                    newSelectedBlocks.Add(_BlockList[i][currentBlock._ColumnID]);
                    if (_BlockList[i][currentBlock._ColumnID]._BlockType != 0 && _BlockList[i][currentBlock._ColumnID]._BlockType != 1)
                    {
                        newSelectedBlocks.Clear();
                        break;
                    }
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                // The diagonal scans walk outward from the block until the row limit. Columns that
                // leave the grid are skipped while the loop keeps running, so only in-grid cells
                // are collected. The same all-or-nothing rule applies.
                int tempColCount = currentBlock._ColumnID - 1;
                for (int i = currentBlock._RowID + 1; i < (TotalRowCount - CurrentAddedSpaceRow) + ((GamePlayUI.instance.CurrentBoard - 1)*9); i++)
                {
                    if (i >= 0 && tempColCount >= 0)
                    {
                        newSelectedBlocks.Add(_BlockList[i][tempColCount]);
                        if (_BlockList[i][tempColCount]._BlockType != 0 && _BlockList[i][tempColCount]._BlockType != 1)
                        {
                            newSelectedBlocks.Clear();
                            break;
                        }
                    }
                    tempColCount--;
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                tempColCount = currentBlock._ColumnID + 1;
                for (int i = currentBlock._RowID + 1; i < (TotalRowCount - CurrentAddedSpaceRow) + ((GamePlayUI.instance.CurrentBoard - 1)*9); i++)
                {
                    if (i >= 0 && tempColCount < TotalColumnCount)
                    {
                        newSelectedBlocks.Add(_BlockList[i][tempColCount]);
                        if (_BlockList[i][tempColCount]._BlockType != 0 && _BlockList[i][tempColCount]._BlockType != 1)
                        {
                            newSelectedBlocks.Clear();
                            break;
                        }
                    }
                    tempColCount++;
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                tempColCount = currentBlock._ColumnID - 1;
                // The upward diagonals stop at the current board's first row instead of row 0.
                for (int i = currentBlock._RowID - 1; i >= (GamePlayUI.instance.CurrentBoard - 1)*9; i--)
                {
                    if (i >= 0 && tempColCount >= 0)
                    {
                        newSelectedBlocks.Add(_BlockList[i][tempColCount]);
                        if (_BlockList[i][tempColCount]._BlockType != 0 && _BlockList[i][tempColCount]._BlockType != 1)
                        {
                            newSelectedBlocks.Clear();
                            break;
                        }
                    }
                    tempColCount--;
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();

                tempColCount = currentBlock._ColumnID + 1;
                for (int i = currentBlock._RowID - 1; i >= (GamePlayUI.instance.CurrentBoard - 1)*9; i--)
                {
                    if (i >= 0 && tempColCount < TotalColumnCount)
                    {
                        newSelectedBlocks.Add(_BlockList[i][tempColCount]);
                        if (_BlockList[i][tempColCount]._BlockType != 0 && _BlockList[i][tempColCount]._BlockType != 1)
                        {
                            newSelectedBlocks.Clear();
                            break;
                        }
                    }
                    tempColCount++;
                }
                rowSelectedBlocks.AddRange(newSelectedBlocks);
                newSelectedBlocks.Clear();
            }
        }

        // emtyEdgeBlock gets each block only once, but selectedBlocks takes the whole list. A
        // block reached from both scanned ends can therefore appear in it twice.
        foreach (BlockManager temp in rowSelectedBlocks)
        {
            if (!emtyEdgeBlock.Contains(temp))
                emtyEdgeBlock.Add(temp);
        }
        selectedBlocks.AddRange(rowSelectedBlocks);
    }

    public void AfterCatPathMoveComplete()
    {
        // Entry 0 of the current board's path is where the cat stands, and entry 1 is the next
        // tile the hint points at.
        if(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard-1].Count>1)
        { 
            int tempNextGoalPathType = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1]._BlockType;
            bool goalFound = false;
            // For type 46, a stick between the two tiles enables the hint once for each breakable
            // stick joining them in either order, passing that stick's _BreakCount. With no stick,
            // the hint is enabled only if the next tile's candy has tag "8", passing −1.
            if (tempNextGoalPathType == 46)
            {
                if (MatchIndicator.instance.StickInbetween(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard -1][0], NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1]))
                {
                    foreach (StickManager temStick in groupOfStick)
                    {
                        if (temStick._Breakable)
                        {
                            if ((temStick._FirstBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0] && temStick._SecondBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1])||
                                (temStick._SecondBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0] && temStick._FirstBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1]))
                            {   
                                goalFound = true;
                                CatAnimationController.instance.EnableHintAnimationForGoalPath(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1], temStick._BreakCount);
                            }
                        }
                    }
                }
                else
                {
                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1]._Candy != null)
                    {
                        if(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1]._Candy.tag == "8")
                        {
                            goalFound = true;
                            CatAnimationController.instance.EnableHintAnimationForGoalPath(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1], -1);
                        }
                    }
                }
            }
            else if(tempNextGoalPathType < 41 || tempNextGoalPathType > 47)
            {
                                goalFound = true;
                    CatAnimationController.instance.EnableHintAnimationForGoalPath(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1],-1);
            }
            // With one board, or on the last board, the final path entry is left out of the scan
            // below. For example, five entries then check indices 1 to 3.
            bool isLastTile = false;
            if (GamePlayUI.instance.TotalBoard > 1)
                isLastTile = GamePlayUI.instance.CurrentBoard >= GamePlayUI.instance.TotalBoard;
            else
                isLastTile = true;

            var isHalfWayBlock = false;
            for (var i = 1; i < NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count - (isLastTile ? 1 : 0); i++)
            {
                var tile = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i];
                if (tile._BlockType == 47 && tile._Candy == null)
                {
                    isHalfWayBlock = true;
                   break;
                }
            }

            // The method re-schedules itself only while the hint flag is on and a hint was
            // enabled. The delay is 4 seconds if a scanned type-47 tile has no candy, otherwise 7
            // seconds.
            if(MatchIndicator.instance.GoalPathHintRunning)
                if (goalFound)
                    Invoke("AfterCatPathMoveComplete", isHalfWayBlock ? 4f : 7f);
        }
    }

    public void BlockShakeHintForCatPath()
    {
        List<BlockManager> temBlocks = new List<BlockManager>();

        if(NewGoalPathBlockList.Count > GamePlayUI.instance.CurrentBoard - 1)
        {
            // Only the leading run from index 1 is shaken, stopping at the first type from 41 to
            // 47. Path types x,10,3,44,5 shake the blocks of types 10 and 3. Nothing shakes if
            // entry 1 itself is in that range.
            if(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count > 1)
            {
                BlockManager tempNextGoalPathBlock = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1];
                if(tempNextGoalPathBlock._BlockType < 41 || tempNextGoalPathBlock._BlockType > 47)
                {
                    for (int i = 1; i < NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count; i++)

                    {
                        if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._BlockType < 41 ||
                            NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._BlockType > 47)
                        {
                            temBlocks.Add(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]);
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (temBlocks.Count > 0)
                    {
                        foreach (BlockManager tempBlock in temBlocks)
                        {
                            if (tempBlock._Block != null)
                            {
                                AnimateBloc(tempBlock);
                            }
                        }
                    }
                }
              
            }

            // The loop keeps going whenever the hint flag is on, even if nothing shook. The
            // integer overload of Random.Range excludes its maximum, so the delay is 3, 4 or 5
            // seconds.
            if (MatchIndicator.instance.GoalPathHintRunning)
                Invoke("BlockShakeHintForCatPath", UnityEngine.Random.Range(3, 6));
        }   
    }

    void AnimateBloc(BlockManager block)
    {
        // One second of linear progress from 0 to 1 drives both curves on each update. Their
        // values set the x and y scale and the z rotation of the child "root", which is looked up
        // again on every update.
        iTween.ValueTo(block._Block.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 1f, "easetype", "linear", "onupdate", new Action<object>((object newVal) =>
        {
            float rotation = CatAnimationController.instance.Rotationcurve.Evaluate((float)newVal);
            float scale = CatAnimationController.instance.Scalecurve.Evaluate((float)newVal);
            block._Block.Find("root").localScale = new Vector3(scale, scale, 1f);
            block._Block.Find("root").localEulerAngles = new Vector3(0, 0, rotation);
        })));
    }

    IEnumerator MoVetoPositionForGoal(int index)
    {
        // Walks from index−1 down to 1, skipping entry 0, and moves each candy one step forward
        // along the path. With index 4, entries 3, 2 and 1 move to 4, 3 and 2, one second apart.
        // Starting from the far end means each target slot was just emptied by the previous step.
        if(index >= 0 && index <= (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count - 1))
        {
            for(int i=index -1; i >0; i--)
            {
                if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Candy != null)
                {
                    GameObject GoalObj = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Candy;
                    BlockManager targetBlock = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1];
                    MoveObjectToPosition(GoalObj, targetBlock, 0.2f);
                    // The source block drops its candy reference and the target block takes it,
                    // replacing whatever _Candy it held. The swap into GoalObj only changes a
                    // local.
                    NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Candy = null;

                    GameObject _TempCandy = GoalObj;
                    GoalObj = targetBlock._Candy;
                    targetBlock._Candy = _TempCandy;
                    yield return new WaitForSeconds(1);
                }
            }
        }
    }

    IEnumerator AfterMovesCompleteForStrawberry()
    {
        // Waits one frame before reading the flag and drag list.
        yield return 0;
        if (StrawberryFlag == true)
        {
            if (DragMatchBlocksList != null)
            {
                if (DragMatchBlocksList.Count > 1)
                {
                    // Needs at least two dragged blocks, with the first holding a candy tagged
                    // "35". The swipe runs from the first dragged block to the last with "7".
                    if (DragMatchBlocksList[0]._Candy != null && DragMatchBlocksList[0]._Candy.tag == "35")
                    {
                        // The flag is cleared before the swipe is awaited, so a second run
                        // starting during the swipe finds it false and does not swipe again.
                        StrawberryFlag = false;
                        yield return StartCoroutine(SwipeStrawberry(DragMatchBlocksList[0], DragMatchBlocksList[DragMatchBlocksList.Count - 1], "7"));



                    }
                }
            }
        }
    }

}
