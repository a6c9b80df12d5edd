/*
 * Draws two immediate-mode GUI panels for the editor: fifty rows of row and column fields for
 * pairs of blocks with an optional break count, and a window that edits diamond entries per colour
 * from the top and on the board. The diamond window loads '@'-joined strings from topCounter and
 * colorDiamondCount into per-slot arrays once per opening, guarded by isFirst. On every call it
 * then draws count fields filtered by digitCountOnly and one text field per counted slot, blanking
 * the slots past the count up to index 13. Pressing Menu joins the slots back into the same
 * strings, flags the used top entries, clears isFirst so the next opening reloads, and returns the
 * editor to the block screen. Indices 54 to 60 of topCount, topCounter, topInterval and top hold
 * blue, orange, purple, yellow, green, red and pink, in that order.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;

public partial class GameEditor : MonoBehaviour {

    /// <summary>
    /// Runs once per GUI event and writes every edited value straight back into the stick arrays,
    /// so each of them must have at least 50 elements.
    /// </summary>
    void stickLines() {
        // Each row is 20 pixels tall, so row i sits at y = 20 * i; row 49 ends at y = 1000.
        for (int i = 0; i < 50; i++) {
            GUI.Label(new Rect(0, i * 20, 100, 20), "Block1 :   RowId ");
            // The two-character limit allows grid indices up to 99. The fields store text only,
            // and nothing here checks that the text is numeric.
            stickBlock1RowId[i] = GUI.TextField(new Rect(100, i * 20, 20, 20), stickBlock1RowId[i], 2);
            GUI.Label(new Rect(130, i * 20, 100, 20), "ColId ");
            stickBlock1ColId[i] = GUI.TextField(new Rect(165, i * 20, 20, 20), stickBlock1ColId[i], 2);
            GUI.Label(new Rect(200, i * 20, 100, 20), "Block2 :   RowId ");
            stickBlock2RowId[i] = GUI.TextField(new Rect(300, i * 20, 20, 20), stickBlock2RowId[i], 2);
            GUI.Label(new Rect(330, i * 20, 100, 20), "ColId ");
            stickBlock2ColId[i] = GUI.TextField(new Rect(365, i * 20, 20, 20), stickBlock2ColId[i], 2);
            isStickBreakable[i] = GUI.Toggle(new Rect(390, i * 20, 100, 20), isStickBreakable[i], "Breakable");
            // The count field is drawn only while Breakable is ticked. Unticking hides the field
            // but leaves its last text in stickBreakCount.
            if (isStickBreakable[i]) {
                GUI.Label(new Rect(480, i * 20, 100, 20), "Count ");
                stickBreakCount[i] = GUI.TextField(new Rect(520, i * 20, 20, 20), stickBreakCount[i], 2);
            }
        }
    }


	
	// Keeps a count field only when it holds plain digits, otherwise leaves it empty.
	private static string digitCountOnly(string value)
	{
		// Any character outside '0'..'9' rejects the whole value, so "3" is kept while "a" or "-"
		// becomes empty. An empty input has no characters to check and is returned unchanged. A
		// null input would throw as soon as foreach asks it for an enumerator.
		foreach (char c in value) {
			if (c < '0' || c > '9') {
				return string.Empty;
			}
		}
		// Callers cap the field at one character, so the result is either empty or a single digit
		// from 0 to 9. That keeps every int.Parse on it in range and every slot loop within 0..8.
		return value;
	}

	/// <summary>
	/// Window callback. windowID is not used, and all state lives in the class's fields.
	/// </summary>
	void diamondWindow(int windowID)
	{
		// The content rect is 800 wide and the viewport 480, so the slot fields can scroll
		// sideways. Nine slots at x = 50 + 80 * 8 end at 765, inside that width.
		scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 480, 325), scrollPosition, new Rect(0, 0, 800, 0));
		// Reset to true on each call, so the on-board section starts visible every time the window
		// is drawn.
		bool topToggle = true;
		// Runs only until the on-board block below sets isFirst, which makes this a one-time load
		// per opening. Without the guard, the stored strings would overwrite the user's edits on
		// every GUI event.
		if (!isFirst) {
			// A count of "0" or an empty count skips loading. The count decides whether to load,
			// but the text comes from topCounter.
			if (topCount[54] != string.Empty && topCount[54] != "0") {
				s = null;
				// Splits the joined string back into slots, so "2,5@7" gives slot 0 "2,5" and slot
				// 1 "7". s is a shared field that each colour block reuses.
				s = topCounter[54].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					OnTopBlueDiamond_value [i] = s [i];
				}
			}
			if (topCount [55] != string.Empty && topCount [55] != "0") {
				s = null;
				s = topCounter [55].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					
					OnTopOrangeDiamond_value [i] = s [i];
				}
			}
			if (topCount [56] != string.Empty && topCount [56] != "0") {
				s = null;
				s = topCounter [56].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					
					OnTopPurpleDiamond_value [i] = s [i];
				}
			}
			if (topCount [57] != string.Empty && topCount [57] != "0") {
				s = null;
				s = topCounter [57].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					
					OnTopYellowDiamond_value [i] = s [i];
				}
			}
			if (topCount [58] != string.Empty && topCount [58] != "0") {
				
				s = null;
				s = topCounter [58].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					OnTopGreenDiamond_value [i] = s [i];
				}
			}
			
			if (topCount [59] != string.Empty && topCount [59] != "0") {
				s = null;
				s = topCounter [59].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					OnTopRedDiamond_value [i] = s [i];
				}
			}
			
			if (topCount [60] != string.Empty && topCount [60] != "0") {
				s = null;
				s = topCounter [60].Split ('@');
				
				for (int i = 0; i < s.Length; i++) {
					OnTopPinkDiamond_value [i] = s [i];
				}
			}
		}
		// Loads the on-board list and sets isFirst, which ends the one-time load for this opening.
		if (!isFirst && colorDiamondCount != string.Empty) {
			isFirst = true;
			// The count comes from the number of pieces, so "1@4@6" gives a count of "3" and slots
			// "1", "4", "6", and the slots from 3 to 13 are then blanked.
			OnBoardDiamond_subValue =	colorDiamondCount.Split ('@');
			OnBoardDiamond_count = "" + OnBoardDiamond_subValue.Length;
			for (int i = 0; i < int.Parse (OnBoardDiamond_count); i++) {
				OnBoardDiamond_value [i] = OnBoardDiamond_subValue [i] + "";
			}
			
			for (int i = int.Parse (OnBoardDiamond_count); i < 14; i++) {
				OnBoardDiamond_value [i] = string.Empty;
			}
			
		} else if(!isFirst ) {
			// With no stored on-board string, the count starts at "0", so no slot fields are
			// drawn.
			isFirst = true;	
			OnBoardDiamond_count = "0";
		}
		// The assignment inside the condition saves the toggle's new state into fromTop and also
		// decides whether the top section is drawn on this call.
		if (fromTop = GUI.Toggle (new Rect (0, 5, 170, 20), fromTop, "OnTopIcebag (ie. 2-5-7)")) {
			
			//Diamond
			//For Blue
			GUI.DrawTexture (new Rect (0, 25, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Diamond", typeof(Texture2D)));
			//For Orange
			GUI.DrawTexture (new Rect (0, 50, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Diamond", typeof(Texture2D)));
			//For Purple
			GUI.DrawTexture (new Rect (0, 75, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Diamond", typeof(Texture2D)));
			//For Yellow
			GUI.DrawTexture (new Rect (0, 100, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Diamond", typeof(Texture2D)));
			//For Green
			GUI.DrawTexture (new Rect (0, 125, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Diamond", typeof(Texture2D)));
			//For Red
			GUI.DrawTexture (new Rect (0, 150, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Diamond", typeof(Texture2D)));
			//For Pink
			GUI.DrawTexture (new Rect (0, 175, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Diamond", typeof(Texture2D)));
			
			//For Blue
			GUI.DrawTexture (new Rect (0, 210, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_1_Diamond", typeof(Texture2D)));
			//For Orange
			GUI.DrawTexture (new Rect (120, 210, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_2_Diamond", typeof(Texture2D)));
			//For Purple
			GUI.DrawTexture (new Rect (240, 210, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_3_Diamond", typeof(Texture2D)));
			//For Yellow
			GUI.DrawTexture (new Rect (360, 210, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_4_Diamond", typeof(Texture2D)));
			//For Green
			GUI.DrawTexture (new Rect (0, 230, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_5_Diamond", typeof(Texture2D)));
			//For Red
			GUI.DrawTexture (new Rect (120, 230, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_6_Diamond", typeof(Texture2D)));
			//For Pink
			GUI.DrawTexture (new Rect (240, 230, 20, 20), (Texture2D)Resources.Load ("ImagesForCreator/Candy_7_Diamond", typeof(Texture2D)));
			
			// A count of 3 draws fields at x = 50, 130 and 210 on the blue row, and the loop below
			// clears slots 3 to 13 so that shrinking the count drops the stale values.
			topCount [54] = digitCountOnly (GUI.TextField (new Rect (20, 25, 25, 20), topCount [54], 1));
			if (topCount [54] != string.Empty) {
				
				// int.Parse is called again on every pass. The digit filter ensures it only ever
				// sees a single digit here.
				for (int i = 0; i < int.Parse (topCount [54]); i++) {
					OnTopBlueDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 25, 75, 20), OnTopBlueDiamond_value [i], 50);
				}
				// Blanking up to index 13 assumes every slot array holds at least 14 elements.
				for (int i = int.Parse (topCount [54]); i < 14; i++) {
					OnTopBlueDiamond_value [i] = string.Empty;
				}
				
			}
			topCount [55] = digitCountOnly (GUI.TextField (new Rect (20, 50, 25, 20), topCount [55], 1));
			if (topCount [55] != string.Empty) {
				
				for (int i = 0; i < int.Parse (topCount [55]); i++) {
					OnTopOrangeDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 50, 75, 20), OnTopOrangeDiamond_value [i], 50);
				}
				for (int i = int.Parse (topCount [55]); i < 14; i++) {
					OnTopOrangeDiamond_value [i] = string.Empty;
				}
				
			}
			topCount [56] = digitCountOnly (GUI.TextField (new Rect (20, 75, 25, 20), topCount [56], 1));
			if (topCount [56] != string.Empty) {
				
				for (int i = 0; i < int.Parse (topCount [56]); i++) {
					OnTopPurpleDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 75, 75, 20), OnTopPurpleDiamond_value [i], 50);
				}
				for (int i = int.Parse (topCount [56]); i < 14; i++) {
					OnTopPurpleDiamond_value [i] = string.Empty;
				}
				
			}
			
			topCount [57] = digitCountOnly (GUI.TextField (new Rect (20, 100, 25, 20), topCount [57], 1));
			if (topCount [57] != string.Empty) {
				
				for (int i = 0; i < int.Parse (topCount [57]); i++) {
					OnTopYellowDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 100, 75, 20), OnTopYellowDiamond_value [i], 50);
				}
				for (int i = int.Parse (topCount [57]); i < 14; i++) {
					OnTopYellowDiamond_value [i] = string.Empty;
				}
				
			}
			topCount [58] = digitCountOnly (GUI.TextField (new Rect (20, 125, 25, 20), topCount [58], 1));
			if (topCount [58] != string.Empty) {
				
				for (int i = 0; i < int.Parse (topCount [58]); i++) {
					OnTopGreenDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 125, 75, 20), OnTopGreenDiamond_value [i], 50);
				}
				for (int i = int.Parse (topCount [58]); i < 14; i++) {
					OnTopGreenDiamond_value [i] = string.Empty;
				}
				
			}
			topCount [59] = digitCountOnly (GUI.TextField (new Rect (20, 150, 25, 20), topCount [59], 1));
			if (topCount [59] != string.Empty) {
				
				for (int i = 0; i < int.Parse (topCount [59]); i++) {
					OnTopRedDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 150, 75, 20), OnTopRedDiamond_value [i], 50);
				}
				for (int i = int.Parse (topCount [59]); i < 14; i++) {
					OnTopRedDiamond_value [i] = string.Empty;
				}
				
			}
			topCount [60] = digitCountOnly (GUI.TextField (new Rect (20, 175, 25, 20), topCount [60], 1));
			if (topCount [60] != string.Empty) {
				
				for (int i = 0; i < int.Parse (topCount [60]); i++) {
					OnTopPinkDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 175, 75, 20), OnTopPinkDiamond_value [i], 50);
				}
				for (int i = int.Parse (topCount [60]); i < 14; i++) {
					OnTopPinkDiamond_value [i] = string.Empty;
				}
				
			}
			// These fields sit beside the second set of colour icons. The interval fields are 2
			// characters and the entry-column fields 50, and none of them is checked or filtered.
			GUI.Label (new Rect (20, 192, 200, 20), "Interval - EntryColumn (ie. 2,5,7)");
			topInterval [54] = GUI.TextField (new Rect (20, 210, 25, 20), topInterval [54], 2);
			topInterval [55] = GUI.TextField (new Rect (140, 210, 25, 20), topInterval [55], 2);
			topInterval [56] = GUI.TextField (new Rect (260, 210, 25, 20), topInterval [56], 2);
			topInterval [57] = GUI.TextField (new Rect (380, 210, 25, 20), topInterval [57], 2);
			topInterval [58] = GUI.TextField (new Rect (20, 230, 25, 20), topInterval [58], 2);
			topInterval [59] = GUI.TextField (new Rect (140, 230, 25, 20), topInterval [59], 2);
			topInterval [60] = GUI.TextField (new Rect (260, 230, 25, 20), topInterval [60], 2);
			//for blueDiamon
			blueDiamondEntryCol = GUI.TextField (new Rect (50, 210, 65, 20), blueDiamondEntryCol, 50);
			//for OrangeDiamon
			orangeDiamondEntryCol = GUI.TextField (new Rect (170, 210, 65, 20), orangeDiamondEntryCol, 50);
			//for purple Diamon
			purpleDiamondEntryCol = GUI.TextField (new Rect (290, 210, 65, 20), purpleDiamondEntryCol, 50);
			//for YellowDiamon
			yellowDiamondEntryCol = GUI.TextField (new Rect (410, 210, 65, 20), yellowDiamondEntryCol, 50);
			//for GreenDiamon
			greenDiamondEntryCol = GUI.TextField (new Rect (50, 230, 65, 20), greenDiamondEntryCol, 50);
			//for redDiamon
			redDiamondEntryCol = GUI.TextField (new Rect (170, 230, 65, 20), redDiamondEntryCol, 50);
			//for PinkDiamon
			pinkDiamondEntryCol = GUI.TextField (new Rect (290, 230, 65, 20), pinkDiamondEntryCol, 50);
			
		}

		// The on-board block follows the same count and slot pattern as the top rows, using
		// OnBoardDiamond_count and OnBoardDiamond_value.
		if (topToggle = GUI.Toggle (new Rect (0, 250, 170, 20), topToggle, "OnBoardIcebag (ie. 2,5,7)")) {
			// The same one-digit filter applies here, so a value loaded from a split with more
			// than nine pieces stays in the field only until this filter runs on it.
			OnBoardDiamond_count = digitCountOnly (GUI.TextField (new Rect (10, 270, 25, 20), OnBoardDiamond_count, 1));
			if (OnBoardDiamond_count != string.Empty) {
				for (int i = 0; i < int.Parse (OnBoardDiamond_count); i++) {
					
					OnBoardDiamond_value [i] = GUI.TextField (new Rect (50 + 80 * i, 270, 75, 20), OnBoardDiamond_value [i], 50);
				}
				for (int i = int.Parse (OnBoardDiamond_count); i < 14; i++) {
					OnBoardDiamond_value [i] = string.Empty;
				}
			}
			
			// The exit column is free text, which the Menu button stores without parsing.
			GUI.Label (new Rect (10, 290, 150, 20), "ExitColumn (ie. 2,5,7)");
			diamondExitCol = GUI.TextField (new Rect (140, 290, 60, 20), diamondExitCol, 50);
		}

		// The Menu button is drawn after the scroll view closes, so it stays fixed at (400, 290)
		// while the content scrolls.
		GUI.EndScrollView();
		if (GUI.Button (new Rect (400, 290, 80, 20), "Menu")) {
			// Rebuilds the string that the load step splits. Slot values "2,5" and "7" with count
			// 2 give "2,5@7", and a count of "0" leaves it empty.
			colorDiamondCount = string.Empty;
			if (OnBoardDiamond_count != string.Empty) {
				for (int i = 0; i < int.Parse (OnBoardDiamond_count); i++) {
					// The last slot gets no trailing '@', so splitting the result returns exactly
					// count pieces.
					if (i == int.Parse (OnBoardDiamond_count) - 1) {
						colorDiamondCount = colorDiamondCount + OnBoardDiamond_value [i];
					} else {
						colorDiamondCount = colorDiamondCount + OnBoardDiamond_value [i] + "@";
					}
					
				}
			}
			// All seven top strings are cleared first, so a colour whose count is now empty saves
			// an empty string.
			topCounter [54] = string.Empty;
			topCounter [55] = string.Empty;
			topCounter [56] = string.Empty;
			topCounter [57] = string.Empty;
			topCounter [58] = string.Empty;
			topCounter [59] = string.Empty;
			topCounter [60] = string.Empty;
			// top[54] is set whenever the count text is non-empty, including "0". In that case the
			// loop adds nothing and topCounter[54] stays empty.
			if (topCount [54] != string.Empty) {
				top [54] = true;
				for (int i = 0; i < int.Parse (topCount [54]); i++) {
					if (i == int.Parse (topCount [54]) - 1) {
						topCounter [54] = topCounter [54] + OnTopBlueDiamond_value [i];
					} else {
						topCounter [54] = topCounter [54] + OnTopBlueDiamond_value [i] + "@";
						
					}
					
					
				}
				
			}
			if (topCount [55] != string.Empty) {
				top [55] = true;
				for (int i = 0; i < int.Parse (topCount [55]); i++) {
					if (i == int.Parse (topCount [55]) - 1) {
						topCounter [55] = topCounter [55] + OnTopOrangeDiamond_value [i];
					} else {
						topCounter [55] = topCounter [55] + OnTopOrangeDiamond_value [i] + "@";
						
					}
					
					
				}
				
			}
			if (topCount [56] != string.Empty) {
				top [56] = true;
				for (int i = 0; i < int.Parse (topCount [56]); i++) {
					if (i == int.Parse (topCount [56]) - 1) {
						topCounter [56] = topCounter [56] + OnTopPurpleDiamond_value [i];
					} else {
						topCounter [56] = topCounter [56] + OnTopPurpleDiamond_value [i] + "@";
						
					}
					
					
				}
				
			}
			if (topCount [57] != string.Empty) {
				top [57] = true;
				for (int i = 0; i < int.Parse (topCount [57]); i++) {
					if (i == int.Parse (topCount [57]) - 1) {
						topCounter [57] = topCounter [57] + OnTopYellowDiamond_value [i];
					} else {
						topCounter [57] = topCounter [57] + OnTopYellowDiamond_value [i] + "@";
						
					}
					
					
				}
				
			}
			if (topCount [58] != string.Empty) {
				top [58] = true;
				for (int i = 0; i < int.Parse (topCount [58]); i++) {
					if (i == int.Parse (topCount [58]) - 1) {
						topCounter [58] = topCounter [58] + OnTopGreenDiamond_value [i];
					} else {
						topCounter [58] = topCounter [58] + OnTopGreenDiamond_value [i] + "@";
						
					}


				}

			}
			if (topCount [59] != string.Empty) {
				top [59] = true;
				for (int i = 0; i < int.Parse (topCount [59]); i++) {
					if (i == int.Parse (topCount [59]) - 1) {
						topCounter [59] = topCounter [59] + OnTopRedDiamond_value [i];
					} else {
						topCounter [59] = topCounter [59] + OnTopRedDiamond_value [i] + "@";

					}


				}

			}
			if (topCount [60] != string.Empty) {
				top [60] = true;
				for (int i = 0; i < int.Parse (topCount [60]); i++) {
					if (i == int.Parse (topCount [60]) - 1) {
						topCounter [60] = topCounter [60] + OnTopPinkDiamond_value [i];
					} else {
						topCounter [60] = topCounter [60] + OnTopPinkDiamond_value [i] + "@";
						
					}
					
					
				}
				
			}
			// Clearing isFirst makes the next call of diamondWindow reload the slots from the
			// strings just saved.
			isFirst = false;
			// Turns off every panel flag except blockScreen, so the editor goes back to the block
			// screen.
			candyScreen = false;
			blockScreen = true;
			moveCandyScreen = false;
			stickScreen = false;
			bugScreen = false;
			diamondScreen = false;
			 objectiveScreen = false;

			personScreen=false;

			Goalpathwindow=false;
			// Resets the scroll and container transforms to their local origin, except candyScroll
			// at x 10, and switches the active layer, object root and selection text to their
			// first set.
			blockScroll.transform.localPosition = new Vector3 (0, 0, 0);
			candyScroll.transform.localPosition = new Vector3 (10, 0, 0);
			BlockContainer.transform.localPosition = new Vector3 (0, 0, 0);
			CandyContainer.transform.localPosition = new Vector3 (0, 0, 0);
			ExtraContainer.transform.localPosition = new Vector3 (0, 0, 0);
			layer = 256;
			objectRoot = objectRoot1;
			SelectedObjectText = SelectedObjectText1;			
			idsTxt.transform.localPosition = new Vector3 (0, 0, 0);
           
        }
		
	}
}
