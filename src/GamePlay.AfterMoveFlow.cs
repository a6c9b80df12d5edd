/*
 * Runs the steps that follow each player move and ends by either finishing the level or handing
 * control back to the player. afterMove resets block visuals and per-move tallies. In quest mode
 * it scrolls the board after the ghost. It may show a one-time power-combination help. When a move
 * counts, it spends a move and decides win or loss, queues candies to drop from the top, and runs
 * infection and boss attacks. It then tests whether every objective item has left the current
 * board so a multi-board level can move on. The method and airBlowRow share state through the many
 * fields of the partial GamePlay class, and the order of the stages inside afterMove matters.
 */
using UnityEngine;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using System;
using LannoLin.Controllers;

public partial class GamePlay : MonoBehaviour
{
	/// <summary>
	/// Coroutine run after each move. When countMove is true, it runs the move accounting: move
	/// counter, end-of-level test, top drops, bombs, infection, boss turns and the satisfaction
	/// message. The rainbow list is refreshed when affected or countMove is true. A caller that
	/// yields on it waits for every nested coroutine it yields on, but not for the ones it only
	/// starts.
	/// </summary>
	public IEnumerator afterMove(bool countMove, bool affected = true)
	{
		// Every usable block gets its "root" child re-shown and its rotation reset to zero, so no
		// tilt left by earlier animations survives the move. Candies on block types 42 to 51 are
		// made visible again.
		foreach(BlockManager block in totalUsebleBlockList)
		{
			if(block._Block != null)
			{
				// Each non-null _Block must have a child named "root". Transform.Find returns null
				// otherwise, and the next call would throw.
				block._Block.Find("root").gameObject.SetActive(true);
				block._Block.Find("root").eulerAngles = new Vector3(0, 0, 0);
			}
            if (block._Block != null && block._BlockType > 41 && block._BlockType < 52 && block._Candy != null)
            {
                block._Candy.SetActive(true);
            }
		}

		if (LevelReader.instance.CheckQuestMode) 
		{
			if (LevelReader.instance.CheckQuestMode) 
			{
				// Waits for the cage-mode step, started by name, to finish before the ghost
				// position below is read.
				yield return StartCoroutine ("CageModeAfterMove");
			}
			
			// Rows added as cage space are left out. For example, 20 total rows with 5 added cage
			// rows give 15 actual rows.
			ActualBoardRow = TotalRowCount - LevelReader.instance.CurrentAddedSpaceRowForCage;
			
			// StartBlockGhost keeps the ghost as it was before this move. EndBlockGhost keeps
			// where it ends after GetEndBlockOfGhost, so both ends of the ghost's travel are
			// available afterwards.
			StartBlockGhost = GetGhost.ghost;
			
			BlockManager EndBlock = GetEndBlockOfGhost (GetGhost.ghost);
			
			if(EndBlock != GetGhost.ghost)
			{
				GetGhost.ghost = EndBlock;
			}
			EndBlockGhost = GetGhost.ghost;
            // The stick indicator fills only while the ghost is off the last actual row. On the
            // first fill, CheckStick is true and the distance runs from the bottom row. With 20
            // rows and the ghost on row 15, the fill is 19 - 15 = 4. Later moves measure from the
            // previous ghost row, so a move to row 12 fills 15 - 12 = 3.
            if (GetGhost.ghost._RowID != ActualBoardRow-1)
			{
                if (CheckStick)
                {
                    CheckStick = false;
                    StickBarFillTemp = GetGhost.ghost._RowID;
                    StickBarFill = TotalRowCount - 1;
                }
                else
                {
                    StickBarFill = StickBarFillTemp;
                    StickBarFillTemp = GetGhost.ghost._RowID;
                }
                yield return StartCoroutine(OnStickIndicatorFill(StickBarFill - StickBarFillTemp));
            }

            // LastRowView is how many rows the board must scroll so the ghost stays
            // RowDiffrenceOfGhost rows from the bottom. It is then capped so that LastRowView plus
            // HowManyRowShowOfGhost never passes ActualBoardRow. For example, with 15 actual rows,
            // the ghost on row 5 and a difference of 3, the result is 7. With 10 rows shown, 7 +
            // 10 - 15 = 2 is over the limit, so 7 becomes 5.
            if ((ActualBoardRow-GetGhost.ghost._RowID - Constants.RowDiffrenceOfGhost) > 0)
            {
                LastRowView = (ActualBoardRow-GetGhost.ghost._RowID - Constants.RowDiffrenceOfGhost);

                int tempView = LastRowView + Constants.HowManyRowShowOfGhost - ActualBoardRow;
				
                if(tempView > 0)
                {
                    LastRowView = LastRowView - tempView;
                }
				
                // Rows about to scroll into view are switched on before the board moves, from
                // HigherBoundry down by the newly revealed count, plus one extra row when that
                // bound is above zero. For example, with HigherBoundry 10, LastRowView 5 and
                // LastStatus 2, the rows from 10 down to 6 are activated.
                int tempLowerBoundry = ((TakeBoundry.HigherBoundry)-(LastRowView-LastStatus));
				
                if(tempLowerBoundry>0)
                {
                    tempLowerBoundry --;
                }
				
                for(int i = TakeBoundry.HigherBoundry ; i >= tempLowerBoundry; i--)
                {
                    for(int j = 0; j < TotalColumnCount; j++)
                    {
                        if(_BlockList[i][j]._Block != null)
                        {
                            _BlockList[i][j]._Block.gameObject.SetActive(true);
							
                            // Candies whose block type is listed in BlockCandyNoDisplay stay
                            // hidden even when their block is shown.
                            if(_BlockList[i][j]._Candy != null && !BlockCandyNoDisplay.Contains(_BlockList[i][j]._BlockType))
                            {
                                _BlockList[i][j]._Candy.SetActive(true);
                            }
                        }
                    }
                }
				
                // LastStatus holds the total rows already scrolled, and 0 means no scroll has
                // happened yet. The first scroll shifts the row boundaries and the board by the
                // whole LastRowView. Moving the board down ObjectBaseScale per row keeps the ghost
                // on screen, and the ghost stick's trail is hidden during the move.
                if(LastStatus == 0)
                {
                    LastStatus = LastRowView;
                    TakeBoundry.LowerBoundry = TakeBoundry.LowerBoundry - LastStatus;
                    TakeBoundry.HigherBoundry = TakeBoundry.HigherBoundry - LastStatus;
                    Vector3 currentPosition = GamePlayUI.instance.GamePlayRootPanel.transform.Find("Board").gameObject.transform.localPosition;
                    Vector3 toPosition = new Vector3(currentPosition.x,currentPosition.y-ObjectBaseScale*LastStatus,currentPosition.z);
                    Ghost.transform.Find ("fairy_diamondStick/trail").gameObject.SetActive (false);
					
                    // The tween's speed equals the row count. When it completes it calls
                    // removeBlockAnim on this object, and the move hint checker is restarted. A
                    // zero shift starts neither.
                    if(LastStatus != 0)
                    {
                        iTween.MoveTo(GamePlayUI.instance.GamePlayRootPanel.transform.Find("Board").gameObject,iTween.Hash("y",toPosition.y,"easetype",iTween.EaseType.linear,"oncompletetarget",this.gameObject,"oncomplete","removeBlockAnim","islocal",true,"speed",LastStatus));
                        MatchIndicator.instance.initPossibleMoveChecker();
                    }
                }
                else
                {
                    // Later scrolls move only by the change since the last one. With LastStatus 5
                    // and LastRowView 7, the boundaries and the board shift by 2 rows. A smaller
                    // LastRowView gives a negative shift, which moves the board back up.
                    TakeBoundry.LowerBoundry = TakeBoundry.LowerBoundry-(LastRowView - LastStatus);
                    TakeBoundry.HigherBoundry = TakeBoundry.HigherBoundry-(LastRowView - LastStatus);
                    Vector3 currentPosition1 = GamePlayUI.instance.GamePlayRootPanel.transform.Find("Board").gameObject.transform.localPosition;
                    Vector3 toPosition1 = new Vector3(currentPosition1.x,currentPosition1.y-ObjectBaseScale*(LastRowView - LastStatus),currentPosition1.z);
                    Ghost.transform.Find ("fairy_diamondStick/trail").gameObject.SetActive (false);
                    if((LastRowView - LastStatus) != 0)
                    {
                        iTween.MoveTo(GamePlayUI.instance.GamePlayRootPanel.transform.Find("Board").gameObject,iTween.Hash("y",toPosition1.y,"easetype",iTween.EaseType.linear,"oncompletetarget",this.gameObject,"oncomplete","removeBlockAnim","islocal",true,"speed",(LastRowView - LastStatus)));
                        MatchIndicator.instance.initPossibleMoveChecker();
                    }
                    // Stored after the shift so the next move measures its change from this scroll
                    // position.
                    LastStatus = LastRowView;
                }
            }
			if (LevelReader.instance.CheckQuestMode) 
			{
				// Departure and Boarding take the visible row range that the scroll above just
				// updated.
				Departure = TakeBoundry.HigherBoundry;
				Boarding = TakeBoundry.LowerBoundry;
			} 
			else 
			{
				Departure = (GamePlayUI.instance.CurrentBoard-1)*9;
				Boarding = TotalRowCount+(GamePlayUI.instance.CurrentBoard-1)*9;
			}
		}

		// The per-move tallies for layers, sounds and breaks start from zero on every call, so
		// counts from the previous move never add into this one.
		OneLayer =0;
		TwoLayer =0;
		ThreeLayer=0;
		PopCornChocolateCount = 0;
		PopCornCount = 0;
        WallNutFull = 0;
        WallNutHalf = 0;
        WireCandyBreak = 0;
        MultiColorStickBreak = 0;
        CageBreakSound = 0;
        WoodenTopCount = 0;
        WoodenBreakCount = 0;
        ParachuteCollectSound = 0;
        ParachuteCollect1Sound = 0;
        ParachuteCollect2Sound = 0;
		
		generateBunchCandyNo.Clear();
        
        // The power multiplier and the fish combo restart at 1 for each move, and the boss hit
        // splash depth returns to -7.5.
        BossThrowCrystlePowerFlag = false;
        PowerMultiplier = 1;
        fishCollectCombo = 1;
        boss_hit_splash_z = -7.5f;
        
        // When onfirechangesboardFlag is false, the on-fire step runs here, before the
        // board-change test. When it is true, the same step runs after a possible board change
        // further down. onFireClick is only awaited when fewer than two edge-match blocks exist,
        // but the bar always gets onFireBarFill(-1).
        if (!(onfirechangesboardFlag))
        {
            if (EdgeMatchBlocks.Count < 2)
            {
                yield return StartCoroutine("onFireClick", false);
            }
            onFireBarFill (-1);
        }
		
		doneFromTopForMove.Clear ();
		affectedEggInThisMove.Clear ();
		Bombcount = 0;
		BombcountAnim = 0;
        
        // -1 means no neighbouring pair of help candidates has been found.
        int helpMatchPowerCombShow = -1;
        totalbossAttackBlock = 0;
        List<BlockManager> helpMatchPowerCombcount = new List<BlockManager>();
        
		// A single pass over totalBlockList counts bomb candies (tag "3" on types 42 to 51) and
		// boss-attack blocks. In levels 3 to 10 it also gathers power candies for the combination
		// help.
		foreach(BlockManager eachBlock in totalBlockList)
		{
			if(eachBlock._Candy != null && eachBlock._Candy.tag == "3" && eachBlock._BlockType > 41 && eachBlock._BlockType < 52)
				Bombcount++;

            if (UserProfile.CurrentLevel > 2 && UserProfile.CurrentLevel < 11)
            {
                if (helpMatchPowerCombFlag && !GamePlayUI.instance.isHelpOnScreen)
                {
                    // Candidates are only gathered while a help is still due: the no-rainbow help
                    // has been shown fewer than twice, or the rainbow help has never been shown.
                    // Both counts are kept in PlayerPrefs.
                    if (PlayerPrefs.GetInt("helpMatchPowerCombWithoutRainbowCount", 0) < 2 || PlayerPrefs.GetInt("helpMatchPowerCombWithRainbowCount", 0) == 0)
                    {
                        if (eachBlock._Candy != null && eachBlock._BlockType > 41 && eachBlock._BlockType < 52)
                        {
                            if (eachBlock._Candy.tag == "1" || eachBlock._Candy.tag == "2" || eachBlock._Candy.tag == "37" || eachBlock._Candy.tag == "38" || eachBlock._Candy.tag == "3" || eachBlock._Candy.tag == "4")
                            {
                                helpMatchPowerCombcount.Add(eachBlock);
                            }
                        }
                    }
                }
            }
            
            if (bossAttackBlockType.Contains(eachBlock._BlockType)){
                totalbossAttackBlock++;
            }
		}

        // The help needs at least two candidates, a running game, help switched on and more than
        // one move left.
        if (helpMatchPowerCombcount.Count > 1)
        {
            if (helpMatchPowerCombFlag && !gameComplete && !gameOver && Constants.showHelp)
            {
                if (GamePlayUI.instance.moveCount > 1)
                {
                    // These totals cover combinations the player has already made across saved
                    // levels. Having made them suppresses the matching help.
                    int countHelpCombWithoutRainbow = UserProfile.LevelDetails.Sum(e => e.PowerCombinationsWithoutRainbow);
                    int countHelpCombWithRainbow = UserProfile.LevelDetails.Sum(o => o.PowerCombinationsWithRainbow);
                    bool flag = false;
                    // The rainbow help is tried first. For each candidate, FindIndex returns the
                    // first candidate that is beside it, through the adjacent list or one of the
                    // four diagonals. The pair qualifies only if one of its two candies has tag
                    // "4".
                    if (countHelpCombWithRainbow < 1 && PlayerPrefs.GetInt("helpMatchPowerCombWithRainbowCount", 0) == 0)
                    {
                        foreach (BlockManager item in helpMatchPowerCombcount)
                        {
                            helpMatchPowerCombShow = helpMatchPowerCombcount.FindIndex(o => o._AdjacentBlocks.Contains(item)
                                                                                      || o == item._LeftDownAdjacentBlock || o == item._LeftUpperAdjacentBlock
                                                                                      || o == item._RightDownAdjacentBlock || o == item._RightUpperAdjacentBlock
                                                                                      );
                            if (helpMatchPowerCombShow != -1)
                            {
                                if (UserProfile.CurrentLevel > 2)
                                {
                                    if (item._Candy.tag == "4" || (helpMatchPowerCombcount[helpMatchPowerCombShow]._Candy.tag == "4"))
                                    {
                                        flag = true;
                                        // Setting the preference to 1 keeps the rainbow help from
                                        // ever showing again.
                                        PlayerPrefs.SetInt("helpMatchPowerCombWithRainbowCount", 1);
                                        helpMatchPowerCombFlag = false;
                                        GamePlayUI.instance.isHelpOnScreen = true;
                                        // Input pauses for half a second while a
                                        // HelpMatchPowerComb component is added to this object and
                                        // started with the pair. The break means only the first
                                        // qualifying pair is shown.
                                        InputController.Instance.DisableInputForDelay(0.5f);
                                        helpMatchPowerCombStage = 1;
                                        helpLevel = true;

                                        transform.gameObject.AddComponent<HelpMatchPowerComb>().Start1(item, helpMatchPowerCombcount[helpMatchPowerCombShow]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    // The no-rainbow help is used only when the rainbow help did not fire. Any
                    // neighbouring pair qualifies, and a PlayerPrefs counter, incremented on each
                    // showing, caps it at two showings.
                    if (!flag)
                    {
                        if (countHelpCombWithoutRainbow < 2 && PlayerPrefs.GetInt("helpMatchPowerCombWithoutRainbowCount", 0) < 2)
                        {
                            foreach (BlockManager item in helpMatchPowerCombcount)
                            {
                                helpMatchPowerCombShow = helpMatchPowerCombcount.FindIndex(o => o._AdjacentBlocks.Contains(item)
                                                                                      || o == item._LeftDownAdjacentBlock || o == item._LeftUpperAdjacentBlock
                                                                                      || o == item._RightDownAdjacentBlock || o == item._RightUpperAdjacentBlock
                                                                                      );
                                if (helpMatchPowerCombShow != -1)
                                {
                                    if (UserProfile.CurrentLevel > 2)
                                    {
                                        PlayerPrefs.SetInt("helpMatchPowerCombWithoutRainbowCount", PlayerPrefs.GetInt("helpMatchPowerCombWithoutRainbowCount", 0) + 1);
                                        helpMatchPowerCombFlag = false;
                                        GamePlayUI.instance.isHelpOnScreen = true;
                                        InputController.Instance.DisableInputForDelay(0.5f);
                                        helpMatchPowerCombStage = 1;
                                        helpLevel = true;
                                        transform.gameObject.AddComponent<HelpMatchPowerComb>().Start1(item, helpMatchPowerCombcount[helpMatchPowerCombShow]); break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
		// sixLayerDowngraded can hold the same block more than once. Each distinct block scores
		// count squared times 1000, so a block listed 3 times scores 9000. The list is then
		// cleared so the next move starts empty.
		if(sixLayerDowngraded.Count > 0)
		{
            
			List<BlockManager> sixLayer = new List<BlockManager>();
			foreach(BlockManager block in sixLayerDowngraded)
			{
				if(!sixLayer.Contains(block))
				{
					int count = 0;
					sixLayer.Add(block);
					foreach(BlockManager block2 in sixLayerDowngraded)
					{
						if(block == block2){	count++;}
					}
					AddScore(count*count*1000,new Vector3(),"-1");
				}
			}
			
			sixLayerDowngraded.Clear();
		}
        // Entries tagged "4" stay in rainbowList and get the "butterflyMain" sprite. Other
        // non-null entries are removed, while null entries stay. The removals happen after the
        // loop because changing a list inside foreach throws.
        if (affected || countMove)
        {
            List<GameObject> foo = new List<GameObject>();
            foreach (GameObject t in rainbowList)
            {
                if (t != null)
                {
                    if (t.tag == "4") { 
                        tk2dSprite mainRainbow = t.GetComponent<tk2dSprite>();
                        mainRainbow.spriteId = mainRainbow.GetSpriteIdByName("butterflyMain");
                    }
                    else
                        foo.Add(t);
                }
            }
            
            foreach (GameObject t in foo)
            {
                rainbowList.Remove(t);
            }
            foo.Clear();
        }

		// askedOnce is set once the end of the level is handled, so later calls skip all move
		// accounting.
		if(countMove && !askedOnce)
		{
			checkColumns = true;
            // When totalMoves is -1, no move is spent and no out-of-moves check runs.
            if(GamePlayUI.instance.totalMoves != -1)
            {
            reduceMoveCounter();
            if(GamePlayUI.instance.moveCount <= 0)
            {
                
				
					// At zero moves, the level counts as complete only when every objective entry
					// read here is false. Indices 0 to 2 are always read, so the array needs at
					// least three entries, and indices 3 to 8 and 10 are read only when the array
					// is long enough. Any other result ends the game as lost.
					if(!objectives[0] && !objectives[1] && !objectives[2] && 
					   (objectives.Length > 3 ? !objectives[3] : true)&&
					   (objectives.Length > 4 ? !objectives[4] : true)&&
					   (objectives.Length > 5 ? !objectives[5] : true)&&
					   (objectives.Length > 6 ? !objectives[6] : true)&&
					   (objectives.Length > 7 ? !objectives[7] : true)&&
					   (objectives.Length > 8 ? !objectives[8] : true)&&
					   (objectives.Length > 10 ? !objectives[10] : true))
						{
							gameComplete = true;
                            GamePlayUI.instance.ClosePausedScreen();
					}
					else
					{
						// Each character controller that exists plays its failure animation, and
						// the rabbit's plays after a 2-second wait. Only the first boss found
						// plays one. That boss waits 2 seconds first if its current state's text
						// matches its thunder-shock animation name.
						gameOver = true;

                        if (FairyAnimationController.instance != null)
                        {
                            FairyAnimationController.instance.FairySadAnimation(0);
                        }
                        if (RabbitAnimationController.instance != null)
                        {
                            yield return new WaitForSeconds(2f);
                            RabbitAnimationController.instance.RabbitLevelFail(0);
                        }
                        if (CatAnimationController.instance != null)
                        {
                            CatAnimationController.instance.CatLevelFail(0);
                        }
                        if (Boss1AnimationController.instance != null)
                        {
                            if (Boss1AnimationController.instance.skeletonAnimation.state.ToString().Equals("Boss_Blue_Hit_By_Thunder_Shock"))
                            {
                                yield return new WaitForSeconds(2f);
                            }

                            Boss1AnimationController.instance.Boss1LevelFail();
                        }
                        else if (Boss2AnimationController.instance != null)
                        {
                            if (Boss2AnimationController.instance.skeletonAnimation.state.ToString().Equals("Boss_Orange_Hit_By_Thunder_Shock"))
                            {
                                yield return new WaitForSeconds(2f);
                            }

                            Boss2AnimationController.instance.Boss2LevelFail();
                        }
                        else if (Boss3AnimationController.instance != null)
                        {
                            if (Boss3AnimationController.instance.skeletonAnimation.state.ToString().Equals("Boss_Pink_Hit_By_Thunder_Shock"))
                            {
                                yield return new WaitForSeconds(2f);
                            }

                            Boss3AnimationController.instance.Boss3LevelFail();
                        }
                    }
            }
            }
			
			
			// If every topCounts entry is zero and nothing is queued to fall, the three drop lists
			// are cleared together.
			if(topCounts.Count > 0)
			{
				bool done = true;
				
				for (int l = 0; l < topCounts.Count; l++) 
				{
					if(topCounts[l] != 0)
					{
						done = false;
						break;
					}
				}
				
				if(done && fromTopIdToFall.Count == 0)
				{
					topNo.Clear ();
					topCounts.Clear ();
					topInterval.Clear ();
				}
				else
				{	
					// Moves used so far, plus one. With 30 total moves and 25 left, the counter is
					// 6.
					newCandyCounter = GamePlayUI.instance.totalMoves - GamePlayUI.instance.moveCount + 1;
					
					for(int i=0;i<topCounts.Count;i++)
					{
						List<int> topIntervalNo = new List<int>();
						bool topIntervalFlag = false;
						// A topInterval entry longer than two characters is a '/'-separated list,
						// and only its first value is used now. After a drop fires, that value and
						// its separator are cut off, so "3/5/8" becomes "5/8" for the next drop.
						if(topInterval[i].ToString().Length > 2)
						{
							topIntervalNo = topInterval[i].Split('/').Select(int.Parse).ToArray().ToList();
							topIntervalFlag = true;
						}
						else
						{
							topIntervalNo.Add(int.Parse(topInterval[i]));
						}
						
						// Drop index i is queued when the counter is a multiple of the current
						// interval. The fromTopIdToFall check stops the same index from being
						// queued twice.
						if(newCandyCounter % topIntervalNo[0] == 0 && !fromTopIdToFall.Contains(i))
						{
							// adddealy adds a single 1.5-second pause before the first drop is
							// queued, then turns itself off.
							if(adddealy)
							{
								adddealy = false;
								yield return new WaitForSeconds(1.5f);
							}
							if(topIntervalFlag)
							{
								topInterval[i] = topInterval[i].Remove(0,topIntervalNo[0].ToString().Length+1);	
							}
							
							fromTopIdToFall.Add(i);
						}
						
					}
					
				}
			}

			// Called after Bombcount was recounted for this move in the pass above.
			CheckForBomb();

            if(infect)
				{
					
					yield return StartCoroutine(InfectBlocks());
				}
				
				// Boss turns run only when bossAttackInterval is non-zero, which also keeps the
				// modulo below from dividing by zero.
				if(bossAttackInterval != 0) 
				{

                    // The dizziness flag steps 1 to 2, then 2 to 0 with the dizziness-end call for
                    // boss 1 or 2. Boss 3 is sent to 3 instead, and 3 goes to 0 on the next move.
                    // Attacks need the flag at 0, and the warning throw needs 0 or 3.
                    if (BossDizzinessFlag == 1)
                    {
                        BossDizzinessFlag += 1;
                    }
                    else if (BossDizzinessFlag == 2)
                    {
                        BossDizzinessFlag = 0;
                        if (Boss1AnimationController.instance != null)
                        {
                            Boss1AnimationController.instance.Boss1DizzinessEnd();
                        }
                        else if (Boss2AnimationController.instance != null)
                        {
                            Boss2AnimationController.instance.Boss2DizzinessEnd();
                        }
                        else if (Boss3AnimationController.instance != null)
                        {
                            BossDizzinessFlag = 3;
                            Boss3AnimationController.instance.Boss3DizzinessEnd();
                            
                        }
                      
                    }
                    else if (BossDizzinessFlag == 3)
                    {
                        BossDizzinessFlag = 0;
                      
                    }
                    
                  
                    // Uses integer division. With 81 usable blocks, half is 40, so 41 boss-attack
                    // blocks are needed.
                    bool moreThenHalf = (totalbossAttackBlock > (totalUsebleBlockList.Count / 2));

                    // With an interval of 4, the boss attacks after 4, 8, 12 moves used, and the
                    // help stages at 2 force an attack. After 3, 7, 11 moves, the branch below
                    // plays the warning throw instead.
                    if (((GamePlayUI.instance.totalMoves - GamePlayUI.instance.moveCount) % bossAttackInterval) == 0 || 
                        (Constants.showHelp && helpMatchBossStage == 2) || 
                        (Constants.showHelp && helpMatchBoss2Stage == 2)||
                        (Constants.showHelp && helpMatchBoss3Stage == 2)
                        )
                    {
                        if (BossDizzinessFlag == 0 && !gameComplete)
                        {
                            bool attack = true;
                            if ((Constants.showHelp && helpMatchBossStage == 2) ||
                                (Constants.showHelp && helpMatchBoss2Stage == 2))
                            {
                                // The one-second pause applies only to the first two boss help
                                // stages.
                                yield return new WaitForSeconds(1);
                            }
                            // While boss-attack blocks cover more than half the board, attacks
                            // alternate. The first is skipped and sets the flag, and the next
                            // attacks and clears it.
                            if(moreThenHalf){
                                if(!bossAttackAvailableMoreThenHalf){
                                    attack = false;
                                    bossAttackAvailableMoreThenHalf = true;
                                } else {
                                    bossAttackAvailableMoreThenHalf = false;
                                }
                            }
                            
                            if (attack){
                                
                                if (Boss1AnimationController.instance != null)
                                {
                                    Boss1AnimationController.instance.BoosPowerThrow(true);
                                }
                                else if (Boss2AnimationController.instance != null)
                                {
                                    Boss2AnimationController.instance.BoosPowerThrow(true);
                                }else if (Boss3AnimationController.instance != null)
                                {
                                    Boss3AnimationController.instance.BoosPowerThrow(true);

                                }

                                yield return StartCoroutine(selectRandomBlock());
                            }
                        }
                    }
                    else if (((GamePlayUI.instance.totalMoves - GamePlayUI.instance.moveCount) % bossAttackInterval) == bossAttackInterval-1)
                    {
                        if (BossDizzinessFlag == 0 || BossDizzinessFlag == 3)
                        {

                            if (!gameComplete)
                            {
                                bool ds = true;
                                // The warning is skipped exactly when the coming attack will be
                                // skipped by the alternation above.
                                if(moreThenHalf && !bossAttackAvailableMoreThenHalf){
                                    ds = false;
                                }
                                if (ds)
                                {
                                    if (Boss1AnimationController.instance != null)
                                    {
                                        Boss1AnimationController.instance.BoosPowerThrow(false);
                                    }
                                    else if (Boss2AnimationController.instance != null)
                                    {
                                        Boss2AnimationController.instance.BoosPowerThrow(false);
                                    }else if (Boss3AnimationController.instance != null)
                                {
                                    Boss3AnimationController.instance.BoosPowerThrow(false);

                                }
                                }
                            }
                            
                        }
                    }
                }
                
				// No satisfaction message appears while any of these four popup clones is a child
				// of this object.
				if(!this.gameObject.transform.Find("noPossibleMove_en(Clone)") && !this.gameObject.transform.Find("noPossibleMove(Clone)") && !this.gameObject.transform.Find("fiveMoveTxt_en(Clone)") && !this.gameObject.transform.Find("fiveMoveTxt(Clone)"))
				{
					// Random.Range with floats includes both ends, so N is above 6 about 4 times
					// in 9.
					float N = UnityEngine.Random.Range(1f, 10f);
					
					// With more than 7 matches the message is level 3. With 6 or 7 it is 2 when N
					// is above 6, else 3. With 4 or 5 it is 1 when N is above 6, else 2. With 3 or
					// fewer there is no message. These coroutines are started, not awaited.
					if(matches > 7)
					{
						StartCoroutine(showSatisfaction(3));
					}
					else if(matches > 5)
					{
						if(N > 6)
						{
							StartCoroutine(showSatisfaction(2));
						}
						else
						{
							StartCoroutine(showSatisfaction(3));
						}
					}
					else if(matches > 3)
					{
						if(N > 6)
						{
							StartCoroutine(showSatisfaction(1));
						}
						else
						{
							StartCoroutine(showSatisfaction(2));
						}
					}
						
				}
				
				// matches is reset on every counted move, whether or not a message was shown.
				matches = 0;
			
			
		}
		// The board-change test only runs in non-quest levels with more than one board that are
		// not complete. Any remaining objective item on the current board sets the flag back to
		// false.
		bool changeBoardFlag = false;
		
		if (!LevelReader.instance.CheckQuestMode && GamePlayUI.instance.TotalBoard > 1 && !gameComplete) 
		{
			changeBoardFlag = true;
			
			// Boards start 9 rows apart. Board 2 with 9 rows covers rows 9 to 17.
			for(int rowId = (GamePlayUI.instance.CurrentBoard-1)*9; rowId < TotalRowCount+((GamePlayUI.instance.CurrentBoard-1)*9); ++rowId)
			{
				for (int colID = 0; colID < TotalColumnCount; ++colID)
				{
					// Each objective code in orderNo has its own item to look for in the cell,
					// such as a candy tag, a block type or a child object. Most of these checks
					// run while their counter is at least 0.
					for(int i = 0; i < orderNo.Count; i++)
					{
						if(orderNo[i] == 30 && objBCounter >= 0)
						{
							BlockManager tempBlock = _BlockList[rowId][colID];
							
							if(tempBlock != null)
							{
								if(tempBlock._Candy != null && tempBlock._Candy.tag == "21")
								{
									changeBoardFlag = false;
								}
							}
						}
						
						if(orderNo[i] == 42|| orderNo[i] == 54)
						{
							if(collectibleCounter >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									if(tempBlock._Candy != null)
									{
										if(tempBlock._Candy.tag == "31" || tempBlock._Candy.tag == "34")
										{
											changeBoardFlag = false;
										}
									}
								}
							}
						}
						
						if(orderNo[i] == 52)
						{
							if(strawberryCounter >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									if(tempBlock._Candy != null && tempBlock._Candy.tag == "35")
									{
										changeBoardFlag = false;
									}
								}
							}
						}
						
						if(orderNo[i] == 43)
						{
							if(totalJam >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									if(tempBlock._BlockType == 46 || tempBlock._BlockType == 47)
									{
										// Block types 46 and 47 must have a "root" child. A
										// missing "JamObj" under it means the cell still holds
										// back the board change.
										Transform tempChild = tempBlock._Block.gameObject.transform.Find("root");
										if(tempChild.Find("JamObj") ==  null)
										{
											changeBoardFlag = false;
										}
									}
								}
							}
						}
						
						if(orderNo[i] == 34)
						{
							if(sixLayerCounter >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									if(tempBlock._BlockType == 15 || tempBlock._BlockType == 16 || tempBlock._BlockType == 17 || tempBlock._BlockType == 33 ||
                                        tempBlock._BlockType == 34 || tempBlock._BlockType == 35)
									{
										changeBoardFlag = false;
									}
								}
							}
						}
						
						if(orderNo[i] == 21)
						{
							if(ObjectBreakCounter >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									if(tempBlock._Candy != null && tempBlock._Candy.tag == "8")
									{
										changeBoardFlag = false;
									}
								}
							}
						}
						
						if(orderNo[i] == 22)
						{
							if(colorBlastCounter >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									if(tempBlock._Candy != null && tempBlock._Candy.tag == "13")
									{
										changeBoardFlag = false;
									}
								}
							}
						}
						
						if(orderNo[i] == 44)
						{
							if(goalCounter >= 0)
							{
								BlockManager tempBlock = _BlockList[rowId][colID];
								
								if(tempBlock != null)
								{
									// A goal candy holds back the board change only while the
									// current board's goal path has more than one block.
									if(tempBlock._Candy != null && tempBlock._Candy.tag == "32" && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard-1].Count > 1)
									{
										changeBoardFlag = false;
									}
								}
							}
						}
					}
					
					// The ingredient, jelly, stone and princess checks need a counter above 0 and
					// the matching objectives flag to be set.
					if(ingCounter > 0 && objectives[5])
					{
						BlockManager tempBlock = _BlockList[rowId][colID];
						
						if(tempBlock != null)
						{
							if(tempBlock._Candy != null && tempBlock._Candy.tag == "16")
							{
								changeBoardFlag = false;
							}
						}
					}
					
					if(jellyCounter > 0 && objectives[1])
					{
						BlockManager tempBlock = _BlockList[rowId][colID];
						
						if(tempBlock != null)
						{
							if(tempBlock._BlockType == 9 || tempBlock._BlockType == 10 || tempBlock._BlockType == 12 || tempBlock._BlockType == 13 ||
							   tempBlock._BlockType == 27 || tempBlock._BlockType == 28 || tempBlock._BlockType == 30 || tempBlock._BlockType == 31 ||
							   tempBlock._BlockType == 39 || tempBlock._BlockType == 40 || tempBlock._BlockType == 42 || tempBlock._BlockType == 43 ||
							   tempBlock._BlockType == 44 || tempBlock._BlockType == 45)
							{
								changeBoardFlag = false;
							}
						}
					}
					
					if(stoneCounter > 0 && objectives[3])
					{	
						BlockManager tempBlock = _BlockList[rowId][colID];
						
						if(tempBlock != null)
						{
							if(tempBlock._BlockType == 9 || tempBlock._BlockType == 10 || tempBlock._BlockType == 11 || tempBlock._BlockType == 12 ||
							   tempBlock._BlockType == 13 || tempBlock._BlockType == 14 || tempBlock._BlockType == 27 || tempBlock._BlockType == 28 ||
							   tempBlock._BlockType == 29 || tempBlock._BlockType == 30 || tempBlock._BlockType == 31 || tempBlock._BlockType == 32)
							{
								changeBoardFlag = false;
							}
						}
					}

					if(princessCounter > 0 && objectives[4])
					{	
						BlockManager tempBlock = _BlockList[rowId][colID];
						
						if(tempBlock != null)
						{
							Transform princess = tempBlock._Block.gameObject.transform.Find("princess");
							if( princess != null)
							{
								changeBoardFlag = false;
							}
						}
					}
					
				}
			}
		}

		// The last board never changes. isGamePaused is set before changeBoard, which routes the
		// end of this call away from re-enabling input.
		if(changeBoardFlag == true && GamePlayUI.instance.CurrentBoard < GamePlayUI.instance.TotalBoard)
		{
			GamePlayUI.instance.isGamePaused = true;
			yield return StartCoroutine("changeBoard");
		}
        
        // The on-fire step for boards that change, run after the board change instead of before
        // it.
        if (onfirechangesboardFlag)
        {
            if (EdgeMatchBlocks.Count < 2)
            {
                yield return StartCoroutine("onFireClick", false);
            }
            onFireBarFill(-1);
        }

        // The level ends once. Both flags are cleared, askedOnce blocks a repeat, input is
        // disabled and Timer is stopped. Cage mode passes the moves left and the current ghost to
        // the cage completion. Other modes start SugerCrush without waiting for it.
        if(gameComplete && !askedOnce)
		{
			gameOver = false;
			gameComplete = false;
			askedOnce = true;
            InputController.Instance.DisableInput();
			StopCoroutine("Timer");
			if(GamePlayUI.instance.IsCageMode)
			{
				GamePlayUI.instance.CageModeMoveCount = GamePlayUI.instance.moveCount;
				BlockManager currentMainCage = GetGhost.ghost;
				GamePlayUI.instance.CallCageModeLevelComplete (currentMainCage, true);
			}
			else
				StartCoroutine("SugerCrush");
		}
		else if(!GamePlayUI.instance.isGamePaused)
		{
			// Boost powers are placed once, and only after at least 5 plain candies (tag "0" on
			// types 42 to 47) are on the board.
			if(shouldCallBoostPowers){
				int normalCandyCounts = 0;
				foreach(BlockManager block in totalUsebleBlockList){
					if (block != null && block._Candy != null && block._BlockType > 41 && block._BlockType < 48 && block._Candy.tag == "0")
							normalCandyCounts ++ ;
				}
				if (normalCandyCounts >= 5)
				{
				    shouldCallBoostPowers = false;
					yield return StartCoroutine("PlaceSelectedBoostPowers");
				}
			}
			
            InputController.Instance.EnableInput();
            InputController.Instance.EnableInput();//because of possible delay in doing DisableInput
			// The hint starts after input is enabled again, so it only runs while the player can
			// move.
			MatchIndicator.instance.StartHint();
			
			// If any ingredient sits directly above an exit block, the rabbit plays RabbitRowLeft
			// and the loop stops. Ingredients checked before that point clear RabbitRowLeftFlag.
			// GetBlockFromCandy must return a block for each listed ingredient.
			if(ingList.Count > 0)
			{
				foreach(GameObject block in ingList)
				{
					BlockManager neighbourBottom = GetBlockFromCandy(block)._DownAdjacentBlock;
					if(neighbourBottom != null && ingExit.Contains(neighbourBottom))
					{
						if (RabbitAnimationController.instance != null) {
							RabbitAnimationController.instance.RabbitRowLeft ();
						}
						break;
					}
					
					if (RabbitAnimationController.instance != null) {
						RabbitAnimationController.instance.RabbitRowLeftFlag = false;
					}
				}
			}
		}
		// Cleared at the very end of every call, whichever branch was taken.
		GetEntireLineBlockList.Clear();
	}
	
	/// <summary>
	/// GameObject.Find returns null when no object is named "Cart", so such an object must exist
	/// when this is called.
	/// </summary>
	void resetAnimator()
	{	
		GameObject.Find("Cart").GetComponent<Animator>().enabled = false;
	}
	
	public void reduceMoveCounter()
	{
		// moveCount holds the moves left, so a move used takes one off; the level is judged once
		// it reaches 0.
		GamePlayUI.instance.moveCount--;
	}
	
	/// <summary>
	/// Collects the row's blocks with a type above 1 and shuffles them. When any exist, it waits
	/// one second and restarts itself by name, so it repeats every second while the row holds such
	/// a block. StopCoroutine("airBlowRow") ends the chain.
	/// </summary>
	IEnumerator airBlowRow(int rowId)
	{
		BlockManager block = null;
		List<BlockManager> available = new List<BlockManager>();
		
		for(int i=0; i < TotalColumnCount; ++i)
		{
			if(_BlockList[rowId][i]._BlockType > 1)
			{
				available.Add(_BlockList[rowId][i]);
			}
		}
		if(available.Count > 0)
		{
			ShuffleGenericList<BlockManager>(available);
			block = available[0];
		}
		
		if(block != null)
		{
			yield return new WaitForSeconds(1);
			
			StartCoroutine("airBlowRow",rowId);
		}
	}
}
