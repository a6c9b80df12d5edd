/*
 * Spreads jam along cleared lines, handles popcorn candies hit beside a match, recycles removed
 * candies into a garbage pool, and runs a few timed visual coroutines for the board.
 * SpreadJamBlock records a block into three parallel lists (block, recorded type, candy tag),
 * which GetEntireLineByBlock later reads. GetEntireLineByBlock collects the line or pattern of
 * blocks for a direction. It then finds blocks that already carry jam and starts SpreadJam on each
 * stretch of the same line that blocking cells cut off, and finally empties the three lists.
 * SpreadJam adds a hidden jam prefab under each eligible jelly block, scores it, and reveals it
 * after 0.3 seconds. Removed candies go through RecycleThisCandy, which strips the name back to a
 * sprite name, resets the object and parks it in _GarbageList.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public partial class GamePlay: MonoBehaviour {
	/// <summary>
	/// Appends one entry to each of SpreadJamBlockTypeList, SpreadJamCandyTagList and
	/// SpreadJamBlockList, so the same index in all three refers to the same block;
	/// GetEntireLineByBlock relies on that alignment.
	/// </summary>
	void SpreadJamBlock(BlockManager bm)
	{
		// A block found in downgradedBlocksList is recorded as DeliciouSecondLayer instead of its
		// current type, unless it is a breakableSingleBlock or Plateblock, which keep their own
		// type.
		int itemIndex=downgradedBlocksList.FindIndex(delegate (BlockManager o) {return o==bm && bm._BlockType!=(int)Block_type.breakableSingleBlock && bm._BlockType!=(int)Block_type.Plateblock; });
		if(itemIndex>-1)
			SpreadJamBlockTypeList.Add((int)Block_type.DeliciouSecondLayer);
		else
			SpreadJamBlockTypeList.Add (bm._BlockType);
		// Candy tags hold an integer as text; a cell without a candy records no_candy so the three
		// lists keep equal length.
		if(bm._Candy!=null)
			SpreadJamCandyTagList.Add (int.Parse( bm._Candy.tag));
		else
			SpreadJamCandyTagList.Add ((int)candy_type.no_candy);
		SpreadJamBlockList.Add (bm);
	}
	/// <summary>
	/// Takes either a list of blocks or a single block, and the list wins when both are given. Jam
	/// goes only to jellyBox and jellyTriangle blocks that are not in downgradedBlocksList and have
	/// no child named JamObj under their root. Each such block adds 1 to totalJam and scores 750
	/// when usedPower is set, otherwise 500.
	/// </summary>
	IEnumerator SpreadJam(List<BlockManager> MatchFoundBlocks=null,BlockManager bm=null,bool usedPower=false)
	{
		if(MatchFoundBlocks!=null)
		{
			List<BlockManager> MatchFoundBlocksJam=new List<BlockManager> ();
			// Works on a copy of the list, so the caller may clear its own list as soon as
			// StartCoroutine returns.
			MatchFoundBlocksJam.AddRange (MatchFoundBlocks);
			List<GameObject> JamObjBlkList=new List<GameObject> ();
			foreach (BlockManager b in MatchFoundBlocksJam) {
				if(b._BlockType==(int)Block_type.jellyBox || b._BlockType==(int)Block_type.jellyTriangle)
				{
					int itemIndex=downgradedBlocksList.FindIndex(delegate (BlockManager o) {return o==b; });
					if(itemIndex==-1)
					{
						Transform rootObj =b._Block.gameObject.transform.Find ("root");
						// Finds the JamObj name given below, so a block that already has jam is
						// skipped and never scored twice.
						if(rootObj.Find("JamObj")==null)
						{
							StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound,0f));
							Transform Caramel_small_dots=ParticleSpawner.ParticlePool.Spawn("Caramel_small_dots");
							Caramel_small_dots.transform.position =new Vector3(b._Block.transform.position.x,b._Block.transform.position.y, b._Block.transform.position.z-0.51f);
							totalJam=totalJam+1;
							if(usedPower)
							{
								AddScore(750,new Vector3(),"-1",0);
							}
							else
							{
								AddScore(500,new Vector3(),"-1",0);
							}
							
							// The jam object is created hidden and only shown after the single 0.3
							// second wait, so every block in the batch gets its jam at the same
							// moment, after its particle burst.
							GameObject JamObj=(GameObject)Instantiate(Resources.Load ("Prefabs/GamePlay/jam"));
							JamObj.name="JamObj";
							JamObj.transform.SetParent(rootObj);
							// The small negative z places the jam just in front of the other
							// children of root.
							JamObj.transform.localPosition=new Vector3(0.0f,0.0f,-0.003f);
							JamObj.transform.localScale=new Vector3(1.0f,1.0f,1.0f);

							
							JamObjBlkList.Add(JamObj);
							JamObj.SetActive(false);
						}
					}
				}
			}
			yield return new WaitForSeconds (0.3f);
			foreach (GameObject g in JamObjBlkList) {
				g.SetActive(true);
			}
		}
		else if(bm!=null)
		{
			// Same rules as the list path, but this path spawns the splash particle, scores before
			// the sound, and waits on its own for the one block.
			if(bm._BlockType==(int)Block_type.jellyBox || bm._BlockType==(int)Block_type.jellyTriangle)
			{
				int itemIndex=downgradedBlocksList.FindIndex(delegate (BlockManager o) {return o==bm; });
				if(itemIndex==-1)
				{
					Transform rootObj =bm._Block.gameObject.transform.Find ("root");
					if(rootObj.Find("JamObj")==null)
					{
						totalJam=totalJam+1;
						if(usedPower)
						{
							AddScore(750,new Vector3(),"-1",0);
						}
						else
						{
							AddScore(500,new Vector3(),"-1",0);
						}

						StartCoroutine(PlayClip(GamePlaySounds.instance.threeLayerSound,0f));
						Transform Caramel_splash=ParticleSpawner.ParticlePool.Spawn("Caramel_splash_sprite");
						Caramel_splash.transform.position =new Vector3(bm._Block.transform.position.x,bm._Block.transform.position.y, bm._Block.transform.position.z-0.51f);
						GameObject JamObj=(GameObject)Instantiate(Resources.Load ("Prefabs/GamePlay/jam"));
						JamObj.name="JamObj";
						JamObj.transform.SetParent(rootObj);
						JamObj.transform.localPosition=new Vector3(0.0f,0.0f,-0.003f);
						JamObj.transform.localScale=new Vector3(1.0f,1.0f,1.0f);

						JamObj.SetActive(false);
						yield return new WaitForSeconds (0.3f);
						JamObj.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts once per candy, because each candy is added to destroyedObject on its first hit. Every
	/// first hit scores 25 through ScoreOld and updates the candy counter. Only POP_CORN_CHOCOLATE
	/// candies change further: one whose "type" text reads "2" drops to "1" and turns into the
	/// Licorice sprite, and any other value breaks the candy off the block.
	/// </summary>
	void DestroyAdjecent(BlockManager b,int dir=0)
	{
		if (b!=null && b._Candy != null && !destroyedObject.Contains (b._Candy)) 
		{
			destroyedObject.Add(b._Candy);
			ScoreOld(25,new Vector3(),"-1");
			GameObject _Candy=b._Candy;
			if(b._Candy!=null)
			{
				UpdateCandyCounter(b,true);
				 int candyTag=int.Parse( b._Candy.tag);
				if(candyTag==(int)candy_type.POP_CORN_CHOCOLATE)
				{
					Transform Name= b._Candy.transform.Find ("type");
					TextMesh text =Name.GetComponent<TextMesh>();
					if(text.text=="2")
					{
						PopCornChocolateCount++;
						AddScore(750,b._Block.position,"-1",0);
						// The sound plays only while the counter is below 3, so just the first two
						// hits counted play the drop sound.
						if(PopCornChocolateCount<3)
						{
							StartCoroutine(PlayClip(GamePlaySounds.instance.PopcornChocolatedrops,0f));
						}
						Transform popsplashSprite=ParticleSpawner.ParticlePool.Spawn("popcon_&_donut_choco_drops");	
						popsplashSprite.transform.position =new Vector3(b._Block.transform.position.x,b._Block.transform.position.y, b._Block.transform.position.z-0.51f);
						text.text="1";
						tk2dSprite sprite=b._Candy.gameObject.GetComponent<tk2dSprite>();
						sprite.spriteId=sprite.GetSpriteIdByName("Licorice");
					}
					else
					{
						// Breaking path: counts the break, scores 500, updates both candy
						// counters, detaches the candy and lowers the block by one layer.
						PopCornCount++;
						if(PopCornCount<3)
						{
							StartCoroutine(PlayClip(GamePlaySounds.instance.PopcornBlast,0f));
						}
						Transform popsplashSprite=ParticleSpawner.ParticlePool.Spawn("popcorn_scal_sprite");	
						popsplashSprite.transform.position =new Vector3(b._Block.transform.position.x,b._Block.transform.position.y, b._Block.transform.position.z-0.51f);
						ObjectBreakCounter=ObjectBreakCounter+1;
						AddScore(500,b._Block.position,"-1",0);
						UpdateCandyCounter(b);
						UpdateNewCandyCounter(b);
						// Keeps only the part of the name before the first comma.
						b._Candy.name=b._Candy.name.Remove(b._Candy.name.IndexOf(',')) ;
						// The local _Candy still holds the object, so it can be recycled after the
						// block's reference is cleared.
						b._Candy=null;
						
						// Lowers the block one step: first layer to first broken, second layer to
						// second broken, jellyBox to jellyTriangle; any other type stays as it is.
						if(b._BlockType==(int)Block_type.DeliciousFirstLayer)
						{
							b._BlockType=(int)Block_type.DeliciousFirstbroken;
						}
						else if(b._BlockType==(int)Block_type.DeliciouSecondLayer)
						{
							b._BlockType=(int)Block_type.DeliciouSecondBroken;
						}
						else if(b._BlockType == (int)Block_type.jellyBox)
						{
							b._BlockType=(int)Block_type.jellyTriangle;
						}
						if(_Candy!=null)
						{
							StartCoroutine(RecycleThisCandy(_Candy,false));
						}
						// Each column is recorded once; a column already in affectedColumns is not
						// added again.
						if(affectedColumns.Contains(b._ColumnID)==false)
							affectedColumns.Add(b._ColumnID);
					}
				}
			}
		}
	}

	/// <summary>
	/// After one second, swaps the devil from the laughing upper part back to the normal one.
	/// </summary>
	IEnumerator makeDevilFaceNormal(Transform devil)
	{
		yield return new WaitForSeconds(1.0f);
		devil.Find ("body/UpperPart_normal").gameObject.SetActive (true);
		devil.Find ("body/UpperPart_laugh").gameObject.SetActive (false);
	}

	/// <summary>
	/// Fires jellyDead on the Angle child's Animator and moves that child toward x 0, y 0 over 0.3
	/// seconds. After 1.8 seconds it hands the candy to RecycleThisCandy without the shrink
	/// animation.
	/// </summary>
	IEnumerator bugKill(BlockManager b,int type,GameObject Candy)
	{
			Candy.transform.Find("Angle").GetComponent<Animator>().SetTrigger("jellyDead");
			iTween.MoveTo(Candy.transform.Find("Angle").gameObject,iTween.Hash("x",0,"y",0,"time",0.3f));
		yield return new WaitForSeconds(1.8f);
		StartCoroutine(RecycleThisCandy(Candy,false));
	}
	/// <summary>
	/// Waits a random whole number of seconds from 6 to 11, since the int overload of Random.Range
	/// excludes its upper bound. It then fires repeatAnimation and starts itself again, and the
	/// chain stops once the animator is destroyed or disabled. Starting it by name lets
	/// StopCoroutine with the same string end the chain.
	/// </summary>
	IEnumerator CallBugAnimation(Animator CurrentAnimator)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(6,12));
		
		if(CurrentAnimator && CurrentAnimator.enabled)
		{
			CurrentAnimator.SetTrigger("repeatAnimation");
			StartCoroutine("CallBugAnimation",CurrentAnimator);
		}
	}
	void destroyBug(GameObject g)
	{
		Destroy(g);
	}
	/// <summary>
	/// Returns a candy object to the garbage pool so it can be reused. The optional shrink runs
	/// first, then child effects are removed, and then sprite, colour, tag, parent, position,
	/// rotation and scale are reset.
	/// </summary>
	IEnumerator RecycleThisCandy(GameObject _Candy,bool doAnim=false)
	{
		// Cuts the name at the first comma and then at the first semicolon, because the remaining
		// name is looked up below with GetSpriteIdByName to restore the base sprite.
		if(_Candy.name.Contains(","))
			_Candy.name=_Candy.name.Remove(_Candy.name.IndexOf(','));
		if(_Candy.name.Contains(";"))
			_Candy.name=_Candy.name.Remove(_Candy.name.IndexOf(';'));
		_Candy.tag="0";
		iTween.Stop (_Candy);
		// Diamond sprites shrink in 0.01 seconds and all others in 0.1; both finish inside the 0.2
		// second wait that follows.
		if(doAnim)
		{
			if(_Candy.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("_Diamond"))
				iTween.ScaleTo (_Candy, iTween.Hash ("x", 0.01f, "y", 0.01f, "time", 0.01f, "easeType", iTween.EaseType.linear));
			else
				iTween.ScaleTo (_Candy, iTween.Hash ("x", 0.01f, "y", 0.01f, "time", 0.1f, "easeType", iTween.EaseType.linear));

		}
		yield return new WaitForSeconds (0.2f);
		if(_Candy.transform.childCount>0)
		{
			// Destroy is deferred to the end of the frame, so childCount and the child indices
			// stay stable while this loop runs. Children whose name contains
			// candy_selec_flash_universal are kept.
			for (int i = 0; i < _Candy.transform.childCount; i++) {
				if(_Candy.transform.GetChild (i).name.Contains ("candy_selec_flash_universal")==false)
					Destroy (_Candy.transform.GetChild (i).gameObject);
			}
		}
		yield return new WaitForSeconds (0.05f);
		tk2dSprite CandySprite=_Candy.GetComponent<tk2dSprite> ();
		CandySprite.spriteId = CandySprite.GetSpriteIdByName (_Candy.name);
		CandySprite.color=new Color (1.0f, 1.0f, 1.0f, 1.0f);
		// The object is hidden before it is reparented and moved, so the reset happens off screen
		// and it waits at the fixed parking position until reused.
		_Candy.SetActive (false);
		_Candy.GetComponent<Renderer> ().enabled = true;
		_Candy.tag="0";
		iTween.Stop (_Candy);
		_Candy.transform.localScale=Vector3.one;
		_GarbageList.Add(_Candy);
		_Candy.transform.SetParent(GameProcess.instance._GarbaseRoot);
		_Candy.transform.position=new Vector3(-3.8f,-5.4f,0.0f);
		_Candy.transform.localEulerAngles=new Vector3(0,0,0);
		_Candy.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
	}
	/// <summary>
	/// Picks the seed block for a full line. Direction 1 takes the block in the middle row at
	/// column Index, and direction 2 takes the block in row Index at the middle column. For
	/// example, with TotalRowCount 9, direction 1 uses row 4. Any other direction passes a null
	/// block on.
	/// </summary>
	List<BlockManager> GetEntireLineByIndex(int Index,int Direction)
	{
		List<BlockManager> allblocks = new List<BlockManager>();
		BlockManager b = null;
		switch(Direction)
		{
		case 1:
			if (_BlockList[TotalRowCount / 2][Index] != null)
				b = _BlockList[TotalRowCount / 2][Index];
			break;
		case 2:
			if (_BlockList[Index][TotalColumnCount / 2] != null)
				b = _BlockList[Index][TotalColumnCount / 2];
			break;
		}
		allblocks =GetEntireLineByBlock(b,Direction);
		return allblocks;
	}
	/// <summary>
	/// Direction 1 fills the list through addInVerticleLine and direction 2 through
	/// addInHorizontalLine; any other value returns an empty list.
	/// </summary>
	List<BlockManager> addInEntireLine(BlockManager b,int Direction)
	{
		List<BlockManager> allblocks = new List<BlockManager>();
		switch(Direction)
		{
		case 1:
			 addInVerticleLine(b,allblocks);
			break;
		case 2:
			 addInHorizontalLine(b,allblocks);
			break;
		}
		return allblocks;
	}
	/// <summary>
	/// Collects the blocks hit from b for the given direction and spreads jam along the same lines.
	/// It returns the collected blocks that still hold a candy whose tag is not 12, 13, 16 or 35.
	/// FirstBlockTag and SecondBlockTag choose the pair of lines for directions 3 and 6 and also
	/// decide which jam spreads run.
	/// </summary>
	List<BlockManager> GetEntireLineByBlock(BlockManager b,int Direction,int FirstBlockTag=0,int SecondBlockTag=0)
	{
		// Clears the shared working lists before collecting; GetEntireLineBlockList is not cleared
		// here and gains every seed block.
		AllElementList.Clear ();
		StoneJamAllElementList.Clear ();
		checkedForAdding.Clear ();
		List<BlockManager> allblocks = new List<BlockManager>();
		GetEntireLineBlockList.Add (b);
		if (b!=null && b._Candy!=null)
		{
			// Sets b's candy tag to "0", so the tag filter at the end never drops b itself.
			b._Candy.tag="0";
			if(!allblocks.Contains(b))
				allblocks.Add (b);
			switch(Direction)
			{
			case 1:
					getVerticalLine(b,allblocks);
					break;
			case 2:
					getHorizontalLine(b,allblocks);
					break;
			case 3:
				// A wrapped second tag with a striped first tag gives one straight line and one
				// diagonal. The straight line is vertical for RowStripes and horizontal for
				// ColumnStripes. The diagonal is left for HorizontalWrappedStripes and right for
				// VerticalWrappedStripes. Every other pair gives both straight lines.
				if(SecondBlockTag==(int)specialBlockTag.HorizontalWrappedStripes && FirstBlockTag==(int)specialBlockTag.RowStripes)
				{
					getVerticalLine(b,allblocks);
					getLeftLines(b,allblocks);
				}
				else if(SecondBlockTag==(int)specialBlockTag.HorizontalWrappedStripes && FirstBlockTag==(int)specialBlockTag.ColumnStripes)
				{
					getHorizontalLine(b,allblocks);
					getLeftLines(b,allblocks);
				}
				else if(SecondBlockTag==(int)specialBlockTag.VerticalWrappedStripes && FirstBlockTag==(int)specialBlockTag.RowStripes)
				{
					getVerticalLine(b,allblocks);
					getRightLines(b,allblocks);
				}
				else if(SecondBlockTag==(int)specialBlockTag.VerticalWrappedStripes && FirstBlockTag==(int)specialBlockTag.ColumnStripes)
				{
					getHorizontalLine(b,allblocks);
					getRightLines(b,allblocks);
				}
				else
				{
					getVerticalLine(b,allblocks);
					getHorizontalLine(b,allblocks);
				}
				break;
			case 4: 
				// Three columns: b's own, plus each neighbouring column that lies inside 0 to
				// TotalColumnCount-1.
				getVerticalLine(b,allblocks);
					if(b._ColumnID>0)
					{
						GetEntireLineBlockList.Add(_BlockList[b._RowID][b._ColumnID-1]);
						getVerticalLine(_BlockList[b._RowID][b._ColumnID-1],allblocks);
					}
					if(b._ColumnID<TotalColumnCount-1)
					{
						GetEntireLineBlockList.Add(_BlockList[b._RowID][b._ColumnID+1]);
						getVerticalLine(_BlockList[b._RowID][b._ColumnID+1],allblocks);
					}
					break;
			case 5: 
					// Rows of the current board are offset by (CurrentBoard-1)*9. With
					// CurrentBoard 2, for example, the row above is added only when _RowID is
					// above 9, and the row below only while _RowID is below TotalRowCount+8.
					if(b._RowID>(GamePlayUI.instance.CurrentBoard-1)*9)
					{
					GetEntireLineBlockList.Add(_BlockList[b._RowID-1][b._ColumnID]);
						getHorizontalLine(_BlockList[b._RowID-1][b._ColumnID],allblocks);
					}
					if (b._RowID < TotalRowCount - 1 + (GamePlayUI.instance.CurrentBoard - 1) * 9) 
					{
						GetEntireLineBlockList.Add(_BlockList[b._RowID+1][b._ColumnID]);
						getHorizontalLine(_BlockList[b._RowID+1][b._ColumnID],allblocks);
					}
					getHorizontalLine(b,allblocks);
					break;

			case 6:
				// Same pairs as direction 3, with the roles of the two tags swapped; other pairs
				// fall back to getCrossLines.
				if(SecondBlockTag==(int)specialBlockTag.RowStripes && FirstBlockTag==(int)specialBlockTag.HorizontalWrappedStripes)
				{
					getVerticalLine(b,allblocks);
					getLeftLines(b,allblocks);
				}
				else if(SecondBlockTag==(int)specialBlockTag.ColumnStripes && FirstBlockTag==(int)specialBlockTag.HorizontalWrappedStripes)
				{
					getHorizontalLine(b,allblocks);
					getLeftLines(b,allblocks);
				}
				else if(SecondBlockTag==(int)specialBlockTag.RowStripes && FirstBlockTag==(int)specialBlockTag.VerticalWrappedStripes)
				{
					getVerticalLine(b,allblocks);
					getRightLines(b,allblocks);
				}
				else if(SecondBlockTag==(int)specialBlockTag.ColumnStripes && FirstBlockTag==(int)specialBlockTag.VerticalWrappedStripes)
				{
					getHorizontalLine(b,allblocks);
					getRightLines(b,allblocks);
				}
				else
					getCrossLines(b,allblocks);
				break;
			case 37:
				getLeftLines(b,allblocks);
				break;
		case 38:
			getRightLines(b,allblocks);
			break;
		case 7:
				// Three parallel left diagonals: one through the down neighbour (or the left one
				// if there is none), one through the up neighbour (or the right one), and one
				// through b.
				if (b._DownAdjacentBlock != null) 
					getLeftLines(b._DownAdjacentBlock, allblocks);
				else if (b._LeftAdjacentBlock != null)
					getLeftLines(b._LeftAdjacentBlock, allblocks);
				if (b._UpAdjacentBlock != null) 
					getLeftLines(b._UpAdjacentBlock, allblocks);
				else if(b._RightAdjacentBlock!=null)
					getLeftLines(b._RightAdjacentBlock, allblocks);
				
				getLeftLines(b,allblocks);
				break;
		case 8:
				// Three parallel right diagonals: one through the up or left neighbour, one
				// through the right or down neighbour, and one through b.
				if (b._UpAdjacentBlock != null) 
					getRightLines(b._UpAdjacentBlock, allblocks);
				else if (b._LeftAdjacentBlock != null)
					getRightLines(b._LeftAdjacentBlock, allblocks);
				if (b._RightAdjacentBlock != null) 
					getRightLines(b._RightAdjacentBlock, allblocks);
				else if (b._DownAdjacentBlock != null)
					getRightLines(b._DownAdjacentBlock, allblocks);
				getRightLines(b,allblocks);
				break;
			}
		}
		// SpreadJamBlockList must hold at least one entry here. Its first block gives the origin
		// row and column that decide which side of each jam source is spread.
		int SpreadJamRow=SpreadJamBlockList[0]._RowID;
		int SpreadJamColumn=SpreadJamBlockList[0]._ColumnID;

		List<int> removeJellyIndexList=new List<int>();
		// Blocking entries are any recorded type above 1 that is not a jelly type, plus a jellyBox
		// whose candy is POP_CORN_CHOCOLATE; jam never passes these.
		for (int i = 0; i < SpreadJamBlockTypeList.Count; i++) {
			if((SpreadJamBlockTypeList[i]!=(int)Block_type.jellyBox && SpreadJamBlockTypeList[i]>1 && SpreadJamBlockTypeList[i]!=(int)Block_type.jellyTriangle) || (SpreadJamBlockTypeList[i]==(int)Block_type.jellyBox && SpreadJamCandyTagList[i]== (int)candy_type.POP_CORN_CHOCOLATE))
			{
				removeJellyIndexList.Add (i);	
			}
		}
		List<BlockManager> removeJellyList=new List<BlockManager>();
		foreach (int s in removeJellyIndexList) {
			removeJellyList.Add (SpreadJamBlockList[s]);	
		}

		// Jelly blocks in the recorded line that already show a JamObj act as the sources jam
		// spreads from.
		List<BlockManager> JamObjBlocksList=SpreadJamBlockList.FindAll (delegate (BlockManager o)
		                                                              {return o._BlockInnerSprite.transform.parent.Find("JamObj")!=null && (o._BlockType==(int)Block_type.jellyBox ||o._BlockType==(int)Block_type.jellyTriangle); });
		foreach (BlockManager jb in JamObjBlocksList) {
			// Column spread, for RowStripes in either tag, direction 1, or CrossStripes with both
			// tags 0 or equal. Each blocker on the same column cuts off itself and the cells
			// beyond it, and only jb's column is kept. For example, jb at row 5, column 3 with a
			// blocker at row 3, column 3 leaves rows 4 and 5. If jb shares the origin row, both
			// sides run.
			if(FirstBlockTag==(int)specialBlockTag.RowStripes || SecondBlockTag==(int)specialBlockTag.RowStripes || Direction==1 || (Direction==(int)specialBlockTag.CrossStripes && FirstBlockTag==0 && SecondBlockTag==0 || (Direction==(int)specialBlockTag.CrossStripes && FirstBlockTag==SecondBlockTag)))
			{
				if(jb._RowID<=SpreadJamRow)
				{
					List<BlockManager> firstlist=SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._RowID<=jb._RowID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._RowID<=jb._RowID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._RowID <= jellyblocks._RowID&& o._ColumnID == jellyblocks._ColumnID;
						});	
					}
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._ColumnID !=jb._ColumnID;
						});
					// StartCoroutine runs SpreadJam up to its first yield at once, and SpreadJam
					// copies the list before that, so clearing firstlist next is harmless.
					StartCoroutine(SpreadJam(firstlist,null,true));
					firstlist.Clear();
				}
				if(jb._RowID>=SpreadJamRow)
				{
					List<BlockManager> firstlist=SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._RowID>=jb._RowID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._RowID>=jb._RowID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._RowID >= jellyblocks._RowID&& o._ColumnID == jellyblocks._ColumnID;
						});	
					}
						firstlist.RemoveAll(delegate (BlockManager o) {
							return o._ColumnID !=jb._ColumnID;
						});
					StartCoroutine(SpreadJam(firstlist,null,true));
						firstlist.Clear();
					}
			}
			// Row spread, for ColumnStripes, direction 2, or the same CrossStripes cases. Blockers
			// on jb's row cut off the cells at and past them, and only jb's row is kept.
			if(FirstBlockTag==(int)specialBlockTag.ColumnStripes || SecondBlockTag==(int)specialBlockTag.ColumnStripes || Direction==2 || (Direction==(int)specialBlockTag.CrossStripes && FirstBlockTag==0 && SecondBlockTag==0 || (Direction==(int)specialBlockTag.CrossStripes && FirstBlockTag==SecondBlockTag)))
			{
				if(jb._ColumnID<=SpreadJamColumn)
				{
					List<BlockManager> firstlist=	SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._ColumnID<=jb._ColumnID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._ColumnID<=jb._ColumnID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._ColumnID <= jellyblocks._ColumnID&& o._RowID == jellyblocks._RowID;
						});	
					}
					firstlist.RemoveAll (delegate (BlockManager o) {
						return o._RowID !=jb._RowID;
					});
					StartCoroutine(SpreadJam(firstlist,null,true));
					firstlist.Clear();
				}
				if(jb._ColumnID>=SpreadJamColumn)
				{
					List<BlockManager> firstlist=	SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._ColumnID>=jb._ColumnID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._ColumnID>=jb._ColumnID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._ColumnID >= jellyblocks._ColumnID&& o._RowID == jellyblocks._RowID;
						});	
					}
					firstlist.RemoveAll (delegate (BlockManager o) {
						return o._RowID !=jb._RowID;
					});
					StartCoroutine(SpreadJam(firstlist,null,true));
						firstlist.Clear();
					}
			}
			// Keeps the diagonal on which column minus row stays constant. For jb at row 5, column
			// 4, it keeps row 3, column 2 and row 7, column 6, and blockers on that diagonal cut
			// off the cells past them.
			if(FirstBlockTag==(int)specialBlockTag.HorizontalWrappedStripes || SecondBlockTag==(int)specialBlockTag.HorizontalWrappedStripes || Direction==37 || (Direction==(int)specialBlockTag.LargeStripesBomb && FirstBlockTag==0 && SecondBlockTag==0 || (Direction==(int)specialBlockTag.LargeStripesBomb && FirstBlockTag==SecondBlockTag)))
			{
				if(jb._RowID<=SpreadJamRow)
				{
					List<BlockManager> firstlist=SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._RowID<=jb._RowID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._RowID<=jb._RowID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._RowID <= jellyblocks._RowID&& o._ColumnID == jellyblocks._ColumnID-(jellyblocks._RowID-o._RowID);
						});	
					}
					firstlist.RemoveAll(delegate (BlockManager o) {
						return o._ColumnID !=jb._ColumnID-(jb._RowID-o._RowID);
					});
					StartCoroutine(SpreadJam(firstlist,null,true));
						firstlist.Clear();
					}
				if(jb._RowID>=SpreadJamRow)
				{
					List<BlockManager> firstlist=SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._RowID>=jb._RowID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._RowID>=jb._RowID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._RowID >= jellyblocks._RowID&& o._ColumnID == jellyblocks._ColumnID+(o._RowID-jellyblocks._RowID);
						});	
					}
					firstlist.RemoveAll(delegate (BlockManager o) {
						return o._ColumnID !=jb._ColumnID+(o._RowID-jb._RowID);
					});
					StartCoroutine(SpreadJam(firstlist,null,true));
						firstlist.Clear();
					}
			}
			// Keeps the diagonal on which column plus row stays constant. For jb at row 5, column
			// 4, it keeps row 3, column 6 and row 7, column 2.
			if(FirstBlockTag==(int)specialBlockTag.VerticalWrappedStripes || SecondBlockTag==(int)specialBlockTag.VerticalWrappedStripes || Direction==38 || (Direction==(int)specialBlockTag.LargeStripesBomb && FirstBlockTag==0 && SecondBlockTag==0 || (Direction==(int)specialBlockTag.LargeStripesBomb && FirstBlockTag==SecondBlockTag)))
			{
				if(jb._RowID<=SpreadJamRow)
				{
					List<BlockManager> firstlist=SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._RowID<=jb._RowID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._RowID<=jb._RowID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._RowID <= jellyblocks._RowID&& o._ColumnID == jellyblocks._ColumnID+(jellyblocks._RowID-o._RowID);
						});	
					}
					firstlist.RemoveAll(delegate (BlockManager o) {
						return o._ColumnID !=jb._ColumnID+(jb._RowID-o._RowID);
					});
					StartCoroutine(SpreadJam(firstlist,null,true));
					firstlist.Clear();
				}
				if(jb._RowID>=SpreadJamRow)
				{
					List<BlockManager> firstlist=SpreadJamBlockList.FindAll(delegate (BlockManager o) {return o._RowID>=jb._RowID;});
					foreach (BlockManager jellyblocks in removeJellyList.FindAll (delegate (BlockManager o){return o._RowID>=jb._RowID;})) {
						firstlist.RemoveAll (delegate (BlockManager o) {
							return o._RowID >= jellyblocks._RowID&& o._ColumnID == jellyblocks._ColumnID-(o._RowID-jellyblocks._RowID);
						});	
					}
					firstlist.RemoveAll(delegate (BlockManager o) {
						return o._ColumnID !=jb._ColumnID-(o._RowID-jb._RowID);
					});
					StartCoroutine(SpreadJam(firstlist,null,true));
						firstlist.Clear();
					}
			}
		}
		JamObjBlocksList.Clear ();
		removeJellyIndexList.Clear ();
		removeJellyList.Clear ();
		// The recorded lists are emptied here, so the next call needs fresh SpreadJamBlock
		// entries.
		SpreadJamBlockList.Clear ();
		SpreadJamCandyTagList.Clear ();
		SpreadJamBlockTypeList.Clear ();
		List<string> removecandyTag=new List<string>{"12","13","16","35"};
		List<BlockManager> go=new List<BlockManager>();
		// Keeps only blocks that still have a candy whose tag is not in removecandyTag.
		go=allblocks.FindAll(delegate (BlockManager o) {return o._Candy!=null && !removecandyTag.Contains(o._Candy.tag);}).ToList();
		return go;
	}

	/// <summary>
	/// Waits half a second before returning the frozen cell effect to the particle pool; the null
	/// check covers a cell destroyed during the wait.
	/// </summary>
	IEnumerator breakFrozenCells(Transform frozenCell)
	{
		yield return new WaitForSeconds(0.5f);
		if(frozenCell!=null)
		{
		ParticleSpawner.ParticlePool.Despawn(frozenCell);
		}
	}
}
