/*
 * Removes the candy on one board block as a coroutine. It first scores the candy, then acts
 * according to the candy's numeric tag. Plain candies are hidden, counted and recycled. Stripes,
 * wrapped candies, colour bombs and clocks choose further blocks and call DestroyThisCandy on each
 * of them recursively. The calls share partial-class state: destroyedObject marks candies already
 * being handled, and affectedColumns collects the column of every block touched. A cleared block
 * gets _Candy set to null and its caramel or honey type stepped down, and the candy GameObject
 * goes to RecycleThisCandy, while tags such as 12, 23, 25, 33 and 39 leave the candy in place and
 * only update counters, text or pending lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using DG.Tweening;

using Firebase;
using Firebase.Analytics;

using LannoLin.Controllers;

public partial class GamePlay : MonoBehaviour {

	/// <summary>
	/// specialCase 1 shrinks a wrapped blast from 5 by 5 to 3 by 3 and is handed down to nested
	/// calls. delay false makes power-ups start nested calls without waiting and skips their
	/// particles and pauses. RainbowAnim skips the short pause before a plain candy's collect
	/// animation. isCandyPowerCase is overwritten with the tag before it is read. Nested calls pass
	/// only the first three arguments, so they always run with delay true.
	/// </summary>
	private IEnumerator DestroyThisCandy(BlockManager b, int specialCase = 0, bool fromFunction = false, int isCandyPowerCase = 0, bool delay= true,bool RainbowAnim = false) {
		// The call does nothing when the block is missing, is in preDowngradedBlocks, holds no
		// candy, or holds a candy already in destroyedObject. Adding the candy to destroyedObject
		// at once makes any later call on the same candy stop here, including one reached through
		// a chain of power-ups.
		if(b != null && !preDowngradedBlocks.Contains(b) && b._Candy!=null && !destroyedObject.Contains(b._Candy)) {
			destroyedObject.Add(b._Candy);

			//scoring
			if(onfireStartForScore){
				// Every candy that passes the guard earns a flat 25 points, or 50 while
				// onfireStartForScore is set, before any tag-specific score below.
				AddScore(50, new Vector3());
			}else{
				AddScore(25, new Vector3());
			}

			// If the block holds the tap hint hand, the hint animation is told to remove itself.
			if(b._Block.Find("handParentTapHint")!=null) {
				if(handParentAnim.instance != null){
					handParentAnim.instance.StartCoroutine("RemoveHandAnim",0f);
				}
			}

			GameObject _Candy = b._Candy;

			
            bool doAnim = false;

            // The colour number is the seventh character of the candy name, which has the form
            // Candy_ followed by a digit, so Candy_3 gives 3. A shorter name or a non-digit there
            // makes Substring or int.Parse throw.
            int candyNo = int.Parse(b._Candy.name.Substring(6,1));

			// The effects below run only for tags outside this list and outside 1 to 4; the Clamp
			// comparison is true only for 1 to 4. They also need orderNo not to contain the colour
			// number minus one and ColorToDisplayForBoss not to contain the colour number. Every
			// tag reaching the Clamp must parse as an integer.
			if (b._Candy.tag != "32" && b._Candy.tag != "23" && b._Candy.tag != "29" &&
			    b._Candy.tag != "17" && b._Candy.tag != "16" && b._Candy.tag != "18"
			    && b._Candy.tag != "19" && b._Candy.tag != "8" && b._Candy.tag != "12"
			    && b._Candy.tag != "13" && b._Candy.tag != "15" && b._Candy.tag != "35"
			    && b._Candy.tag != "36" && b._Candy.tag != "26" && b._Candy.tag != "30" && b._Candy.tag != "28" && b._Candy.tag != "10" && int.Parse(b._Candy.tag) != Mathf.Clamp(int.Parse(b._Candy.tag), 1, 4)
			    && b._Candy.tag != "27" && b._Candy.tag != "37" && b._Candy.tag != "38"
			    && !orderNo.Contains(candyNo-1) && !ColorToDisplayForBoss.Contains(candyNo) ) {

                doAnim = true;
            }

			if (doAnim) {
				
                // Caramel blocks whose inner sprite has a JamObj sibling also get a shine ring,
                // parented to the block and placed at the candy's x and y.
                if (b._BlockType == BlockType.CARAMEL_1 && b._BlockInnerSprite.gameObject.transform.parent.Find("JamObj")) {
                    Transform caramelParticle = ParticleSpawner.ParticlePool.Spawn("Caramel_shine_ring");
                    caramelParticle.SetParent(b._Block);
                    if (caramelParticle != null) {
                        caramelParticle.transform.localPosition = new Vector3(0f, 0f, -2.5f);
                        caramelParticle.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, caramelParticle.transform.position.z);
                    }
                }



               

                if (b._Candy.tag != "3") {
					// The splash is chosen by colour, for example splash_2 for colour 2. It is
					// parented to the block and moved to the candy's x and y while keeping its own
					// depth.
					Transform splashHolder = ParticleSpawner.ParticlePool.Spawn("splash_" + candyNo);

					splashHolder.SetParent(b._Block);
					if (splashHolder != null) {
						splashHolder.transform.localPosition = new Vector3(0f, 0f, -0.5f);
						splashHolder.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, splashHolder.transform.position.z);
					}
				}

				// An existing CandyBasicParticle child is switched on and moved up to the candy's
				// parent, so it is no longer a child of the object later handed to
				// RecycleThisCandy.
				Transform basicCandyParticle = b._Candy.transform.Find("CandyBasicParticle");
				if(basicCandyParticle != null) {
					basicCandyParticle.gameObject.SetActive(true);
					basicCandyParticle.SetParent(b._Candy.transform.parent);
				}
			}
			
			
			if (b._Candy != null) {
				// The candy is counted with true before the tag switch; the power-up cases call
				// UpdateCandyCounter again with false.
				UpdateCandyCounter(b, true);

				bool fromTearGift = false;
				// fromTearGift marks a stripe, wrapped, bomb or tag 37 or 38 candy that carries a
				// fromGiftTear child; power-up cases use it to double their score.
				List<string> canBeFromTear = new List<string>{"1","2","3","4","37","38"};

				if(canBeFromTear.Contains(b._Candy.tag) && b._Candy.transform.Find("fromGiftTear")!=null ) {
					fromTearGift = true;
				}

				// Stripes, wrapped candies and tags 37 and 38 make the fairy and rabbit jump, but
				// only while the game is neither over nor complete.
				if (b._Candy.tag == "1" || b._Candy.tag == "2" || b._Candy.tag == "37" || b._Candy.tag == "38" || b._Candy.tag == "3") {
			  if (FairyAnimationController.instance != null && !gameOver && !gameComplete){
						FairyAnimationController.instance.FairyHappyJump(true);
					  }

					if (RabbitAnimationController.instance != null && !gameOver && !gameComplete){
						RabbitAnimationController.instance.RabbitHappyJump(true);
					  }
				}

				// Each case handles one tag, and all but case 39 end with yield break, so the code
				// after the switch runs only for tag 39. An unlisted tag ends here with only the
				// flat score and the counter update done.
				switch (int.Parse(b._Candy.tag)) {
				case 0://for normal candy
					// Blocks in LastCandyBlocks skip all of case 0, so their candy stays set.
					if (!LastCandyBlocks.Contains(b)) {
						string candyName = b._Candy.name;
						if(!completedHoneyComb.Contains(b._Candy)){
							// Only candies without the splash effect and outside
							// completedHoneyComb get the collect animation. Their renderer is
							// hidden first so the candy itself is not drawn during it.
							if(!doAnim){
								if(!RainbowAnim){
									// The 0.08 s pause is skipped for rainbow destruction. After
									// the pause the block may have lost its candy, which is why
									// the null checks below exist.
									yield return new WaitForSeconds(0.08f);
								}

								if (b._Candy != null) {
									b._Candy.GetComponent<Renderer>().enabled = false;
								}
								StartCoroutine(collectAnim(b,false));
							}
						}
						// candyName was saved before the pause, so delayCall2 still gets the name
						// if the block lost its candy meanwhile.
						if (b != null && b._Candy != null) {
							StartCoroutine(delayCall(b._Candy.name));
						}
						else {
							StartCoroutine(delayCall2(candyName)); //if candy is null then also delaycall will be called
						}

						// Clearing _Candy empties the block, and each layered type steps down one
						// state: CARAMEL to NORMAL_CARAMEL, HONEY to HONEY_TO_NORMAL, CARAMEL_1 to
						// CARAMEL_TO_NORMAL. The same pattern recurs in most later cases.
						b._Candy = null;
						if (b._BlockType == BlockType.CARAMEL) {
							b._BlockType = BlockType.NORMAL_CARAMEL;
						}
						else if (b._BlockType == BlockType.HONEY) {
							b._BlockType = BlockType.HONEY_TO_NORMAL;
						}
						else if (b._BlockType == BlockType.CARAMEL_1) {
							b._BlockType = BlockType.CARAMEL_TO_NORMAL;
						}
						
						if (_Candy != null) {
							// The GameObject is recycled through the local _Candy reference,
							// because b._Candy is already null at this point; doAnim is passed
							// along with it.
							StartCoroutine(RecycleThisCandy(_Candy,doAnim));
						}
						// affectedColumns gathers the columns of touched blocks, and the Contains
						// check keeps each column ID only once.
						if (!affectedColumns.Contains(b._ColumnID)) {
							affectedColumns.Add(b._ColumnID);
						}
					}
					yield break;
				case 1://stripe left right power up
					// Horizontal stripe: it counts the blast, feeds the on-fire bar, and scores
					// 150, or 300 with a tear gift or while on fire, tagged with the colour digit.
					stripeCounter++;

                    onFireBarFill(1, b);

					if(fromTearGift || onfireStartForScore){
						AddScore(300, b._Block.position, b._Candy.name.Substring(6, 1));
					}else{
						AddScore(150, b._Block.position, b._Candy.name.Substring(6, 1));
					}
					
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
					StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5));

					// isCandyPowerCase now equals the tag, so the check inside the loop reduces to
					// whether b is in isCandyPowerCaseBlock.
					isCandyPowerCase = int.Parse(b._Candy.tag);

					// The tag also tells GetEntireLineByBlock which line to take. On each pass b's
					// own candy is removed from destroyedObject unless b is in
					// isCandyPowerCaseBlock, so the entry guard no longer blocks that candy.
					foreach (BlockManager block in GetEntireLineByBlock(b, int.Parse(b._Candy.tag))) {
						if (isCandyPowerCaseBlock.Contains(b) && isCandyPowerCase == 1) {//to prevent one candy to destring twice
						}
						else {
							destroyedObject.Remove(b._Candy);
						}
						// With delay, each nested destruction finishes before the next begins,
						// which sweeps along the line; without it, all of them start in the same
						// frame. Nested calls get specialCase 0.
						if (delay) {
							yield return StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					yield break;
				case 2://stripe up down power up
					// Vertical stripe: the same steps as case 1, with tag 2 choosing the line and
					// the sound started after the counters.
					stripeCounter++;

                    onFireBarFill(2, b);

					if(fromTearGift || onfireStartForScore){
						AddScore(300, b._Block.position, b._Candy.name.Substring(6, 1));
					}else{
						AddScore(150, b._Block.position, b._Candy.name.Substring(6, 1));
					}
					
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);

					isCandyPowerCase = int.Parse(b._Candy.tag);

					StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5));

					foreach (BlockManager block in GetEntireLineByBlock(b, int.Parse(b._Candy.tag))) {
						if (isCandyPowerCaseBlock.Contains(b) && isCandyPowerCase == 2) {
						}
						else {
							destroyedObject.Remove(b._Candy);
						}
						if (delay) {
							yield return StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					yield break;
				case 37://stripe cane
					// Tag 37 repeats case 1, passing its own tag to GetEntireLineByBlock.
					stripeCounter++;

                    onFireBarFill(37, b);

					if(fromTearGift || onfireStartForScore){
						AddScore(300, b._Block.position, b._Candy.name.Substring(6, 1));
					}else{
						AddScore(150, b._Block.position, b._Candy.name.Substring(6, 1));
					}
					
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
					StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5));

					isCandyPowerCase = int.Parse(b._Candy.tag);

					foreach (BlockManager block in GetEntireLineByBlock(b, int.Parse(b._Candy.tag))) {
						if (isCandyPowerCaseBlock.Contains(b) && isCandyPowerCase == 37) {//to prevent one candy to destring twice
						}
						else {
							destroyedObject.Remove(b._Candy);
						}
						if (delay) {
							yield return StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					yield break;

				case 38://stripe linecoil
					// Tag 38 repeats case 1 in the same way, with its own tag choosing the line.
					stripeCounter++;
                     onFireBarFill(38, b);
					
					if(fromTearGift || onfireStartForScore){
						AddScore(300, b._Block.position, b._Candy.name.Substring(6, 1));
					}else{
						AddScore(150, b._Block.position, b._Candy.name.Substring(6, 1));
					}
					
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
					StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5));

					isCandyPowerCase = int.Parse(b._Candy.tag);

					foreach (BlockManager block in GetEntireLineByBlock(b, int.Parse(b._Candy.tag))) {
						if (isCandyPowerCaseBlock.Contains(b) && isCandyPowerCase == 38) {//to prevent one candy to destring twice
						}
						else {
							destroyedObject.Remove(b._Candy);
						}
						if (delay) {
							yield return StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					yield break;


				case 3://wrapped power up

					// Wrapped candy: wrapBlast and wrapCounter both grow, and it scores 250, or
					// 500 with a tear gift or while on fire.
					wrapBlast++;
					wrapCounter++;
                    onFireBarFill(3, b);

					if(fromTearGift || onfireStartForScore){
						AddScore(500, b._Block.position, b._Candy.name.Substring(6, 1));
					}else{
						AddScore(250, b._Block.position, b._Candy.name.Substring(6, 1));
					}
					
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
					
					// The blast covers a 5 by 5 square around the block, or 3 by 3 when
					// specialCase is 1. Nested calls keep that specialCase, so a chain started
					// with 1 stays at 3 by 3.
					int matrixSize = 5;

					if (specialCase == 1) {//to dealt with super case if super candy explode
						matrixSize = 3;
					}
					// The flag is cleared when the sound plays and EnableWrapBlastSound is started
					// by name, so further wrap blasts stay silent while the flag is false.
					if (WrapBlastSoundCheck) {
						StartCoroutine(PlayClip(GamePlaySounds.instance.WrapBlastClip));
						WrapBlastSoundCheck = false;
						StartCoroutine("EnableWrapBlastSound");
					}

					if (bombContainer.Contains(b._Candy)) {
					    bombContainer.Remove(b._Candy);
					}

					// Particles and the 0.1 s pause happen only for a full-size blast with delay.
					if (delay && matrixSize == 5) {
						string no = b._Candy.name.Substring(6, 1);
						string soda_blast_Name = "soda_blast_";
						// Below 6 the full soda_blast_ effect plays, and from 6 to 29 the
						// soda_blast_low_ one. From 30 on, the full effect plays only every
						// (Bombcount / 7)-th blast; for example, Bombcount 35 gives a divisor of
						// 5, so BombcountAnim 0, 5 and 10 spawn one. The x and y position is
						// scaled by aspectDiff.
						if(Bombcount < 30){
							if(Bombcount > 5){
								soda_blast_Name = "soda_blast_low_";
							}
							Transform wrapBlastParticle = ParticleSpawner.ParticlePool.Spawn(soda_blast_Name + "" + no);
							wrapBlastParticle.position = new Vector3(b._Block.transform.position.x * aspectDiff,  b._Block.transform.position.y * aspectDiff, -1.55f);
						}else{
							if(BombcountAnim % (Bombcount/7) == 0){
								Transform wrapBlastParticle = ParticleSpawner.ParticlePool.Spawn(soda_blast_Name + "" + no);
								wrapBlastParticle.position = new Vector3(b._Block.transform.position.x * aspectDiff,  b._Block.transform.position.y * aspectDiff, -1.55f);
							}
						}
					    yield return new WaitForSeconds(0.1f);
						// BombcountAnim advances once per delayed full blast, which drives the
						// thinning above.
						BombcountAnim++;
					}

				// This null check covers only the next assignment; the loop below runs either way.
				if (b._Candy != null)
				isCandyPowerCase = int.Parse(b._Candy.tag);
					// The mark on b's candy is dropped the same way as in the stripe cases, and
					// the square comes from GetSquareMatrix with both flags true.
					foreach (BlockManager block in GetSquareMatrix(b, matrixSize, true, true)) {
						if (isCandyPowerCaseBlock.Contains(b) && isCandyPowerCase == 3) {//to prevent one candy to destring twice
						}
						else {
							destroyedObject.Remove(b._Candy);
						}

						// Only blocks holding a candy are awaited. For an empty block the nested
						// call ends at the guard at once, so not waiting changes nothing.
						if (block._Candy != null) {
							yield return StartCoroutine(DestroyThisCandy(block, specialCase, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, specialCase, true));
						}
						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					yield break;

				case 4://color bomb power up
					// Colour bomb: it is counted, feeds the on-fire bar, and updates the counters;
					// its score depends on how many blocks it hits.
					chocolateCounter++;
                    onFireBarFill(4, b);
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
					bool SpreadJamchangedSprite = false;
					List<BlockManager> bList = new List<BlockManager>();

				isCandyPowerCase = int.Parse(b._Candy.tag);
					// The particle origin sits 1 unit in front of the bomb.
					Vector3 butterfliesGenerarion = new Vector3(
							b._Candy.transform.position.x,
							b._Candy.transform.position.y,
							b._Candy.transform.position.z - 1f
					);

					if (delay) {
						tk2dSprite t = b._Candy.GetComponent<tk2dSprite>();
						// Unless the sprite is butterflyMain, the name is rebuilt as
						// Candy_<digit>,Chocolate from the sprite's seventh character. The
						// rainbow_blast_ particle and the later Substring(6, 1) reads then use the
						// sprite's colour.
						if (t.CurrentSprite.name != "butterflyMain") {
							b._Candy.name = "Candy_" + t.CurrentSprite.name.Substring(6, 1) + ",Chocolate";
						}
						Transform ParticleChoco = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_" + b._Candy.name.Substring(6, 1));
						ParticleChoco.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - 0.21f);
					}

					// GetAllSameTypedObject supplies the targets. If any target is a CARAMEL_1
					// block with JamObj, SpreadJamchangedSprite is set for the whole list. With
					// delay, each target also gets a dot particle that SlerpTest1 moves from the
					// bomb to that target's candy.
					foreach (BlockManager block in GetAllSameTypedObject(b)) {
						if (block._BlockType == BlockType.CARAMEL_1 && block._BlockInnerSprite.gameObject.transform.parent.Find("JamObj")) {
								SpreadJamchangedSprite = true;
						}
						if (delay) {
							Transform butterflyParticle = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_dots_" + block._Candy.name.Substring(6, 1));
							butterflyParticle.transform.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - 0.011f);
							butterflyParticle.gameObject.AddComponent<SlerpTest1>().startAnimation(butterflyParticle.transform.position, new Vector3(block._Candy.transform.position.x, block._Candy.transform.position.y, (butterflyParticle.transform.position).z));
						}
						bList.Add(block);
					}

					// Score is 100 per target, doubled with a tear gift or while on fire; for
					// example, 6 targets give 600 or 1200.
					if(fromTearGift || onfireStartForScore){
						AddScore(100 * bList.Count*2, b._Block.position, b._Candy.name.Substring(6, 1));
					}else{
						AddScore(100 * bList.Count, b._Block.position, b._Candy.name.Substring(6, 1));
					}

					if (delay) {
						// The 1.2 s wait falls after all dot particles are launched and before any
						// target is destroyed.
						yield return new WaitForSeconds(1.2f);
					}

					//if candy type is caramel
					foreach (BlockManager block in bList) {
						// Once the flag is set, every CARAMEL_1 target spreads jam, not only the
						// one that set it.
						if (SpreadJamchangedSprite){
							if(block._BlockType == BlockType.CARAMEL_1){
								StartCoroutine(SpreadJam(null,block,true));
							}
						}

						if (isCandyPowerCaseBlock.Contains(b) && isCandyPowerCase == 4) {//to prevent one candy to destring twice
						}
						else {
							destroyedObject.Remove(b._Candy);
						}
						if (delay) {
							yield return StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, 0, true));
						}
						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					
					yield break;
				case 5:
					// Tag 5: the candy's first child is removed from allBombCounter and destroyed,
					// then the block is cleared as in case 0, without particles or collect
					// animation.
					GameObject counter = b._Candy.transform.GetChild(0).transform.gameObject;
					allBombCounter.Remove(counter);
					Destroy(counter);
					
					b._Candy = null;
					if (b._BlockType == BlockType.CARAMEL) {
						b._BlockType = BlockType.NORMAL_CARAMEL;
					}
					else if (b._BlockType == BlockType.HONEY) {
						b._BlockType = BlockType.HONEY_TO_NORMAL;
					}
					else if (b._BlockType == BlockType.CARAMEL_1) {
						b._BlockType = BlockType.CARAMEL_TO_NORMAL;
					}

					if (_Candy != null) {
						StartCoroutine(RecycleThisCandy(_Candy));//reset removed candy 
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					yield break;
				case 8://Jelly
						// Tag 8 is handled entirely by case8.
						case8(b, _Candy);
						yield break;

                    case 31:
                    case 34://egg chocolate
                        // Collectibles: collectibleCounter grows and the score is 10000 for tag 34
                        // or 5000 for tag 31.
                        collectibleCounter++;
						if(b._Candy.tag == "34"){
					     	AddScore(10000, new Vector3());
						}else{
							AddScore(5000, new Vector3());
					    }
						// When orderNo contains 42 or 54, the candy is hidden, rockcollectAnim
						// gets its sprite id, the object is deactivated, and clearing waits 0.5 s.
						if (orderNo.Contains(42) || orderNo.Contains(54)) {
                            b._Candy.GetComponent<Renderer>().enabled = false;

                            tk2dSprite CandySprite = b._Candy.GetComponent<tk2dSprite>();
                            StartCoroutine(rockcollectAnim(b, CandySprite.spriteId));
                            b._Candy.SetActive(false);
                            yield return new WaitForSeconds(0.5f);
                        }
                        b._Candy = null;
                        if (b._BlockType == BlockType.CARAMEL) {
                            b._BlockType = BlockType.NORMAL_CARAMEL;
                        } else if (b._BlockType == BlockType.HONEY) {
                            b._BlockType = BlockType.HONEY_TO_NORMAL;
                        } else if (b._BlockType == BlockType.CARAMEL_1) {
                            b._BlockType = BlockType.CARAMEL_TO_NORMAL;
                        }

                        if (_Candy != null) {
                            StartCoroutine(RecycleThisCandy(_Candy));
                        }
                        if (!affectedColumns.Contains(b._ColumnID)) {
                            affectedColumns.Add(b._ColumnID);
                        }
                        yield break;

                   	case 35://rubikcube
						// The name is cut at its first comma, so Candy_2,X becomes Candy_2, before
						// recycling. The name must contain a comma, because String.Remove with a
						// start of -1 throws.
						b._Candy.name = b._Candy.name.Remove(b._Candy.name.IndexOf(','));
						b._Candy = null;
						if (b._BlockType == BlockType.CARAMEL) {
							b._BlockType = BlockType.NORMAL_CARAMEL;
						}
						else if (b._BlockType == BlockType.HONEY) {
							b._BlockType = BlockType.HONEY_TO_NORMAL;
						}
						else if (b._BlockType == BlockType.CARAMEL_1) {
							b._BlockType = BlockType.CARAMEL_TO_NORMAL;
						}
						
						if (_Candy != null) {
							StartCoroutine(RecycleThisCandy(_Candy));
						}
						if (!affectedColumns.Contains(b._ColumnID)) {
							affectedColumns.Add(b._ColumnID);
						}
						yield break;

                    case 33://gems Generate Candies
						// Tag 33 leaves the candy and its block unchanged.
						yield break;

					case 6:
						GameObject counter1 = b._Candy.transform.GetChild(0).transform.gameObject;
						// Tag 6: the first child is destroyed, extraTime is parsed and added to
						// timeCounter, and the moves text is redrawn from timeCounter.
						Destroy(counter1);
						timeCounter = timeCounter + int.Parse (extraTime);
						GamePlayUI.instance.updateMovesCountText (timeCounter);
						
						b._Candy = null;
						if (b._BlockType == BlockType.CARAMEL) {
							b._BlockType = BlockType.NORMAL_CARAMEL;
						}
						else if (b._BlockType == BlockType.HONEY) {
							b._BlockType = BlockType.HONEY_TO_NORMAL;
						}
						else if (b._BlockType == BlockType.CARAMEL_1) {
							b._BlockType = BlockType.CARAMEL_TO_NORMAL;
						}
						
						if (_Candy != null) {
							StartCoroutine(RecycleThisCandy(_Candy));
						}
						if (!affectedColumns.Contains(b._ColumnID)) {
							affectedColumns.Add(b._ColumnID);
						}
						yield break;
				case 7:
						// The counter's first character is dropped before parsing, so +3 yields 3.
						// The candy also scores 750.
						string cont = b._Candy.transform.Find("counter").gameObject.GetComponent<TextMesh>().text;
						cont = cont.Substring(1);
						ScoreOld(750, b._Block.position, b._Candy.name.Substring(6, 1));
						// The candy's "+N" adds N moves, shown as MoveIncrease shows the moves it adds.
						GamePlayUI.instance.moveCount += int.Parse(cont);
						GamePlayUI.instance.txtMoves.text = GamePlayUI.instance.moveCount.ToString();

						b._Candy = null;
						if (b._BlockType == BlockType.CARAMEL) {
							b._BlockType = BlockType.NORMAL_CARAMEL;
						}
						else if (b._BlockType == BlockType.HONEY) {
							b._BlockType = BlockType.HONEY_TO_NORMAL;
						}
						else if (b._BlockType == BlockType.CARAMEL_1) {
							b._BlockType = BlockType.CARAMEL_TO_NORMAL;
						}

						if (_Candy != null) {
							StartCoroutine(RecycleThisCandy(_Candy));
						}
						if (!affectedColumns.Contains(b._ColumnID)) {
							affectedColumns.Add(b._ColumnID);
						}
						yield break;
				case 12://special gift
					// Special gift: the main TextMesh counts hits down. For example, 2 becomes 1
					// with no other effect, while 1 becomes 0 and the counter is destroyed. Then,
					// once per candy, giftBoxShake is triggered and the candy joins
					// generateSurprisePower. The candy stays on its block in every path.
					if (b._Candy.transform.Find("main") != null) {
						GameObject counter2 = b._Candy.transform.Find("main").transform.gameObject;
						TextMesh tm = counter2.GetComponent<TextMesh>();
						tm.text = (int.Parse(tm.text) - 1).ToString();

						if (int.Parse(tm.text) <= 0) {
							Destroy(counter2);
							if (!generateSurprisePower.Contains(b._Candy)) {

								(b._Candy.transform.Find("Candy_" + b._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe").GetComponent<Animator>()).SetTrigger("giftBoxShake");

								generateSurprisePower.Add(b._Candy);
							}
						}
					}
					else if(!generateSurprisePower.Contains(b._Candy)) {
						(b._Candy.transform.Find("Candy_" + b._Candy.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe").GetComponent<Animator>()).SetTrigger("giftBoxShake");
						// A gift without a main counter shakes and is queued on its first hit.
						generateSurprisePower.Add(b._Candy);
					}
					yield break;

				case 14://key
					// Key: it is counted and scores 500. When objectives[2] is set, the icon of
					// each order-23 objective gets a punch-scale that calls resetTransforms on
					// completion.
					keyCounter++; //used for objective unlock key 
					ScoreOld(500, b._Block.position, b._Candy.name.Substring(6, 1));
					if (objectives[2]) {
						for (int i = 0; i < orderNo.Count; i++) {
							if (orderNo[i] == 23) {
								Transform objTransform23 = ObjectiveRootContainer.Find("img-gameobjective-23").Find("img-objective");
								iTween.PunchScale(objTransform23.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f , "time", 0.5f, "delay", 0.45f, "oncompletetarget", this.gameObject,"oncomplete", "resetTransforms", "oncompleteparams",objTransform23.gameObject));
							}
						}
					}

					//lock break
					GameObject lockk = null;
					// 9999 is a start value above any lock count. Among locks whose name shares
					// the candy's first seven characters (Candy_ plus the digit), the one with the
					// lowest positive hide count is chosen.
					int finalCount = 9999;
					foreach(GameObject go in LockContainer) {
						if(b._Candy.name.Substring(0,7).Equals(go.name.Substring(0,7))){
							TextMesh hideCounter = go.transform.Find("hide").GetComponent<TextMesh>();
							if(hideCounter != null && int.Parse(hideCounter.text) > 0) {
								int count = int.Parse(hideCounter.text);
								if(count < finalCount) {
									finalCount = count;
									lockk = go;
								}
							}
						}
					}
					// The chosen lock is decremented only if its full name equals the candy's. At
					// 0 or below it enters locksReadyToBlast once.
					if(lockk != null && lockk.name.Equals(b._Candy.name)) {
						//lockk is same candy
						TextMesh hideCounter = lockk.transform.Find("hide").GetComponent<TextMesh>();
						if(hideCounter != null) {
							hideCounter.text = (int.Parse (hideCounter.text) - 1).ToString ();
							if (int.Parse(hideCounter.text) <= 0 && !locksReadyToBlast.Contains(lockk)) {
								locksReadyToBlast.Add(lockk);
							}
						}
					}

					b._Candy = null;
					if (b._BlockType == BlockType.CARAMEL) {
						b._BlockType = BlockType.NORMAL_CARAMEL;
					}
					else if (b._BlockType == BlockType.HONEY) {
						b._BlockType = BlockType.HONEY_TO_NORMAL;
					}
					else if (b._BlockType == BlockType.CARAMEL_1) {
						b._BlockType = BlockType.CARAMEL_TO_NORMAL;
					}

					if (_Candy != null) {
						StartCoroutine(RecycleThisCandy(_Candy));
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					yield break;

					case 16://ice
						if (b._Candy != null) {
							// Ice: both references are the same object here. Its renderer is
							// turned back on before the candy is recycled.
							b._Candy.GetComponent<Renderer>().enabled = true;
						}
						if (_Candy != null) {
							_Candy.GetComponent<Renderer>().enabled = true;
						}

						b._Candy = null;
						if (b._BlockType == BlockType.CARAMEL) {
							b._BlockType = BlockType.NORMAL_CARAMEL;
						}
						else if (b._BlockType == BlockType.HONEY) {
							b._BlockType = BlockType.HONEY_TO_NORMAL;
						}
						else if (b._BlockType == BlockType.CARAMEL_1) {
							b._BlockType = BlockType.CARAMEL_TO_NORMAL;
						}

						if (_Candy != null) {
							StartCoroutine(RecycleThisCandy(_Candy));
						}
						if (!affectedColumns.Contains(b._ColumnID)) {
							affectedColumns.Add(b._ColumnID);
						}
						yield break;
				case 17://nuts
					// Nuts: 750 points with no colour digit, then a plain clear.
					ScoreOld(750, b._Block.position);

					b._Candy = null;
					if (b._BlockType == BlockType.CARAMEL) {
						b._BlockType = BlockType.NORMAL_CARAMEL;
					}
					else if (b._BlockType == BlockType.HONEY) {
						b._BlockType = BlockType.HONEY_TO_NORMAL;
					}
					else if (b._BlockType == BlockType.CARAMEL_1) {
						b._BlockType = BlockType.CARAMEL_TO_NORMAL;
					}

					if (_Candy != null) {
						StartCoroutine(RecycleThisCandy(_Candy));
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					yield break;
				
				case 20://clock
					// Clock: it scores 250, then destroys the line GetEntireLineByBlock returns
					// for code 6. The mark on b's candy is always dropped here, with no
					// isCandyPowerCaseBlock check.
					ScoreOld(250, b._Block.position, b._Candy.name.Substring(6, 1));
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
					foreach (BlockManager block in GetEntireLineByBlock(b, 6)) {
						destroyedObject.Remove(b._Candy);
						if (delay) {
							yield return StartCoroutine(DestroyThisCandy(block, specialCase, true));
						}
						else {
							StartCoroutine(DestroyThisCandy(block, specialCase, true));
						}

						if (!affectedColumns.Contains(block._ColumnID)) {
							affectedColumns.Add(block._ColumnID);
						}
					}
					yield break;

				case 21://gifttypeB
					// Gift type B only bumps objBCounter before a plain clear; case 22 does the
					// same with objACounter.
					objBCounter++;

					b._Candy = null;
					if (b._BlockType == BlockType.CARAMEL) {
						b._BlockType = BlockType.NORMAL_CARAMEL;
					} else if (b._BlockType == BlockType.HONEY) {
						b._BlockType = BlockType.HONEY_TO_NORMAL;
					} else if (b._BlockType == BlockType.CARAMEL_1) {
						b._BlockType = BlockType.CARAMEL_TO_NORMAL;
					}

					if (_Candy != null) {
						StartCoroutine(RecycleThisCandy(_Candy));
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					yield break;

				case 22://gifttypeA
					objACounter++;
					b._Candy = null;
					if (b._BlockType == BlockType.CARAMEL) {
						b._BlockType = BlockType.NORMAL_CARAMEL;
					}
					else if (b._BlockType == BlockType.HONEY) {
						b._BlockType = BlockType.HONEY_TO_NORMAL;
					}
					else if (b._BlockType == BlockType.CARAMEL_1) {
						b._BlockType = BlockType.CARAMEL_TO_NORMAL;
					}

					if (_Candy != null) {
						StartCoroutine(RecycleThisCandy(_Candy));
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					yield break;
				case 23://giftcandyD
					// Tag 23 queues the block in objectDList and leaves the candy in place.
					objectDList.Add(b);
					yield break;

				case 24://ItemCake
					// Cake: counted and scored 100. The object gets a new colour from
					// getCandyAsPerProb before it is recycled.
					UpdateCandyCounter(b, false);
					UpdateNewCandyCounter(b, false);
				    ScoreOld(100, b._Block.position, b._Candy.name.Substring(6, 1));
					b._Candy = null;
					if (b._BlockType == BlockType.CARAMEL) {
						b._BlockType = BlockType.NORMAL_CARAMEL;
					}
					else if (b._BlockType == BlockType.HONEY) {
						b._BlockType = BlockType.HONEY_TO_NORMAL;
					}
					else if (b._BlockType == BlockType.CARAMEL_1) {
						b._BlockType = BlockType.CARAMEL_TO_NORMAL;
					}

					if (_Candy != null) {
						changeCandyColor(_Candy, getCandyAsPerProb(), true);
						StartCoroutine(RecycleThisCandy(_Candy));
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					yield break;
				case 25://packObj
					bool isDone = false;
					Transform ppChild = b._Candy.transform.Find("main");
					// Party pack: it acts only with a main counter and a block type value from 42
					// to 51. isDone is local and false on entry, so the inner block runs once per
					// call.
					if (ppChild != null && b._BlockType > 41 && b._BlockType < 52) {
						Transform tot = b._Candy.transform.Find("total");
						EasyFontTextMesh str1 = ppChild.gameObject.GetComponent<EasyFontTextMesh>();
						EasyFontTextMesh str2 = tot.gameObject.GetComponent<EasyFontTextMesh>();
						int cnt1 = int.Parse(str1.text);
						int cnt2 = int.Parse(str2.text);
						if (!isDone) {
							isDone = true;
							cnt1--;
							// cnt2 / 2 is integer division, so a total of 5 gives 2. When the
							// count drops to 2, the sprite switches to the open pack and spleshObj
							// is replaced by a gift open prefab.
							if (cnt1 == Mathf.Floor(cnt2 / 2)) {
								b._Candy.GetComponent<tk2dSprite>().SetSprite("party-pack-open");
								Destroy(b._Candy.transform.Find("spleshObj").gameObject);
								GameObject anim = StackManager.Instance.SpawnPrefabFromResources("GamePlay/gift open", true);
								anim.transform.SetParent(b._Candy.transform);
								anim.name = "spleshObj";
								anim.transform.localPosition = new Vector3(0.2f, -0.25f, -1f);
							}
							str1.text = cnt1.ToString();
							// At 0 the counter hides and the candy joins generatePartypack once;
							// the candy is never cleared in this case.
							if (cnt1 == 0) {
								ppChild.gameObject.SetActive(false);
								if (!generatePartypack.Contains(b._Candy)) {
									generatePartypack.Add(b._Candy);
								}
							}
						}
					}

					yield break;
				case 27:
					// Tag 27: a 3 by 3 wrap blast. The score doubles only with a tear gift, not
					// while on fire, and the mark on b's candy is always dropped.
					wrapCounter++;

						if(fromTearGift){
							ScoreOld(500, b._Block.position, b._Candy.name.Substring(6, 1));
						}else{
							ScoreOld(250, b._Block.position, b._Candy.name.Substring(6, 1));
						}
						
						UpdateCandyCounter(b, false);
						UpdateNewCandyCounter(b, false);

						if (WrapBlastSoundCheck) {
							StartCoroutine(PlayClip(GamePlaySounds.instance.WrapBlastClip));
							WrapBlastSoundCheck = false;
							StartCoroutine("EnableWrapBlastSound");
						}
						foreach (BlockManager block in GetSquareMatrix(b, 3, true, true)) {
							destroyedObject.Remove(b._Candy);
							if (delay) {
								yield return StartCoroutine(DestroyThisCandy(block,specialCase, true));
							}
							else {
								StartCoroutine(DestroyThisCandy(block,specialCase, true));
							}
							if (!affectedColumns.Contains(block._ColumnID)) {
								affectedColumns.Add(block._ColumnID);
							}
						}
						yield break;
				case 28:
						// Tag 28: scored and counted like a cake, then recoloured and recycled.
						ScoreOld(250, b._Block.position, b._Candy.name.Substring(6, 1));
						UpdateCandyCounter(b, false);
						UpdateNewCandyCounter(b, false);
						
						b._Candy = null;
						if (b._BlockType == BlockType.CARAMEL) {
							b._BlockType = BlockType.NORMAL_CARAMEL;
						}
						else if (b._BlockType == BlockType.HONEY) {
							b._BlockType = BlockType.HONEY_TO_NORMAL;
						}
						else if (b._BlockType == BlockType.CARAMEL_1) {
							b._BlockType = BlockType.CARAMEL_TO_NORMAL;
						}

						if (_Candy != null) {
							changeCandyColor(_Candy, getCandyAsPerProb(), true);
							StartCoroutine(RecycleThisCandy(_Candy));
						}
						if (!affectedColumns.Contains(b._ColumnID)) {
							affectedColumns.Add(b._ColumnID);
						}
						yield break;
				case 29://holi
				case 30:


				// Holi tags 29 and 30: the scale is reset to 1, the block is set straight to
				// CARAMEL_1 instead of stepped down, and CheckAllAffectedColumns is started at
				// once.
				b._Candy.GetComponent<tk2dSprite>().scale = new Vector3(1f,1f,1f);
					b._Candy = null;
					b._BlockType = BlockType.CARAMEL_1;
					if (_Candy != null) {
						StartCoroutine(RecycleThisCandy(_Candy));
					}
					if (!affectedColumns.Contains(b._ColumnID)) {
						affectedColumns.Add(b._ColumnID);
					}
					StartCoroutine(CheckAllAffectedColumns(false));
					yield break;
				//towaf candy
				case 39:
				// Tag 39 is the only case that leaves the switch, so it alone reaches the list
				// below.
				break;
				default:
				yield break;

			}
				// The candy stays on its block and is added to spreadPlusDestroy once.
				if (!spreadPlusDestroy.Contains(b._Candy)) {
					spreadPlusDestroy.Add(b._Candy);
				}
			}
		}
	}
}
