/*
 * Applies one hit to a single board cell: it moves the cell's _BlockType one step along its layer
 * chain and triggers the side effects of that step. A call first checks the shared
 * downgradedBlocks collection so a cell is hit at most once per round, and honours AllElementList
 * when it has entries. It then, depending on the flags, wears down breakable sticks touching the
 * cell. It can also spread the hit to the four neighbours, counting down some neighbour candies
 * and re-entering itself once per qualifying neighbour. After that it fires DestroyAdjecent for
 * queued candies and runs the big switch that swaps sprites, adjusts counters and adds score.
 * Results go into class-wide lists such as preDowngradedBlocks, affectedBlockTemp and
 * affectedColumns, which are read elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;
using LannoLin.Controllers;

public partial class GamePlay : MonoBehaviour
{
	#region StoneBlockHit
	
	/// <summary>
	/// checkForAdjacent spreads the hit to neighbours and, with fromSwap true, enables stick
	/// damage. fromSwap picks the lower score in several cases and lets type 57 lose one layer
	/// instead of breaking at once. fromSwipe gates tag "30" queued candies. StickDowngraded names
	/// sticks to damage even when Block is not one of their ends.
	/// </summary>
	public void DowngradeBlockEnergy(BlockManager Block, bool checkForAdjacent = false, bool fromSwap = true, bool fromSwipe = false , List<StickManager> StickDowngraded = null , List<StickManager> StickDowngradedRemov = null)
	{
		// A non-swap hit on a type 57 cell that was already recorded is removed from
		// downgradedBlocks, so the re-entry guard below lets it through and the cell can be hit
		// again in the same round.
		if(downgradedBlocks.Contains(Block) && Block._BlockType == 57 && !fromSwap)
		{
			downgradedBlocks.Remove(Block);
		}
		// When AllElementList has entries, only cells inside it may be hit; any other cell makes
		// blockCheck true, which fails the guard below and turns the whole call into a no-op.
		bool blockCheck = false;
		if(AllElementList.Count > 0 && !AllElementList.Contains(Block))
		{
			blockCheck = true;
		}
		// downgradedBlocks is the re-entry guard: once a cell is added it is skipped by later
		// calls, including the recursive calls made for neighbours further down.
		if (downgradedBlocks.Contains(Block) == false && blockCheck == false)
		{
			// Types 46 and 47 still enter downgradedBlocks so they are guarded, but they stay out
			// of downgradedBlocksList.
			if(Block._BlockType != 46 && Block._BlockType!= 47)
				downgradedBlocksList.Add(Block);

			downgradedBlocks.Add(Block);

			// Parallel lists: entry i of psCandyId holds the direction code used when
			// partyPackBlocks[i] is passed to DestroyAdjecent. Code 0 is used for Block itself and
			// 1 to 4 for the up, right, down and left neighbours.
			List<BlockManager> partyPackBlocks = new List<BlockManager>();
			List<int> psCandyId = new List<int>();

			if (blockCheck == false)
			{
				// Only a cell whose type lies in 42..51 and that carries a candy is inspected
				// here. Tags "8", "18" and "19" queue the cell itself with direction 0.
				if(Block._Candy != null && Block._BlockType > 41 && Block._BlockType < 52)
				{
					if(Block._Candy.tag == "8")
					{
						partyPackBlocks.Add(Block);
						psCandyId.Add(0);
					}
					else if (Block._Candy.tag == "18")
					{
						partyPackBlocks.Add(Block);
						psCandyId.Add(0);
					}
					else if (Block._Candy.tag == "19")
					{
						partyPackBlocks.Add(Block);
						psCandyId.Add(0);
					}

					// For these candy tags blockCheck becomes true. Stick damage, neighbour
					// spreading and DestroyAdjecent still run, but the layer switch further down
					// is skipped for Block, so its own type does not change on this call.
					if(Block._Candy.tag == "8" || Block._Candy.tag == "15" || Block._Candy.tag == "36" || Block._Candy.tag == "26" || Block._Candy.tag == "30" || Block._Candy.tag == "10" || Block._Candy.tag == "21" || Block._Candy.tag == "32")
					{
						blockCheck = true;
					}
				}
			}
			// Stick damage runs for a swap hit only when checkForAdjacent is also set, and for
			// every non-swap hit. Example: fromSwap true and checkForAdjacent false leaves it
			// false, so a neighbour reached through the recursive call below damages no sticks.
			bool checkMultiColorBreak = false;
			if(fromSwap)
			{
				if(checkForAdjacent)
				{
					checkMultiColorBreak = true;
				}
			}
			else
			{
				checkMultiColorBreak = true;
			}

			// At this point Block is known to be in AllElementList whenever that list has entries,
			// so a non-empty list forces stick damage on regardless of the swap flags.
			if(AllElementList.Count > 0 && !AllElementList.Contains(Block))
			{
				checkMultiColorBreak = false;
			}
			else if(AllElementList.Count > 0)
			{
				checkMultiColorBreak = true;
			}

			if(checkMultiColorBreak)
			{
				// Counts the calls that reach stick damage. The break sounds below play only while
				// this counter is under 4, which caps the number of overlapping clips.
				MultiColorStickBreak++;
				if(isStickUsed)
				{
					List<StickManager> destroyedStick = new List<StickManager>();
					// Entries of groupOfStick are not removed during the loop. Broken sticks are
					// collected in destroyedStick and appended to afterRemoveGroupOfStick
					// afterwards, because changing a list inside its own foreach would throw.
					foreach (StickManager stick in groupOfStick)
					{
						if (stick._Breakable)
						{
							// A breakable stick not yet damaged this round is hit if any of these
							// holds: it is listed in StickDowngraded; a line list exists and Block
							// is an end while neither end lies in the line; a line list exists and
							// both ends lie in it; or no line list exists and Block is one of its
							// ends.
							if(downgradedSticks.Contains(stick) == false && (((StickDowngraded != null && StickDowngraded.Contains(stick))  ||
							(GetEntireLineBlockList.Count > 0 && !GetEntireLineBlockList.Contains(stick._FirstBlock) && !GetEntireLineBlockList.Contains(stick._SecondBlock) && (Block == stick._FirstBlock || Block == stick._SecondBlock)) || 
							(GetEntireLineBlockList.Count > 0 && GetEntireLineBlockList.Contains(stick._FirstBlock) && GetEntireLineBlockList.Contains(stick._SecondBlock)) ||
							(GetEntireLineBlockList.Count <= 0 && (Block == stick._FirstBlock || Block == stick._SecondBlock)))))
							{
								// Recording the stick and both of its end cells stops a second hit
								// in the same round. The recorded cells are also checked by the
								// princess cases of the switch.
								downgradedSticks.Add(stick);
								downgradedSticksList.Add(stick._FirstBlock);
								downgradedSticksList.Add(stick._SecondBlock);
								// The remaining break count after the decrement picks the visual.
								// Below 1 the stick is destroyed for 500 points, exactly 1 shows
								// stickBreakable1 for 300, and exactly 2 shows stickBreakable2 for
								// 200. A count still above 2 changes nothing visible. Example: a
								// count of 3 drops to 2 and takes the last branch.
								stick._BreakCount--;
								if(stick._BreakCount < 1)
								{
									if(MultiColorStickBreak < 4){
										StartCoroutine(PlayClip(GamePlaySounds.instance.MultiColorStickBreak,0f));
									}
									var tempBreak = ParticleSpawner.ParticlePool.Spawn("breakable stick2");
									// The particle reuses the stick's x and y and is shifted 0.52
									// toward negative z from the stick.
									tempBreak.transform.position = new Vector3(stick._Stick.transform.position.x, stick._Stick.transform.position.y, stick._Stick.transform.position.z - 0.52f);
									// Direction 0 rotates the particle 90 degrees about z so it
									// lines up with that stick orientation; any other direction
									// keeps it unrotated.
									if(stick._Direction == 0)
									{
										tempBreak.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,90f));
									}
									else
									{
										tempBreak.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
									}

									Destroy(stick._Stick);
									AddScore(500, stick._FirstBlock._Block.position, "-1", 0);
									// Collected here rather than removed from groupOfStick,
									// because groupOfStick is still being enumerated.
									destroyedStick.Add(stick);
								}
								else if(stick._BreakCount == 1)
								{
									// Same sound cap and particle placement as the destroy branch,
									// but the stick object stays and only its sprite changes.
									if(MultiColorStickBreak < 4){
										StartCoroutine(PlayClip(GamePlaySounds.instance.MultiColorStickBreak,0f));
									}
									var tempBreak = ParticleSpawner.ParticlePool.Spawn("breakable stick3");
									tempBreak.transform.position = new Vector3(stick._Stick.transform.position.x, stick._Stick.transform.position.y, stick._Stick.transform.position.z - 0.52f );

									if(stick._Direction == 0)
									{
										tempBreak.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,90f));
									}
									else
									{
										tempBreak.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
									}

									// Swaps the sprite on the existing tk2dSprite so the stick
									// keeps its place in groupOfStick with one fewer hit left.
									stick._Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
									AddScore(300, stick._FirstBlock._Block.position, "-1", 0);
								}
								else if(stick._BreakCount == 2)
								{
									if(MultiColorStickBreak < 4){
										StartCoroutine(PlayClip(GamePlaySounds.instance.MultiColorStickBreak,0f));
									}
									var tempBreak = ParticleSpawner.ParticlePool.Spawn("breakable stick1");
									tempBreak.transform.position = new Vector3(stick._Stick.transform.position.x, stick._Stick.transform.position.y, stick._Stick.transform.position.z - 0.52f);
									
									if(stick._Direction == 0)
									{
										tempBreak.transform.rotation = Quaternion.Euler(new Vector3(0f,0f,90f));
									}
									else
									{
										tempBreak.transform.rotation = Quaternion.Euler(new Vector3(0,0,0));
									}

									// Score on the same step differs by remaining count: 200 here,
									// 300 at one hit left, 500 on destruction.
									stick._Stick.GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
									AddScore(200, stick._FirstBlock._Block.position, "-1", 0);
								}
							}
						}
						else
						{
							// A stick that cannot break only reacts when Block is one of its two
							// ends. It gets a sparkle and a short shake, and its break count is
							// left alone.
							if(Block == stick._FirstBlock || Block == stick._SecondBlock)
							{
								var temp = ParticleSpawner.ParticlePool.Spawn("sparkel");
								temp.transform.position = new Vector3(stick._Stick.transform.position.x, stick._Stick.transform.position.y, stick._Stick.transform.position.z - 0.52f);

								// The shake axis follows the stick direction: direction 0 shakes
								// on y, any other on x, with amplitude 0.05 over 0.5 seconds.
								if(stick._Direction == 0)
								{
									iTween.ShakePosition(stick._Stick, iTween.Hash("y", -0.05f, "easeType", iTween.EaseType.linear, "time", 0.5f));
								}
								else
								{
									iTween.ShakePosition(stick._Stick, iTween.Hash("x", -0.05f, "easeType", iTween.EaseType.linear, "time", 0.5f));
								}
							}
						}
					}
					// The temporary list is emptied after the copy; it is local and not used again
					// in this call.
					if(destroyedStick.Count > 0)
					{
						afterRemoveGroupOfStick.AddRange(destroyedStick);
						destroyedStick.Clear();
					}
				}
			}

			// Neighbour handling. The first loop only collects candidates, so the recursive calls
			// in the second loop cannot change the set being filtered.
			if (checkForAdjacent == true)
			{
				List<BlockManager> tempAdjacentDowngradeBlock = new List<BlockManager>();
				foreach (BlockManager BlockTemp in Block._AdjacentBlocks)
				{
					// In quest mode a neighbour must also lie within rows
					// HigherBoundry..LowerBoundry inclusive, compared with _RowID. Outside quest
					// mode the same filters apply with no row limit.
					if(BlockTemp != null && downgradedBlocks.Contains(BlockTemp) == false && LevelReader.instance.CheckQuestMode && BlockTemp._RowID <= TakeBoundry.LowerBoundry && BlockTemp._RowID >= TakeBoundry.HigherBoundry)
					{
						// x == Mathf.Clamp(x, a, b) holds exactly when a <= x <= b. Types 52..54
						// are taken only when MatchIndicator reports no stick between the two
						// cells. Other types are taken unless they fall in 52..54 or 91..93, so
						// 91..93 neighbours are never collected.
						if(BlockTemp._BlockType == Mathf.Clamp(BlockTemp._BlockType, 52, 54) && !MatchIndicator.instance.StickInbetween(Block, BlockTemp))
						{
							tempAdjacentDowngradeBlock.Add(BlockTemp);
						}								
						else
						{
							if(BlockTemp._BlockType != Mathf.Clamp(BlockTemp._BlockType, 52, 54) && BlockTemp._BlockType != Mathf.Clamp(BlockTemp._BlockType, 91, 93))
							{
								tempAdjacentDowngradeBlock.Add(BlockTemp);
							}
						}
					}
					else if(BlockTemp != null && downgradedBlocks.Contains(BlockTemp) == false && !LevelReader.instance.CheckQuestMode)
					{
						if(BlockTemp._BlockType == Mathf.Clamp(BlockTemp._BlockType, 52, 54) && !MatchIndicator.instance.StickInbetween(Block, BlockTemp))
						{
							tempAdjacentDowngradeBlock.Add(BlockTemp);
						}								
						else
						{
							if(BlockTemp._BlockType != Mathf.Clamp(BlockTemp._BlockType, 52, 54) && BlockTemp._BlockType != Mathf.Clamp(BlockTemp._BlockType, 91, 93))
							{
								tempAdjacentDowngradeBlock.Add(BlockTemp);
							}
						}
					}
				}
				// Every collected neighbour goes through three independent steps: a possible queue
				// for DestroyAdjecent, a possible count-down of a tag "25" candy, and a possible
				// recursive hit.
				foreach (BlockManager BlockTemp in tempAdjacentDowngradeBlock)
				{
						// Neighbour candies are queued only while a selection exists and the
						// neighbour itself is not selected. The direction code records on which
						// side of Block the neighbour sits and stays 0 if none of the four side
						// references match.
						if(BlockTemp._Candy != null && BlockTemp._BlockType > 41 && BlockTemp._BlockType < 52 && selectedBlocks.Count > 0 && !selectedBlocks.Contains(BlockTemp))
						{
							int direction = 0;
							if(BlockTemp == Block._UpAdjacentBlock)
							{
								direction = 1;
							}
							else if(BlockTemp == Block._RightAdjacentBlock)
							{
								direction = 2;
							}
							else if(BlockTemp == Block._DownAdjacentBlock)
							{
								direction = 3;
							}
							else if(BlockTemp == Block._LeftAdjacentBlock)
							{
								direction = 4;
							}

							// Unlike the check on Block itself, tag "30" is queued for neighbours
							// too; the DestroyAdjecent loop below only fires it when fromSwipe is
							// set.
							if(BlockTemp._Candy.tag == "8")
							{
								partyPackBlocks.Add(BlockTemp);
								psCandyId.Add(direction);
							}
							else if (BlockTemp._Candy.tag == "18")
							{
								partyPackBlocks.Add(BlockTemp);
								psCandyId.Add(direction);
							}
							else if (BlockTemp._Candy.tag == "19")
							{
								partyPackBlocks.Add(BlockTemp);
								psCandyId.Add(direction);
							}
							else if (BlockTemp._Candy.tag == "30")
							{
								partyPackBlocks.Add(BlockTemp);
								psCandyId.Add(direction);
							}
						}
						// A tag "25" candy keeps its remaining count as text on a child named
						// "main" and its full count on a child named "total". Each neighbour hit
						// lowers "main" by one, but only when "main" exists and the cell type is
						// 42..51. int.Parse throws if either text is not a whole number.
						if(BlockTemp._Candy != null && BlockTemp._Candy.tag == "25")
						{
							bool cookPackChecker = false;
							var check = BlockTemp._Candy.transform.Find("main");
							if (check != null && BlockTemp._BlockType > 41 && BlockTemp._BlockType < 52)
							{
								var totalText = BlockTemp._Candy.transform.Find("total");	
								EasyFontTextMesh easyScoreText = check.gameObject.GetComponent<EasyFontTextMesh>();
								EasyFontTextMesh totalEasyText = totalText.gameObject.GetComponent<EasyFontTextMesh>();
								int scoreText = int.Parse(easyScoreText.text);
								int totalScore = int.Parse(totalEasyText.text);
								if(!cookPackChecker){
									cookPackChecker = true;
									scoreText -=1;
									// totalScore / 2 is integer division, so the halfway mark
									// rounds down. Example: total 7 gives 3, so the count stepping
									// from 4 to 3 switches the sprite to party-pack-open and
									// replaces the spleshObj child with a fresh "gift open" prefab
									// at local (0.2, -0.25, -1).
									if(scoreText == Mathf.Floor(totalScore / 2)){
										BlockTemp._Candy.GetComponent<tk2dSprite>().SetSprite("party-pack-open");
										Destroy(BlockTemp._Candy.transform.Find("spleshObj").gameObject);
										GameObject spleshObj = Singleton<StackManager>.Instance.SpawnPrefabFromResources("GamePlay/gift open",true);
										spleshObj.transform.SetParent(BlockTemp._Candy.transform);
										spleshObj.name = "spleshObj";
										spleshObj.transform.localPosition = new Vector3(0.2f, -0.25f,-1.0f);
									}
									easyScoreText.text = scoreText.ToString();
									// At zero the counter child is hidden and the candy is queued
									// once in generatePartypack; the Contains check stops
									// duplicates if later hits arrive.
									if(scoreText == 0){
										check.gameObject.SetActive(false);
										if(!generatePartypack.Contains(BlockTemp._Candy))
											generatePartypack.Add(BlockTemp._Candy);
									}
								}
							}
						}
						// Rechecked because an earlier recursive call in this loop may already
						// have recorded this neighbour. The recursive hit uses checkForAdjacent
						// false, so it does not spread further, and the default fromSwap true.
						if (downgradedBlocks.Contains(BlockTemp) == false)
						{
							// Recursion is limited to types 3..38 and 52..90, and only while a
							// selection exists that does not include the neighbour.
							if (BlockTemp._BlockType == Mathf.Clamp(BlockTemp._BlockType, 3, 38))
							{
								if(selectedBlocks.Count > 0 && !selectedBlocks.Contains(BlockTemp)){
									DowngradeBlockEnergy(BlockTemp, false);
								}
							}
							else if(BlockTemp._BlockType >= 52 && BlockTemp._BlockType < 91)
							{
								if(selectedBlocks.Count > 0 && !selectedBlocks.Contains(BlockTemp)){
									DowngradeBlockEnergy(BlockTemp, false);
								}
							}
						}
				}
			}
			
			// Queued candies are fired after neighbour handling. Each one's direction is read back
			// from the parallel list by index; IndexOf returns the first match, which is its own
			// entry as long as a cell is queued once.
			if(partyPackBlocks.Count > 0)
			{
				foreach (BlockManager tempPSBlock in partyPackBlocks)
				{
					// Tag "30" fires only on swipe hits; all other queued tags fire whenever the
					// queue is processed.
					if(tempPSBlock._Candy != null && tempPSBlock._Candy.tag == "30"){
						if(fromSwipe)
						{
							DestroyAdjecent(tempPSBlock,psCandyId[partyPackBlocks.IndexOf(tempPSBlock)]);
						}
					}
					else{
						DestroyAdjecent(tempPSBlock,psCandyId[partyPackBlocks.IndexOf(tempPSBlock)]);
					}
				}
				partyPackBlocks.Clear();
			}
			
			int tempSpriteID = 0;

			// Layer switch: each case writes the next _BlockType and updates sprites, counters,
			// score, particles and sound. Cells with no case, or with the empty cases 0, 1, 2 and
			// 46, are only recorded by the code above.
			if (blockCheck == false)
			{
				Transform tempLickoriseHitTemp = null;
				switch (Block._BlockType)
				{
					case 0:
						break;
					case 1:
						break;
					case 2:
						break;
					// First stone chain, two steps here: 3/4/5 become 6/7/8 with outer sprite
					// TrippleStoneBlock, then 6/7/8 become 9/10/11 with DoubleStoneBlock. The
					// inner sprite follows the column: DoubleJelly for 3 and 6, Jelly for 4 and 7,
					// unchanged for 5 and 8. Every stone step lowers stoneCounter by one and
					// refreshes its text.
					case 3:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 6;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 4:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 7;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 5:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockType = 8;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 6:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 9;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 7:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 10;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 8:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockType = 11;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					// 9/10/11 become 12/13/14. From this step on the hit also starts
					// WallNutDestroyCall with false and scores through AddScore instead of
					// ScoreOld.
					case 9:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 12;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					case 10:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 13;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					case 11:
						Block._BlockType = 14;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					// Last stone step: 12/13/14 become 42/43/46. The cell enters
					// preDowngradedBlocks, WallNutDestroyCall gets true, and the score drops to
					// 750.
					case 12:
						preDowngradedBlocks.Add(Block);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 42;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						AddScore(750, Block._Block.position, "-1", 0);
						break;
					case 13:
						preDowngradedBlocks.Add(Block);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						AddScore(750, Block._Block.position, "-1", 0);
						break;
					case 14:
						preDowngradedBlocks.Add(Block);
						Block._BlockType = 46;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						AddScore(750, Block._Block.position, "-1", 0);
						break;
					// End of the layered chain 35→34→33→17→16→15→46. The outer sprite's tag holds
					// a hit index that is parsed, incremented and passed to sixLayerHitAnim. Here
					// the tag is then set to "Untagged", the outer sprite is hidden and unrotated,
					// any candy is shown, and sixLayerCounter goes up.
					case 15:
						preDowngradedBlocks.Add(Block);
						tempSpriteID = int.Parse(Block._BlockOuterSprite.tag);
						tempSpriteID++;
						if (Block._Candy != null)
							Block._Candy.SetActive(true);
						sixLayerHitAnim(Block, tempSpriteID);
						Block._BlockOuterSprite.tag = "Untagged";
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 46;
						sixLayerCounter++;
						break;
					// Middle steps of the same chain: parse the tag, add one, animate and store
					// the new index. Example: type 16 with tag "2" becomes type 15 with tag "3".
					case 16:
						tempSpriteID = int.Parse(Block._BlockOuterSprite.tag);
						tempSpriteID++;
						sixLayerHitAnim(Block, tempSpriteID);
						Block._BlockType = 15;
						Block._BlockOuterSprite.tag = tempSpriteID.ToString();
						break;
					case 17:
						tempSpriteID = int.Parse(Block._BlockOuterSprite.tag);
						tempSpriteID++;
						sixLayerHitAnim(Block, tempSpriteID);
						Block._BlockType = 16;
						Block._BlockOuterSprite.tag = tempSpriteID.ToString();
						break;
					// Infected cells 18/19/20 become 42/43/46; 20 hides both sprites. Each removes
					// the cell from InfectedBlocks, clears infect and spawns licorise-break at z
					// minus 2.
					case 18:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 42;
						InfectedBlocks.Remove(Block);
						infect = false;
						tempLickoriseHitTemp = ParticleSpawner.ParticlePool.Spawn("licorise-break");
						tempLickoriseHitTemp.position = new Vector3(Block._Block.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 2f);
						break;
					case 19:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						InfectedBlocks.Remove(Block);
						infect = false;
						tempLickoriseHitTemp = ParticleSpawner.ParticlePool.Spawn("licorise-break");
						tempLickoriseHitTemp.position = new Vector3(Block._Block.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 2f);
						break;
					case 20:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						InfectedBlocks.Remove(Block);
						infect = false;
						tempLickoriseHitTemp = ParticleSpawner.ParticlePool.Spawn("licorise-break");
						tempLickoriseHitTemp.position = new Vector3(Block._Block.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 2f);
						break;
					// Second stone chain with the same sprites and counters: 21/22/23 to 24/25/26,
					// then 24/25/26 to 27/28/29, then 27/28 to 30/31 with WallNutDestroyCall
					// false.
					case 21:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 24;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 22:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 25;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 23:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("TrippleStoneBlock");
						Block._BlockType = 26;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 24:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 27;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 25:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 28;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 26:
						Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
						Block._BlockType = 29;
						stoneCounter--;
						updateStoneTxt();
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 27:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 30;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					case 28:
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 31;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, false));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					// Type 29 always becomes 32. If Block belongs to a princessBlocksList group
					// and is not a stick end recorded this round, the glass turns half transparent
					// for 750 via ScoreOld and stoneCounter is left untouched. Otherwise it is a
					// normal stone step.
					case 29:
						Block._BlockType = 32;
						bool checkpres4 = false;
						foreach (var itempres4 in princessBlocksList)
						{
							if(itempres4.Contains(Block) && !downgradedSticksList.Contains(Block)){
								ScoreOld(750, Block._Block.position, "-1", 0);
								var glassholder4 = Block._Block.transform.Find("princess");		
								glassholder4.Find("glass").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.5f);
								checkpres4 = true;	
								break;
							}
						}
						if(!checkpres4)
						{
							stoneCounter--;
							updateStoneTxt();
							StartCoroutine(WallNutDestroyCall(Block, false));
							AddScore(1000, Block._Block.position, "-1", 0);
						}
						break;
					// 30/31 become 42/43 like 12/13, but they score 1000 instead of 750.
					case 30:
						preDowngradedBlocks.Add(Block);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 42;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					case 31:
						preDowngradedBlocks.Add(Block);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						stoneCounter--;
						updateStoneTxt();
						StartCoroutine(WallNutDestroyCall(Block, true));
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					// Type 32 always becomes 46 with the inner sprite hidden. A princess cell is
					// removed from its group, its glass turns fully transparent and glassObject is
					// destroyed. Otherwise a stone is counted down and WallNutDestroyCall runs
					// with true.
					case 32:
						preDowngradedBlocks.Add(Block);
						bool checkpre = false;
						if(!checkpre)
						{
							Block._BlockInnerSprite.gameObject.SetActive(false);
							Block._BlockType = 46;
							foreach (var itempres in princessBlocksList)
							{
								if(itempres.Contains(Block) && !downgradedSticksList.Contains(Block)){
									itempres.Remove(Block);
									ScoreOld(750, Block._Block.position, "-1", 0);
									var glassholder = Block._Block.transform.Find("princess");		
									glassholder.Find("glass").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
									Destroy(Block._Block.transform.Find("princess").Find("glass").Find("glassObject").gameObject);
									checkpre = true;
									break;
								}
							}
							if(!checkpre)
							{
								stoneCounter--;
								updateStoneTxt();
								StartCoroutine(WallNutDestroyCall(Block, true));
								AddScore(750, Block._Block.position, "-1", 0);
							}
						}
						break;
					// Layered chain steps 33→17 and 34→33, handled like 16 and 17.
					case 33:
						tempSpriteID = int.Parse(Block._BlockOuterSprite.tag);
						tempSpriteID++;
						sixLayerHitAnim(Block, tempSpriteID);
						Block._BlockType = 17;
						Block._BlockOuterSprite.tag = tempSpriteID.ToString();
						break;
					case 34:
						tempSpriteID = int.Parse(Block._BlockOuterSprite.tag);
						tempSpriteID++;
						sixLayerHitAnim(Block, tempSpriteID);
						Block._BlockType = 33;
						Block._BlockOuterSprite.tag = tempSpriteID.ToString();
						break;
					// A princess cell of type 35 breaks at once. It is taken out of its group,
					// scores 750 off a swap or 500 on one, loses its glass, plays the box-break
					// clip, calls BirdHit, hides both sprites and becomes 46.
					case 35:
						bool check = false;
						foreach (var item in princessBlocksList)
						{
							if(item.Contains(Block) && !downgradedSticksList.Contains(Block)){
								item.Remove(Block);

								if(fromSwap == false)
									AddScore(750, Block._Block.position, "-1", 0);
								else
									AddScore(500, Block._Block.position, "-1", 0);

								var glassholder = Block._Block.transform.Find("princess");		
								glassholder.Find("glass").GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);
								Destroy(Block._Block.transform.Find("princess").Find("glass").Find("glassObject").gameObject);
								StartCoroutine(PlayClip(GamePlaySounds.instance.BirdPlasticBoxBreak,0f));
								BirdHit(Block, true);
								Block._BlockOuterSprite.gameObject.SetActive(false);
								Block._BlockInnerSprite.gameObject.SetActive(false);
								Block._BlockType = 46;
								check = true;
								break;
							}
						}
						// Otherwise it steps to 34 like the other layered cases. The "Untagged"
						// check keeps int.Parse from meeting a non-numeric tag, which would throw.
						if(!check && Block._BlockOuterSprite != null && Block._BlockOuterSprite.tag != "Untagged")
						{
							tempSpriteID = int.Parse(Block._BlockOuterSprite.tag);
							tempSpriteID++;
							sixLayerHitAnim(Block, tempSpriteID);
							Block._BlockType = 34;
							Block._BlockOuterSprite.tag = tempSpriteID.ToString();
						}
						break;
					// 36/37 become 42/43 exactly like 18/19.
					case 36:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 42;
						InfectedBlocks.Remove(Block);
						infect = false;
						tempLickoriseHitTemp = ParticleSpawner.ParticlePool.Spawn("licorise-break");
						tempLickoriseHitTemp.position = new Vector3(Block._Block.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 2f);
						break;
					case 37:
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						InfectedBlocks.Remove(Block);
						infect = false;
						tempLickoriseHitTemp = ParticleSpawner.ParticlePool.Spawn("licorise-break");
						tempLickoriseHitTemp.position = new Vector3(Block._Block.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 2f);
						break;
					// 38 clears to 46 like 20, scores 500 off a swap or 250 on one, and adds a
					// clip.
					case 38:
						if (fromSwap == false)
							AddScore(500, new Vector3(), "-1", 0);
						else
							AddScore(250, new Vector3(), "-1", 0);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						InfectedBlocks.Remove(Block);
						infect = false;
						StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound,0f));
						tempLickoriseHitTemp = ParticleSpawner.ParticlePool.Spawn("licorise-break");
						tempLickoriseHitTemp.position = new Vector3(Block._Block.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 2f);
						break;
					// Wire cases 39/40/41 become 42/43/46: the outer wrapper is hidden and
					// unrotated, 1500 is scored, and the cell enters preDowngradedBlocks.
					case 39:
						WireCandyBreak++;
						preDowngradedBlocks.Add(Block);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 42;
						ScoreOld(1500, Block._Block.position, "-1", 0);
						if(Block._Candy != null)
						{
							// The candy is set back to z 0, unit scale and opaque white. Tag "3"
							// turns on the nested child and Animator under "soda idle"; tags 1, 2,
							// 4, 37 and 38 activate "soda idle" itself.
							var candy = Block._Candy;
							candy.transform.localPosition = new Vector3(candy.transform.localPosition.x, candy.transform.localPosition.y, 0.0f);
							candy.transform.localScale = new Vector3(1f, 1f, 1f);
							candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							if(candy.tag == "3")
							{
								candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(true);
								candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = true;
							}
							else if(candy.tag == "4" || candy.tag == "1" || candy.tag == "2" || candy.tag == "37" || candy.tag == "38")
							{
								candy.transform.Find("soda idle").gameObject.SetActive(true);
							}
						}
						// WireCandyBreak grows on every wire hit, so this clip plays only while
						// the count is 1, the first wire break counted.
						if(WireCandyBreak < 2){
							StartCoroutine(PlayClip(GamePlaySounds.instance.wireCandyBreak,0f));
						}
						// The wrapper animation sprite is enabled, and a DeleteObject with Delay
						// 0.7 is attached to its parent.
						Block._Block.Find("WireCandyParticle").Find("plastic_bag_anim_f_sprite").gameObject.SetActive(true);
						Block._Block.Find("WireCandyParticle").gameObject.AddComponent<DeleteObject>().Delay = 0.7f;
						break;
					case 40:
						WireCandyBreak++;
						preDowngradedBlocks.Add(Block);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						ScoreOld(1500, Block._Block.position, "-1", 0);
						if(Block._Candy != null)
						{
							var candy = Block._Candy;
							candy.transform.localPosition = new Vector3(candy.transform.localPosition.x, candy.transform.localPosition.y, 0.0f);
							candy.transform.localScale = new Vector3(1f, 1f, 1f);
							candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							if(candy.tag == "3")
							{
								candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(true);
								candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = true;
							}
							else if(candy.tag == "4" || candy.tag == "1" || candy.tag == "2" || candy.tag == "37" || candy.tag == "38")
							{
								candy.transform.Find("soda idle").gameObject.SetActive(true);
							}
						}
						if(WireCandyBreak < 2){
							StartCoroutine(PlayClip(GamePlaySounds.instance.wireCandyBreak,0f));
						}
						Block._Block.Find("WireCandyParticle").Find("plastic_bag_anim_f_sprite").gameObject.SetActive(true);
						Block._Block.Find("WireCandyParticle").gameObject.AddComponent<DeleteObject>().Delay = 0.7f;
						break;
					case 41:
						WireCandyBreak++;
						preDowngradedBlocks.Add(Block);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 46;
						ScoreOld(1500, Block._Block.position, "-1", 0);
						if(Block._Candy != null)
						{
							var candy = Block._Candy;
							candy.transform.localPosition = new Vector3(candy.transform.localPosition.x, candy.transform.localPosition.y, 0.0f);
							candy.transform.localScale = new Vector3(1f, 1f, 1f);
							candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							if(candy.tag == "3")
							{
								candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(true);
								candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = true;
							}
							else if(candy.tag == "4" || candy.tag == "1" || candy.tag == "2" || candy.tag == "37" || candy.tag == "38")
							{
								candy.transform.Find("soda idle").gameObject.SetActive(true);
							}
						}
						if(WireCandyBreak < 2){
							StartCoroutine(PlayClip(GamePlaySounds.instance.wireCandyBreak,0f));
						}
						Block._Block.Find("WireCandyParticle").Find("plastic_bag_anim_f_sprite").gameObject.SetActive(true);
						Block._Block.Find("WireCandyParticle").gameObject.AddComponent<DeleteObject>().Delay = 0.7f;
						break;
					// Jelly steps: 42 and 44 become 43 on the Jelly sprite, worth 2000. 43 and 45
					// become 46 with the inner sprite hidden, worth 1000. Each lowers jellyCounter
					// and calls SpiderWebDestroy with 2 for the first step and 1 for the second.
					case 42:
						SpiderWebDestroy(Block, 2);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						jellyCounter--;
						updateJellyTxt();
						AddScore(2000, Block._Block.position, "-1", 0);
						break;
					case 43:
						SpiderWebDestroy(Block, 1);
						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						jellyCounter--;
						updateJellyTxt();
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					case 44:
						SpiderWebDestroy(Block, 2);
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						jellyCounter--;
						updateJellyTxt();
						ScoreOld(2000, Block._Block.position, "-1", 0);
						break;
					case 45:
						SpiderWebDestroy(Block, 1);
						Block._BlockInnerSprite.gameObject.SetActive(false);
						Block._BlockType = 46;
						jellyCounter--;
						updateJellyTxt();
						AddScore(1000, Block._Block.position, "-1", 0);
						break;
					case 46:
						break;
					// 47 just becomes 46 with no other effect.
					case 47:
						Block._BlockType = 46;
						break;
					// Type 52 is the last layer: the cloudLayer object is destroyed, the outer
					// sprite hidden, and 500 scored. CollectGummyRabbit and SetBlockType handle
					// the cell afterwards; this case writes no new _BlockType itself.
					case 52:
						parachuteCounter++;
						Destroy(Block._BlockOuterSprite.transform.Find("cloudLayer").gameObject);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Transform cookieBrokenTemp = ParticleSpawner.ParticlePool.Spawn("cookieman_wrapper_small");
						cookieBrokenTemp.position = new Vector3(Block._Block.transform.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 1.1f);
						AddScore(500, new Vector3(), "-1", 0);

						CollectGummyRabbit(Block);
						SetBlockType(Block);

						break;
					// 54→53→52: each step swaps the cloudLayer sprite (cloud2, then cloud1),
					// spawns a wrapper particle and increments popsicleLayersBroken. Each step's
					// clip plays only while its own counter is below 1, so at most once until that
					// counter is lowered again.
					case 53:
						tk2dSprite tempSprite = Block._BlockOuterSprite.transform.Find("cloudLayer").GetComponent<tk2dSprite>();
						tempSprite.SetSprite("cloud1");
						if(ParachuteCollect2Sound < 1){
							ParachuteCollect2Sound += 1;
							StartCoroutine(PlayClip(GamePlaySounds.instance.Cookieman2Sound, 0f));
						}
						Transform cookieTemp = ParticleSpawner.ParticlePool.Spawn("cookieman_wrapper");
						cookieTemp.position = new Vector3(Block._Block.transform.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 1.1f);
						Block._BlockType = 52;
						AddScore(300, new Vector3(), "-1", 0);
						popsicleLayersBroken = popsicleLayersBroken + 1;
						break;
					case 54:
						tk2dSprite tempSprite2 = Block._BlockOuterSprite.transform.Find("cloudLayer").GetComponent<tk2dSprite>();
						tempSprite2.SetSprite("cloud2");
						if(ParachuteCollect1Sound < 1){
							ParachuteCollect1Sound += 1;
							StartCoroutine(PlayClip(GamePlaySounds.instance.Cookieman1Sound, 0f));
						}
						Transform cookieTemp2 = ParticleSpawner.ParticlePool.Spawn("cookieman_metal_wrapper");
						cookieTemp2.position = new Vector3(Block._Block.transform.position.x, Block._Block.transform.position.y, Block._Block.transform.position.z - 1.1f);
						Block._BlockType = 53;
						AddScore(200, new Vector3(), "-1", 0);
						popsicleLayersBroken = popsicleLayersBroken + 1;
						break;
					// 56 becomes 55 and 55 becomes 46; BossBoxDestroyCall gets false on the first
					// step and true on the last, and only the last enters preDowngradedBlocks.
					case 55:
						preDowngradedBlocks.Add(Block);
						Block._BlockType = 46;
						BossBoxDestroyCall(Block, true);
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					case 56:
						Block._BlockType = 55;
						BossBoxDestroyCall(Block, false);
						ScoreOld(1000, Block._Block.position, "-1", 0);
						break;
					// The outer sprite tag holds the layers left. The particle is picked from the
					// count before the hit: 5 or 4 use the 4&5 variant, 3 or 2 the big one,
					// anything else the base name.
					case 57:
						int tempSprite1 = int.Parse(Block._BlockOuterSprite.tag);
						string particleName = "rock_candy_5_layer";
						if(tempSprite1 == 5 || tempSprite1 == 4)
							particleName = "rock_candy_5_layer_4&5";
						else if(tempSprite1 == 3 || tempSprite1 == 2)
							particleName = "rock_candy_5_layer_big";
						// After the decrement, a swap hit that leaves layers peels one: clip by
						// remaining count, shine removed, tag and layer_N sprite updated, and a
						// scale punch. Example: tag "3" from a swap gives the big particle, then 2
						// left, layer_2 and RockCandyBreak2.
						tempSprite1--;
						if(!fromSwap)
							AddScore(750, new Vector3(), "-1", 0);
						else
							AddScore(100, new Vector3(), "-1", 0);
						if(tempSprite1 > 0 && fromSwap)
						{
							if(tempSprite1 == 4 || tempSprite1 == 3){
								StartCoroutine(PlayClip(GamePlaySounds.instance.RockCandyBreak1,0f));
							}
							else if(tempSprite1 == 2 || tempSprite1 == 1){
								StartCoroutine(PlayClip(GamePlaySounds.instance.RockCandyBreak2,0f));
							}
							if(Block._BlockOuterSprite.transform.Find("layer_shine") != null)
							{
								Destroy(Block._BlockOuterSprite.transform.Find("layer_shine").gameObject);
							}
							Block._BlockOuterSprite.tag = tempSprite1.ToString();
							Block._BlockType = 57;
							Block._BlockOuterSprite.spriteId = Block._BlockOuterSprite.GetSpriteIdByName("layer_" + Block._BlockOuterSprite.tag);
							iTween.PunchScale(Block._BlockOuterSprite.gameObject,iTween. Hash("x", 0.35f,"y", 0.35f, "delay",0.5f,"time", 0.5f,"isLocal",true));
						}
						else if(tempSprite1 <= 0 || fromSwap == false)
						{
							// Reached when no layers are left or the hit is not from a swap, so a
							// non-swap hit clears the whole stack at once to type 46 and reveals
							// the candy.
							StartCoroutine(PlayClip(GamePlaySounds.instance.RockCandyBreak3,0f));
							if(Block._BlockOuterSprite.transform.Find("layer_shine") != null)
							{
								Destroy(Block._BlockOuterSprite.transform.Find("layer_shine").gameObject);
							}
							preDowngradedBlocks.Add(Block);
							Block._BlockOuterSprite.gameObject.SetActive(false);
							Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
							Block._BlockOuterSprite.tag = "Untagged";
							Block._BlockType = 46;
							if (Block._Candy != null)
								Block._Candy.SetActive(true);
						}
						Transform packageBiteHit = ParticleSpawner.ParticlePool.Spawn(particleName);
						packageBiteHit.position =  new Vector3(Block._Block.position.x, Block._Block.position.y, Block._Block.position.z - 2.9f);
						break;
					// Cage cases 91/93/92 become 46/42/43; the 42 and 43 results set the
					// DoubleJelly or Jelly inner sprite. The wrapper is hidden, 500 is scored off
					// a swap or 300 on one, the candy is restored as in the wire cases, and
					// wrapper_2_blast spawns at z minus 5.
					case 91:
						CageBreakSound++;
						preDowngradedBlocks.Add(Block);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockType = 46;
						if (fromSwap == false)
							AddScore(500, new Vector3(), "-1", 0);
						else
							AddScore(300, new Vector3(), "-1", 0);
						if(Block._Candy != null)
						{
							var candy = Block._Candy;
							candy.transform.localPosition = new Vector3(candy.transform.localPosition.x, candy.transform.localPosition.y, 0.0f);
							candy.transform.localScale = new Vector3(1f, 1f, 1f);
							candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							if(candy.tag == "3")
							{
								candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(true);
								candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = true;
							}
							else if(candy.tag == "4" || candy.tag == "1" || candy.tag == "2" || candy.tag == "37" || candy.tag == "38")
							{
								candy.transform.Find("soda idle").gameObject.SetActive(true);
							}
						}
						// CageBreakSound is raised only by case 91, so only the first counted 91
						// break plays this clip.
						if(CageBreakSound < 2){
							StartCoroutine(PlayClip(GamePlaySounds.instance.CageBreak,0f));
						}
						GameObject CageBreakParticle = ParticleSpawner.ParticlePool.Spawn("wrapper_2_blast").gameObject;
						CageBreakParticle.transform.position = new Vector3(Block._Block.position.x, Block._Block.position.y, Block._Block.position.z - 5f);
						break;
					case 93:
						preDowngradedBlocks.Add(Block);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
						Block._BlockType = 42;
						if (fromSwap == false)
							AddScore(500, new Vector3(), "-1", 0);
						else
							AddScore(300, new Vector3(), "-1", 0);
						if(Block._Candy != null)
						{
							var candy = Block._Candy;
							candy.transform.localPosition = new Vector3(candy.transform.localPosition.x, candy.transform.localPosition.y, 0.0f);
							candy.transform.localScale = new Vector3(1f, 1f, 1f);
							candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							if(candy.tag == "3")
							{
								candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(true);
								candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = true;
							}
							else if(candy.tag == "4" || candy.tag == "1" || candy.tag == "2" || candy.tag == "37" || candy.tag == "38")
							{
								candy.transform.Find("soda idle").gameObject.SetActive(true);
							}
						}
						GameObject CageBreakParticle1 = ParticleSpawner.ParticlePool.Spawn("wrapper_2_blast").gameObject;
						CageBreakParticle1.transform.position = new Vector3(Block._Block.position.x, Block._Block.position.y, Block._Block.position.z - 5f);
						break;
					case 92:
						preDowngradedBlocks.Add(Block);
						Block._BlockOuterSprite.gameObject.SetActive(false);
						Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
						Block._BlockInnerSprite.spriteId = Block._BlockInnerSprite.GetSpriteIdByName("Jelly");
						Block._BlockType = 43;
						if (fromSwap == false)
							AddScore(500, new Vector3(), "-1", 0);
						else
							AddScore(300, new Vector3(), "-1", 0);
						if(Block._Candy != null)
						{
							var candy = Block._Candy;
							candy.transform.localPosition = new Vector3(candy.transform.localPosition.x, candy.transform.localPosition.y, 0.0f);
							candy.transform.localScale = new Vector3(1f, 1f, 1f);
							candy.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
							if(candy.tag == "3")
							{
								candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(true);
								candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = true;
							}
							else if(candy.tag == "4" || candy.tag == "1" || candy.tag == "2" || candy.tag == "37" || candy.tag == "38")
							{
								candy.transform.Find("soda idle").gameObject.SetActive(true);
							}
						}
						GameObject CageBreakParticle2 = ParticleSpawner.ParticlePool.Spawn("wrapper_2_blast").gameObject;
						CageBreakParticle2.transform.position = new Vector3(Block._Block.position.x, Block._Block.position.y, Block._Block.position.z - 5f);
						break;
					default:
						break;
				}
				// Checked against the type after the switch. A tag "13" candy on a cell now in
				// 39..51 or 91..93 is queued once in colorBlastContainer.
				if ((Block._BlockType > 38 && Block._BlockType < 52) || Block._BlockType == Mathf.Clamp(Block._BlockType, 91, 93))
				{
					if (Block._Candy != null && Block._Candy.tag == "13" && !colorBlastContainer.Contains(Block._Candy))
					{
						colorBlastContainer.Add(Block._Candy);
					}
				}
				// A cell now in 42..51 is recorded once in affectedBlockTemp, and its column once
				// in affectedColumns.
				if (Block._BlockType > 41 && Block._BlockType < 52)
				{
					if(!affectedBlockTemp.Contains(Block))
					{
						affectedBlockTemp.Add(Block);
					}

					if (!affectedColumns.Contains(Block._ColumnID))
					{
						affectedColumns.Add(Block._ColumnID);
					}
				}
			}
		}
	}
	#endregion
}
