/*
 * Chooses board cells for a boss attack and plays that attack as coroutines on the shared GamePlay
 * state. selectRandomBlock collects candidate blocks from totalBlockList into the validBlockList
 * field, may replace its first entries with targets found by MatchIndicator, and pads the wait so
 * the throw starts about 1.7 seconds after the search began. It then calls whichever boss
 * animation controller exists and waits again. If BossThrowCrystlePowerFlag is true by then, it
 * runs bossAttacksAsPerPro on the chosen cells, with a shape that depends on the level objective
 * and bossNo. candyViewFalse hides an object after an optional delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// The delay is awaited only when positive. The null test comes after the wait because Unity's
    /// overloaded null check also reports destroyed objects, so a candy removed during the delay is
    /// skipped.
    /// </summary>
    IEnumerator candyViewFalse(GameObject _Candy, float delay = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        if (_Candy != null)
        {
            _Candy.gameObject.SetActive(false);
        }
    }

	IEnumerator selectRandomBlock()
    {
        bossThrowCrystlePowerTimeSet = false;
        validBlockList.Clear();
        validBlockList = new List<BlockManager>();
        // Tag "4" blocks go here directly, while bomb ("3") and stripe blocks are appended
        // afterwards, so the final order is tag 4 first, then 3, then the rest.
        List<BlockManager> powerBlockList = new List<BlockManager>();
        List<BlockManager> BombpowerBlockList = new List<BlockManager>();
        List<BlockManager> StripepowerBlockList = new List<BlockManager>();

        BlockManager bm = null;
        List<BlockManager> bmList = new List<BlockManager>();
        // Measures how long the MatchIndicator search takes, so that the later wait can subtract
        // it.
        float beforTime = Time.time;
        if (bossNo == 2)
        {
            // Boss 2 receives a list of target blocks and boss 1 a single block. For any other
            // bossNo, bm stays null and bmList stays empty.
            yield return StartCoroutine(MatchIndicator.instance.getProperInlineObjectForAttack((List<BlockManager> b1) =>
            {
                bmList = b1;
            }));
        }

        else if (bossNo == 1)
        {
            yield return StartCoroutine(MatchIndicator.instance.getProperInlineObjectForAttack((BlockManager b1) =>
            {
                bm = b1;
            }));
        }

        float TackTime = Time.time - beforTime;

        // Candidates must have _BlockType 42 to 46 and a candy. Tags are parsed with int.Parse,
        // which throws on a non-numeric tag.
        foreach (BlockManager _Temp in totalBlockList)
        {
            if (bossNo == 2)
            {
                if (_Temp != null && _Temp._BlockType > 41 && _Temp._BlockType < 47 && _Temp._Candy != null)
                {

                    // The Clamp equality holds only for values 1 to 4. For example, tag "2" or
                    // "37" goes to the stripe list, tag "4" to powerBlockList, and "5" to neither
                    // list.
                    if ((int.Parse(_Temp._Candy.tag) == Mathf.Clamp(int.Parse(_Temp._Candy.tag), 1, 4)) || _Temp._Candy.tag == "37" || _Temp._Candy.tag == "38")
                    {
                        if (_Temp._Candy.tag == "4")
                        {
                            powerBlockList.Add(_Temp);
                        }
                        else if (_Temp._Candy.tag == "3")
                        {
                            BombpowerBlockList.Add(_Temp);
                        }
                        else
                        {
                            StripepowerBlockList.Add(_Temp);
                        }
                    }
                    else if (_Temp._Candy.tag == "0")
                    {
                        validBlockList.Add(_Temp);
                    }
                }
            }
            else
            {
                // For other bosses, only plain candies with tag "0" are collected.
                if (_Temp != null && _Temp._BlockType > 41 && _Temp._BlockType < 47 && _Temp._Candy != null && _Temp._Candy.tag == "0")
                {
                    validBlockList.Add(_Temp);
                }
            }

        }
        foreach (BlockManager _BmTemp in BombpowerBlockList)
        {
            powerBlockList.Add(_BmTemp);
        }
        foreach (BlockManager _BmTemp in StripepowerBlockList)
        {
            powerBlockList.Add(_BmTemp);
        }
        // A candy with any of these tags keeps its block from becoming the MatchIndicator override
        // or a neighbour target in the boss 1 attack.
        List<string> tagsToCheck = new List<string>{
            "12","13","16","21","31","32","34","35","36"};
        // The attack is skipped entirely when no plain candidate exists or the game has ended.
        if (validBlockList.Count > 0 && !gameOver && !gameComplete)
        {
            // The shuffle makes index 0, the main target, random unless it is overridden below.
            ShuffleGenericList(validBlockList);
            if (bm != null)
            {
                // The MatchIndicator block replaces the random first target, unless its candy
                // carries one of the protected tags.
                if (bm._Candy == null || (bm._Candy != null && !tagsToCheck.Contains(bm._Candy.tag)))
                {
                    if (validBlockList.Count > 0)
                    {
                        validBlockList[0] = bm;
                    }
                    else
                    {
                        validBlockList.Add(bm);
                    }
                }
            }

            // bmList blocks are appended after the power blocks. The combined list then overwrites
            // validBlockList from index 0 and extends it when longer. For example, 3 valid and 5
            // power blocks give indices 0–2 overwritten and 3–4 appended.
            if (bmList.Count > 0)
            {
                bmList.ForEach(o => powerBlockList.Add(o));

                for (int i = 0; i < powerBlockList.Count; i++)
                {
                    if (validBlockList.Count > i)
                    {
                        validBlockList[i] = powerBlockList[i];
                    }
                    else
                    {
                        validBlockList.Add(powerBlockList[i]);
                    }
                }
            }

            if(bossNo == 3){
                yield return new WaitForSeconds(1f);
            }

            if (!gameComplete)
            {
                if (Boss1AnimationController.instance != null)
                {

                    // This tops the wait up to 1.7 seconds. A search of 0.5 s gives a 1.2 s wait,
                    // and a search longer than 1.7 s gives no wait.
                    TackTime = 1.7f - TackTime;
                    Debug.Log("TackTime : "+TackTime);
                    if (TackTime > 0)
                    {
						yield return new WaitForSeconds (TackTime);
                    }

                    // With showHelp on at helpMatchBossStage 2, the target is fixed to
                    // _BlockList[5][4] instead of a random cell.
                    if (Constants.showHelp && helpMatchBossStage == 2)
                    { 
                        validBlockList[0] = _BlockList[5][4];
                    }

                    Boss1AnimationController.instance.onBossThrowCrystlePower(validBlockList[0]);
                }       
                else if (Boss2AnimationController.instance != null)
                {

                    TackTime = 1.7f - TackTime;
                    if (TackTime > 0)
                    {
						yield return new WaitForSeconds (TackTime);
                    }
                    Boss2AnimationController.instance.onBossThrowCrystlePower(validBlockList[0]);

                }   
                else if (Boss3AnimationController.instance != null)
                {
                    if (Constants.showHelp && helpMatchBoss3Stage == 2)
                    { 
                        // The boss 3 help stage writes three fixed cells, so validBlockList needs
                        // at least three entries at this point.
                        validBlockList[0] = _BlockList[4][7];
                        validBlockList[1] = _BlockList[1][4];
                        validBlockList[2] = _BlockList[7][8];
                    }
                    Boss3AnimationController.instance.onBossThrowCrystlePower(validBlockList[0]);
                    yield return new WaitForSeconds(1f);
                }
                // Landscape-left waits 0.4 s, except for boss 3. Every other case waits 0.7 s.
                if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
                {
					if (bossNo == 3) {
						yield return new WaitForSeconds (0.7f);
					} else {
						yield return new WaitForSeconds (0.4f);
					}
				} 
                else
                {
					yield return new WaitForSeconds (0.7f);
				}
                
                // The flag is consumed here. If nothing set it during the waits, no attack is
                // applied.
                if(BossThrowCrystlePowerFlag)
                {
                    
                    BossThrowCrystlePowerFlag = false;
                    if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss2) {
						// The first probability entry is read as the number of cells to hit. For
						// example, 3 gives j = 2, 1, 0: cells 2 and 1 get a trail from cell 0 and
						// a non-awaited attack, then cell 0 is hit last and awaited with the flag
						// true.
						int i = int.Parse (bossAttacksListProb [0].ToString ()) - 1;
						for (int j = i; j >= 0; j--) {
							if(j==0){
                                yield return StartCoroutine(bossAttacksAsPerPro(validBlockList[0],0,true));
							}else{
								// Indices beyond the list are skipped, so fewer cells are hit when
								// validBlockList is short.
								if (j <= validBlockList.Count - 1) {
									// The trail starts 0.9 units in front of the main target's
									// candy, then 0.011 further, and flies to cell j at that
									// depth.
									Vector3 sp = new Vector3(validBlockList[0]._Candy.transform.position.x,validBlockList[0]._Candy.transform.position.y,validBlockList[0]._Candy.transform.position.z - 0.9f);

                                    Transform jelly_bean_trail = ParticleSpawner.ParticlePool.Spawn("crystal_ball_trail_small");
                                    jelly_bean_trail.transform.position = new Vector3(sp.x,sp.y,sp.z - 0.011f);
                                    SlerpTest8 _Slerp = jelly_bean_trail.gameObject.AddComponent<SlerpTest8>();
                                    _Slerp.startAnimation(jelly_bean_trail.transform.position, new Vector3(validBlockList[j]._Candy.transform.position.x,validBlockList[j]._Candy.transform.position.y,jelly_bean_trail.transform.position.z));
                                    iTween.PunchScale(jelly_bean_trail.gameObject, iTween.Hash("x",1.5f, "y",1.5f, "delay", 0.07, "time", 1.5F));
                                    StartCoroutine(bossAttacksAsPerPro(validBlockList[j],0,false));
								}
							}
						}
						yield return new WaitForSeconds (1.5f);
					} else if (bossNo == 1) {
                        List<BlockManager> bossAttacks33List = new List<BlockManager>();
                        bossAttacks33List.Add(validBlockList[0]);
                        // If more than a fifth of the usable blocks have been attacked, only a 2×2
                        // square is hit (target, right, down, right-down). Otherwise the target
                        // and all eight neighbours are hit. For example, with 100 usable blocks
                        // the threshold is 20.
                        if (totalbossAttackBlock > totalUsebleBlockList.Count / 5) {
							bossAttacks33List.Add(validBlockList[0]._RightAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._DownAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._RightDownAdjacentBlock);
						} else {
							bossAttacks33List.Add(validBlockList[0]._LeftAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._RightAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._UpAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._DownAdjacentBlock);

							bossAttacks33List.Add(validBlockList[0]._LeftDownAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._LeftUpperAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._RightDownAdjacentBlock);
							bossAttacks33List.Add(validBlockList[0]._RightUpperAdjacentBlock);
						}

						int caseId = 0;
						int objIndex = 0;
						if (bossAttacksListProb.Count > 0) {
							// This is a cumulative pick over integer rolls 0–99. With weights
							// [50,30,20] and a roll of 65, i=0 sums to 50 (no) and i=1 sums to 80
							// (yes), so caseId = bossAttacksList[1]. A roll at or above the total
							// weight leaves objIndex at 0.
							float probvalue = UnityEngine.Random.Range (0, 100);
							for(int i=0;i<bossAttacksListProb.Count;i++){

								float al = 0;
								for(int j=i;j >= 0;j--){
									al += bossAttacksListProb[j];
								}
								if(probvalue < al){
									objIndex = i;
									break;
								}
							}
							caseId = bossAttacksList [objIndex];
						} else {
							// When there is no weight table, the case is drawn uniformly from 0 to
							// 29.
							caseId = UnityEngine.Random.Range (0, 30);
						}

						// The loop runs backwards so the neighbour attacks start without waiting,
						// and the centre at index 0 runs last with the big blast and is awaited.
						for (int i = bossAttacks33List.Count- 1; i >= 0; i--) {
							if (bossAttacks33List [i] != null) {
								if (bossAttacks33List [i]._Block != null) {
									// Null entries, cells without a _Block, and block types 0, 1,
									// 39, 40 and 41 are never attacked.
									if (bossAttacks33List [i]._BlockType != 0 && bossAttacks33List [i]._BlockType != 1 
                                        && bossAttacks33List[i]._BlockType != 39 
                                        && bossAttacks33List[i]._BlockType != 40 && bossAttacks33List[i]._BlockType != 41) {

										// Cases 20 and 21 apply only to cells that hold a candy.
										if (caseId != 20 || (caseId == 20 && bossAttacks33List [i]._Candy != null)) {
											if (caseId != 21 || (caseId == 21 && bossAttacks33List [i]._Candy != null)) {
												
                                                if (i == 0) {
                                                    
                                                    Transform jelly_bean_blast = ParticleSpawner.ParticlePool.Spawn("crystal_ball_blast_big");
                                                    jelly_bean_blast.position = new Vector3(bossAttacks33List [i]._Block.position.x,bossAttacks33List [i]._Block.position.y,-2.9f);

													yield return StartCoroutine(bossAttacksAsPerPro(bossAttacks33List [i], caseId,false));
												}
                                                else   if(bossAttacks33List [i]._Candy  == null || (bossAttacks33List [i]._Candy != null && !tagsToCheck.Contains(bossAttacks33List [i]._Candy.tag))){
													if ((caseId == 1 || caseId == 2 || caseId == 3 || caseId == 7 || caseId == 8 || caseId == 9 || caseId == 32)
													    && (bossAttacks33List [i]._BlockType == 12 || bossAttacks33List [i]._BlockType == 13 || bossAttacks33List [i]._BlockType == 14 || bossAttacks33List [i]._BlockType == 15 || bossAttacks33List [i]._BlockType == 30 || bossAttacks33List [i]._BlockType == 31 || bossAttacks33List [i]._BlockType == 32 || bossAttacks33List [i]._BlockType == 55 || bossAttacks33List[i]._BlockType > 41 && bossAttacks33List[i]._BlockType < 52)
													    || ((caseId == 4 || caseId == 5 || caseId == 6 || caseId == 10 || caseId == 11 || caseId == 12 || caseId == 27 || caseId == 31) && (bossAttacks33List [i]._BlockType > 41 && bossAttacks33List [i]._BlockType < 52))
													    || (caseId == 20 || caseId == 21 || ((caseId == 24 && bossAttacks33List [i]._BlockType != 33)
													        || ((caseId == 25 && bossAttacks33List [i]._BlockType != 33 && bossAttacks33List [i]._BlockType != 17)
													        || (caseId == 26 && bossAttacks33List [i]._BlockType != 33 && bossAttacks33List [i]._BlockType != 17 && bossAttacks33List [i]._BlockType != 16))))) {

														StartCoroutine(bossAttacksAsPerPro(bossAttacks33List [i], caseId, false));
													}
												}
											}
										}
									}
								}
							}
						}
					} else if (bossNo == 3) {
						// Same pattern as the Boss2 objective, with a null check per cell, a
						// different trail, a shorter punch and a 0.7 s closing wait.
						int i = int.Parse (bossAttacksListProb [0].ToString ()) - 1;
						for (int j = i; j >= 0; j--) {
							if(j==0){
							   yield return StartCoroutine(bossAttacksAsPerPro(validBlockList[0],0,true));
							}else{
								if (j <= validBlockList.Count - 1) {
									if(validBlockList[j] != null)
                                {   
									Vector3 SP = new Vector3(validBlockList[0]._Candy.transform.position.x,validBlockList[0]._Candy.transform.position.y,validBlockList[0]._Candy.transform.position.z - 0.9f);
									
									Transform jelly_bean_trail = ParticleSpawner.ParticlePool.Spawn("licorise_trail");
									jelly_bean_trail.transform.position = new Vector3(SP.x,SP.y,SP.z - 0.011f);
									SlerpTest8 _Slerp = jelly_bean_trail.gameObject.AddComponent<SlerpTest8>();
									_Slerp.startAnimation(jelly_bean_trail.transform.position, new Vector3(validBlockList[j]._Candy.transform.position.x,validBlockList[j]._Candy.transform.position.y,jelly_bean_trail.transform.position.z));
									iTween.PunchScale(jelly_bean_trail.gameObject, iTween.Hash("x",1.5f, "y",1.5f, "delay", 0.07, "time", 0.9F));

                                    StartCoroutine(bossAttacksAsPerPro(validBlockList[j],0,false));
								}
							  }
							}
						}
						yield return new WaitForSeconds (0.7f);
					}
				}
            }
        }
    }
}
