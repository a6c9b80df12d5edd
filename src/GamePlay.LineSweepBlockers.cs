/*
 * Fires a striped-candy ray along a row and decides where it stops. getHorizontalLine walks
 * outward from the origin cell, first left and then right, and asks checkForPrincess at each cell
 * whether that cell blocks the ray. checkForPrincess hits princess blocks through BirdHit and
 * picks breakable sticks touching the cell by comparing their ends with the sweep direction
 * (horizontal, vertical or either diagonal). It passes those sticks to downgradStick, which lowers
 * their break count, swaps sprites, adds score and reports fully broken sticks back so their
 * neighbour flags are cleared and they leave groupOfStick. Shared fields such as chkforbirdBlock,
 * downgradedSticks and rowsWithRays stop the same princess, stick or row effect from being
 * processed twice.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Returns true when b stops the ray, either because it is a princess block or because a stick
	/// on it was hit, and false when the ray passes through. BlockHV selects the sweep axis ("H",
	/// "V", "\\" or "/"). GraterThanBlock is 0 for a sweep toward lower indices and 1 for one
	/// toward higher indices. Either way, b is passed to SpreadJamBlock and AddToListIfValid unless
	/// blockToLeave holds it at least twice.
	/// </summary>
	bool checkForPrincess(BlockManager b, List<BlockManager> MatchFoundBlocks, string BlockHV = "", int GraterThanBlock = 0)
	{
		bool result = false;
		var blockToRemove = new List<BlockManager>();
		// blockDowngraded gets b once per stick queued while b is not in downgradedBlocks.
		// blockToLeave gets b once per diagonal stick that joins b to the neighbour named in the
		// check. blockCountdecreased gets b once per stick downgraded because b was already in
		// downgradedBlocks.
		List<BlockManager> blockDowngraded = new List<BlockManager>();
		List<BlockManager> blockToLeave = new List<BlockManager>();
		List<BlockManager> blockCountdecreased = new List<BlockManager>();
		// A princess block only triggers BirdHit once, while it stays in chkforbirdBlock. The
		// break stops after the first group that holds b.
		foreach (List<BlockManager> blockList in princessBlocksList)
		{
			if (blockList.Contains(b) && !chkforbirdBlock.Contains(b))
			{
				BirdHit(b, false);
				chkforbirdBlock.Add(b);
				result = true;
				break;
			}
		}

		// tempList holds sticks waiting to be downgraded after the scan. StickDowngradedList
		// collects sticks that downgradStick fully broke. removeSticks limits which sticks the
		// final downgrade pass may touch.
		List<StickManager> tempList = new List<StickManager>();
		List<StickManager> StickDowngradedList = new List<StickManager>();
		List<StickManager> removeSticks = new List<StickManager>();
		// groupOfStick is only read inside this loop. Broken sticks are removed later because
		// changing a List during foreach throws.
		foreach (var stickitem in groupOfStick)
		{
			if (b == stickitem._FirstBlock || b == stickitem._SecondBlock)
			{
				// Chooses the stick end to test by sweep direction. With 0, the end that has the
				// smaller column (H) or row (V) must lie outside GetEntireLineBlockList. With 1,
				// it is the larger end. Example: a leftward H sweep (0) meets a stick from column
				// 4 (first) to column 3 (second). Since 4 > 3 this branch applies, and the stick
				// is counted only if the column-3 block is outside the list. The else-if below
				// handles sticks stored with their blocks in the other order.
				if (!GetEntireLineBlockList.Contains(stickitem._SecondBlock) && ((BlockHV == "H" && stickitem._FirstBlock._RowID == stickitem._SecondBlock._RowID
						&& ((GraterThanBlock == 0 && stickitem._FirstBlock._ColumnID > stickitem._SecondBlock._ColumnID) || (GraterThanBlock == 1 && stickitem._FirstBlock._ColumnID < stickitem._SecondBlock._ColumnID)))
						|| (BlockHV == "V" && stickitem._FirstBlock._ColumnID == stickitem._SecondBlock._ColumnID
													   && ((GraterThanBlock == 0 && stickitem._FirstBlock._RowID > stickitem._SecondBlock._RowID)
														   || (GraterThanBlock == 1 && stickitem._FirstBlock._RowID < stickitem._SecondBlock._RowID)))))
				{

					// The first time b is met, its stick is queued for the pass after the scan. If
					// b is already in downgradedBlocks, the stick is downgraded immediately.
					if (!downgradedBlocks.Contains(b))
					{
						blockDowngraded.Add(b);
						tempList.Add(stickitem);
					}
					else
					{
						downgradStick(stickitem, StickDowngradedList);
					}

					result = true;
				}
				else if (!GetEntireLineBlockList.Contains(stickitem._FirstBlock) && ((BlockHV == "H" && stickitem._FirstBlock._RowID == stickitem._SecondBlock._RowID
						&& ((GraterThanBlock == 0 && stickitem._FirstBlock._ColumnID < stickitem._SecondBlock._ColumnID) || (GraterThanBlock == 1 && stickitem._FirstBlock._ColumnID > stickitem._SecondBlock._ColumnID)))
						|| (BlockHV == "V" && stickitem._FirstBlock._ColumnID == stickitem._SecondBlock._ColumnID
													   && ((GraterThanBlock == 0 && stickitem._FirstBlock._RowID < stickitem._SecondBlock._RowID)
														   || (GraterThanBlock == 1 && stickitem._FirstBlock._RowID > stickitem._SecondBlock._RowID)))))
				{
					// Mirrors the branch above for sticks whose first block has the smaller column
					// or row. Together the two branches cover both storage orders.
					if (!downgradedBlocks.Contains(b))
					{
						blockDowngraded.Add(b);
						tempList.Add(stickitem);
					}
					else
					{
						downgradStick(stickitem, StickDowngradedList);
					}
					result = true;
				}
				else if (BlockHV == "\\")
				{
					// In a "\\" sweep, a stick that joins b to its right or down neighbour (0), or
					// to its left or up neighbour (1), goes into removeSticks and adds b to
					// blockToLeave.
					if (!downgradedBlocks.Contains(b))
					{
						blockDowngraded.Add(b);
						tempList.Add(stickitem);

						if ((GraterThanBlock == 0 && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._RightAdjacentBlock || stickitem._SecondBlock == b._DownAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._RightAdjacentBlock || stickitem._FirstBlock == b._DownAdjacentBlock))))
						    || (GraterThanBlock == 1 && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._LeftAdjacentBlock || stickitem._SecondBlock == b._UpAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._LeftAdjacentBlock || stickitem._FirstBlock == b._UpAdjacentBlock)))))
						{
							removeSticks.Add(stickitem);
							blockToLeave.Add(b);
						}
					}
					else if (downgradedBlocks.Contains(b))
					{
						// Once b is in downgradedBlocks, the direction test flips. The stick is
						// downgraded only if b lies in GetEntireLineBlockList and the stick
						// reaches the opposite neighbours. downgradedSticks keeps it to one
						// downgrade.
						if ((GraterThanBlock == 1 && GetEntireLineBlockList.Contains(b) && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._RightAdjacentBlock || stickitem._SecondBlock == b._DownAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._RightAdjacentBlock || stickitem._FirstBlock == b._DownAdjacentBlock))))
						    || (GraterThanBlock == 0 && GetEntireLineBlockList.Contains(b) && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._LeftAdjacentBlock || stickitem._SecondBlock == b._UpAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._LeftAdjacentBlock || stickitem._FirstBlock == b._UpAdjacentBlock)))))
						{
							if (!downgradedSticks.Contains(stickitem))
							{
								downgradStick(stickitem, StickDowngradedList);
								blockCountdecreased.Add(b);
							}
						}
					}
					// actualCount is 1, plus removeSticks.Count when b has queued more sticks than
					// it has marked for removal. Example: after three sticks with one marked,
					// blockDowngraded is 3 and removeSticks is 1, so actualCount is 2 and 3 > 2
					// passes the test below. With one stick and none marked, both values are 1 and
					// the test fails.
					int actualCount = 1;

					if (blockDowngraded.Count > removeSticks.Count)
					{
						actualCount = actualCount + removeSticks.Count;
					}
					// Queuing the stick again is harmless, because downgradStick skips sticks
					// already in downgradedSticks. It still sets result so the ray stops here.
					if (blockDowngraded.Count > actualCount || (blockDowngraded.Count == actualCount && actualCount == 3) || blockCountdecreased.Count > 1 || chkforbirdBlock.Contains(b))
					{
						tempList.Add(stickitem);

						result = true;
					}
					else
					{
						// When the stick is not confirmed above, the ray can still clip a parallel
						// stick beside the diagonal. The checks pair direction 0 with up/down
						// neighbours and direction 1 with left/right neighbours. Here a vertical
						// stick joining b to the block above, with b having no right stick, leads
						// any matching vertical stick on b's upper-left neighbour (joined to the
						// block below it) to be downgraded.
						if (GraterThanBlock == 0 && stickitem._Direction == 0 && !b._RightStick)
						{
							if ((stickitem._FirstBlock == b && b._UpAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._UpAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._LeftUpperAdjacentBlock != null && (b._LeftUpperAdjacentBlock == osm._FirstBlock || b._LeftUpperAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._LeftUpperAdjacentBlock;
										if (GraterThanBlock == 0 && osm._Direction == 0)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._DownAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._DownAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}

						// This is the same test for the sweep toward higher indices. The stick
						// joins b downward and b has no left stick, so vertical sticks on the
						// lower-right neighbour that join it upward are downgraded.
						if (GraterThanBlock == 1 && stickitem._Direction == 0 && !b._LeftStick)
						{
							if ((stickitem._FirstBlock == b && b._DownAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._DownAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._RightDownAdjacentBlock != null && (b._RightDownAdjacentBlock == osm._FirstBlock || b._RightDownAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._RightDownAdjacentBlock;
										if (GraterThanBlock == 1 && osm._Direction == 0)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._UpAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._UpAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}

						// For horizontal sticks (direction 1) joining b leftward while b has no
						// top stick, horizontal sticks on the upper-left neighbour that join it
						// rightward are downgraded.
						if (GraterThanBlock == 0 && stickitem._Direction == 1 && !b._TopStick)
						{
							if ((stickitem._FirstBlock == b && b._LeftAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._LeftAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._LeftUpperAdjacentBlock != null && (b._LeftUpperAdjacentBlock == osm._FirstBlock || b._LeftUpperAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._LeftUpperAdjacentBlock;
										if (GraterThanBlock == 0 && osm._Direction == 1)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._RightAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._RightAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}

						// For horizontal sticks joining b rightward while b has no bottom stick,
						// horizontal sticks on the lower-right neighbour that join it leftward are
						// downgraded.
						if (GraterThanBlock == 1 && stickitem._Direction == 1 && !b._BottomStick)
						{
							if ((stickitem._FirstBlock == b && b._RightAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._RightAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._RightDownAdjacentBlock != null && (b._RightDownAdjacentBlock == osm._FirstBlock || b._RightDownAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._RightDownAdjacentBlock;
										if (GraterThanBlock == 1 && osm._Direction == 1)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._LeftAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._LeftAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}
					}
				}
				else if (BlockHV == "/")
				{
					// The "/" sweep mirrors "\\" with left and right swapped. Here, for 0 the
					// stick marked for removal joins b to its left or down neighbour, and for 1 to
					// its right or up neighbour.
					if (!downgradedBlocks.Contains(b))
					{
						blockDowngraded.Add(b);
						tempList.Add(stickitem);
						if ((GraterThanBlock == 0 && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._LeftAdjacentBlock || stickitem._SecondBlock == b._DownAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._LeftAdjacentBlock || stickitem._FirstBlock == b._DownAdjacentBlock))))
						    || (GraterThanBlock == 1 && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._RightAdjacentBlock || stickitem._SecondBlock == b._UpAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._RightAdjacentBlock || stickitem._FirstBlock == b._UpAdjacentBlock)))))
						{
							removeSticks.Add(stickitem);
							blockToLeave.Add(b);
						}
					}
					else if (downgradedBlocks.Contains(b))
					{
						// Unlike the "\\" case, this downgrade call has no downgradedSticks check
						// of its own, but downgradStick applies that check itself.
						if ((GraterThanBlock == 1 && GetEntireLineBlockList.Contains(b) && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._LeftAdjacentBlock || stickitem._SecondBlock == b._DownAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._LeftAdjacentBlock || stickitem._FirstBlock == b._DownAdjacentBlock))))
						    || (GraterThanBlock == 0 && GetEntireLineBlockList.Contains(b) && ((stickitem._FirstBlock == b && (stickitem._SecondBlock == b._RightAdjacentBlock || stickitem._SecondBlock == b._UpAdjacentBlock)) || (stickitem._SecondBlock == b && (stickitem._FirstBlock == b._RightAdjacentBlock || stickitem._FirstBlock == b._UpAdjacentBlock)))))
						{
							downgradStick(stickitem, StickDowngradedList);
							blockCountdecreased.Add(b);
						}
					}

					// Same counting rule as in the "\\" branch, with the same worked values.
					int actualCount = 1;
					if (blockDowngraded.Count > removeSticks.Count)
					{
						actualCount = actualCount + removeSticks.Count;
					}
					if (blockDowngraded.Count > actualCount || (blockDowngraded.Count == actualCount && actualCount == 3) || blockCountdecreased.Count > 1 || chkforbirdBlock.Contains(b))
					{
						tempList.Add(stickitem);
						result = true;
					}
					else
					{
						// Mirrors the "\\" neighbour search, using the upper-right and lower-left
						// diagonal neighbours instead of upper-left and lower-right.
						if (GraterThanBlock == 0 && stickitem._Direction == 0 && !b._RightStick)
						{
							if ((stickitem._FirstBlock == b && b._UpAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._UpAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._RightUpperAdjacentBlock != null && (b._RightUpperAdjacentBlock == osm._FirstBlock || b._RightUpperAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._RightUpperAdjacentBlock;
										if (GraterThanBlock == 0 && osm._Direction == 0)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._DownAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._DownAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}
						if (GraterThanBlock == 1 && stickitem._Direction == 0 && !b._LeftStick)
						{
							if ((stickitem._FirstBlock == b && b._DownAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._DownAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._LeftDownAdjacentBlock != null && (b._LeftDownAdjacentBlock == osm._FirstBlock || b._LeftDownAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._LeftDownAdjacentBlock;
										if (GraterThanBlock == 1 && osm._Direction == 0)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._UpAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._UpAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}
						if (GraterThanBlock == 0 && stickitem._Direction == 1 && !b._TopStick)
						{
							if ((stickitem._FirstBlock == b && b._RightAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._RightAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._RightUpperAdjacentBlock != null && (b._RightUpperAdjacentBlock == osm._FirstBlock || b._RightUpperAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._RightUpperAdjacentBlock;
										if (GraterThanBlock == 0 && osm._Direction == 1)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._LeftAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._LeftAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}
						if (GraterThanBlock == 1 && stickitem._Direction == 1 && !b._BottomStick)
						{
							if ((stickitem._FirstBlock == b && b._LeftAdjacentBlock == stickitem._SecondBlock) || (stickitem._SecondBlock == b && b._LeftAdjacentBlock == stickitem._FirstBlock))
							{
								foreach (var osm in groupOfStick)
								{
									if (b._LeftDownAdjacentBlock != null && (b._LeftDownAdjacentBlock == osm._FirstBlock || b._LeftDownAdjacentBlock == osm._SecondBlock))
									{
										var Checkingb = b._LeftDownAdjacentBlock;
										if (GraterThanBlock == 1 && osm._Direction == 1)
										{
											if ((osm._FirstBlock == Checkingb && Checkingb._RightAdjacentBlock == osm._SecondBlock) || (osm._SecondBlock == Checkingb && Checkingb._RightAdjacentBlock == osm._FirstBlock))
											{
												downgradStick(osm, StickDowngradedList);
												result = true;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		// A princess block hit by an earlier ray still stops this one, even though BirdHit is not
		// called again.
		if (chkforbirdBlock.Contains(b))
			result = true;
		// Passing removeSticks means that, once two or more sticks are marked for removal, only
		// those marked sticks lose a break count in this pass.
		foreach (var sm in tempList)
		{
			downgradStick(sm, StickDowngradedList, removeSticks);
		}
		// Only sticks that reached a break count below 1 reach this list, since downgradStick adds
		// a stick only when it is destroyed.
		if (StickDowngradedList.Count > 0)
		{
			foreach (var downgradedItem in StickDowngradedList)
			{
				string[] sm_firstBlock = new string[2];
				string[] sm_SecondtBlock = new string[2];
				// Block GameObject names must hold two '_'-separated integer parts, or int.Parse
				// throws. Equal first parts mean the blocks sit side by side and their left and
				// right flags are cleared. Equal second parts mean they are stacked, and the top
				// and bottom flags are cleared.
				sm_firstBlock = downgradedItem._FirstBlock._Block.name.Split('_');
				sm_SecondtBlock = downgradedItem._SecondBlock._Block.name.Split('_');
				if (sm_firstBlock[0] == sm_SecondtBlock[0])
				{
					if (int.Parse(sm_firstBlock[1]) < int.Parse(sm_SecondtBlock[1]))
					{
						downgradedItem._FirstBlock._RightStick = false;
						downgradedItem._SecondBlock._LeftStick = false;
					}
					else
					{
						downgradedItem._FirstBlock._LeftStick = false;
						downgradedItem._SecondBlock._RightStick = false;
					}
				}
				else if (sm_firstBlock[1] == sm_SecondtBlock[1])
				{
					// The block whose first name part is larger loses its top flag, and the other
					// block loses its bottom flag.
					if (int.Parse(sm_firstBlock[0]) > int.Parse(sm_SecondtBlock[0]))
					{
						downgradedItem._FirstBlock._TopStick = false;
						downgradedItem._SecondBlock._BottomStick = false;
					}
					else
					{
						downgradedItem._FirstBlock._BottomStick = false;
						downgradedItem._SecondBlock._TopStick = false;
					}
				}
				// The broken stick is removed even when neither name part matches and no flag was
				// cleared.
				groupOfStick.Remove(downgradedItem);
			}
			StickDowngradedList.Clear();
		}
		if (result)
		{
			if (!blockToRemove.Contains(b))
			{
				// b is skipped only when it is recorded in blockToLeave at least twice, meaning
				// two or more of its sticks were marked for removal.
				if (!blockToLeave.Contains(b) || blockToLeave.Count < 2)
				{
					SpreadJamBlock(b);
					blockToRemove.Add(b);
					AddToListIfValid(b, MatchFoundBlocks);
				}
			}
			return true;
		}
		else
		{
			// The ray passes through. The block is still counted as part of the match before the
			// sweep continues.
			if (!blockToRemove.Contains(b))
			{
				SpreadJamBlock(b);
				blockToRemove.Add(b);
				AddToListIfValid(b, MatchFoundBlocks);
			}
			return false;
		}
	}

	/// <summary>
	/// Lowers a breakable stick's break count by one and updates its look and the score. Fully
	/// broken sticks are appended to tempList for the caller to unlink. Nothing happens unless
	/// isStickUsed is set, the stick is _Breakable and it is not already in downgradedSticks.
	/// </summary>
	private void downgradStick(StickManager sm, List<StickManager> tempList, List<StickManager> StickDowngradedRemov = null)
	{
		if (isStickUsed)
		{
			if (sm._Breakable && !downgradedSticks.Contains(sm))
			{
				// With no filter, or a filter of fewer than two sticks, any stick may pass. With
				// two or more sticks, only sticks in the filter pass.
				if (StickDowngradedRemov == null || (StickDowngradedRemov != null && (StickDowngradedRemov.Count < 2 || (StickDowngradedRemov != null && StickDowngradedRemov.Count > 1 && StickDowngradedRemov.Contains(sm)))))
				{
					downgradedSticks.Add(sm);
					// Example: a stick with count 3 drops to 2 (sprite "stickBreakable2", 200
					// points). On later downgrades it drops to 1 ("stickBreakable1", 300 points)
					// and then to 0 (destroyed, 500 points). Counts that stay at 3 or more after
					// the decrement get no effect or score.
					sm._BreakCount--;
					if (sm._BreakCount < 1)
					{
						// The counter is not reset here, so the break sound plays only while it
						// stays below 4 after the increment.
						MultiColorStickBreak++;
						if (MultiColorStickBreak < 4)
							StartCoroutine(PlayClip(GamePlaySounds.instance.MultiColorStickBreak));
						var efct = ParticleSpawner.ParticlePool.Spawn("breakable stick2");
						// The particle is pulled 0.52 units toward the camera so it draws in front
						// of the stick.
						efct.transform.position = new Vector3(sm._Stick.transform.position.x, sm._Stick.transform.position.y, sm._Stick.transform.position.z - 0.52f);
						// Direction-0 sticks get their particle turned 90 degrees so it lines up
						// with the stick.
						if (sm._Direction == 0)
							efct.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
						else
							efct.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
						Destroy(sm._Stick);
						AddScore(500, sm._FirstBlock._Block.position, "-1");
						// Reporting the stick lets checkForPrincess clear the neighbour flags and
						// drop it from groupOfStick.
						tempList.Add(sm);
					}
					else if (sm._BreakCount == 1)
					{
						MultiColorStickBreak++;
						if (MultiColorStickBreak < 4)
							StartCoroutine(PlayClip(GamePlaySounds.instance.MultiColorStickBreak));
						var efct = ParticleSpawner.ParticlePool.Spawn("breakable stick3");
						efct.transform.position = new Vector3(sm._Stick.transform.position.x, sm._Stick.transform.position.y, sm._Stick.transform.position.z - 0.52f);
						if (sm._Direction == 0)
							efct.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
						else
							efct.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
						sm._Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
						AddScore(300, sm._FirstBlock._Block.position, "-1");
					}
					else if (sm._BreakCount == 2)
					{
						MultiColorStickBreak++;
						if (MultiColorStickBreak < 4)
							StartCoroutine(PlayClip(GamePlaySounds.instance.MultiColorStickBreak));
						var efct = ParticleSpawner.ParticlePool.Spawn("breakable stick1");
						efct.transform.position = new Vector3(sm._Stick.transform.position.x, sm._Stick.transform.position.y, sm._Stick.transform.position.z - 0.52f);
						if (sm._Direction == 0)
							efct.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
						else
							efct.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
						sm._Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
						AddScore(200, sm._FirstBlock._Block.position, "-1");
					}
				}
			}
		}
	}

	/// <summary>
	/// Appends every block in b's row to MatchFoundBlocks, walking from b down to column 0 and then
	/// from b up to the last column, with no blocker checks.
	/// </summary>
	void addInHorizontalLine(BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		for (int rightIndex = b._ColumnID; rightIndex >= 0; rightIndex--)
		{
			MatchFoundBlocks.Add(_BlockList[b._RowID][rightIndex]);
		}
		for (int leftIndex = b._ColumnID; leftIndex < TotalColumnCount; leftIndex++)
		{
			MatchFoundBlocks.Add(_BlockList[b._RowID][leftIndex]);
		}
	}

	/// <summary>
	/// Column version of addInHorizontalLine, walking from b up to row 0 and then from b down to
	/// the last row.
	/// </summary>
	void addInVerticleLine(BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		for (int topIndex = b._RowID; topIndex >= 0; topIndex--)
		{
			MatchFoundBlocks.Add(_BlockList[topIndex][b._ColumnID]);
		}
		for (int downIndex = b._RowID; downIndex < TotalRowCount; downIndex++)
		{
			MatchFoundBlocks.Add(_BlockList[downIndex][b._ColumnID]);
		}
	}

	/// <summary>
	/// Fires a horizontal stripe ray from b. The effect is spawned only once per row in
	/// rowsWithRays, and each half of the ray is cut at the first cell where checkForPrincess
	/// reports a blocker.
	/// </summary>
	void getHorizontalLine(BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		int colorId = 0;
		Transform stripeEffect = null;
		// When the row was already hit, stripeEffect stays null and colorId stays 0. The sweep
		// still runs, but the masks are not moved and no splash starts.
		if (!rowsWithRays.Contains(b._RowID))
		{
			rowsWithRays.Add(b._RowID);

			if (b._Candy != null)
			{
				// The colour comes from the single character at index 6 of the candy's name, which
				// must be a digit.
				colorId = int.Parse(b._Candy.name.Substring(6, 1));
				stripeEffect = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + colorId);
				// The masks start 15 units out on each side so the full stripe shows until a
				// blocker pulls one of them in.
				if (stripeEffect.Find("TopMask"))
				{
					stripeEffect.Find("TopMask").localPosition = new Vector3(0f, 15f, -1.8f);
					stripeEffect.Find("BottomMask").localPosition = new Vector3(0f, -15f, -1.8f);
				}
			}
			else
			{
				// A cell without a candy gets a random colour from the level's colour combination.
				colorId = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
				stripeEffect = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + colorId);
				if (stripeEffect.Find("TopMask"))
				{
					stripeEffect.Find("TopMask").localPosition = new Vector3(0f, 15f, -1.8f);
					stripeEffect.Find("BottomMask").localPosition = new Vector3(0f, -15f, -1.8f);
				}
			}
			// Position is scaled by aspectDiff, with z pushed 0.55 units forward so the stripe
			// draws over the block.
			stripeEffect.transform.position = new Vector3(b._Block.transform.position.x * aspectDiff, b._Block.transform.position.y * aspectDiff, b._Block.transform.position.z - .55f);
			stripeEffect.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			// The inner stripe sprite is turned back by -90 degrees to cancel the parent's
			// 90-degree rotation.
			stripeEffect.transform.Find("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
			StartCoroutine(BlackBgAnim());
		}
		// Both sweeps start at b's own column, so b is checked once with each direction flag. A
		// blocker at b stops both sweeps at once.
		for (int leftIndex = b._ColumnID; leftIndex >= 0; leftIndex--)
		{
			if (checkForPrincess(_BlockList[b._RowID][leftIndex], MatchFoundBlocks, "H"))
			{
				if (stripeEffect != null && stripeEffect.Find("TopMask") != null)
				{
					// The top mask moves onto the blocking block and is then shifted half a block
					// in local y, so the stripe is clipped at that cell.
					stripeEffect.Find("TopMask").position = _BlockList[b._RowID][leftIndex]._Block.position;
					stripeEffect.Find("TopMask").localPosition = new Vector3(stripeEffect.Find("TopMask").localPosition.x, stripeEffect.Find("TopMask").localPosition.y + ObjectBaseScale / 2f, -1.8f);
				}
				break;
			}
		}
		// The rightward sweep passes 1, so checkForPrincess tests the far-right end of horizontal
		// sticks.
		for (int rightIndex = b._ColumnID; rightIndex < TotalColumnCount; rightIndex++)
		{
			if (checkForPrincess(_BlockList[b._RowID][rightIndex], MatchFoundBlocks, "H", 1))
			{
				if (stripeEffect != null && stripeEffect.Find("BottomMask") != null)
				{
					stripeEffect.Find("BottomMask").position = _BlockList[b._RowID][rightIndex]._Block.position;
					stripeEffect.Find("BottomMask").localPosition = new Vector3(stripeEffect.Find("BottomMask").localPosition.x, stripeEffect.Find("BottomMask").localPosition.y - ObjectBaseScale / 2f, -1.8f);
				}
				break;
			}
		}
		// The splash runs only when colorId is positive, which excludes rows already in
		// rowsWithRays.
		if (colorId > 0)
		{
			StartCoroutine(callSmallSplahAnim(MatchFoundBlocks, colorId));
		}
		StartCoroutine(rowWaveEffect(b, 1));
	}

	/// <summary>
	/// Plays the hit animation of the princess group that holds the cell matching birdBlock by row
	/// and column. A match-based hit plays "HitNormal" and a stripe hit plays "HitStripe". It then
	/// spawns a particle on the block.
	/// </summary>
	void BirdHit(BlockManager birdBlock, bool isNormalMatch)
	{
		// Groups are matched by row and column rather than by reference. The first group found
		// wins.
		BirdGestureAnimation bgaObject = birdGestureDetails.Find(o => o.blockList.Exists(obj => obj._RowID == birdBlock._RowID && obj._ColumnID == birdBlock._ColumnID));
		if (bgaObject != null)
		{
			bgaObject.OnBirdHit(isNormalMatch ? "HitNormal" : "HitStripe");
			// No particle is spawned when the group has no particle details.
			if (bgaObject.particleBlockDetails != null && bgaObject.particleBlockDetails.Count > 0)
			{
				PrincessparticleDetails ParticleObject = bgaObject.particleBlockDetails.Find(o => o.rowId == birdBlock._RowID && o.columnId == birdBlock._ColumnID);
				if (ParticleObject != null && ParticleObject.particleName != string.Empty)
				{
					GameObject PrincessParticle = ParticleSpawner.ParticlePool.Spawn(ParticleObject.particleName).gameObject;
						PrincessParticle.transform.SetParent(birdBlock._Block);
						PrincessParticle.transform.localScale = Vector3.one;
						PrincessParticle.transform.localPosition = new Vector3(0f,0f,-1f);

				}
				else
				{
					// A cell without its own entry, or whose entry has an empty name, falls back
					// to the "bird_layer_break" particle, parented to the block with the same
					// scale and offset.
					GameObject PrincessParticle = ParticleSpawner.ParticlePool.Spawn("bird_layer_break").gameObject;
					PrincessParticle.transform.SetParent(birdBlock._Block);
					PrincessParticle.transform.localScale = Vector3.one;
					PrincessParticle.transform.localPosition = new Vector3(0f, 0f, -1f);
				}
			}
		}
	}

}
