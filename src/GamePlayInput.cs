/*
 * Turns touch and mouse input on the match board into a chain of selected blocks, then hands the
 * finished chain or a pending tap action to the game's match processing. OnEnable wires press,
 * release and drag handlers to IT_Gesture. A press raycasts to the start block, dims candies that
 * cannot join and seeds InLine. Each drag casts a line from the last chained block to the pointer,
 * then either appends the hit block (adjacency, tag and stick rules) or trims the chain back to
 * it. Release runs a queued power, swap or tap coroutine, or passes a qualifying chain to
 * destroyInLineCandy. InLine, candy_selec_flash and candyStripesBlocks grow and shrink together,
 * gated by doCheckMove, dragging and CanDragOnBoard.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LannoLin.Controllers;

public class GamePlayInput : MonoBehaviour {

	/// <summary>
	/// Filled from Camera.main in OnEnable when not set in the inspector; press and release build
	/// their rays from it.
	/// </summary>
	Camera boardCam;
	public static GamePlayInput instance;
	/// <summary>
	/// Object whose collider the press linecast hit, or null when the press landed on nothing.
	/// </summary>
	GameObject SwipeStartObject;
	/// <summary>
	/// One joint object per link between consecutive chained blocks, named "last|previous" from the
	/// two block names and kept in chain order, so trimming removes the last entry and
	/// SetStripeBetweenCandies can skip a link that already exists.
	/// </summary>
	List<Transform> candyStripesBlocks = new List<Transform>(); 
	/// <summary>
	/// Set by a press that may lead to an action; release only processes input while it is set and
	/// clears it at once, and drag only extends or trims the chain while it is set.
	/// </summary>
	bool doCheckMove;
	public Transform Rainbow;
	public Transform stripeParticle;
	/// <summary>
	/// powerIndicateFunction indexes this list with the candy's name digit minus one, so it needs
	/// an entry for each digit that can reach that code.
	/// </summary>
	public List<Transform> PowerIndicate = new List<Transform>();      //0-Bomb,1-HorrizontalStrip,2-VerticalStripe,3-rainbow
	/// <summary>
	/// Lift applied to a selected candy by candyInAirAnim and used as the offset when placing
	/// stripe joints on the previous block.
	/// </summary>
	Vector3 candyInAirValue = new Vector3(0, 0.1f, 0);
	/// <summary>
	/// Current chain in selection order: index 0 is the start block and the last entry is where the
	/// next drag linecast begins, so code relies on that order throughout.
	/// </summary>
	List<BlockManager> InLine = new List<BlockManager>();
	/// <summary>
	/// Refilled with the adjacent blocks of the latest added block, only so their coin animations
	/// can be triggered.
	/// </summary>
	List<BlockManager> InLineAnim = new List<BlockManager>();
	/// <summary>
	/// Screen position of the press; release compares it with the release position to treat
	/// movement of at most 20 pixels as a tap.
	/// </summary>
	Vector2 touchDownPos = Vector2.zero;
	public Transform ParticleContainer;

	/// <summary>
	/// Raised only through InvokeDeleteAnimatorEvent; listeners are outside this class.
	/// </summary>
	public static event Action DeleteAnimatorsFromblocks;
	/// <summary>
	/// In quest mode holds CheckingIsItValidBlock for the block just hit, otherwise always true;
	/// recomputed on every press and every drag hit before it is read.
	/// </summary>
	bool CheckingForCage;
	/// <summary>
	/// Holds the ';'-separated name parts of the first tag 34 candy joined; release counts chain
	/// candies matching part 0 and part 1.
	/// </summary>
	List<string> ForTwoColorCandyName1 =new List<string> ();
	List<string> powercandyTagList = new List<string>(){ "1" , "2" , "3" ,"37","38"  }; //list for power candys
	List<string> powerCandyTagList = new List<string>() {"1", "2" ,"37","38"                        }; //list for excepted power candys
	List<string> CandyNoPowerGenerate = new List<string>(){"12","33","31","34","21","39","36"}; //list for which candy cant make a power "33"->cageFlower   
	List<int> BlockNoPowerGenerate = new List<int>(){91,92,93}; //list for which candy cant make a power for goblockers
	/// <summary>
	/// Name part unlocked by a joined tag 34 candy, so candies whose name contains it can also
	/// join; null while none is unlocked.
	/// </summary>
	string TwoColorblockInLine;
	/// <summary>
	/// Counts tag 34 candies in the chain; trimming decrements it, and at zero the unlocked candies
	/// are dimmed again and TwoColorblockInLine is cleared.
	/// </summary>
	int TwoColorblockInLineCnt;
	/// <summary>
	/// Candies currently flashing as selected, added in step with InLine so trimming can unflash
	/// the newest one and ClearInLine can unflash them all.
	/// </summary>
	List<Transform> candy_selec_flash = new List<Transform>();
	Vector2 startValueForDrag;
	/// <summary>
	/// True from an accepted press until the end of release; drag events are ignored while false.
	/// </summary>
	bool CanDragOnBoard = false;
	/// <summary>
	/// Scratch position for the power indicators, taken from the second-to-last chained block each
	/// time they are shown.
	/// </summary>
	Vector3 positionToSetParticle = Vector3.zero;
	/// <summary>
	/// When the second-to-last chained candy has one of these tags no power indicator is shown;
	/// drag also uses it to allow a single power candy at the start to pair with another.
	/// </summary>
	List<string> NoPowerIndicate = new List<string>(){"1","2","3","4","37","38",};
	public bool dragging =false;
	/// <summary>
	/// Last candy added whose tag is not 39; the tag 39 acceptance rule compares its name with the
	/// candy being hit.
	/// </summary>
	GameObject spreadPlus;
	/// <summary>
	/// Cleared by ClearInLine so a candyInAirAnim that is still waiting skips its lift; any new
	/// candyInAirAnim sets it true again, so it is shared by all pending lifts.
	/// </summary>
	bool candyInAirAnimFlag = true;
	List<BlockManager> candyInAirAnimList = new List<BlockManager> ();
	/// <summary>
	/// Last block accepted by a drag step, kept until a different block is hit; onShakeStick skips
	/// effects for it, so hovering on a stick-blocked neighbour does not respawn sparks on every
	/// drag event.
	/// </summary>
	BlockManager preMatchBlock;

	/// <summary>
	/// Keeps the first instance as the static singleton; any later copy destroys its own
	/// GameObject, so instance refers to one component.
	/// </summary>
	public void Awake()
	{
		if(GamePlayInput.instance == null)
			GamePlayInput.instance = this;
		else
		{
			GameObject.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Resets dragging and subscribes the handlers; mouse button 1 down and up are routed to the
	/// same handlers as touch, so both inputs share one code path.
	/// </summary>
	void OnEnable(){
		dragging = false;
		if(boardCam == null){
			boardCam = Camera.main;
		}

		IT_Gesture.onTouchDownE += OnTouchDownEvent;
		IT_Gesture.onMouse1DownE += OnTouchDownEvent;

		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;

		IT_Gesture.onDraggingE += OnDraggingEvent;
	}

	/// <summary>
	/// Must unsubscribe exactly what OnEnable added, or a disable and re-enable would call each
	/// handler twice per event.
	/// </summary>
	void OnDisable(){

		IT_Gesture.onTouchDownE -= OnTouchDownEvent;
		IT_Gesture.onMouse1DownE -= OnTouchDownEvent;

		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;

		IT_Gesture.onDraggingE -= OnDraggingEvent;
	}
	
	/// <summary>
	/// Public reset used between plays: restores chained candies via ClearInLine, then drops the
	/// neighbour list and the stripe joint references.
	/// </summary>
	public void resetInputData ()
	{
		ClearInLine ();
		InLineAnim.Clear ();
		candyStripesBlocks.Clear ();
	}
	/// <summary>
	/// True only for a non-null block whose row lies in [HigherBoundry, LowerBoundry); for example
	/// with 2 and 9 rows 2 to 8 pass, row 9 fails.
	/// </summary>
	bool CheckingIsItValidBlock(BlockManager Block)
	{
		if (Block != null) {
			if (Block._RowID < GamePlay.instance.TakeBoundry.LowerBoundry && Block._RowID >= GamePlay.instance.TakeBoundry.HigherBoundry) {
				return true;
			}

		}
		return false;
	}
	/// <summary>
	/// Starts a chain on a press; drag also calls it while the chain is empty, so a drag that
	/// begins off a candy starts the chain once it reaches one.
	/// </summary>
	void OnTouchDownEvent(Vector2 pos)
	{
		// A press is only taken with input enabled, not paused and no chain in progress; any other
		// press falls to the else branch and can skip a running sugar crush.
		if (InputController.canInput && !GamePlayUI.instance.isGamePaused && InLine.Count == 0) {
			touchDownPos = pos;
			CanDragOnBoard = true;

			// Drag disables the last chained block's collider, so colliders are switched back on
			// here before raycasting, except while help or a power is active.
			if (!GamePlayUI.instance.isHelpOnScreen && !GamePlayUI.instance.isPowerInUse) {
				GamePlay.instance.totalUsebleBlockList.ForEach (l => {
					if (l._Block.GetComponent<PolygonCollider2D> () != null) {
						l._Block.GetComponent<PolygonCollider2D> ().enabled = true;
					}
				});
			}

			// The linecast runs from the camera ray's origin to the pointer's world point at z 0,
			// returning the first collider along that segment.
			Ray aRay = boardCam.ScreenPointToRay(Input.mousePosition);

			Vector3 endVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			endVec.z = 0;

			RaycastHit2D hit = Physics2D.Linecast(aRay.origin, endVec);
			SwipeStartObject = (hit.collider != null)? hit.transform.gameObject : null;

			if(SwipeStartObject != null){
				
				startValueForDrag = endVec;
				BlockManager clickedBlock = GameProcess.instance.GetBlockByIndex(SwipeStartObject);
				// Quest mode limits chains to rows inside the current boundary; other modes accept
				// any row.
				if(LevelReader.instance.CheckQuestMode)
				{
					CheckingForCage = CheckingIsItValidBlock(clickedBlock);
				}
				else
				{
					CheckingForCage = true;
				}
				if(clickedBlock != null && clickedBlock._Candy != null && CheckingForCage)
				{
					// A chain can only start on block types 43 to 51 whose candy tag is not in the
					// excluded set; tags 8 and 16 and power mode are handled by the else branch
					// below.
					if(clickedBlock._BlockType > 41 && clickedBlock._BlockType < 52 && clickedBlock._Candy.tag != "13" && clickedBlock._Candy.tag != "15" && clickedBlock._Candy.tag != "36" && clickedBlock._Candy.tag != "16" && clickedBlock._Candy.tag != "8"&& clickedBlock._Candy.tag != "34" && clickedBlock._Candy.tag != "33" && clickedBlock._Candy.tag != "32")
					{
						MatchIndicator.instance.StopHint();
						// Tag 4 candies skip the pop scale; every other starting candy grows by
						// 1.1 over 0.2 seconds.
						if(clickedBlock._Candy.tag != "4")
						{
							iTween.ScaleBy(clickedBlock._Candy, iTween.Hash("x", 1.1f, "y", 1.1f, "EaseType", "linear", "loopType", iTween.LoopType.none, "time",0.2f));
						}

						// Dimming pass, skipped during a swap or power: each other candy is left
						// bright when it has the same name, either name is longer than 8
						// characters, or both tags are in {1, 2, 3, 4, 37, 38}; for example a
						// start tag 2 leaves a tag 38 candy bright, all others drop to alpha 0.5.
						if (!GameProcess.instance.swapOnce && !GamePlayUI.instance.isPowerInUse) {
							foreach (BlockManager l in GamePlay.instance.totalUsebleBlockList) {
								// Because && binds tighter than ||, the tag test is one term: both
								// the start tag and the other tag must be in the power set.
								if (l._Candy != null && (clickedBlock._Candy.name == l._Candy.name || l._Candy.name.Length > 8 || clickedBlock._Candy.name.Length > 8 || (clickedBlock._Candy.tag == "1" || clickedBlock._Candy.tag == "2" || clickedBlock._Candy.tag == "3" || clickedBlock._Candy.tag == "4" || clickedBlock._Candy.tag == "37" || clickedBlock._Candy.tag == "38") && (l._Candy.tag == "1" || l._Candy.tag == "2" || l._Candy.tag == "3" || l._Candy.tag == "4" || l._Candy.tag == "37" || l._Candy.tag == "38"))) {
									continue;
								} else if (l._Candy != null) {
									l._Candy.transform.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 0.5f);
									if (l._Candy.transform.Find ("soda idle") && l._Candy.transform.Find ("soda idle").GetChild (0).GetComponent<SpriteRenderer> () != null) {
										l._Candy.transform.Find ("soda idle").GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.5f);
									}
									// Tag 12 candies carry a TextMesh and three child sprites
									// under a path built from the name digit, and each must be
									// dimmed separately.
									if (l._Candy.tag == "12" && l._Candy.transform.Find ("main")) {
										Color c = l._Candy.transform.Find ("main").GetComponent<TextMesh> ().color;
										l._Candy.transform.Find ("main").GetComponent<TextMesh> ().color = new Color (c.r, c.g, c.b, 0.5f);
										l._Candy.transform.Find ("Candy_" + l._Candy.name.Substring (6, 1) + "_Selected/gift_box_anim_stripe/gift-red-1").GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.5f);
                                        l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-2").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                                        l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-tag").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                                    }
								}
							}
						}
						// A new chain starts with no tag 34 colour unlocked.
						ForTwoColorCandyName1.Clear ();
						TwoColorblockInLine = null;
						TwoColorblockInLineCnt = 0;
						// Blocks of types 91 to 93 never show power hints; power candies with tags
						// 1, 2, 37 or 38 show an arrow hint on press.
						if (!BlockNoPowerGenerate.Contains (clickedBlock._BlockType)) {   //condiotion added for donot generate power from goblocker  
							if (clickedBlock._Candy.tag == "1" || clickedBlock._Candy.tag == "2" || clickedBlock._Candy.tag == "37" || clickedBlock._Candy.tag == "38") {
								arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, clickedBlock._Candy.tag);
							}
						}
						// Reset before the bomb hint below, since onBomb_hint_Anim allows at most
						// 3 bomb hints at once.
						Bomb_hint_AnimCount = 0;
						if (!BlockNoPowerGenerate.Contains (clickedBlock._BlockType) && clickedBlock._Candy.tag == "3") {	//condiotion added for donot generate power from goblocker 
							onBomb_hint_Anim (clickedBlock, clickedBlock._Candy.transform, clickedBlock._Candy.name.Substring (6, 1));		
						}
						spreadPlus = null;
						if (clickedBlock._Candy.tag != "39") {
							spreadPlus = clickedBlock._Candy;	
						}

						InLineAnim.Clear();

						// added for animation
						candy_selec_flash = new List<Transform>();
						clickedBlock._Candy.GetComponent<Animator>().ResetTrigger("scale_new_stop");
						if(FairyAnimationController.instance != null && !GamePlayUI.instance.isPowerInUse && !GamePlayUI.instance.IsCageMode)
						{
							FairyAnimationController.instance.FairySelectCandyAnim();
						}
						// The character at index 6 of the candy name must be a digit, otherwise
						// Int32.Parse throws a FormatException here and the press is aborted.
						int Candy_no  = Int32.Parse(clickedBlock._Candy.name.Substring(6, 1));
						if(clickedBlock._Candy != null && !GamePlayUI.instance.isPowerInUse)
						{
							// Tag 35 candies flash with the second argument false, all others with
							// true.
							clickedBlock._Candy.ActiveFlash(Candy_no, (clickedBlock._Candy.tag == "35" ? false : true), clickedBlock);			
							candy_selec_flash.Add(clickedBlock._Candy.transform);
							clickedBlock._Candy.GetComponent<Animator>().SetTrigger("scale_new");
							StartCoroutine (candyInAirAnim (clickedBlock));
						}
						// The chain now holds just the start block; doCheckMove lets drag extend
						// it and release process it.
						preMatchBlock = null;
						InLine.Add(clickedBlock);
						doCheckMove = true;
					}
					else if(clickedBlock._Candy.tag == "8" || clickedBlock._Candy.tag == "16" || GamePlayUI.instance.isPowerInUse)
					{
						doCheckMove = true;
					}
				}
				else if(clickedBlock != null && clickedBlock._BlockType > 1 && clickedBlock._BlockType != 46 && clickedBlock._BlockType != 47 && clickedBlock._Candy == null && GamePlayUI.instance.isPowerInUse)
				{
					doCheckMove = true;
				}
			}
		} else {
			// A press while input is blocked or a chain exists only matters during an unfinished
			// sugar crush, which it skips.
			if (GamePlay.instance.SugerCrushRunning && !GamePlay.instance.sugerCrushComplete) {
				GamePlay.instance.CallSugerCrushSkip ();
			}
		}
	}

	/// <summary>
	/// Ends a press: runs a queued action or resolves the chain, then always restores candy alpha,
	/// colliders and stripe joints.
	/// </summary>
	void OnTouchUpEvent(Vector2 pos)
	{
		if(GamePlay.instance != null && InputController.canInput && !GamePlayUI.instance.isGamePaused)
		{
			// A one-block chain whose drag ended off layer 8 within 20 pixels of the press is
			// treated as a tap rather than a drag; the mask 1 << 8 limits the ray to layer 8.
			if(InLine.Count == 1 && dragging)
			{
				Ray aRay = boardCam.ScreenPointToRay(Input.mousePosition);
				RaycastHit2D hit = Physics2D.Raycast(aRay.origin,aRay.direction, 10f, 1 << 8);
				GameObject tapedBlock = (hit.collider != null)? hit.transform.gameObject : null;
				if(tapedBlock == null && Vector2.Distance(touchDownPos, pos) <= 20f)
				{
					dragging = false;
				}
			}
			if(doCheckMove)
			{
				doCheckMove = false;
				// With && binding first this reads: not dragging, or help on screen, or power in
				// use without help; only then is a queued action or tap run.
				if(!dragging || GamePlayUI.instance.isHelpOnScreen || GamePlayUI.instance.isPowerInUse && !GamePlayUI.instance.isHelpOnScreen)
				{
					GamePlay.instance.LastCandyBlocks.Clear();
					// The first queued action wins in this order: swap, hammer, bomb, horizontal
					// stripe, then a plain tap when no power is in use.
					if(GameProcess.instance.swapOnce)
					{
						StartCoroutine(GameProcess.instance.swappingProcess());
					}
					else if(GameProcess.instance.hammerPower)
					{
						StartCoroutine(GameProcess.instance.HammerPower(true));
					}
					else if(GameProcess.instance.BombPowerOn)
					{
						StartCoroutine(GameProcess.instance.BombBlastPower());
					}
					else if(GameProcess.instance.HorizontalStripeOn)
					{
						StartCoroutine(GameProcess.instance.HorizontalStripePower());
					}
					else if(!GamePlayUI.instance.isPowerInUse)
					{
						// The tap target is what lies under the pointer on layer 8, which may be
						// null.
						Ray aRay = boardCam.ScreenPointToRay(Input.mousePosition);
						RaycastHit2D hit = Physics2D.Raycast(aRay.origin,aRay.direction, 10f, 1 << 8);
						GameObject touchBlock = (hit.collider != null)? hit.transform.gameObject : null;
						bool canContinue = true;

						// Each help stage only lets the tap through on one named block; hitting it
						// advances that stage and tells the matching help component, while any
						// other tap leaves canContinue false.
						if(GamePlay.instance.helpMatch8Stage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("5_3")){
								canContinue = true;
								GamePlay.instance.helpMatch8Stage = 3;
								this.transform.GetComponent<HelpMatch8>().finish2Start3();

							}
						} else if(GamePlay.instance.helpMatch5Stage == 3 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("4_6")){
								canContinue = true;
								GamePlay.instance.helpMatch5Stage = 4;
							}
						} else if(GamePlay.instance.helpMatch5Stage == 4 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("4_6")){
								canContinue = true;
								this.transform.GetComponent<HelpMatch5>().finish3Start4();
								GamePlay.instance.helpMatch5Stage = 5;
							}
						} else if(GamePlay.instance.helpMatchWrapperStage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("4_4")){
								canContinue = true;
								GamePlay.instance.helpMatchWrapperStage = 0;
								this.transform.GetComponent<HelpMatchWrapper>().finish2Start3();
							}
						} else if(GamePlay.instance.helpMatchOnfireStage == 1 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("6_7")){
								canContinue = true;
								GamePlay.instance.helpMatchOnfireStage = 2;
								this.transform.GetComponent<HelpMatchOnfire>().finish1Start2();
							}
						} else if(GamePlay.instance.helpMatchOnfireStage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("6_2")){
								canContinue = true;
								GamePlay.instance.helpMatchOnfireStage = 3;
								this.transform.GetComponent<HelpMatchOnfire>().finish2Start3();
							}
						} else if(GamePlay.instance.helpMatchBossStage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("1_1")){
								canContinue = true;
								GamePlay.instance.helpMatchBossStage = 3;
								this.transform.GetComponent<HelpMatchBoss>().finish2Start3();
							}
						} else if(GamePlay.instance.helpMatchBoss2Stage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("6_6")){
								canContinue = true;
								GamePlay.instance.helpMatchBoss2Stage = 3;
								this.transform.GetComponent<HelpMatchBoss2>().finish2Start3();
							}
						} else if(GamePlay.instance.helpMatchRabbitStage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("6_1")){
								canContinue = true;
								GamePlay.instance.helpMatchRabbitStage = 4;
								this.transform.GetComponent<HelpMatchRabbit>().finish2Start3();
							}
						} else if(GamePlay.instance.helpMatchBirdStage == 3 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("3_2")){
								canContinue = true;
								GamePlay.instance.helpMatchBirdStage = 4;
								this.transform.GetComponent<HelpMatchBird>().finish3Start4();
							}
						} else if(GamePlay.instance.helpMatchJamStage == 2 && Constants.showHelp){
							canContinue = false;
							if(touchBlock != null && touchBlock.name.Equals("2_2")){
								canContinue = true;
								GamePlay.instance.helpMatchJamStage = 0;
								this.transform.GetComponent<HelpMatchJam>().finish2Start3();
							}
						}

						// With help shown, stages 2 and 6 of helpMatch5Stage ignore taps; a
						// one-block chain tapped off the board triggers the start block, and in
						// power-combination stage 1 only when the start candy has tag 4.
						if(Constants.showHelp)
						{
							if(GamePlay.instance.helpMatch5Stage != 2 && GamePlay.instance.helpMatch5Stage != 6)
							{
								if(InLine.Count == 1 && touchBlock == null && canContinue) {
									if(GamePlay.instance.helpMatchPowerCombStage == 1 && InLine[0]._Candy != null && InLine[0]._Candy.tag == "4"){
										StartCoroutine (GameProcess.instance.triggerThis (InLine [0]._Block.gameObject));
									}else if(GamePlay.instance.helpMatchPowerCombStage != 1){
										StartCoroutine (GameProcess.instance.triggerThis (InLine [0]._Block.gameObject));
									}
								} else {
									// Here InLine[0] is read even when the chain is empty, so this
									// branch expects a chain to exist when the touched block is
									// set.
									if(touchBlock != null && GamePlay.instance.helpMatchPowerCombStage == 1 && InLine[0]._Candy != null && InLine[0]._Candy.tag == "4"){
										BlockManager b = GameProcess.instance.GetBlockByIndex (touchBlock);
										StartCoroutine (GameProcess.instance.triggerThis (b._Block.gameObject));
									}else if(GamePlay.instance.helpMatchPowerCombStage != 1){
										StartCoroutine (GameProcess.instance.triggerThis (touchBlock));
									}
								}
							}
						} else {
							// Without help a one-block chain released off the board triggers its
							// start block; otherwise the block under the pointer is triggered,
							// which may be null.
							if(InLine.Count == 1 && touchBlock == null) {
								StartCoroutine (GameProcess.instance.triggerThis (InLine [0]._Block.gameObject));
							} else {
								StartCoroutine (GameProcess.instance.triggerThis (touchBlock));
							}
						}
					}
				}
				// Outside power mode the chain is resolved; in power mode the else branch only
				// restores the chained candies.
				if(!GamePlayUI.instance.isPowerInUse)
				{
					dragging = false;
					// Input is blocked while a real chain is resolved: more than one block, or a
					// single start candy that is not a power tag; every branch below or
					// destroyInLineCandy enables it again.
					if(InLine.Count > 1 || (InLine.Count == 1 && InLine[0]._Candy != null && InLine[0]._Candy.tag != "1" && InLine[0]._Candy.tag != "2" && InLine[0]._Candy.tag != "3" && InLine[0]._Candy.tag != "37" && InLine[0]._Candy.tag != "38"))	
					{
						Singleton<InputController>.Instance.DisableInput();
					}
					if(FairyAnimationController.instance != null && !GamePlayUI.instance.isPowerInUse && !GamePlayUI.instance.IsCageMode)
					{
						FairyAnimationController.instance.FairySelectCandyCompAnim();
					}
					// Passing "0" hides the stripe, bomb and rainbow indicators.
					powerIndicateFunction("0");
					// temp becomes true when any chained block outside types 39 to 41 holds a
					// candy whose tag is not 35; k counts positions from 1.
					bool temp = false;
					bool canDestroyTwoColour = true;
					int k  = 0;
					int cntFirstCandyClr = 0;
					int cndFirstClrIsOfSecondCndy = 0;
					for(int i = 0; i < InLine.Count; i++)
					{
						k++;
						if(InLine[i]._Candy != null)
						{
							// Counts chain candies whose name equals the first and second parts of
							// the tag 34 candy, tag 34 candies themselves excluded.
							if ( InLine [i]._Candy.tag !="34" && ForTwoColorCandyName1.Count > 0 &&   //condition added for counting two color in swap untill swapstop
								ForTwoColorCandyName1 [0] == InLine [i]._Candy.name) {
								cntFirstCandyClr++;
							} else if ( InLine [i]._Candy.tag != "34" && ForTwoColorCandyName1.Count > 1 &&    
								ForTwoColorCandyName1 [1] == InLine [i]._Candy.name) {
								cndFirstClrIsOfSecondCndy++;
							}
							// Each chained candy stops its iTween, loses its power indicator and
							// hint particles, and returns to zero rotation and unit scale.
							iTween.Stop(InLine[i]._Candy);

							if(InLine[i]._Candy.transform.Find("power_indicate") != null)
							{
								Destroy(InLine[i]._Candy.transform.Find("power_indicate").gameObject);
							}

							//for hint anim
							if(ParticleContainer.Find("hint_parent_"+InLine[i]._Block.name) != null)
							{
								DestroyHintParticle(InLine[i], true);
							}
							//for hint anim
							InLine[i]._Candy.transform.localEulerAngles = new Vector3(0, 0, 0);
							InLine[i]._Candy.transform.localScale = new Vector3(1, 1, (InLine[i]._Candy.transform).localScale.z);
						}

						if(InLine[i]._BlockType != 39 && InLine[i]._BlockType != 40 && InLine[i]._BlockType != 41 && InLine[i]._Candy != null && InLine[i]._Candy.tag != "35")
						{
							temp = true;
						}

						// A tag 34 candy allows destruction only when at least two chain blocks
						// follow it: with 5 blocks, one at index 2 gives k 3 and 5 - 3 = 2 > 1, so
						// true, while one at index 3 gives 1, so false; a later tag 34 candy
						// overwrites an earlier result.
						if(InLine[i]._Candy != null && InLine[i]._Candy.tag == "34")
						{
							canDestroyTwoColour = false;
							if(InLine.Count - k > 1)//for swapping
							{
								canDestroyTwoColour = true;
							}

						}
					}
					// A failing tag 34 check is overridden when both name parts each occur more
					// than once in the chain.
					if (canDestroyTwoColour == false && cntFirstCandyClr > 1 && cndFirstClrIsOfSecondCndy > 1) {
						canDestroyTwoColour = true;
					}
					// The idle hint restarts for an empty chain, a single non-power start candy,
					// or a two-block chain holding a tag 0 candy in either slot; && binds before
					// ||.
					if(InLine.Count == 0 || InLine.Count <= 1 && InLine[0]._Candy != null && !powercandyTagList.Contains(InLine[0]._Candy.tag) || InLine.Count == 2 && InLine[0]._Candy != null && InLine[0]._Candy.tag == "0" || InLine.Count == 2 && InLine[1]._Candy != null && InLine[1]._Candy.tag == "0")
					{
						MatchIndicator.instance.StartHint();
					}

					// A chain is sent on only when temp and canDestroyTwoColour both hold, and
					// when a help match list exists its length must equal the chain length.
					if(temp && canDestroyTwoColour) {

						if(InLine.Count == GameProcess.instance.helpBlockMatchList.Count || GameProcess.instance.helpBlockMatchList.Count == 0)
						{
							StartCoroutine(destroyInLineCandy(InLine));
						}
						else
						{
							// Rejected chains re-enable input, stop the selection animation and
							// reset the chain and tag 34 state.
							Singleton<InputController>.Instance.EnableInput();
							for(int  i = 0; i < InLine.Count; i++)
							{
								if(InLine[i]._Candy != null)
									InLine[i]._Candy.GetComponent<Animator>().SetTrigger("scale_new_stop");
							}
							ClearInLine();
							TwoColorblockInLine = null;
							TwoColorblockInLineCnt = 0;
						}
					}
					else {
						Singleton<InputController>.Instance.EnableInput();
						for(int  i = 0; i < InLine.Count; i++)
						{
							if(InLine[i]._Candy != null)
								InLine[i]._Candy.GetComponent<Animator>().SetTrigger("scale_new_stop");
						}
						ClearInLine();
						TwoColorblockInLine = null;
						TwoColorblockInLineCnt = 0;
					}
				}
				else
				{
					// Power mode: the chained candies are restored to rest without resolving
					// anything.
					foreach(BlockManager BM in InLine)
					{
						if(BM._Candy != null)
						{
							if(!GamePlayUI.instance.isPowerInUse)
							{
								iTween.Stop(BM._Candy);
							}

							if(BM._Candy.transform.Find("power_indicate") != null)
							{
								Destroy(BM._Candy.transform.Find("power_indicate").gameObject);
							}

							//for hint anim
							if(ParticleContainer.Find("hint_parent_"+BM._Block.name) != null)
							{
								DestroyHintParticle(BM, true);
							}
							//for hint anim
							BM._Candy.transform.localEulerAngles = new Vector3(0, 0, 0);
							BM._Candy.transform.localScale = new Vector3(1, 1, (BM._Candy.transform).localScale.z);
						}
					}
					for(int  i = 0; i < InLine.Count; i++)
					{
						if(InLine[i]._Candy != null)
							InLine[i]._Candy.GetComponent<Animator>().SetTrigger("scale_new_stop");
					}
					ClearInLine();
				}
			}


			// Every candy gets full alpha back unless a swap is pending; colliders are re-enabled
			// for all blocks, or only for the help blocks while help or a power is active.
			foreach(BlockManager BM in GamePlay.instance.totalUsebleBlockList)
			{
				if(!GameProcess.instance.swapOnce && BM._Candy != null)
				{
					BM._Candy.transform.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
					if(BM._Candy.transform.Find("soda idle") != null && BM._Candy.transform.Find("soda idle").GetChild(0).GetComponent<SpriteRenderer>() != null)
					{
						BM._Candy.transform.Find("soda idle").GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
					}
					if(BM._Candy.tag == "12" && BM._Candy.transform.Find("main"))
					{
						Color c = BM._Candy.transform.Find("main").GetComponent<TextMesh>().color;
						BM._Candy.transform.Find("main").GetComponent<TextMesh>().color = new Color(c.r, c.g, c.b, 1f);
                        BM._Candy.transform.Find("Candy_" + BM._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-1").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                        BM._Candy.transform.Find("Candy_" + BM._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-2").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                        BM._Candy.transform.Find("Candy_" + BM._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-tag").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                    }
				}
				if(!GamePlayUI.instance.isHelpOnScreen && !GamePlayUI.instance.isPowerInUse || (GamePlayUI.instance.HelpMatchCandyCount.Contains(BM))){
					BM._Block.GetComponent<PolygonCollider2D>().enabled = true;	
				}
			}
		}
		// Joints are removed and dragging is blocked after every release, even one ignored by the
		// checks above.
		StripeRemoveAll();
		CanDragOnBoard = false;
	}

	/// <summary>
	/// The parameter shadows the InLine field, and callers pass the field itself, so both names
	/// refer to the same list.
	/// </summary>
	IEnumerator destroyInLineCandy(List<BlockManager> InLine)
	{
		// With help on screen the chain must match the help list length and start on its first
		// block, unless that list has fewer than 4 entries.
		if(!GamePlayUI.instance.isHelpOnScreen || (GamePlayUI.instance.isHelpOnScreen 
			&& InLine.Count == GamePlayUI.instance.HelpMatchCandyCount.Count && (InLine[0]._Block == GamePlayUI.instance.HelpMatchCandyCount[0]._Block || GamePlayUI.instance.HelpMatchCandyCount.Count < 4)))
		{
			// Accepted chains: tag 35 then 36 with 2 blocks, or 35 ... 36 with 3; at least
			// NoOfMatchCandy blocks with tag 35 only counting above 3; two power candies (tags 1
			// to 4, 37, 38) on block types 42 to 51 or below 39; or a tag 0 and tag 4 pair. x ==
			// Mathf.Clamp(x, 42, 51) holds only for 42 to 51, for example 45 passes and 52 clamps
			// to 51.
			if((InLine.Count == 2 && InLine[0]._Candy != null && InLine[0]._Candy.tag == "35" && InLine[1]._Candy != null && InLine[1]._Candy.tag == "36" )||
				(InLine.Count == 3 && InLine[0]._Candy != null && InLine[0]._Candy.tag == "35" && InLine[2]._Candy != null && InLine[2]._Candy.tag == "36" )||
				InLine.Count > Constants.NoOfMatchCandy - 1 && (InLine [0]._Candy.tag != "35" || (InLine [0]._Candy.tag == "35" && InLine.Count > 3)) ||
				(InLine.Count > 1 && (InLine [0]._BlockType == Mathf.Clamp (InLine [0]._BlockType, 42, 51) || InLine [0]._BlockType < 39) && (InLine [1]._BlockType == Mathf.Clamp (InLine [1]._BlockType, 42, 51) || InLine [1]._BlockType < 39)
					&& (int.Parse (InLine [0]._Candy.tag) > 0 && (int.Parse (InLine [0]._Candy.tag) <= 4 || int.Parse (InLine [0]._Candy.tag) == 37 || int.Parse (InLine [0]._Candy.tag) == 38) && (int.Parse (InLine [1]._Candy.tag) > 0
						&& (int.Parse (InLine [1]._Candy.tag) <= 4 || int.Parse (InLine [1]._Candy.tag) == 37 || int.Parse (InLine [1]._Candy.tag) == 38)))) || ((InLine.Count > 1)
					&& ((int.Parse (InLine [0]._Candy.tag) == 0 && int.Parse (InLine [1]._Candy.tag) == 4) || (int.Parse (InLine [1]._Candy.tag) == 0 && int.Parse (InLine [0]._Candy.tag) == 4))))
			{

				// A move is charged and the count text updated before the swiped candies are
				// processed.
				GamePlay.instance.setVarBeforeMove();
				GamePlayUI.instance.updateMovesCountText(false);
				GamePlay.instance.LastCandyBlocks.Clear();

				// CAll this only when one sweep is done
				GamePlay.instance.SwipeThisCandys();
				// The chain is copied because ClearInLine at the end empties the shared list;
				// ClearInLine(false) restores visuals now but leaves the entries.
				List<BlockManager> InLineFinal = new List<BlockManager>();
				InLineFinal.AddRange(InLine);
				ClearInLine(false);

				yield return StartCoroutine(GamePlay.instance.CheckMatchingForSwipedBlocks(InLineFinal, false));

			}
			else{
				// A rejected chain re-enables input for the same cases that release disabled it.
				if(InLine.Count > 1 || (InLine.Count == 1 && InLine[0]._Candy.tag != "1" && InLine[0]._Candy.tag != "2" && InLine[0]._Candy.tag != "3" && InLine[0]._Candy.tag != "37" && InLine[0]._Candy.tag != "38"))
				{
					Singleton<InputController>.Instance.EnableInput();
				}
			}
		}
		else if(InLine.Count > 1 || (InLine.Count == 1 &&( InLine[0]._Candy.tag != "1" && InLine[0]._Candy.tag != "2" && InLine[0]._Candy.tag != "3" && InLine[0]._Candy.tag != "37" && InLine[0]._Candy.tag != "38")))
		{
			Singleton<InputController>.Instance.EnableInput();
		}
		// Runs after the coroutine above finishes, ending the selection animation and emptying the
		// chain.
		for(int  i = 0; i < InLine.Count; i++)
		{
			if(InLine[i]._Candy != null)
				InLine[i]._Candy.GetComponent<Animator>().SetTrigger("scale_new_stop");
		}
		ClearInLine();
	}

	/// <summary>
	/// Plays stick feedback once per blocked target: an unbreakable stick spawns sparkles, a
	/// breakable one spawns a wave effect named by its break count, turned 90 degrees for direction
	/// 0; both sit 0.52 nearer the camera.
	/// </summary>
	void onShakeStick(StickManager sm, BlockManager blockInLine) {
		if (preMatchBlock == null || preMatchBlock != blockInLine) {
			if (!sm._Breakable) {
				Transform spark = ParticleSpawner.ParticlePool.Spawn ("sparkel");
				spark.transform.position = new Vector3 (sm._Stick.transform.position.x, sm._Stick.transform.position.y, sm._Stick.transform.position.z - 0.52f);
			} else {
				Transform waveBreak = ParticleSpawner.ParticlePool.Spawn ("breakable-wave-" + sm._BreakCount);
				waveBreak.transform.position = new Vector3 (sm._Stick.transform.position.x, sm._Stick.transform.position.y, sm._Stick.transform.position.z - 0.52f);
				if (sm._Direction == 0) {
					waveBreak.transform.localEulerAngles = new Vector3 (0, 0, 90);
				} else { 
					waveBreak.transform.localEulerAngles = new Vector3 (0, 0, 0);
				}
			}

			// Direction 0 sticks shake along y, the others along x, for 0.5 seconds.
			if(sm._Direction == 0){
				iTween.ShakePosition(sm._Stick, iTween.Hash("y", -0.05f, "easeType", iTween.EaseType.linear, "time", 0.5f));
			} else {
				iTween.ShakePosition(sm._Stick, iTween.Hash("x", -0.05f, "easeType", iTween.EaseType.linear, "time", 0.5f));
			}
		}
	}

	/// <summary>
	/// Extends or trims the chain as the pointer moves; only active between an accepted press and
	/// release.
	/// </summary>
	void OnDraggingEvent(DragInfo dragInfo){
		if(CanDragOnBoard)
		{
			// With no chain yet the drag is treated as a new press at its position.
			if(InLine.Count <= 0)
			{
				OnTouchDownEvent(dragInfo.pos);
			}
			else if(InputController.canInput)
			{
				if(GamePlayUI.instance.isGamePaused)
					return;
				// Drag never changes the chain while a power is in use.
				if (GamePlayUI.instance.isPowerInUse)
					return;
				dragging = true;

				if(doCheckMove && InLine.Count > 0)
				{
					GameObject HittingBlock = null;
					// for checking last match
					if(InLine.Count >= 2)
					{
						InLine[InLine.Count-2]._Block.GetComponent<PolygonCollider2D>().enabled = true;
					}
					if(InLine.Count >= 1)
					{
						InLine[InLine.Count -1]._Block.GetComponent<PolygonCollider2D>().enabled = false;
					}

					Vector3 endVec = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					endVec.z = 0;
					// The linecast returns the first collider between the last block and the
					// pointer, so a fast drag picks the nearest block along that path rather than
					// the one under the pointer.
					RaycastHit2D hit = Physics2D.Linecast(InLine[InLine.Count-1]._Block.transform.position, endVec);

					if(hit.collider != null)
					{
						HittingBlock = hit.transform.gameObject;
						// Only tagged objects count as board blocks here.
						if(HittingBlock != null && HittingBlock.tag != "Untagged" && InLine.Count > 0)
						{
							BlockManager clickedBlock = GameProcess.instance.GetBlockByIndex(HittingBlock);
							if(LevelReader.instance.CheckQuestMode)
							{
								CheckingForCage = CheckingIsItValidBlock(clickedBlock);
							}
							else
							{
								CheckingForCage = true;
							}

							// Hitting a different block ends the stick-effect suppression for the
							// earlier one.
							if(preMatchBlock != clickedBlock) {
								preMatchBlock = null;
							}
							// The comparison block is the last chained block that still holds a
							// candy, found by scanning the whole chain.
							BlockManager preCheckingBlock = InLine[InLine.Count-1];		//added to check last block which is not destroyed
							if(!InLine.Contains(clickedBlock) && CheckingForCage)
							{
								foreach(BlockManager tempBM in InLine)
								{
									if(tempBM._Candy != null)
									{
										preCheckingBlock = tempBM;
									}
								}
								if(clickedBlock._Candy != null && clickedBlock._Candy.tag != null && preCheckingBlock._Candy != null && preCheckingBlock._Candy.tag != null && InLine[0]._Candy != null)
								{
									// Targets must be block types 42 to 51, or 91 to 93 unless the
									// start candy has tag 4.
									if(clickedBlock._BlockType == Mathf.Clamp(clickedBlock._BlockType, 42, 51) || (clickedBlock._BlockType == Mathf.Clamp(clickedBlock._BlockType, 91, 93) && InLine[0]._Candy.tag != "4"))
									{
										// Candies with these tags can never be added by dragging,
										// and nothing can follow a tag 36 candy.
										if( clickedBlock._Candy.tag != "13" && clickedBlock._Candy.tag != "15"  && clickedBlock._Candy.tag != "35" && clickedBlock._Candy.tag != "16" && clickedBlock._Candy.tag != "32" && clickedBlock._Candy.tag != "8" )
										{
											if( InLine[InLine.Count-1]._Candy.tag != "36")
											{
												// Accepted when any rule holds: the name contains
												// the last and first chained names with 2+ blocks;
												// it matches the tag 34 unlocked part; tag 35 start
												// rules; tag 39 rules against spreadPlus; board-type
												// rules for tag 4 and same-name candies; or a
												// length-1 chain pairing power candies.
												if(((clickedBlock._Candy.name.Contains(preCheckingBlock._Candy.name)						//condition added for swapping
													|| (preCheckingBlock._Candy.tag == "4" && clickedBlock._Candy.name.Contains(preCheckingBlock._Candy.name.Substring(0, 7))))
													&& clickedBlock._Candy.name.Contains(InLine[0]._Candy.name) && InLine.Count > 1 && clickedBlock._Candy.tag != "36"
													&& InLine[InLine.Count-1]._Candy.tag != "36")
													|| (TwoColorblockInLine != null && TwoColorblockInLine.Contains(clickedBlock._Candy.name))
													|| (InLine[0]._Candy.tag == "35" && clickedBlock._BlockType != Mathf.Clamp(clickedBlock._BlockType, 91, 93) && ((int.Parse(clickedBlock._Candy.tag) < 4 || clickedBlock._Candy.tag == "37" || clickedBlock._Candy.tag == "38" || clickedBlock._Candy.tag == "12") && (InLine.Count < 2 || InLine[InLine.Count - 1]._Candy.name == clickedBlock._Candy.name) || clickedBlock._Candy.tag == "36"))
													|| ((clickedBlock._Candy.tag == "39" || preCheckingBlock._Candy.tag == "39" || InLine[0]._Candy.tag == "39") && (InLine.Count > 0 && (spreadPlus == null || spreadPlus.name == clickedBlock._Candy.name || clickedBlock._Candy.tag == "39")))
													|| ((clickedBlock._BlockType == Mathf.Clamp(clickedBlock._BlockType, 42, 51) || clickedBlock._BlockType == Mathf.Clamp(clickedBlock._BlockType, 91, 93))
														&& (InLine [0]._BlockType == Mathf.Clamp (InLine [0]._BlockType, 42, 51) || InLine [0]._BlockType == Mathf.Clamp (InLine [0]._BlockType, 91, 93))
														&& clickedBlock._Candy.tag != "13" && ((clickedBlock._Candy.tag == "4" && InLine[0]._Candy.tag != "35" || (InLine[0]._Candy.tag == "4" && InLine.Count == 1)) && InLine[0]._Candy.name == preCheckingBlock._Candy.name || (clickedBlock._Candy.name == preCheckingBlock._Candy.name && InLine[0]._Candy.name == preCheckingBlock._Candy.name)))
													|| ((clickedBlock._Candy.tag == "3" || (InLine[0]._Candy.tag == "3" && InLine.Count == 1 && NoPowerIndicate.Contains(clickedBlock._Candy.tag)) || clickedBlock._Candy.tag == "2" || (InLine[0]._Candy.tag == "2" && InLine.Count == 1 && NoPowerIndicate.Contains(clickedBlock._Candy.tag)) || clickedBlock._Candy.tag == "37" || (InLine[0]._Candy.tag == "37" && InLine.Count == 1 && NoPowerIndicate.Contains(clickedBlock._Candy.tag)) || clickedBlock._Candy.tag == "38" || (InLine[0]._Candy.tag == "38" && InLine.Count == 1 && NoPowerIndicate.Contains(clickedBlock._Candy.tag)) || clickedBlock._Candy.tag == "1" || (InLine[0]._Candy.tag == "1" && InLine.Count == 1 && NoPowerIndicate.Contains(clickedBlock._Candy.tag)))
														&& clickedBlock._Candy.tag != "0" && InLine[0]._Candy.tag != "12" && InLine[0]._Candy.tag != "0" && InLine.Count == 1))
												{
													// The target must be one of the last block's
													// adjacent blocks or one of its four diagonal
													// neighbours.
													if(InLine[InLine.Count - 1]._AdjacentBlocks.Contains(clickedBlock) || clickedBlock == InLine[InLine.Count-1]._RightDownAdjacentBlock || clickedBlock == InLine[InLine.Count-1]._RightUpperAdjacentBlock || clickedBlock == InLine[InLine.Count-1]._LeftDownAdjacentBlock || clickedBlock == InLine[InLine.Count-1]._LeftUpperAdjacentBlock)
													{
														bool itemRemoved = false;
														int checkRightDown = 0;
														int checkRightDown2 = 0;
														int checkRightUpper = 0;
														int checkRightUpper2 = 0;
														int checkLeftDown = 0;
														int checkLeftDown2 = 0;
														int checkLeftUpper = 0;
														int checkLeftUpper2 = 0;
														StickManager rightDown = null;
														StickManager rightDown2 = null;
														StickManager rightUpper = null;
														StickManager rightUpper2 = null;
														StickManager leftDown = null;
														StickManager leftDown2 = null;
														StickManager leftUpper = null;
														StickManager leftUpper2 = null;

														// A stick directly between the two blocks always
														// blocks the step; a diagonal step is blocked only
														// when sticks guard both orthogonal corners around
														// it, and since the flags outlive each loop
														// iteration the two sticks can be different entries.
														if(GamePlay.instance.isStickUsed)
														{
															foreach (StickManager sm in GamePlay.instance.groupOfStick) {
																if ((sm._FirstBlock == clickedBlock && sm._SecondBlock == preCheckingBlock) ||
																	(sm._FirstBlock == preCheckingBlock && sm._SecondBlock == clickedBlock)) {
																	itemRemoved = true;
																	onShakeStick(sm, clickedBlock);
																	break;
																} else if (InLine[InLine.Count - 1]._RightDownAdjacentBlock == clickedBlock) {
																	// For a right-down step the two corners are the
																	// target's up and left neighbours; each stick found
																	// there must also touch the target or the comparison
																	// block.
																	if ((sm._FirstBlock == clickedBlock._UpAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._UpAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkRightDown = 1;
																		rightDown = sm;
																	}
																	if ((sm._FirstBlock == clickedBlock._LeftAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._LeftAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkRightDown2 = 1;
																		rightDown2 = sm;
																	}
																	if ((checkRightDown == 1) && (checkRightDown2 == 1)) {
																		itemRemoved = true;
																		checkRightDown = 0;
																		checkRightDown2 = 0;
																		onShakeStick(rightDown, clickedBlock);
																		onShakeStick(rightDown2, clickedBlock);
																		break;
																	}
																} else if (InLine[InLine.Count - 1]._RightUpperAdjacentBlock == clickedBlock) {
																	if ((sm._FirstBlock == clickedBlock._DownAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._DownAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkRightUpper = 1;
																		rightUpper = sm;
																	}
																	if ((sm._FirstBlock == clickedBlock._LeftAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._LeftAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkRightUpper2 = 1;
																		rightUpper2 = sm;
																	}

																	if ((checkRightUpper == 1) && (checkRightUpper2 == 1)) {
																		itemRemoved = true;
																		checkRightUpper = 0;
																		checkRightUpper2 = 0;
																		onShakeStick(rightUpper, clickedBlock);
																		onShakeStick(rightUpper2, clickedBlock);
																		break;
																	} 
																} else if (InLine[InLine.Count - 1]._LeftDownAdjacentBlock == clickedBlock) {
																	if ((sm._FirstBlock == clickedBlock._UpAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._UpAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkLeftDown = 1;
																		leftDown = sm;
																	}
																	if ((sm._FirstBlock == clickedBlock._RightAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._RightAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkLeftDown2 = 1;
																		leftDown2 = sm;
																	}

																	if ((checkLeftDown == 1) && (checkLeftDown2 == 1)) {
																		itemRemoved = true;
																		checkLeftDown = 0;
																		checkLeftDown2 = 0;
																		onShakeStick(leftDown, clickedBlock);
																		onShakeStick(leftDown2, clickedBlock);
																		break;
																	}
																} else if (InLine[InLine.Count - 1]._LeftUpperAdjacentBlock == clickedBlock) {
																	if ((sm._FirstBlock == clickedBlock._DownAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._DownAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkLeftUpper = 1;
																		leftUpper = sm;
																	}
																	if ((sm._FirstBlock == clickedBlock._RightAdjacentBlock) && ((clickedBlock == sm._SecondBlock) || (preCheckingBlock == sm._SecondBlock)) ||
																		(sm._SecondBlock == clickedBlock._RightAdjacentBlock) && ((clickedBlock == sm._FirstBlock) || (preCheckingBlock == sm._FirstBlock))) {
																		checkLeftUpper2 = 1;
																		leftUpper2 = sm;
																	}

																	if ((checkLeftUpper == 1) && (checkLeftUpper2 == 1)) {
																		itemRemoved = true;
																		checkLeftUpper = 0;
																		checkLeftUpper2 = 0;
																		onShakeStick(leftUpper, clickedBlock);
																		onShakeStick(leftUpper2, clickedBlock);
																		break;
																	}
																}
															}
														}
														// Recorded even when the step was blocked, so the
														// next drag event over the same block does not
														// replay the stick effect.
														preMatchBlock = clickedBlock;
														if(!itemRemoved)
														{
															// The first tag 34 candy joined after at least one
															// other block splits its name on ';', takes the
															// first part that differs from the comparison candy
															// as the unlocked name, and brightens and re-enables
															// every candy whose name contains it.
															if (clickedBlock._Candy.tag == "34" && clickedBlock._Candy.name.Contains (preCheckingBlock._Candy.name) && clickedBlock._Candy.name.Contains (InLine [0]._Candy.name) && InLine.Count > 1 && TwoColorblockInLine == null) {				 
																string[] s1 = clickedBlock._Candy.name.Split (';');
																ForTwoColorCandyName1.Clear ();
																ForTwoColorCandyName1.AddRange (s1);
																foreach (string s in s1) {
																	if (s != preCheckingBlock._Candy.name) {
																		TwoColorblockInLine = s;
																		TwoColorblockInLineCnt = TwoColorblockInLineCnt + 1;
																		foreach (BlockManager l in GamePlay.instance.totalUsebleBlockList) {
																			if (l._Candy != null && l._Candy.name.Contains (s)) {  //condition changed from "==" to "Contains" 
																				l._Candy.transform.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 1f);
																				l._Block.GetComponent<PolygonCollider2D> ().enabled = true;
																				if (l._Candy.transform.Find ("soda idle") && l._Candy.transform.Find ("soda idle").GetChild (0).GetComponent<SpriteRenderer> () != null) {
																					l._Candy.transform.Find ("soda idle").GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
																				}
																				if (l._Candy.tag == "12" && l._Candy.transform.Find ("main")) {
																					Color c = l._Candy.transform.Find ("main").GetComponent<TextMesh> ().color;
																					l._Candy.transform.Find ("main").GetComponent<TextMesh> ().color = new Color (c.r, c.g, c.b, 1f);
                                                                                    l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-1").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                                                                                    l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-2").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                                                                                    l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-tag").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
                                                                                }
																			}
																		}
																		break;
																	}
																}
															} else if (TwoColorblockInLine != null) {
																// Later tag 34 candies only raise the count, which
																// trimming uses to know when the unlocked name must
																// be dimmed again.
																if (clickedBlock._Candy.tag == "34") {
																	TwoColorblockInLineCnt = TwoColorblockInLineCnt + 1;
																}
															}
															// for hint

															if(InLine.Count == 1 && powerCandyTagList.Contains(clickedBlock._Candy.tag) && powerCandyTagList.Contains(InLine[0]._Candy.tag))
															{
																//for hint
																if(ParticleContainer.Find("hint_parent_"+InLine[0]._Block.name) != null)
																{
																	DestroyHintParticle(InLine[0], false);
																}
																if((InLine[0]._Candy.tag == "1" && clickedBlock._Candy.tag =="2") || (InLine[0]._Candy.tag == "2" && clickedBlock._Candy.tag =="1") || (InLine[0]._Candy.tag == "1" && clickedBlock._Candy.tag =="1") || (InLine[0]._Candy.tag == "2" && clickedBlock._Candy.tag =="2"))
																{
																	arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "1");		
																	arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "2");	
																}
																else if((InLine[0]._Candy.tag == "37" && clickedBlock._Candy.tag =="38") || (InLine[0]._Candy.tag == "38" && clickedBlock._Candy.tag =="37") || (InLine[0]._Candy.tag == "37" && clickedBlock._Candy.tag =="37") || (InLine[0]._Candy.tag == "38" && clickedBlock._Candy.tag =="38"))
																{
																	arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "37");		
																	arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "38");	
																}
																else
																{
																	arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, InLine[0]._Candy.tag);
																	arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, clickedBlock._Candy.tag);	
																}
																//for hint
															}
															//for hint
															else
															{
																// A power candy paired with a tag 3 candy shows the
																// arrow pair for the power tags and a bomb hint on
																// the target.
																if(InLine.Count == 1 && ((powerCandyTagList.Contains(clickedBlock._Candy.tag) && InLine[0]._Candy.tag =="3") || (powerCandyTagList.Contains(InLine[0]._Candy.tag) && clickedBlock._Candy.tag =="3")))
																{
																	//for hint
																	if(ParticleContainer.Find("hint_parent_"+InLine[0]._Block.name) != null)
																	{
																		DestroyHintParticle(InLine[0], false);
																	}

																	if((powerCandyTagList.Contains(clickedBlock._Candy.tag) && (clickedBlock._Candy.tag == "1" || clickedBlock._Candy.tag == "2")) || (powerCandyTagList.Contains(InLine[0]._Candy.tag) && (InLine[0]._Candy.tag == "1" || InLine[0]._Candy.tag == "2")))
																	{
																		arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "1");		
																		arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "2");	
																	}
																	else if((powerCandyTagList.Contains(clickedBlock._Candy.tag) && (clickedBlock._Candy.tag == "37" || clickedBlock._Candy.tag == "38")) || (powerCandyTagList.Contains(InLine[0]._Candy.tag) && (InLine[0]._Candy.tag == "37" || InLine[0]._Candy.tag == "38")))
																	{
																		arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "37");		
																		arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, "38");	
																	}
																	onBomb_hint_Anim (clickedBlock, clickedBlock._Candy.transform, clickedBlock._Candy.name.Substring(6, 1));	
																	//for hint
																}
																else 
																{
																	//for hint
																	if(clickedBlock._Candy.tag == "1" || clickedBlock._Candy.tag == "2" || clickedBlock._Candy.tag == "37" ||clickedBlock._Candy.tag == "38" ) {
																		arrow_hint_Anim (clickedBlock, clickedBlock._Candy.transform, clickedBlock._Candy.tag);		
																	}
																	else if ( clickedBlock._Candy.tag == "3") {
																		onBomb_hint_Anim (clickedBlock, clickedBlock._Candy.transform, clickedBlock._Candy.name.Substring(6, 1));		
																	}
																}
																//for hint
															}

															if(clickedBlock._Candy.tag != "39")
															{
																spreadPlus = clickedBlock._Candy;	
															}
															// Tag 36 and tag 4 candies are renamed with the
															// first 7 characters of the previous candy's name
															// plus a suffix, so later name Contains checks treat
															// them as that candy.
															if (clickedBlock._Candy.tag == "36") {
																clickedBlock._Candy.name = InLine [InLine.Count - 1]._Candy.name.Substring (0, 7) + ",StrawberryCollect";
															}
															if (clickedBlock._Candy.tag == "4" && InLine.Count > 1) {
																clickedBlock._Candy.name = InLine [InLine.Count - 1]._Candy.name.Substring (0, 7) + ",Chocolate";
															}
															int counterforSelection  = Int32.Parse(clickedBlock._Candy.name.Substring(6, 1));
															clickedBlock._Candy.GetComponent<Animator>().ResetTrigger("scale_new_stop");
															InLine.Add(clickedBlock);
															// candy swapping sound
															GamePlay.instance.PlayClipWithoutDelay(GamePlaySounds.instance.CandyCountSounds[InLine.Count <= 11 ? InLine.Count - 1 : (InLine.Count % 11 == 0 ? 10 : InLine.Count % 11 - 1)]);


															if(clickedBlock._Candy != null)
															{
																clickedBlock._Candy.ActiveFlash(counterforSelection, (clickedBlock._Candy.tag == "35" ? false : true), clickedBlock);		
																candy_selec_flash.Add(clickedBlock._Candy.transform);
																clickedBlock._Candy.GetComponent<Animator>().SetTrigger("scale_new");
																StartCoroutine(candyInAirAnim(clickedBlock));
															}

															// Power indicators show only when the candy tag can
															// generate a power and the block type is not 91 to
															// 93 (tag 0 still allowed), and only once the chain
															// reaches NoOfMatchStripe; otherwise indicators are
															// hidden and the candy pops.
															if(CandyNoPowerGenerate.Contains(clickedBlock._Candy.tag)== false) //condition for cageflower
															{//check with for goblocker,thanos,puara not genarate power
																if(BlockNoPowerGenerate.Contains (clickedBlock._BlockType)==false || clickedBlock._Candy.tag =="0" )
																{
																	if(InLine.Count >= Constants.NoOfMatchStripe)
																	{
																		Transform CandyBlock = clickedBlock._Candy.transform;
																		string CandyIndex = CandyBlock.name.Substring(6,1);
																		powerIndicateFunction(CandyIndex);
																	}
																	else
																	{
																		powerIndicateFunction();
																		iTween.ScaleBy(clickedBlock._Candy, iTween.Hash("x", 1.1f, "y", 1.1f, "EaseType", "linear", "loopType", iTween.LoopType.none, "time",0.2f));
																	}
																}
																else
																{
																	powerIndicateFunction();
																	iTween.ScaleBy(clickedBlock._Candy, iTween.Hash("x", 1.1f, "y", 1.1f, "EaseType", "linear", "loopType", iTween.LoopType.none, "time",0.2f));
																}
															}
															else
															{
																powerIndicateFunction();
																iTween.ScaleBy(clickedBlock._Candy, iTween.Hash("x", 1.1f, "y", 1.1f, "EaseType", "linear", "loopType", iTween.LoopType.none, "time",0.2f));
															}

															// Neighbours of the added block with tags 35 and 36
															// play their coin animations.
															InLineAnim.Clear();
															InLineAnim.AddRange(clickedBlock._AdjacentBlocks);
															foreach(BlockManager BM in InLineAnim)
															{
																if(BM._Candy != null && BM._Candy.tag == "35")
																{
																	BM._Candy.transform.Find ("soda idle/coin_anim_f").GetComponent<Animator>().SetTrigger("CoinAnim");
																}

																if(BM._Candy != null && BM._Candy.tag == "36")
																{
																	BM._Candy.transform.Find ("soda idle/gumball_machine").GetComponent<Animator>().SetTrigger("CoinAnim");
																}

															}
															SetStripeBetweenCandies(counterforSelection);
														}
													}
												}
											}
										}
									}
								}
							}
							else if(CheckingForCage && InLine.IndexOf(clickedBlock) > InLine.Count - 4)
							{
								// No increment: RemoveAt(i) at the end of each pass shifts the
								// next entry into position i.
								for(int i = InLine.IndexOf(clickedBlock)+1; i < InLine.Count;){
									iTween.Stop(InLine[i]._Candy);
									if(InLine[i]._Candy.transform.Find("power_indicate") != null)
									{
										Destroy(InLine[i]._Candy.transform.Find("power_indicate").gameObject);
									}

									for (int j = 0; j < InLine [i]._Candy.transform.childCount; j++) {
										if (ParticleContainer.Find ("hint_parent_" + InLine [i]._Block.name) != null) {
											DestroyHintParticle (InLine [i], true);
										}
									}

									// Removing a tag 34 candy lowers the count, clamped at 0; at 0
									// every candy with exactly the unlocked name is dimmed again
									// and the unlock is cleared.
									if(InLine[i]._Candy != null && InLine[i]._Candy.tag == "34")
									{
										TwoColorblockInLineCnt = TwoColorblockInLineCnt - 1;
										if(TwoColorblockInLineCnt < 0)
										{
											TwoColorblockInLineCnt = 0;
										}
										if(TwoColorblockInLineCnt == 0)
										{
											foreach(BlockManager l in GamePlay.instance.totalUsebleBlockList)
											{
												if(l._Candy != null && l._Candy.name == TwoColorblockInLine)
												{ 
													l._Candy.transform.GetComponent<tk2dSprite> ().color = new Color (1f, 1f, 1f, 0.5f);
													if(l._Candy.transform.Find ("soda idle") && l._Candy.transform.Find ("soda idle").GetChild (0).GetComponent<SpriteRenderer> () != null) {
														l._Candy.transform.Find ("soda idle").GetChild (0).GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.5f);
													}
													if (l._Candy.tag == "12" && l._Candy.transform.Find ("main")) {
														Color c = l._Candy.transform.Find ("main").GetComponent<TextMesh> ().color;
														l._Candy.transform.Find ("main").GetComponent<TextMesh> ().color = new Color (c.r, c.g, c.b, 0.5f);
														l._Candy.transform.Find ("Candy_" + l._Candy.name.Substring (6, 1) + "_Selected/gift_box_anim_stripe/gift-red-1").GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0.5f);
                                                        l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-2").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                                                        l._Candy.transform.Find("Candy_" + l._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe/gift-red-tag").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.5f);
                                                    }
												}
											}
											TwoColorblockInLine = null;
										}
									}

									InLine[i]._Candy.transform.localEulerAngles = new Vector3(0, 0, 0);
									InLine[i]._Candy.transform.localScale = new Vector3(1, 1, (InLine[i]._Candy.transform).localScale.z);
									InLine[i]._Candy.GetComponent<Animator>().SetTrigger("scale_new_stop");
									
									// The newest flash is removed for each trimmed block, using
									// the name digit of the block that was hit.
									int counterforSelection  = Int32.Parse(clickedBlock._Candy.name.Substring(6, 1));
									candy_selec_flash[candy_selec_flash.Count - 1].gameObject.DeActiveFlash(counterforSelection);
									candy_selec_flash.RemoveAt(candy_selec_flash.Count -1);
									
									BlockManager blockData = InLine [i];
									// The removed block's collider is re-enabled so it can be
									// chained again.
									InLine [i]._Block.GetComponent<PolygonCollider2D> ().enabled = true;
									InLine.RemoveAt (i);

									// candy swapping sound
									GamePlay.instance.PlayClipWithoutDelay(GamePlaySounds.instance.CandyCountSounds[InLine.Count <= 11 ? InLine.Count - 1 : (InLine.Count % 11 == 0 ? 10 : InLine.Count % 11 - 1)]);

									if(CandyNoPowerGenerate.Contains(clickedBlock._Candy.tag)== false) //condition for cageflower
									{ //check with for goblocker,thanos,puara not genarate power
										if(BlockNoPowerGenerate.Contains (clickedBlock._BlockType)==false || clickedBlock._Candy.tag =="0")
										{
											if(InLine.Count >= Constants.NoOfMatchStripe)
											{
												Transform CandyBlock = clickedBlock._Candy.transform;
												string CandyIndex = CandyBlock.name.Substring(6,1);
												powerIndicateFunction(CandyIndex);
											}
											else
											{
												powerIndicateFunction(); 
											}
										}
										else
										{
											powerIndicateFunction(); 
										}
									}else
									{
										powerIndicateFunction(); 
									}
									// The removed candy glides back to its block's rest position
									// at z 0 over 0.2 seconds.
									blockData._Candy.transform.DOLocalMove(new Vector3(blockData._Block.localPosition.x, blockData._Block.localPosition.y, 0), 0.2f);
									// Drops the newest joint; the value passed is the hit candy's
									// name digit minus one.
									OnStripeRemove(Int32.Parse(clickedBlock._Candy.name.Substring(6, 1))-1);
									// When trimming leaves only the start block, its hint
									// particles are hidden.
									if(InLine.Count == 1 && ParticleContainer.Find("hint_parent_"+InLine[0]._Block.name) != null)
									{
										DestroyHintParticle(InLine[0], false, true);
									}
								}//for closes
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows at most one power indicator on the second-to-last chained block, chosen by chain
	/// length with the largest threshold first: rainbow, bomb, then stripe; the default "0" hides
	/// all of them. Callers pass a name digit only when the chain has reached NoOfMatchStripe.
	/// </summary>
	void powerIndicateFunction(string candyNo = "0")
	{
		if(InLine.Count > 0 && InLine[0]._Candy != null && InLine[0]._Candy.tag != "35")
		{
			if(candyNo != "0")
			{
				if(InLine[InLine.Count-2]._Candy != null && NoPowerIndicate.Contains(InLine[InLine.Count-2]._Candy.tag))
				{
					stripeParticle.gameObject.SetActive(false);
		
					foreach(Transform PI in PowerIndicate)
					{
						PI.gameObject.SetActive(false);
					}

					Rainbow.gameObject.SetActive(false);
				}
				else
				{
					positionToSetParticle = InLine[InLine.Count-2]._Block.position;
					// The indicator sits 0.1 above the block centre at z -3.
					positionToSetParticle.y += 0.1f;
					positionToSetParticle.z = -3;
					if(InLine.Count >= Constants.NoOfMatchRainbow)
					{
						Rainbow.position = positionToSetParticle;
						Rainbow.gameObject.SetActive(true);

						stripeParticle.gameObject.SetActive(false);

						foreach(Transform PI in PowerIndicate)
						{
							PI.gameObject.SetActive(false);
						}
					}
					else if(InLine.Count >= Constants.NoOfMatchBomb)
					{
						stripeParticle.gameObject.SetActive(false);
						Rainbow.gameObject.SetActive(false);

						// The name digit picks the bomb indicator: for example "3" gives index 2.
						int indexOfPowerIndicate = -1;
						int.TryParse(candyNo, out indexOfPowerIndicate);
						
						PowerIndicate[indexOfPowerIndicate - 1].transform.position = positionToSetParticle;		//index -1 cuz 0 based index
						PowerIndicate[indexOfPowerIndicate - 1].gameObject.SetActive(true);
					}
					else if(InLine.Count >= Constants.NoOfMatchStripe)
					{
						foreach(Transform PI in PowerIndicate)
						{
							PI.gameObject.SetActive(false);
						}
						Rainbow.gameObject.SetActive(false);

						stripeParticle.transform.position = positionToSetParticle;
						stripeParticle.gameObject.SetActive(true);

						// The stripe indicator turns with the last link: a left or right neighbour
						// gives 90 degrees, left-down or right-upper -45, left-upper or right-down
						// 45, anything else 0.
						if(InLine[InLine.Count-1]._LeftAdjacentBlock == InLine[InLine.Count-2] || InLine[InLine.Count-1]._RightAdjacentBlock == InLine[InLine.Count-2])
						{
							stripeParticle.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
						}
						else if(InLine[InLine.Count-1]._LeftDownAdjacentBlock == InLine[InLine.Count-2] || InLine[InLine.Count-1]._RightUpperAdjacentBlock == InLine[InLine.Count-2])
						{
							stripeParticle.localRotation = Quaternion.Euler(new Vector3(0, 0, -45));
						}
						else if(InLine[InLine.Count-1]._LeftUpperAdjacentBlock == InLine[InLine.Count-2] || InLine[InLine.Count-1]._RightDownAdjacentBlock == InLine[InLine.Count-2])
						{
							stripeParticle.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
						}
						else
						{
							stripeParticle.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
						}
					}
				}
			}
			else if(candyNo == "0")
			{
				stripeParticle.gameObject.SetActive(false);
			
				foreach(Transform PI in PowerIndicate)
				{
					PI.gameObject.SetActive(false);
				}

				Rainbow.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lifts a selected candy after a 0.3 second delay unless ClearInLine ran in the meantime, then
	/// drops it back to rest when the tween completes, but only if the block has left the chain by
	/// then.
	/// </summary>
	IEnumerator candyInAirAnim(BlockManager BM){
		candyInAirAnimFlag = true;
		GameObject _Candy = BM._Candy;

		yield return new WaitForSeconds( 0.3f);

		// if game auto swapping or BM in linelist then iteam does not go into candyInAirAnim
		if(candyInAirAnimFlag  && !candyInAirAnimList.Contains(BM))
			_Candy.transform.DOBlendableLocalMoveBy(new Vector3(candyInAirValue.x, candyInAirValue.y,candyInAirValue.z), 0.2f).OnComplete(() => {
				if(BM !=null &&  BM._Block != null && !InLine.Contains (BM))
				BM._Candy.transform.DOLocalMove(new Vector3(BM._Block.localPosition.x, BM._Block.localPosition.y, 0), 0.2f);
			});
	}

	#region hint animation

	/// <summary>
	/// Number of bomb hints now shown; reset on each press, capped at 3 by onBomb_hint_Anim and
	/// lowered by DestroyHintParticle.
	/// </summary>
	int Bomb_hint_AnimCount;
	/// <summary>
	/// The tag parameter receives the name digit from every caller and only picks the tint; digits
	/// outside 1 to 7 keep the prefab's colour.
	/// </summary>
	void onBomb_hint_Anim(BlockManager BM, Transform Candy, string tag = "0"){
		if (!BlockNoPowerGenerate.Contains (BM._BlockType) && !GamePlayUI.instance.isPowerInUse && Bomb_hint_AnimCount < 3) {
			Bomb_hint_AnimCount++;
			GameObject particle_parent = (GameObject)Instantiate(Resources.Load("GamePlay/bomb-circle-notation"));
			bomb_hint_anim obj = particle_parent.GetComponent<bomb_hint_anim>();
			switch(tag)
			{
			case "1" :
				obj.ColorToChange = new Color(118f / 255f, 249f / 255f, 1f);
				break;
			case "2" :
				obj.ColorToChange = new Color(1, 174f / 255f, 101f/ 255f);
				break;
			case "3" :
				obj.ColorToChange = new Color(186f / 255f, 159f / 255f, 1f);
				break;
			case "4" :
				obj.ColorToChange = new Color(238f / 255f, 1f, 77f / 255f);
				break;
			case "5" :
				obj.ColorToChange = new Color(118f / 255f, 1f, 119f / 255f);
				break;
			case "6" :
				obj.ColorToChange = new Color(1f, 116f / 255f, 116f / 255f);
				break;
			case "7" :
				obj.ColorToChange = new Color(249f / 255f, 141f / 255f, 1f);
				break;
			}
			// Named "hint_parent_" plus the block name so release, trimming and
			// DestroyHintParticle can find it under ParticleContainer.
			particle_parent.name = "hint_parent_"+GamePlay.instance.GetBlockFromCandy(Candy.gameObject)._Block.name;
			particle_parent.transform.SetParent(ParticleContainer);
			Vector3 pos = Candy.transform.position;
			// z -4.21 places the hint in front of the candy.
			pos.z = -4.21f;
			particle_parent.transform.position = pos;
			particle_parent.transform.localScale = Vector3.one;
			particle_parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Collects every hint under ParticleContainer named for this block (arrows and bomb hints
	/// share one name); destroy removes them and lowers the bomb count for tag 3 candies, clamped
	/// at 0, otherwise they are set to active_status, which hides them by default.
	/// </summary>
	void DestroyHintParticle(BlockManager BM, bool destroy, bool active_status = false)
	{

		List<Transform> hint_particle_parent = new List<Transform>();
		foreach(Transform particleChild in ParticleContainer)
		{
			if(particleChild.name == "hint_parent_"+BM._Block.name)
			{
				hint_particle_parent.Add(particleChild);
			}
		}

		if(destroy)
		{
			if(BM._Candy != null && BM._Candy.tag == "3"){
				Bomb_hint_AnimCount--;

				if (Bomb_hint_AnimCount < 0) {
					Bomb_hint_AnimCount = 0;
				}
			}
			hint_particle_parent.ForEach(o => GameObject.Destroy(o.gameObject));
		}
		else
		{
			hint_particle_parent.ForEach(o => o.gameObject.SetActive(active_status));
		}
	}
	
	/// <summary>
	/// Spawns an arrow hint tinted by the candy's name digit and rotated by the power tag: 2 gives
	/// 90 degrees, 37 gives 45, 38 gives -45, other tags keep the prefab's rotation.
	/// </summary>
	void arrow_hint_Anim(BlockManager BM,Transform Candy, string tag = "0"){
		if (!BlockNoPowerGenerate.Contains (BM._BlockType) && !GamePlayUI.instance.isPowerInUse) {
			string candy_Selected_count = Candy.name.Substring(6, 1);
			GameObject particle_parent = (GameObject)Instantiate(Resources.Load("GamePlay/arrow_hint_parent"));
			particle_parent.name = "hint_parent_"+GamePlay.instance.GetBlockFromCandy(Candy.gameObject)._Block.name;
			particle_parent.transform.SetParent(ParticleContainer.transform);
			Vector3 pos = Candy.transform.position;
			pos.z = -4.21f;
			particle_parent.transform.position = pos;
			particle_parent.transform.localScale = Vector3.one;
			particle_parent.gameObject.SetActive(true);
		
		
			arrow_hint_anim obj = particle_parent.GetComponent<arrow_hint_anim>();
			switch(candy_Selected_count)
			{
			case "1" :
				obj.lineColorToChange = new Color(62f / 255f, 226f / 255f, 1f, 158f / 255f);
				obj.ColorToChange = new Color(36f / 255f, 228f / 255f, 1f , 60f / 255);
				break;
			case "2" :
				obj.lineColorToChange = new Color(1f , 180f / 255f, 26f / 255f, 158f / 255f);
				obj.ColorToChange = new Color(1f , 186f / 255f, 36f/ 255f , 60f / 255f);
				break;
			case "3" :
				obj.lineColorToChange = new Color(192f / 255f, 133f / 255f, 255f / 255f, 158f / 255f);
				obj.ColorToChange = new Color(208f / 255f, 163f / 255f, 1f, 60f / 255f);
				break;
			case "4" :
				obj.lineColorToChange = new Color(1f , 232f / 255f, 65f / 255f, 158f / 255f);
				obj.ColorToChange = new Color(1f , 1f, 36f / 255f, 60f / 255);
				break;
			case "5" :
				obj.lineColorToChange = new Color(82f / 255f , 1f, 83f / 255f, 158f / 255f);
				obj.ColorToChange = new Color(71f / 255f , 1f, 0f, 60f / 255f);
				break;
			case "6" :
				obj.lineColorToChange = new Color(1f , 86f / 255f, 86f / 255f, 158f / 255f);
				obj.ColorToChange = new Color(1f , 129f / 255f, 129f / 255f, 60f / 255);
				break;
			case "7" :
				obj.lineColorToChange = new Color(1f , 73f / 255f, 224 / 255f, 158f / 255f);
				obj.ColorToChange = new Color(1f , 251f / 255f, 252f / 255f, 60f / 255);
				break;
			}

			if(tag == "2")
			{
				particle_parent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
			}
			else if(tag == "37")
			{
				particle_parent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 45));
			}
			else if(tag == "38")
			{
				particle_parent.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -45));
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Stops the idle hint when two blocks of types 42 to 47 hold candies with allowed tags, are
	/// orthogonal neighbours (row or column differing by exactly 1 with the other equal) and have
	/// no stick between them.
	/// </summary>
	void swipeChecking (BlockManager startBlock, BlockManager endBlock) {
		if(endBlock != null && startBlock != null)	//check for swaping candy used booster is null
		{
			if (((endBlock._BlockType>41) && (endBlock._BlockType<48)) && (startBlock._BlockType>41) && (startBlock._BlockType<48))
			{
				if (endBlock._Candy != null && startBlock._Candy != null)
				{
					// x == Mathf.Clamp(x, 12, 14) holds only for 12 to 14; with the other terms
					// the allowed tags are below 10, 12 to 14, 16, 17, 19, 20, 22, 24, 25, and 27
					// to 30.
					if ((int.Parse (endBlock._Candy.tag) < 10) || (int.Parse(endBlock._Candy.tag) == Mathf.Clamp(int.Parse(endBlock._Candy.tag), 12, 14)) || (int.Parse(endBlock._Candy.tag) == 16) ||  
						(int.Parse(endBlock._Candy.tag) == 17) ||  (int.Parse(endBlock._Candy.tag) == 20) ||  (int.Parse(endBlock._Candy.tag) == 22) || (int.Parse(endBlock._Candy.tag) == 19) || 
						(int.Parse(endBlock._Candy.tag) == 24) ||  (int.Parse(endBlock._Candy.tag) == 28) || (int.Parse(endBlock._Candy.tag) == 29) || (int.Parse(endBlock._Candy.tag) == 27) ||
						(int.Parse(endBlock._Candy.tag) == 25) || (int.Parse(endBlock._Candy.tag) == 30) )
					{
						if ((int.Parse (startBlock._Candy.tag) < 10) || (int.Parse(startBlock._Candy.tag) == Mathf.Clamp(int.Parse(startBlock._Candy.tag), 12, 14)) || (int.Parse(startBlock._Candy.tag) == 16) ||  
							(int.Parse(startBlock._Candy.tag) == 17) ||  (int.Parse(startBlock._Candy.tag) == 20) ||  (int.Parse(startBlock._Candy.tag) == 22) || (int.Parse(startBlock._Candy.tag) == 19) || 
							(int.Parse(startBlock._Candy.tag) == 24) ||  (int.Parse(startBlock._Candy.tag) == 28) || (int.Parse(startBlock._Candy.tag) == 29) || (int.Parse(startBlock._Candy.tag) == 27) ||
							(int.Parse(startBlock._Candy.tag) == 25) || (int.Parse(startBlock._Candy.tag) == 30) )
						{
							if( (Mathf.Abs(endBlock._RowID-startBlock._RowID)==1 && endBlock._ColumnID == startBlock._ColumnID) || (Mathf.Abs(endBlock._ColumnID-startBlock._ColumnID)==1 && endBlock._RowID == startBlock._RowID))
							{
								if (startBlock._Candy != null && endBlock._Candy != null) {
									if (endBlock._Block.GetComponent<PolygonCollider2D> () != null) {
										bool itemRemoved = false;
										if(GamePlay.instance.isStickUsed)
										{
											foreach (StickManager sm in GamePlay.instance.groupOfStick) {
												if ((sm._FirstBlock == startBlock && sm._SecondBlock == endBlock) ||
													(sm._FirstBlock == endBlock && sm._SecondBlock == startBlock)) {
													itemRemoved = true;
													break;
												}
											}
										}
										if (!itemRemoved) {
											MatchIndicator.instance.StopHint ();
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Creates a joint for the newest link unless one named for that pair exists; it uses the
	/// rainbow look above NoOfMatchRainbow blocks or for a tag 4 pair, switches all joints to
	/// rainbow at exactly NoOfMatchRainbow, and otherwise uses DragSprite at candyNo minus one.
	/// </summary>
	void SetStripeBetweenCandies(int candyNo = 0)
	{
		if(InLine != null)
		{
			if (InLine.Count > 1) {
				if (candyStripesBlocks.FindIndex (o => o.name == InLine [InLine.Count - 1]._Block.name + "|" + InLine [InLine.Count - 2]._Block.name) == -1) {
					GameObject candyStripeBlockObj = Instantiate (GamePlayUI.instance.PrefabCandyStripe_joint);

					if ((InLine.Count > Constants.NoOfMatchRainbow && InLine [0]._Candy.tag != "35") || (InLine.Count == 2 && InLine [0]._Candy.tag == "4" && InLine [1]._Candy.tag == "4")) {
						(candyStripeBlockObj.transform.Find ("link_rainbow")).gameObject.SetActive (true);
						(candyStripeBlockObj.transform.Find ("stripe_test_joint")).gameObject.SetActive (false);
					} else if (InLine.Count == Constants.NoOfMatchRainbow && InLine [0]._Candy.tag != "35") {
						(candyStripeBlockObj.transform.Find ("link_rainbow")).gameObject.SetActive (true);
						(candyStripeBlockObj.transform.Find ("stripe_test_joint")).gameObject.SetActive (false);
						setSpriteCandyStripes ();
					} else {
						(candyStripeBlockObj.transform.Find ("link_rainbow")).gameObject.SetActive (false);
						(candyStripeBlockObj.transform.Find ("stripe_test_joint")).GetComponent<SpriteRenderer> ().sprite = GamePlayUI.instance.DragSprite [candyNo - 1];
					}
					// Joints live under the board's candyPathContainer and start on the previous
					// block, lifted by candyInAirValue.
					candyStripeBlockObj.transform.SetParent ((GameProcess.instance.gameBoard.transform.Find ("candyPathContainer")).transform);
					Vector3 v1 = InLine [InLine.Count - 2]._Block.transform.localPosition;
					Vector3 v = new Vector3 (v1.x + candyInAirValue.x, v1.y + candyInAirValue.y, v1.z);
					candyStripeBlockObj.name = InLine [InLine.Count - 1]._Block.name + "|" + InLine [InLine.Count - 2]._Block.name + string.Empty;
					candyStripesBlocks.Add (candyStripeBlockObj.transform);

					// The angle points the joint from the previous block to the last one by row
					// and column difference; for example same row with column plus 1 gives 0
					// degrees, column minus 1 gives 180.
					if (InLine [InLine.Count - 1]._RowID > InLine [InLine.Count - 2]._RowID) {
						if (InLine [InLine.Count - 1]._ColumnID > InLine [InLine.Count - 2]._ColumnID) {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, -45);
						} else if (InLine [InLine.Count - 1]._ColumnID < InLine [InLine.Count - 2]._ColumnID) {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, -135);

						} else {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, -90);

						}
					} else if (InLine [InLine.Count - 1]._RowID < InLine [InLine.Count - 2]._RowID) {
						if (InLine [InLine.Count - 1]._ColumnID > InLine [InLine.Count - 2]._ColumnID) {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, 45);

						} else if (InLine [InLine.Count - 1]._ColumnID < InLine [InLine.Count - 2]._ColumnID) {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, 135);

						} else {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, 90);

						}
					} else if (InLine [InLine.Count - 1]._RowID == InLine [InLine.Count - 2]._RowID) {
						if (InLine [InLine.Count - 1]._ColumnID > InLine [InLine.Count - 2]._ColumnID) {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, 0);

						} else if (InLine [InLine.Count - 1]._ColumnID < InLine [InLine.Count - 2]._ColumnID) {
							candyStripeBlockObj.transform.eulerAngles = new Vector3 (0, 0, 180);
						}
					}

					candyStripeBlockObj.SetActive (true);
					candyStripeBlockObj.transform.localPosition = new Vector3 (v.x, v.y, 0);
					// The joint starts with zero width and grows to full width over 0.7 seconds,
					// so the link appears to draw out.
					candyStripeBlockObj.transform.localScale = new Vector3 (0f, 1f, 1f);

					iTween.ScaleTo (candyStripeBlockObj, iTween.Hash ("x", 1f, "time", 0.7f));
				}
			}

		}
	}
	/// <summary>
	/// Destroys the newest joint; once the chain drops below NoOfMatchRainbow, all joints get their
	/// stripe look back unless candyNo is 7.
	/// </summary>
	void OnStripeRemove(int candyNo)
	{
		if(candyStripesBlocks.Count > 0)
		{
			Destroy(candyStripesBlocks[candyStripesBlocks.Count-1].gameObject);

			candyStripesBlocks.RemoveAt(candyStripesBlocks.Count-1);

			if(InLine.Count < Constants.NoOfMatchRainbow)
			{
				setSpriteCandyStripes(candyNo);
			}
		}
	}

	/// <summary>
	/// 7 turns every joint to the rainbow link and any other value back to the stripe joint;
	/// sprites are only toggled, not reassigned.
	/// </summary>
	void setSpriteCandyStripes(int candyNo = 7)
	{
		foreach(Transform CSB in candyStripesBlocks)
		{
			if(candyNo != 7)
			{
				CSB.transform.Find("link_rainbow").gameObject.SetActive(false);
				CSB.transform.Find("stripe_test_joint").gameObject.SetActive(true);
			}
			else
			{
				CSB.transform.Find("link_rainbow").gameObject.SetActive(true);
				CSB.transform.Find("stripe_test_joint").gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Destroys every joint object and empties the list; release always calls it.
	/// </summary>
	void StripeRemoveAll()
	{
		foreach(Transform CSB in candyStripesBlocks)
		{
			Destroy(CSB.gameObject);
		}
		candyStripesBlocks.Clear();
	}

	/// <summary>
	/// Unflashes every selected candy by its name digit, kills its tweens and glides it back to
	/// rest, and clears candyInAirAnimFlag so pending lifts skip; InLineClear false keeps the
	/// entries.
	/// </summary>
	void ClearInLine(bool InLineClear = true)
	{
		candyInAirAnimFlag = false;
		foreach(Transform flashed_candy in candy_selec_flash)
		{
			if(flashed_candy != null  && flashed_candy.name != null){
				int counterforSelection  = Int32.Parse(flashed_candy.name.Substring(6, 1));	
				flashed_candy.gameObject.DeActiveFlash(counterforSelection);
			}
		}
		candy_selec_flash.Clear();

		foreach (BlockManager item in InLine) {
			if (item._Candy != null) {
				StopCoroutine(candyInAirAnim(item));
				DOTween.Kill (item._Candy);

				item._Candy.transform.DOLocalMove(new Vector3(item._Block.localPosition.x, item._Block.localPosition.y, 0), 0.2f);
			}
		}
		if(InLineClear)
			InLine.Clear();
	}

	/// <summary>
	/// Raises DeleteAnimatorsFromblocks only when it has subscribers.
	/// </summary>
	public void InvokeDeleteAnimatorEvent(){
		if(DeleteAnimatorsFromblocks != null) {
			DeleteAnimatorsFromblocks();
		}
	}
}
