/*
 * Fills empty cells from the side after a move. For each block in EmptyBlockTopStack that still
 * has no candy, it checks that block's two upper diagonal neighbours, or the lower ones when
 * candies come from the bottom. It slides an eligible candy across with AddCandyToPosition and
 * lets ArrangeThisColumn resettle both columns. Each slide pauses for a third of BlockMoveTime, so
 * the coroutine spans frames while the shared board lists may change. Blocks queued in
 * EmptyBlockTopStackTemp are then handled in further rounds, and the tail recolours lines for
 * objectDList before waiting on CheckMatchingAutoUpdatedBlocks.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class GamePlay : MonoBehaviour {

        /// <summary>
        /// Must be started with StartCoroutine because it yields between slides. finishMove is not
        /// read here; it is only forwarded to CheckMatchingAutoUpdatedBlocks at the end.
        /// </summary>
        IEnumerator checkForSideFill(bool finishMove = true) {
		// In quest mode the priority list is emptied at the start. The candyFillPriority tests in
		// the two preference branches therefore find no match as the pass begins, and the
		// alternating fallback chooses the sources.
		if (LevelReader.instance.CheckQuestMode) {
			candyFillPriority.Clear ();
		}
		// The foreach runs over a snapshot. Changes made to EmptyBlockTopStack while this
		// coroutine is suspended at a yield cannot invalidate the enumerator.
		List<BlockManager> EmptyBlockTopStackUltraTemp = new List<BlockManager>(EmptyBlockTopStack);
		foreach (BlockManager EmptyBlocksColumn in EmptyBlockTopStackUltraTemp) {
			// TurnCount belongs to one target block and only grows in the fallback branch. Odd
			// counts try the left upper neighbour first and even counts the right one.
			int TurnCount = 0;
			// The two candidate sources for the current target. First is tried before Second, and
			// both are re-chosen on every iteration of the inner loop.
			BlockManager FirstUpperAdjacentBlockTemp = null;
			BlockManager SecondUpperAdjacentBlockTemp = null;
			// Keeps pulling candies into this block while its _Candy is null. A successful slide
			// uses continue to come back to this test, and the break at the bottom ends the loop
			// when no source could move.
			while (EmptyBlocksColumn._Candy == null) {
				// First preference is the right upper neighbour. Its type must lie in 42..51,
				// since x equals Clamp(x, 42, 51) only inside that range, and its candy's tag,
				// parsed as an int, must be in candyFillPriority. int.Parse throws if the tag is
				// not numeric.
				if ((EmptyBlocksColumn._RightUpperAdjacentBlock != null) && (EmptyBlocksColumn._RightUpperAdjacentBlock._BlockType == Mathf.Clamp (EmptyBlocksColumn._RightUpperAdjacentBlock._BlockType, 42, 51)) && 
					(EmptyBlocksColumn._RightUpperAdjacentBlock._Candy != null) && (candyFillPriority.Contains (int.Parse (EmptyBlocksColumn._RightUpperAdjacentBlock._Candy.tag)))) {
					// The right neighbour leads and the left one, which may be null, is kept as
					// the second try.
					FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
					SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
					// If the left neighbour also qualifies (it also needs a non-null _Block) and
					// its tag is the smaller number, the pair is swapped so the lower tag is tried
					// first. For example, a right tag of 5 and a left tag of 3 make left the first
					// source. With equal tags the right one stays first.
					if ((SecondUpperAdjacentBlockTemp != null) && (SecondUpperAdjacentBlockTemp._Block != null) && (SecondUpperAdjacentBlockTemp._BlockType == Mathf.Clamp (SecondUpperAdjacentBlockTemp._BlockType, 42, 51)) && 
						(SecondUpperAdjacentBlockTemp._Candy != null) && (candyFillPriority.Contains (int.Parse (SecondUpperAdjacentBlockTemp._Candy.tag))) && (int.Parse (FirstUpperAdjacentBlockTemp._Candy.tag) > int.Parse (SecondUpperAdjacentBlockTemp._Candy.tag))) {
						FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
						SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
					}
				} else if ((EmptyBlocksColumn._LeftUpperAdjacentBlock != null) && (EmptyBlocksColumn._LeftUpperAdjacentBlock._BlockType == Mathf.Clamp (EmptyBlocksColumn._LeftUpperAdjacentBlock._BlockType, 42, 51)) && 
					(EmptyBlocksColumn._LeftUpperAdjacentBlock._Candy != null) && (candyFillPriority.Contains (int.Parse (EmptyBlocksColumn._LeftUpperAdjacentBlock._Candy.tag)))) {
					// Only the left neighbour matches the priority list, so it goes first and the
					// right neighbour remains the fallback.
					FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
					SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
				} else {
					// Fallback when neither neighbour matches the priority list. For example, on
					// the first check TurnCount becomes 1, so the left upper neighbour leads.
					// After a slide and continue, the next fallback makes it 2 and the right one
					// leads, which alternates the side candies come from.
					TurnCount++;
					if (TurnCount % 2 == 0) {
						// If neither TopGenerateCandy nor BottomGenerateCandy is set, the sources
						// keep their values from the previous iteration, which are null on the
						// first one.
						if (TopGenerateCandy) {
							FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
							SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
						} else if (BottomGenerateCandy) {
							// With bottom generation the lower diagonals are used instead, right
							// before left on both parities.
							FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightDownAdjacentBlock;
							SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftDownAdjacentBlock;
						}
					} else {
						if (TopGenerateCandy) {
							FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
							SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
						} else if (BottomGenerateCandy) {
							FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightDownAdjacentBlock;
							SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftDownAdjacentBlock;
						}
					}
				}
				// contain is true when the empty block belongs to any list in princessBlocks. Such
				// a target only accepts a candy when fillPrincess is set.
				bool contain = false;
				foreach (List<BlockManager> princessBlock in princessBlocks) {
					if (princessBlock.Contains (EmptyBlocksColumn)) {
						contain = true;
						break;
					}
				}
				bool containRing = false;
				// containRing marks a target lying on the current board's goal path, and such a
				// target is never filled here. The Count >= CurrentBoard test keeps the
				// CurrentBoard - 1 index inside the list.
				if ((NewGoalPathBlockList != null) && (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard) && NewGoalPathBlockList [GamePlayUI.instance.CurrentBoard - 1].Contains (EmptyBlocksColumn)) {
					containRing = true;
				}
				bool containCone = false;

				// Per-source vetoes for this target. The stick test and the goal-path test below
				// both set them.
				bool firstBlockedByStick = false;
				bool secondBlockedByStick = false;
				// checkForStickBlock is consulted only when isStickUsed. It gets the target and
				// each source, and a null source is passed as is.
				if (isStickUsed) {
					firstBlockedByStick = checkForStickBlock (EmptyBlocksColumn, FirstUpperAdjacentBlockTemp);
					secondBlockedByStick = checkForStickBlock (EmptyBlocksColumn, SecondUpperAdjacentBlockTemp);
				}
				// A source on the current board's goal path is also vetoed, by reusing the stick
				// flags.
				if ((NewGoalPathBlockList != null) && (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard) && NewGoalPathBlockList [GamePlayUI.instance.CurrentBoard - 1].Contains (FirstUpperAdjacentBlockTemp)) {
					firstBlockedByStick = true;
				}
				if ((NewGoalPathBlockList != null) && (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard) && NewGoalPathBlockList [GamePlayUI.instance.CurrentBoard - 1].Contains (SecondUpperAdjacentBlockTemp)) {
					secondBlockedByStick = true;
				}
				// Quest-mode slide from the first source. It must hold a candy, have a type in
				// 42..51 and carry a tag outside the excluded list. This list also excludes "8",
				// which the non-quest checks further down allow.
				if ((LevelReader.instance.CheckQuestMode) && (FirstUpperAdjacentBlockTemp != null)&& (FirstUpperAdjacentBlockTemp._Candy != null) && (FirstUpperAdjacentBlockTemp._BlockType > 41) && (FirstUpperAdjacentBlockTemp._BlockType < 52)
					&& (FirstUpperAdjacentBlockTemp._Candy.tag != "32") && (FirstUpperAdjacentBlockTemp._Candy.tag != "8") && (FirstUpperAdjacentBlockTemp._Candy.tag != "23") && (FirstUpperAdjacentBlockTemp._Candy.tag != "15") && 
					(FirstUpperAdjacentBlockTemp._Candy.tag != "36")
					&& (FirstUpperAdjacentBlockTemp._Candy.tag != "26") && (FirstUpperAdjacentBlockTemp._Candy.tag != "30") && (FirstUpperAdjacentBlockTemp._Candy.tag != "27") && 
					(FirstUpperAdjacentBlockTemp._Candy.tag != "21") && (FirstUpperAdjacentBlockTemp._Candy.tag != "18")) {
					// A princess target without fillPrincess, a goal-path target, or a vetoed
					// source falls through to the next check instead of moving.
					if (fillPrincess || !contain) {
						if (!containRing && !containCone && !firstBlockedByStick) {
							// The candy is sent to the target's row and column with a travel time
							// of BlockMoveTime / 3, and the source slot is cleared right after.
							AddCandyToPosition (FirstUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
							FirstUpperAdjacentBlockTemp._Candy = null;
							// The source type is remapped: 42 becomes 44, 43 becomes 45, 46
							// becomes 47, and any other type in range is left unchanged.
							if (FirstUpperAdjacentBlockTemp._BlockType == 42) {
								FirstUpperAdjacentBlockTemp._BlockType = 44;
							} else if (FirstUpperAdjacentBlockTemp._BlockType == 43) {
								FirstUpperAdjacentBlockTemp._BlockType = 45;
							} else if (FirstUpperAdjacentBlockTemp._BlockType == 46) {
								FirstUpperAdjacentBlockTemp._BlockType = 47;
							}
							// The source column is resettled first. The wait equals the slide time
							// passed to AddCandyToPosition, for example 0.1 s when BlockMoveTime
							// is 0.3, and only then is the target's column resettled.
							StartCoroutine (ArrangeThisColumn (FirstUpperAdjacentBlockTemp, true, false));
							yield return new WaitForSeconds (BlockMoveTime / 3);
							StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
							// Returns to the while test, which ends the loop for this target once
							// its _Candy is no longer null, or tries another slide if it still is.
							continue;
						}
					}
				}
				// The same quest-mode rules for the second source, reached only when the first did
				// not move a candy.
				if ((LevelReader.instance.CheckQuestMode) && (SecondUpperAdjacentBlockTemp != null) && (SecondUpperAdjacentBlockTemp._Candy != null) && (SecondUpperAdjacentBlockTemp._BlockType > 41) && (SecondUpperAdjacentBlockTemp._BlockType < 52)
					&& (SecondUpperAdjacentBlockTemp._Candy.tag != "32") && (SecondUpperAdjacentBlockTemp._Candy.tag != "8") && (SecondUpperAdjacentBlockTemp._Candy.tag != "23") && (SecondUpperAdjacentBlockTemp._Candy.tag != "15") && 
					(SecondUpperAdjacentBlockTemp._Candy.tag != "36")
					&& (SecondUpperAdjacentBlockTemp._Candy.tag != "26") && (SecondUpperAdjacentBlockTemp._Candy.tag != "30") && (SecondUpperAdjacentBlockTemp._Candy.tag != "27") && 
					(SecondUpperAdjacentBlockTemp._Candy.tag != "21") && (SecondUpperAdjacentBlockTemp._Candy.tag != "18")) {
					if (fillPrincess || !contain) {
						if (!containRing && !containCone && !secondBlockedByStick) {
							AddCandyToPosition (SecondUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
							SecondUpperAdjacentBlockTemp._Candy = null;
							if (SecondUpperAdjacentBlockTemp._BlockType == 42) {
								SecondUpperAdjacentBlockTemp._BlockType = 44;
							} else if (SecondUpperAdjacentBlockTemp._BlockType == 43) {
								SecondUpperAdjacentBlockTemp._BlockType = 45;
							} else if (SecondUpperAdjacentBlockTemp._BlockType == 46) {
								SecondUpperAdjacentBlockTemp._BlockType = 47;
							}
							StartCoroutine (ArrangeThisColumn (SecondUpperAdjacentBlockTemp, true, false));
							yield return new WaitForSeconds (BlockMoveTime / 3);
							StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
							continue;
						}
					}
				}
				// Non-quest counterpart of the first-source check. It differs only in the mode
				// test and in allowing tag "8".
				if ((!LevelReader.instance.CheckQuestMode) && (FirstUpperAdjacentBlockTemp != null) && (FirstUpperAdjacentBlockTemp._Candy != null) && (FirstUpperAdjacentBlockTemp._BlockType > 41) && (FirstUpperAdjacentBlockTemp._BlockType < 52)
					&& (FirstUpperAdjacentBlockTemp._Candy.tag != "32") && (FirstUpperAdjacentBlockTemp._Candy.tag != "23") && (FirstUpperAdjacentBlockTemp._Candy.tag != "15") && 
					(FirstUpperAdjacentBlockTemp._Candy.tag != "36")
					&& (FirstUpperAdjacentBlockTemp._Candy.tag != "26") && (FirstUpperAdjacentBlockTemp._Candy.tag != "30") && (FirstUpperAdjacentBlockTemp._Candy.tag != "27") && 
					(FirstUpperAdjacentBlockTemp._Candy.tag != "21") && (FirstUpperAdjacentBlockTemp._Candy.tag != "18")) {
					if (fillPrincess || !contain) {
						if (!containRing && !containCone && !firstBlockedByStick) {
							AddCandyToPosition (FirstUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
							FirstUpperAdjacentBlockTemp._Candy = null;
							if (FirstUpperAdjacentBlockTemp._BlockType == 42) {
								FirstUpperAdjacentBlockTemp._BlockType = 44;
							} else if (FirstUpperAdjacentBlockTemp._BlockType == 43) {
								FirstUpperAdjacentBlockTemp._BlockType = 45;
							} else if (FirstUpperAdjacentBlockTemp._BlockType == 46) {
								FirstUpperAdjacentBlockTemp._BlockType = 47;
							}
							StartCoroutine (ArrangeThisColumn (FirstUpperAdjacentBlockTemp, true, false));
							yield return new WaitForSeconds (BlockMoveTime / 3);
							StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
							continue;
						}
					}
				}
				// Non-quest second-source check, with the same type range, exclusions and vetoes.
				if ((!LevelReader.instance.CheckQuestMode) && (SecondUpperAdjacentBlockTemp != null) && (SecondUpperAdjacentBlockTemp._Candy != null) && (SecondUpperAdjacentBlockTemp._BlockType > 41) && (SecondUpperAdjacentBlockTemp._BlockType < 52)
					&& (SecondUpperAdjacentBlockTemp._Candy.tag != "32") && (SecondUpperAdjacentBlockTemp._Candy.tag != "23") && (SecondUpperAdjacentBlockTemp._Candy.tag != "15") && 
					(SecondUpperAdjacentBlockTemp._Candy.tag != "36")
					&& (SecondUpperAdjacentBlockTemp._Candy.tag != "26") && (SecondUpperAdjacentBlockTemp._Candy.tag != "30") && (SecondUpperAdjacentBlockTemp._Candy.tag != "27") && 
					(SecondUpperAdjacentBlockTemp._Candy.tag != "21") && (SecondUpperAdjacentBlockTemp._Candy.tag != "18")) {
					if (fillPrincess || !contain) {
						if (!containRing && !containCone && !secondBlockedByStick) {
							AddCandyToPosition (SecondUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
							SecondUpperAdjacentBlockTemp._Candy = null;
							if (SecondUpperAdjacentBlockTemp._BlockType == 42) {
								SecondUpperAdjacentBlockTemp._BlockType = 44;
							} else if (SecondUpperAdjacentBlockTemp._BlockType == 43) {
								SecondUpperAdjacentBlockTemp._BlockType = 45;
							} else if (SecondUpperAdjacentBlockTemp._BlockType == 46) {
								SecondUpperAdjacentBlockTemp._BlockType = 47;
							}
							StartCoroutine (ArrangeThisColumn (SecondUpperAdjacentBlockTemp, true, false));
							yield return new WaitForSeconds (BlockMoveTime / 3);
							StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
							continue;
						}
					}
				}
				// Reached when no candidate moved a candy. The target stays empty and the foreach
				// goes on to the next stack entry.
				break;
			}
		}
		// Further rounds. Whatever sits in EmptyBlockTopStackTemp becomes the new stack and is
		// processed exactly like the first pass. Rounds repeat until one finishes with
		// EmptyBlockTopStackTemp empty.
		while (EmptyBlockTopStackTemp.Count > 0) {
			EmptyBlockTopStack.Clear ();
			EmptyBlockTopStack.AddRange (EmptyBlockTopStackTemp);
			// Temp is cleared before the round starts, so entries it gains during this round are
			// left for the next one.
			EmptyBlockTopStackTemp.Clear ();
			// A fresh snapshot, for the same reason as in the first pass.
			EmptyBlockTopStackUltraTemp = new List<BlockManager> (EmptyBlockTopStack);
			foreach (BlockManager EmptyBlocksColumn in EmptyBlockTopStackUltraTemp) {
				int TurnCount = 0;
				BlockManager FirstUpperAdjacentBlockTemp = null;
				BlockManager SecondUpperAdjacentBlockTemp = null;
				// Source choice, vetoes and slides for each target mirror the first pass.
				while (EmptyBlocksColumn._Candy == null) {
					if ((EmptyBlocksColumn._RightUpperAdjacentBlock != null) && (EmptyBlocksColumn._RightUpperAdjacentBlock._BlockType == Mathf.Clamp (EmptyBlocksColumn._RightUpperAdjacentBlock._BlockType, 42, 51)) && 
						(EmptyBlocksColumn._RightUpperAdjacentBlock._Candy != null) && (candyFillPriority.Contains (int.Parse (EmptyBlocksColumn._RightUpperAdjacentBlock._Candy.tag)))) {
						FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
						SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
						// The same lower-tag-first swap as in the first pass.
						if ((SecondUpperAdjacentBlockTemp != null) && (SecondUpperAdjacentBlockTemp._Block != null) && (SecondUpperAdjacentBlockTemp._BlockType == Mathf.Clamp (SecondUpperAdjacentBlockTemp._BlockType, 42, 51)) && 
							(SecondUpperAdjacentBlockTemp._Candy != null) && (candyFillPriority.Contains (int.Parse (SecondUpperAdjacentBlockTemp._Candy.tag))) && (int.Parse (FirstUpperAdjacentBlockTemp._Candy.tag) > int.Parse (SecondUpperAdjacentBlockTemp._Candy.tag))) {
							FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
							SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
						}
					} else if ((EmptyBlocksColumn._LeftUpperAdjacentBlock != null) && (EmptyBlocksColumn._LeftUpperAdjacentBlock._BlockType == Mathf.Clamp (EmptyBlocksColumn._LeftUpperAdjacentBlock._BlockType, 42, 51)) && 
						(EmptyBlocksColumn._LeftUpperAdjacentBlock._Candy != null) && (candyFillPriority.Contains (int.Parse (EmptyBlocksColumn._LeftUpperAdjacentBlock._Candy.tag)))) {
						FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
						SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
					} else {
						// The same alternation: odd counts lead with the left upper neighbour and
						// even counts with the right one.
						TurnCount++;
						if (TurnCount % 2 == 0) {
							if (TopGenerateCandy) {
								FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
								SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
							} else if (BottomGenerateCandy) {
								FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightDownAdjacentBlock;
								SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftDownAdjacentBlock;
							}
						} else {
							if (TopGenerateCandy) {
								FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftUpperAdjacentBlock;
								SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._RightUpperAdjacentBlock;
							} else if (BottomGenerateCandy) {
								FirstUpperAdjacentBlockTemp = EmptyBlocksColumn._RightDownAdjacentBlock;
								SecondUpperAdjacentBlockTemp = EmptyBlocksColumn._LeftDownAdjacentBlock;
							}
						}
					}
					// The princess, goal-path and stick tests are recomputed for every attempt,
					// because the sources change after each slide.
					bool contain = false;
					foreach (List<BlockManager> princessBlock in princessBlocks) {
						if (princessBlock.Contains (EmptyBlocksColumn)) {
							contain = true;
							break;
						}
					}
					bool containRing = false;
					if ((NewGoalPathBlockList != null) && (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard) && NewGoalPathBlockList [GamePlayUI.instance.CurrentBoard - 1].Contains (EmptyBlocksColumn)) {
						containRing = true;
					}
					bool containCone = false;

					bool firstBlockedByStick = false;
					bool secondBlockedByStick = false;
					if (isStickUsed) {
						firstBlockedByStick = checkForStickBlock (EmptyBlocksColumn, FirstUpperAdjacentBlockTemp);
						secondBlockedByStick = checkForStickBlock (EmptyBlocksColumn, SecondUpperAdjacentBlockTemp);
					}
					if ((NewGoalPathBlockList != null) && (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard) && NewGoalPathBlockList [GamePlayUI.instance.CurrentBoard - 1].Contains (FirstUpperAdjacentBlockTemp)) {
						firstBlockedByStick = true;
					}
					if ((NewGoalPathBlockList != null) && (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard) && NewGoalPathBlockList [GamePlayUI.instance.CurrentBoard - 1].Contains (SecondUpperAdjacentBlockTemp)) {
						secondBlockedByStick = true;
					}
					// Quest-mode slide from the first source, with the same exclusion list that
					// includes "8".
					if ((LevelReader.instance.CheckQuestMode) && (FirstUpperAdjacentBlockTemp != null)&& (FirstUpperAdjacentBlockTemp._Candy != null) && (FirstUpperAdjacentBlockTemp._BlockType > 41) && (FirstUpperAdjacentBlockTemp._BlockType < 52)
						&& (FirstUpperAdjacentBlockTemp._Candy.tag != "32") && (FirstUpperAdjacentBlockTemp._Candy.tag != "8") && (FirstUpperAdjacentBlockTemp._Candy.tag != "23") && (FirstUpperAdjacentBlockTemp._Candy.tag != "15") && 
						(FirstUpperAdjacentBlockTemp._Candy.tag != "36")
						&& (FirstUpperAdjacentBlockTemp._Candy.tag != "26") && (FirstUpperAdjacentBlockTemp._Candy.tag != "30") && (FirstUpperAdjacentBlockTemp._Candy.tag != "27") && 
						(FirstUpperAdjacentBlockTemp._Candy.tag != "21") && (FirstUpperAdjacentBlockTemp._Candy.tag != "18")) {
						if (fillPrincess || !contain) {
							if (!containRing && !containCone && !firstBlockedByStick) {
								// The slide, clearing of the source and type remap follow the
								// first pass, with the same BlockMoveTime / 3 timing.
								AddCandyToPosition (FirstUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
								FirstUpperAdjacentBlockTemp._Candy = null;
								if (FirstUpperAdjacentBlockTemp._BlockType == 42) {
									FirstUpperAdjacentBlockTemp._BlockType = 44;
								} else if (FirstUpperAdjacentBlockTemp._BlockType == 43) {
									FirstUpperAdjacentBlockTemp._BlockType = 45;
								} else if (FirstUpperAdjacentBlockTemp._BlockType == 46) {
									FirstUpperAdjacentBlockTemp._BlockType = 47;
								}
								StartCoroutine (ArrangeThisColumn (FirstUpperAdjacentBlockTemp, true, false));
								yield return new WaitForSeconds (BlockMoveTime / 3);
								StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
								continue;
							}
						}
					}
					// Quest-mode check for the second source.
					if ((LevelReader.instance.CheckQuestMode) && (SecondUpperAdjacentBlockTemp != null) && (SecondUpperAdjacentBlockTemp._Candy != null) && (SecondUpperAdjacentBlockTemp._BlockType > 41) && (SecondUpperAdjacentBlockTemp._BlockType < 52)
						&& (SecondUpperAdjacentBlockTemp._Candy.tag != "32") && (SecondUpperAdjacentBlockTemp._Candy.tag != "8") && (SecondUpperAdjacentBlockTemp._Candy.tag != "23") && (SecondUpperAdjacentBlockTemp._Candy.tag != "15") && 
						(SecondUpperAdjacentBlockTemp._Candy.tag != "36")
						&& (SecondUpperAdjacentBlockTemp._Candy.tag != "26") && (SecondUpperAdjacentBlockTemp._Candy.tag != "30") && (SecondUpperAdjacentBlockTemp._Candy.tag != "27") && 
						(SecondUpperAdjacentBlockTemp._Candy.tag != "21") && (SecondUpperAdjacentBlockTemp._Candy.tag != "18")) {
						if (fillPrincess || !contain) {
							if (!containRing && !containCone && !secondBlockedByStick) {
								AddCandyToPosition (SecondUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
								SecondUpperAdjacentBlockTemp._Candy = null;
								if (SecondUpperAdjacentBlockTemp._BlockType == 42) {
									SecondUpperAdjacentBlockTemp._BlockType = 44;
								} else if (SecondUpperAdjacentBlockTemp._BlockType == 43) {
									SecondUpperAdjacentBlockTemp._BlockType = 45;
								} else if (SecondUpperAdjacentBlockTemp._BlockType == 46) {
									SecondUpperAdjacentBlockTemp._BlockType = 47;
								}
								StartCoroutine (ArrangeThisColumn (SecondUpperAdjacentBlockTemp, true, false));
								yield return new WaitForSeconds (BlockMoveTime / 3);
								StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
								continue;
							}
						}
					}
					// Non-quest check for the first source, which allows tag "8".
					if ((!LevelReader.instance.CheckQuestMode) && (FirstUpperAdjacentBlockTemp != null) && (FirstUpperAdjacentBlockTemp._Candy != null) && (FirstUpperAdjacentBlockTemp._BlockType > 41) && (FirstUpperAdjacentBlockTemp._BlockType < 52)
						&& (FirstUpperAdjacentBlockTemp._Candy.tag != "32") && (FirstUpperAdjacentBlockTemp._Candy.tag != "23") && (FirstUpperAdjacentBlockTemp._Candy.tag != "15") && 
						(FirstUpperAdjacentBlockTemp._Candy.tag != "36")
						&& (FirstUpperAdjacentBlockTemp._Candy.tag != "26") && (FirstUpperAdjacentBlockTemp._Candy.tag != "30") && (FirstUpperAdjacentBlockTemp._Candy.tag != "27") && 
						(FirstUpperAdjacentBlockTemp._Candy.tag != "21") && (FirstUpperAdjacentBlockTemp._Candy.tag != "18")) {
						if (fillPrincess || !contain) {
							if (!containRing && !containCone && !firstBlockedByStick) {
								AddCandyToPosition (FirstUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
								FirstUpperAdjacentBlockTemp._Candy = null;
								if (FirstUpperAdjacentBlockTemp._BlockType == 42) {
									FirstUpperAdjacentBlockTemp._BlockType = 44;
								} else if (FirstUpperAdjacentBlockTemp._BlockType == 43) {
									FirstUpperAdjacentBlockTemp._BlockType = 45;
								} else if (FirstUpperAdjacentBlockTemp._BlockType == 46) {
									FirstUpperAdjacentBlockTemp._BlockType = 47;
								}
								StartCoroutine (ArrangeThisColumn (FirstUpperAdjacentBlockTemp, true, false));
								yield return new WaitForSeconds (BlockMoveTime / 3);
								StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
								continue;
							}
						}
					}
					// Non-quest check for the second source.
					if ((!LevelReader.instance.CheckQuestMode) && (SecondUpperAdjacentBlockTemp != null) && (SecondUpperAdjacentBlockTemp._Candy != null) && (SecondUpperAdjacentBlockTemp._BlockType > 41) && (SecondUpperAdjacentBlockTemp._BlockType < 52)
						&& (SecondUpperAdjacentBlockTemp._Candy.tag != "32") && (SecondUpperAdjacentBlockTemp._Candy.tag != "23") && (SecondUpperAdjacentBlockTemp._Candy.tag != "15") && 
						(SecondUpperAdjacentBlockTemp._Candy.tag != "36")
						&& (SecondUpperAdjacentBlockTemp._Candy.tag != "26") && (SecondUpperAdjacentBlockTemp._Candy.tag != "30") && (SecondUpperAdjacentBlockTemp._Candy.tag != "27") && 
						(SecondUpperAdjacentBlockTemp._Candy.tag != "21") && (SecondUpperAdjacentBlockTemp._Candy.tag != "18")) {
						if (fillPrincess || !contain) {
							if (!containRing && !containCone && !secondBlockedByStick) {
								AddCandyToPosition (SecondUpperAdjacentBlockTemp._Candy, EmptyBlocksColumn._RowID, EmptyBlocksColumn._ColumnID, false, BlockMoveTime / 3);
								SecondUpperAdjacentBlockTemp._Candy = null;
								if (SecondUpperAdjacentBlockTemp._BlockType == 42) {
									SecondUpperAdjacentBlockTemp._BlockType = 44;
								} else if (SecondUpperAdjacentBlockTemp._BlockType == 43) {
									SecondUpperAdjacentBlockTemp._BlockType = 45;
								} else if (SecondUpperAdjacentBlockTemp._BlockType == 46) {
									SecondUpperAdjacentBlockTemp._BlockType = 47;
								}
								StartCoroutine (ArrangeThisColumn (SecondUpperAdjacentBlockTemp, true, false));
								yield return new WaitForSeconds (BlockMoveTime / 3);
								StartCoroutine (ArrangeThisColumn (EmptyBlocksColumn, true, true));
								continue;
							}
						}
					}
					// No candidate moved, so this target is left empty for this round.
					break;
				}
			}
		}
		// The stack is emptied once every round is done.
		EmptyBlockTopStack.Clear ();
		// checkColumns is a one-shot request. Every column index from 0 to TotalColumnCount - 1 is
		// added to affectedColumns and the flag is reset, so repeated calls do not add the indices
		// again until it is set again.
		if (checkColumns) {
			checkColumns = false;
			for (int i = 0; i < TotalColumnCount; i++) {
				affectedColumns.Add (i);
			}
		}
		// Each block in objectDList has a child named direction whose TextMesh text selects a line
		// from that block. The block's _Candy, that child and its TextMesh must all exist, or Find
		// and GetComponent fail.
		if (objectDList.Count > 0) {
			foreach (BlockManager block in objectDList) {
				string direction = block._Candy.transform.Find ("direction").GetComponent<TextMesh> ().text;
				if (direction == "1") {
					// One colour is drawn from ColorComb per block, so every recoloured candy on
					// its line shares it. ColorComb must not be empty.
					int color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
					// Direction 1 walks decreasing row indices, from the row before the block down
					// to Departure inclusive, in the block's column.
					for (int i = (block._RowID - 1); i >= Departure; i--) {
						BlockManager blockInColumn = _BlockList [i] [block._ColumnID];
						// Only candies tagged "0" are recoloured. Empty cells and other tags are
						// skipped but do not stop the walk.
						if ((blockInColumn._Candy != null) && (blockInColumn._Candy.tag == "0")) {
							changeCandyColor (blockInColumn._Candy, color, false);
							// affectedBlockTemp receives each recoloured block once, even when
							// lines from several blocks cross it.
							if (!affectedBlockTemp.Contains (blockInColumn)) {
								affectedBlockTemp.Add (blockInColumn);
							}
						}
					}
				} else if (direction == "2") {
					int color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
					// Direction 2 walks increasing column indices in the block's row, up to the
					// last column.
					for (int i = (block._ColumnID + 1); i < TotalColumnCount; i++) {
						BlockManager blockInRow = _BlockList [block._RowID] [i];
						if ((blockInRow._Candy != null) && (blockInRow._Candy.tag == "0")) {
							changeCandyColor (blockInRow._Candy, color, false);
							if (!affectedBlockTemp.Contains (blockInRow)) {
								affectedBlockTemp.Add (blockInRow);
							}
						}
					}
				} else if (direction == "3") {
					int color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
					// Direction 3 walks increasing row indices in the block's column, up to
					// Boarding exclusive.
					for (int i = (block._RowID + 1); i < Boarding; i++) {
						BlockManager blockInColumn = _BlockList [i] [block._ColumnID];
						if ((blockInColumn._Candy != null) && (blockInColumn._Candy.tag == "0")) {
							changeCandyColor (blockInColumn._Candy, color, false);
							if (!affectedBlockTemp.Contains (blockInColumn)) {
								affectedBlockTemp.Add (blockInColumn);
							}
						}
					}
				} else if (direction == "4") {
					int color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
					// Direction 4 walks decreasing column indices in the block's row, down to
					// column 0. Any other text recolours nothing, but the direction is still
					// rerolled below.
					for (int i = (block._ColumnID - 1); i >= 0; i--) {
						BlockManager blockInRow = _BlockList [block._RowID] [i];
						if ((blockInRow._Candy != null) && (blockInRow._Candy.tag == "0")) {
							changeCandyColor (blockInRow._Candy, color, false);
							if (!affectedBlockTemp.Contains (blockInRow)) {
								affectedBlockTemp.Add (blockInRow);
							}
						}
					}
				}
				// Random.Range with int bounds excludes the maximum, so the new direction text is
				// one of 1 to 4.
				block._Candy.transform.Find ("direction").GetComponent<TextMesh> ().text = UnityEngine.Random.Range (1, 5).ToString ();
			}
			// Emptied after use, so each queued block recolours its line once per call.
			objectDList.Clear ();
		}
		// This coroutine finishes only after CheckMatchingAutoUpdatedBlocks completes, and
		// finishMove is passed through unchanged.
		yield return StartCoroutine (CheckMatchingAutoUpdatedBlocks (finishMove));
	}
}
