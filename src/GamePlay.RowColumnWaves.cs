/*
 * Animates ripple waves across the candy board and drives a stripe blast along a column.
 * callWaveOnStart sets the shared row window Departure..Boarding and starts staggered pairs of
 * rowWaveEffect and columnWaveEffect coroutines, one pair for each distance 1 to 8 from a source
 * block. Each wave coroutine steps outward from the source one cell per yield and hands each
 * visited block to effectRow or effectColumn. Those either reveal the cell with a launch animation
 * at level start, bounce its candy with iTween and return it through the OnTransitionComplete
 * callbacks, or downgrade a frozen cell. getVerticalLine spawns one stripe particle per column,
 * pulls its masks in to the first cell where checkForPrincess returns true, then starts a
 * distance-1 column wave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;
using UnityEngine.UI;

// the whole game is in this class
public partial class GamePlay : MonoBehaviour
{
	// begins wave effect
	IEnumerator rowWaveEffect(BlockManager b, int No, float delay = 0f, bool doFroze = false, bool doSuger = false, bool fromStart = false)
	{
		// Runs as a coroutine. After the start delay it sweeps the two rows at distance No from b
		// (row indices b._RowID + No and b._RowID - No), visiting one column further left and one
		// further right on each step. Callers stagger larger No with larger delays; for example,
		// callWaveOnStart uses 0.07f per unit of No.
		yield return new WaitForSeconds(delay);
		float newDelay = 0f;

		// set two indexes for up and down row
		int up = 0, down = 0;

		// in case of square blocks take the references of candies from top and bottom
		GameObject can = null;

		BlockManager block = null;

		// With doSuger each step waits 0.05 + 0.02 = 0.07s instead of 0.02s. That matches the
		// 0.07s stagger between successive No in callWaveOnStart, so the wave at distance No
		// starts one step behind distance No - 1 and the fronts form a diagonal.
		if (doSuger)
		{
			newDelay = 0.05f;

		}

		// The counter is used only as the offset i - Departure, which is the column distance from
		// b. The loop runs at most Boarding - Departure steps and usually ends earlier through the
		// break at the bottom.
		for (int i = Departure; i < Boarding; i++)
		{
			// The wait comes before the checks, so even the first cells change 0.02s (0.07s with
			// doSuger) after the start delay.
			yield return new WaitForSeconds(newDelay + 0.02f);
			// check for possibilities for up slot
			up = b._ColumnID - (i - Departure);
			// Skipped when b is on the last window row or the target row would reach Boarding, so
			// _BlockList is only indexed inside the active row window.
			if (b._RowID != Boarding - 1 && b._RowID + No < Boarding && up >= 0)
			{
				block = _BlockList[b._RowID + No][up];
				// Only candies on block types 42-51 and 91-93 go through effectRow for the bounce
				// or reveal. Mathf.Clamp returning the value itself means the value lies in that
				// inclusive range.
				if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93)))) // if it is square block from 42-51
				{
					can = block._Candy;
					// Direction 0 is used for the row with the higher index: effectRow lowers the
					// candy's local y by movepos, and OnTransitionComplete2 brings it back.
					effectRow(can, 0, doFroze, block, doSuger, fromStart);
					// At level start the block's "root" child is also revealed if it is still
					// hidden, so the cell launches together with its candy.
					if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
					{
						block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
					}
				}
				else
				{
					// Other block types are touched only at level start or in freeze mode; in a
					// plain wave with neither flag set, they are left as they are.
					if (fromStart)
					{
						if (block._Candy != null)
						{

							// Candies on block types 9 to 14 stay hidden during the start reveal.
							if (block._BlockType < 9 || block._BlockType > 14)
							{
								block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (!block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}

					if (doFroze)
					{
						// The freeze branch of effectRow reads only the block, so whatever candy
						// can still holds from an earlier cell, or null, is not used.
						effectRow(can, 0, doFroze, block);
					}
				}
			}

			// check for possibilities for bottom slot
			if (b._RowID != Departure && b._RowID - No >= Departure && up >= 0)
			{

				// This mirrors the check above for row b._RowID - No, which is guarded so it never
				// goes below Departure. Candies there get direction 1: their y rises by movepos,
				// and OnTransitionComplete1 lowers them back.
				block = _BlockList[b._RowID - No][up];

				if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93)))) // if it is square block
				{
					can = block._Candy;
					effectRow(can, 1, doFroze, block, doSuger, fromStart);
					if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
					{
						block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
					}
				}
				else
				{
					if (fromStart)
					{
						if (block._Candy != null)
						{

							if (block._BlockType < 9 || block._BlockType > 14)
							{
								block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (!block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}
					if (doFroze)
					{
						effectRow(can, 1, doFroze, block);
					}
				}
			}

			// On the first step the left and right cursors would both be b's own column, so the
			// right side starts one step later and that column is visited only once.
			if (i != Departure)
			{
				// check for possibilities for up slot -- reverse side
				down = b._ColumnID + (i - Departure);
				// Columns range over the whole board, 0 to TotalColumnCount - 1, while rows stay
				// inside the Departure..Boarding window.
				if (b._RowID != Boarding - 1 && b._RowID + No < Boarding && down <= TotalColumnCount - 1)
				{
					block = _BlockList[b._RowID + No][down];
					if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93)))) // if it is square block
					{
						can = block._Candy;
						effectRow(can, 0, doFroze, block, doSuger, fromStart);
						if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}
					else
					{
						if (fromStart)
						{
							if (block._Candy != null)
							{

								if (block._BlockType < 9 || block._BlockType > 14)
								{
									block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
								}
							}
							if (!block._Block.Find("root").gameObject.activeSelf)
							{
								block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (doFroze)
						{
							effectRow(can, 0, doFroze, block);
						}
					}
				}

				// check for possibilities for bottom slot -- reverse side
				if (b._RowID != Departure && b._RowID - No >= Departure && down <= TotalColumnCount - 1)
				{
					block = _BlockList[b._RowID - No][down];
					if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93)))) // if it is square block
					{
						can = block._Candy;
						effectRow(can, 1, doFroze, block, doSuger, fromStart);
						if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}
					else
					{
						if (fromStart)
						{
							if (block._Candy != null)
							{

								if (block._BlockType < 9 || block._BlockType > 14)
								{
									block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
								}
							}
							if (!block._Block.Find("root").gameObject.activeSelf)
							{
								block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (doFroze)
						{
							effectRow(can, 1, doFroze, block);
						}
					}

				}
			}
			// The loop stops once both cursors have reached the board edges. For example, with b
			// in column 4 of 9, it finishes after five steps, when up is 0 and down is 8. A source
			// at an edge keeps stepping until the other cursor reaches its edge.
			if (down >= TotalColumnCount - 1 && up <= 0)
			{
				break;
			}

		}
		newDelay = 0;
	}

	// depending on the candy types on each row row this methos is called to show the effect
	void effectRow(GameObject g, int No, bool doFroze = false, BlockManager b = null, bool doSuger = false, bool fromStart = false)
	{
		// There are two modes. Without doFroze it animates candy g (a reveal at level start,
		// otherwise a bounce along y). With doFroze it ignores g and works on block b. No picks
		// the bounce direction: 0 lowers y, and any other value raises it.
		if (!doFroze)
		{
			iTween t = null;
			// An iTween component on g means a tween is still running on it.
			if (g != null && g.GetComponent<iTween>())// check if block is already under use
			{
				t = g.GetComponent<iTween>();
			}
			// Candies that are mid-tween are skipped, because MoveTo takes its target from the
			// current position and a new bounce started part-way would measure its offset from a
			// displaced y. Candies tagged 26 or 35 never bounce.
			if (t == null && g.tag != "26" && g.tag != "35")
			{
				if (No == 0)
				{
					if (g != null)
					{
						if (doSuger)
						{
						}

						// At level start the candy is only switched on and its launchAnim
						// triggered, with no movement; a candy that is already active is left
						// alone.
						if (fromStart)
						{
							if (!g.activeSelf)
							{
								g.SetActive(true); g.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						else
						{
							// This is the first bounce leg: local y drops by movepos over animTime
							// with easeString1, then iTween sends OnTransitionComplete2(g) to this
							// gameObject to move it back. The callback is found by its string
							// name, so renaming that method stops the return leg.
							iTween.MoveTo(g, iTween.Hash("isLocal", true, "y",
								g.transform.localPosition.y - movepos, "time", animTime, "easetype", easeString1, "oncomplete", "OnTransitionComplete2", "oncompletetarget", this.gameObject, "oncompleteparams", g));
							// This runs alongside the move: a punch of 0.8 on x and y over
							// scaleTime, after which resetTransforms(g) is sent to this
							// gameObject.
							iTween.PunchScale(g, iTween.Hash("isLocal", true, "x", 0.8f, "y", 0.8f, "time", scaleTime, "easeType", "linear", "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", g));


						}



					}
				}
				else
				{
					if (g != null)
					{
						if (doSuger)
						{

						}
						if (fromStart)
						{
							if (!g.activeSelf)
							{
								g.SetActive(true); g.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						else
						{
							// This is the mirror leg for any No other than 0: y rises by movepos,
							// and OnTransitionComplete1 lowers it back afterwards.
							iTween.MoveTo(g, iTween.Hash("isLocal", true, "y",
								g.transform.localPosition.y + movepos, "time", animTime, "easetype", easeString1, "oncomplete", "OnTransitionComplete1", "oncompletetarget", this.gameObject, "oncompleteparams", g));
							iTween.PunchScale(g, iTween.Hash("isLocal", true, "x", 0.8f, "y", 0.8f, "time", scaleTime, "easeType", "linear", "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", g));

						}
					}
				}
			}

		}
		else
		{
			// Freeze mode works on b, so callers must pass the block here; g is ignored. temp
			// holds at most this one block.
			List<BlockManager> temp = new List<BlockManager>();
			// below downgradation code is for frozen cell blocks downgradation
			if (b._BlockType > 41 && b._BlockType < 52)
			{
				// The null test comes first, so int.Parse never reads the tag of a missing candy.
				// Any candy reaching the parses must carry a numeric tag, or int.Parse throws
				// FormatException. A block already in downgradedBlocks is not queued again.
				if ((b._Candy == null || int.Parse(b._Candy.tag) < 9 || int.Parse(b._Candy.tag) == 14 || int.Parse(b._Candy.tag) == 17 || int.Parse(b._Candy.tag) == 20 || int.Parse(b._Candy.tag) == 21 || int.Parse(b._Candy.tag) == 37 || int.Parse(b._Candy.tag) == 38) && !downgradedBlocks.Contains(b))
				{
					temp.Add(b);
				}
			}
			// This runs for every block the freeze wave reaches, whatever its type, including
			// 91-93. When nothing was queued, addToMatchedBlock still receives the empty list.
			DowngradeBlockEnergy(b, false);
			addToMatchedBlock(temp, false, 2);
		}
	}

	// this call is for for the up slot because waves move up..ramp effect
	void OnTransitionComplete1(GameObject g)
	{
		// This is the return leg for direction 1: y drops by the same movepos the first leg added,
		// over animTime - 0.1 with easeString2, so the candy ends where it started. The null check
		// skips a candy destroyed before the first leg finished.
		if (g != null)
		{
			iTween.MoveTo(g, iTween.Hash("isLocal", true, "y", g.transform.localPosition.y - movepos, "time", animTime - 0.1f, "easetype", easeString2));

		}
	}

	// this call is for for the down slot because waves move down..ramp effect
	void OnTransitionComplete2(GameObject g)
	{
		// This is the return leg for direction 0: y rises by movepos, undoing the drop made in
		// effectRow.
		if (g != null)
		{
			iTween.MoveTo(g, iTween.Hash("isLocal", true, "y", g.transform.localPosition.y + movepos, "time", animTime - 0.1f, "easetype", easeString2));


		}
	}


	private void MakeFrozenCell(BlockManager b, int dir = 0)
	{
		if (b._BlockType > 2)
		{
		}
	}

	// proceed with the wave effect of stripes and also move the highlighting animation towards bottom or top
	private void getVerticalLine(BlockManager b, List<BlockManager> MatchFoundBlocks)
	{
		// t ends as the stripe colour number when a particle is spawned in this call. It stays 0
		// when the column already has a ray, so the splash below runs only for the first stripe in
		// a column.
		int t = 0;
		Transform ap = null;
		// colsWithRays keeps the stripe particle to one per column. A repeat call for the same
		// column spawns nothing and leaves ap null, which leaves the masks untouched. It still
		// runs the checkForPrincess scans and the column wave.
		if (!colsWithRays.Contains(b._ColumnID))
		{
			colsWithRays.Add(b._ColumnID);

			if (b._Candy != null)
			{
				// The seventh character of the candy name is read as a one-digit colour number;
				// for example, a 3 at index 6 spawns stripe_blast_3. A shorter name or a non-digit
				// there makes this line throw.
				t = int.Parse(b._Candy.name.Substring(6, 1));
				ap = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + t);
				if (ap.Find("TopMask"))
				{
					// Both masks start fully open at ±15 local y; the scans below pull them in to
					// the first stopping cell.
					ap.Find("TopMask").localPosition = new Vector3(0f, 15f, -1.8f);
					ap.Find("BottomMask").localPosition = new Vector3(0f, -15f, -1.8f);
				}

			}
			else
			{
				// Without a candy, a random colour from ColorComb is used. Integer Random.Range
				// excludes its upper bound, so every index from 0 to Count - 1 can be picked.
				t = GameProcess.instance.ColorComb[Random.Range(0, GameProcess.instance.ColorComb.Count)];
				ap = ParticleSpawner.ParticlePool.Spawn("stripe_blast_" + t);
				if (ap.Find("TopMask"))
				{
					ap.Find("TopMask").localPosition = new Vector3(0f, 15f, -1.8f);
					ap.Find("BottomMask").localPosition = new Vector3(0f, -15f, -1.8f);
				}
			}
			// The particle is placed on the block with x and y scaled by aspectDiff and z offset
			// by -0.55. The rotation of the particle and of its stripe child is then reset to
			// zero.
			ap.position = new Vector3(b._Block.position.x * aspectDiff, (b._Block.position.y) * aspectDiff, (b._Block.position.z) - 0.55f);
			ap.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			ap.Find("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			StartCoroutine(BlackBgAnim());

		}

		// The scan window depends on the mode: quest mode uses TakeBoundry's bounds, and otherwise
		// the current board's rows, offset by 9 per board. For example, CurrentBoard 2 scans rows
		// 9 to 9 + TotalRowCount - 1.
		if (LevelReader.instance.CheckQuestMode)
		{
			// The upward scan includes b's own row. The first cell where checkForPrincess returns
			// true stops the stripe: TopMask is moved onto that cell, then shifted by half an
			// ObjectBaseScale in local y.
			for (int i = b._RowID; i >= TakeBoundry.HigherBoundry; i--)
			{
				if (checkForPrincess(_BlockList[i][b._ColumnID], MatchFoundBlocks, "V", 0))
				{
					if (ap != null)
					{
						if (ap.Find("TopMask") != null)
						{
							ap.Find("TopMask").position = _BlockList[i][b._ColumnID]._Block.position;
							ap.Find("TopMask").localPosition = new Vector3(ap.Find("TopMask").localPosition.x, ap.Find("TopMask").localPosition.y + ObjectBaseScale / 2f, -1.8f);

						}
					}
					break;
				}

			}

			// The downward scan mirrors it with BottomMask, shifted the other way by half an
			// ObjectBaseScale. The lower boundary row itself is not scanned.
			for (int i = b._RowID; i < TakeBoundry.LowerBoundry; i++)
			{
				if (checkForPrincess(_BlockList[i][b._ColumnID], MatchFoundBlocks, "V", 1))
				{
					if (ap != null)
					{
						if (ap.Find("BottomMask") != null)
						{
							ap.Find("BottomMask").position = _BlockList[i][b._ColumnID]._Block.position;
							ap.Find("BottomMask").localPosition = new Vector3(ap.Find("BottomMask").localPosition.x, ap.Find("BottomMask").localPosition.y - ObjectBaseScale / 2f, -1.8f);

						}
					}
					break;
				}
			}
		}
		else
		{
			for (int i = b._RowID; i >= (GamePlayUI.instance.CurrentBoard - 1) * 9; i--)
			{
				if (checkForPrincess(_BlockList[i][b._ColumnID], MatchFoundBlocks, "V", 0))
				{
					if (ap != null)
					{
						if (ap.Find("TopMask") != null)
						{
							ap.Find("TopMask").position = _BlockList[i][b._ColumnID]._Block.position;
							ap.Find("TopMask").localPosition = new Vector3(ap.Find("TopMask").localPosition.x, ap.Find("TopMask").localPosition.y + ObjectBaseScale / 2f, -1.8f);

						}
					}
					break;
				}

			}

			// The upper limit is exclusive: the scan ends TotalRowCount rows past the board's
			// first row.
			for (int i = b._RowID; i < TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9); i++)
			{
				if (checkForPrincess(_BlockList[i][b._ColumnID], MatchFoundBlocks, "V", 1))
				{
					if (ap != null)
					{
						if (ap.Find("BottomMask") != null)
						{
							ap.Find("BottomMask").position = _BlockList[i][b._ColumnID]._Block.position;
							ap.Find("BottomMask").localPosition = new Vector3(ap.Find("BottomMask").localPosition.x, ap.Find("BottomMask").localPosition.y - ObjectBaseScale / 2f, -1.8f);

						}
					}
					break;
				}
			}
		}
		// The splash is started only when a stripe was spawned in this call.
		if (t > 0)
		{
			StartCoroutine(callSmallSplahAnim(MatchFoundBlocks, t));
		}

		// A distance-1 column wave bounces candies in the two neighbouring columns, swept up and
		// down from b's row. It reads Departure and Boarding as they were last assigned, for
		// example by callWaveOnStart.
		StartCoroutine(columnWaveEffect(b, 1, 0));
	}

	IEnumerator callSmallSplahAnim(List<BlockManager> MatchFoundBlocks, int candyNo = 1)
	{
		// After 0.3s, one splash of colour candyNo lands on a random matched block, plus two more
		// when more than two blocks matched, and the same block may be picked twice. The list must
		// hold at least one block, because index 0 is read even when it is empty.
		yield return new WaitForSeconds(0.3f);
		Transform BallonBlast = ParticleSpawner.ParticlePool.Spawn("small_splash_" + candyNo);
		BallonBlast.SetParent(MatchFoundBlocks[Random.Range(0, MatchFoundBlocks.Count)]._Block);
		if (BallonBlast != null)
		{
			// Each splash is offset up to half a unit either way in local x, so several on one
			// block spread out.
			BallonBlast.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), 0f, -0.02f);
		}
		if (MatchFoundBlocks.Count > 2)
		{
			Transform BallonBlast0 = ParticleSpawner.ParticlePool.Spawn("small_splash_" + candyNo);
			BallonBlast0.SetParent(MatchFoundBlocks[Random.Range(0, MatchFoundBlocks.Count)]._Block);
			if (BallonBlast0 != null)
			{
				BallonBlast0.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), 0f, -0.02f);
			}
			Transform BallonBlast1 = ParticleSpawner.ParticlePool.Spawn("small_splash_" + candyNo);
			BallonBlast1.SetParent(MatchFoundBlocks[Random.Range(0, MatchFoundBlocks.Count)]._Block);
			if (BallonBlast1 != null)
			{
				BallonBlast1.transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), 0f, -0.02f);
			}
		}
	}

	// to run wave effect on level start
	public void callWaveOnStart(BlockManager b1)
	{

		// Departure and Boarding are shared with both wave coroutines, which read them on every
		// step, so they are set before any coroutine starts; Boarding is exclusive. For example,
		// board mode with CurrentBoard 3 gives Departure 18 and Boarding 18 + TotalRowCount.
		if (LevelReader.instance.CheckQuestMode)
		{
			Departure = TakeBoundry.HigherBoundry;
			Boarding = TakeBoundry.LowerBoundry;

		}
		else
		{
			Departure = (GamePlayUI.instance.CurrentBoard - 1) * 9;
			Boarding = TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9);
		}

		// Eight row/column pairs are started for distances 1 to 8, each 0.07s after the previous.
		// doSuger makes each step 0.07s, and fromStart makes visited cells reveal with launchAnim
		// instead of bouncing. StartCoroutine returns at the first yield, so all sixteen run side
		// by side.
		StartCoroutine(columnWaveEffect(b1, 1, 0, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 1, 0, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 2, 0.07f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 2, 0.07f, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 3, 0.14f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 3, 0.14f, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 4, 0.21f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 4, 0.21f, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 5, 0.28f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 5, 0.28f, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 6, 0.35f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 6, 0.35f, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 7, 0.42f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 7, 0.42f, false, true, true));
		StartCoroutine(columnWaveEffect(b1, 8, 0.49f, false, true, true));
		StartCoroutine(rowWaveEffect(b1, 8, 0.49f, false, true, true));
		// The start sound is skipped when sound is off, in quest mode, and while help is on
		// screen.
		if (LannoLin.Controllers.AudioManager.isSoundEnabled && !LevelReader.instance.CheckQuestMode && !GamePlayUI.instance.isHelpOnScreen)
		{
			PlayClipWithoutDelay(GamePlaySounds.instance.LevelstartCandyAnimation);
		}
	}

	// to run wave effect on top/bottom side
	IEnumerator columnWaveEffect(BlockManager b, int No, float delay = 0f, bool doFroze = false, bool doSuger = false, bool fromStart = false)
	{
		// This is the column counterpart of rowWaveEffect. It sweeps the columns at distance No to
		// either side of b, visiting one row further up and one further down per step. Cells in
		// column + No get direction 1 (x rises) and cells in column - No get direction 0 (x
		// falls).
		yield return new WaitForSeconds(delay);
		float newDelay = 0f;

		// set two indexes for left and right column
		int up = 0, down = 0;

		// in case of square blocks take the references of candies from left and right
		GameObject can = null;

		BlockManager block = null;

		if (doSuger)
		{
			newDelay = 0.05f;

		}
		// i is the row distance from b, capped at TotalColumnCount steps; the break at the bottom
		// usually ends the loop sooner.
		for (int i = 0; i < TotalColumnCount; i++)
		{
			yield return new WaitForSeconds(newDelay + 0.02f);
			// check for possibilities for right slot
			up = b._RowID - i;
			// up must stay at or above Departure, so the upward sweep never leaves the active row
			// window.
			if (b._ColumnID != TotalColumnCount - 1 && b._ColumnID + No < TotalColumnCount && up >= Departure)
			{
				block = _BlockList[up][b._ColumnID + No];
				if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93))))
				{
					can = block._Candy;
					effectColumn(can, 1, doFroze, block, doSuger, fromStart);
					if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
					{
						block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
					}
				}
				else
				{
					if (fromStart)
					{
						if (block._Candy != null)
						{

							if (block._BlockType < 9 || block._BlockType > 14)
							{
								block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (!block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}

					if (doFroze)
					{
						// As in rowWaveEffect, freeze mode reads only block and ignores can.
						effectColumn(can, 1, doFroze, block);
					}
				}
			}

			// check for possibilities for left slot
			if (b._ColumnID != 0 && b._ColumnID - No >= 0 && up >= Departure)
			{

				block = _BlockList[up][b._ColumnID - No];
				if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93))))
				{
					can = block._Candy;
					effectColumn(can, 0, doFroze, block, doSuger, fromStart);
					if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
					{
						block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
					}
				}
				else
				{
					if (fromStart)
					{
						if (block._Candy != null)
						{

							if (block._BlockType < 9 || block._BlockType > 14)
							{
								block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (!block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}
					if (doFroze)
					{
						effectColumn(can, 0, doFroze, block);
					}
				}
			}

			// check possibilites for right slot
			if (i != 0)
			{
				// The downward row cursor starts on step two, so b's own row is visited once; for
				// example, b in row 12 gives down = 13, 14, and so on up to Boarding - 1.
				down = b._RowID + i;
				if (b._ColumnID != TotalColumnCount - 1 && b._ColumnID + No < TotalColumnCount && down <= Boarding - 1)
				{
					block = _BlockList[down][b._ColumnID + No];
					if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93))))
					{
						can = block._Candy;
						effectColumn(can, 1, doFroze, block, doSuger, fromStart);
						if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}
					else
					{
						if (fromStart)
						{
							if (block._Candy != null)
							{

								if (block._BlockType < 9 || block._BlockType > 14)
								{
									block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
								}
							}
							if (!block._Block.Find("root").gameObject.activeSelf)
							{
								block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (doFroze)
						{
							effectColumn(can, 1, doFroze, block);
						}
					}
				}


				// check possibilites for left slot
				if (b._ColumnID != 0 && b._ColumnID - No >= 0 && down <= Boarding - 1)
				{
					block = _BlockList[down][b._ColumnID - No];
					if (block._Candy != null && (block._BlockType == Mathf.Clamp(block._BlockType, 42, 51) || (block._BlockType == Mathf.Clamp(block._BlockType, 91, 93))))
					{
						can = block._Candy;
						effectColumn(can, 0, doFroze, block, doSuger, fromStart);
						if (fromStart && !block._Block.Find("root").gameObject.activeSelf)
						{
							block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
						}
					}
					else
					{
						if (fromStart)
						{
							if (block._Candy != null)
							{

								if (block._BlockType < 9 || block._BlockType > 14)
								{
									block._Candy.gameObject.SetActive(true); block._Candy.GetComponent<Animator>().SetTrigger("launchAnim");
								}
							}
							if (!block._Block.Find("root").gameObject.activeSelf)
							{
								block._Block.Find("root").gameObject.SetActive(true); block._Block.Find("root").GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						if (doFroze)
						{
							effectColumn(can, 0, doFroze, block);
						}
					}
				}
			}
			// Worked example with Departure 9, Boarding 18 and b in row 12: up reaches 9 at step
			// four, but down reaches 17 only at step six. The loop therefore ends on step six, and
			// steps five and six visit only the lower cells.
			if (down >= Boarding - 1 && up <= Departure)
			{
				break;
			}
		}
		newDelay = 0f;
	}

	// depending on the candy types on each column this methos is called to show the effect
	void effectColumn(GameObject g, int No, bool doFroze = false, BlockManager b = null, bool doSuger = false, bool fromStart = false)
	{
		// This has the same two modes as effectRow, but on the x axis. Direction 0 lowers x by
		// movepos and returns through OnTransitionComplete4; any other direction raises x and
		// returns through OnTransitionComplete3.
		if (!doFroze)
		{
			iTween t = null;
			if (g != null && g.GetComponent<iTween>())
			{
				t = g.GetComponent<iTween>();
			}
			if (g.tag == "26")
			{
			}
			if (t == null && g.tag != "26" && g.tag != "35")
			{
				if (No == 0)
				{
					if (g != null)
					{
						if (doSuger)
						{

						}

						if (fromStart)
						{
							if (!g.activeSelf)
							{
								g.SetActive(true); g.GetComponent<Animator>().SetTrigger("launchAnim");
							}
						}
						else
						{

							// The return callbacks are looked up by name on this gameObject when
							// the first leg ends, and resetTransforms follows the punch scale.
							iTween.MoveTo(g, iTween.Hash("isLocal", true, "x",
								g.transform.localPosition.x - movepos, "time", animTime, "easetype", easeString1, "oncomplete", "OnTransitionComplete4", "oncompletetarget", this.gameObject, "oncompleteparams", g));
							iTween.PunchScale(g, iTween.Hash("isLocal", true, "x", 0.8f, "y", 0.8f, "time", scaleTime, "easeType", "linear", "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", g));


						}
					}
				}
				else
				{
					if (g != null)
					{
						if (doSuger)
						{

						}

						if (fromStart)
						{
							if (!g.activeSelf)
							{
								g.SetActive(true); g.GetComponent<Animator>().SetTrigger("launchAnim");
							}
							g.SetActive(true);
						}
						else
						{

							iTween.MoveTo(g, iTween.Hash("isLocal", true, "x",
								g.transform.localPosition.x + movepos, "time", animTime, "easetype", easeString1, "oncomplete", "OnTransitionComplete3", "oncompletetarget", this.gameObject, "oncompleteparams", g));
							iTween.PunchScale(g, iTween.Hash("isLocal", true, "x", 0.8f, "y", 0.8f, "time", scaleTime, "easeType", "linear", "oncompletetarget", this.gameObject, "oncomplete", "resetTransforms", "oncompleteparams", g));


						}
					}
				}
			}

		}
		else
		{
			// Freeze mode matches effectRow's. A type 42-51 block with an empty cell or one of the
			// listed numeric candy tags is queued for matching unless already downgraded, and
			// DowngradeBlockEnergy runs for every block reached.
			List<BlockManager> temp = new List<BlockManager>();
			// below downgradation code is for frozen cell blocks downgradation
			if (b._BlockType > 41 && b._BlockType < 52)
			{
				if ((b._Candy == null || int.Parse(b._Candy.tag) < 9 || int.Parse(b._Candy.tag) == 14 || int.Parse(b._Candy.tag) == 17 || int.Parse(b._Candy.tag) == 20 || int.Parse(b._Candy.tag) == 21 || int.Parse(b._Candy.tag) == 37 || int.Parse(b._Candy.tag) == 38) && !downgradedBlocks.Contains(b))
				{
					temp.Add(b);
				}
			}
			DowngradeBlockEnergy(b, false);
			addToMatchedBlock(temp, false, 2);
		}
	}
}
