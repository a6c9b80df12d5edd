/*
 * Refills emptied board cells with pooled candy objects, and rearranges the board so that a match
 * exists again. AddNewCandy and AddNewCandySideFill take an object from _GarbageList through
 * GetNewCandy and place it one ObjectBaseScale beyond the board edge, above or below according to
 * TopGenerateCandy or BottomGenerateCandy. They then hand it to AddCandyToPosition, which moves it
 * into its block and may turn it into a special piece by consuming one entry of
 * generateBunchCandyNo or fromTopIdToFall, using the parallel topNo/topCounts/topCounter data.
 * ShuffleBoard is a coroutine guarded by the shuffling flag: it blocks input, builds one
 * guaranteed three-candy or two-colour cross pattern through MatchIndicator, redistributes the
 * remaining candies and rechecks matches, or sets gameOver when no pattern can be built.
 * OnMovesLessThanIdeal turns the objective counters shown in the UI into percentages.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;

public partial class GamePlay : MonoBehaviour {

	/// <summary>
	/// Puts Candy into the block at RowId/ColumnId and starts its movement. When cameFromTop is
	/// true, it consumes at most one pending spawn, which can turn the candy into a special piece.
	/// A pending bunch entry takes priority; otherwise the first usable entry of fromTopIdToFall is
	/// used. Each filled block is recorded in affectedBlock.
	/// </summary>
	private void AddCandyToPosition(GameObject Candy, int RowId, int ColumnId, bool cameFromTop, float time) 
	{
		int DepartmentNo;
		// Send to New Position
		DepartmentNo = topNo.IndexOf(33);
		delay = 0f;
		// delay is zeroed both here and on a column change, so BlockMoveTime comes to 0.4 below;
		// currColumnId only remembers the last column served.
		if (currColumnId != ColumnId) 
		{
			delay = 0f;
			currColumnId = ColumnId;
		}

		BlockMoveTime = 0.4f + delay; // Time to move from top to pos of the next candy...
		// _BlockList is indexed row first, then column.
		BlockManager NextCandyBlock = _BlockList[RowId][ColumnId];

		MoveObjectToPosition(Candy, NextCandyBlock, time, delay, true);
		// The block owns the candy from the moment its move starts, so later code reading _Candy
		// sees this cell as filled while the candy is still travelling.
		NextCandyBlock._Candy = Candy;
		if(cameFromTop)
		{
			bool isTopUnlocked = false;
			// This needs at least six objectives, with entry 5 set and ingList empty. In that case
			// the topNo slot for 33 is pushed to the front of the queue. isTopUnlocked lets it
			// spawn in a column outside ingEntryColumns, but only when that column is not in
			// columnWithUpdate.
			if (objectives.Length > 5 && objectives [5] && ingList.Count <= 0) 
			{
				if (!columnWithUpdate.Contains (ColumnId))
					isTopUnlocked = true;
				if (!fromTopIdToFall.Contains (DepartmentNo))
					fromTopIdToFall.Insert (0, DepartmentNo);
			}
			// When orderNo holds 52 and no block on the board carries a candy tagged "35", the
			// first topNo slot holding 26 is moved to the front of the queue. This only happens if
			// a 26 slot still has a count above zero. The slot moved is topNo.IndexOf(26), the
			// first slot holding that value.
			if (orderNo.Contains(52))
			{
				int index = totalBlockList.FindIndex(o => o._Candy != null && o._Candy.tag == "35");

				if(index == -1)
				{
					for (int _t = 0; _t < topNo.Count; _t++) 
					{
						if (topNo [_t] == 26 && topCounts [_t] > 0) 
						{
							fromTopIdToFall.Remove (topNo.IndexOf (topNo [_t]));
							fromTopIdToFall.Insert (0, topNo.IndexOf (topNo [_t]));
							break;
						}
					}
				}
			}
			// Queued bunch entries are consumed one per top-spawned candy, before fromTopIdToFall
			// is looked at. 8 makes an object break, 54 makes the other kind of object break, and
			// values below 8 make a bunch of that colour. Any other value is dropped without
			// effect. Example: a counter "3/..." read in the topNo 1 branch queues two 8s, so the
			// next two top-spawned candies each become an object break.
			if (generateBunchCandyNo.Count > 0) 
			{
				if (generateBunchCandyNo [0] == 8)
					GenerateObjectBreak (Candy, false);
				else if (generateBunchCandyNo [0] == 54)
					GenerateObjectBreak (Candy, true);
				else if (generateBunchCandyNo [0] < 8)
					GenerateBunchOfCandys (Candy, generateBunchCandyNo [0]);
				generateBunchCandyNo.RemoveAt (0);
			}
			else if (fromTopIdToFall.Count > 0) 
			{
				// In an ingredient entry column, unless the column is unlocked, the 33 slot is
				// moved to the front so it gets the first try in this loop.
				if (fromTopIdToFall.Contains (DepartmentNo) && ingEntryColumns.Contains (ColumnId) && !isTopUnlocked) 
				{
					fromTopIdToFall.Remove (DepartmentNo);
					fromTopIdToFall.Insert (0, DepartmentNo);
				}
				// The loop stops right after the first entry that produces something, so each
				// candy receives at most one special role.
				for (int i = 0; i < fromTopIdToFall.Count; i++) 
				{
					int itemToFall = fromTopIdToFall [i];
					bool generate = false;
					if (itemToFall >= 0) 
					{
						// doneFromTopForMove keeps any topNo value from spawning more than once
						// until that list is cleared. A slot also needs a remaining count above
						// zero.
						if ((topCounts [itemToFall] > 0) && (!doneFromTopForMove.Contains (topNo [itemToFall]))) 
						{
							generate = true;
							if (topNo [itemToFall] == 0) 
							{
								StartCoroutine (AddPowerEffectToCandy (NextCandyBlock, 4, false, false, true, false, 0));
							} 
							else if (topNo [itemToFall] == 1) 
							{
								// topCounter strings longer than two characters are read as a
								// '/'-separated list; the first number N is consumed and N-1 extra
								// object breaks are queued, so N are produced in all. Example:
								// "1/2" becomes [1, 2], and two characters ("1" plus the slash)
								// are removed, leaving "2". A string of two characters or fewer,
								// such as "12", is parsed as one number and left unchanged, so
								// each later spawn reuses it.
								int counter = topCounterId.IndexOf (topNo [itemToFall]);
								if (counter != -1 && topCounter [counter] != null && topCounter [counter].Length > 0) {
									List<int> COunt = new List<int> ();
									if (topCounter [counter].ToString ().Length > 2) {
										COunt = topCounter [counter].Split ('/').Select (int.Parse).ToArray ().ToList ();
										topCounter [counter] = topCounter [counter].Remove (0, COunt [0].ToString ().Length + 1);
									} else {
										COunt.Add (int.Parse (topCounter [counter].ToString ()));
									}
									for (int j = 1; j < COunt [0]; j++) {
										generateBunchCandyNo.Add (8);
									}
								}
								GenerateObjectBreak (Candy, false);

							} 
							else if (topNo [itemToFall] == 54) 
							{
								// This uses the same counter parsing as the branch above, but
								// queues 54 so the extra spawns become the second kind of object
								// break.
								int counter = topCounterId.IndexOf (topNo [itemToFall]);
								if (counter != -1 && topCounter [counter] != null && topCounter [counter].Length > 0) {
									List<int> COunt = new List<int> ();
									if (topCounter [counter].ToString ().Length > 2) {
										COunt = topCounter [counter].Split ('/').Select (int.Parse).ToArray ().ToList ();
										topCounter [counter] = topCounter [counter].Remove (0, COunt [0].ToString ().Length + 1);
									} else {
										COunt.Add (int.Parse (topCounter [counter].ToString ()));
									}
									for (int j = 1; j < COunt [0]; j++) {
										generateBunchCandyNo.Add (54);
									}
								}
								GenerateObjectBreak (Candy, true);
							} 
							else if (topNo [itemToFall] == 2) 
							{
							} 
							else if (topNo [itemToFall] == 3) 
							{
								GenerateRock (Candy);
							} 
							else if (topNo [itemToFall] == 5) 
							{
								StartCoroutine(AddPowerEffectToCandy(NextCandyBlock, 2, false, false, true, false, 0));
							} 
							else if (topNo [itemToFall] == 27) 
							{
								StartCoroutine(AddPowerEffectToCandy(NextCandyBlock, 37, false, false, true, false, 0));
							} 
							else if (topNo [itemToFall] == 28) 
							{
								StartCoroutine(AddPowerEffectToCandy(NextCandyBlock, 38, false, false, true, false, 0));
							} 
							else if (topNo [itemToFall] == 6) 
							{
								StartCoroutine(AddPowerEffectToCandy(NextCandyBlock, 1, false, false, true, false, 0));
							} 
							else if (topNo [itemToFall] == 7) 
							{
								// Values 7 and 8 request the same power effect 3 and differ only
								// in the "L" or "T" argument.
								StartCoroutine(AddPowerEffectToCandy(NextCandyBlock, 3, false, false, true, false, 0, "L"));
							} 
							else if (topNo [itemToFall] == 8) 
							{
								StartCoroutine(AddPowerEffectToCandy(NextCandyBlock, 3, false, false, true, false, 0, "T"));
							} 
							else if (topNo [itemToFall] == 10) 
							{
								GenerateMovesAddCandy(Candy, string.Empty);
							} 
							else if (topNo [itemToFall] == 12) 
							{
								// Values 12 to 18 map to colour-blast colours 1 to 7 (value minus
								// 11).
								GenerateColorBlastCandy(Candy, 1, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 13) 
							{
								GenerateColorBlastCandy(Candy, 2, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 14) 
							{
								GenerateColorBlastCandy(Candy, 3, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 15) 
							{
								GenerateColorBlastCandy(Candy, 4, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 16) 
							{
								GenerateColorBlastCandy(Candy, 5, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 17) 
							{
								GenerateColorBlastCandy(Candy, 6, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 18) 
							{
								GenerateColorBlastCandy(Candy, 7, true, "-1", true);
							} 
							else if (topNo [itemToFall] == 19) 
							{
								// Values 19 to 25 map to surprise-power colours 1 to 7 (value
								// minus 18).
								GenerateSurprisePowerCandy(Candy, 1, true, "-1");
							} 
							else if (topNo [itemToFall] == 20) 
							{
								GenerateSurprisePowerCandy(Candy, 2, true, "-1");
							} 
							else if (topNo [itemToFall] == 21) 
							{
								GenerateSurprisePowerCandy(Candy, 3, true, "-1");
							} 
							else if (topNo [itemToFall] == 22) 
							{
								GenerateSurprisePowerCandy(Candy, 4, true, "-1");
							} 
							else if (topNo [itemToFall] == 23) 
							{
								GenerateSurprisePowerCandy(Candy, 5, true, "-1");
							} 
							else if (topNo [itemToFall] == 24) 
							{
								GenerateSurprisePowerCandy(Candy, 6, true, "-1");
							} 
							else if (topNo [itemToFall] == 25) 
							{
								GenerateSurprisePowerCandy(Candy, 7, true, "-1");
							} 
							else if (topNo [itemToFall] == 26) 
							{
								GenerateStrawberry(Candy);
							} 
							else if (topNo [itemToFall] == 33) 
							{
								// The 33 item only spawns in ingredient entry columns or when the
								// top is unlocked. Otherwise generate stays false, so the entry
								// stays queued with its count untouched, and the loop tries the
								// next entry.
								if (ingEntryColumns.Contains (ColumnId) || isTopUnlocked) 
								{
									GenerateIng (Candy, null);
								} 
								else {
									generate = false;
								}
							}
							else if (topNo [itemToFall] >= 55 && topNo [itemToFall] <= 61) 
							{
								// Values 55 to 61 map to bunch colours 1 to 7 (value minus 54).
								// The counter is parsed as in the 1 and 54 branches. Here
								// topCounterId must contain the value and its topCounter string
								// must be set, because the index is used without a check.
								int counter = topCounterId.IndexOf (topNo [itemToFall]);

								List<int> COunt = new List<int> ();
								if (topCounter [counter].ToString ().Length > 2) {
									COunt = topCounter [counter].Split ('/').Select (int.Parse).ToArray ().ToList ();
									topCounter [counter] = topCounter [counter].Remove (0, COunt [0].ToString ().Length + 1);
								} else {
									COunt.Add (int.Parse (topCounter [counter].ToString ()));
								}
								for (int j = 1; j < COunt [0]; j++) {
									generateBunchCandyNo.Add (topNo [itemToFall] - 54);
								}
								//Color
								GenerateBunchOfCandys (Candy, topNo [itemToFall] - 54);
							} 
							// On success the value is marked done for this move, its count drops
							// by one and its queue entry is removed. The break that follows keeps
							// this RemoveAt from disturbing the iteration.
							if (generate) 
							{
								doneFromTopForMove.Add (topNo [itemToFall]);
								topCounts [itemToFall]--;
								fromTopIdToFall.RemoveAt (i);
							}
						}
						else if (topCounts [itemToFall] == 0) 
						{
							fromTopIdToFall.RemoveAt (i);
						}
					}
					if (generate) {
						break;
					}
				}
			}
		}

		// Contains keeps each block in affectedBlock only once, even though AddNewCandy may add
		// the same block again.
		if (!affectedBlock.Contains (_BlockList [RowId] [ColumnId])) 
		{
			affectedBlock.Add (_BlockList [RowId] [ColumnId]);
		}
	}

	/// <summary>
	/// Returns per-objective percentages, computed as displayed count × 100 / total count with
	/// integer division. Example: 12 of 40 gives 30, and 7 of 40 gives 17. The list stays empty
	/// unless level data exists, its LevelScore is 0 or less, and the game is not complete.
	/// </summary>
	private List<int> OnMovesLessThanIdeal()
	{
	List<int> ObjectiveProcess = new List<int>();
	List<int> TotalOrder = new List<int>();
	LevelData fetchLevelData = null;
	List<int> NotReachedTarget = new List<int>();

	{
		fetchLevelData = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel);
		if(fetchLevelData != null && fetchLevelData.LevelScore <= 0 && !gameComplete)
		{
			for (int j = 0; j < GamePlayUI.instance.ObjectiveRoot.childCount; j++) 
			{
                Transform temp = GamePlayUI.instance.ObjectiveRoot.GetChild(j);
                // Ordinary objectives contribute the number in their txt-Count label. The
                // goal-path and boss objectives are handled separately below.
                if (temp.gameObject.activeSelf && temp.name != "img-gameobjective-44" && temp.name != "bossObj") 
				{
					ObjectiveProcess.Add (int.Parse (temp.Find ("txt-Count").GetComponent<Text> ().text));
				} 
				else if (temp.gameObject.activeSelf && temp.name == "img-gameobjective-44") 
				{
					// A goal-path objective discards the values gathered so far and uses one entry
					// instead. That entry sums the path blocks of the boards from CurrentBoard to
					// TotalBoard inclusive; boards are 1-based, hence index - 1. Its total is the
					// length of all paths in NewGoalPathList.
					ObjectiveProcess.Clear ();
					ObjectiveProcess.Add (0);
					for (int index = GamePlayUI.instance.CurrentBoard; index <= GamePlayUI.instance.TotalBoard; index++) 
					{
						ObjectiveProcess [0] = ObjectiveProcess [0] + NewGoalPathBlockList [index - 1].Count;
					}
					TotalOrder.Clear ();
					TotalOrder.Add (0);
					foreach (List<string> _path in NewGoalPathList) 
					{
						TotalOrder[0] = TotalOrder[0] + _path.Count;
					}
				} else if (temp.gameObject.activeSelf && temp.name == "bossObj")
				{  
                    // For the boss, the last two characters of the health text are dropped before
                    // parsing, the total is fixed at 100, and the scan of further objectives
                    // stops.
                    string txt = healthBar.transform.parent.Find("HealthBarText").gameObject.GetComponent<Text>().text;
                    ObjectiveProcess.Add(int.Parse(txt.Substring(0, txt.Length - 2)));
                    TotalOrder.Clear();
                    TotalOrder.Add(100);
                    break;
                }
            }

            // TotalOrderCounts is appended after any special total, so ObjectiveProcess[i] pairs
            // with TotalOrder[i] by position only.
            foreach (int orderCount in TotalOrderCounts)
            {
                TotalOrder.Add(orderCount);
            }

            for (int i = 0; i < ObjectiveProcess.Count; i++)
			{
				NotReachedTarget.Add ((ObjectiveProcess [i] * 100) / TotalOrder [i]);
			}
		}
	}
	return NotReachedTarget;
    }

    /// <summary>
    /// Fills, from outside the board, the cells of column ColumnId whose row indexes are listed in
    /// EmptyBlocks. Nothing happens in quest mode.
    /// </summary>
    private void AddNewCandy(int ColumnId, List<int> EmptyBlocks)
    {
        if (!LevelReader.instance.CheckQuestMode)
        {
            BlockManager _Block = _BlockList[EmptyBlocks[EmptyBlocks.Count - 1]][ColumnId];
            GameObject Candy = null;
            // The spawn point starts at the block of the last listed row. Each new candy moves it
            // one more ObjectBaseScale outward, so successive candies line up instead of
            // overlapping. Example: the block at y = 2 with scale 1 and top generation gives y =
            // 3, then y = 4.
            Vector3 NewPosition = new Vector3(_Block._Block.position.x, _Block._Block.position.y, 0);
            for (int i = 0; i < EmptyBlocks.Count; i++)
            {
                BlockManager EmptyBlocksi = _BlockList[EmptyBlocks[i]][ColumnId];
                // Blocks that already hold a candy are skipped.
                if (EmptyBlocksi._Candy == null)
                {
                    bool isSide = false;
                    foreach (List<BlockManager> princess in princessBlocks)
                    {
                        if (princess.Contains(EmptyBlocksi))
                        {
                            isSide = true;
                            break;
                        }
                    }
                    bool fillgoalSide = false;
                    if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= (GamePlayUI.instance.CurrentBoard))
                    {
                        if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(EmptyBlocksi))
                        {
                            fillgoalSide = true;
                        }
                    }
                    bool fillChainSide = false;
                    // Princess blocks are filled only when fillPrincess is set. Blocks on the
                    // current board's goal path are never filled here.
                    if ((fillPrincess || !isSide))
                    {
                        if (!fillgoalSide && !fillChainSide)
                        {
                            Candy = GetNewCandy(Candy);
                            if (TopGenerateCandy)
                            {
                                NewPosition.y += ObjectBaseScale;
                            }
                            else if (BottomGenerateCandy)
                            {
                                NewPosition.y -= ObjectBaseScale;
                            }
                            Candy.transform.position = NewPosition;
                            Candy.transform.position = new Vector3(NewPosition.x, NewPosition.y, NewPosition.z);
                            AddCandyToPosition(Candy, EmptyBlocksi._RowID, EmptyBlocksi._ColumnID, true, BlockMoveTime);
                            if (!affectedBlock.Contains(EmptyBlocksi))
                            {
                                affectedBlock.Add(EmptyBlocksi);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills one block that was emptied by a side move, using the same princess and goal-path
    /// filters as AddNewCandy. Nothing happens in quest mode.
    /// </summary>
    private void AddNewCandySideFill(BlockManager EmptyBlock)
    {
            if (!LevelReader.instance.CheckQuestMode)
            {
                bool isSide = false;
                foreach (List<BlockManager> princess in princessBlocks)
                {
                    if (princess.Contains(EmptyBlock))
                    {
                        isSide = true;
                        break;
                    }
                }
                bool fillgoalSide = false;
                if (NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= (GamePlayUI.instance.CurrentBoard))
                {
                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(EmptyBlock))
                    {
                        fillgoalSide = true;
                    }
                }
                bool fillChainSide = false;

                if ((fillPrincess || !isSide))
                {
                    if (!fillgoalSide && !fillChainSide)
                    {
                        GameObject Candy = null;
                        // The candy starts from row (CurrentBoard - 1) * 9 of the same column,
                        // which treats each board as nine rows in _BlockList. Example: board 2
                        // starts from row 9.
                        BlockManager NextBlock = _BlockList[(GamePlayUI.instance.CurrentBoard - 1) * 9][EmptyBlock._ColumnID];
                        Candy = GetNewCandy(Candy);
                        if (TopGenerateCandy)
                        {
                            Vector3 NewPosition = new Vector3(NextBlock._Block.position.x, NextBlock._Block.position.y, 0);
                            NewPosition.y += ObjectBaseScale;
                            Candy.transform.position = NewPosition;
                        }
                        else if (BottomGenerateCandy)
                        {
                            // Bottom generation uses a fixed y of -5, minus ObjectBaseScale,
                            // rather than the row position.
                            Vector3 NewPosition = new Vector3(NextBlock._Block.position.x, -5, 0);
                            NewPosition.y -= ObjectBaseScale;
                            Candy.transform.position = NewPosition;
                        }
                        AddCandyToPosition(Candy, EmptyBlock._RowID, EmptyBlock._ColumnID, true, BlockMoveTime);
                    }
                }
            }
    }

    /// <summary>
    /// Takes an object out of the pool and readies it under the candy root. The argument is
    /// overwritten, never read. Random.Range with int bounds excludes the upper bound, so the index
    /// falls in 0..Count-2, and is 0 for a one-item pool. When that slot is null, the first
    /// non-null entry is used. The pool must hold at least one non-null object.
    /// </summary>
    GameObject GetNewCandy(GameObject Candy)
	{

		int GarbageListIndex = UnityEngine.Random.Range(0, _GarbageList.Count - 1);
		Candy = _GarbageList[GarbageListIndex];

		if(Candy == null)
		{
			foreach(GameObject temp in _GarbageList)
			{
				if(temp != null)
				{
					Candy = temp;
					GarbageListIndex = _GarbageList.IndexOf(temp);
					break;
				}
			}
		}

		_GarbageList.RemoveAt(GarbageListIndex);

		Candy.transform.SetParent(GameProcess.instance._CandyRoot);
		Candy.transform.localScale = Vector3.one;
		Candy.SetActive(true);
        Candy.GetComponent<Renderer>().enabled = true;

		// The current move count is recorded in PremoveCount each time a candy is drawn.
		PremoveCount = GamePlayUI.instance.moveCount;
		return Candy;

	}

    /// <summary>
    /// Rearranges the board when no move remains. The shuffling flag drops calls made while a
    /// shuffle is running. It waits until input is allowed before disabling it, shows a notice,
    /// builds one guaranteed match pattern and moves every other movable candy to a random block.
    /// It restores the hint and input at the end.
    /// </summary>
    public IEnumerator ShuffleBoard(bool PowerUsed = false)
    {
        if (shuffling == false)
        {
            shuffling = true;
            MatchIndicator.instance.StopHint();

            while (!LannoLin.Controllers.InputController.canInput)
            {
                yield return null;
            }

            Singleton<LannoLin.Controllers.InputController>.Instance.DisableInput();

            GameObject shuffleTxt = null;

            Vector3 boardCenterPoint = Vector3.zero;

            if (LevelReader.instance.CheckQuestMode)
            {
                // In quest mode the centre is the middle column of the visible window that starts
                // at row Departure. Otherwise it is the midpoint between the corner blocks. Both
                // are raised by 1.2 here.
                boardCenterPoint = _BlockList[Departure + Constants.HowManyRowShowOfGhost / 2][TotalColumnCount / 2]._Block.position;
                boardCenterPoint = new Vector3(boardCenterPoint.x, boardCenterPoint.y + 1.2f, boardCenterPoint.z);
            }
            else
            {
                boardCenterPoint = new Vector3(_BlockList[0][0]._Block.position.x + ((_BlockList[0][TotalColumnCount - 1]._Block.position.x - _BlockList[0][0]._Block.position.x) / 2),
                                              _BlockList[TotalRowCount - 1][0]._Block.position.y + ((_BlockList[0][0]._Block.position.y - _BlockList[TotalRowCount - 1][0]._Block.position.y) / 2) + 1.2f,
                                              0f);
            }

            if (PowerUsed)
            {
            }
            else
            {
                // English uses a world-space prefab parented to this object. Other locales use a
                // UI prefab under the canvas. That prefab is renamed to the name the English clone
                // gets, so both carry the same name.
                if (LocaleManager.Instance.currentLocale.languageLocale == "EN")
                {
					shuffleTxt = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/noPossibleMove"));
                }
                else
                {
					shuffleTxt = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/noPossibleMoveText"));
                    shuffleTxt.name = "noPossibleMove(Clone)";
                }
            }

            // The 1.2 offset added to the centre is taken off again. For non-English notices, the
            // anchored position set below overrides this.
            shuffleTxt.transform.position = new Vector3(boardCenterPoint.x, boardCenterPoint.y - 1.2f, shuffleTxt.transform.position.z);

            if (LocaleManager.Instance.currentLocale.languageLocale != "EN")
            {
                shuffleTxt.transform.SetParent(Singleton<LannoLin.Controllers.GameUIController>.Instance.UICanvas.transform);
                shuffleTxt.transform.GetComponent<RectTransform>().localScale = Vector3.one;
                shuffleTxt.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -650);
            }
            else
            {
					shuffleTxt.transform.SetParent(this.transform);
            }

			// The notice grows from zero scale over 0.8 seconds; the shuffle starts after 0.5
			// seconds.
			iTween.ScaleFrom(shuffleTxt, iTween.Hash("x", 0f, "y", 0f, "time", .8f, "easeType", iTween.EaseType.easeOutElastic));
            yield return new WaitForSeconds(.5f);

            List<BlockManager> BlocksInSuffle = new List<BlockManager>();
			List<BlockManager> BlocksInSuffleWired = new List<BlockManager>();
                List<GameObject> CandiesInSuffle = new List<GameObject>();
            List<int> colorCounter = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0, };
            List<int> colorCounter1 = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0,  };
            bool hasMatch = false;
            bool hasMatchtwocolor = false;

            // Only rows from Departure up to Boarding - 1 take part. Movable candies (tag 0 on
            // block types 42 to 51) are collected and counted per colour in colorCounter1.
            // colorCounter also counts tag 31 candies and candies on block types 91 to 93, which
            // go to BlocksInSuffleWired and stay in place. The colour is the digit at character 6
            // of the candy name, with slots 0 to 7.
            foreach (List<BlockManager> rows in _BlockList)
            {
                foreach (BlockManager element in rows)
                {
                    if (element._RowID < Boarding && element._RowID >= Departure)
                    {
                        if (element._Candy != null)
                        {
                            if ((element._BlockType > 41 && element._BlockType < 52) && int.Parse(element._Candy.tag) == 0)
                            {
                                BlocksInSuffle.Add(element);
                                CandiesInSuffle.Add(element._Candy);
                                colorCounter1[(int.Parse(element._Candy.name.Substring(6, 1)))]++;
                            }
                        }
                        if (element._Candy != null)
                        {
                            if ((element._BlockType > 41 && element._BlockType < 52) || element._BlockType == 91 || element._BlockType == 92 || element._BlockType == 93)
                            {
                                if (int.Parse(element._Candy.tag) == 0 || int.Parse(element._Candy.tag) == 31 )
                                {
                                    colorCounter[(int.Parse(element._Candy.name.Substring(6, 1)))]++;

                                    if (element._BlockType == 91 || element._BlockType == 92 || element._BlockType == 93 || int.Parse(element._Candy.tag) == 31)
                                    {
                                        BlocksInSuffleWired.Add(element);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // hasMatch is set when any colour, movable or not, has at least three candies.
            // collorIndex is the first movable colour with three, and stays 0 when no movable
            // colour reaches three.
            int collorIndex = 0, no = 0;
            foreach (int c in colorCounter)
            {
                if (c > 2)
                {
                    hasMatch = true;
                    no = colorCounter.IndexOf(c);
                    break;
                }
            }

            foreach (int c in colorCounter1)
            {
                if (c > 2)
                {
                    hasMatch = true;
                    collorIndex = colorCounter1.IndexOf(c);
                    break;
                }
            }

            List<BlockManager> newCandyMatchblocks = new List<BlockManager>();
            List<GameObject> newCandyMatchObjects = new List<GameObject>();
            List<GameObject> newCandyMatchObjects2 = new List<GameObject>();
            List<GameObject> removeCandyObjects = new List<GameObject>();
            if (hasMatch)
            {
                foreach (GameObject t in CandiesInSuffle)
                {
                    if (t.name.Substring(6, 1).Equals(collorIndex.ToString()))
                    {
                        newCandyMatchObjects.Add(t);
                    }
                }
                // The blocks are shuffled so findBlockPlace sees them in random order. Its result
                // is used only when it returns exactly three blocks.
                ShuffleGenericList(BlocksInSuffle);
                newCandyMatchblocks.AddRange(MatchIndicator.instance.findBlockPlace(BlocksInSuffle, BlocksInSuffleWired, newCandyMatchObjects, CandiesInSuffle));
                newCandyMatchObjects.Clear();
                if (newCandyMatchblocks != null && newCandyMatchblocks.Count == 3)
                {
                    // With no fixed block in the three, the movable colour is used. Otherwise the
                    // colour of the first fixed block's candy is used, since that candy stays
                    // where it is and the others must match it.
                    if (!BlocksInSuffleWired.Contains(newCandyMatchblocks[0]) && !BlocksInSuffleWired.Contains(newCandyMatchblocks[1]) && !BlocksInSuffleWired.Contains(newCandyMatchblocks[2]))
                    {
                        no = collorIndex;
                    }
                    else
                    {
                        for (int index = 0; index < newCandyMatchblocks.Count; index++)
                        {
                            if (BlocksInSuffleWired.Contains(newCandyMatchblocks[index]) && newCandyMatchblocks[index]._Candy != null)
                            {
                                no = int.Parse(newCandyMatchblocks[index]._Candy.name.Substring(6, 1));
                                break;
                            }
                        }
                    }

                    foreach (GameObject t in CandiesInSuffle)
                    {
                        if (t.name.Substring(6, 1).Equals(no.ToString()))
                        {
                            newCandyMatchObjects.Add(t);
                        }
                    }

                    // Only the first three candies of the chosen colour are kept for the pattern.
                    if (newCandyMatchObjects.Count >= 3)
                    { newCandyMatchObjects.RemoveRange(3, newCandyMatchObjects.Count - 3); }

                    int flag = 0, flag2 = 0;
                    bool generateTornadoBomb = false;
                    int flag3 = 0;
                    // The pattern blocks leave BlocksInSuffle so the general pass does not refill
                    // them. Fixed blocks among them are counted in flag.
                    foreach (BlockManager blk in newCandyMatchblocks)
                    {
                        BlocksInSuffle.Remove(blk);
                        if (blk._BlockType == 91 || blk._BlockType == 92 || blk._BlockType == 93 || int.Parse(blk._Candy.tag) == 31)
                        {
                            flag++;
                            generateTornadoBomb = true;
                        }
                    }
                    flag2 = flag;
                    // Candies taken here are reserved for the pattern and removed from the general
                    // pool. Example: with no fixed block all three are taken, with one fixed block
                    // two are taken, and with two fixed blocks one is taken.
                    foreach (GameObject gameObject in newCandyMatchObjects)
                    {
                        if (flag > 1 && generateTornadoBomb)
                        {
                            CandiesInSuffle.Remove(gameObject);
                            flag--;
                        }
                        else
                        {
                            if (!generateTornadoBomb || ((flag2 == 1) && flag3 < 2))
                            {
                                flag3++;
                                CandiesInSuffle.Remove(gameObject);
                            }
                        }
                    }
                }
                else
                {
                    hasMatch = false;
                }
            }

            // This fallback looks for a cross pattern instead. Tag 34 candies on normal blocks are
            // counted and added to BlocksInSuffleWired. Each such candy's name splits on ';' into
            // two colour parts, and each colour needs at least two movable candies. The pattern is
            // accepted only when findBlockPlaceTwoColor returns five blocks.
            if (!hasMatch) // Match finding with cross match candies
            {
                foreach (List<BlockManager> rows in _BlockList)
                {
                    foreach (BlockManager element in rows)
                    {
                        if (element._RowID < Boarding && element._RowID >= Departure)
                        {
                            if ((element._Candy != null) && ((element._BlockType > 41 && element._BlockType < 52) && int.Parse(element._Candy.tag) == 34))
                            {
                                colorCounter[(int.Parse(element._Candy.name.Substring(6, 1)))]++;
                                if (int.Parse(element._Candy.tag) == 34)
                                {
                                    BlocksInSuffleWired.Add(element);
                                }
                            }
                        }
                    }
                }
                if (BlocksInSuffleWired.Count > 0)
                {
                    foreach (BlockManager t in BlocksInSuffleWired)
                    {
                        string[] curCand = t._Candy.name.Split(';');
                        if (curCand.ToArray().Length >= 2)
                        {
                            newCandyMatchObjects.Clear();
                            newCandyMatchObjects2.Clear();
                            newCandyMatchblocks.Clear();

                            foreach (GameObject obj in CandiesInSuffle)
                            {
                                if (obj.name.Substring(6, 1).Equals(curCand[0].Substring(6, 1)))
                                {
                                    newCandyMatchObjects.Add(obj);
                                }
                            }

                            foreach (GameObject obj in CandiesInSuffle)
                            {
                                if (obj.name.Substring(6, 1).Equals(curCand[1].Substring(6, 1)))
                                {
                                    newCandyMatchObjects2.Add(obj);
                                }
                            }

                            if (newCandyMatchObjects.Count > 1 && newCandyMatchObjects2.Count > 1)
                            {
                                ShuffleGenericList(BlocksInSuffle);
                                newCandyMatchblocks.AddRange(MatchIndicator.instance.findBlockPlaceTwoColor(BlocksInSuffle, t, newCandyMatchObjects, newCandyMatchObjects2));

                                if (newCandyMatchblocks.Count == 5)
                                {
                                    break;
                                }
                                else
                                {
                                    newCandyMatchObjects.Clear();
                                    newCandyMatchObjects2.Clear();
                                }
                            }
                        }
                    }
                }

                // Two candies of each colour are kept, and the five blocks leave the general pool.
                // The tag 34 candy is added to the first list, and the lists are then joined in
                // the order colour A, colour A, cross candy, colour B, colour B.
                if (newCandyMatchblocks != null && newCandyMatchblocks.Count == 5)
                {
                    hasMatchtwocolor = true;
                    newCandyMatchObjects.RemoveRange(2, newCandyMatchObjects.Count - 2);
                    newCandyMatchObjects2.RemoveRange(2, newCandyMatchObjects2.Count - 2);

                    foreach (BlockManager block in newCandyMatchblocks)
                    {
                        if (BlocksInSuffle.Contains(block))
                            BlocksInSuffle.Remove(block);
                        if (block._Candy.tag == "34")
                            newCandyMatchObjects.Add(block._Candy);
                    }

                    foreach (GameObject g1 in newCandyMatchObjects)
                    {
                        if (CandiesInSuffle.Contains(g1))
                            CandiesInSuffle.Remove(g1);
                    }
                    foreach (GameObject g2 in newCandyMatchObjects2)
                    {
                        if (CandiesInSuffle.Contains(g2))
                            CandiesInSuffle.Remove(g2);
                    }
                    newCandyMatchObjects.Add(newCandyMatchObjects2[0]);
                    newCandyMatchObjects.Add(newCandyMatchObjects2[1]);
                }

            }
            // For the single-colour pattern, the candy list is rebuilt so that it lines up with
            // newCandyMatchblocks. Fixed blocks keep their own candy, and the other blocks take
            // the reserved candies in order. Example: blocks [normal, fixed, normal] with reserved
            // [a, b] give [a, fixed candy, b], and countflag = 2 + 1 = 3.
            int countflag = 0;
            if (!hasMatchtwocolor)
            {
                removeCandyObjects.AddRange(newCandyMatchObjects);
                int flag2 = 0;
                countflag = newCandyMatchObjects.Count;
                newCandyMatchObjects.Clear();
                for (int index = 0; index < newCandyMatchblocks.Count; index++)
                {
                    if (newCandyMatchblocks[index]._BlockType == 91 || newCandyMatchblocks[index]._BlockType == 92 || newCandyMatchblocks[index]._BlockType == 93 || int.Parse(newCandyMatchblocks[index]._Candy.tag) == 31)
                    {
                        countflag++;
                        flag2++;
                        newCandyMatchObjects.Add(newCandyMatchblocks[index]._Candy);
                    }
                    else
                    {
                        newCandyMatchObjects.Add(removeCandyObjects[index - flag2]);
                    }
                }
            }

            // The rearrangement runs only when a pattern was built. For the single-colour pattern,
            // countflag above 2 means three candies are lined up with the three blocks.
            if (hasMatchtwocolor || (hasMatch && newCandyMatchblocks.Count > 2 && (countflag > 2)))
            {
                // Shuffling both remaining lists places the candies outside the pattern at random.
                ShuffleGenericList(CandiesInSuffle);
                ShuffleGenericList(BlocksInSuffle);

                List<int> matchedCandy = new List<int>();

                for (int i = 0; i < newCandyMatchblocks.Count; i++)
                {
                    newCandyMatchObjects[i].GetComponent<CandyEffect>().startRotateAnim();
				}

                for (int i = 0; i < newCandyMatchblocks.Count; i++)
                {
                    newCandyMatchObjects[i].GetComponent<CandyEffect>().startRotateAnim();
                }
                // Every candy taking part plays its rotation, and the board waits 1.3 seconds
                // before the candies move.
                for (int i = 0; i < CandiesInSuffle.Count; i++)
                {
                   
                    CandiesInSuffle[i].GetComponent<CandyEffect>().startRotateAnim();
                }

                yield return new WaitForSeconds(1.3f);

                StartCoroutine(PlayClip(GamePlaySounds.instance.ShuffleClip, 0));

                float delay = 0f;


                // Blocks of type 91 to 93 and candies tagged 31 or 34 keep the candy they already
                // hold and are not moved. Every pattern block is still recorded in
                // affectedBlockTemp for the match check. WaitForSeconds(0) resumes on a later
                // frame.
                for (int i = 0; i < newCandyMatchblocks.Count; i++)
                {
                    if (newCandyMatchblocks[i]._BlockType != 91 && newCandyMatchblocks[i]._BlockType != 92 && newCandyMatchblocks[i]._BlockType != 93 && int.Parse(newCandyMatchblocks[i]._Candy.tag) != 31 && int.Parse(newCandyMatchblocks[i]._Candy.tag) != 34)
                    {
                        newCandyMatchblocks[i]._Candy = newCandyMatchObjects[i];
                        MoveShuffleCandies(newCandyMatchObjects[i], newCandyMatchblocks[i], BlockMoveTime, delay);
                    }
                    if (!affectedBlockTemp.Contains(newCandyMatchblocks[i]))
                    {
                        affectedBlockTemp.Add(newCandyMatchblocks[i]);
                    }

                    yield return new WaitForSeconds(0f);
                }

                for (int i = 0; i < BlocksInSuffle.Count; i++)
                {
                    // Each remaining block gets a candy chosen from the shuffled pool by
                    // GetCandyForBlock. Yielding on every fifth block (i = 0, 5, 10 and so on)
                    // spreads the moves over frames.
                    GameObject co = GetCandyForBlock(BlocksInSuffle[i], CandiesInSuffle, matchedCandy);
                    MoveShuffleCandies(co, BlocksInSuffle[i], BlockMoveTime, delay);
                    BlocksInSuffle[i]._Candy = co;

                    if (!affectedBlockTemp.Contains(BlocksInSuffle[i]))
                    {
                        affectedBlockTemp.Add(BlocksInSuffle[i]);
                    }
                   if (i % 5 == 0)
                    {
                        yield return new WaitForSeconds(0f);                      
                    }
                }
                // The notice shrinks away over 0.3 seconds. Matches are checked only after a
                // further BlockMoveTime, so the moved candies have arrived.
                iTween.ScaleTo(shuffleTxt, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "easeType", iTween.EaseType.easeInSine));
                yield return new WaitForSeconds(0.3f);

                if (affectedBlockTemp.Count > 0)
                {
                    yield return new WaitForSeconds(BlockMoveTime);
                    yield return StartCoroutine(CheckMatchingAutoUpdatedBlocks(true));
                }
            }
            else
            {
                // When no pattern could be built, the board is left as it is and the game is
                // flagged as over with no match.
                noMatchCase = true;
                gameOver = true;
            }
            // Both paths end here. The notice is removed, hints restart, the shuffling flag clears
            // so a later call can run, and input is re-enabled.
            Destroy (shuffleTxt);

            MatchIndicator.instance.StartHint();

			shuffling = false;
            Singleton<LannoLin.Controllers.InputController>.Instance.EnableInput();
        }
    }
}
