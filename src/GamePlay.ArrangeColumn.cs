/*
 * Refills the board after candies are cleared, one column at a time. ArrangeThisColumn is a Unity
 * coroutine that scans one column in the fill direction. When TopGenerateCandy is set it climbs
 * from the bottom row of the current board; otherwise, with BottomGenerateCandy set, it walks from
 * HigherBoundry to LowerBoundry. During the scan it slides each free candy into the oldest waiting
 * empty cell through MoveCandyToPosition, hands the empty cells above the last barrier to
 * AddNewCandySideFill, and records cells trapped under barriers in EmptyBlockTopStackTemp. When no
 * candy slid, it tries to move the column block's candy diagonally into an empty neighbour, then
 * restarts itself on both columns.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Scans the column of CurrentColumnBlock and compacts it; only its column index drives the
	/// scan, and the block itself is the source for the diagonal step. EmptyBlocks is a queue of
	/// row indices of fillable cells still waiting for a candy, oldest first, while EmptyBlockRoot
	/// gathers cells cut off by a barrier. doFillEmptyBlocks sends the cells still queued at the
	/// end to AddNewCandySideFill, and doCheckNextEmpty enables the diagonal step.
	/// </summary>
	private IEnumerator ArrangeThisColumn(BlockManager CurrentColumnBlock, bool doFillEmptyBlocks, bool doCheckNextEmpty)
	{
		List<int> EmptyBlocks = new List<int>();
		BlockManager CurrentBlock = null;
		List<BlockManager> EmptyBlockRoot = new List<BlockManager>();
		// Set once any candy slides inside the column; the diagonal step runs only while this
		// stays false.
		bool hasMovedIndex = false;
		bool blocked = false;
		bool princess = false;
		bool ringgg = false;
		bool cone = false;
		// Each board takes nine rows of _BlockList, so the scan starts at the bottom row of the
		// current board and climbs. With CurrentBoard 2 and TotalRowCount 9, a runs from 17 down
		// to 9.
		if (TopGenerateCandy)
		{
			for (int a = TotalRowCount - 1 + (GamePlayUI.instance.CurrentBoard - 1) * 9; a >= (GamePlayUI.instance.CurrentBoard - 1) * 9; a--)
			{
				CurrentBlock = _BlockList[a][CurrentColumnBlock._ColumnID];
				// The per-cell flags are reset for each row; blocked, princess or ringgg keeps a
				// candy from leaving this cell.
				blocked = false;
				princess = false;
				ringgg = false;
				cone = false;
				// A cell is pinned when it is the upper end of an upward stick: the first block if
				// it sits higher on screen than the second, otherwise the second.
				if (isStickUsed)
				{
					foreach (StickManager item in groupOfStick)
					{
						if (item._Direction == StickDirection.Up)
						{
							if (item._FirstBlock._Block.position.y > item._SecondBlock._Block.position.y)
							{
								if (CurrentBlock == item._FirstBlock)
								{
									blocked = true;
								}
							}
							else if (CurrentBlock == item._SecondBlock)
							{
								blocked = true;
							}
						}
					}
				}
				// With fillPrincess off the cells listed in princessBlocks are held; with it on,
				// princessBlocksList is checked instead.
				if (!fillPrincess)
				{
					bool flag = false;
					foreach (List<BlockManager> princessBlock in princessBlocks)
					{
						if (princessBlock.Contains(_BlockList[CurrentBlock._RowID][CurrentColumnBlock._ColumnID]))
						{
							flag = true;
							break;
						}
					}
					if (CurrentBlock._RowID < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9 && flag)
					{
						princess = true;
					}
				}
				else
				{
					bool flag2 = false;
					foreach (List<BlockManager> princessBlocks2 in princessBlocksList)
					{
						if (princessBlocks2.Contains(_BlockList[CurrentBlock._RowID][CurrentColumnBlock._ColumnID]))
						{
							flag2 = true;
							break;
						}
					}
					if (CurrentBlock._RowID < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9 && flag2)
					{
						princess = true;
					}
				}
				bool flag3 = false;
				// Cells on the current board's goal path hold their candy unless the stick check
				// already pinned them; the Count test keeps the index CurrentBoard - 1 in range.
				if (!blocked && NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(CurrentBlock))
				{
					flag3 = true;
				}
				if (CurrentBlock._RowID < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9 && flag3)
				{
					ringgg = true;
				}
				bool flag4 = false;
				if (CurrentBlock._RowID < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9 && flag4)
				{
					cone = true;
				}
				// Occupied cells and the fixed types 1, 2 and 21 to 38. Mathf.Clamp(x, lo, hi) ==
				// x is a range test for lo <= x <= hi.
				if (CurrentBlock._Candy != null || CurrentBlock._BlockType == 1 || CurrentBlock._BlockType == 2 || CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 21, 38))
				{
					// A free candy in a fillable cell (types 42 to 51) drops to the oldest waiting
					// empty cell, EmptyBlocks[0], and its own row joins the end of the queue.
					// Example: with empties queued [8, 7], a candy at row 6 moves to 8 and the
					// queue becomes [7, 6]. Candies with the listed tags never slide.
					if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 52 && CurrentBlock._Candy.tag != "15" && CurrentBlock._Candy.tag != "36" && CurrentBlock._Candy.tag != "18" && CurrentBlock._Candy.tag != "26" && CurrentBlock._Candy.tag != "30" && CurrentBlock._Candy.tag != "32" && CurrentBlock._Candy.tag != "21" && !blocked && !princess && !ringgg && !cone && EmptyBlocks.Count > 0)
					{
						MoveCandyToPosition(CurrentColumnBlock._ColumnID, CurrentBlock._RowID, EmptyBlocks[0], BlockMoveTime / 3f);
						// affectedBlock records each destination cell once.
						if (!affectedBlock.Contains(_BlockList[EmptyBlocks[0]][CurrentColumnBlock._ColumnID]))
						{
							affectedBlock.Add(_BlockList[EmptyBlocks[0]][CurrentColumnBlock._ColumnID]);
						}
						EmptyBlocks.RemoveAt(0);
						EmptyBlocks.Add(a);
						hasMovedIndex = true;
					}
					else if (CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 1, 41) || CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 91, 93) || CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 52, 57) || blocked || CurrentBlock._Candy.tag == "15" || CurrentBlock._Candy.tag == "36" || CurrentBlock._Candy.tag == "18" || CurrentBlock._Candy.tag == "30" || CurrentBlock._Candy.tag == "32" || CurrentBlock._Candy.tag == "21")
					{
						// Anything solid, pinned or carrying a fixed tag is a barrier: the queued
						// empties below it can no longer be reached from above, so they move to
						// EmptyBlockRoot. A held princess or goal-path cell is passed over and the
						// queue survives, unless the cell is also pinned.
						if (!princess && !ringgg && !cone || blocked)
						{
							foreach (int emptyBlock in EmptyBlocks)
							{
								EmptyBlockRoot.Add(_BlockList[emptyBlock][CurrentColumnBlock._ColumnID]);
							}
							EmptyBlocks.Clear();
						}
					}
				}
				else if (CurrentBlock._BlockType > 0 && !princess && !ringgg && !cone && ((CurrentBlock._Candy != null) ? (CurrentBlock._Candy.tag != "26") : true))
				{
					// An empty cell of a usable type. Types 48 and up stop the column like a
					// barrier, and a pinned empty cell ends the queue below it.
					if (CurrentBlock._BlockType >= 48)
					{
						if (!princess && !ringgg && !cone && ((CurrentBlock._Candy != null) ? (CurrentBlock._Candy.tag != "26") : true) || blocked)
						{
							foreach (int emptyBlock2 in EmptyBlocks)
							{
								EmptyBlockRoot.Add(_BlockList[emptyBlock2][CurrentColumnBlock._ColumnID]);
							}
							EmptyBlocks.Clear();
						}
					}
					else if (blocked)
					{
						foreach (int emptyBlock3 in EmptyBlocks)
						{
							EmptyBlockRoot.Add(_BlockList[emptyBlock3][CurrentColumnBlock._ColumnID]);
						}
						EmptyBlocks.Clear();
						// The pinned cell closes the queue below it but starts a new queue with
						// itself as the first target.
						EmptyBlocks.Add(a);
					}
					else
					{
						EmptyBlocks.Add(a);
					}
				}
			}
			// Whatever is still queued lies above the topmost barrier and is handed over for a new
			// candy.
			if (doFillEmptyBlocks)
			{
				foreach (int emptyBlock4 in EmptyBlocks)
				{
					AddNewCandySideFill(_BlockList[emptyBlock4][CurrentColumnBlock._ColumnID]);
				}
			}
			// Trapped cells of types 42 to 51 go into the shared EmptyBlockTopStackTemp, together
			// with every fillable cell within TotalColumnCount / 2 columns on either side, from
			// the trapped row up to row 0. Example: for a trapped cell at row 5, column 3 with
			// eight columns, columns 0 to 2 and 4 to 7 are checked in rows 5 to 0. The Contains
			// checks keep each block listed once.
			if (EmptyBlockRoot.Count > 0)
			{
				foreach (BlockManager item2 in EmptyBlockRoot)
				{
					if (item2._BlockType <= 41 || item2._BlockType >= 52)
					{
						continue;
					}
					if (!EmptyBlockTopStackTemp.Contains(item2))
					{
						EmptyBlockTopStackTemp.Add(item2);
					}
					for (int i = 0; i < 2; i++)
					{
						for (int num = item2._RowID; num >= 0; num--)
						{
							for (int j = 1; j <= TotalColumnCount / 2; j++)
							{
								if (item2._ColumnID - j >= 0 && _BlockList[num][item2._ColumnID - j]._BlockType > 41 && _BlockList[num][item2._ColumnID - j]._BlockType < 52 && !EmptyBlockTopStackTemp.Contains(_BlockList[num][item2._ColumnID - j]))
								{
									EmptyBlockTopStackTemp.Add(_BlockList[num][item2._ColumnID - j]);
								}
								if (item2._ColumnID + j < TotalColumnCount && _BlockList[num][item2._ColumnID + j]._BlockType > 41 && _BlockList[num][item2._ColumnID + j]._BlockType < 52 && !EmptyBlockTopStackTemp.Contains(_BlockList[num][item2._ColumnID + j]))
								{
									EmptyBlockTopStackTemp.Add(_BlockList[num][item2._ColumnID + j]);
								}
							}
						}
					}
				}
			}
			// Diagonal step, taken only when nothing slid in the column: the candy of
			// CurrentColumnBlock may fall into an empty left-down cell, otherwise into the
			// right-down one. A neighbour on the goal path counts as blocked, the same as one held
			// by a stick.
			if (!hasMovedIndex && doCheckNextEmpty)
			{
				BlockManager FirstDownAdjacentBlockTemp = CurrentColumnBlock._LeftDownAdjacentBlock;
				BlockManager SecondDownAdjacentBlockTemp = CurrentColumnBlock._RightDownAdjacentBlock;
				bool firstBlockedByStick = false;
				bool secondBlockedByStick = false;
				if (isStickUsed)
				{
					firstBlockedByStick = checkForStickBlock(FirstDownAdjacentBlockTemp, CurrentColumnBlock);
					secondBlockedByStick = checkForStickBlock(SecondDownAdjacentBlockTemp, CurrentColumnBlock);
				}
				if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(FirstDownAdjacentBlockTemp))
				{
					firstBlockedByStick = true;
				}
				if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(SecondDownAdjacentBlockTemp))
				{
					secondBlockedByStick = true;
				}
				if (FirstDownAdjacentBlockTemp != null && FirstDownAdjacentBlockTemp._Candy == null && FirstDownAdjacentBlockTemp._BlockType > 41 && FirstDownAdjacentBlockTemp._BlockType < 52 && !firstBlockedByStick)
				{
					bool contain = false;
					foreach (List<BlockManager> princessBlock2 in princessBlocks)
					{
						if (princessBlock2.Contains(FirstDownAdjacentBlockTemp))
						{
							contain = true;
							break;
						}
					}
					bool containRing = false;
					// containRing tests CurrentBlock, the neighbour is not checked here. After the
					// scan CurrentBlock is the last cell visited, the top row of the board in this
					// column.
					if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(CurrentBlock))
					{
						containRing = true;
					}
					bool containCone = false;
					if ((fillPrincess || !contain) && !containRing && !containCone)
					{
						// Moving the candy out frees the source cell, so types 42, 43 and 46
						// become 44, 45 and 47, the same change the move helpers make.
						AddCandyToPosition(CurrentColumnBlock._Candy, FirstDownAdjacentBlockTemp._RowID, FirstDownAdjacentBlockTemp._ColumnID, false, BlockMoveTime / 3f);
						CurrentColumnBlock._Candy = null;
						if (CurrentColumnBlock._BlockType == 42)
						{
							CurrentColumnBlock._BlockType = 44;
						}
						else if (CurrentColumnBlock._BlockType == 43)
						{
							CurrentColumnBlock._BlockType = 45;
						}
						else if (CurrentColumnBlock._BlockType == 46)
						{
							CurrentColumnBlock._BlockType = 47;
						}
						// Re-arranges the source column without another diagonal step and waits
						// one third of the move time. It then arranges the target column with the
						// diagonal step on, so a chain of diagonal moves can run down the board.
						StartCoroutine(ArrangeThisColumn(CurrentColumnBlock, true, false));
						yield return new WaitForSeconds(BlockMoveTime / 3f);
						StartCoroutine(ArrangeThisColumn(FirstDownAdjacentBlockTemp, true, true));
					}
				}
				else if (SecondDownAdjacentBlockTemp != null && SecondDownAdjacentBlockTemp._Candy == null && SecondDownAdjacentBlockTemp._BlockType > 41 && SecondDownAdjacentBlockTemp._BlockType < 52 && !secondBlockedByStick)
				{
					bool contain2 = false;
					foreach (List<BlockManager> princessBlock3 in princessBlocks)
					{
						if (princessBlock3.Contains(SecondDownAdjacentBlockTemp))
						{
							contain2 = true;
							break;
						}
					}
					bool containRing = false;
					if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(CurrentBlock))
					{
						containRing = true;
					}
					bool containCone = false;
					if ((fillPrincess || !contain2) && !containRing && !containCone)
					{
						AddCandyToPosition(CurrentColumnBlock._Candy, SecondDownAdjacentBlockTemp._RowID, SecondDownAdjacentBlockTemp._ColumnID, false, BlockMoveTime / 3f);
						CurrentColumnBlock._Candy = null;
						if (CurrentColumnBlock._BlockType == 42)
						{
							CurrentColumnBlock._BlockType = 44;
						}
						else if (CurrentColumnBlock._BlockType == 43)
						{
							CurrentColumnBlock._BlockType = 45;
						}
						else if (CurrentColumnBlock._BlockType == 46)
						{
							CurrentColumnBlock._BlockType = 47;
						}
						StartCoroutine(ArrangeThisColumn(CurrentColumnBlock, true, false));
						yield return new WaitForSeconds(BlockMoveTime / 3f);
						StartCoroutine(ArrangeThisColumn(SecondDownAdjacentBlockTemp, true, true));
					}
				}
			}
		}
		else
		{
			// Bottom-fed boards; when neither generator flag is set the coroutine does nothing.
			if (!BottomGenerateCandy)
			{
				yield break;
			}
			// The scan goes from row index HigherBoundry up to LowerBoundry, so the oldest queued
			// empty, where candies are sent first, has the smallest index seen so far.
			for (int i2 = TakeBoundry.HigherBoundry; i2 <= TakeBoundry.LowerBoundry; i2++)
			{
				CurrentBlock = _BlockList[i2][CurrentColumnBlock._ColumnID];
				blocked = false;
				princess = false;
				ringgg = false;
				cone = false;
				if (isStickUsed)
				{
					foreach (StickManager item3 in groupOfStick)
					{
						if (item3._Direction == StickDirection.Up)
						{
							// Mirrors the top-fed test: here the lower end of an upward stick is
							// pinned.
							if (item3._FirstBlock._Block.position.y < item3._SecondBlock._Block.position.y)
							{
								if (CurrentBlock == item3._FirstBlock)
								{
									blocked = true;
								}
							}
							else if (CurrentBlock == item3._SecondBlock)
							{
								blocked = true;
							}
						}
					}
				}
				if (!fillPrincess)
				{
					bool flag5 = false;
					foreach (List<BlockManager> princessBlock4 in princessBlocks)
					{
						if (princessBlock4.Contains(_BlockList[CurrentBlock._RowID][CurrentColumnBlock._ColumnID]))
						{
							flag5 = true;
							break;
						}
					}
					// In this branch the princess and goal-path holds apply only to rows below
					// Boarding.
					if (CurrentBlock._RowID < Boarding && flag5)
					{
						princess = true;
					}
				}
				else
				{
					bool flag6 = false;
					foreach (List<BlockManager> princessBlocks3 in princessBlocksList)
					{
						if (princessBlocks3.Contains(_BlockList[CurrentBlock._RowID][CurrentColumnBlock._ColumnID]))
						{
							flag6 = true;
							break;
						}
					}
					if (CurrentBlock._RowID < Boarding && flag6)
					{
						princess = true;
					}
				}
				bool flag7 = false;
				if (!blocked && NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(CurrentBlock))
				{
					flag7 = true;
				}
				if (CurrentBlock._RowID < Boarding && flag7)
				{
					ringgg = true;
				}
				bool flag8 = false;
				if (CurrentBlock._RowID < Boarding && flag8)
				{
					cone = true;
				}
				if (CurrentBlock._Candy != null || CurrentBlock._BlockType == 1 || CurrentBlock._BlockType == 2 || CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 21, 38))
				{
					// Same slide as in the top-fed scan, but fillable types stop at 50, and tags 8
					// and 40 are also fixed.
					if (CurrentBlock._BlockType > 41 && CurrentBlock._BlockType < 51 && CurrentBlock._Candy.tag != "15" && CurrentBlock._Candy.tag != "36" && CurrentBlock._Candy.tag != "18" && CurrentBlock._Candy.tag != "26" && CurrentBlock._Candy.tag != "30" && CurrentBlock._Candy.tag != "32" && CurrentBlock._Candy.tag != "8" && CurrentBlock._Candy.tag != "21" && CurrentBlock._Candy.tag != "40" && !blocked && !princess && !ringgg && !cone && EmptyBlocks.Count > 0)
					{
						MoveCandyToPosition(CurrentColumnBlock._ColumnID, CurrentBlock._RowID, EmptyBlocks[0], BlockMoveTime / 3f);
						if (!affectedBlock.Contains(_BlockList[EmptyBlocks[0]][CurrentColumnBlock._ColumnID]))
						{
							affectedBlock.Add(_BlockList[EmptyBlocks[0]][CurrentColumnBlock._ColumnID]);
						}
						EmptyBlocks.RemoveAt(0);
						EmptyBlocks.Add(i2);
						hasMovedIndex = true;
					}
					else if (CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 1, 41) || CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 91, 93) || CurrentBlock._BlockType == Mathf.Clamp(CurrentBlock._BlockType, 52, 57) || blocked || CurrentBlock._Candy.tag == "15" || CurrentBlock._Candy.tag == "36" || CurrentBlock._Candy.tag == "18" || CurrentBlock._Candy.tag == "30" || CurrentBlock._Candy.tag == "32" || CurrentBlock._Candy.tag == "8" || CurrentBlock._Candy.tag == "21" || CurrentBlock._Candy.tag == "40")
					{
						if (!princess && !ringgg && !cone || blocked)
						{
							foreach (int emptyBlock5 in EmptyBlocks)
							{
								EmptyBlockRoot.Add(_BlockList[emptyBlock5][CurrentColumnBlock._ColumnID]);
							}
							EmptyBlocks.Clear();
						}
					}
				}
				else if (CurrentBlock._BlockType > 0 && !princess && !ringgg && !cone && ((CurrentBlock._Candy != null) ? (CurrentBlock._Candy.tag != "26") : true))
				{
					// Only type 48 acts as a barrier here, whereas the top-fed scan stops at 48
					// and above.
					if (CurrentBlock._BlockType == 48)
					{
						if (!princess && !ringgg && !cone && ((CurrentBlock._Candy != null) ? (CurrentBlock._Candy.tag != "26") : true) || blocked)
						{
							foreach (int emptyBlock6 in EmptyBlocks)
							{
								EmptyBlockRoot.Add(_BlockList[emptyBlock6][CurrentColumnBlock._ColumnID]);
							}
							EmptyBlocks.Clear();
						}
					}
					else if (blocked)
					{
						foreach (int emptyBlock7 in EmptyBlocks)
						{
							EmptyBlockRoot.Add(_BlockList[emptyBlock7][CurrentColumnBlock._ColumnID]);
						}
						EmptyBlocks.Clear();
						// As in the top-fed branch, the pinned cell ends the old queue and starts
						// a new one.
						EmptyBlocks.Add(i2);
					}
					else
					{
						EmptyBlocks.Add(i2);
					}
				}
			}
			if (doFillEmptyBlocks)
			{
				foreach (int emptyBlock8 in EmptyBlocks)
				{
					AddNewCandySideFill(_BlockList[emptyBlock8][CurrentColumnBlock._ColumnID]);
				}
			}
			// Collects trapped cells as the top-fed branch does, with fillable types 42 to 50; the
			// neighbour scan still climbs from the trapped row to row 0.
			if (EmptyBlockRoot.Count > 0)
			{
				foreach (BlockManager item4 in EmptyBlockRoot)
				{
					if (item4._BlockType <= 41 || item4._BlockType >= 51)
					{
						continue;
					}
					if (!EmptyBlockTopStackTemp.Contains(item4))
					{
						EmptyBlockTopStackTemp.Add(item4);
					}
					for (int k = 0; k < 2; k++)
					{
						for (int l = item4._RowID; l >= 0; l--)
						{
							for (int m = 1; m <= TotalColumnCount / 2; m++)
							{
								if (item4._ColumnID - m >= 0 && _BlockList[l][item4._ColumnID - m]._BlockType > 41 && _BlockList[l][item4._ColumnID - m]._BlockType < 51 && !EmptyBlockTopStackTemp.Contains(_BlockList[l][item4._ColumnID - m]))
								{
									EmptyBlockTopStackTemp.Add(_BlockList[l][item4._ColumnID - m]);
								}
								if (item4._ColumnID + m < TotalColumnCount && _BlockList[l][item4._ColumnID + m]._BlockType > 41 && _BlockList[l][item4._ColumnID + m]._BlockType < 51 && !EmptyBlockTopStackTemp.Contains(_BlockList[l][item4._ColumnID + m]))
								{
									EmptyBlockTopStackTemp.Add(_BlockList[l][item4._ColumnID + m]);
								}
							}
						}
					}
				}
			}
			// Diagonal step toward the upper neighbours, left first, then right. It ends early
			// when something slid or when the step is switched off.
			if (hasMovedIndex || !doCheckNextEmpty)
			{
				yield break;
			}
			BlockManager FirstUpperAdjacentBlockTemp = CurrentColumnBlock._LeftUpperAdjacentBlock;
			BlockManager SecondUpperAdjacentBlockTemp = CurrentColumnBlock._RightUpperAdjacentBlock;
			bool firstBlockedByStick = false;
			bool secondBlockedByStick = false;
			if (isStickUsed)
			{
				firstBlockedByStick = checkForStickBlock(FirstUpperAdjacentBlockTemp, CurrentColumnBlock);
				secondBlockedByStick = checkForStickBlock(SecondUpperAdjacentBlockTemp, CurrentColumnBlock);
			}
			if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(FirstUpperAdjacentBlockTemp))
			{
				firstBlockedByStick = true;
			}
			if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(SecondUpperAdjacentBlockTemp))
			{
				secondBlockedByStick = true;
			}
			if (FirstUpperAdjacentBlockTemp != null && FirstUpperAdjacentBlockTemp._Candy == null && FirstUpperAdjacentBlockTemp._BlockType > 41 && FirstUpperAdjacentBlockTemp._BlockType < 51 && !firstBlockedByStick)
			{
				bool contain3 = false;
				foreach (List<BlockManager> princessBlock5 in princessBlocks)
				{
					if (princessBlock5.Contains(FirstUpperAdjacentBlockTemp))
					{
						contain3 = true;
						break;
					}
				}
				bool containRing = false;
				if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(CurrentBlock))
				{
					containRing = true;
				}
				bool containCone = false;
				if ((fillPrincess || !contain3) && !containRing && !containCone)
				{
					AddCandyToPosition(CurrentColumnBlock._Candy, FirstUpperAdjacentBlockTemp._RowID, FirstUpperAdjacentBlockTemp._ColumnID, false, BlockMoveTime / 3f);
					CurrentColumnBlock._Candy = null;
					if (CurrentColumnBlock._BlockType == 42)
					{
						CurrentColumnBlock._BlockType = 44;
					}
					else if (CurrentColumnBlock._BlockType == 43)
					{
						CurrentColumnBlock._BlockType = 45;
					}
					else if (CurrentColumnBlock._BlockType == 46)
					{
						CurrentColumnBlock._BlockType = 47;
					}
					StartCoroutine(ArrangeThisColumn(CurrentColumnBlock, true, false));
					yield return new WaitForSeconds(BlockMoveTime / 3f);
					StartCoroutine(ArrangeThisColumn(FirstUpperAdjacentBlockTemp, true, true));
				}
			}
			else
			{
				// No usable right-upper neighbour either, so the coroutine ends.
				if (SecondUpperAdjacentBlockTemp == null || SecondUpperAdjacentBlockTemp._Candy != null || SecondUpperAdjacentBlockTemp._BlockType <= 41 || SecondUpperAdjacentBlockTemp._BlockType >= 51 || secondBlockedByStick)
				{
					yield break;
				}
				bool contain4 = false;
				foreach (List<BlockManager> princessBlock6 in princessBlocks)
				{
					if (princessBlock6.Contains(SecondUpperAdjacentBlockTemp))
					{
						contain4 = true;
						break;
					}
				}
				bool containRing = false;
				if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(CurrentBlock))
				{
					containRing = true;
				}
				bool containCone = false;
				if ((fillPrincess || !contain4) && !containRing && !containCone)
				{
					AddCandyToPosition(CurrentColumnBlock._Candy, SecondUpperAdjacentBlockTemp._RowID, SecondUpperAdjacentBlockTemp._ColumnID, false, BlockMoveTime / 3f);
					CurrentColumnBlock._Candy = null;
					if (CurrentColumnBlock._BlockType == 42)
					{
						CurrentColumnBlock._BlockType = 44;
					}
					else if (CurrentColumnBlock._BlockType == 43)
					{
						CurrentColumnBlock._BlockType = 45;
					}
					else if (CurrentColumnBlock._BlockType == 46)
					{
						CurrentColumnBlock._BlockType = 47;
					}
					StartCoroutine(ArrangeThisColumn(CurrentColumnBlock, true, false));
					yield return new WaitForSeconds(BlockMoveTime / 3f);
					StartCoroutine(ArrangeThisColumn(SecondUpperAdjacentBlockTemp, true, true));
				}
			}
		}
	}

	/// <summary>
	/// Slides the candy in row CurrentIndex of column ColumnID to row EmptyIndex with no delay. If
	/// the source cell is a power block, it rerolls that candy's power. It then moves the _Candy
	/// reference and marks the source cell vacated; rows are the first index of _BlockList.
	/// </summary>
	private void MoveCandyToPosition(int ColumnID, int CurrentIndex, int EmptyIndex, float time)
	{
		float delay = 0f;
		MoveObjectToPosition(_BlockList[CurrentIndex][ColumnID]._Candy, _BlockList[EmptyIndex][ColumnID], time, delay, true);
		BlockManager blockManager = _BlockList[CurrentIndex][ColumnID];
		if (powerBlocks.Contains(blockManager))
		{
			BlockManager blockManager2 = blockManager;
			int num = -1;
			if (blockManager2._Candy != null)
			{
				if (powerblockPowersProb.Count > 0)
				{
					// Random.Range with int arguments returns 0 to 99. Each entry of
					// powerblockPowersProb adds its weight to a running sum, and the first index
					// whose sum exceeds b wins. Example: with weights 30, 50, 20 and b = 45, index
					// 0 fails (45 is not below 30) and index 1 wins (45 is below 80).
					float b = Random.Range(0, 100);
					for (int i = 0; i < powerblockPowersProb.Count; i++)
					{
						float num2 = 0f;
						for (int num3 = i; num3 >= 0; num3--)
						{
							num2 += powerblockPowersProb[num3];
						}
						if (b < num2)
						{
							num = i;
							break;
						}
					}
				}
				int type;
				if (num != -1)
				{
					type = powerblockPowersList[num];
				}
				else
				{
					// When the list is empty or b lies past the summed weights, a power from 1 to
					// 4 is drawn, because the int overload excludes 5.
					type = Random.Range(1, 5);
				}
				// Any extraMove child is destroyed before the new power is applied.
				if (blockManager2._Candy.transform.Find("extraMove(Clone)") != null)
				{
					Object.Destroy(blockManager2._Candy.transform.Find("extraMove(Clone)").gameObject);
				}
				// Keeps the first seven characters of the name; the name must have at least seven
				// characters, or Substring throws.
				blockManager2._Candy.name = blockManager2._Candy.name.Substring(0, 7);
				// Types 9 and 10 map to power 3 with shape code L or T; every other type is passed
				// through with R.
				if (type == 9)
				{
					StartCoroutine(AddPowerEffectToCandy(blockManager2, 3, false, false, true, false, 0, "L", false, false, false));
				}
				else if (type == 10)
				{
					StartCoroutine(AddPowerEffectToCandy(blockManager2, 3, false, false, true, false, 0, "T", false, false, false));
				}
				else
				{
					StartCoroutine(AddPowerEffectToCandy(blockManager2, type, false, false, true, false, 0, "R", false, false, false));
				}
			}
		}
		// The grid reference moves only after the tween and the power coroutine have been started
		// on the source cell's candy; the source cell is then emptied.
		_BlockList[EmptyIndex][ColumnID]._Candy = _BlockList[CurrentIndex][ColumnID]._Candy;
		_BlockList[CurrentIndex][ColumnID]._Candy = null;
		// A vacated cell changes type: 42 becomes 44, 43 becomes 45 and 46 becomes 47; other types
		// stay as they are.
		if (_BlockList[CurrentIndex][ColumnID]._BlockType == 42)
		{
			_BlockList[CurrentIndex][ColumnID]._BlockType = 44;
		}
		else if (_BlockList[CurrentIndex][ColumnID]._BlockType == 43)
		{
			_BlockList[CurrentIndex][ColumnID]._BlockType = 45;
		}
		else if (_BlockList[CurrentIndex][ColumnID]._BlockType == 46)
		{
			_BlockList[CurrentIndex][ColumnID]._BlockType = 47;
		}
	}

	/// <summary>
	/// Horizontal counterpart of MoveCandyToPosition within row RowID, from column CurrentIndex to
	/// column EmptyIndex, without the power-block reroll.
	/// </summary>
	private void MoveCandyHorizontalToPosition(int RowID, int CurrentIndex, int EmptyIndex, float time)
	{
		MoveObjectToPosition(_BlockList[RowID][CurrentIndex]._Candy, _BlockList[RowID][EmptyIndex], time, 0f, true);
		_BlockList[RowID][EmptyIndex]._Candy = _BlockList[RowID][CurrentIndex]._Candy;
		_BlockList[RowID][CurrentIndex]._Candy = null;
		if (_BlockList[RowID][CurrentIndex]._BlockType == 42)
		{
			_BlockList[RowID][CurrentIndex]._BlockType = 44;
		}
		else if (_BlockList[RowID][CurrentIndex]._BlockType == 43)
		{
			_BlockList[RowID][CurrentIndex]._BlockType = 45;
		}
		else if (_BlockList[RowID][CurrentIndex]._BlockType == 46)
		{
			_BlockList[RowID][CurrentIndex]._BlockType = 47;
		}
	}
}
