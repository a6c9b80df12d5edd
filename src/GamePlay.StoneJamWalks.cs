/*
 * Collects grid blocks that spread from a starting block into one shared list, in four straight
 * directions and along diagonal walks that branch off them. The side methods (top, right, left)
 * run a straight scan first. Then, on the fresh call only, each block that scan found gets a
 * second non-fresh straight scan and two diagonal walks, so recursion goes one level deep. A block
 * counts as blocked when its candy's tag is in noSpreadJamCandyTag or its type is in
 * noSpreadJamBlockType. Blocked blocks are left out, and the stick flags on a block and its
 * neighbours stop or skip steps. Every collector appends to the caller's ref list and skips blocks
 * already in it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Returns the start block plus the blocks below it in the same column, scanning row indices
	/// from the start row up to endRow, with endRow itself excluded.
	/// </summary>
	private List<BlockManager> StoneJamGetBottomElements(BlockManager currentCenterBlock, int endRow)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int columnID = currentCenterBlock._ColumnID;
		// A start block with _BottomStick set spreads nowhere downward, so the list holds only the
		// start block.
		if (!currentCenterBlock._BottomStick)
		{
			// Example: start at row 3 with endRow 5 checks row 3, which is the start itself and is
			// dropped by the Contains test, then row 4. Row 5 is never read.
			for (int i = currentCenterBlock._RowID; i < endRow; i++)
			{
				BlockManager blockFromIndex = this.GetBlockFromIndex(i, columnID);
				// A block with _TopStick, or a blocked block, is skipped, but the scan carries on
				// to the rows past it. Null cells are skipped the same way.
				if (blockFromIndex != null && !list.Contains(blockFromIndex) && !blockFromIndex._TopStick && (blockFromIndex._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType))
				{
					list.Add(blockFromIndex);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Walks diagonally from the start block toward higher row and lower column indices and merges
	/// what it finds into StoneJamAllElementList. The start block is always merged, even when it is
	/// blocked.
	/// </summary>
	private void StoneJamGetBottomLeftElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endRow)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int columnID = currentCenterBlock._ColumnID;
		// flag turns false only when the left neighbour and the neighbour below both exist and are
		// both blocked. That closed corner stops the diagonal walk before it begins.
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID - 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID + 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		// The start block must itself pass StoneJamcanGoDownLeft, so a closed corner at the start
		// also yields just the start block.
		if (this.StoneJamcanGoDownLeft(currentCenterBlock) && flag)
		{
			// Each pass moves one row down, and columnID moves one left only after a non-null
			// cell. Example: start (2,4) with endRow 5 visits (2,4), (3,3) and (4,2). A null cell
			// uses up a row without moving the column.
			for (int i = currentCenterBlock._RowID; i < endRow; i++)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(i, columnID);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					// The cell that fails the check is still added above when it is not blocked.
					// The walk stops after it, so a corner ends the walk past the last cell it
					// reaches.
					if (!this.StoneJamcanGoDownLeft(blockFromIndex3))
					{
						break;
					}
					columnID--;
				}
			}
		}
		// Merges the found blocks into the shared list. Contains keeps each block once across all
		// the collectors that feed the same list.
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// True when a down-left step may leave this block. Any one of these makes it false: the block
	/// has both _LeftStick and _BottomStick; the block is blocked; the left neighbour and this
	/// block both have _BottomStick; the down-left cell has _RightStick while this block has
	/// _LeftStick; or the cell below has _LeftStick while the down-left cell has _TopStick. A
	/// missing neighbour never blocks the step.
	/// </summary>
	private bool StoneJamcanGoDownLeft(BlockManager thisBlockData)
	{
		return !(thisBlockData._LeftStick && thisBlockData._BottomStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && !((GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1)._BottomStick && thisBlockData._BottomStick) || ((GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1)._RightStick && thisBlockData._LeftStick) || (GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID)._LeftStick && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1)._TopStick))));
	}

	/// <summary>
	/// Mirror of StoneJamGetBottomLeftElements, using the right neighbour and moving columnID up by
	/// one per step. Unlike the left-hand version, the start block is added only when it is not
	/// blocked.
	/// </summary>
	private void StoneJamGetBottomRightElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endRow)
	{
		List<BlockManager> list = new List<BlockManager>();
		if ((currentCenterBlock._Candy == null || !this.noSpreadJamCandyTag.Contains(currentCenterBlock._Candy.tag)) && !this.noSpreadJamBlockType.Contains(currentCenterBlock._BlockType))
		{
			list.Add(currentCenterBlock);
		}
		int columnID = currentCenterBlock._ColumnID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID + 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID + 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		// Both the start block and each later cell are tested with StoneJamcanGoDownRight. A false
		// result at a cell adds that cell and then ends the walk.
		if (this.StoneJamcanGoDownRight(currentCenterBlock) && flag)
		{
			for (int i = currentCenterBlock._RowID; i < endRow; i++)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(i, columnID);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoDownRight(blockFromIndex3))
					{
						break;
					}
					// The column advances only after a non-null cell, so gaps in the grid keep the
					// walk in the same column for that row.
					columnID++;
				}
			}
		}
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// Mirror of StoneJamcanGoDownLeft with right and left swapped. The checks are: the right
	/// neighbour and this block both have _BottomStick; the down-right cell has _LeftStick while
	/// this block has _RightStick; or the cell below has _RightStick while the down-right cell has
	/// _TopStick.
	/// </summary>
	private bool StoneJamcanGoDownRight(BlockManager thisBlockData)
	{
		return !(thisBlockData._RightStick && thisBlockData._BottomStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && !((GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1)._BottomStick && thisBlockData._BottomStick) || ((GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1)._LeftStick && thisBlockData._RightStick) || (GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID)._RightStick && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1)._TopStick))));
	}

	/// <summary>
	/// Spreads toward lower row indices by _spreadSize. The fresh call also runs, for each block it
	/// found, a non-fresh repeat of itself plus up-left and up-right walks. The non-fresh call only
	/// collects and never recurses.
	/// </summary>
	private void StoneJamGetTopSideElements(BlockManager thisBlock, ref List<BlockManager> StoneJamAllElementList, int _spreadSize, bool isFresh = true)
	{
		// num is both a bound for the straight scan and the exclusive row bound handed to the
		// diagonal walks.
		int num = thisBlock._RowID - _spreadSize;
		List<BlockManager> list = new List<BlockManager>();
		// A blocked start block adds nothing at all, not even itself.
		if ((thisBlock._Candy == null || !this.noSpreadJamCandyTag.Contains(thisBlock._Candy.tag)) && !this.noSpreadJamBlockType.Contains(thisBlock._BlockType))
		{
			// Example: a fresh call with spread 2 from row 5 gives num 3, so rows 5 and 4 are
			// scanned. With spread 3, num is 2 and the bound num+1 is 3, again rows 5 and 4. The
			// non-fresh call on the row-4 block, with num' 1 and bound 2, then adds row 3.
			if (isFresh && _spreadSize == 2)
			{
				list = this.StoneJamGetTopElements(thisBlock, num);
			}
			else
			{
				list = this.StoneJamGetTopElements(thisBlock, num + 1);
			}
			foreach (BlockManager item in list)
			{
				if (!StoneJamAllElementList.Contains(item))
				{
					StoneJamAllElementList.Add(item);
				}
			}
			// This uses num from the outer block for the diagonals but lets the recursive call
			// compute its own num. With spread 2, the recursive call on the row-4 block scans only
			// row 4 and adds nothing new.
			if (isFresh)
			{
				foreach (BlockManager thisBlock2 in list)
				{
					this.StoneJamGetTopSideElements(thisBlock2, ref StoneJamAllElementList, _spreadSize, false);
					// From the start block with endRow 3 (spread 2, row 5), the up-left walk
					// reaches (4,c-1). From the row-4 block it stops at that block itself.
					this.StoneJamGetTopLeftElements(thisBlock2, ref StoneJamAllElementList, num);
					this.StoneJamGetTopRightElements(thisBlock2, ref StoneJamAllElementList, num);
				}
			}
		}
	}

	/// <summary>
	/// Mirror of StoneJamGetBottomElements toward lower row indices, down to but not including
	/// endRow. The start block must lack _TopStick for the scan to run.
	/// </summary>
	private List<BlockManager> StoneJamGetTopElements(BlockManager currentCenterBlock, int endRow)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int columnID = currentCenterBlock._ColumnID;
		if (!currentCenterBlock._TopStick)
		{
			// Blocks with _BottomStick are skipped here, and the scan continues beyond them.
			for (int i = currentCenterBlock._RowID; i > endRow; i--)
			{
				BlockManager blockFromIndex = this.GetBlockFromIndex(i, columnID);
				if (blockFromIndex != null && !list.Contains(blockFromIndex) && !blockFromIndex._BottomStick && (blockFromIndex._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType))
				{
					list.Add(blockFromIndex);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Diagonal walk toward lower row and lower column indices, up to but not including endRow. The
	/// corner test uses the left neighbour and the cell above.
	/// </summary>
	private void StoneJamGetTopLeftElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endRow)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int columnID = currentCenterBlock._ColumnID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID - 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID - 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		if (this.StoneJamcanGoUpLeft(currentCenterBlock) && flag)
		{
			// Row goes down by one each pass, and the column goes down only after a non-null cell.
			// Example: start (5,4) with endRow 3 visits (5,4) and (4,3).
			for (int i = currentCenterBlock._RowID; i > endRow; i--)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(i, columnID);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoUpLeft(blockFromIndex3))
					{
						break;
					}
					columnID--;
				}
			}
		}
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// This check differs in shape from the others: the three stick-corner tests apply only when
	/// the left neighbour exists and is not blocked. The corner tests are: the left neighbour and
	/// this block both have _TopStick; the up-left cell has _RightStick while this block has
	/// _LeftStick; or the cell above has _LeftStick while the up-left cell has _BottomStick. The
	/// check is also false for a block with both _LeftStick and _TopStick, or for a blocked block.
	/// </summary>
	private bool StoneJamcanGoUpLeft(BlockManager thisBlockData)
	{
		return !(thisBlockData._LeftStick && thisBlockData._TopStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && ((GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1) == null || ((GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1)._Candy != null && this.noSpreadJamCandyTag.Contains(GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1)._Candy.tag)) || this.noSpreadJamBlockType.Contains(GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1)._BlockType))) || !((GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1)._TopStick && thisBlockData._TopStick) || ((GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1)._RightStick && thisBlockData._LeftStick) || (GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID)._LeftStick && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1)._BottomStick)))));
	}

	/// <summary>
	/// Diagonal walk toward lower row and higher column indices. The start-corner test uses the
	/// right neighbour and the cell above, and the walk ends after the first cell failing
	/// StoneJamcanGoUpRight.
	/// </summary>
	private void StoneJamGetTopRightElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endRow)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int columnID = currentCenterBlock._ColumnID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID + 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID - 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		if (this.StoneJamcanGoUpRight(currentCenterBlock) && flag)
		{
			for (int i = currentCenterBlock._RowID; i > endRow; i--)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(i, columnID);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoUpRight(blockFromIndex3))
					{
						break;
					}
					columnID++;
				}
			}
		}
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// False when any of these holds: this block has both _RightStick and _TopStick; it is blocked;
	/// the right neighbour and this block both have _TopStick; the up-right cell has _LeftStick
	/// while this block has _RightStick; or the cell above has _RightStick while the up-right cell
	/// has _BottomStick.
	/// </summary>
	private bool StoneJamcanGoUpRight(BlockManager thisBlockData)
	{
		return !(thisBlockData._RightStick && thisBlockData._TopStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && !((GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1)._TopStick && thisBlockData._TopStick) || ((GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1)._LeftStick && thisBlockData._RightStick) || (GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID)._RightStick && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1)._BottomStick))));
	}

	/// <summary>
	/// Same scheme as StoneJamGetTopSideElements, but along the row toward higher column indices.
	/// num is the column to stop before, and num-1 is the bound for non-fresh calls or for spreads
	/// other than 2.
	/// </summary>
	private void StoneJamGetRightSideElements(BlockManager thisBlock, ref List<BlockManager> StoneJamAllElementList, int _spreadSize, bool isFresh = true)
	{
		int num = thisBlock._ColumnID + _spreadSize;
		List<BlockManager> list = new List<BlockManager>();
		if ((thisBlock._Candy == null || !this.noSpreadJamCandyTag.Contains(thisBlock._Candy.tag)) && !this.noSpreadJamBlockType.Contains(thisBlock._BlockType))
		{
			// Example: a fresh call with spread 2 from column 5 gives num 7, so columns 5 and 6
			// are scanned. The diagonal walks from each found block also stop before column 7.
			if (isFresh && _spreadSize == 2)
			{
				list = this.StoneJamGetRightElements(thisBlock, num);
			}
			else
			{
				list = this.StoneJamGetRightElements(thisBlock, num - 1);
			}
			foreach (BlockManager item in list)
			{
				if (!StoneJamAllElementList.Contains(item))
				{
					StoneJamAllElementList.Add(item);
				}
			}
			if (isFresh)
			{
				foreach (BlockManager thisBlock2 in list)
				{
					this.StoneJamGetRightSideElements(thisBlock2, ref StoneJamAllElementList, _spreadSize, false);
					this.StoneJamGetRightTopElements(thisBlock2, ref StoneJamAllElementList, num);
					this.StoneJamGetRightBottomElements(thisBlock2, ref StoneJamAllElementList, num);
				}
			}
		}
	}

	/// <summary>
	/// Scans the start block's row from its column up to but not including endColumn. The start
	/// block must lack _RightStick.
	/// </summary>
	private List<BlockManager> StoneJamGetRightElements(BlockManager currentCenterBlock, int endColumn)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int rowID = currentCenterBlock._RowID;
		if (!currentCenterBlock._RightStick)
		{
			for (int i = currentCenterBlock._ColumnID; i < endColumn; i++)
			{
				BlockManager blockFromIndex = this.GetBlockFromIndex(rowID, i);
				if (blockFromIndex != null)
				{
					// A block with _LeftStick is not added, yet the loop still reaches the
					// _RightStick test below it.
					if (!list.Contains(blockFromIndex) && !blockFromIndex._LeftStick && (blockFromIndex._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType))
					{
						list.Add(blockFromIndex);
					}
					// Unlike the vertical scans, this one stops at the first non-null block with
					// _RightStick, after that block has been added.
					if (blockFromIndex._RightStick)
					{
						break;
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Walks with the column rising each pass and the row falling after each non-null cell. The
	/// corner test at the start uses the right neighbour and the cell above.
	/// </summary>
	private void StoneJamGetRightTopElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endColumn)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int rowID = currentCenterBlock._RowID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID + 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID - 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		if (this.StoneJamcanGoRightUp(currentCenterBlock) && flag)
		{
			// The loop counter here is the column, so endColumn bounds the walk. Example: start
			// (5,4) with endColumn 6 visits (5,4) and (4,5).
			for (int i = currentCenterBlock._ColumnID; i < endColumn; i++)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(rowID, i);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoRightUp(blockFromIndex3))
					{
						break;
					}
					rowID--;
				}
			}
		}
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// False when any of these holds: the block has both _RightStick and _TopStick; it is blocked;
	/// the cell above and this block both have _RightStick; the up-right cell has _BottomStick
	/// while this block has _TopStick; or the right neighbour has _TopStick while the up-right cell
	/// has _LeftStick.
	/// </summary>
	private bool StoneJamcanGoRightUp(BlockManager thisBlockData)
	{
		return !(thisBlockData._RightStick && thisBlockData._TopStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && !((GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID)._RightStick && thisBlockData._RightStick) || ((GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1)._BottomStick && thisBlockData._TopStick) || (GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1)._TopStick && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1)._LeftStick))));
	}

	/// <summary>
	/// Like StoneJamGetRightTopElements, but the row rises after each non-null cell. The start
	/// corner is the right neighbour together with the cell below.
	/// </summary>
	private void StoneJamGetRightBottomElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endColumn)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int rowID = currentCenterBlock._RowID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID + 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID + 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		if (this.StoneJamcanGoRightDown(currentCenterBlock) && flag)
		{
			for (int i = currentCenterBlock._ColumnID; i < endColumn; i++)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(rowID, i);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoRightDown(blockFromIndex3))
					{
						break;
					}
					rowID++;
				}
			}
		}
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// False when any of these holds: the block has both _RightStick and _BottomStick; it is
	/// blocked; the cell below and this block both have _RightStick; the down-right cell has
	/// _TopStick while this block has _BottomStick; or the right neighbour has _BottomStick while
	/// the down-right cell has _LeftStick.
	/// </summary>
	private bool StoneJamcanGoRightDown(BlockManager thisBlockData)
	{
		return !(thisBlockData._RightStick && thisBlockData._BottomStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && !((GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID)._RightStick && thisBlockData._RightStick) || ((GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1)._TopStick && thisBlockData._BottomStick) || (GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1)._BottomStick && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1) != null && GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1)._LeftStick))));
	}

	/// <summary>
	/// Mirror of StoneJamGetRightSideElements toward lower column indices. num is the column to
	/// stop before, and num+1 is used for non-fresh calls or spreads other than 2.
	/// </summary>
	private void StoneJamGetLeftSideElements(BlockManager thisBlock, ref List<BlockManager> StoneJamAllElementList, int _spreadSize, bool isFresh = true)
	{
		// Example: spread 2 from column 5 gives num 3, so the fresh scan covers columns 5 and 4.
		int num = thisBlock._ColumnID - _spreadSize;
		List<BlockManager> list = new List<BlockManager>();
		if ((thisBlock._Candy == null || !this.noSpreadJamCandyTag.Contains(thisBlock._Candy.tag)) && !this.noSpreadJamBlockType.Contains(thisBlock._BlockType))
		{
			if (isFresh && _spreadSize == 2)
			{
				list = this.StoneJamGetLeftElements(thisBlock, num);
			}
			else
			{
				list = this.StoneJamGetLeftElements(thisBlock, num + 1);
			}
			foreach (BlockManager item in list)
			{
				if (!StoneJamAllElementList.Contains(item))
				{
					StoneJamAllElementList.Add(item);
				}
			}
			if (isFresh)
			{
				foreach (BlockManager thisBlock2 in list)
				{
					this.StoneJamGetLeftSideElements(thisBlock2, ref StoneJamAllElementList, _spreadSize, false);
					this.StoneJamGetLeftTopElements(thisBlock2, ref StoneJamAllElementList, num);
					this.StoneJamGetLeftBottomElements(thisBlock2, ref StoneJamAllElementList, num);
				}
			}
		}
	}

	/// <summary>
	/// Scans the start block's row toward lower columns, down to but not including endColumn.
	/// Blocks with _RightStick are skipped, and the start block must lack _LeftStick.
	/// </summary>
	private List<BlockManager> StoneJamGetLeftElements(BlockManager currentCenterBlock, int endColumn)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int rowID = currentCenterBlock._RowID;
		if (!currentCenterBlock._LeftStick)
		{
			for (int i = currentCenterBlock._ColumnID; i > endColumn; i--)
			{
				BlockManager blockFromIndex = this.GetBlockFromIndex(rowID, i);
				if (blockFromIndex != null)
				{
					if (!list.Contains(blockFromIndex) && !blockFromIndex._RightStick && (blockFromIndex._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType))
					{
						list.Add(blockFromIndex);
					}
					// The scan ends after the first non-null block with _LeftStick, whether or not
					// that block was added.
					if (blockFromIndex._LeftStick)
					{
						break;
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Walks with the column falling each pass and the row falling after each non-null cell. The
	/// start corner is the left neighbour together with the cell above.
	/// </summary>
	private void StoneJamGetLeftTopElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endColumn)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int rowID = currentCenterBlock._RowID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID - 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID - 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		if (this.StoneJamcanGoLeftUp(currentCenterBlock) && flag)
		{
			for (int i = currentCenterBlock._ColumnID; i > endColumn; i--)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(rowID, i);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoLeftUp(blockFromIndex3))
					{
						break;
					}
					rowID--;
				}
			}
		}
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}

	/// <summary>
	/// False when any of these holds: the block has both _LeftStick and _TopStick; it is blocked;
	/// the cell above and this block both have _LeftStick; the up-left cell has _BottomStick while
	/// this block has _TopStick; or the left neighbour has _TopStick while the up-left cell has
	/// _RightStick.
	/// </summary>
	private bool StoneJamcanGoLeftUp(BlockManager thisBlockData)
	{
		return !(thisBlockData._LeftStick && thisBlockData._TopStick) && (!((thisBlockData._Candy != null && this.noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag)) || this.noSpreadJamBlockType.Contains(thisBlockData._BlockType)) && !((GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID)._LeftStick && thisBlockData._LeftStick) || ((GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1)._BottomStick && thisBlockData._TopStick) || (GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1)._TopStick && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1) != null && GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1)._RightStick))));
	}

	/// <summary>
	/// Walks with the column falling each pass and the row rising after each non-null cell. The
	/// start corner is the left neighbour together with the cell below.
	/// </summary>
	private void StoneJamGetLeftBottomElements(BlockManager currentCenterBlock, ref List<BlockManager> StoneJamAllElementList, int endColumn)
	{
		List<BlockManager> list = new List<BlockManager>();
		list.Add(currentCenterBlock);
		int rowID = currentCenterBlock._RowID;
		bool flag = true;
		BlockManager blockFromIndex = this.GetBlockFromIndex(currentCenterBlock._RowID, currentCenterBlock._ColumnID - 1);
		BlockManager blockFromIndex2 = this.GetBlockFromIndex(currentCenterBlock._RowID + 1, currentCenterBlock._ColumnID);
		if (blockFromIndex != null && ((blockFromIndex._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex._BlockType)) && blockFromIndex2 != null && ((blockFromIndex2._Candy != null && this.noSpreadJamCandyTag.Contains(blockFromIndex2._Candy.tag)) || this.noSpreadJamBlockType.Contains(blockFromIndex2._BlockType)))
		{
			flag = false;
		}
		// StoneJamcanGoLeftDown gates both the start and every later step. The walk ends after the
		// first cell for which it returns false.
		if (this.StoneJamcanGoLeftDown(currentCenterBlock) && flag)
		{
			for (int i = currentCenterBlock._ColumnID; i > endColumn; i--)
			{
				BlockManager blockFromIndex3 = this.GetBlockFromIndex(rowID, i);
				if (blockFromIndex3 != null)
				{
					if (!list.Contains(blockFromIndex3) && (blockFromIndex3._Candy == null || !this.noSpreadJamCandyTag.Contains(blockFromIndex3._Candy.tag)) && !this.noSpreadJamBlockType.Contains(blockFromIndex3._BlockType))
					{
						list.Add(blockFromIndex3);
					}
					if (!this.StoneJamcanGoLeftDown(blockFromIndex3))
					{
						break;
					}
					rowID++;
				}
			}
		}
		// Merges the result the same way as the other walks, so this walk adds no duplicates to
		// the shared list.
		foreach (BlockManager item in list)
		{
			if (!StoneJamAllElementList.Contains(item))
			{
				StoneJamAllElementList.Add(item);
			}
		}
	}
}
