/*
 * Advances a multi-board level to its next board and tears down per-level effects when the
 * component is disabled. changeBoard reads per-board energy values from '|'-separated strings and
 * activates the next "Board_N" child of GameProcess, repointing its shared root transforms. It
 * then measures the empty rows and columns at the end of that board's 9-row slice of _BlockList
 * and rebuilds the block lists and screen scale from the remaining size. It also spawns queued
 * ingredients, moves the cat, and reruns the column check before hints restart.
 * GamePlayUI.instance.CurrentBoard is the shared counter that every step reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LannoLin;
using LannoLin.Controllers;

public partial class GamePlay : MonoBehaviour
{
    #region [Change Board Function Call]
    /// <summary>
    /// Coroutine; after a 0.3 s delay it does nothing more than clear PreEdgeBlockList unless
    /// CurrentBoard is still below TotalBoard. Yielding StartCoroutine at the end means the
    /// caller's coroutine resumes only after the full column recheck has finished.
    /// </summary>
    IEnumerator changeBoard()
    {
        yield return new WaitForSeconds(0.3f);
        PreEdgeBlockList.Clear();
        if (GamePlayUI.instance.CurrentBoard < GamePlayUI.instance.TotalBoard)
        {
            // Energies are read before CurrentBoard is incremented, so the entry at index
            // CurrentBoard is the next board's value. For example, moving from board 1 to board 2
            // reads entry [1], the second value. A string with too few entries keeps the previous
            // value, and a non-numeric entry makes int.Parse throw.
            if (stripeHEnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                stripeHEnergy = int.Parse(stripeHEnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);
            if (stripeVEnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                stripeVEnergy = int.Parse(stripeVEnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);
            if (stripeLEnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                stripeLEnergy = int.Parse(stripeLEnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);
            if (stripeREnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                stripeREnergy = int.Parse(stripeREnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);
            if (bombEnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                bombEnergy = int.Parse(bombEnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);
            if (rainbowEnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                rainbowEnergy = int.Parse(rainbowEnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);
            if (combEnergystring.Split('|').ToList().Count > GamePlayUI.instance.CurrentBoard)
                combEnergy = int.Parse(combEnergystring.Split('|').ToList()[GamePlayUI.instance.CurrentBoard]);

            // Everything after this point uses the new, 1-based board number.
            GamePlayUI.instance.CurrentBoard++;
            GamePlayUI.instance.isGamePaused = false;

            MatchIndicator.instance.StopHint();

            // Outside quest mode each board owns a band of 9 rows. For board 2, Departure is 9 and
            // Boarding is TotalRowCount + 9.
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

            // Transform.Find returns null for a missing "Board_N" child, so a level with fewer
            // board objects than TotalBoard throws here.
            GameProcess.instance.gameBoard = GameProcess.instance.transform.Find("Board_" + GamePlayUI.instance.CurrentBoard).gameObject;
            GameProcess.instance._BlockRoot = GameProcess.instance.gameBoard.transform.Find("_BlockRoot").transform;
            GameProcess.instance._Temp = GameProcess.instance.gameBoard.transform.Find("_Temp").transform;
            GameProcess.instance._CandyRoot = GameProcess.instance.gameBoard.transform.Find("_CandyRoot").transform;
            GameProcess.instance._GarbaseRoot = GameProcess.instance.gameBoard.transform.Find("_GarbaseRoot").transform;

            Transform MainBoard = GameProcess.instance.transform.Find("Board");
            Transform PreviousBoard = null;
            // The object named "Board" is always hidden below. A "Board_(N-1)" predecessor is
            // looked up only from the third board on.
            if (GamePlayUI.instance.CurrentBoard > 2)
            {
                PreviousBoard = GameProcess.instance.transform.Find("Board_" + (GamePlayUI.instance.CurrentBoard - 1));
            }
            GameProcess.instance.gameBoard.SetActive(true);
            // The garbage list is rebuilt from scratch from the children of the new board's
            // _GarbaseRoot.
            _GarbageList.Clear();
            for (int garbageCount = 0; garbageCount < GameProcess.instance._GarbaseRoot.childCount; garbageCount++)
            {
                _GarbageList.Add(GameProcess.instance._GarbaseRoot.GetChild(garbageCount).gameObject);
            }

            MainBoard.gameObject.SetActive(false);
            if (PreviousBoard != null)
            {
                PreviousBoard.gameObject.SetActive(false);
            }

            CurrentAddedSpaceRow = 0;
            CurrentAddedSpaceColumn = 0;

            // Board N covers rows [RowStart, RowEnd), so board 2 uses rows 9 through 17.
            int RowStart = GamePlayUI.instance.CurrentBoard * 9 - 9;
            int RowEnd = RowStart + 9;

            if (GamePlayUI.instance.TotalBoard > 1)
            {
                #region [Calculating Active Column Row Count]
                // Scans upward from the last row of the slice and stops at the first row holding
                // any non-zero block type. If rows 17 and 16 are empty and row 15 is not,
                // CurrentAddedSpaceRow is 2. Column 0 and the slice's first row are never
                // examined.
                for (int Row = RowEnd - 1; Row > RowStart; Row--)
                {
                    bool isRowEmpty = true;
                    for (int Column = TotalColumnCount - 1; Column > 0; Column--)
                    {
                        if (_BlockList[Row][Column]._BlockType != 0)
                        {
                            isRowEmpty = false;
                            break;
                        }
                    }
                    if (isRowEmpty)
                    {
                        CurrentAddedSpaceRow++;
                    }
                    else
                    {
                        break;
                    }
                }

                // Counts trailing empty columns the same way.
                for (int Column = TotalColumnCount - 1; Column > 0; Column--)
                {
                    bool isColumnEmpty = true;
                    // Unlike the row scan, this inner loop includes RowStart, so every row of the
                    // slice is checked for each column.
                    for (int Row = RowEnd - 1; Row >= RowStart; Row--)
                    {
                        if (_BlockList[Row][Column]._BlockType != 0)
                        {
                            isColumnEmpty = false;
                            break;
                        }
                    }
                    if (isColumnEmpty)
                    {
                        CurrentAddedSpaceColumn++;
                    }
                    else
                    {
                        break;
                    }
                }
                #endregion
                #region [Setting Active Block Count]
                // Passes the board's active width and height, meaning the totals minus the
                // trailing empty columns and rows.
                GameProcess.instance.CalculatedFirstPoint(TotalColumnCount - CurrentAddedSpaceColumn, TotalRowCount - CurrentAddedSpaceRow, 1);
                totalBlockList.Clear();
                totalUsebleBlockList.Clear();

                foreach (List<BlockManager> list in _BlockList)
                {
                    foreach (BlockManager block in list)
                    {
                        // A block is kept when its row lies in this board's band after trimming
                        // empty rows and its column lies before the trimmed columns. Only types
                        // above 1 count as usable, so types 0 and 1 stay out of
                        // totalUsebleBlockList.
                        if ((block._RowID >= ((GamePlayUI.instance.CurrentBoard - 1) * 9)) && ((block._RowID < TotalRowCount - CurrentAddedSpaceRow + (GamePlayUI.instance.CurrentBoard - 1) * 9)) && (block._ColumnID < instance.TotalColumnCount - CurrentAddedSpaceColumn))
                        {
                            totalBlockList.Add(block);
                            if (block._BlockType > 1)
                            {
                                totalUsebleBlockList.Add(block);
                            }
                        }
                    }
                }

                // Usable blocks get their "root" child shown and its rotation reset. Types 42 to
                // 51 also have their candy object re-enabled.
                foreach (BlockManager eachBlock in totalUsebleBlockList)
                {
                    if (eachBlock._Block != null)
                    {
                        eachBlock._Block.Find("root").gameObject.SetActive(true);
                        eachBlock._Block.Find("root").eulerAngles = new Vector3(0, 0, 0);
                    }
                    if (eachBlock._Block != null && eachBlock._BlockType > 41 && eachBlock._BlockType < 52)
                    {
                        if (eachBlock._Candy != null)
                            eachBlock._Candy.SetActive(true);
                    }
                }

                #region [Change Board Poistion]
                // Scale depends on orientation and the active size. In landscape, 1.2 applies when
                // the width is 9 or the height is at least 7; otherwise 1.3. In portrait, a 7x6
                // board on a non-Rabbit level gets 0.95. Any other orientation leaves the scale
                // unchanged.
                if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Landscape)
                {
                    if ((TotalColumnCount - CurrentAddedSpaceColumn) == 9 || (TotalRowCount - CurrentAddedSpaceRow) == 9 || (TotalRowCount - CurrentAddedSpaceRow) >= 7)
                    {
                        transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
                    }
                }
                else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
                {
                    if ((TotalColumnCount - CurrentAddedSpaceColumn) >= 8 || (TotalRowCount - CurrentAddedSpaceRow) >= 8)
                    {
                        transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    }
                    else if ((TotalColumnCount - CurrentAddedSpaceColumn) >= 7 || (TotalRowCount - CurrentAddedSpaceRow) >= 7)
                    {
                        if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Rabbit)
                        {
                            transform.localScale = new Vector3(0.85f, 0.85f, 1.0f);
                        }
                        else
                        {
                            transform.localScale = new Vector3(0.95f, 0.95f, 1.0f);
                        }
                    }
                    else
                    {
                        transform.localScale = Vector3.one;
                    }
                }
                #endregion

                #endregion
                #region [Just Added Multi Ingridient Col]
                // For each queued column, the first row from the top of the slice holding a usable
                // block with a candy not tagged "16" gets an ingredient. The list is then cleared
                // so each queued column is served once.
                foreach (int eachCol in MultiIngredientColList)
                {
                    for (int Row = RowStart; Row < RowEnd; Row++)
                    {
                        if (_BlockList[Row][eachCol]._BlockType > 1 && _BlockList[Row][eachCol]._Candy != null && _BlockList[Row][eachCol]._Candy.tag != "16")
                        {
                            GenerateIng(_BlockList[Row][eachCol]._Candy);
                            break;
                        }
                    }
                }
                MultiIngredientColList.Clear();
                MatchIndicator.instance.initPossibleMoveChecker();
                #endregion

                // NewGoalPathBlockList is indexed by the 0-based board. The cat is parented to the
                // candy of that board's first path block, which must not be null.
                if (GamePlayUI.instance.CatCharacter != null)
                {
                    GamePlayUI.instance.CatCharacter.transform.SetParent(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._Candy.transform);
                    GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(0f, -0.35f, -1f);
                    GamePlayUI.instance.CatCharacter.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
                }

                // After a short delay, blocks from every board, not only the new one, are appended
                // to affectedBlock for the recheck.
                yield return new WaitForSeconds(.2f);
                foreach (List<BlockManager> list in _BlockList)
                {
                    affectedBlock.AddRange(list);
                }
                #region [CheckAllColumn]
                // Edge-match state is reset before CheckAllAffectedColumns(true). The yield holds
                // StartHint back until that check has completed.
                PreEdgeBlock = null;
                EdgeMatchBlocks.Clear();
                EdgeMatchBlockPutted.Clear();
                yield return StartCoroutine(CheckAllAffectedColumns(true));
                #endregion
                MatchIndicator.instance.StartHint();
            }
            // Runs after every board change, including when TotalBoard is 1 and the multi-board
            // setup above was skipped.
            GamePlayInput.instance.InvokeDeleteAnimatorEvent();
        }
    }
    #endregion

    /// <summary>
    /// Resets the per-level rescue count and destroys any live fire-effect objects. Nulling each
    /// reference keeps a later disable from destroying it again.
    /// </summary>
    void OnDisable()
    {
        RescueUseCountInLevel = 0;
        if (onfireElectricB)
        {
            Destroy(onfireElectricB);
            onfireElectricB = null;
        }
        if (onfireElectricB1)
        {
            Destroy(onfireElectricB1);
            onfireElectricB1 = null;
        }
        if (onfirePowerBlue)
        {
            Destroy(onfirePowerBlue);
            onfirePowerBlue = null;
        }
        if (onfirePowerBlue1)
        {
            Destroy(onfirePowerBlue1);
            onfirePowerBlue1 = null;
        }
        // RemoveAllListeners clears every runtime listener on this button, whichever code added
        // it.
        GamePlayUI.instance.onFireContainer.Find("img-score-back").GetComponent<Button>().onClick.RemoveAllListeners();

        // Unsubscribes from the static music event so it no longer calls into this disabled
        // object. The cat-path repeat is cancelled before its object is destroyed.
        AudioManager.OnMusicStatusChangedEvent -= OnMusicChangeEvent;
        GamePlayUI.instance.isGamePlay = false;
        if (cat_path != null)
        {
            CancelInvoke("catPathAnimation");
            Destroy(cat_path);
            cat_path = null;
        }
    }
}
