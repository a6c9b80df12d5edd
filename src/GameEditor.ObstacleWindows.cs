/*
 * Draws the IMGUI window bodies the level editor uses to set up obstacles: birds, big bombs,
 * decorative items, rockets and boss choice. Each window method is called with a window ID on
 * every GUI pass and reads and writes shared string arrays, toggles and screen flags of the
 * partial class. Turning on a window's top toggle shows its input rows; turning it off hides them.
 * Each Back button sets the screen flags back to the objective screen, then resets that obstacle's
 * board preview and restarts its drawing coroutine when the obstacle is enabled. The bird window
 * also builds or clears an inner grid and, with multiboard on, pages between boards.
 */
using DG.Tweening;
using System;
using UnityEngine;

public partial class GameEditor : MonoBehaviour
{
    #region Editor-standalone
    void princessWindow(int windowID)
    {
        // Assigning inside the condition stores the toggle state on every pass and branches on it
        // in the same step, so the rows vanish the moment the box is unticked.
        if (princess = GUI.Toggle(new Rect(5, 2, 70, 20), princess, "Bird"))
        {
            GUI.Label(new Rect(10, 25, 30, 20), "Row");
            GUI.Label(new Rect(45, 25, 30, 20), "Col");

            // The viewport is 120 tall but the content is 350 tall, so only about six 20-pixel
            // rows show before the list scrolls.
            birdSCrollPosition = GUI.BeginScrollView(new Rect(0, 45, 200, 120), birdSCrollPosition, new Rect(10, 40, 200, 350), GUIStyle.none, GUI.skin.verticalScrollbar);
            for (int i = 0; i < totalAvailablePrincess; i++)
            {
                // Row and column entries are kept as text capped at two characters.
                princessX[i] = GUI.TextField(new Rect(20, y, 20, 20), princessX[i], 2);
                princessY[i] = GUI.TextField(new Rect(55, y, 20, 20), princessY[i], 2);
                flipShape[i]= GUI.Toggle(new Rect(80, y, 40, 20), flipShape[i], "Flip");
                GUI.Label(new Rect(130, y, 60, 20), "Shape");
                // The chained assignment copies the one shape entry into both the row and column
                // arrays; only the row array is shown and edited.
                princessRow[i] = princessCol[i] = GUI.TextField(new Rect(170, y, 20, 20), princessRow[i], 2);

                // Row i is drawn at 40 + 20·i once y starts at 40, for example row 3 at 100.
                y += 20;
            }
            GUI.EndScrollView();
            
            GUI.Label(new Rect(210, 45, 250, 20), "For Row ID");

            // Each board spans nine row IDs, so board q covers (q-1)·9 to (q-1)·9+8: B_1 is 0-8
            // and B_2 is 9-17.
            int rID = 60, s = 0, e = 8;
            for(int q = 1; q <= MultiBoardValue; q++)
            {
                GUI.Label(new Rect(205, rID, 250, 20), "B_"+q+" : " + s + " - " + e);
                s += 9;
                e += 9;
                rID += 15;
            }
            
            // y is a field, so it must go back to 40 after the rows are drawn; otherwise each pass
            // would push the rows further down.
            y = 40;
            fillPrincess = GUI.Toggle(new Rect(80, -3, 80, 15), fillPrincess, "Fill Space");
            isPrincessObj = GUI.Toggle(new Rect(80, 12, 80, 15), isPrincessObj , "Objective");
            doubleLayerPrincess = GUI.Toggle(new Rect(80, 28, 100, 15), doubleLayerPrincess, "Double Layer");

            // The flag makes the inner grid get built once when the window opens with birds
            // enabled, not on every GUI pass.
            if (!gridGenerated)
            {
                gridGenerated = true;
                GenerateInnerGrid(currentDisplayBirdWindow);
            }
            // Clears the bird preview for the displayed board and draws it again from the current
            // entries.
            if (GUI.Button(new Rect(210, 25, 50, 15), "check"))
            {
                resetVisualBird(currentDisplayBirdWindow);

                if (princess)
                    StartCoroutine(setBirdVisually(currentDisplayBirdWindow));
            }
        }
        else
        {
            // Unticking birds removes the inner grid once and lowers the flag so it can be built
            // again later.
            if (gridGenerated)
            {
                gridGenerated = false;
                ClearInnerGrid();
            }
        }
        // Leaving the window removes the inner grid, redraws the preview starting from index 0 and
        // returns paging to board 1.
        if (GUI.Button(new Rect(210, 2, 50, 15), "Back"))
        {
            objectiveScreen = true;
            princessScreen = false;
            ringggScreen = false;

            if(gridGenerated)
            {
                gridGenerated = false;
                ClearInnerGrid();
            }
            resetVisualBird(0);
            if (princess)
                StartCoroutine(setBirdVisually(0));

            // Setting both counters to 1 keeps the change check below from firing a rebuild on the
            // next pass.
            currentDisplayBirdWindow = birdLastWindow = 1;
        }

        // Paging controls only appear when multiboard is on and there is more than one board.
        if(MultiboardEnabled && MultiBoardValue > 1)
        {
            if (GUI.Button(new Rect(10, 175, 40, 20), "Pre"))
            {
                --currentDisplayBirdWindow;
                // Clamps at the first board, so Pre on board 1 gives 0, which becomes 1 again.
                currentDisplayBirdWindow = currentDisplayBirdWindow <= 1 ? 1 : currentDisplayBirdWindow;
                
                // Relabels the nine row markers R0-R8 with global row IDs; on board 3 they read 18
                // to 26.
                for (int i = 0; i < 9; ++i)
                    InnerGridID.transform.Find("R" + i).GetComponent<TextMesh>().text = (i + (currentDisplayBirdWindow - 1) * 9).ToString();
                
            }
            if (GUI.Button(new Rect(130, 175, 40, 20), "Next"))
            {
                ++currentDisplayBirdWindow;
                // Clamps at the last board, so Next on the last board stays there.
                currentDisplayBirdWindow = currentDisplayBirdWindow >= MultiBoardValue ? MultiBoardValue : currentDisplayBirdWindow;
                
                for (int i = 0; i < 9; ++i)
                    InnerGridID.transform.Find("R" + i).GetComponent<TextMesh>().text = (i + (currentDisplayBirdWindow - 1) * 9).ToString();
                
            }
            // A red copy of the text field style is made on each pass. The field's return value is
            // discarded, so the board number is display only and typing into it has no effect.
            GUIStyle redColor = new GUIStyle(GUI.skin.textField);
            redColor.normal.textColor = Color.red;
            GUI.TextField(new Rect(80, 175, 20, 20), currentDisplayBirdWindow.ToString(), 3, redColor);

            // Comparing against the last board shown makes the grid rebuild once per page change
            // rather than on every pass.
            if(birdLastWindow != currentDisplayBirdWindow)
            {
                OnBirdBoardChange();
                birdLastWindow = currentDisplayBirdWindow;
            }
        }

        // The palette content is 1200 wide; the eleven drawn birds at 100-pixel spacing need 1100.
        BirdSelectionWindow = GUI.BeginScrollView(new Rect(0, 230, 500, 90), BirdSelectionWindow, new Rect(0, 0, 1200, 90));
        // Only the indices listed in the draw check below get an image; the others are skipped
        // without moving xPos.
        for (int i = 1; i <= 22; ++i)
        {
            int height = 80, width = 70;

            if (i == 1 || i == 11 || i == 21)
            {
                height = width = 48;
            }
            else if (i == 2 || i == 3 || i == 15 || i == 20 || i == 22)
            {
                height = width = 64;
            }
            else if (i == 4)
            {
                height = 64;
                width = 24;
            }
            else if (i == 7)
            {
                height = 48;
                width = 64;
            }
            else if (i == 6)
            {
                height = 64;
                width = 32;
            }

            if (i == 1 || i == 2 || i == 3 || i == 4 || i == 6 || i == 7 || i == 11 || i == 15 || i == 20 || i == 21 || i == 22)
            {
                // The first size argument is the rect's width, so bird 4 is drawn 64 wide and 24
                // tall, and bird 7 48 wide and 64 tall.
                GUI.DrawTexture(new Rect(xPos, 10, height, width), (Texture2D)Resources.Load("ImagesForCreator/BirdImages/bird_" + i, typeof(Texture2D)));
                GUI.Label(new Rect(xPos + 15, -5, 150, 20), i.ToString());

                xPos += 100;
            }
        }
        // xPos is a field shared across passes, so it is reset after the scroll loop or the
        // palette would drift right.
        xPos = 0;
        GUI.EndScrollView();
    }

    /// <summary>
    /// Rebuilds the inner grid for the board now shown: it hides the InnerGridID object, destroys
    /// every child of the container and generates a new grid for currentDisplayBirdWindow.
    /// </summary>
    void OnBirdBoardChange()
    {
        InnerGridID.SetActive(false);

        foreach (Transform child in InnerGridContainer.transform)
            Destroy(child.gameObject);

        GenerateInnerGrid(currentDisplayBirdWindow);
    }

    void ringggWindow(int windowID)
    {
        if (ringggUsed = GUI.Toggle(new Rect(5, 2, 70, 20), ringggUsed, "Big bomb"))
        {
            GUI.Label(new Rect(55, 20, 30, 20), "Row");
            GUI.Label(new Rect(105, 20, 30, 20), "Col");

            for (int i = 0; i < totalAvailableRing; i++)
            {
                GUI.Label(new Rect(5, y, 70, 20), "Place");
                ringggX[i] = GUI.TextField(new Rect(55, y, 20, 20), ringggX[i], 2);
                ringggY[i] = GUI.TextField(new Rect(105, y, 20, 20), ringggY[i], 2);
                GUI.Label(new Rect(150, y, 60, 20), "Shape");
                // The shape entry is copied into both the column and row arrays, as in the bird
                // window.
                ringggCol[i] = ringggRow[i] = GUI.TextField(new Rect(195, y, 30, 20), ringggRow[i], 2);

                // Color IDs and counts allow up to 50 characters each, enough to hold several
                // values in one entry.
                ringggCandyId[i] = GUI.TextField(new Rect(240, y, 80, 20), ringggCandyId[i], 50);
                ringggCandyCount[i] = GUI.TextField(new Rect(330, y, 80, 20), ringggCandyCount[i], 50);
                y += 30;
            }
            // Resets the shared y after 30-pixel rows so the next pass starts at 40 again.
            y = 40;
            GUI.Label(new Rect(265, 20, 50, 20), "Colors");
            GUI.Label(new Rect(355, 20, 50, 20), "Counts");
            GUI.Label(new Rect(355, -5, 150, 20), "shape 1 - 6 bombs");
            GUI.Label(new Rect(355, 5, 150, 20), "shape 2 - 9 bombs");

            // These locals hide the xPos field, so the candy legend leaves the bird palette
            // position untouched; candies 1-7 are drawn 50 pixels apart.
            int xPos = 55;
            int yPos = 250;

            for (int i = 1; i <= 7; i++)
            {
                GUI.Label(new Rect(xPos, yPos, 150, 20), "" + i);
                GUI.DrawTexture(new Rect(xPos - 5, yPos + 20, 20, 20), (Texture2D)Resources.Load("ImagesForCreator/Candy_" + i, typeof(Texture2D)));
                xPos += 50;
            }
        }

        // Back redraws the big bomb preview only when big bombs are enabled.
        if (GUI.Button(new Rect(345, 295, 80, 20), "Back"))
        {
            objectiveScreen = true;
            princessScreen = false;
            ringggScreen = false;
            resetVisualRinggg();

            if (ringggUsed)
                StartCoroutine(setRingggVisually());
        }
    }

    void coneWindow(int windowID)
    {
        if (isCone = GUI.Toggle(new Rect(5, 0, 70, 20), isCone, "Decorative"))
        {
            // The preview appears only when the first entry has a shape and a variation that are
            // neither empty nor "-1". The resource name is built from them, so shape 2 with
            // variation 3 loads Delicious2_3.
            if (coneRow[0] != string.Empty && coneVariationId[0] != string.Empty && coneRow[0]!="-1" && coneVariationId[0]!="-1")
            {
                GUI.DrawTexture(new Rect(340, 190, 120, 75), (Texture2D)Resources.Load("ImagesForCreator/Delicious" + coneRow[0] + "_" + coneVariationId[0], typeof(Texture2D)));
            }

            // This frame is drawn after the preview, so it is layered on top of it and encloses
            // it.
            GUI.DrawTexture(new Rect(320, 180, 160, 95), (Texture2D)Resources.Load("ImagesForCreator/case0", typeof(Texture2D)));
            
            // The reference grid shows two variations for shapes 1 and 4 and four for shapes 2 and
            // 3.
            GUI.DrawTexture(new Rect(50, 170, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious1_1", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(130, 170, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious1_2", typeof(Texture2D)));

            GUI.DrawTexture(new Rect(50, 200, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious2_1", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(130, 200, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious2_2", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(205, 200, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious2_3", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(280, 200, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious2_4", typeof(Texture2D)));

            GUI.DrawTexture(new Rect(50, 230, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious3_1", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(130, 230, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious3_2", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(205, 230, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious3_3", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(280, 230, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious3_4", typeof(Texture2D)));

            GUI.DrawTexture(new Rect(50, 258, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious4_1", typeof(Texture2D)));
            GUI.DrawTexture(new Rect(130, 258, 35, 30), (Texture2D)Resources.Load("ImagesForCreator/Delicious4_2", typeof(Texture2D)));

            GUI.Label(new Rect(0,170, 50, 20), "shape1");
            GUI.Label(new Rect(0,200, 50, 20), "shape2");
            GUI.Label(new Rect(0,230, 50, 20), "shape3");
            GUI.Label(new Rect(0,258, 50, 20), "shape4");

            GUI.Label(new Rect(50,150, 50, 20), "V_ID 1");
            GUI.Label(new Rect(130,150, 50, 20), "V_ID 2");
            GUI.Label(new Rect(205,150, 50, 20), "V_ID 3");
            GUI.Label(new Rect(280,150, 50, 20), "V_ID 4");

            GUI.Label(new Rect(55, 20, 30, 20), "Row");
            GUI.Label(new Rect(105, 20, 30, 20), "Col");

            GUI.Label(new Rect(50, 285, 300, 20), "(Shape 1=4Sc, 2=3Sc, 3=2Sc, 4=1Sc)");
            GUI.Label(new Rect(50, 300, 300, 20), "(ID 1=1st, 2=2nd, 3=3rd, 4=4th Variation)");

            // The decorative window always shows five rows and uses its own cone_Y offset instead
            // of the shared y.
            for (int i = 0; i < 5; i++)
            {
                GUI.Label(new Rect(5, cone_Y, 70, 20), "Place");
                coneX[i] = GUI.TextField(new Rect(55, cone_Y, 20, 20), coneX[i], 2);
                coneY[i] = GUI.TextField(new Rect(105, cone_Y, 20, 20), coneY[i], 2);
                GUI.Label(new Rect(210, cone_Y, 60, 20), "Shape");
                GUI.Label(new Rect(350, cone_Y, 60, 20), "ID");
                coneCol[i] = coneRow[i] = GUI.TextField(new Rect(255, cone_Y, 30, 20), coneRow[i], 2);
                coneVariationId[i] = GUI.TextField(new Rect(370, cone_Y, 30, 20), coneVariationId[i], 2);
                cone_Y += 20;
            }
            // Resets cone_Y after the rows so each pass starts them at 40 again.
            cone_Y = 40;
        }

        // Besides going back, this also clears the rocket and decorative screen flags before
        // redrawing the decorative preview.
        if (GUI.Button(new Rect(340, 295, 80, 20), "Back"))
        {
            objectiveScreen = true;
            princessScreen = false;
            bearsScreen = false;
            coneScreen = false;
            resetVisualCone();

            if (isCone)
                StartCoroutine(setConeVisually());
        }
    }

    void bearsWindow(int windowID)
    {
        if (bears = GUI.Toggle(new Rect(5, 0, 70, 20), bears, "Rockets"))
        {
            GUI.Label(new Rect(45, 20, 30, 20), "Row");
            GUI.Label(new Rect(95, 20, 30, 20), "Col");

            GUI.Label(new Rect(200, 20, 60, 20), "Shape");
            for (int i = 0; i < totalAvailableBears; i++)
            {
                GUI.Label(new Rect(5, y, 70, 20), "Place");
                bearsX[i] = GUI.TextField(new Rect(45, y, 20, 20), bearsX[i], 2);
                bearsY[i] = GUI.TextField(new Rect(95, y, 20, 20), bearsY[i], 2);
                flipShapeBears[i] = GUI.Toggle(new Rect(130, y, 40, 20), flipShapeBears[i], "Flip");
                // As in the other windows, the shape entry is written to both the column and row
                // arrays.
                bearsCol[i] = bearsRow[i] = GUI.TextField(new Rect(200, y, 30, 20), bearsRow[i], 2);
                y += 20;
            }
            // Resets the shared y so the next pass starts the rocket rows at 40.
            y = 40;
            GUI.Label(new Rect(300, -5, 150, 20), "shape 1 - 3 x 3 rockets");
            GUI.Label(new Rect(300, 5, 150, 20), "shape 2 - 2 x 2 rockets");
            GUI.Label(new Rect(300, 15, 150, 20), "shape 3 - Rotated 3 x 3 rockets");
            GUI.Label(new Rect(300, 25, 150, 20), "shape 4 - Rotated 2 x 2 rockets");

            // Swaps this window's screen flag for the attack screen flag.
            if (GUI.Button(new Rect(340, 240, 100, 20), "Attacks Prob."))
            {
                bearsScreen = false;
                attackScreen = true;
            }

        }
        if (GUI.Button(new Rect(340, 285, 80, 20), "Back"))
        {
            objectiveScreen = true;
            princessScreen = false;
            bearsScreen = false;
            resetVisualBear();

            if (bears)
                StartCoroutine(setBearVisually());
        }
    }

    /// <summary>
    /// Each enabled boss clears the other two toggles, so at most one stays on once the checks
    /// finish. A newly clicked box wins because its toggle returns true and later checks clear the
    /// rest. Its button opens that boss's screen, and its health entry takes up to three
    /// characters.
    /// </summary>
    void BossSelectWindow(int windowID)
    {
        if (boss1 = GUI.Toggle(new Rect(5, 5, 50, 20), boss1, "Boss1"))
        {
            boss2 = boss3 = false;
            if (GUI.Button(new Rect(130, 5, 170, 20), "Boss1"))
            {
                boss1Screen = true;
                attackScreen = false;
            }
            boss1HealthCount = GUI.TextField(new Rect(70, 5, 50, 20), boss1HealthCount, 3);
        }
        if (boss2 = GUI.Toggle(new Rect(5, 30, 50, 20), boss2, "Boss2"))
        {
            boss1 = boss3 = false;
            if (GUI.Button(new Rect(130, 30, 170, 20), "Boss2"))
            {
                boss2Screen = true;
                attackScreen = false;
            }
            boss2HealthCount = GUI.TextField(new Rect(70, 30, 50, 20), boss2HealthCount, 3);
        }
        if (boss3 = GUI.Toggle(new Rect(5, 55, 50, 20), boss3, "Boss3"))
        {
            boss1 = boss2 = false;
            if (GUI.Button(new Rect(130, 55, 170, 20), "Boss3"))
            {
                boss3Screen = true;
                attackScreen = false;
            }
            boss3HealthCount = GUI.TextField(new Rect(70, 55, 50, 20), boss3HealthCount, 3);
        }

        // Clears the attack flag and returns to the objective screen without changing the boss
        // choice.
        if (GUI.Button(new Rect(340, 285, 80, 20), "Back"))
        {
            attackScreen = false;
            objectiveScreen = true;
            princessScreen = false;
            bearsScreen = false;
        }
    }

    /// <summary>
    /// Each boss window ignores its window ID and hands off to the shared BossWindow, passing its
    /// boss number.
    /// </summary>
    void Boss1Window(int windowID)
    {
        BossWindow(1);
    }

    void Boss2Window(int windowID)
    {
        BossWindow(2);
    }

    void Boss3Window(int windowID)
    {
        BossWindow(3);
    }

    #endregion Editor-standalone

}
