/*
 * Runs the on-fire power once its bar is full or a boost screen forces it, then resets the bar and
 * either strikes the boss or joins two board edge blocks with a blast. onFireClick drives every
 * step in order, with waits between the effects, so it has to be started as a coroutine and left
 * to finish. With a boss present it adds 2000 points, plays shock effects and starts
 * reduceMoleHealth. Without one it picks two edge blocks, either from per-board pair tables or by
 * a shuffled search for board sides not yet touched. It then builds the straight line of cells
 * between them into selectedBlocks and awaits onEdgeMatchBlast. EdgeMatchBlocks,
 * EdgeMatchBlockPutted, PreEdgeBlock and PreEdgeBlockList are GamePlay fields that carry picks
 * across loop passes and across calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Firebase.Analytics;
using LannoLin.Controllers;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class GamePlay : MonoBehaviour {
    #region Fire
    /// <summary>
    /// Coroutine that fires the power; onFireBoostScreen skips the charge check. Nothing fires when
    /// the bar is not full and no boost is asked for, or when the game is over or complete, and in
    /// those cases input is not re-enabled here either.
    /// </summary>
    public IEnumerator onFireClick(bool onFireBoostScreen = false) {
        // Cleared on every call before the charge check, so it is reset even when the power does
        // not fire.
        onfirechangesboardFlag = false;
        // Fires when the charge has reached barFillValue, for example 10 >= 10, or whenever the
        // boost screen forces it, whatever the charge.
        if (onFireCounter >= barFillValue || onFireBoostScreen) {
            if (!gameOver && !gameComplete) {

                StartCoroutine(PlayClip(GamePlaySounds.instance.BarButtonFullVoice, 0));

                // Charge is zeroed before any wait, so a second non-boost call made during the
                // animations below fails the check.
                onFireCounter = 0;

                if (onFireBoostScreen) {
                    // Kept in a field so the end of the coroutine, after all waits, knows to hand
                    // input back.
                    onFireBoostScreenFlag = true;
                }
                onFireBoostScreen = false;

                // In stage 3 of the boss help sequence, the help coroutine runs to its end before
                // any effect plays.
                if (helpMatchBossStage == 3 && totalBoss > 0) {
                    yield return transform.GetComponent<HelpMatchBoss>().StartCoroutine("Start3");
                }
                // The marker is looked up by boss count, e.g. boss_onfire2 when totalBoss is 2; it
                // is hidden and a blast is spawned at its x and y with z -6.
                GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).gameObject.SetActive(false);
                Transform boss_onfire_blast = ParticleSpawner.ParticlePool.Spawn("boss_onfire_blast");
                boss_onfire_blast.localPosition = new Vector3(GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).position.x, GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).position.y, -6);
                yield return new WaitForSeconds(1f);

                Image OnfireBar = GamePlayUI.instance.onFireContainer.Find("Onfire-Bar").Find("barfill").GetComponent<Image>();

                float curruntBarFill = OnfireBar.fillAmount;
                // iTween animates the fill from its current value to 0 over 0.7 seconds, calling
                // updateOnfireBar on this object each frame; the coroutine does not wait for it.
                iTween.ValueTo(gameObject, iTween.Hash("from", curruntBarFill, "to", 0f, "time", .7f, "easetype", "linear", "onupdate", "updateOnfireBar", "onupdatetarget", gameObject));

                // Boss branch: every boss animation controller that exists plays its shock, and a
                // lightning bolt from the marker's parent strikes one unit above the boss
                // character.
                if (totalBoss > 0) {
                    if (Boss1AnimationController.instance != null) {
                        Boss1AnimationController.instance.BossThunderShock();
                    }

                    if (Boss2AnimationController.instance != null) {
                        Boss2AnimationController.instance.BossThunderShock();
                    }

                    if (Boss3AnimationController.instance != null) {
                        Boss3AnimationController.instance.BossThunderShock();
                    }

                    GameObject shockWave = null;
                    // A new ShockWave prefab is loaded and instantiated on each use and drawn at
                    // sorting order 3.
                    shockWave = Instantiate(Resources.Load("Prefabs/GamePlay/ShockWave")) as GameObject;
                    shockWave.GetComponent<ParticleRenderer>().sortingOrder = 3;
                    shockWave.transform.SetParent(GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).parent);

                    // Landscape-left keeps the shockwave at z 0; any other orientation pushes it
                    // to z -300. The same rule is used for both edge-block bolts below.
                    if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
                        shockWave.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                    } else {
                        shockWave.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -300);
                    }

                    LightningBolt lb = shockWave.GetComponent<LightningBolt>();
                    lb.target = GamePlayUI.instance.BossCharacter.transform;
                    lb.targetPosition = new Vector3(GamePlayUI.instance.BossCharacter.transform.position.x, GamePlayUI.instance.BossCharacter.transform.position.y + 1, GamePlayUI.instance.BossCharacter.transform.position.z);
                    lb.enabled = true;

                    // Score, sounds and the shock particle follow the bolt after 0.35 seconds.
                    yield return new WaitForSeconds(.35f);

                    int ds = 2000;

                    AddScore(ds, new Vector3(), "-1", 0);

                    StartCoroutine(PlayClip(GamePlaySounds.instance.OnFireSparkBoss, 0));
                    StartCoroutine(PlayClip(GamePlaySounds.instance.BossShockedSound, 0));

                    Transform boss_onfire_shock = ParticleSpawner.ParticlePool.Spawn("boss_onfire_shock");
                    boss_onfire_shock.localPosition = new Vector3(GamePlayUI.instance.BossCharacter.transform.position.x, GamePlayUI.instance.BossCharacter.transform.position.y+1, -6);
                    boss_onfire_shock.localScale = Vector3.one;

                    // Random.Range with ints excludes its upper bound, so the boss loses 5, 6 or 7
                    // health; the coroutine is started, not awaited.
                    StartCoroutine(reduceMoleHealth(UnityEngine.Random.Range(5, 8), 0f));

                } else if (EdgeBlocks.Count > 0) {
                  
                    // Without a boss, two edge blocks are chosen over at most two passes, one
                    // block per pass. r_No gets a slot for each pass that has enough candidates
                    // and holds the index of the candidate picked from the shuffled list.
                    List<int> r_No = new List<int>();
                    for (int yagoo = 0; yagoo < 2; yagoo++) {

                        emtyEdgeBlock.Clear();
                        UpgradeSelectedBlocks(true);

                        // The candidate list is rebuilt from scratch on each pass.
                        TotalEdgeBlocks.Clear();

                        int PreEdgeBlockID = -1;
                        // 1-based position of the block picked in the previous pass, or -1 when
                        // there is none. For example, index 4 in EdgeBlocks gives 5, which matches
                        // the 1-based numbers used in the pair tables.
                        PreEdgeBlockID = EdgeBlocks.FindIndex(o => o == PreEdgeBlock);
                        PreEdgeBlockID = PreEdgeBlockID == -1 ? -1 : PreEdgeBlockID + 1;

                        // The candidate count must exceed this value. The board-wide search keeps
                        // 1 and so needs at least two candidates; both table paths set 0, so one
                        // candidate is enough.
                        int TotalEdgeBlocksCount = 1;

                        // A multi-board string holds one pair table per board, separated by '|',
                        // and replaces MatchProbForEdgeBlocks; the entry at CurrentBoard - 1
                        // belongs to the current board.
                        if (MultiBoardMatchProbForEdgeBlocks != "" && MultiBoardMatchProbForEdgeBlocks.Length > 0) {
                            MatchProbForEdgeBlocks = MultiBoardMatchProbForEdgeBlocks.Split('|').ToList();
                        }

                        // Scripted mode: PreEdgeBlockList is a queue of 'a_b' pairs of 1-based
                        // EdgeBlocks positions, refilled from the board's table when empty. The
                        // first pick takes a; the second takes b and removes the pair. So the
                        // entry 3_7 yields EdgeBlocks[2], then EdgeBlocks[6].
                        if (!MatchProbForEdgeBlocksRandom) {
                            if (PreEdgeBlockList.Count == 0) {
                                PreEdgeBlockList = MatchProbForEdgeBlocks[GamePlayUI.instance.CurrentBoard - 1].Split(',').ToList();
                            }
                            string[] data = PreEdgeBlockList[0].Split('_');

                            if (EdgeMatchBlocks.Count == 0) {
                                TotalEdgeBlocks.Add(EdgeBlocks[int.Parse(data[0]) - 1]);
                            } else if (EdgeMatchBlocks.Count == 1) {
                                TotalEdgeBlocks.Add(EdgeBlocks[int.Parse(data[1]) - 1]);
                                PreEdgeBlockList.RemoveAt(0);
                            }

                            TotalEdgeBlocksCount = 0;
                        } else if (PreEdgeBlockID != -1 && (MatchProbForEdgeBlocks.Count > 0) && (MatchProbForEdgeBlocks[GamePlayUI.instance.CurrentBoard - 1] != "") && MatchProbForEdgeBlocks[GamePlayUI.instance.CurrentBoard - 1].Length > 0) {
                            MatchProbForEdgeBlocks[GamePlayUI.instance.CurrentBoard - 1].Split(',').ToList().ForEach(o => {
                                string[] data = o.Split('_');

                                if (data[0] == PreEdgeBlockID + "") {
                                    TotalEdgeBlocks.Add(EdgeBlocks[int.Parse(data[1]) - 1]);
                                } else if (data[1] == PreEdgeBlockID + "") {
                                    TotalEdgeBlocks.Add(EdgeBlocks[int.Parse(data[0]) - 1]);
                                }
                                TotalEdgeBlocksCount = 0;
                            });
                        } else {
                            // Otherwise, every edge block whose row lies on the current board
                            // qualifies. Boards are stacked nine rows apart, so board 2 with
                            // TotalRowCount 9 accepts rows 9 through 17.
                            TotalEdgeBlocks = EdgeBlocks.FindAll(o => o._RowID >= (GamePlayUI.instance.CurrentBoard - 1) * 9 && o._RowID <= (TotalRowCount - 1) + ((GamePlayUI.instance.CurrentBoard - 1) * 9)).ToList();
                        }


                        // Candidates are shuffled and scanned. The scan stops at the first block,
                        // not already picked, that reaches a board side not yet marked in
                        // EdgeMatchBlockPutted; otherwise it ends on the last index.
                        if (TotalEdgeBlocks.Count > TotalEdgeBlocksCount) {
                            r_No.Add(-1);
                            ShuffleGenericList(TotalEdgeBlocks);
                            for (int t = 0; t < TotalEdgeBlocks.Count; t++) {
                                r_No[r_No.Count - 1] = t;
                                BlockManager temp = TotalEdgeBlocks[t];

                                if (!EdgeMatchBlocks.Contains(temp)) {

                                    // A block that lies off all four sides of the playable area is
                                    // passed to checkEmtyBlock. The sides are the board's first
                                    // row, column 0, and the last row and last column less the
                                    // added space. checkEmtyBlock may give another block to use
                                    // for the side checks, and null keeps the original. The block
                                    // actually picked is still the one at index t.
                                    if (temp._RowID != (GamePlayUI.instance.CurrentBoard - 1) * 9 &&
                                    temp._ColumnID != 0 &&
                                    temp._RowID != ((TotalRowCount - 1) + ((GamePlayUI.instance.CurrentBoard - 1) * 9) - CurrentAddedSpaceRow) &&
                                    temp._ColumnID != ((TotalColumnCount - 1) - CurrentAddedSpaceColumn)) {
                                        List<BlockManager> EdgeCheckedBlocks = new List<BlockManager>();

                                        temp = checkEmtyBlock(temp, ref EdgeCheckedBlocks);
                                        if (temp == null) {
                                            temp = TotalEdgeBlocks[t];
                                        }

                                    }

                                    // Side markers are 1 for the first row, 2 for column 0, 3 for
                                    // the last row and 4 for the last column. x keeps the count
                                    // before the checks, so growth shows that a new side was
                                    // reached.
                                    int x = EdgeMatchBlockPutted.Count;

                                    if (temp._RowID == (GamePlayUI.instance.CurrentBoard - 1) * 9) {
                                        // A first-row block at column 0 that is not the last
                                        // candidate adds marker 1 only while marker 2 is absent;
                                        // any other first-row block adds marker 1 once.
                                        if (temp._ColumnID == 0 && (t < TotalEdgeBlocks.Count - 1)) {
                                            if (!EdgeMatchBlockPutted.Contains(2))
                                                EdgeMatchBlockPutted.Add(1);
                                        } else {
                                            if (!EdgeMatchBlockPutted.Contains(1))
                                                EdgeMatchBlockPutted.Add(1);
                                        }
                                    }

                                    if (temp._ColumnID == 0 && !EdgeMatchBlockPutted.Contains(2)) {
                                        EdgeMatchBlockPutted.Add(2);
                                    }

                                    if (temp._RowID == ((TotalRowCount - 1) + ((GamePlayUI.instance.CurrentBoard - 1) * 9) - CurrentAddedSpaceRow) && !EdgeMatchBlockPutted.Contains(3)) {
                                        EdgeMatchBlockPutted.Add(3);
                                    }
                                    if (temp._ColumnID == ((TotalColumnCount - 1) - CurrentAddedSpaceColumn) && !EdgeMatchBlockPutted.Contains(4)) {
                                        EdgeMatchBlockPutted.Add(4);
                                    }

                                    // A new marker means this candidate reaches a fresh side, so
                                    // it is the one chosen.
                                    if (x < EdgeMatchBlockPutted.Count) {
                                        r_No[r_No.Count - 1] = t;
                                        break;
                                    }
                                }

                                // With exactly two candidates, the first one not already picked is
                                // taken without waiting for a new side.
                                if (TotalEdgeBlocks.Count == 2) {
                                    if (!EdgeMatchBlocks.Contains(temp)) {
                                        break;
                                    }
                                }
                            }

                            // The chosen candidate moves from TotalEdgeBlocks into
                            // EdgeMatchBlocks. After the first pick it is saved as PreEdgeBlock,
                            // so the next pass can find its partners, and the blast is skipped for
                            // now.
                            EdgeMatchBlocks.Add(TotalEdgeBlocks[r_No[r_No.Count - 1]]);
                            TotalEdgeBlocks.Remove(TotalEdgeBlocks[r_No[r_No.Count - 1]]);


                            if (EdgeMatchBlocks.Count == 1) {
                                PreEdgeBlock = EdgeMatchBlocks[0];
                                continue;
                            }
                        }
                        // Both blocks chosen: bolts strike each block, and after 0.35 seconds
                        // blasts and power effects appear on them and 2500 points are added.
                        if (EdgeMatchBlocks.Count == 2) {
                            onfireStartForScore = true;
                            GameObject shockWave = null;
                            StartCoroutine(PlayClip(GamePlaySounds.instance.OnFireSparkFairy, 0));
                            shockWave = Instantiate(Resources.Load("Prefabs/GamePlay/ShockWave")) as GameObject;
                            shockWave.transform.SetParent(GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).parent);

                            if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
                                shockWave.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                            } else {
                                shockWave.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -300);
                            }

                            LightningBolt lb = shockWave.GetComponent<LightningBolt>();
                            lb.target = EdgeMatchBlocks[0]._Block;
                            lb.targetPosition = new Vector3(EdgeMatchBlocks[0]._Block.position.x, EdgeMatchBlocks[0]._Block.position.y, EdgeMatchBlocks[0]._Block.position.z);
                            lb.enabled = true;

                            GameObject shockWave1 = null;
                            StartCoroutine(PlayClip(GamePlaySounds.instance.OnFireSparkFairy, 0));
                            shockWave1 = Instantiate(Resources.Load("Prefabs/GamePlay/ShockWave")) as GameObject;
                            shockWave1.transform.SetParent(GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).parent);

                            if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
                                shockWave1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                            } else {
                                shockWave1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -300);
                            }

                            LightningBolt lb1 = shockWave1.GetComponent<LightningBolt>();
                            lb1.target = EdgeMatchBlocks[1]._Block;
                            lb1.targetPosition = new Vector3(EdgeMatchBlocks[1]._Block.position.x, EdgeMatchBlocks[1]._Block.position.y, EdgeMatchBlocks[1]._Block.position.z);
                            lb1.enabled = true;

                            yield return new WaitForSeconds(.35f);

                            StartCoroutine(PlayClip(GamePlaySounds.instance.OnBoardMakePower, 0));

                            Transform boss_onfire_blast1 = ParticleSpawner.ParticlePool.Spawn("boss_onfire_blast_Candy");
                            boss_onfire_blast1.localPosition = new Vector3(EdgeMatchBlocks[0]._Block.position.x, EdgeMatchBlocks[0]._Block.position.y, -6);

                            Transform boss_onfire_blast2 = ParticleSpawner.ParticlePool.Spawn("boss_onfire_blast_Candy");
                            boss_onfire_blast2.localPosition = new Vector3(EdgeMatchBlocks[1]._Block.position.x, EdgeMatchBlocks[1]._Block.position.y, -6);

                            // Each effect pair is created only while its field is null, then
                            // parented to one chosen block at local z -2 and 0.3 with this
                            // object's scale.
                            if (onfireElectricB == null) {
                                onfireElectricB = Instantiate(Resources.Load("onfire electric B")) as GameObject;
                                onfireElectricB.transform.localScale = transform.localScale;
                                onfireElectricB.transform.SetParent(EdgeMatchBlocks[0]._Block);
                                onfireElectricB.transform.localPosition = new Vector3(0, 0, -2);

                                onfirePowerBlue = Instantiate(Resources.Load("onfire power-blue")) as GameObject;
                                onfirePowerBlue.transform.localScale = transform.localScale;
                                onfirePowerBlue.transform.SetParent(EdgeMatchBlocks[0]._Block);
                                onfirePowerBlue.transform.localPosition = new Vector3(0, 0, .3f);
                            }
                            if (onfireElectricB1 == null) {
                                onfireElectricB1 = Instantiate(Resources.Load("onfire electric B")) as GameObject;
                                onfireElectricB1.transform.localScale = transform.localScale;
                                onfireElectricB1.transform.SetParent(EdgeMatchBlocks[1]._Block);
                                onfireElectricB1.transform.localPosition = new Vector3(0, 0, -2);

                                onfirePowerBlue1 = Instantiate(Resources.Load("onfire power-blue")) as GameObject;
                                onfirePowerBlue1.transform.localScale = transform.localScale;
                                onfirePowerBlue1.transform.SetParent(EdgeMatchBlocks[1]._Block);
                                onfirePowerBlue1.transform.localPosition = new Vector3(0, 0, .3f);
                            }
                            // Clearing PreEdgeBlock makes the next call start its first pass
                            // without a previous block.
                            PreEdgeBlock = null;

                            AddScore(2500, new Vector3(), "-1", 0);

                            // In stage 3 of the on-fire help sequence, its coroutine runs to the
                            // end before the line is built.
                            if (helpMatchOnfireStage == 3) {
                                yield return transform.GetComponent<HelpMatchOnfire>().StartCoroutine("Start3");
                            }

                            // Block names are 'row_column', so the name 4_2 parses to row 4,
                            // column 2.
                            int block1RowId = int.Parse(EdgeMatchBlocks[0]._Block.name.Split('_')[0]);
                            int block1ColumnId = int.Parse(EdgeMatchBlocks[0]._Block.name.Split('_')[1]);

                            int block2RowId = int.Parse(EdgeMatchBlocks[1]._Block.name.Split('_')[0]);
                            int block2ColumnId = int.Parse(EdgeMatchBlocks[1]._Block.name.Split('_')[1]);

                            // Walks from the first block toward the second, one cell per step,
                            // moving diagonally while both row and column differ. It stops once it
                            // stands on the target, adding the target if missing. From 2_0 to 5_3
                            // the line is 2_0, 3_1, 4_2, 5_3. At most nine steps are taken, so no
                            // more than ten blocks are selected.
                            BlockManager currSelectBlock = EdgeMatchBlocks[0];
                            selectedBlocks.Clear();
                            selectedBlocks.Add((EdgeMatchBlocks[0]));

                            for (int t = 0; t < 9; t++) {
                                block1RowId = int.Parse(currSelectBlock._Block.name.Split('_')[0]);
                                block1ColumnId = int.Parse(currSelectBlock._Block.name.Split('_')[1]);
                                if (block1RowId < block2RowId) {
                                    if (block1ColumnId < block2ColumnId) {
                                        selectedBlocks.Add((_BlockList[block1RowId + 1][block1ColumnId + 1]));
                                    } else if (block1ColumnId > block2ColumnId) {
                                        selectedBlocks.Add((_BlockList[block1RowId + 1][block1ColumnId - 1]));
                                    } else {
                                        selectedBlocks.Add((_BlockList[block1RowId + 1][block1ColumnId]));
                                    }
                                } else if (block1RowId > block2RowId) {
                                    if (block1ColumnId < block2ColumnId) {
                                        selectedBlocks.Add((_BlockList[block1RowId - 1][block1ColumnId + 1]));
                                    } else if (block1ColumnId > block2ColumnId) {
                                        selectedBlocks.Add((_BlockList[block1RowId - 1][block1ColumnId - 1]));
                                    } else {
                                        selectedBlocks.Add((_BlockList[block1RowId - 1][block1ColumnId]));
                                    }
                                } else {
                                    if (block1ColumnId < block2ColumnId) {
                                        selectedBlocks.Add((_BlockList[block1RowId][block1ColumnId + 1]));
                                    } else if (block1ColumnId > block2ColumnId) {
                                        selectedBlocks.Add((_BlockList[block1RowId][block1ColumnId - 1]));
                                    } else {
                                        if (!selectedBlocks.Contains(_BlockList[block1RowId][block1ColumnId])) {
                                            selectedBlocks.Add((_BlockList[block1RowId][block1ColumnId]));
                                        }
                                        break;
                                    }
                                }
                                currSelectBlock = selectedBlocks[selectedBlocks.Count - 1];
                            }

                            // Candy bookkeeping lists are emptied before onEdgeMatchBlast is
                            // started by name after a 0.7-second pause and awaited.
                            LastCandyBlocks.Clear();
                            isCandyPowerCaseBlock.Clear();
                            yield return new WaitForSeconds(0.7f);

                            yield return StartCoroutine("onEdgeMatchBlast");


                            // Afterwards both blocks return to the candidate list and their
                            // background sprites turn white. The pick list and side markers are
                            // cleared, so the next on-fire use starts fresh.
                            TotalEdgeBlocks.Add(EdgeMatchBlocks[0]);
                            TotalEdgeBlocks.Add(EdgeMatchBlocks[1]);
                            EdgeMatchBlocks[0]._Block.Find("BgBox(Clone)").GetComponent<tk2dSprite>().color = Color.white;
                            EdgeMatchBlocks[1]._Block.Find("BgBox(Clone)").GetComponent<tk2dSprite>().color = Color.white;
                            EdgeMatchBlocks.Clear();
                            EdgeMatchBlockPutted.Clear();
                            onfireStartForScore = false;
                            yield return new WaitForSeconds(0.15f);
                        }



                    }
                }
                // A boost-screen call ends by re-enabling input and restarting match hints, only
                // after every wait above has passed.
                if (onFireBoostScreenFlag) {
                    onFireBoostScreenFlag = false;
                    Singleton<InputController>.Instance.EnableInput();
                    MatchIndicator.instance.StartHint();
                }
            }
        }
    }

    #endregion
}
