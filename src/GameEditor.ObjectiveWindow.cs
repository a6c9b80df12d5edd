/*
 * Draws the objective settings panel of the level editor with Unity's immediate-mode GUI, where
 * every control is rebuilt on each GUI pass and its return value is written back into a shared
 * GameEditor field. Toggles decide which input fields appear, for ingredients, score, jelly,
 * stone, orders, per-board candy color probabilities and OnFire energies. Buttons change screens
 * by flipping the boolean screen flags that the rest of the partial class reads. Reset returns
 * every objective field to its default, including the fixed-length placeholder lists that the
 * other objective screens index into.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
public partial class GameEditor : MonoBehaviour {
	 /// <summary>
	 /// Its signature fits Unity's window callback, so control positions are relative to the
	 /// window. Each Toggle or TextField call returns the edited value, and only the assignment
	 /// back to the field keeps an edit into the next frame. Anything not assigned back is lost on
	 /// the next pass.
	 /// </summary>
	 void ObjectiveWindow (int windowID) {	
		
		// This runs on every GUI pass, so CurrentDisplayBoard is held at 1 for as long as this
		// window is drawn.
		CurrentDisplayBoard = 1;
		// Relabels children R0 through R8 of both InnerGridID and idsTxt with their index, 0 to 8.
		// Transform.Find returns null when a child is missing, and GetComponent on that null then
		// throws, so both objects need all nine children.
		for (int z = 0; z < 9; z++)
		{
			InnerGridID.transform.Find("R"+z).GetComponent<TextMesh>().text = z.ToString();
			idsTxt.transform.Find("R"+z).GetComponent<TextMesh>().text = z.ToString();
		}
		
		
		// The count, entry and exit fields are drawn only while the toggle is on. Their text stays
		// in the fields when the toggle is turned off; only Reset clears it.
		ingredient = GUI.Toggle(new Rect(5, 17, 50, 20), ingredient, "Ing");
        if(ingredient)
        {
            GUI.Label(new Rect(60, 0, 40, 20), "Count");
            // Entries are kept as raw strings with no parsing here, limited to 10 characters for
            // the count and 50 for each column field.
            targetIngredient = GUI.TextField(new Rect(60, 17, 40, 20), targetIngredient, 10);
			
			GUI.Label(new Rect(105, 0, 60, 20), "Entry");
            ingredientEntryCol = GUI.TextField(new Rect(105, 17, 60, 20), ingredientEntryCol, 50);
			
			GUI.Label(new Rect(170, 0, 60, 20), "Exit"); 
			ingredientExitCol = GUI.TextField(new Rect(170, 17, 60, 20), ingredientExitCol, 50);
			
			// The multi-ingredient option and the ';' hint appear only when multiboard is enabled
			// and more than one board exists. With MultiBoardValue at 1 they stay hidden even if
			// MultiboardEnabled is true.
			if(MultiboardEnabled && MultiBoardValue > 1) 
			{
				MultiIngredientEnable = GUI.Toggle(new Rect(100, 50, 110, 20), MultiIngredientEnable, "MultiIngEnable");
				GUI.Label(new Rect(5, 35, 250, 20), "Use  ;  to set exit point for other Boards");
			}
        }
        

        
		// The screen flags change here, but the rest of this pass still draws the objective
		// controls. The bird screen appears on the next pass.
		if (GUI.Button (new Rect (0, 300, 80, 20), "Bird")) {
			princessScreen = true;
			objectiveScreen = false;
			ringggScreen = false;
		}
        // The target score field is limited to 10 characters. Reset sets its text back to "1000".
        score = GUI.Toggle(new Rect(5, 100, 50, 20), score, "Score");
        if (score)
        {
            targetScore = GUI.TextField(new Rect(60, 100, 70, 20), targetScore, 10);
        }

		// Leaves this screen for the attack screen. Unlike the Bird button, it does not touch
		// ringggScreen.
		if (GUI.Button (new Rect (260, 300, 100, 20), "Boss")) {
			objectiveScreen = false;
			attackScreen = true;
		}
		
		// Jelly and stone are plain on/off objectives with no extra inputs.
		jelly = GUI.Toggle(new Rect(5, 60, 80, 20), jelly, "Jelly");
        stone = GUI.Toggle(new Rect(5, 80, 80, 20), stone, "Stone");

        order = GUI.Toggle(new Rect(5, 120, 80, 20), order, "Order");
        
		
        // The viewport is 150 pixels tall and the content is 400. The 14 rows, 25 pixels apart,
        // use 350 pixels, so the list scrolls.
        if (order)
        {
            int buttonheight = 0;
            int texheight = 0;
            scrollPosition = GUI.BeginScrollView(new Rect(5, 145, 180, 150), scrollPosition, new Rect(0, 0, 160, 400));
            // Orders and OrdersCount are indexed by order type rather than by row. The rows use 0
            // to 6, then 34, 54, 42, 43, 44, 52 and 53, so both lists need at least 55 entries.
            // Reset rebuilds them with OrdersNo entries, so OrdersNo must exceed 54 or these lines
            // throw.
            Orders[0] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[0], "Blue");
            if (Orders[0])
            {
                // Each count field takes up to 3 characters and sits at x 130 on the same row as
                // its toggle.
                OrdersCount[0] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[0], 3);
            }
            buttonheight = buttonheight + 25;
            Orders[1] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[1], "Orange");
            if (Orders[1])
            {
                OrdersCount[1] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[1], 3);
            }
            buttonheight = buttonheight + 25;
            Orders[2] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[2], "Purple");
            if (Orders[2])
            {
                OrdersCount[2] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[2], 3);
            }
            buttonheight = buttonheight + 25;
            Orders[3] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[3], "Yellow");
            if (Orders[3])
            {
                OrdersCount[3] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[3], 3);
            }
            buttonheight = buttonheight + 25;
            Orders[4] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[4], "Green");
            if (Orders[4])
            {
                OrdersCount[4] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[4], 3);
            }
            buttonheight = buttonheight + 25;
            Orders[5] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[5], "Red");
            if (Orders[5])
            {
                OrdersCount[5] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[5], 3);
            }
            buttonheight = buttonheight + 25;
            Orders[6] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[6], "Pink");
            if (Orders[6])
            {
                OrdersCount[6] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[6], 3);
            }
            buttonheight = buttonheight + 25;
            // From here the indices are not sequential and not in row order: index 54 is drawn
            // above 42. Rows go by the order of these calls, not by index.
            Orders[34] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[34], "SixLayer");
            if (Orders[34])
            {
                OrdersCount[34] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[34], 3);
            }
            buttonheight = buttonheight + 25;
			Orders[54] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[54], "Rock_1");
            if (Orders[54])
            {
                OrdersCount[54] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[54], 3);
            }
            buttonheight = buttonheight + 25;
			Orders[42] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[42], "Rock_2");
            if (Orders[42])
            {
                OrdersCount[42] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[42], 3);
            }
            buttonheight = buttonheight + 25;
			Orders[43] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[43], "jam");
            if (Orders[43])
            {
                OrdersCount[43] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[43], 3);
            }
            buttonheight = buttonheight + 25;
			
			// Only the label tells this row apart; it is stored at index 44 like any other order
			// type.
			Orders[44] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[44], "ReachGoal");
            if (Orders[44])
            {
                OrdersCount[44] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[44], 3);
            }
            buttonheight = buttonheight + 25;

			Orders[52] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[52], "Coin");
            if (Orders[52])
            {
                OrdersCount[52] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[52], 3);
            }
            buttonheight = buttonheight + 25;
			
			Orders[53] = GUI.Toggle(new Rect(0, buttonheight, 95, 20), Orders[53], "Popsicle");
            if (Orders[53])
            {
                OrdersCount[53] = GUI.TextField(new Rect(130, buttonheight, 25, 20), OrdersCount[53], 3);
            }
            // The last buttonheight step is not used afterward. It only keeps the pattern the same
            // for adding another row.
            buttonheight = buttonheight + 25;
						
			// The icons are drawn in a second pass at x 90, and texheight follows the same
			// 25-pixel step as buttonheight. The nth icon therefore lines up with the nth toggle
			// row. The 14 loads match the 14 rows, so adding or removing a row means changing both
			// sequences in the same place.
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_1",typeof(Texture2D)));
            texheight = texheight + 25;
            GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_2",typeof(Texture2D)));
            texheight = texheight + 25;
            GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_3",typeof(Texture2D)));
            texheight = texheight + 25;
            GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_4",typeof(Texture2D)));
            texheight = texheight + 25;
            GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_5",typeof(Texture2D)));
            texheight = texheight + 25;
            GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_6",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Candy_7",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/objSixLayer",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/objrockcandy",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Collectible",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/jam",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/Path",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/coin",typeof(Texture2D)));
            texheight = texheight + 25;
			GUI.DrawTexture(new Rect(90, texheight, 20, 20),(Texture2D)Resources.Load("ImagesForCreator/parachute",typeof(Texture2D)));
            texheight = texheight + 25;
			
        
            // This closes the BeginScrollView above and must stay inside the same if block so the
            // calls stay paired.
            GUI.EndScrollView();
        }
		
        // Restores every objective setting to its default in one frame. Several lists are
        // recreated with fixed lengths that other screens index into, so changing a length here
        // changes how many slots those screens can use.
        if (GUI.Button(new Rect(85, 300, 80, 20), "Reset"))
        {
            score = false;
            flower = false;
            boss1 = false;
            boss2 = false;
            boss3 = false;
            bossOnFire = false;
            ingredient = false;
            jelly = false;
            stone = false;
            
            //princess and rringg
            princess = false;
			ringggUsed = false;			
            // The princess position lists get 15 slots each, all "-1". The values are strings
            // because they are edited through text fields.
            princessX = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            princessY = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            princessRow = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            princessCol = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
			
			ringggX = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            ringggY = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            ringggRow = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            ringggCol = new List<string>() { "-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            // The ringgg candy id and count lists also get 15 slots, but they start as empty
            // strings rather than "-1".
            ringggCandyId = 	new List<string>() { string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty };
			ringggCandyCount = new List<string>() { string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty };
			
			
			// Every design slot defaults to custom (true), while both flip lists default to false,
			// all 15 entries long.
			customDesign = new List<bool>() {true,true,true,true,true,true,true,true,true,true,true,true,true,true,true}; 
			customRinggg =  new List<bool>() {true,true,true,true,true,true,true,true,true,true,true,true,true,true,true}; 
			flipShape = new List<bool>() {false,false,false,false,false,false,false,false,false,false,false,false,false,false,false}; 
			fillPrincess = false;
            isPrincessObj = true;
			doubleLayerPrincess = false;
            

            order = false;
            
            specifyColorToDisplay = false;
            ColorToDisplay = new List<bool>() {false,false,false,false,false,false,false,false};
			ColorToDisplayProb = new List<string>() {"-1","-1","-1","-1","-1","-1","-1","-1"};
			// The lists are cleared and refilled rather than replaced, so any other reference to
			// them sees the reset. Nine inner lists of 8 entries each mean the probability editor
			// below supports boards 1 to 9.
			ColorToDisplay_new.Clear();
            ColorToDisplayProb_new.Clear();
			for(int cv = 0; cv<9; cv++)
            {
                ColorToDisplay_new.Add(new List<bool>() { false, false, false, false, false, false, false, false });
                ColorToDisplayProb_new.Add(new List<string>() { "-1", "-1", "-1", "-1", "-1", "-1", "-1", "-1" });
            }
			
			BossAttackIceCreamHealth = false;
			ColorToDisplayForBoss = new List<bool>() {false,false,false,false,false,false,false,false};
			ColorToDisplayProbForBoss = new List<string>() {"-1","-1","-1","-1","-1","-1","-1","-1"};

            rocket2x2Health = false;
            // The rocket health values are strings set to "0", and their toggles are turned off.
            rocket2x2HealthValue = "0";
            rocket3x3Health = false;
            rocket3x3HealthValue = "0";
            
            // Score target text returns to "1000", while the ingredient and diamond column fields
            // are emptied.
            targetScore = "1000";

            targetIngredient = string.Empty;
            ingredientExitCol = string.Empty;
            ingredientEntryCol = string.Empty;
            diamondExitCol = string.Empty;
            blueDiamondEntryCol = string.Empty;
            orangeDiamondEntryCol = string.Empty;
            purpleDiamondEntryCol = string.Empty;
            yellowDiamondEntryCol = string.Empty;
            greenDiamondEntryCol = string.Empty;
            redDiamondEntryCol = string.Empty;
            pinkDiamondEntryCol = string.Empty;
            // Both order lists are rebuilt with OrdersNo entries, all off with a count of "0".
            // This also sets their length, which the order rows above rely on.
            Orders.Clear();
            OrdersCount.Clear();
            for (int i = 0; i < OrdersNo; i++)
            {
                Orders.Add(false);
                OrdersCount.Add("0");
            }

            // The order probabilities get 7 entries, one fewer than the 8-entry color lists.
            OrdersProb = new List<string>() { "-1","-1","-1","-1","-1","-1","-1"};

            onFireOne = false;
            onFireTwo = false;
            totalMatchForOnFire = "0";
            isCone = false;
            // The cone lists hold 5 slots each, all "-1", fewer than the 15 used for princess,
            // ringgg and bears.
            coneX = new List<string>() { "-1", "-1", "-1", "-1" ,"-1"};
            coneY = new List<string>() { "-1", "-1", "-1", "-1" ,"-1"};
            coneRow = new List<string>() { "-1", "-1", "-1", "-1" ,"-1"};
            coneCol = new List<string>() { "-1", "-1", "-1", "-1" ,"-1"};
            coneVariationId = new List<string>() { "-1", "-1", "-1", "-1", "-1" };
			
			//bears
			bears = false;
			// The bear position lists get 15 "-1" slots, matching the princess lists, with flip
			// flags set to false.
			bearsX = new List<string>() {"-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            bearsY = new List<string>() {"-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            bearsRow = new List<string>() {"-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};
            bearsCol = new List<string>() {"-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1","-1"};	
			flipShapeBears = new List<bool>() {false,false,false,false,false,false,false,false,false,false,false,false,false,false,false}; 
			fillBears = false;
			doubleLayerBears = false;
        }
       
        // Returns to the block screen by clearing the other screen flags. It also moves the scroll
        // and container objects back to their starting positions, with candyScroll at x 10. It
        // restores layer, objectRoot and SelectedObjectText to their first-set values.
        if (GUI.Button(new Rect(170, 300, 80, 20), "Menu"))
        {
            //MENU
            candyScreen = false;
            blockScreen = true;
            moveCandyScreen = false;
            stickScreen = false;
            bugScreen = false;
            diamondScreen = false;
            objectiveScreen = false;
            personScreen = false;
            Goalpathwindow = false;
						blockScroll.transform.localPosition = new Vector3(0,0,0);
						candyScroll.transform.localPosition = new Vector3(10,0,0);
						BlockContainer.transform.localPosition = new Vector3(0,0,0);
						CandyContainer.transform.localPosition = new Vector3(0,0,0);
						ExtraContainer.transform.localPosition = new Vector3(0,0,0);
						
						// Layer is set to the fixed value 256 along with the switch back to
						// objectRoot1.
						layer = 256;
						objectRoot = objectRoot1;
						SelectedObjectText = SelectedObjectText1;
						idsTxt.transform.localPosition = new Vector3(0,0,0);
        }
		
		// These are the left edges of the probability column: toggles at 260 and their value
		// fields at 340.
		int initialXGUITexture = 260;
		int initialXGUITextField = 340;
		// While this toggle is on, the color probability controls edit the board chosen by
		// currentDisplayBoard_probability.
		specifyColorToDisplay = GUI.Toggle(new Rect(260, 5, 200, 20), specifyColorToDisplay, "Candy Color Probability");
		if(specifyColorToDisplay)
		{
			// The outer index is the board number minus one, so board 2 edits
			// ColorToDisplay_new[1]. Inner indices 1 to 7 are the seven colors, and index 0 is
			// never drawn here. currentDisplayBoard_probability must be at least 1 and no more
			// than the list count, which Reset sets to 9.
			ColorToDisplay_new[currentDisplayBoard_probability - 1][1] = GUI.Toggle(new Rect(initialXGUITexture, 25, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][1], "Blue");
			// The probability field appears only for enabled colors and takes up to 2 characters,
			// so entries run up to two digits.
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][1]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][1] = GUI.TextField(new Rect(initialXGUITextField, 25, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][1], 2);}
			
			ColorToDisplay_new[currentDisplayBoard_probability - 1][2] = GUI.Toggle(new Rect(initialXGUITexture, 45, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][2], "Orange");
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][2]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][2] = GUI.TextField(new Rect(initialXGUITextField, 45, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][2], 2);}
			
			ColorToDisplay_new[currentDisplayBoard_probability - 1][3] = GUI.Toggle(new Rect(initialXGUITexture, 65, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][3], "Perple");
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][3]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][3] = GUI.TextField(new Rect(initialXGUITextField, 65, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][3], 2);}
			
			ColorToDisplay_new[currentDisplayBoard_probability - 1][4] = GUI.Toggle(new Rect(initialXGUITexture, 85, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][4], "Yellow");
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][4]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][4] = GUI.TextField(new Rect(initialXGUITextField, 85, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][4], 2);}
			
			ColorToDisplay_new[currentDisplayBoard_probability - 1][5] = GUI.Toggle(new Rect(initialXGUITexture, 105, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][5], "Green");
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][5]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][5] = GUI.TextField(new Rect(initialXGUITextField, 105, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][5], 2);}
			
			ColorToDisplay_new[currentDisplayBoard_probability - 1][6] = GUI.Toggle(new Rect(initialXGUITexture, 125, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][6], "Red");
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][6]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][6] = GUI.TextField(new Rect(initialXGUITextField, 125, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][6], 2);}
			
			ColorToDisplay_new[currentDisplayBoard_probability - 1][7] = GUI.Toggle(new Rect(initialXGUITexture, 145, 80, 20), ColorToDisplay_new[currentDisplayBoard_probability - 1][7], "Pink");
			if(ColorToDisplay_new[currentDisplayBoard_probability - 1][7]){ColorToDisplayProb_new[currentDisplayBoard_probability - 1][7] = GUI.TextField(new Rect(initialXGUITextField, 145, 25, 17), ColorToDisplayProb_new[currentDisplayBoard_probability - 1][7], 2);}
			
			// The board selector appears only when there is more than one board. With a single
			// board, the editor stays on whatever board is current.
			if(MultiBoardValue > 1)
			{
				// The result of this TextField is thrown away, so typing into it has no effect; it
				// only shows the board number.
				GUI.TextField(new Rect(320, 165, 20, 20), ""+currentDisplayBoard_probability,1);
				if (GUI.Button(new Rect(270, 165, 40, 20), "Pre"))
				{       
					currentDisplayBoard_probability--;
					// Pre decrements and then clamps to 1, so pressing it on board 1 stays on
					// board 1.
					currentDisplayBoard_probability = currentDisplayBoard_probability<=1? 1 : currentDisplayBoard_probability;
				}
				
				if (GUI.Button(new Rect(360, 165, 40, 20), "Next"))
				{       
					currentDisplayBoard_probability++;
					// Next clamps to MultiBoardValue. With 3 boards, pressing Next on board 3
					// gives 4, which is clamped back to 3.
					currentDisplayBoard_probability = currentDisplayBoard_probability>=MultiBoardValue? MultiBoardValue : currentDisplayBoard_probability;
				}
			}
		}
		
		// The OnFire energy fields appear in a 220 by 90 viewport over 200 by 220 of content, so
		// the seven energy rows and the edge settings scroll.
		bossOnFire = GUI.Toggle(new Rect(260, 185, 80, 20), bossOnFire, "OnFire");
		if(bossOnFire)
        {

            scrollPosition5 = GUI.BeginScrollView(new Rect(260, 200, 220, 90), scrollPosition5, new Rect(0, 0, 200, 220));

            GUI.Label(new Rect(0, 5, 50, 20), "Stripe --");
            // Each energy value is free text of up to 999 characters and is not checked here.
            stripeHEnergy = GUI.TextField(new Rect(70, 5, 125, 18), stripeHEnergy, 999);
            GUI.Label(new Rect(0, 25, 50, 20), "Stripe |");
            stripeVEnergy = GUI.TextField(new Rect(70, 25, 125, 18), stripeVEnergy, 999);
            GUI.Label(new Rect(0, 45, 50, 20), "Stripe \\");
            stripeLEnergy = GUI.TextField(new Rect(70, 45, 125, 18), stripeLEnergy, 999);
            GUI.Label(new Rect(0, 65, 50, 20), "Stripe /");
            stripeREnergy = GUI.TextField(new Rect(70, 65, 125, 18), stripeREnergy, 999);
            GUI.Label(new Rect(0, 85, 50, 20), "Bomb");
            bombEnergy = GUI.TextField(new Rect(70, 85, 125, 18), bombEnergy, 999);
            GUI.Label(new Rect(0, 105, 50, 20), "Rainbow"); 
            rainbowEnergy = GUI.TextField(new Rect(70, 105, 125, 18), rainbowEnergy, 999);
            GUI.Label(new Rect(0, 125, 50, 20), "Combination"); 
            combEnergy = GUI.TextField(new Rect(70, 125, 125, 18), combEnergy, 999);
            
			// The edge match probability is stored as one raw string. The label below shows the
			// format it expects, and nothing here parses or checks it.
			MatchProbForEdgeBlocks = GUI.TextField(new Rect(0, 145, 195, 18), MatchProbForEdgeBlocks, 999);
			GUI.Label(new Rect(10,160, 150, 40), "EdgeMatchProb. \n e.g. 1_2,3_4|2_3,...");

			// RandomBlocks is a separate flag stored next to the edge probability string.
			MatchProbForEdgeBlocksRandom = GUI.Toggle(new Rect(10, 190, 120, 20), MatchProbForEdgeBlocksRandom, "RandomBlocks");

            GUI.EndScrollView();
        }
     }   
 }
