/*
 * Works out which blocks a square blast centred on one block destroys, and returns those to clear.
 * Along the way it starts the blast's visual effects, spreads jam and removes sticks.
 * GetSquareMatrix first fills the shared AllElementList and StoneJamAllElementList through
 * directional passes. It then collects a 5x5 or 3x3 square into MatchFoundBlocks: outside quest
 * mode it walks out arm by arm so princess blocks shield the cells behind them, and in quest mode
 * it scans a plain square clipped to TakeBoundry rows. The square is then intersected with the
 * directional lists, jam may spread over the overlap, and sticks attached to kept blocks are
 * downgraded and unlinked. Both shared lists are replaced at the start of each call and cleared
 * before it returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// b is the blast centre and MatrixSize selects the area: 5 collects a 5x5 square, 3 a 3x3
	/// square, and any other value adds nothing beyond b itself. isBlastParticle starts the wave
	/// effects and, for size 3, the screen shake. destroySelf retags b's candy and makes b a
	/// candidate. The result holds blocks that are in both the square and AllElementList, minus
	/// those whose candy carries a tag from removecandyTag.
	/// </summary>
	List<BlockManager> GetSquareMatrix(BlockManager b, int MatrixSize, bool isBlastParticle = true, bool destroySelf = true)
	{

		// Lists shared with other matching passes are reset first; checkedForAdding is cleared
		// only when a stick is in use and groupOfStick is non-empty.
		GetEntireLineBlockList.Clear();

		if (isStickUsed)
		{
			if (groupOfStick.Count > 0)
				checkedForAdding.Clear();
		}
		List<BlockManager> MatchFoundBlocks = new List<BlockManager>();
		List<BlockManager> _blocl = new List<BlockManager>();
		// _spreadSize is the reach given to the directional passes: 2 for a 3x3 blast and 3 for
		// every other size, including 5.
		int _spreadSize = 3;
		if (MatrixSize == 3)
			_spreadSize = 2;

		// Both shared lists get fresh instances on every call and are cleared again near the end,
		// so nothing collected here carries over to the next blast.
		AllElementList = new List<BlockManager>();
		StoneJamAllElementList = new List<BlockManager>();
		// The four StoneJam passes add to the same list by ref; the bottom pass (below) skips
		// blocks whose candy tag or block type is in the no-spread sets.
		StoneJamGetBottomSideElements(b, ref StoneJamAllElementList, _spreadSize);
		StoneJamGetTopSideElements(b, ref StoneJamAllElementList, _spreadSize);
		StoneJamGetRightSideElements(b, ref StoneJamAllElementList, _spreadSize);
		StoneJamGetLeftSideElements(b, ref StoneJamAllElementList, _spreadSize);

		// AllElementList only acts as a filter: later only its entries that also appear in
		// MatchFoundBlocks are kept.
		GetBottomSideElements(b, ref AllElementList, _spreadSize);
		GetTopSideElements(b, ref AllElementList, _spreadSize);
		GetRightSideElements(b, ref AllElementList, _spreadSize);
		GetLeftSideElements(b, ref AllElementList, _spreadSize);


		if (b != null)
		{
			int _candyType = 0;
			if (b._Candy != null)
				_candyType = int.Parse(b._Candy.name.Substring(6, 1));
			// b is a candidate only when it holds a candy; a candy-less centre can still enter
			// MatchFoundBlocks through the square collection, which passes the centre cell to
			// AddToListIfValid.
			if (destroySelf && b._Candy != null)
			{
				b._Candy.tag = "0";
				if (!MatchFoundBlocks.Contains(b))
					MatchFoundBlocks.Add(b);
			}
			if (isBlastParticle)
			{

                // Seven column/row wave pairs are started at once. The int argument runs 1 to 7
                // and the float rises by 0.05 per pair (1f, 1.05f … 1.3f), so each pair shares the
                // same two values.
                StartCoroutine(columnWaveEffect(b, 1, 1f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 1, 1f, false, false, false));
                StartCoroutine(columnWaveEffect(b, 2, 1.05f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 2, 1.05f, false, false, false));
                StartCoroutine(columnWaveEffect(b, 3, 1.1f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 3, 1.1f, false, false, false));
                StartCoroutine(columnWaveEffect(b, 4, 1.15f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 4, 1.15f, false, false, false));
                StartCoroutine(columnWaveEffect(b, 5, 1.2f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 5, 1.2f, false, false, false));
                StartCoroutine(columnWaveEffect(b, 6, 1.25f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 6, 1.25f, false, false, false));
                StartCoroutine(columnWaveEffect(b, 7, 1.3f, false, false, false));
                StartCoroutine(rowWaveEffect(b, 7, 1.3f, false, false, false));
   

			}
            // The background animation starts whether or not isBlastParticle is set.
            StartCoroutine(BlackBgAnimForBlast());
			// For size 5 the shake runs unconditionally, while the 3x3 branch shakes only when
			// isBlastParticle is true.
			if (MatrixSize == 5)
			{
				iTween.ShakePosition(GamePlayUI.instance.gameObject, iTween.Hash("x", 0.02f, "y", 0.02f, "speed", 0.1f, "easeType", iTween.EaseType.easeOutCirc));

				// Quest mode scans a plain 5x5 square with no princess shielding, keeping only
				// rows from TakeBoundry.HigherBoundry up to LowerBoundry - 1. Example: with
				// HigherBoundry 9, LowerBoundry 18 and b on row 10, rows 8..12 are scanned, row 8
				// is skipped, and rows 9..12 are kept.
				if (LevelReader.instance.CheckQuestMode)
				{

					for (int i = b._RowID - 2; i <= b._RowID + 2; i++)
					{
						// A row equal to LowerBoundry or beyond is outside the active window, so
						// it is skipped.
						if ((i > (TakeBoundry.LowerBoundry - 1)))
							continue;
						if((i < TakeBoundry.HigherBoundry))							
							continue;

						for (int j = b._ColumnID - 2; j <= b._ColumnID + 2; j++)
						{
							// Columns are clipped to the grid; rows were already clipped by the
							// boundary checks above.
							if (i < 0 || j < 0 || j >= TotalColumnCount)
								continue;
							// _blocl ensures each cell reaches AddToListIfValid once, even though
							// several arms below can reach the same cell.
							if (!_blocl.Contains(_BlockList[i][j]))
							{
								_blocl.Add(_BlockList[i][j]);
                                AddToListIfValid(_BlockList[i][j], MatchFoundBlocks,0);
							}
						}
					}
				}
				else
				{

					// Outside quest mode the square is built from four arms (up, down, left,
					// right), each walking two cells out from the centre. A princess cell is still
					// collected, but the cells beyond it on that path are not. Corners can be
					// reached either row-first or column-first, so a single princess only hides a
					// corner if it blocks both routes.
					if (!_blocl.Contains(_BlockList[b._RowID][b._ColumnID]))
					{
						_blocl.Add(_BlockList[b._RowID][b._ColumnID]);
                        AddToListIfValid(_BlockList[b._RowID][b._ColumnID], MatchFoundBlocks,0);
					}
					// Up arm, first row: the side cells (c-1, c+1) are taken only when (r-1, c) is
					// not a princess, and the outer cells (c-2, c+2) only when the cell between is
					// not a princess either.
					if (b._RowID - 1 >= 0)
					{
						if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID]))
						{
							#region Left_Check
							if (b._ColumnID - 1 >= 0)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID - 1]))
								{
									if ((b._ColumnID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID - 2]))
									{
										_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID - 2]);
                                        AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID - 2],MatchFoundBlocks,0);
									}
								}
								// (r-1, c-1) is added even when it is itself a princess; the check
								// above only decides whether (r-1, c-2) behind it is reached.
								if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID - 1]))
								{
									_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID - 1]);
                                    AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID - 1], MatchFoundBlocks,0);
								}
							}
							#endregion

							#region Right_Check
							if (b._ColumnID + 1 < TotalColumnCount)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID + 1]))
								{
									if ((b._ColumnID + 2 < TotalColumnCount) && !_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID + 2]))
									{
										_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID + 2]);
                                        AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID + 2], MatchFoundBlocks,0);
									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID + 1]))
								{
									_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID + 1]);
                                    AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID + 1], MatchFoundBlocks,0);
								}
							}
							#endregion

							// The second row up is visited only through a non-princess (r-1, c),
							// and its own sideways spread depends on (r-2, c) not being a
							// princess.
							if (b._RowID - 2 >= 0)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID - 2)][b._ColumnID]))
								{
									#region Left_Check
									if (b._ColumnID - 1 >= 0)
									{
										if (!isPrincessBlock(_BlockList[(b._RowID - 2)][b._ColumnID - 1]))
										{
											if ((b._ColumnID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID - 2]))
											{
												_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID - 2]);
                                                AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID - 2], MatchFoundBlocks,0);
											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID - 1]))
										{
											_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID - 1]);
                                            AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID - 1],MatchFoundBlocks,0);
										}
									}
									#endregion

									#region Right_Check
									if (b._ColumnID + 1 < TotalColumnCount)
									{
										if (!isPrincessBlock(_BlockList[(b._RowID - 2)][b._ColumnID + 1]))
										{
											if ((b._ColumnID + 2 < TotalColumnCount) && !_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID + 2]))
											{
												_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID + 2]);
                                                AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID + 2], MatchFoundBlocks, 0);
											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID + 1]))
										{
											_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID + 1]);
                                            AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID + 1], MatchFoundBlocks, 0);
										}
									}
									#endregion
								}

								// (r-2, c) is added whether or not it is a princess, since only
								// (r-1, c) guards it.
								if (!_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID]))
								{
									_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID]);
                                    AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID], MatchFoundBlocks, 0);

								}
							}
						}

						// The nearest cell of the arm is added last but unconditionally, so a
						// princess directly above b is still part of the blast.
						if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID]))
						{
							_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID]);
                            AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID], MatchFoundBlocks, 0);

						}
					}
					// Rows extend by 9 per board beyond the first. Example: TotalRowCount 9 on
					// CurrentBoard 2 allows rows below 18, so a centre on row 16 reaches row 17
					// but not row 18.
					if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
					{
						if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID]))
						{
							#region Left_Check
							if (b._ColumnID - 1 >= 0)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID - 1]))
								{
									if ((b._ColumnID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID - 2]))
									{
										_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID - 2]);
                                        AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID - 2], MatchFoundBlocks, 0);

									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID - 1]))
								{
									_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID - 1]);
                                    AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID - 1], MatchFoundBlocks, 0);

								}
							}
							#endregion

							#region Right_Check
							if (b._ColumnID + 1 < TotalColumnCount)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID + 1]))
								{
									if ((b._ColumnID + 2 < TotalColumnCount) && !_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID + 2]))
									{
										_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID + 2]);
                                        AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID + 2], MatchFoundBlocks, 0);

									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID + 1]))
								{
									_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID + 1]);
                                    AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID + 1], MatchFoundBlocks, 0);

								}
							}
							#endregion

							// The second row down uses the same multi-board row limit and mirrors
							// the second row up.
							if (b._RowID + 2 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
							{
								if (!isPrincessBlock(_BlockList[(b._RowID + 2)][b._ColumnID]))
								{
									#region Left_Check
									if (b._ColumnID - 1 >= 0)
									{
										if (!isPrincessBlock(_BlockList[(b._RowID + 2)][b._ColumnID - 1]))
										{
											if ((b._ColumnID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID - 2]))
											{
												_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID - 2]);
                                                AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID - 2], MatchFoundBlocks, 0);

											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID - 1]))
										{
											_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID - 1]);
                                            AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID - 1],MatchFoundBlocks,0);

										}
									}
									#endregion

									#region Right_Check
									if (b._ColumnID + 1 < TotalColumnCount)
									{
										if (!isPrincessBlock(_BlockList[(b._RowID + 2)][b._ColumnID + 1]))
										{
											if ((b._ColumnID + 2 < TotalColumnCount) && !_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID + 2]))
											{
												_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID + 2]);
                                                AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID + 2], MatchFoundBlocks, 0);

											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID + 1]))
										{
											_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID + 1]);
                                            AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID + 1], MatchFoundBlocks, 0);

										}
									}
									#endregion
								}

								if (!_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID]))
								{
									_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID]);
                                    AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID], MatchFoundBlocks, 0);

								}
							}
						}

						if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID]))
						{
							_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID]);
                            AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID], MatchFoundBlocks, 0);

						}
					}
					// Left arm, the column-wise mirror of the up arm: (r, c-1) gates the vertical
					// spread to rows r±1 and, via (r, c-2), to rows r±2 in column c-2.
					if (b._ColumnID - 1 >= 0)
					{
						if (!isPrincessBlock(_BlockList[(b._RowID)][b._ColumnID - 1]))
						{
							#region Up_Check
							if (b._RowID - 1 >= 0)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID - 1]))
								{
									if ((b._RowID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID - 1]))
									{
										_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID - 1]);
                                        AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID - 1], MatchFoundBlocks, 0);

									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID - 1]))
								{
									_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID - 1]);
                                    AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID - 1], MatchFoundBlocks, 0);

								}
							}
							#endregion

							#region Down_Check
							if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
							{
								if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID - 1]))
								{
									// Both row offsets are checked against the board-dependent row
									// limit before (r+2, c-1) is indexed.
									if ((b._RowID + 2 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9))) && !_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID - 1]))
									{
										_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID - 1]);
                                        AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID - 1], MatchFoundBlocks, 0);

									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID - 1]))
								{
									_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID - 1]);
                                    AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID - 1], MatchFoundBlocks, 0);

								}
							}
							#endregion

							if (b._ColumnID - 2 >= 0)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID)][b._ColumnID - 2]))
								{
									#region Up_Check
									if (b._RowID - 1 >= 0)
									{
										if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID - 2]))
										{
											if ((b._RowID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID - 2]))
											{
												_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID - 2]);
                                                AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID - 2], MatchFoundBlocks, 0);

											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID - 2]))
										{
											_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID - 2]);
                                            AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID - 2], MatchFoundBlocks, 0);

										}
									}
									#endregion

									#region Down_Check
									if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
									{
										if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID - 2]))
										{
											if ((b._RowID + 2 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9))) && !_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID - 2]))
											{
												_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID - 2]);
                                                AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID - 2], MatchFoundBlocks, 0);

											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID - 2]))
										{
											_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID - 2]);
                                            AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID - 2], MatchFoundBlocks,0);

										}
									}
									#endregion
								}

								// (r, c-2) is collected even if it is a princess, provided (r,
								// c-1) is not.
								if (!_blocl.Contains(_BlockList[(b._RowID)][b._ColumnID - 2]))
								{
									_blocl.Add(_BlockList[(b._RowID)][b._ColumnID - 2]);
                                    AddToListIfValid(_BlockList[(b._RowID)][b._ColumnID - 2], MatchFoundBlocks, 0);

								}
							}
						}

						if (!_blocl.Contains(_BlockList[(b._RowID)][b._ColumnID - 1]))
						{
							_blocl.Add(_BlockList[(b._RowID)][b._ColumnID - 1]);
                            AddToListIfValid(_BlockList[(b._RowID)][b._ColumnID - 1], MatchFoundBlocks, 0);

						}
					}
					// Right arm, identical to the left arm with columns c+1 and c+2.
					if (b._ColumnID + 1 < TotalColumnCount)
					{
						if (!isPrincessBlock(_BlockList[(b._RowID)][b._ColumnID + 1]))
						{
							#region Up_Check
							if (b._RowID - 1 >= 0)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID + 1]))
								{
									if ((b._RowID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID + 1]))
									{
										_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID + 1]);
                                        AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID + 1], MatchFoundBlocks, 0);
									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID + 1]))
								{
									_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID + 1]);
                                    AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID + 1], MatchFoundBlocks, 0);
								}
							}
							#endregion

							#region Down_Check
							if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
							{
								if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID + 1]))
								{
									if ((b._RowID + 2 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9))) && !_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID + 1]))
									{
										_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID + 1]);
                                        AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID + 1], MatchFoundBlocks, 0);
									}
								}
								if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID + 1]))
								{
									_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID + 1]);
                                    AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID + 1], MatchFoundBlocks, 0);
								}
							}
							#endregion

							if (b._ColumnID + 2 < TotalColumnCount)
							{
								if (!isPrincessBlock(_BlockList[(b._RowID)][b._ColumnID + 2]))
								{
									#region Up_Check
									if (b._RowID - 1 >= 0)
									{
										if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID + 2]))
										{
											if ((b._RowID - 2 >= 0) && !_blocl.Contains(_BlockList[(b._RowID - 2)][b._ColumnID + 2]))
											{
												_blocl.Add(_BlockList[(b._RowID - 2)][b._ColumnID + 2]);
                                                AddToListIfValid(_BlockList[(b._RowID - 2)][b._ColumnID + 2], MatchFoundBlocks, 0);
											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID - 1)][b._ColumnID + 2]))
										{
											_blocl.Add(_BlockList[(b._RowID - 1)][b._ColumnID + 2]);
                                            AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID + 2], MatchFoundBlocks, 0);
										}
									}
									#endregion

									#region Down_Check
									if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
									{
										if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID + 2]))
										{
											if ((b._RowID + 2 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9))) && !_blocl.Contains(_BlockList[(b._RowID + 2)][b._ColumnID + 2]))
											{
												_blocl.Add(_BlockList[(b._RowID + 2)][b._ColumnID + 2]);
                                                AddToListIfValid(_BlockList[(b._RowID + 2)][b._ColumnID + 2], MatchFoundBlocks, 0);
											}
										}
										if (!_blocl.Contains(_BlockList[(b._RowID + 1)][b._ColumnID + 2]))
										{
											_blocl.Add(_BlockList[(b._RowID + 1)][b._ColumnID + 2]);
                                            AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID + 2], MatchFoundBlocks, 0);
										}
									}
									#endregion
								}

								if (!_blocl.Contains(_BlockList[(b._RowID)][b._ColumnID + 2]))
								{
									_blocl.Add(_BlockList[(b._RowID)][b._ColumnID + 2]);
                                    AddToListIfValid(_BlockList[(b._RowID)][b._ColumnID + 2], MatchFoundBlocks, 0);
								}
							}
						}

						if (!_blocl.Contains(_BlockList[(b._RowID)][b._ColumnID + 1]))
						{
							_blocl.Add(_BlockList[(b._RowID)][b._ColumnID + 1]);
                            AddToListIfValid(_BlockList[(b._RowID)][b._ColumnID + 1], MatchFoundBlocks, 0);
						}
					}
				}
			}
			else if (MatrixSize == 3)
			{
				// The 3x3 shake depends on isBlastParticle, unlike the 5x5 shake.
				if (isBlastParticle)
				{
					iTween.ShakePosition(GamePlayUI.instance.gameObject, iTween.Hash("x", 0.02f, "y", 0.02f, "speed", 0.1f, "easeType", iTween.EaseType.easeOutCirc));
				}
				// Quest-mode 3x3 scan: same TakeBoundry row window as the 5x5 case, with an offset
				// of one instead of two.
				if (LevelReader.instance.CheckQuestMode)
				{
					for (int i = b._RowID - 1; i <= b._RowID + 1; i++)
					{
						if ((i > (TakeBoundry.LowerBoundry - 1)))
							continue;
						if((i < TakeBoundry.HigherBoundry))							
							continue;
						for (int j = b._ColumnID - 1; j <= b._ColumnID + 1; j++)
						{
							if (i < 0 || j < 0 || j >= TotalColumnCount)
								continue;
							if (!_blocl.Contains(_BlockList[i][j]))
							{
								_blocl.Add(_BlockList[i][j]);
                                AddToListIfValid(_BlockList[i][j], MatchFoundBlocks, 0);

							}
						}
					}
				}
				else
				{
					// The non-quest 3x3 path uses no _blocl check. Each corner can be handed to
					// AddToListIfValid twice, once through its row neighbour of b and once through
					// its column neighbour, so repeated calls must leave MatchFoundBlocks
					// consistent.
					AddToListIfValid(_BlockList[b._RowID][b._ColumnID], MatchFoundBlocks, 0);
					if (b._RowID - 1 >= 0)
					{
						// The diagonal cells above are reached through (r-1, c) only when it is
						// not a princess; the same diagonals can still come in through the left
						// and right arms below.
						if (!isPrincessBlock(_BlockList[(b._RowID - 1)][b._ColumnID]))
						{
							if (b._ColumnID - 1 >= 0)
							{
								AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID - 1], MatchFoundBlocks, 0);

							}
							if (b._ColumnID + 1 < TotalColumnCount)
							{
								AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID + 1], MatchFoundBlocks, 0);

							}
						}
						AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID], MatchFoundBlocks, 0);

					}
					// Same multi-board row limit as the 5x5 path (TotalRowCount + (CurrentBoard -
					// 1) * 9).
					if (b._RowID + 1 < (TotalRowCount +((GamePlayUI.instance.CurrentBoard-1)*9)))
					{
						if (!isPrincessBlock(_BlockList[(b._RowID + 1)][b._ColumnID]))
						{
							if (b._ColumnID - 1 >= 0)
							{
								AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID - 1], MatchFoundBlocks, 0);

							}
							if (b._ColumnID + 1 < TotalColumnCount)
							{
								AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID + 1], MatchFoundBlocks, 0);

							}
						}
						AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID], MatchFoundBlocks, 0);

					}
					// The left arm opens the upper-left and lower-left corners through (r, c-1),
					// so a princess above b does not shield a corner that this side can still
					// reach.
					if (b._ColumnID - 1 >= 0)
					{
						if (!isPrincessBlock(_BlockList[(b._RowID)][b._ColumnID - 1]))
						{
							if (b._RowID - 1 >= 0)
							{
                                AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID - 1], MatchFoundBlocks, 0);

							}
							if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
							{
								AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID - 1], MatchFoundBlocks, 0);
							}
						}
						AddToListIfValid(_BlockList[(b._RowID)][b._ColumnID - 1], MatchFoundBlocks, 0);

					}
					if (b._ColumnID + 1 < TotalColumnCount)
					{
						if (!isPrincessBlock(_BlockList[(b._RowID)][b._ColumnID + 1]))
						{
							if (b._RowID - 1 >= 0)
							{
                                AddToListIfValid(_BlockList[(b._RowID - 1)][b._ColumnID + 1], MatchFoundBlocks, 0);

							}
							if (b._RowID + 1 < (TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9)))
							{
                                AddToListIfValid(_BlockList[(b._RowID + 1)][b._ColumnID + 1], MatchFoundBlocks, 0);
							}
						}
						AddToListIfValid(_BlockList[(b._RowID)][b._ColumnID + 1], MatchFoundBlocks, 0);
					}
				}

			}

		}

		List<BlockManager> Newelements = new List<BlockManager>();
		List<BlockManager> b_BlockList = new List<BlockManager>();
		List<BlockManager> b_findStone = new List<BlockManager>();
		// Newelements is the square restricted to AllElementList. b_BlockList is the square
		// restricted to the jam list, and b_findStone is the overlap of the two.
		Newelements = AllElementList.FindAll(o => MatchFoundBlocks.Contains(o)).ToList();
		b_BlockList = StoneJamAllElementList.FindAll(o => MatchFoundBlocks.Contains(o)).ToList();
		b_findStone = b_BlockList.FindAll(o => Newelements.Contains(o)).ToList();

		if (b != null)
		{
			// Jam spreads only from block types 46 and 47 whose inner sprite's parent has a
			// "JamObj" child. It spreads over the cells found by both directional searches.
			if (b._BlockType == 46 || b._BlockType == 47)
			{
				if (b._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
					StartCoroutine(SpreadJam(b_findStone, null, true));
			}
		}

		// b_findStone is already a subset of Newelements, so after this loop it holds the same
		// blocks as Newelements, with the jam overlap first.
		foreach (var item in Newelements)
		{
			if (!b_findStone.Contains(item))
				b_findStone.Add(item);
		}
		// The shared lists are emptied here; the result list is already built, so clearing them
		// does not affect the return value.
		AllElementList.Clear();
		StoneJamAllElementList.Clear();
		// Blocks whose candy carries one of these tags are dropped from the result; blocks with no
		// candy are always kept.
		List<string> removecandyTag = new List<string>() { "12", "13", "16", "35" };
		List<BlockManager> b_candiesNotRemove = new List<BlockManager>();
		b_candiesNotRemove = b_findStone.FindAll(o => o._Candy == null || (o._Candy != null && !removecandyTag.Contains(o._Candy.tag)));
		List<StickManager> downgradesticks = new List<StickManager>();
		// For each kept block, every stick that has it as either end is downgraded unless it is
		// already in downgradedSticks. downgradStick collects the sticks to unlink into
		// downgradesticks.
		foreach (var item in b_candiesNotRemove)
		{
			foreach (var item1 in groupOfStick)
			{
				if (item == item1._FirstBlock || item == item1._SecondBlock)
				{
					if (!downgradedSticks.Contains(item1))
					{

						downgradStick(item1, downgradesticks);
					}
				}
			}
		}

		if (downgradesticks.Count > 0)
		{
			foreach (var item in downgradesticks)
			{

				// Block names are split on '_' into two integer segments; a name without '_' or
				// with a non-numeric segment throws when the second segment is read or parsed.
				string[] _b1 = new string[2];
				string[] _b2 = new string[2];
				_b1 = item._FirstBlock._Block.name.Split('_');
				_b2 = item._SecondBlock._Block.name.Split('_');

				// Equal first segments mean a side-by-side pair. The block with the smaller second
				// segment loses its right flag and its partner its left flag. Example: "3_4" and
				// "3_5" give 4 < 5, so _FirstBlock._RightStick and _SecondBlock._LeftStick become
				// false.
				if (_b1[0] == _b2[0])
				{
					if (int.Parse(_b1[1]) < int.Parse(_b2[1]))
					{
						item._FirstBlock._RightStick = false;
						item._SecondBlock._LeftStick = false;
					}
					else
					{
						item._FirstBlock._LeftStick = false;
						item._SecondBlock._RightStick = false;
					}
				}
				else if (_b1[1] == _b2[1])
				{
					// Equal second segments mean a vertical pair. The block with the larger first
					// segment loses its top flag and its partner its bottom flag. Example: "5_2"
					// and "4_2" give 5 > 4, so _FirstBlock._TopStick and _SecondBlock._BottomStick
					// become false.
					if (int.Parse(_b1[0]) > int.Parse(_b2[0]))
					{
						item._FirstBlock._TopStick = false;
						item._SecondBlock._BottomStick = false;
					}
					else
					{
						item._FirstBlock._BottomStick = false;
						item._SecondBlock._TopStick = false;
					}
				}
				// The stick leaves groupOfStick even when neither segment matches, in which case
				// no flags are changed.
				groupOfStick.Remove(item);
			}
			downgradesticks.Clear();
		}

		// The returned list may be empty, for example when MatrixSize is neither 3 nor 5 and
		// destroySelf is false.
		return b_candiesNotRemove;
	}

	

	#region JamMatch
	/// <summary>
	/// Adds to StoneJamAllElementList the blocks below thisBlock that jam can spread to, plus a
	/// second layer grown from each of those. A fresh call recurses once with isFresh false; that
	/// inner call adds its children but stops there, so the depth is bounded at two levels.
	/// </summary>
	void StoneJamGetBottomSideElements(BlockManager thisBlock, ref List<BlockManager> StoneJamAllElementList, int _spreadSize, bool isFresh = true)
	{
		// Bottomid is thisBlock's row plus the spread. Example: row 4 with spread 3 gives 7, with
		// spread 2 gives 6.
		int Bottomid = thisBlock._RowID + _spreadSize;
		List<BlockManager> children_ = new List<BlockManager>();
		// Blocks whose candy tag or block type is in the no-spread sets add nothing and stop the
		// walk through them.
		if (thisBlock._Candy == null || (thisBlock._Candy != null && !noSpreadJamCandyTag.Contains(thisBlock._Candy.tag)))
		{
			if (!noSpreadJamBlockType.Contains(thisBlock._BlockType))
			{
				// A fresh call with spread 2 passes Bottomid, every other call passes Bottomid -
				// 1. So a fresh call passes row + 2 for both spreads (row 4: 6 either way), and a
				// nested call passes its own row + spread - 1.
				if (isFresh && _spreadSize == 2)
					children_ = StoneJamGetBottomElements(thisBlock, Bottomid);
				else
					children_ = StoneJamGetBottomElements(thisBlock, Bottomid - 1);
				foreach (var item in children_)
				{
					// The shared list is de-duplicated here, since the recursive and diagonal
					// passes revisit the same area.
					if (!StoneJamAllElementList.Contains(item))
					{
						StoneJamAllElementList.Add(item);
					}
				}
				if (isFresh)
				{
					// The diagonal passes receive the outer call's Bottomid rather than one
					// computed from the child's row, so every child in this loop shares the same
					// value.
					foreach (var item in children_)
					{
						StoneJamGetBottomSideElements(item, ref StoneJamAllElementList, _spreadSize, false);
						StoneJamGetBottomLeftElements(item, ref StoneJamAllElementList, Bottomid);
						StoneJamGetBottomRightElements(item, ref StoneJamAllElementList, Bottomid);
					}
				}
			}
		}
	}
	#endregion   

}
