/*
 * Turns the editor's obstacle lists (princess shapes, bears, rings and cones) into visuals on the
 * grid tiles. For each obstacle kind, a Custom* method expands the obstacle's anchor and shape
 * number into the grid cells it covers. The anchor's row comes from the *X list and its column
 * from the *Y list. checkAndAdd drops cells past the board size, and the surviving cells are
 * stored per obstacle in shared row and column list fields. The set*Visually coroutines wait one
 * frame and build those cell lists. Princesses and bears then get a per-piece sprite copied onto
 * each covered Block_row_col tile, while rings and cones get one prefab parented to the obstacle's
 * first tile. The reset methods undo this, and they must run before the matching set method runs
 * again, because the set methods append to the shared lists rather than clear them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using DG.Tweening;
using Facebook.Unity;

public partial class GameEditor : MonoBehaviour
{
	/// <summary>
	/// Resolves path against Application.persistentDataPath with a "/" separator and reports
	/// whether a file exists there; File.Exists returns false for directories.
	/// </summary>
	bool fileExists(string path)
	{
		if (File.Exists (Application.persistentDataPath + "/" + path)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Appends (row, col) to obstacle i's row and column lists only when it lies inside the board.
	/// NoOfRows and NoOfColumns are strings parsed on every call, so a non-numeric value throws
	/// FormatException. Only the upper bounds are tested, so negative coordinates are kept. Both
	/// lists grow together, so index j in one always pairs with index j in the other.
	/// </summary>
	void checkAndAdd(int row, int col, int i, List<List<int>> blockRowList, List<List<int>> blockColList) {
		if (row < int.Parse (NoOfRows) && col < int.Parse (NoOfColumns)) {
			blockRowList [i].Add (row);
			blockColList [i].Add (col);
		}
	}

	/// <summary>
	/// Expands princess i's shape into cells relative to its anchor (x is the row, y the column).
	/// The order of the calls below is the order setBirdVisually numbers the cells 1, 2, 3 when
	/// picking each cell's sprite. An unknown shapeId adds nothing. Example: shape 4 at (2, 5)
	/// yields (2,5), (2,6), (2,7).
	/// </summary>
	void CustomPrincess(int shapeId, int i, List<List<int>> princessBlockRowList, List<List<int>> princessBlockColList) {

		int x = int.Parse (princessX [i]);
		int y = int.Parse (princessY [i]);

		if (shapeId == 1) {
			for (int r = 0; r < 2; r++) {
				for (int c = 0; c < 2; c++) {
					checkAndAdd (x + r, y + c, i, princessBlockRowList, princessBlockColList);
				}
			}
		} else if (shapeId == 2) {			
			// Plus shape of five cells around (x+1, y+1).
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 3) {
			// Pyramid of 1, 3 and 5 cells on rows 0 to 2, centred on column y+2.
			checkAndAdd (x, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 4, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 4) {			
			for (int c = 0; c < 3; c++) {
				checkAndAdd (x, y + c, i, princessBlockRowList, princessBlockColList);
			}
		} else if (shapeId == 5) {
			for (int r = 0; r < 3; r++) {
				checkAndAdd (x + r, y, i, princessBlockRowList, princessBlockColList);
			}
		} else if (shapeId == 6) {			
			for (int r = 0; r < 2; r++) {
				for (int c = 0; c < 3; c++) {
					checkAndAdd (x + r, y + c, i, princessBlockRowList, princessBlockColList);
				}
			}
		} else if (shapeId == 7) {
			for (int r = 0; r < 3; r++) {
				for (int c = 0; c < 2; c++) {
					checkAndAdd (x + r, y + c, i, princessBlockRowList, princessBlockColList);
				}
			}
		} else if (shapeId == 8) {
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);			 
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 9) {
			// Nine cells: a five-cell row at x+1 crossed by a column at y+2 that runs from row x
			// to x+4.
			checkAndAdd (x, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 4, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 4, y + 2, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 10) {
			// Two cells on the top row at the ends, over a full four-cell row.
			checkAndAdd (x, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x, y + 3, i, princessBlockRowList, princessBlockColList);

			for (int c = 0; c < 4; c++) {
				checkAndAdd (x + 1, y + c, i, princessBlockRowList, princessBlockColList);
			}
		} else if (shapeId == 11) {
			checkAndAdd (x, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 12) {
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 13) {			
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 4, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 4, y + 2, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 14) {			
			// A 3x5 block followed by three cells under its middle columns, 18 cells in all.
			for (int r = 0; r < 3; r++) {
				for (int c = 0; c < 5; c++) {
					checkAndAdd (x + r, y + c, i, princessBlockRowList, princessBlockColList);
				}
			}
			checkAndAdd (x + 3, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 3, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 15) {
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 16) {
			// Listed out of row order: sprite 2 lands on the lower right cell and sprite 3 on the
			// lower left.
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 17) {
			checkAndAdd (x, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 18) {
			checkAndAdd (x, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 19) {
			for (int r = 0; r < 2; r++) {				
				checkAndAdd (x + r, y, i, princessBlockRowList, princessBlockColList);
			}
		} else if (shapeId == 20) {
			for (int r = 0; r < 3; r++) {
				for (int c = 0; c < 3; c++) {
					checkAndAdd (x + r, y + c, i, princessBlockRowList, princessBlockColList);
				}
			}
		} else if (shapeId == 21) {
			checkAndAdd (x, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
		} else if (shapeId == 22) {
			checkAndAdd (x, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 1, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 2, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 2, y + 3, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 1, i, princessBlockRowList, princessBlockColList);
			checkAndAdd (x + 3, y + 2, i, princessBlockRowList, princessBlockColList);
		}
	}

	/// <summary>
	/// Coroutine that draws princess shapes onto board tiles. BlockToCheck 0 draws on every board,
	/// while n of 1 or more limits drawing to the rows of the n-th 9-row board.
	/// </summary>
	IEnumerator setBirdVisually(int BlockToCheck) {
		// yield return 0 resumes on the next frame, so nothing below runs in the frame the
		// coroutine starts.
		yield return 0;

		// Appends without clearing: resetVisualBird must run first, or index i would address lists
		// left from an earlier call.
		for (int i = 0; i < princessX.Count; i++) {
			princessBlockRowList.Add(new List<int>());
			princessBlockColList.Add(new List<int>());
		}

		// princessRow supplies each princess's shape number to CustomPrincess.
		for (int i = 0; i < princessX.Count; i++) {
			CustomPrincess (int.Parse(princessRow[i]), i, princessBlockRowList, princessBlockColList);
		}

		// Indexes princessRow and the cell lists with the same i, so the princess lists need at
		// least flipShape.Count entries.
		for (int i = 0; i < flipShape.Count; i++) {
			List<int> mapping = new List<int> ();

			// A flip table maps cell order to sprite name: cell j uses mapping[j + 1], so element
			// 0 is padding.
			if (flipShape[i]) {

				if (int.Parse (princessRow [i]) == 1) {
					// In the 2x2 square, the columns in each row trade places, so cells 0 to 3
					// show sprites 2, 1, 4, 3.
					mapping = new List<int> () {
						0,
						2,
						1,
						4,
						3,
					};
				} else if (int.Parse (princessRow [i]) == 2) {
					// For the plus shape, only the middle row's ends trade places: the left cell
					// shows sprite 4 and the right cell shows sprite 2.
					mapping = new List<int> () {
						0,
						1,
						4,
						3,
						2,
						5,
					};
				} else if (int.Parse (princessRow [i]) == 3) {
					mapping = new List<int> () {
						0,
						1,
						4,
						3,
						2,
						9,
						8,
						7,
						6,
						5,
					};
				} else if (int.Parse (princessRow [i]) == 4) {
					// For the three-cell row, cells 0, 1, 2 show sprites 3, 2, 1, and with FlipX
					// on each piece the row reads as a mirror image.
					mapping = new List<int> () {
						0,
						3,
						2,
						1,
					};
				} else if (int.Parse (princessRow [i]) == 5) {
					// A vertical line keeps its order, so flipping only mirrors each piece.
					mapping = new List<int> () {
						0,
						1,
						2,
						3,
					};
				} else if (int.Parse (princessRow [i]) == 6) {
					mapping = new List<int> () {
						0,
						3,
						2,
						1,
						6,
						5,
						4,
					};
				} else if (int.Parse (princessRow [i]) == 7) {
					mapping = new List<int> () {
						0,
						2,
						1,
						4,
						3,
						6,
						5,
					};
				} else if (int.Parse (princessRow [i]) == 8) {
					// This branch and the others that clear the flag draw the shape unflipped. The
					// flag is written back into flipShape itself, so it stays off after this call.
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 9) {
					mapping = new List<int> () {
						0,
						1,
						6,
						5,
						4,
						3,
						2,
						7,
						8,
						9,
					};
				} else if (int.Parse (princessRow [i]) == 10) {
					mapping = new List<int> () {
						0,
						2,
						1,
						6,
						5,
						4,
						3,
					};
				} else if (int.Parse (princessRow [i]) == 11) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 12) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 13) {
					mapping = new List<int> () {
						0,
						2,
						1,
						6,
						5,
						4,
						3,
						8,
						7,
						12,
						11,
						10,
						9,
						14,
						13,
					};
				} else if (int.Parse (princessRow [i]) == 14) {
					// Reverses each five-cell row and the three-cell bottom row.
					mapping = new List<int> () {
						0,
						5,
						4,
						3,
						2,
						1,
						10,
						9,
						8,
						7,
						6,
						15,
						14,
						13,
						12,
						11,
						18,
						17,
						16,
					};
				} else if (int.Parse (princessRow [i]) == 15) {
					mapping = new List<int> () {
						0,
						1,
						2,
						5,
						4,
						3,
						6,
					};
				} else if (int.Parse (princessRow [i]) == 16) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 17) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 18) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 19) {
					mapping = new List<int> () {
						0,
						1,
						2
					};
				} else if (int.Parse (princessRow [i]) == 20) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 21) {
					flipShape [i] = false;
				} else if (int.Parse (princessRow [i]) == 22) {
					flipShape [i] = false;
				}
			}

			// Picks the row window to draw. BlockToCheck 0 covers rows 0 to MultiBoardValue*9-1;
			// otherwise board n covers 9 rows from n*9-9, so n = 2 gives rows 9 to 17. Skipped
			// cells still advance j, so sprite numbers stay tied to each cell's place in the
			// shape.
			for (int j = 0; j < princessBlockRowList [i].Count; j++) {								
				int first = 0;
				int last = 0;

				if (BlockToCheck == 0) {
					first = 0;
					last = (MultiBoardValue * 9) - 1;
				} else {
					first = (BlockToCheck * 9) - 9;
					last = first + 8;
				}

				if (princessBlockRowList [i] [j] >= first && princessBlockRowList [i] [j] <= last) {
					// The container asset is loaded from Resources for each drawn cell; when it
					// fails to load, the cell is skipped.
					PrincessPrefabContainer princessPrefab = (PrincessPrefabContainer)Resources.Load ("Scriptables/PrincessPrefabContainer");

					if (princessPrefab != null) {
						// A temporary prefab such as "princess3" is spawned only to turn the
						// sprite name into a Collection and spriteId. These are copied onto the
						// tile, and the prefab is destroyed afterwards.
						GameObject x = princessPrefab.SpawnPrefab ("princess" + princessRow [i]);

						if (flipShape [i]) {
							x.GetComponent<tk2dSprite> ().SetSprite (mapping [j + 1].ToString ());
							x.GetComponent<tk2dSprite> ().FlipX = true;
						} else {
							x.GetComponent<tk2dSprite> ().SetSprite ((j + 1).ToString ());
						}

						GameObject y;

						// Tiles are looked up under InnerGridContainer when gridGenerated is set,
						// otherwise under BlockContainer, by the name Block_row_col.
						if (gridGenerated) {
							y = InnerGridContainer.transform.Find ("Block_" + princessBlockRowList [i] [j].ToString () + "_" + princessBlockColList [i] [j].ToString ()).gameObject;
						} else {
							y = BlockContainer.transform.Find ("Block_" + princessBlockRowList [i] [j].ToString () + "_" + princessBlockColList [i] [j].ToString ()).gameObject;
						}

						if (y != null) {
							// Opaque white tint, so the copied sprite shows in its own colours.
							y.transform.GetComponent<tk2dSprite> ().color = new Color32 (255, 255, 255, 255);

							tk2dSprite sprite = x.GetComponent<tk2dSprite> ();

							y.transform.GetComponent<tk2dSprite> ().Collection = sprite.Collection;
							y.transform.GetComponent<tk2dSprite> ().spriteId = sprite.spriteId;

							if (flipShape [i]) {
								y.transform.GetComponent<tk2dSprite> ().FlipX = true;
							}
						}

						Destroy (x);
					}

					princessPrefab = null;
				}
			}
		}
	}

	/// <summary>
	/// Restores tiles covered by princess shapes in the given board window to the base "window"
	/// sprite, unflipped and white. The window follows the same BoardToCheck rule as
	/// setBirdVisually. With gridGenerated, both the InnerGridContainer and BlockContainer copies
	/// of a tile are reset; otherwise only the BlockContainer copy is.
	/// </summary>
	void resetVisualBird(int BoardToCheck) {		
		for (int i = 0; i < flipShape.Count; i++) {
			// The Count check skips everything when the lists have not been filled since the last
			// reset.
			if (princessBlockRowList.Count > 0 && princessBlockRowList [i] != null) {
				for (int j = 0; j < princessBlockRowList [i].Count; j++) {
					int first = 0;
					int last = 0;

					if (BoardToCheck == 0) {
						first = 0;
						last = (MultiBoardValue * 9) - 1;
					} else {
						first = (BoardToCheck * 9) - 9;
						last = first + 8;
					}

					if (princessBlockRowList [i] [j] >= first && princessBlockRowList [i] [j] <= last) {
						if (gridGenerated) {
							GameObject y = InnerGridContainer.transform.Find ("Block_" + princessBlockRowList [i] [j].ToString () + "_" + princessBlockColList [i] [j].ToString ()).gameObject;
							y.transform.GetComponent<tk2dSprite> ().FlipX = false;
							y.transform.GetComponent<tk2dSprite>().color = new Color32 (255, 255, 255, 255);
							y.transform.GetComponent<tk2dSprite> ().Collection = baseCollection;
							y.transform.GetComponent<tk2dSprite> ().SetSprite ("window");
						}

						GameObject x = BlockContainer.transform.Find ("Block_" + princessBlockRowList [i] [j].ToString () + "_" + princessBlockColList [i] [j].ToString ()).gameObject;
						x.transform.GetComponent<tk2dSprite> ().FlipX = false;
						x.transform.GetComponent<tk2dSprite>().color = new Color32 (255, 255, 255, 255);
						x.transform.GetComponent<tk2dSprite> ().Collection = baseCollection;
						x.transform.GetComponent<tk2dSprite> ().SetSprite ("window");
					}
				}
			}
		}			

		// Replacing the lists lets the next setBirdVisually start again at index 0. Cells outside
		// the window are dropped too and are no longer tracked.
		princessBlockRowList = new List<List<int>> ();
		princessBlockColList = new List<List<int>> ();
	}

	/// <summary>
	/// Bear shapes are straight lines from the anchor: 1 is three cells down, 2 two cells down, 3
	/// three cells right and 4 two cells right; other values add nothing.
	/// </summary>
	void CustomBears(int shapeId, int i, List<List<int>> bearsBlockRowList, List<List<int>> bearsBlockColList) {

		int x = int.Parse (bearsX [i]);
		int y = int.Parse (bearsY [i]);

		if (shapeId == 1) {
			for (int r = 0; r < 3; r++) {				
				checkAndAdd (x + r, y, i, bearsBlockRowList, bearsBlockColList);
			}
		} else if (shapeId == 2) {
			for (int r = 0; r < 2; r++) {				
				checkAndAdd (x + r, y, i, bearsBlockRowList, bearsBlockColList);
			}
		} else if (shapeId == 3) {
			for (int c = 0; c < 3; c++) {				
				checkAndAdd (x, y + c, i, bearsBlockRowList, bearsBlockColList);
			}
		} else if (shapeId == 4) {
			for (int c = 0; c < 2; c++) {				
				checkAndAdd (x, y + c, i, bearsBlockRowList, bearsBlockColList);
			}
		}
	}

	/// <summary>
	/// Works like setBirdVisually but with no board window: every bear cell is drawn on the
	/// BlockContainer tiles. Each cell's sprite comes from a bear&lt;shape&gt; prefab instantiated
	/// from Resources/Prefabs/GamePlay.
	/// </summary>
	IEnumerator setBearVisually() {
		yield return 0;

		// Appends without clearing, so resetVisualBear must run between calls.
		for (int i = 0; i < bearsX.Count; i++) {
			bearsBlockRowList.Add(new List<int>());
			bearsBlockColList.Add(new List<int>());
		}

		for (int i = 0; i < bearsX.Count; i++) {
			CustomBears (int.Parse(bearsRow[i]), i, bearsBlockRowList, bearsBlockColList);
		}

		// Indexes bearsRow and the bear cell lists with the same i as flipShapeBears.
		for (int i = 0; i < flipShapeBears.Count; i++) {
			List<int> mapping = new List<int> ();

			// Only bear shapes 1 and 2 have flip tables. Other flipped shapes have their flip
			// flag cleared.
			if (flipShapeBears [i]) {
				if (int.Parse (bearsRow [i]) == 1) {
					// Identity tables: vertical lines keep their order, so flipping only sets
					// FlipX on each piece.
					mapping = new List<int> () {
						0,
						1,
						2,
						3,
					};
				} else if (int.Parse (bearsRow [i]) == 2) {					
					mapping = new List<int> () {
						0,
						1,
						2,
					};
				} else {
					flipShapeBears [i] = false;
				}
			}
			
			for (int j = 0; j < bearsBlockRowList [i].Count; j++) {
				// Temporary instance used to read its sprite's Collection and spriteId, destroyed
				// after copying.
				GameObject x = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/bear" + bearsRow[i]));

				if (flipShapeBears [i]) {
					x.GetComponent<tk2dSprite> ().SetSprite (mapping [j + 1].ToString ());
					x.GetComponent<tk2dSprite> ().FlipX = true;
				} else {
					x.GetComponent<tk2dSprite> ().SetSprite ((j + 1).ToString ());
				}

				GameObject y = BlockContainer.transform.Find ("Block_" + bearsBlockRowList [i] [j].ToString () + "_" + bearsBlockColList [i] [j].ToString ()).gameObject;				
				y.transform.GetComponent<tk2dSprite>().color = new Color32 (255, 255, 255, 255);

				tk2dSprite sprite = x.GetComponent<tk2dSprite> ();
				y.transform.GetComponent<tk2dSprite> ().Collection = sprite.Collection;
				y.transform.GetComponent<tk2dSprite> ().spriteId = sprite.spriteId;

				if (flipShapeBears [i]) {
					y.transform.GetComponent<tk2dSprite> ().FlipX = true;
				}

				Destroy (x);
			}
		}
	}

	/// <summary>
	/// Undoes setBearVisually on every bear cell, with no board window, then drops the cell lists.
	/// </summary>
	void resetVisualBear() {		
		for (int i = 0; i < flipShapeBears.Count; i++) {			
			if (bearsBlockRowList.Count > 0 && bearsBlockRowList [i] != null) {
				for (int j = 0; j < bearsBlockRowList [i].Count; j++) {

					GameObject x = BlockContainer.transform.Find ("Block_" + bearsBlockRowList [i] [j].ToString () + "_" + bearsBlockColList [i] [j].ToString ()).gameObject;
					x.transform.GetComponent<tk2dSprite> ().FlipX = false;
					
					x.transform.GetComponent<tk2dSprite>().color = new Color32 (255, 255, 255, 255);
					x.transform.GetComponent<tk2dSprite> ().Collection = baseCollection;
					x.transform.GetComponent<tk2dSprite> ().SetSprite ("window");
				}
			}
		}

		bearsBlockRowList = new List<List<int>> ();
		bearsBlockColList = new List<List<int>> ();
	}

	/// <summary>
	/// Ring shape 1 covers a 2x2 square and shape 2 a 3x3 square from the anchor. The anchor itself
	/// is always the first cell added when it is on the board.
	/// </summary>
	void CustomRing(int shapeId, int i, List<List<int>> ringBlockRowList, List<List<int>> ringBlockColList) {

		int x = int.Parse (ringggX [i]);
		int y = int.Parse (ringggY [i]);

		if (shapeId == 1) {
			for (int r = 0; r < 2; r++) {
				for (int c = 0; c < 2; c++) {
					checkAndAdd (x + r, y + c, i, ringBlockRowList, ringBlockColList);
				}
			}
		} else if (shapeId == 2) {
			for (int r = 0; r < 3; r++) {
				for (int c = 0; c < 3; c++) {
					checkAndAdd (x + r, y + c, i, ringBlockRowList, ringBlockColList);
				}
			}
		}
	}

	/// <summary>
	/// Unlike princesses and bears, a ring is one prefab parented to its anchor tile, with a hidden
	/// "health" text object beside it. Both objects go into ringObjects so resetVisualRinggg can
	/// destroy them.
	/// </summary>
	IEnumerator setRingggVisually() {
		yield return 0;

		for (int i = 0; i < ringggX.Count; i++) {
			ringggBlockRowList.Add(new List<int>());
			ringggBlockColList.Add(new List<int>());
		}

		for (int i = 0; i < ringggX.Count; i++) {
			CustomRing (int.Parse(ringggRow[i]), i, ringggBlockRowList, ringggBlockColList);
		}

		for (int i = 0; i < ringggX.Count; i++) {
			// A shape of 0 or less marks no ring. Such entries still got empty cell lists above,
			// so the indexes stay aligned.
			if (int.Parse(ringggRow[i]) > 0) {
				GameObject x;

				x = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/ring" + ringggRow[i]));
				x.name = "ring";

				// Element 0 is the anchor cell, so the ring's anchor must be inside the board for
				// this index to exist.
				Transform y = BlockContainer.transform.Find ("Block_" + ringggBlockRowList [i] [0].ToString () + "_" + ringggBlockColList [i] [0].ToString ());

				Transform parent = y;
				x.transform.SetParent (parent);

				GameObject newObj = Instantiate (GamePlayUI.instance.PrefabTextContainer);
				// The tag is the shape number as a string; Unity only accepts tags defined in the
				// project's tag list.
				newObj.tag = ringggRow[i].ToString();
				newObj.name = "health";
				newObj.transform.SetParent (parent);
				newObj.SetActive (false);

				// Shape 2 uses twice this local offset (0.65 instead of 0.325). The text's z of
				// -0.17 is 0.07 further along -z than the ring's.
				if (ringggRow[i] == "1") {
					x.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
					newObj.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);

					x.transform.localPosition = new Vector3 (0.325f, -0.325f, -0.1f);
					newObj.transform.localPosition = new Vector3 (0.325f, -0.325f, -0.17f);

					// Starting health text: 6 for shape 1 and 9 for shape 2.
					newObj.GetComponent<TextMesh>().text = "6";

					// Candy children are named bomb1, bomb2 and so on. Child j takes its colour id
					// and count from entry j-1, so bomb1 reads ringggColourId[i][0], and children
					// missing from the prefab are skipped. The Count check only guards an empty
					// outer list; when it is non-empty, it needs an entry for ring i and matching
					// counts in ringggColourCount.
					if (ringggColourId.Count > 0) {
						for (int j = 1; j <= ringggColourId [i].Count; j++) {
							Transform candy = x.transform.Find ("bomb" + j);

							if (candy != null) {
								candy.GetComponent<tk2dSprite> ().SetSprite ("Candy_" + ringggColourId [i] [j - 1]);
								candy.Find ("counter").GetComponent<TextMesh> ().text = ringggColourCount [i] [j - 1].ToString ();
							}
						}
					}
				} else if (ringggRow[i] == "2") {
					x.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
					newObj.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);

					x.transform.localPosition = new Vector3 (0.65f, -0.65f, -0.1f);
					newObj.transform.localPosition = new Vector3 (0.65f, -0.65f, -0.17f);

					newObj.GetComponent<TextMesh>().text = "9";

					if (ringggColourId.Count > 0) {
						for (int j = 1; j <= ringggColourId [i].Count; j++) {
							Transform candy = x.transform.Find ("bomb" + j);

							if (candy != null) {
								candy.GetComponent<tk2dSprite> ().SetSprite ("Candy_" + ringggColourId [i] [j - 1]);
								candy.Find ("counter").GetComponent<TextMesh> ().text = ringggColourCount [i] [j - 1].ToString ();
							}
						}
					}
				}

				ringObjects.Add (x);
				ringObjects.Add (newObj);
			}
		}
	}

	/// <summary>
	/// Destroyed objects compare equal to null in Unity, so entries still in ringObjects from an
	/// earlier reset are skipped.
	/// </summary>
	void resetVisualRinggg() {
		foreach (GameObject x in ringObjects) {
			if (x != null) {
				Destroy (x);
			}
		}

		ringggBlockRowList = new List<List<int>> ();
		ringggBlockColList = new List<List<int>> ();
	}

	/// <summary>
	/// Cone shapes 1 to 4 occupy a 2x2 square; any other value, 0 included, gets a 3x3 square.
	/// </summary>
	void CustomCone(int shapeId, int variationId, int i, List<List<int>> coneBlockRowList, List<List<int>> coneBlockColList) {
		int x = int.Parse (coneX [i]);
		int y = int.Parse (coneY [i]);

		if (shapeId == 1 || shapeId == 2 || shapeId == 3 || shapeId == 4) {
			for (int r = 0; r < 2; r++) {
				for (int c = 0; c < 2; c++) {
					checkAndAdd (x + r, y + c, i, coneBlockRowList, coneBlockColList);
				}
			}
		} else {
			for (int r = 0; r < 3; r++) {
				for (int c = 0; c < 3; c++) {
					checkAndAdd (x + r, y + c, i, coneBlockRowList, coneBlockColList);
				}
			}
		}
	}

	/// <summary>
	/// Spawns one cone prefab for each cone whose shape is above 0, chosen by shape and variation:
	/// shape "2" with variation "3" loads Prefabs/GamePlay/cone2_3. It is parented to the anchor
	/// tile like a ring, with a hidden health text, and both objects go into coneObjects.
	/// </summary>
	IEnumerator setConeVisually() {
		yield return 0;

		for (int i = 0; i < coneX.Count; i++) {
			coneBlockRowList.Add(new List<int>());
			coneBlockColList.Add(new List<int>());
		}

		for (int i = 0; i < coneX.Count; i++) {
			CustomCone (int.Parse(coneRow[i]), int.Parse(coneVariationId[i]), i, coneBlockRowList, coneBlockColList);
		}

		for (int i = 0; i < coneX.Count; i++) {
			if (int.Parse(coneRow[i]) > 0) {
				GameObject x;

				x = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/cone" + coneRow[i]+ "_" + coneVariationId[i]));
				x.name = "cone";

				// Element 0 is the anchor cell, so the cone's anchor must lie inside the board.
				Transform y = BlockContainer.transform.Find ("Block_" + coneBlockRowList [i] [0].ToString () + "_" + coneBlockColList [i] [0].ToString ());

				Transform parent = y;
				x.transform.SetParent (parent);

				GameObject newObj = Instantiate (GamePlayUI.instance.PrefabTextContainer);
				newObj.tag = coneRow[i].ToString();
				newObj.name = "health";
				newObj.transform.SetParent (parent);
				newObj.SetActive (false);

				// Every cone shape uses the same scale and offset, with cone and text at the same
				// z of -0.1.
				x.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);
				newObj.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);

				x.transform.localPosition = new Vector3 (0.325f, -0.325f, -0.1f);
				newObj.transform.localPosition = new Vector3 (0.325f, -0.325f, -0.1f);

				// Health text is 6 for shape 1 and 11 for shapes 2 and 3; other shapes keep the
				// prefab's own text.
				if (int.Parse(coneRow[i]) == 1) {
					newObj.GetComponent<TextMesh>().text = "6";
				} else if (int.Parse(coneRow[i]) == 2) {
					newObj.GetComponent<TextMesh>().text = "11";
				} else if (int.Parse(coneRow[i]) == 3) {
					newObj.GetComponent<TextMesh>().text = "11";
				}

				coneObjects.Add (x);
				coneObjects.Add (newObj);
			}
		}
	}
}
