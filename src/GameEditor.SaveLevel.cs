/*
 * Builds a level XML file from the editor's current state and saves it under
 * Application.persistentDataPath. SaveThisLevel parses a bundled template and walks the Block_i_j
 * and Candy_i_j children of BlockContainer and CandyContainer row by row. This writes the tile and
 * candy tags and totals the jelly, stone, flower and jam tiles. It then appends one element for
 * each enabled feature from the GameEditor fields, filling in defaults for empty settings. Flags
 * raised while scanning the grid, the top-spawn list and the surprise lists decide which counter
 * elements are written later, so the sections must run in this order. Several editor fields are
 * rewritten with defaults, or cleared, as a side effect of saving.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public partial class GameEditor : MonoBehaviour {
    
    /// <summary>
    /// NoOfRows and NoOfColumns are parsed with int.Parse wherever they are used, so both must hold
    /// integer text. Every Block_i_j and Candy_i_j child inside that range must exist, or Find
    /// returns null and reading its tag throws. Many list fields are indexed by fixed positions
    /// further down: top up to 61 entries, cone arrays with five slots, colour flags up to index 7.
    /// Those collections must be at least that long before this is called.
    /// </summary>
    private void SaveThisLevel() {
        // These flags are raised while scanning grid candies, the top-spawn list, positive
        // surprises and power-block powers. They are read near the end to decide whether
        // BombCounter, RockCounter, negBugMove, MultiMatch, ColorBlast, Partypack, TimeAddValue
        // and MoveAddValue are written. Those checks therefore have to stay below every place that
        // can set a flag.
        bool foundBomb = false;
        bool foundRock = false;
        bool foundSpecialObject = false;
        bool foundCloneBlock = false;
        bool foundFreezeBlock = false;
        bool foundPartypack = false;
        bool foundLockAndKey = false;
        bool foundextraTime = false;
        bool foundextraMove = false;
        bool foundextraMoveWinterTop = false;
        bool foundLevelJelly = false;
        
        // With no children in BlockContainer the whole method does nothing: no file is written and
        // no field is changed.
        if (BlockContainer.transform.childCount > 0) {
            // The level number becomes part of the file name when LevelName is empty. A value of
            // zero or less is raised to 1 so the save goes to Level-1.xml rather than Level-0.xml
            // or a negative name.
            if (UserProfile.CurrentLevel <= 0) {
                UserProfile.SetCurrentLevel(1);
            }

            // An empty or zero limit becomes 25 and is stored back in the field. Later, depending
            // on moves, the same text is written as NoOfMoves or as TotalTime.
            if (moveORtime.Equals(string.Empty) || moveORtime.Equals("0")) {
                moveORtime = "25";
            }

            // The template must already contain root children named Block, Candy, NoOfColors,
            // Mode, Objectives and Star, because the code sets their Value or adds to them
            // directly, and a missing one throws NullReferenceException. The empty XDocument
            // created here is replaced at once by the parsed template. Parsing relies on the
            // loaded asset's ToString returning the XML text, as a TextAsset does.
            XDocument document = new XDocument();
            // Loading from a file, you can also load from a stream
            document = XDocument.Parse(Resources.Load("Xmls/Levels/LevelTemplate").ToString());

            string candyID = string.Empty;
            string blockID = string.Empty;

            // Tile tags in these lists add to the objective totals for each cell. A tag in
            // Layer1Top adds one jelly and Layer2Top adds two, while the four stone lists add one
            // to four stones. The lists overlap with each other: tag 4 is in both Layer1Top and
            // Layer4Stone, so a single tile with tag 4 counts one jelly and four stones.
            IList<int> Layer1Top = new List<int>() 
            { 4, 7, 10, 13, 19, 22, 25, 28, 31, 37, 40, 43, 45 };
            IList<int> Layer2Top = new List<int>()
            { 
                 3, 6, 9, 12, 18, 21, 24, 27, 30, 36, 39, 42, 44
            };
            IList<int> Layer1Stone = new List<int>()
            { 
                 12, 13, 14, 30, 31, 32
            };
            IList<int> Layer2Stone = new List<int>()
            { 
                 9, 10, 11, 27, 28, 29
            };
            IList<int> Layer3Stone = new List<int>()
            { 
                 6, 7, 8, 24, 25, 26
            };
            IList<int> Layer4Stone = new List<int>()
            { 
                 3, 4, 5, 21, 22, 23
            };

            // The totals cover the whole grid. The jelly, stone and flower totals reach the file
            // only when their objective flag is on. totalJamCount supplies the default count for
            // order 43 further down.
            int totalJellyCount = 0;
            int totalStoneCount = 0;
            int totalFlowerCount = 0;
            int totalJamCount = 0;

            // jamBlock collects the cells whose Block_Jam renderer is enabled, as row_col pairs
            // joined by semicolons, for example 0_2;3_1. edgeBlocks is built the same way later
            // from the EdgeBlocks list.
            string jamBlock = string.Empty;
            string edgeBlocks = string.Empty;
            Transform levelBlock = null;

            //rearrange candy on blocks and store it in the template file
            for (int i = 0; i < int.Parse(NoOfRows); i++) {
                // temp1 and temp2 hold one row of tile tags and candy tags as comma-separated
                // text. Each row becomes one BlockTag and one CandyTag element, so the order of
                // those elements in the file follows the row order from 0 upward.
                string temp1 = string.Empty;
                string temp2 = string.Empty;

                for (int j = 0; j < int.Parse(NoOfColumns); j++) {
                    // Tile tags must be integer text because every count check below parses them.
                    // Worked example: a row with tags 1, 4, 3 gives BlockTag 1,4,3. Tags 4 and 3
                    // are above 2, so totalJamCount grows by 2. Tag 4 adds one jelly and four
                    // stones. Tag 3 is in Layer2Top and Layer4Stone, so it adds two jellies and
                    // four stones. The row therefore contributes 3 jelly and 8 stone.
                    blockID = BlockContainer.transform.Find("Block_" + i.ToString() + "_" + j.ToString()).tag;
                    temp1 += blockID;
                    levelBlock = BlockContainer.transform.Find("Block_" + i.ToString() + "_" + j.ToString());
                    if (int.Parse(blockID) > 2) {
                        totalJamCount++;
                    }

                    // The jam list is decided by the Block_Jam child's Renderer rather than by the
                    // tag, so every block must have that child. The first match is written without
                    // a leading semicolon and later matches with one.
                    if (levelBlock.Find("Block_Jam").GetComponent<Renderer>().enabled) {
                        string fetchJam = ";" + i + "_" + j;
                        if (jamBlock == string.Empty) {
                            fetchJam = i + "_" + j;
                        }
                        jamBlock = jamBlock + string.Empty + fetchJam;
                    }

                    //Counting a tags for jelly counts
                    if (Layer1Top.Contains(int.Parse(blockID))) {
                        totalJellyCount++;
                    }
                    //Counting a tags for jelly counts, which is in Layer2 of Level Editor
                    if (Layer2Top.Contains(int.Parse(blockID))) {
                        totalJellyCount += 2;
                    }
                    //Counting a tags for stone counts, which is in Layer1 of Level Editor
                    if (Layer1Stone.Contains(int.Parse(blockID))) {
                        totalStoneCount++;
                    }
                    //Counting a tags for stone counts, which is in Layer2 of Level Editor
                    if (Layer2Stone.Contains(int.Parse(blockID))) {
                        totalStoneCount += 2;
                    }
                    //Counting a tags for stone counts, which is in Layer3 of Level Editor
                    if (Layer3Stone.Contains(int.Parse(blockID))) {
                        totalStoneCount += 3;
                    }
                    //Counting a tags for stone counts, which is in Layer4 of Level Editor
                    if (Layer4Stone.Contains(int.Parse(blockID))) {
                        totalStoneCount += 4;
                    }
                    //Counting a tags for flower counts
                    if (blockID == "48") {
                        totalFlowerCount++;
                    }

                    candyID = CandyContainer.transform.Find("Candy_" + i.ToString() + "_" + j.ToString()).tag;
                    temp2 += candyID;

                    // Candy tags are compared as text to raise feature flags: 16 bomb, 12 rock, 17
                    // extra time, 18 extra move, 21 to 27 clone block, 28 to 34 special object, 52
                    // or 54 level jelly, 99 party pack. Only the first matching branch applies to
                    // a cell. Any other tag just goes into CandyTag.
                    if (candyID == "16") {
                        foundBomb = true;
                    } else if (candyID == "12") {
                        foundRock = true;
                    } else if (candyID == "17") {
                        foundextraTime = true;
                    } else if (candyID == "18") {
                        foundextraMove = true;
                    } else if (candyID == "21" || candyID == "22" || candyID == "23" || candyID == "24" ||
                               candyID == "25" || candyID == "26" || candyID == "27") {
                        foundCloneBlock = true;
                    } else if (candyID == "28" || candyID == "29" || candyID == "30" || candyID == "31" ||
                        candyID == "32" || candyID == "33" || candyID == "34") {
                        foundSpecialObject = true;
                    } else if (candyID == "52" || candyID == "54") {
                        foundLevelJelly = true;
                    } else if (candyID == "99") {
                        foundPartypack = true;
                    }
                    // A comma follows every cell except the one in the last column. A three-column
                    // row therefore reads a,b,c with no trailing comma.
                    if (j != int.Parse(NoOfColumns) - 1) {
                        temp1 += ",";
                        temp2 += ",";
                    }
                }
                // Rows are appended under the template's Block and Candy elements after any
                // children the template already holds there.
                XElement xblock = new XElement("BlockTag", temp1);
                document.Root.Element("Block").Add(xblock);
                xblock = new XElement("CandyTag", temp2);
                document.Root.Element("Candy").Add(xblock);
            }
            //storing jam blocks in template
            if (jamBlock != string.Empty) {
                document.Root.Add(new XElement("JamBlocks", jamBlock));
            }

            //storing colors to for candies in template
            if (Colors.Equals(string.Empty) || Colors.Equals("0")) {
                Colors = "7";
            }
            document.Root.Element("NoOfColors").Value = Colors;

            //storing objectives count in Template
            if (jelly) {
                document.Root.Add(new XElement("JellyObjectiveCount", totalJellyCount));
            }
            if (stone) {
                document.Root.Add(new XElement("StoneObjectiveCount", totalStoneCount));
            }
            if (flower) {
                document.Root.Add(new XElement("FlowerObjectiveCount", totalFlowerCount));
            }
            //storing remaining moves star to Template
            document.Root.Add(new XElement("IdealRemainingMoves", IdealRemainingMoves));
            //storing movement mode in Template
            if (moves) {
                document.Root.Element("Mode").Value = "Moves";
                document.Root.Add(new XElement("NoOfMoves", moveORtime));
            } else {
                document.Root.Element("Mode").Value = "Time";
                document.Root.Add(new XElement("TotalTime", moveORtime));
            }

            //storing princess candies rect info to template
            if (princess) {
                // A princess slot counts as unset when any of its X, Y, Row or Col is -1 or empty.
                // Such indexes go into prinIndex and are skipped in the second loop. The valid
                // slots are joined into parallel comma lists, so the nth value of PrincessBlockX,
                // PrincessBlockY, PrincessSizeRow, PrincessSizeCol and PrincessFlip all describe
                // the same princess.
                IList<int> prinIndex = new List<int>();
                string prinX = string.Empty;
                string prinY = string.Empty;
                string prinRow = string.Empty;
                string prinCol = string.Empty;
                string princessflip = string.Empty;
                for (int i = 0; i < totalAvailablePrincess; i++) {
                    if (princessX[i].Equals("-1") || princessY[i].Equals("-1") || princessRow[i].Equals("-1") || princessCol[i].Equals("-1") ||
                        princessX[i].Equals(string.Empty) || princessY[i].Equals(string.Empty) || princessRow[i].Equals(string.Empty)
                        || princessCol[i].Equals(string.Empty)) {
                        prinIndex.Add(i);
                    }
                }
                for (int i = 0; i < totalAvailablePrincess; i++) {
                    if (!prinIndex.Contains(i)) {
                        prinX = prinX + princessX[i] + ",";
                        prinY = prinY + princessY[i] + ",";
                        princessflip = princessflip + flipShape[i] + ",";
                        // For a custom design, the integer 10 is joined as text in front of the
                        // size. A row of 3 is therefore written as 103, and a plain design writes
                        // 3. customDesign is read at the slot index i.
                        if (customDesign[i]) {
                            prinRow = prinRow + 10 + princessRow[i] + ",";
                            prinCol = prinCol + 10 + princessCol[i] + ",";
                        } else {
                            prinRow = prinRow + princessRow[i] + ",";
                            prinCol = prinCol + princessCol[i] + ",";
                        }
                    }
                }
                // prinX is empty only when every slot was skipped. In that case nothing is written
                // and princess is switched off, which also makes the princess entry in Objectives
                // false below. Otherwise the trailing comma is cut from each list, and
                // totalPrincess is the number of X entries; for example, 4,7 gives 2.
                if (prinX.Length > 0) {
                    prinX = prinX.Substring(0, prinX.Length - 1);
                    prinY = prinY.Substring(0, prinY.Length - 1);
                    prinRow = prinRow.Substring(0, prinRow.Length - 1);
                    prinCol = prinCol.Substring(0, prinCol.Length - 1);
                    princessflip = princessflip.Substring(0, princessflip.Length - 1);
                    document.Root.Add(new XElement("totalPrincess", prinX.Split(',').Length));
                    document.Root.Add(new XElement("PrincessBlockX", prinX));
                    document.Root.Add(new XElement("PrincessBlockY", prinY));
                    document.Root.Add(new XElement("PrincessSizeRow", prinRow));
                    document.Root.Add(new XElement("PrincessSizeCol", prinCol));
                    document.Root.Add(new XElement("PrincessFlip", princessflip));
                    document.Root.Add(new XElement("FillPrincess", fillPrincess.ToString()));
                    document.Root.Add(new XElement("IsPrincessObj", isPrincessObj.ToString()));
                    document.Root.Add(new XElement("DoubleLayer", doubleLayerPrincess.ToString()));
                } else {
                    princess = false;
                }
            }

            //storing edgeBlocks column wise in template file
            if (EdgeBlocks != null && EdgeBlocks.Count > 0) {

                // Each entry is split on the underscore, so it needs at least one, or index 1
                // throws. Only entries whose row and column, read with TryParseInt(0), fall inside
                // the grid are kept. The first kept entry has no leading semicolon because
                // edgeBlocks is still empty, even when earlier entries were dropped. Example with
                // 8 rows and 8 columns: 2_3, 9_0, 4_1 gives 2_3;4_1.
                for (int i = 0; i < EdgeBlocks.Count; i++) {
                    string str = ";" + EdgeBlocks[i];
                    if (EdgeBlocks[i].Split('_')[0].TryParseInt(0) < int.Parse(NoOfRows) && EdgeBlocks[i].Split('_')[1].TryParseInt(0) < int.Parse(NoOfColumns)) {
                        if (i == 0 || edgeBlocks.Length < 1) {
                            str = "" + EdgeBlocks[i];
                        }
                        edgeBlocks = edgeBlocks + string.Empty + str;
                    }
                }
            }

            // EdgeBlocks is omitted when nothing survived the bounds filter.
            if (edgeBlocks != string.Empty) {
                document.Root.Add(new XElement("EdgeBlocks", edgeBlocks));
            }

            //storing board nos kites path in template file
            if (Goalpath != null && Goalpath.Count > 0) {
                // Cells inside one path are joined with semicolons, and paths are joined with a
                // vertical bar. Paths at index MultiBoardValue or beyond are ignored. The first
                // path starts the string, middle paths are appended even when empty, and the last
                // path is appended only when it is non-empty. Example with MultiBoardValue 3 and
                // paths [1_2, 3_4], [5_6], []: the result is 1_2;3_4|5_6.
                string tempGoalPathStr = string.Empty;
                for (int k = 0; k < Goalpath.Count; k++) {
                    if (k < MultiBoardValue) {
                        string totalStr = string.Empty;
                        for (int i = 0; i < Goalpath[k].Count; i++) {
                            if (i == 0) {
                                totalStr = totalStr + Goalpath[k][i];
                            } else {
                                totalStr = totalStr + ";" + Goalpath[k][i];
                            }
                        }
                        if (k != 0 && k != Goalpath.Count - 1) {
                            tempGoalPathStr = tempGoalPathStr + "|" + totalStr;
                        } else if (k != 0 && k == Goalpath.Count - 1) {
                            if (totalStr != string.Empty) {
                                tempGoalPathStr = tempGoalPathStr + "|" + totalStr;
                            }
                        } else {
                            tempGoalPathStr = totalStr;
                        }
                    }
                }
                // MultiGoalEnable is written only for more than one board. GoalPath is written
                // whenever Goalpath has entries, even if the joined text ends up empty.
                if (MultiBoardValue > 1) {
                    document.Root.Add(new XElement("MultiGoalEnable", MultiGoalEnable));
                }
                document.Root.Add(new XElement("GoalPath", tempGoalPathStr));
            }

            // TotalScreens is written on every save, including single-board levels.
            document.Root.Add(new XElement("TotalScreens", MultiBoardValue));
            if (QuestModeEnable) {
                document.Root.Add(new XElement("QuestMode", QuestModeEnable));
            }
            //storing ringg candies rect info in template file
            if (ringggUsed) {
                // Ring slots follow the princess pattern. A slot with any -1 or empty coordinate
                // is dropped, custom slots get 10 in front of row and column, and the remaining
                // lists stay parallel. Colour ids and counts are joined with semicolons instead of
                // commas. If no slot survives, ringggUsed is cleared and no ring element is
                // written.
                IList<int> ringIndex = new List<int>();
                string ringBKX = string.Empty;
                string ringBKY = string.Empty;
                string ringBKRow = string.Empty;
                string ringBKCol = string.Empty;
                string ringBKCandyID = string.Empty;
                string ringBKCandyCount = string.Empty;
                for (int i = 0; i < totalAvailableRing; i++) {
                    if (ringggX[i].Equals("-1") || ringggY[i].Equals("-1") || ringggRow[i].Equals("-1") || ringggCol[i].Equals("-1") ||
                        ringggX[i].Equals(string.Empty) || ringggY[i].Equals(string.Empty) || ringggRow[i].Equals(string.Empty) || ringggCol[i].Equals(string.Empty)) {
                        ringIndex.Add(i);
                    }
                }
                for (int i = 0; i < totalAvailableRing; i++) {
                    if (!ringIndex.Contains(i)) {
                        ringBKX = ringBKX + ringggX[i] + ",";
                        ringBKY = ringBKY + ringggY[i] + ",";
                        if (customRinggg[i]) {
                            ringBKRow = ringBKRow + "10" + ringggRow[i] + ",";
                            ringBKCol = ringBKCol + "10" + ringggCol[i] + ",";
                        } else {
                            ringBKRow = ringBKRow + ringggRow[i] + ",";
                            ringBKCol = ringBKCol + ringggCol[i] + ",";
                        }
                        ringBKCandyID = ringBKCandyID + ringggCandyId[i] + ";";
                        ringBKCandyCount = ringBKCandyCount + ringggCandyCount[i] + ";";
                    }
                }
                if (ringBKX.Length > 0) {
                    ringBKX = ringBKX.Substring(0, ringBKX.Length - 1);
                    ringBKY = ringBKY.Substring(0, ringBKY.Length - 1);
                    ringBKRow = ringBKRow.Substring(0, ringBKRow.Length - 1);
                    ringBKCol = ringBKCol.Substring(0, ringBKCol.Length - 1);
                    ringBKCandyID = ringBKCandyID.Substring(0, ringBKCandyID.Length - 1);
                    ringBKCandyCount = ringBKCandyCount.Substring(0, ringBKCandyCount.Length - 1);
                    document.Root.Add(new XElement("RingBlockX", ringBKX));
                    document.Root.Add(new XElement("RingBlockY", ringBKY));
                    document.Root.Add(new XElement("RingSizeRow", ringBKRow));
                    document.Root.Add(new XElement("RingSizeCol", ringBKCol));
                    document.Root.Add(new XElement("RingColourId", ringBKCandyID));
                    document.Root.Add(new XElement("RingColourCount", ringBKCandyCount));
                } else {
                    ringggUsed = false;
                }
            }

            //storing cone candies rect info in template file
            if (isCone) {
                // Cones use five fixed slots instead of a count field, and a slot also needs a
                // variation id that is neither empty nor -1. Custom slots, decided by customDesign
                // at the same index, get 10 in front of row, column and variation id. If no slot
                // is valid, isCone is cleared.
                IList<int> coneIndex = new List<int>();
                string coneX1 = string.Empty;
                string coneY1 = string.Empty;
                string coneRow1 = string.Empty;
                string coneCol1 = string.Empty;
                string coneVer1 = string.Empty;
                for (int i = 0; i < 5; i++) {
                    if (coneX[i].Equals("-1") || coneY[i].Equals("-1") || coneRow[i].Equals("-1") || coneCol[i].Equals("-1") || coneVariationId[i].Equals("-1") ||
                        coneX[i].Equals(string.Empty) || coneY[i].Equals(string.Empty) || coneRow[i].Equals(string.Empty) || coneCol[i].Equals(string.Empty) || coneVariationId[i].Equals(string.Empty)) {
                        coneIndex.Add(i);
                    }
                }
                for (int i = 0; i < 5; i++) {
                    if (!coneIndex.Contains(i)) {
                        coneX1 = coneX1 + coneX[i] + ",";
                        coneY1 = coneY1 + coneY[i] + ",";
                        if (customDesign[i]) {
                            coneRow1 = coneRow1 + "10" + coneRow[i] + ",";
                            coneCol1 = coneCol1 + "10" + coneCol[i] + ",";
                            coneVer1 = coneVer1 + "10" + coneVariationId[i] + ",";
                        } else {
                            coneRow1 = coneRow1 + coneRow[i] + ",";
                            coneCol1 = coneCol1 + coneCol[i] + ",";
                            coneVer1 = coneVer1 + coneVariationId[i] + ",";
                        }
                    }
                }
                if (coneX1.Length > 0) {
                    coneX1 = coneX1.Substring(0, coneX1.Length - 1);
                    coneY1 = coneY1.Substring(0, coneY1.Length - 1);
                    coneRow1 = coneRow1.Substring(0, coneRow1.Length - 1);
                    coneCol1 = coneCol1.Substring(0, coneCol1.Length - 1);
                    coneVer1 = coneVer1.Substring(0, coneVer1.Length - 1);
                    document.Root.Add(new XElement("coneBlockX", coneX1));
                    document.Root.Add(new XElement("coneBlockY", coneY1));
                    document.Root.Add(new XElement("coneSizeRow", coneRow1));
                    document.Root.Add(new XElement("coneSizeCol", coneCol1));
                    document.Root.Add(new XElement("coneVariationId", coneVer1));
                } else {
                    isCone = false;
                }
            }

            //storing bears candies rect info in template file
            if (bears) {
                // Bears follow the princess layout, using flipShapeBears for the flip list and
                // customDesign at the same index for the 10 prefix. If no slot is valid, bears is
                // cleared, so it reads false in Objectives and FillBears and DoubleLayerBears are
                // not written.
                IList<int> bearsIndex = new List<int>();
                string bearsX1 = string.Empty;
                string bearsY1 = string.Empty;
                string bearsRow1 = string.Empty;
                string bearsCol1 = string.Empty;
                string bearsflip = string.Empty;
                for (int i = 0; i < totalAvailableBears; i++) {
                    if (bearsX[i].Equals("-1") || bearsY[i].Equals("-1") || bearsRow[i].Equals("-1") || bearsCol[i].Equals("-1") ||
                        bearsX[i].Equals(string.Empty) || bearsY[i].Equals(string.Empty) || bearsRow[i].Equals(string.Empty)
                        || bearsCol[i].Equals(string.Empty)) {
                        bearsIndex.Add(i);
                    }
                }
                for (int i = 0; i < totalAvailableBears; i++) {
                    if (!bearsIndex.Contains(i)) {
                        bearsX1 = bearsX1 + bearsX[i] + ",";
                        bearsY1 = bearsY1 + bearsY[i] + ",";
                        bearsflip = bearsflip + flipShapeBears[i] + ",";
                        if (customDesign[i]) {
                            bearsRow1 = bearsRow1 + 10 + bearsRow[i] + ",";
                            bearsCol1 = bearsCol1 + 10 + bearsCol[i] + ",";
                        } else {
                            bearsRow1 = bearsRow1 + bearsRow[i] + ",";
                            bearsCol1 = bearsCol1 + bearsCol[i] + ",";
                        }
                    }
                }
                if (bearsX1.Length > 0) {
                    bearsX1 = bearsX1.Substring(0, bearsX1.Length - 1);
                    bearsY1 = bearsY1.Substring(0, bearsY1.Length - 1);
                    bearsRow1 = bearsRow1.Substring(0, bearsRow1.Length - 1);
                    bearsCol1 = bearsCol1.Substring(0, bearsCol1.Length - 1);
                    bearsflip = bearsflip.Substring(0, bearsflip.Length - 1);
                    document.Root.Add(new XElement("bearsBlockX", bearsX1));
                    document.Root.Add(new XElement("bearsBlockY", bearsY1));
                    document.Root.Add(new XElement("bearsSizeRow", bearsRow1));
                    document.Root.Add(new XElement("bearsSizeCol", bearsCol1));
                    document.Root.Add(new XElement("bearsFlip", bearsflip));
                    document.Root.Add(new XElement("FillBears", fillBears.ToString()));
                    document.Root.Add(new XElement("DoubleLayerBears", doubleLayerBears.ToString()));
                } else {
                    bears = false;
                }
            }
            // boss is true when any of the three boss variants is on. It feeds only the Objectives
            // list and the score fallback below.
            bool boss = false;
            if (boss1 || boss2 || boss3) {
                boss = true;
            }
            //Storing objectives section in tempalte file
            if (!QuestModeEnable && !jelly && !order && !stone && !princess && !ingredient && !flower && !specialObject && !boss && !bears) {
                score = true;
                if (targetScore.Equals(string.Empty) || targetScore.Equals("0")) {
                    targetScore = "1000";
                }
            }
            // Objectives holds eleven bool.ToString values, and each position carries its meaning.
            // A score-only level writes True followed by ten False values, all separated by
            // commas. Reordering this concatenation shifts every later flag.
            document.Root.Element("Objectives").Value = score + "," + jelly + "," + order + "," + stone + "," +
                princess + "," + ingredient + "," + flower + "," + specialObject + "," + boss + "," + bears + "," + QuestModeEnable;

            //storing target score count in template
            if (score) {
                // TargetScore is present only when score is on, whether the user set it or the
                // fallback above forced it.
                document.Root.Add(new XElement("TargetScore", targetScore));
            }
            //storing boss count in template
            if (boss1) {
                // Each enabled boss adds its own health element together with a BossAttackInterval
                // element holding the shared bossAttackInterval value.
                document.Root.Add(new XElement("BossAttackInterval", bossAttackInterval));
                document.Root.Add(new XElement("boss1HealthCount", boss1HealthCount));
            }

            if (boss2) {
                document.Root.Add(new XElement("BossAttackInterval", bossAttackInterval));
                document.Root.Add(new XElement("boss2HealthCount", boss2HealthCount));
            }

            if (boss3) {
                document.Root.Add(new XElement("BossAttackInterval", bossAttackInterval));
                document.Root.Add(new XElement("boss3HealthCount", boss3HealthCount));
            }

            // The energy values and the edge-block match probabilities are written only when
            // bossOnFire is set, exactly as the fields hold them.
            if (bossOnFire) {
                document.Root.Add(new XElement("stripeHEnergy", stripeHEnergy));
                document.Root.Add(new XElement("stripeVEnergy", stripeVEnergy));
                document.Root.Add(new XElement("stripeLEnergy", stripeLEnergy));
                document.Root.Add(new XElement("stripeREnergy", stripeREnergy));
                document.Root.Add(new XElement("bombEnergy", bombEnergy));
                document.Root.Add(new XElement("rainbowEnergy", rainbowEnergy));
                document.Root.Add(new XElement("combEnergy", combEnergy));
                document.Root.Add(new XElement("MatchProbForEdgeBlocks", MatchProbForEdgeBlocks));
                document.Root.Add(new XElement("MatchProbForEdgeBlocksRandom", MatchProbForEdgeBlocksRandom));
            }

            // Each rocket health value is written only when its toggle is on.
            if (rocket2x2Health) {
                document.Root.Add(new XElement("rocket2x2Health", rocket2x2HealthValue));
            }

            if (rocket3x3Health) {
                document.Root.Add(new XElement("rocket3x3Health", rocket3x3HealthValue));
            }

            //storing special object count in template
            if (specialObject) {
                document.Root.Add(new XElement("spObjCount", spObjCount));
            }

            //storing ingredient count in template
            if (ingredient) {
                // The ingredient settings are written only together, as a group of four elements,
                // when the ingredient objective is on.
                document.Root.Add(new XElement("MultiIngredientEnable", MultiIngredientEnable));
                document.Root.Add(new XElement("Ingredient", targetIngredient));
                document.Root.Add(new XElement("IngredientExitCol", ingredientExitCol));
                document.Root.Add(new XElement("IngredientEntryCol", ingredientEntryCol));
            }

            //Storing diamond entry columns in template
            if (top[54]) {
                // Diamond entry columns are keyed by top indexes 54 to 60 and are checked even
                // when fromTop is off, so top must have at least 61 entries.
                document.Root.Add(new XElement("BlueDiamondEntryCol", blueDiamondEntryCol));
            }
            if (top[55]) {
                document.Root.Add(new XElement("OrangeDiamondEntryCol", orangeDiamondEntryCol));
            }
            if (top[56]) {
                document.Root.Add(new XElement("PurpleDiamondEntryCol", purpleDiamondEntryCol));
            }
            if (top[57]) {
                document.Root.Add(new XElement("YellowDiamondEntryCol", yellowDiamondEntryCol));
            }
            if (top[58]) {
                document.Root.Add(new XElement("GreenDiamondEntryCol", greenDiamondEntryCol));
            }
            if (top[59]) {
                document.Root.Add(new XElement("RedDiamondEntryCol", redDiamondEntryCol));
            }
            if (top[60]) {
                document.Root.Add(new XElement("PinkDiamondEntryCol", pinkDiamondEntryCol));
            }
            //storing candies to be displayed in every board in template
            if (specifyColorToDisplay) {
                // The ColorToDisplay container is added even if no board ends up with a colour.
                // For each board j, colours 1 to 7 whose flag is set are listed with their
                // probabilities in the same order; index 0 is never read. Example: colours 2 and 5
                // with probabilities 40 and 60 give ColorNo 2,5 and ColorProb 40,60, both with
                // board set to j+1. A board with no colour ticked gets no child.
                document.Root.Add(new XElement("ColorToDisplay"));

                for (int j = 0; j < MultiBoardValue; j++) {
                    string colorTypes3 = string.Empty;
                    string colorProbs = string.Empty;

                    for (int i = 1; i < 8; i++) {
                        if (ColorToDisplay_new[j][i]) {
                            colorTypes3 = colorTypes3 + i;
                            colorTypes3 = colorTypes3 + ",";

                            colorProbs = colorProbs + ColorToDisplayProb_new[j][i];
                            colorProbs = colorProbs + ",";
                        }
                    }
                    if (colorTypes3.Length > 0) {
                        colorTypes3 = colorTypes3.Substring(0, colorTypes3.Length - 1);
                        colorProbs = colorProbs.Substring(0, colorProbs.Length - 1);
                        var xSub = new XElement("ColorNo", colorTypes3);
                        var xAttr = new XAttribute("board", (j + 1));
                        xSub.Add(xAttr);
                        var xSub2 = new XElement("ColorProb", colorProbs);
                        xSub2.Add(xAttr);
                        document.Root.Element("ColorToDisplay").Add(xSub);
                        document.Root.Element("ColorToDisplay").Add(xSub2);
                    }
                }

            }
            //storing BossAttackIceCreamHealth to be displayed in every board in template
            if (BossAttackIceCreamHealth && (boss1 || boss2 || boss3)) {
                //Colors to be used for boss attacks
                string colorTypes2 = string.Empty;
                string colorProbs2 = string.Empty;
                // The boss colour list uses the same selection from ColorToDisplayForBoss but
                // covers all boards at once. It is written only when at least one colour from 1 to
                // 7 is ticked.
                for (int i = 1; i < 8; i++) {
                    if (ColorToDisplayForBoss[i]) {
                        colorTypes2 = colorTypes2 + i;
                        colorTypes2 = colorTypes2 + ",";

                        colorProbs2 = colorProbs2 + ColorToDisplayProbForBoss[i];
                        colorProbs2 = colorProbs2 + ",";
                    }
                }
                if (colorTypes2.Length > 0) {
                    colorTypes2 = colorTypes2.Substring(0, colorTypes2.Length - 1);
                    colorProbs2 = colorProbs2.Substring(0, colorProbs2.Length - 1);

                    document.Root.Add(new XElement("ColorToDisplayForBoss",
                        new XElement("ColorNoForBoss", colorTypes2),
                        new XElement("ColorProbForBoss", colorProbs2)
                    ));

                }

            }

            if (onFireOne || onFireTwo) {
                // onfireCondition is 1 when onFireOne is on and 2 otherwise, so 1 wins when both
                // toggles are set.
                document.Root.Add(new XElement("onfireCondition", (onFireOne ? "1" : "2")));
                document.Root.Add(new XElement("totalMatchForOnFire", totalMatchForOnFire));
            }

            //storing complete order sequence in template
            if (order) {
                //initialize a xml element named orders
                XElement xRoot = new XElement("Orders");
                // No and Counts are attached to Orders at once. Prob is attached only at the end,
                // if any of the first seven orders was selected, so it always follows Counts.
                document.Root.Add(xRoot);
                XElement xChild = new XElement("No");
                xRoot.Add(xChild);
                XElement xChild2 = new XElement("Counts");
                xRoot.Add(xChild2);
                XElement xChild3 = new XElement("Prob");
                string finalOrder = string.Empty;
                string finalOrderCounts = string.Empty;
                string finalOrderProb = string.Empty;
                bool setbossIntervalInTemplate = true;
                for (int i = 0; i < Orders.Count; i++) {
                    //if an order is selected
                    if (Orders[i]) {
                        // Only order indexes 0 to 6 carry a probability, and an empty one is
                        // stored as -1 both in the output and in OrdersProb. These probabilities
                        // line up with the first entries of No because indexes below 7 come first
                        // in the loop.
                        if (i < 7) {
                            if (OrdersProb[i].Equals(string.Empty) || OrdersProb[i].Equals("-1")) {
                                OrdersProb[i] = "-1";
                            }
                            finalOrderProb += OrdersProb[i];
                            finalOrderProb += ",";
                        }
                        //record its number
                        finalOrder += i;
                        finalOrder += ",";

                        // Order 43 takes its default count from the grid scan only when some
                        // Block_Jam renderer is enabled. A positive count the user entered is kept
                        // as it is and copied into totalJamCount instead.
                        if (i == 43 && jamBlock != string.Empty) {
                            // An empty or non-numeric count is read as 0 and so takes the number
                            // of jam tiles.
                            if (OrdersCount[i].TryParseInt(0) <= 0) {
                                OrdersCount[i] = totalJamCount.ToString();
                            } else {
                                totalJamCount = int.Parse(OrdersCount[i]);
                            }
                        }

                        // Any remaining empty or zero count defaults to 1 for order 44 and to 10
                        // for every other order. A jam count of 0 set just above therefore falls
                        // through to 10 here.
                        if (OrdersCount[i].Equals(string.Empty) || OrdersCount[i].Equals("0")) {
                            if (i == 44) {
                                OrdersCount[i] = "1";
                            } else {
                                OrdersCount[i] = "10";
                            }
                        }
                        //record its candies count
                        if (i > 44 && i < 52 && setbossIntervalInTemplate) {
                            setbossIntervalInTemplate = false;
                            document.Root.Add(new XElement("BossAttackInterval", bossAttackInterval));
                        }
                        finalOrderCounts += OrdersCount[i];
                        finalOrderCounts += ",";
                    }
                }
                //cut off redundant comma	
                if (finalOrder.Length > 0) {
                    finalOrder = finalOrder.Substring(0, finalOrder.Length - 1);
                } else {
                    // With no order selected, the level is still written with order 0 and count
                    // 10, and Orders[0] is set to true in the editor state.
                    finalOrder = "0";
                    Orders[0] = true;
                }
                xChild.Value = finalOrder;
                //cut off redundant comma	
                if (finalOrderCounts.Length > 0) {
                    finalOrderCounts = finalOrderCounts.Substring(0, finalOrderCounts.Length - 1);
                } else {
                    finalOrderCounts = "10";
                }
                xChild2.Value = finalOrderCounts;

                if (finalOrderProb.Length > 0) {
                    finalOrderProb = finalOrderProb.Substring(0, finalOrderProb.Length - 1);
                    xChild3.Value = finalOrderProb;
                    xRoot.Add(xChild3);
                }
            }
            //storing topRow candies in template file
            if (fromTop) {
                //initialize a xml element named fromTop
                XElement xRoot = new XElement("FromTop");
                XElement xChild = new XElement("No");
                XElement xChild2 = new XElement("Counts");
                XElement xChild3 = new XElement("Interval");
                XElement xChild4 = new XElement("Counter");
                // Every selected top index is listed in No, and Counts and Interval stay parallel
                // to it. Empty or zero values become 3 and 10 and are written back into topCount
                // and topInterval.
                string finalTop = string.Empty;
                string finalTopCounts = string.Empty;
                string finalTopInterval = string.Empty;
                string finalTopCounter = string.Empty;
                for (int i = 0; i < top.Count; i++) {
                    //if a top candy is selected
                    if (top[i]) {
                        // Top-spawn indexes raise the same flags as grid candies: 8 bomb, 4 rock,
                        // 10 extra move, 12 to 18 clone block, 19 to 25 special object, 36 level
                        // jelly, 52 party pack.
                        if (i == 8) {
                            foundBomb = true;
                        } else if (i == 4) {
                            foundRock = true;
                        } else if (i == 10) {
                            foundextraMove = true;
                        } else if (i >= 12 && i <= 18) {
                            foundCloneBlock = true;
                        } else if (i >= 19 && i <= 25) {
                            foundSpecialObject = true;
                        } else if (i == 36) {
                            foundLevelJelly = true;
                        } else if (i == 52) {
                            foundPartypack = true;
                        }
                        // Only indexes 1, 12 to 25, 52 and 54 to 61 get a Counter value, so
                        // Counter is shorter than No when other indexes are selected. Example: top
                        // 1, 3 and 13 selected with blank counters give No 1,3,13 and Counter 1,5,
                        // because index 1 defaults to 1, index 13 to 5, and index 3 gets no
                        // counter.
                        if (i >= 12 && i < 26 || i == 52 ||
                         (i >= 54 && i < 62) || i == 1) {

                            if (topCounter[i].Equals(string.Empty) || topCounter[i].Equals("0")) {
                                if (i == 1 || i == 54) {
                                    topCounter[i] = "1";
                                } else {
                                    topCounter[i] = "5";
                                }

                            }
                            finalTopCounter += topCounter[i];
                            finalTopCounter += ",";
                        }
                        //record its top idx
                        finalTop += i;
                        finalTop += ",";
                        //record its Counter
                        if (topCount[i].Equals(string.Empty) || topCount[i].Equals("0")) {
                            topCount[i] = "3";
                        }
                        if (topInterval[i].Equals(string.Empty) || topInterval[i].Equals("0")) {
                            topInterval[i] = "10";
                        }
                        finalTopCounts += topCount[i];
                        finalTopCounts += ",";
                        finalTopInterval += topInterval[i];
                        finalTopInterval += ",";
                    }
                }
                //cut off redundant comma	
                if (finalTop.Length > 0) {
                    finalTop = finalTop.Substring(0, finalTop.Length - 1);
                } else {
                    // With nothing selected, fromTop is switched off and the FromTop element,
                    // built but not yet attached, is dropped.
                    fromTop = false;
                }
                if (fromTop) {
                    document.Root.Add(xRoot);
                    xRoot.Add(xChild);
                    xRoot.Add(xChild2);
                    xRoot.Add(xChild3);
                    xChild.Value = finalTop;
                    //cut off redundant comma	
                    if (finalTopCounts.Length > 0) {
                        finalTopCounts = finalTopCounts.Substring(0, finalTopCounts.Length - 1);
                    } else {
                        finalTopCounts = "3";
                    }
                    xChild2.Value = finalTopCounts;
                    //cut off redundant comma	
                    if (finalTopInterval.Length > 0) {
                        finalTopInterval = finalTopInterval.Substring(0, finalTopInterval.Length - 1);
                    } else {
                        finalTopInterval = "10";
                    }
                    xChild3.Value = finalTopInterval;
                    // The Counter child is attached only when at least one eligible index was
                    // selected.
                    if (finalTopCounter.Length > 0) {
                        finalTopCounter = finalTopCounter.Substring(0, finalTopCounter.Length - 1);
                        xChild4.Value = finalTopCounter;
                        xRoot.Add(xChild4);
                    }
                }
            }

            // storing star count for objectives in template
            if (star1.Equals(string.Empty)) {
                // Only an empty star value is replaced; a value of 0 is kept. The three thresholds
                // are joined with commas into Star, and the same text is copied into the sibling
                // level files further down.
                star1 = "1000";
            }
            if (star2.Equals(string.Empty)) {
                star2 = "2000";
            }
            if (star3.Equals(string.Empty)) {
                star3 = "3000";
            }
            document.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;

            //storing special candies count
            //if candy bomb present in LevelTemplate
            if (foundBomb) {
                // BombCounter is written whenever a bomb appears on the grid or in the top list.
                // An empty or zero value becomes 9 and is stored back in bombCounter.
                if (bombCounter.Equals(string.Empty) || bombCounter.Equals("0")) {
                    bombCounter = "9";
                }
                document.Root.Add(new XElement("BombCounter", bombCounter));
            }

            if (foundextraMoveWinterTop) {
                if (!posBugMove.Equals(string.Empty)  && !posBugMove.Equals("0")) {
                    document.Root.Add(new XElement("posBugMove", posBugMove));
                } else if (foundextraMoveWinterTop) {
                    document.Root.Add(new XElement("posBugMove", "2"));
                }
            }

            // A level jelly found on the grid or in the top list writes negBugMove, using 1 when
            // the field is empty or zero.
            if (foundLevelJelly) {
                if (!negBugMove.Equals(string.Empty) && !negBugMove.Equals("0")) {
                    document.Root.Add(new XElement("negBugMove", negBugMove));
                } else {
                    document.Root.Add(new XElement("negBugMove", "1"));
                }
            }
            //if candy rock in present in LevelTemplate
            if (foundRock) {
                // A rock on the grid or in the top list writes RockCounter, and an empty or zero
                // value becomes 5.
                if (rockMove.Equals(string.Empty) || rockMove.Equals("0")) {
                    rockMove = "5";
                }
                document.Root.Add(new XElement("RockCounter", rockMove));
            }
            //Special Objects		
            if (PosBugProb && posBugSurprise.Contains(true)) {
                // This runs only when the toggle is on and some surprise is ticked, so there is at
                // least one entry and cutting the trailing comma is safe. Ticked indexes 41 to 48
                // set foundSpecialObject, which is why this block must stay above the MultiMatch
                // section. Empty probabilities become -1 both in the output and in
                // posBugSurpriseProb.
                IList<string> surpriseGoodies = new List<string>();
                IList<string> surpriseGoodiesProb = new List<string>();
                for (int i = 0; i < posBugSurprise.Count; i++) {
                    if (posBugSurprise[i]) {
                        if (i > 40 && i < 49) {
                            foundSpecialObject = true;
                        }
                        surpriseGoodies.Add(i.ToString());
                        if (posBugSurpriseProb[i] == null || posBugSurpriseProb[i] == string.Empty) {
                            posBugSurpriseProb[i] = "-1";
                        }
                        surpriseGoodiesProb.Add(posBugSurpriseProb[i]);
                    }
                }
                string finalSurpriseGoodies = string.Empty;
                string finalSurpriseGoodiesProb = string.Empty;
                foreach (var item in surpriseGoodies) {
                    finalSurpriseGoodies = finalSurpriseGoodies + item + ",";
                }
                foreach (var item in surpriseGoodiesProb) {
                    finalSurpriseGoodiesProb = finalSurpriseGoodiesProb + item + ",";
                }

                //cutting off top
                finalSurpriseGoodies = finalSurpriseGoodies.Substring(0, finalSurpriseGoodies.Length - 1);
                finalSurpriseGoodiesProb = finalSurpriseGoodiesProb.Substring(0, finalSurpriseGoodiesProb.Length - 1);

                document.Root.Add(new XElement("PosBugSurprise", finalSurpriseGoodies));

                document.Root.Add(new XElement("PosBugSurpriseProb", finalSurpriseGoodiesProb));


                // Each colour's move, hit, gift and time count, and partypackCount, is written
                // only when it is not -1. These are text comparisons, so any other value,
                // including an empty string, is written.
                if (normalMoveCount != "-1") {
                    document.Root.Add(new XElement("normalMoveCount", normalMoveCount));
                }
                if (blueMoveCount != "-1") {
                    document.Root.Add(new XElement("blueMoveCount", blueMoveCount));
                }
                if (orangeMoveCount != "-1") {
                    document.Root.Add(new XElement("orangeMoveCount", orangeMoveCount));
                }
                if (purpleMoveCount != "-1") {
                    document.Root.Add(new XElement("purpleMoveCount", purpleMoveCount));
                }
                if (yellowMoveCount != "-1") {
                    document.Root.Add(new XElement("yellowMoveCount", yellowMoveCount));
                }
                if (greenMoveCount != "-1") {
                    document.Root.Add(new XElement("greenMoveCount", greenMoveCount));
                }
                if (redMoveCount != "-1") {
                    document.Root.Add(new XElement("redMoveCount", redMoveCount));
                }
                if (pinkMoveCount != "-1") {
                    document.Root.Add(new XElement("pinkMoveCount", pinkMoveCount));
                }

                if (normalHcCount != "-1") {
                    document.Root.Add(new XElement("normalHcCount", normalHcCount));
                }
                if (blueHcCount != "-1") {
                    document.Root.Add(new XElement("blueHcCount", blueHcCount));
                }
                if (orangeHcCount != "-1") {
                    document.Root.Add(new XElement("orangeHcCount", orangeHcCount));
                }
                if (purpleHcCount != "-1") {
                    document.Root.Add(new XElement("purpleHcCount", purpleHcCount));
                }
                if (yellowHcCount != "-1") {
                    document.Root.Add(new XElement("yellowHcCount", yellowHcCount));
                }
                if (greenHcCount != "-1") {
                    document.Root.Add(new XElement("greenHcCount", greenHcCount));
                }
                if (redHcCount != "-1") {
                    document.Root.Add(new XElement("redHcCount", redHcCount));
                }
                if (pinkHcCount != "-1") {
                    document.Root.Add(new XElement("pinkHcCount", pinkHcCount));
                }
                if (partypackCount != "-1") {
                    document.Root.Add(new XElement("partypackCount", partypackCount));
                }
                if (normalGiftCount != "-1") {
                    document.Root.Add(new XElement("normalGiftCount", normalGiftCount));
                }
                if (blueGiftCount != "-1") {
                    document.Root.Add(new XElement("blueGiftCount", blueGiftCount));
                }
                if (orangeGiftCount != "-1") {
                    document.Root.Add(new XElement("orangeGiftCount", orangeGiftCount));
                }
                if (purpleGiftCount != "-1") {
                    document.Root.Add(new XElement("purpleGiftCount", purpleGiftCount));
                }
                if (yellowGiftCount != "-1") {
                    document.Root.Add(new XElement("yellowGiftCount", yellowGiftCount));
                }
                if (greenGiftCount != "-1") {
                    document.Root.Add(new XElement("greenGiftCount", greenGiftCount));
                }
                if (redGiftCount != "-1") {
                    document.Root.Add(new XElement("redGiftCount", redGiftCount));
                }
                if (pinkGiftCount != "-1") {
                    document.Root.Add(new XElement("pinkGiftCount", pinkGiftCount));
                }
                if (normalTimeCount != "-1") {
                    document.Root.Add(new XElement("normalTimeCount", normalTimeCount));
                }
                if (blueTimeCount != "-1") {
                    document.Root.Add(new XElement("blueTimeCount", blueTimeCount));
                }
                if (orangeTimeCount != "-1") {
                    document.Root.Add(new XElement("orangeTimeCount", orangeTimeCount));
                }
                if (purpleTimeCount != "-1") {
                    document.Root.Add(new XElement("purpleTimeCount", purpleTimeCount));
                }
                if (yellowTimeCount != "-1") {
                    document.Root.Add(new XElement("yellowTimeCount", yellowTimeCount));
                }
                if (greenTimeCount != "-1") {
                    document.Root.Add(new XElement("greenTimeCount", greenTimeCount));
                }
                if (redTimeCount != "-1") {
                    document.Root.Add(new XElement("redTimeCount", redTimeCount));
                }
                if (pinkTimeCount != "-1") {
                    document.Root.Add(new XElement("pinkTimeCount", pinkTimeCount));
                }
            }
            //Boss Attacks


            if (BossAttackProb) {
                // The attack list comes from the first enabled boss, checked in the order boss1,
                // boss2, boss3. It is copied into new lists, so writing -1 into empty
                // probabilities changes only the copy and not that boss's own list. With no boss
                // enabled, both lists stay empty and nothing is written.
                IList<bool> bossAttacksListReturned = new List<bool>();
                IList<string> bossAttacksListProbReturned = new List<string>();
                if (boss1) {
                    bossAttacksListReturned = new List<bool>(boss1AttacksList);
                    bossAttacksListProbReturned = new List<string>(boss1AttacksListProb);
                } else if (boss2) {
                    bossAttacksListReturned = new List<bool>(boss2AttacksList);
                    bossAttacksListProbReturned = new List<string>(boss2AttacksListProb);
                } else if (boss3) {
                    bossAttacksListReturned = new List<bool>(boss3AttacksList);
                    bossAttacksListProbReturned = new List<string>(boss3AttacksListProb);
                }

                if (bossAttacksListReturned.Contains(true)) {
                    IList<string> bossAttacksListStr = new List<string>();
                    IList<string> bossAttacksListProbStr = new List<string>();
                    for (int i = 0; i < bossAttacksListReturned.Count; i++) {
                        if (bossAttacksListReturned[i]) {
                            //record its candies count
                            bossAttacksListStr.Add(i.ToString());
                            if (bossAttacksListProbReturned[i] == null || bossAttacksListProbReturned[i] == string.Empty) {
                                bossAttacksListProbReturned[i] = "-1";
                            }
                            bossAttacksListProbStr.Add(bossAttacksListProbReturned[i]);
                        }
                    }
                    string bossAttacksListFinal = string.Empty;
                    string bossAttacksListFinalProb = string.Empty;
                    foreach (var item in bossAttacksListStr) {
                        bossAttacksListFinal = bossAttacksListFinal + item + ",";
                    }
                    foreach (var item in bossAttacksListProbStr) {
                        bossAttacksListFinalProb = bossAttacksListFinalProb + item + ",";
                    }

                    //cutting off top
                    bossAttacksListFinal = bossAttacksListFinal.Substring(0, bossAttacksListFinal.Length - 1);
                    bossAttacksListFinalProb = bossAttacksListFinalProb.Substring(0, bossAttacksListFinalProb.Length - 1);

                    document.Root.Add(new XElement("bossAttacksList", bossAttacksListFinal));

                    document.Root.Add(new XElement("bossAttacksListProb", bossAttacksListFinalProb));

                }

            }
            // Negative surprises are written only when the toggle is on and some entry is ticked,
            // which keeps the comma cut safe. Empty probabilities become -1 both in the output and
            // in negBugSurpriseProb.
            if (NegBugProb && negBugSurprise.Contains(true)) {
                IList<string> surprisesGoodies = new List<string>();
                IList<string> surprisesGoodiesProb = new List<string>();
                for (int i = 0; i < negBugSurprise.Count; i++) {
                    if (negBugSurprise[i]) {
                        //record its candies count
                        surprisesGoodies.Add(i.ToString());
                        if (negBugSurpriseProb[i] == null || negBugSurpriseProb[i] == string.Empty) {
                            negBugSurpriseProb[i] = "-1";
                        }
                        surprisesGoodiesProb.Add(negBugSurpriseProb[i]);
                    }
                }
                string finnalSurprise = string.Empty;
                string finnalSurpriseProb = string.Empty;
                foreach (var item in surprisesGoodies) {
                    finnalSurprise = finnalSurprise + item + ",";
                }
                foreach (var item in surprisesGoodiesProb) {
                    finnalSurpriseProb = finnalSurpriseProb + item + ",";
                }

                //cutting off top
                finnalSurprise = finnalSurprise.Substring(0, finnalSurprise.Length - 1);
                finnalSurpriseProb = finnalSurpriseProb.Substring(0, finnalSurpriseProb.Length - 1);

                document.Root.Add(new XElement("NegBugSurprise", finnalSurprise));

                document.Root.Add(new XElement("NegBugSurpriseProb", finnalSurpriseProb));

                // The frog and per-colour lock counts follow the same -1 rule as the positive
                // surprise counts.
                if (frogMoveCount != "-1") {
                    document.Root.Add(new XElement("frogMoveCount", frogMoveCount));
                }
                if (normalLockCount != "-1") {
                    document.Root.Add(new XElement("normalLockCount", normalLockCount));
                }
                if (blueLockCount != "-1") {
                    document.Root.Add(new XElement("blueLockCount", blueLockCount));
                }
                if (orangeLockCount != "-1") {
                    document.Root.Add(new XElement("orangeLockCount", orangeLockCount));
                }
                if (purpleLockCount != "-1") {
                    document.Root.Add(new XElement("purpleLockCount", purpleLockCount));
                }
                if (yellowLockCount != "-1") {
                    document.Root.Add(new XElement("yellowLockCount", yellowLockCount));
                }
                if (greenLockCount != "-1") {
                    document.Root.Add(new XElement("greenLockCount", greenLockCount));
                }
                if (redLockCount != "-1") {
                    document.Root.Add(new XElement("redLockCount", redLockCount));
                }
                if (pinkLockCount != "-1") {
                    document.Root.Add(new XElement("pinkLockCount", pinkLockCount));
                }

            }
            //if special candy present in LevelTemplate
            if (foundSpecialObject) {
                // MultiMatch defaults to 5 when empty or zero. It is written whenever a special
                // object came from the grid, the top list or positive surprise indexes 41 to 48.
                if (surprisePowerCount.Equals(string.Empty) || surprisePowerCount.Equals("0")) {
                    surprisePowerCount = "5";
                }
                document.Root.Add(new XElement("MultiMatch", surprisePowerCount));

                // powerList positions map to the ids that are written: 0 to 3 become 1 to 4, 4
                // becomes 37 and 5 becomes 38. Each id is followed in SurprisePowerProb by its
                // probability, or -1 if that is empty.
                if (powerList.Contains(true)) {

                    IList<string> surpriseGoodiesList = new List<string>();
                    IList<string> surpriseGoodiesProbList = new List<string>();
                    for (int i = 0; i < powerList.Count; i++) {
                        if (powerList[i]) {
                            if (i == 0) {
                                surpriseGoodiesList.Add("1");
                            } else if (i == 1) {
                                surpriseGoodiesList.Add("2");
                            } else if (i == 2) {
                                surpriseGoodiesList.Add("3");
                            } else if (i == 3) {
                                surpriseGoodiesList.Add("4");
                            } else if (i == 4) {
                                surpriseGoodiesList.Add("37");
                            } else if (i == 5) {
                                surpriseGoodiesList.Add("38");
                            }
                            if (powerProb[i] == null || powerProb[i] == string.Empty) {
                                powerProb[i] = "-1";
                            }
                            surpriseGoodiesProbList.Add(powerProb[i]);
                        }
                    }
                    string surpriseGoodiesFinalList = string.Empty;
                    string surpriseGoodiesFinalProbList = string.Empty;
                    foreach (var item in surpriseGoodiesList) {
                        surpriseGoodiesFinalList = surpriseGoodiesFinalList + item + ",";
                    }
                    foreach (var item in surpriseGoodiesProbList) {
                        surpriseGoodiesFinalProbList = surpriseGoodiesFinalProbList + item + ",";
                    }

                    //cutting off top
                    surpriseGoodiesFinalList = surpriseGoodiesFinalList.Substring(0, surpriseGoodiesFinalList.Length - 1);
                    surpriseGoodiesFinalProbList = surpriseGoodiesFinalProbList.Substring(0, surpriseGoodiesFinalProbList.Length - 1);

                    document.Root.Add(new XElement("SurprisePowerList", surpriseGoodiesFinalList));

                    document.Root.Add(new XElement("SurprisePowerProb", surpriseGoodiesFinalProbList));

                }
            }

            // Power-block powers are written whenever any is ticked, whatever is on the grid.
            // Positions 0 to 3 map to ids 1 to 4 and 4 maps to 9. Positions 5 and 6 both map to 11
            // and also set foundextraMove, which is why this block sits above the MoveAddValue
            // section.
            if (powerBlockPowerList.Contains(true)) {

                IList<string> surpriseGoodiesList = new List<string>();
                IList<string> surpriseGoodiesProbList = new List<string>();
                for (int i = 0; i < powerBlockPowerList.Count; i++) {
                    if (powerBlockPowerList[i]) {
                        if (i == 0) {
                            surpriseGoodiesList.Add("1");
                        } else if (i == 1) {
                            surpriseGoodiesList.Add("2");
                        } else if (i == 2) {
                            surpriseGoodiesList.Add("3");
                        } else if (i == 3) {
                            surpriseGoodiesList.Add("4");
                        } else if (i == 4) {
                            surpriseGoodiesList.Add("9");
                        }else if (i == 5) {
                            foundextraMove = true;
                            surpriseGoodiesList.Add("11");
                        } else if (i == 6) {
                            foundextraMove = true;
                            surpriseGoodiesList.Add("11");
                        }
                        if (powerBlockPowerProb[i] == null || powerBlockPowerProb[i] == string.Empty) {
                            powerBlockPowerProb[i] = "-1";
                        }
                        surpriseGoodiesProbList.Add(powerBlockPowerProb[i]);
                    }
                }
                string surpriseGoodiesFinalList = string.Empty;
                string surpriseGoodiesFinalProbList = string.Empty;
                foreach (var item in surpriseGoodiesList) {
                    surpriseGoodiesFinalList = surpriseGoodiesFinalList + item + ",";
                }
                foreach (var item in surpriseGoodiesProbList) {
                    surpriseGoodiesFinalProbList = surpriseGoodiesFinalProbList + item + ",";
                }

                //cutting off top
                if (surpriseGoodiesFinalList.Length > 0) {
                    surpriseGoodiesFinalList = surpriseGoodiesFinalList.Substring(0, surpriseGoodiesFinalList.Length - 1);
                    surpriseGoodiesFinalProbList = surpriseGoodiesFinalProbList.Substring(0, surpriseGoodiesFinalProbList.Length - 1);

                    document.Root.Add(new XElement("PowerblockPowerList", surpriseGoodiesFinalList));

                    document.Root.Add(new XElement("PowerblockPowerProb", surpriseGoodiesFinalProbList));

                }

            }

            //if candy jam_2 present in template
            if (foundCloneBlock) {
                // ColorBlast is written for clone blocks from the grid or the top list, defaulting
                // to 5 when empty or zero.
                if (colorBlastCount.Equals(string.Empty) || colorBlastCount.Equals("0")) {
                    colorBlastCount = "5";
                }
                document.Root.Add(new XElement("ColorBlast", colorBlastCount));
            }
            //if candy jelly_color_diamond present in template
            if (foundFreezeBlock) {
                if (colorDiamondCount.Equals(string.Empty) || colorDiamondCount.Equals("0")) {
                    colorDiamondCount = string.Empty;
                }
                document.Root.Add(new XElement("ColorDiamond", colorDiamondCount));
                document.Root.Add(new XElement("ColorDiamondExitCol", diamondExitCol));
            }
            //if candy csapsule present in template
            if (foundPartypack) {
                // Partypack defaults to 5 when empty or zero. When powers are ticked, the same
                // power list and probabilities are also written here as SurprisePowerList and
                // SurprisePowerProb.
                if (partypackCounter.Equals(string.Empty) || partypackCounter.Equals("0")) {
                    partypackCounter = "5";
                }
                document.Root.Add(new XElement("Partypack", partypackCounter));
                if (powerList.Contains(true)) {

                    IList<string> surpriseGoodiesList = new List<string>();
                    IList<string> surpriseGoodiesProbList = new List<string>();
                    for (int i = 0; i < powerList.Count; i++) {
                        if (powerList[i]) {
                            if (i == 0) {
                                surpriseGoodiesList.Add("1");
                            } else if (i == 1) {
                                surpriseGoodiesList.Add("2");
                            } else if (i == 2) {
                                surpriseGoodiesList.Add("3");
                            } else if (i == 3) {
                                surpriseGoodiesList.Add("4");
                            } else if (i == 4) {
                                surpriseGoodiesList.Add("37");
                            } else if (i == 5) {
                                surpriseGoodiesList.Add("38");
                            }
                            if (powerProb[i] == null || powerProb[i] == string.Empty) {
                                powerProb[i] = "-1";
                            }
                            surpriseGoodiesProbList.Add(powerProb[i]);
                        }
                    }
                    string surpriseGoodiesFinalList = string.Empty;
                    string surpriseGoodiesFinalProbList = string.Empty;
                    foreach (var item in surpriseGoodiesList) {
                        surpriseGoodiesFinalList = surpriseGoodiesFinalList + item + ",";
                    }
                    foreach (var item in surpriseGoodiesProbList) {
                        surpriseGoodiesFinalProbList = surpriseGoodiesFinalProbList + item + ",";
                    }

                    //cutting off top
                    surpriseGoodiesFinalList = surpriseGoodiesFinalList.Substring(0, surpriseGoodiesFinalList.Length - 1);
                    surpriseGoodiesFinalProbList = surpriseGoodiesFinalProbList.Substring(0, surpriseGoodiesFinalProbList.Length - 1);

                    document.Root.Add(new XElement("SurprisePowerList", surpriseGoodiesFinalList));

                    document.Root.Add(new XElement("SurprisePowerProb", surpriseGoodiesFinalProbList));

                }
            }

            //if candy lock_and_key present in template
            if (foundLockAndKey) {
                if (lockCounter.Equals(string.Empty) || lockCounter.Equals("0")) {
                    lockCounter = "1";
                }
                document.Root.Add(new XElement("LockCounter", lockCounter));
            }
            //if time add present in template
            if (foundextraTime) {
                // TimeAddValue is written when candy tag 17 appears on the grid, defaulting to 5
                // when empty or zero.
                if (extraTime.Equals(string.Empty) || extraTime.Equals("0")) {
                    extraTime = "5";
                }
                document.Root.Add(new XElement("TimeAddValue", extraTime));
            }
            //if move_add present in template
            if (foundextraMove) {
                // MoveAddValue is written for extra-move candies from the grid or the top list, or
                // from power-block positions 5 and 6, defaulting to 5 when empty or zero.
                if (extraMove.Equals(string.Empty) || extraMove.Equals("0")) {
                    extraMove = "5";
                }
                document.Root.Add(new XElement("MoveAddValue", extraMove));
            }

            if (swipeRow) {
                // Only ticked rows below NoOfRows are listed. Direction and Interval stay parallel
                // to RowId, and empty or zero intervals become 10 in the field too. If no row
                // qualifies, row 0 is written with direction 0 and interval 10, and swipeRowId[0]
                // is set to true.
                string swipeRowIdStr = string.Empty;
                string swipeRowDirectionStr = string.Empty;
                string swipeRowIntervalStr = string.Empty;

                for (int i = 0; i < swipeRowId.Count; i++) {
                    if (swipeRowId[i]&&i<int.Parse(NoOfRows)) {
                        swipeRowIdStr += i;
                        swipeRowIdStr += ",";
                        if (swipeRowInterval[i].Equals(string.Empty) || swipeRowInterval[i].Equals("0")) {
                            swipeRowInterval[i] = "10";
                        }
                        swipeRowDirectionStr += swipeRowDirection[i];
                        swipeRowDirectionStr += ",";
                        swipeRowIntervalStr += swipeRowInterval[i];
                        swipeRowIntervalStr += ",";
                    }
                }
                //cut off redundant comma	
                if (swipeRowIdStr.Length > 0) {
                    swipeRowIdStr = swipeRowIdStr.Substring(0, swipeRowIdStr.Length - 1);
                } else {
                    swipeRowIdStr = "0";
                    swipeRowId[0] = true;
                }
                //cut off redundant comma	
                if (swipeRowDirectionStr.Length > 0) {
                    swipeRowDirectionStr = swipeRowDirectionStr.Substring(0, swipeRowDirectionStr.Length - 1);
                } else {
                    swipeRowDirectionStr = "0";
                }
                //cut off redundant comma	
                if (swipeRowIntervalStr.Length > 0) {
                    swipeRowIntervalStr = swipeRowIntervalStr.Substring(0, swipeRowIntervalStr.Length - 1);
                } else {
                    swipeRowIntervalStr = "10";
                }
                XElement midImage = new XElement("SwipeRow",
                                        new XElement("RowId", swipeRowIdStr),
                                        new XElement("Direction", swipeRowDirectionStr),
                                        new XElement("Interval", swipeRowIntervalStr)
                                        );
                document.Root.Add(midImage);
            }

            if (swipeCol) {
                // Columns use the same rules as rows, bounded by NoOfColumns, with the same
                // fallback to column 0, direction 0 and interval 10.
                string swipeColIdStr = string.Empty;
                string swipeColDirectionStr = string.Empty;
                string swipeColIntervalStr = string.Empty;

                for (int i = 0; i < swipeColId.Count; i++) {
                    if (swipeColId[i] && i < int.Parse(NoOfColumns)) {
                        swipeColIdStr += i;
                        swipeColIdStr += ",";
                        if (swipeColInterval[i].Equals(string.Empty) || swipeColInterval[i].Equals("0")) {
                            swipeColInterval[i] = "10";
                        }
                        swipeColDirectionStr += swipeColDirection[i];
                        swipeColDirectionStr += ",";
                        swipeColIntervalStr += swipeColInterval[i];
                        swipeColIntervalStr += ",";
                    }
                }
                //cut off redundant comma	
                if (swipeColIdStr.Length > 0) {
                    swipeColIdStr = swipeColIdStr.Substring(0, swipeColIdStr.Length - 1);
                } else {
                    swipeColIdStr = "0";
                    swipeColId[0] = true;
                }
                //cut off redundant comma	
                if (swipeColDirectionStr.Length > 0) {
                    swipeColDirectionStr = swipeColDirectionStr.Substring(0, swipeColDirectionStr.Length - 1);
                } else {
                    swipeColDirectionStr = "0";
                }
                //cut off redundant comma	
                if (swipeColIntervalStr.Length > 0) {
                    swipeColIntervalStr = swipeColIntervalStr.Substring(0, swipeColIntervalStr.Length - 1);
                } else {
                    swipeColIntervalStr = "10";
                }
                XElement midImage = new XElement("SwipeCol",
                                        new XElement("ColId", swipeColIdStr),
                                        new XElement("Direction", swipeColDirectionStr),
                                        new XElement("Interval", swipeColIntervalStr)
                                        );
                document.Root.Add(midImage);
            }
            // SwipeMode is 0 when MovingMode is on and 1 otherwise. It is written only when row or
            // column swiping is enabled.
            if (swipeRow || swipeCol) {
                if (MovingMode) {
                    document.Root.Add(new XElement("SwipeMode", "0"));
                } else {
                    document.Root.Add(new XElement("SwipeMode", "1"));
                }
            }
            // Each stick joins two cells given by four ids. stickList holds copies of the ids of
            // the sticks already written, so a later entry with the same four ids in the same
            // order is skipped and each pair appears once.
            List<List<string>> stickList = new List<List<string>>();
            List<List<string>> stickTempList = new List<List<string>>();
            List<string> stickList2 = new List<string>();
            for (int i = 0; i < stickBlock1RowId.Count; i++) {
                // An entry with any id equal to -1 is unset. On a single board, both cells must
                // lie inside the grid, and the ids must then be integer text for int.Parse. With
                // more than one board, the bounds check and its parsing are skipped.
                if (stickBlock1RowId[i] != "-1" && stickBlock1ColId[i] != "-1" && stickBlock2RowId[i] != "-1" && stickBlock2ColId[i] != "-1") {
                    if (MultiBoardValue > 1 ||
                        (int.Parse(stickBlock1RowId[i]) < int.Parse(NoOfRows) &&
                        int.Parse(stickBlock2RowId[i]) < int.Parse(NoOfRows) &&
                        int.Parse(stickBlock1ColId[i]) < int.Parse(NoOfColumns) &&
                        int.Parse(stickBlock2ColId[i]) < int.Parse(NoOfColumns)
                        )) {
                        XElement stickElement = new XElement("Stick");
                        stickList2.Clear();
                        stickList2.Add(stickBlock1RowId[i]);
                        stickList2.Add(stickBlock1ColId[i]);
                        stickList2.Add(stickBlock2RowId[i]);
                        stickList2.Add(stickBlock2ColId[i]);
                        int idx = stickList.FindIndex(o => { return o[0] == stickBlock1RowId[i] && o[1] == stickBlock1ColId[i] && o[2] == stickBlock2RowId[i] && o[3] == stickBlock2ColId[i]; });
                        if (idx == -1) {
                            stickTempList.Add(stickList2);
                            foreach (List<string> items in stickTempList) {
                                List<string> stickList1 = new List<string>();
                                foreach (var item in items) {
                                    stickList1.Add(item);
                                }
                                stickList.Add(stickList1);
                            }
                            stickElement.Add(new XElement("Block1Row", stickBlock1RowId[i]));
                            stickElement.Add(new XElement("Block1Col", stickBlock1ColId[i]));
                            stickElement.Add(new XElement("Block2Row", stickBlock2RowId[i]));
                            stickElement.Add(new XElement("Block2Col", stickBlock2ColId[i]));
                            // IsBreakable is written as True or False, and Count is added only for
                            // a breakable stick.
                            stickElement.Add(new XElement("IsBreakable", isStickBreakable[i].ToString()));
                            if (isStickBreakable[i]) {
                                stickElement.Add(new XElement("Count", stickBreakCount[i]));
                            }
                            document.Root.Add(stickElement);

                        }
                    }
                }
            }
            // Author is written on every save, after all feature sections, so it is among the last
            // root children.
            document.Root.Add(new XElement("Author", author));

            // A non-empty LevelName decides the file name. Otherwise the numeric CurrentLevel is
            // used; for example, level 5 saves to Level-5.xml in persistentDataPath.
            if (UserProfile.LevelName != string.Empty) {
                // If user entered a custom level name then, 
                // if his level contains _num or _M* or _H* then only there will be value in template for star
                // but it is possible that user will skip writing extensions after his level name
                // so updating regular and M star values of that level also
                if (!UserProfile.LevelName.Contains("_")) {
                    //update regular level file but not in level template
                    bool isFileExists = fileExists("/Level-" + UserProfile.LevelName + "_1.xml");
                    // For a name without an underscore, each existing variant file, Level-name
                    // with suffix _1, _SP, _SPL, _MP, _M, _EM or _H, gets only its Star value
                    // replaced with the new thresholds. The rest of each variant is saved back as
                    // it was loaded. Every variant found must have a Star element, or setting its
                    // Value throws.
                    if (isFileExists) {
                        XDocument doc1 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_1.xml").ToString());
                        doc1.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc1.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_1.xml");
                    }

                    //update SP level file but not in level template
                    bool isFileExists1 = fileExists("/Level-" + UserProfile.LevelName + "_SP.xml");
                    if (isFileExists1) {
                        XDocument doc2 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_SP.xml").ToString());
                        doc2.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc2.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_SP.xml");
                    }

                    //update SPL level file but not in level template
                    bool isFileExists2 = fileExists("/Level-" + UserProfile.LevelName + "_SPL.xml");
                    if (isFileExists2) {
                        XDocument doc3 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_SPL.xml").ToString());
                        doc3.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc3.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_SPL.xml");
                    }

                    //update MP level file but not in level template
                    bool isFileExists3 = fileExists("/Level-" + UserProfile.LevelName + "_MP.xml");
                    if (isFileExists3) {
                        XDocument doc4 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_MP.xml").ToString());
                        doc4.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc4.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_MP.xml");
                    }

                    //update M level file but not in level template
                    bool isFileExists4 = fileExists("/Level-" + UserProfile.LevelName + "_M.xml");
                    if (isFileExists4) {
                        XDocument doc5 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_M.xml").ToString());
                        doc5.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc5.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_M.xml");
                    }

                    //update EM level file but not in level template
                    bool isFileExists5 = fileExists("/Level-" + UserProfile.LevelName + "_EM.xml");
                    if (isFileExists5) {
                        XDocument doc6 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_EM.xml").ToString());
                        doc6.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc6.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_EM.xml");
                    }

                    //update H level file but not in level template
                    bool isFileExists6 = fileExists("/Level-" + UserProfile.LevelName + "_H.xml");
                    if (isFileExists6) {
                        XDocument doc7 = XDocument.Load((Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_H.xml").ToString());
                        doc7.Root.Element("Star").Value = star1 + "," + star2 + "," + star3;
                        doc7.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + "_H.xml");
                    }
                }

                //make template for custom level name entered x.xml
                if (UserProfile.LevelName != string.Empty) {
                    // The built document is saved as Level-name.xml, replacing any earlier file of
                    // that name.
                    document.Save(Application.persistentDataPath + "/Level-" + UserProfile.LevelName + ".xml");
                }
            } else {
                document.Save(Application.persistentDataPath + "/Level-" + UserProfile.CurrentLevel.ToString() + ".xml");
            }
        }
    }
}
