/*
 * Animates collected candies from board cells to order objective icons or to a boss character,
 * then refreshes the remaining-count labels when each one lands. collectAnim and rockcollectAnim
 * spawn a pooled copy of the candy and start its motion with the SlerpTest components or iTween.
 * They pass a collectCandyComplete record (clone, target transform, block copy) on to completion
 * handlers such as destroyCollectCandy or destroyCollectBossCandy. Those handlers update counters,
 * refresh labels through delayCall/delayCall2 and updateTxt, play hit sounds, and then destroy or
 * despawn the clone. The shared field speedCount is written by collectAnim and read later by
 * resetIt and ScaleDownCandy, so they use whatever value the latest collect left behind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GamePlay : MonoBehaviour {

	/// <summary>
	/// Sends one board candy either to its order icon (when objectives[2] is set) or to the boss.
	/// With RainbowAnim true, successive calls are staggered in time.
	/// </summary>
	private IEnumerator collectAnim(BlockManager b, bool RainbowAnim = false)
	{

		// The candy is handled only when its displayed sprite still carries the object's own name,
		// so a candy whose sprite was swapped away from its name is skipped.
		if(b._Candy != null && b._Candy.GetComponent<tk2dSprite>().CurrentSprite.name == b._Candy.name)//to stop the bomb to collect the item.
		{

			// "Candy_" is six characters, so index 6 holds the candy number, e.g. "Candy_3" gives
			// 3. A non-digit there makes int.Parse throw.
			int candyNo = int.Parse(b._Candy.name.Substring(6, 1));
			Vector3 candyPos = b._Candy.transform.position;
			StartCoroutine(PlayClip (GamePlaySounds.instance.collectableJellyObject, 0f));

			if(objectives[2]) {//order
				// orderNo holds the number minus one, so candy 3 is looked up as 2 and its icon is
				// "img-gameobjective-2".
				if (orderNo.Contains(candyNo - 1)) { // check whether collected candy is required or not
				
					// The copy captures the block's current field values, so the completion
					// handler gets the row, column and candy as they were at collection time.
					BlockManager temp_blk = new BlockManager(b._Block, b._Candy, b._RowID, b._ColumnID, b._BlockOuterSprite, b._BlockInnerSprite, b._BlockType);//only to let get this block as reference to update immediately	
					Transform ordObj = ObjectiveRootContainer.Find ("img-gameobjective-" + (candyNo - 1)).Find ("img-objective");
					GameObject candySmall = ParticleSpawner.ParticlePool.Spawn ("Candy_1_Anim").gameObject;//create a clone of  candy.				
					candySmall.transform.SetParent (transform);//set parent
					tk2dSprite CandySprite = candySmall.GetComponent<tk2dSprite> ();
					// Keeps the first six characters of the pooled clone's name and appends the
					// number, so the clone shows the same candy sprite as the board piece, e.g.
					// "Candy_" + 3.
					CandySprite.spriteId = CandySprite.GetSpriteIdByName (CandySprite.name.Substring (0, 6) + candyNo.ToString ());

					candySmall.transform.position = new Vector3 (candyPos.x, candyPos.y, -1);
					CandySprite.color = new Color (1, 1, 1, 1);
					ExtentionMenthods.SetLayerRecursively (candySmall, 9);//9 is the game play layer number
					// The destination reuses the clone's own z, so the flight happens only in x
					// and y.
					Vector3 dest = new Vector3 (ordObj.position.x, ordObj.position.y, candySmall.transform.position.z);
              
					// Shared field: resetIt later waits twice this value, i.e. 22 seconds after an
					// order collect.
					speedCount = 1.1f*10;
					if(RainbowAnim)
					{
						// Each rainbow collect waits 0.05 s longer than the previous one. Once the
						// delay has passed 1 (reaching 1.05), the next call restarts it at 0,
						// giving the sequence 0.05, 0.10, …, 1.05, 0, 0.05.
						CandyCollectDelay = (CandyCollectDelay > 1f) ? 0f : CandyCollectDelay + 0.05f;
					}else
					{
						// A non-rainbow collect flies at once and restarts the stagger for the
						// next rainbow run.
						CandyCollectDelay = 0;
					}
					// The mover receives its delay before startAnimation. The record passed in
					// carries the clone, the icon and the block copy to the completion handler.
					candySmall.AddComponent<SlerpTest61>();
					candySmall.GetComponent<SlerpTest61>().delay = CandyCollectDelay;
					candySmall.GetComponent<SlerpTest61>().startAnimation(candySmall.transform.position,dest,new collectCandyComplete(candySmall, ordObj, temp_blk, 0, null, null));


					// The splash appears on the icon 0.7 s after launch, independent of the flight
					// delay set above.
					StartCoroutine(onTrail_target_splash(ordObj, 0.7f));

				}
			} else {//mole boss2


				// Boss mode compares the plain candy number, not number minus one as in order
				// mode.
				if (ColorToDisplayForBoss.Contains(candyNo)){//to show only the ones that are shown for the current level.

					// Each boss candy removes 200 / bossHealthCount; with bossHealthCount 40 every
					// candy adds 5 to the running total.
					float temp=(200f/bossHealthCount);
					TotalReducedMoleHealth+=temp;

					//collect into boss lol =O
					int _boss_Hit=5;

					// Every boss candy adds a fixed 5 points at the origin with the "-1" label
					// argument.
					AddScore(_boss_Hit, new Vector3(0,0,0), "-1", 0);


					BlockManager temp_blk = new BlockManager(b._Block, b._Candy, b._RowID, b._ColumnID, b._BlockOuterSprite, b._BlockInnerSprite, b._BlockType);//only to let get this block as reference to update immediately	
					Transform ordObj = GamePlayUI.instance.BossCharacter.transform;
					// The plain pooled "Candy_1" is used here because destroyCollectBossCandy
					// returns it to the pool with Despawn rather than destroying it.
					GameObject candySmall = ParticleSpawner.ParticlePool.Spawn ("Candy_1").gameObject;//create a clone of  candy.		

					var meshRenderer = candySmall.GetComponent<MeshRenderer>();
					// Raised while flying; destroyCollectBossCandy puts it back to 0 before
					// despawning.
					meshRenderer.sortingOrder = 2;

					tk2dSprite CandySprite = candySmall.GetComponent<tk2dSprite> ();
					CandySprite.spriteId = CandySprite.GetSpriteIdByName (CandySprite.name.Substring (0, 6) + candyNo.ToString ());

					candySmall.layer = 9;//to make the colour candy in gameplay when it has been converted to Boss 1 candy
					// The "Candy_N" name lets destroyCollectBossCandy read the digit at index 6 to
					// choose the matching splash prefab.
					candySmall.name = "Candy_" + candyNo + string.Empty;					

					candySmall.transform.position = new Vector3 (candyPos.x, candyPos.y, ordObj.localPosition.z + 7.5f);

					// Overrides the z just set from the boss position, so the clone ends up at
					// local z -9.
					candySmall.transform.localPosition = new Vector3(candySmall.transform.localPosition.x, candySmall.transform.localPosition.y, -9.0f);
					CandySprite.color = new Color (1, 1, 1, 1);

					SetLayerRecursively(candySmall, 9);//To make the Collider Active while the candy is moving towards the object.
					// This one duration drives the scale tween, the landscape path and
					// reduceMoleHealth, so they finish together.
					speedCount = 1.2f;
					// Only the first boss controller found plays its dizziness reaction.
					if (Boss1AnimationController.instance != null) {
						StartCoroutine (Boss1AnimationController.instance.Boss1_Hit_Dizziness ());
					} else if (Boss2AnimationController.instance != null) {
						StartCoroutine (Boss2AnimationController.instance.Boss2_Hit_Dizziness ());
					} else if (Boss3AnimationController.instance != null) {
						StartCoroutine (Boss3AnimationController.instance.Boss3_Hit_Dizziness ());
					}
					// The clone shrinks to half size over the flight. On completion iTween calls
					// destroyCollectBossCandy on this GamePlay object with the record.
					iTween.ScaleTo(candySmall, iTween.Hash("x", 0.5f, "y", 0.5f, "time", speedCount, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "destroyCollectBossCandy", "oncompleteparams", new collectCandyComplete(candySmall, ordObj, temp_blk, 0, null, null)));//down above only
					// Landscape-left follows a three-point path around the boss. Other
					// orientations glide with SlerpTest6 to a point 0.3 left of and 1.2 above the
					// boss.
					if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
					{
						Vector3 Dest1 = new Vector3 (ordObj.position.x, ordObj.position.y-2, candySmall.transform.position.z);
						Vector3 Dest2 = new Vector3 (ordObj.position.x-1.5f, ordObj.position.y, candySmall.transform.position.z);
						Vector3 Dest3 = new Vector3 (ordObj.position.x-0.35f, ordObj.position.y+1.6f, candySmall.transform.position.z);
						iTween.MoveTo(candySmall, iTween.Hash("path", new Vector3[]{Dest1, Dest2, Dest3}, "time", speedCount, "easeType", iTween.EaseType.linear));
					}else
					{
						candySmall.AddComponent<SlerpTest6>().startAnimation(candySmall.transform.position,new Vector3 (ordObj.position.x-0.3f, ordObj.position.y+1.2f, ordObj.position.z  ),0);
					}

                    // Waiting here means the coroutine ends only after the health reduction for
                    // this hit has played out.
                    yield return StartCoroutine (reduceMoleHealth (temp, speedCount));

				}
			}
		}
	}
		
	/// <summary>
	/// Spawns the pooled splash at the target's x and y after the given delay, at a fixed z of -6
	/// under this object.
	/// </summary>
	IEnumerator onTrail_target_splash(Transform traget,float delay = 0){
		yield return new WaitForSeconds (delay);
		GameObject trail_target_splash = ParticleSpawner.ParticlePool.Spawn ("trail_target_splash 1").gameObject;
		SetLayerRecursively (trail_target_splash, 9);
		trail_target_splash.transform.SetParent (transform);
		trail_target_splash.transform.position = new Vector3 (traget.position.x, traget.position.y, -6.0f);
	}


	/// <summary>
	/// Collects a rock candy into objective 42 or 54. Unlike collectAnim, the sprite id comes from
	/// the caller rather than being derived from the name.
	/// </summary>
	private IEnumerator rockcollectAnim(BlockManager b,int candySpriteID)
	{

		if (b._Candy != null)
		{

			int candyNo = int.Parse (b._Candy.name.Substring (6, 1));
			string name = b._Candy.name;
			Vector3 candyPos = b._Candy.transform.position;

			if (objectives [2]) {//order
				// Only these two objective ids are served. When both are present, 42 wins because
				// it is tested first below.
				if (orderNo.Contains (42) || orderNo.Contains (54)) { // check whether collected candy is required or not
					BlockManager temp_blk = new BlockManager (b._Block, b._Candy, b._RowID, b._ColumnID, b._BlockOuterSprite, b._BlockInnerSprite, b._BlockType);//only to let get this block as reference to update immediately	
					Transform ordObj = null;
					if (orderNo.Contains (42)) {
						ordObj = ObjectiveRootContainer.Find ("img-gameobjective-42").Find ("img-objective");
					} else {
						ordObj = ObjectiveRootContainer.Find ("img-gameobjective-54").Find ("img-objective");
					}
					GameObject candySmall = ParticleSpawner.ParticlePool.Spawn ("Candy_1").gameObject;//create a clone of  candy.				
					candySmall.transform.SetParent (transform);//set parent

					tk2dSprite CandySprite = candySmall.GetComponent<tk2dSprite> ();
					CandySprite.spriteId = candySpriteID;

					candySmall.transform.position = new Vector3 (candyPos.x, candyPos.y, -6.65f);
					CandySprite.color = new Color (1, 1, 1, 1);
					ExtentionMenthods.SetLayerRecursively (candySmall, 9);//9 is the game play layer number
					StartCoroutine (PlayClip (GamePlaySounds.instance.GumBallCollectUp, 0.5f));

					candySmall.GetComponent<Animator> ().enabled = false;

					// After this pause, the clone scales up to 1.5 over 0.5 s. A second tween
					// delayed by 0.5 s then scales it to 0.8 over 0.7 s, and its completion calls
					// destroyCollectCandy, about 1.2 s after the pause ends.
					yield return new WaitForSeconds (0.3f);
					// Scale up animation
					iTween.ScaleTo (candySmall, iTween.Hash ("x", 1.5f, "y", 1.5f, "z", 1f, "time", 0.5f, "easeType", iTween.EaseType.easeOutSine,"ignoretimescale",false));

					// Scale down animation
					iTween.ScaleTo (candySmall, iTween.Hash ("delay", 0.5f, "x", 0.8f, "y", 0.8f, "z", 1f, "time", 0.7f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", gameObject, "oncomplete", "destroyCollectCandy", "oncompleteparams", new collectCandyComplete (candySmall, ordObj, temp_blk, 0, null, null),"ignoretimescale",false));//scale up and down

					// Move small candy to objective root container
					candySmall.AddComponent<SlerpTest5>().startAnimation(candySmall.transform.position,new Vector3 (ordObj.position.x, ordObj.position.y, candySmall.transform.position.z  ),0);

					// The splash fires at 1 s, slightly before the scale-down tween completes.
					StartCoroutine(onTrail_target_splash(ordObj, 1f));

					Transform candyTrail = null;
					Transform candyTrail1 = null;
					// Tag "34" marks a two-part candy whose name holds two semicolon-separated
					// candy names; each part's digit at index 6 picks a trail prefab.
					if (b._Candy.tag == "34") {
						string[] tagArray = name.Split (';');
						// Picks which part gets the main trail: if the first part is 4, or is 2 or
						// 3 with a second part of 5, the second part's trail goes into candyTrail.
						// For example, "Candy_2;Candy_5" gives candyTrail from 5 and candyTrail1
						// from 2.
						if (tagArray [0].Substring (6, 1) == "4" || (tagArray [0].Substring (6, 1) == "2" && tagArray [1].Substring (6, 1) == "5") || (tagArray [0].Substring (6, 1) == "3" && tagArray [1].Substring (6, 1) == "5")) {
							candyTrail = ParticleSpawner.ParticlePool.Spawn ("rock_candy_trail_" + tagArray [1].Substring (6, 1), new Vector3 (10, 10, 0.03f), Quaternion.Euler (0, 0, 0), candySmall.transform);
							candyTrail1 = ParticleSpawner.ParticlePool.Spawn ("rock_candy_trail_" + tagArray [0].Substring (6, 1), new Vector3 (10, 10, 0.03f), Quaternion.Euler (0, 0, 0), candySmall.transform);
						} else {
							candyTrail = ParticleSpawner.ParticlePool.Spawn ("rock_candy_trail_" + tagArray [0].Substring (6, 1), new Vector3 (10, 10, 0.03f), Quaternion.Euler (0, 0, 0), candySmall.transform);
							candyTrail1 = ParticleSpawner.ParticlePool.Spawn ("rock_candy_trail_" + tagArray [1].Substring (6, 1), new Vector3 (10, 10, 0.03f), Quaternion.Euler (0, 0, 0), candySmall.transform);
						}
					} else {
						candyTrail = ParticleSpawner.ParticlePool.Spawn ("rock_candy_trail_" + candyNo, new Vector3 (10, 10, 0.03f), Quaternion.Euler (0, 0, 0), candySmall.transform);
					}
					// A single trail sits centred; with two trails they are offset by 0.1 to each
					// side in x.
					candyTrail.transform.localPosition = new Vector3 (0, 0, 0.03f);
					if (candyTrail1 != null) {
						candyTrail.transform.localPosition = new Vector3 (0.1f, 0, 0.03f);
						candyTrail1.transform.localPosition = new Vector3 (-0.1f, 0, 0.03f);
					}
					yield return new WaitForSeconds (0.05f);
				}
			}
		}
	}

	/// <summary>
	/// Waits twice speedCount as read when the wait starts (1.2 gives 2.4 s), then restores scale,
	/// rotation and white colour. The null check covers objects destroyed during the wait.
	/// </summary>
	private IEnumerator resetIt(GameObject go)
	{
		yield return new WaitForSeconds (speedCount*2);

		if (go != null) {
			go.transform.localScale = Vector3.one;
			go.transform.localEulerAngles = Vector3.zero;
			go.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Target of the iTween completion in ScaleDownCandy; it hands the object to resetIt.
	/// </summary>
	private void resetScale(GameObject go)
	{
		if (go != null) {
			StartCoroutine (resetIt (go));
		}
	}
	/// <summary>
	/// Over half of speedCount, shrinks the object to 0.7 and turns its z rotation back to 0, both
	/// ignoring the time scale. Completion then runs resetScale, which leads to resetIt.
	/// </summary>
	private void ScaleDownCandy(GameObject go)
	{
		if (go != null) {
			iTween.ScaleTo (go, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", speedCount / 2, "easeType", iTween.EaseType.linear, "ignoretimescale", true,"oncompletetarget", gameObject, "oncomplete", "resetScale","oncompleteparams",go));//up above only
			iTween.RotateTo (go, iTween.Hash ("z", 0f, "time", speedCount / 2, "easeType", iTween.EaseType.easeInOutSine, "ignoretimescale", true));
		}
	}

	/// <summary>
	/// One clip is shared as the hit sound by the landing handlers in this class.
	/// </summary>
	public AudioClip GetObjHitSound()
	{
		return GamePlaySounds.instance.collectPunch1;
	}

	/// <summary>
	/// After 0.55 s, plays the rabbit's objective-complete animation if a rabbit controller exists.
	/// </summary>
	IEnumerator GumBallObjectiveCompleteAnim(GameObject candySmall)
	{
		yield return new WaitForSeconds (0.55f);
		if (RabbitAnimationController.instance != null) {
			RabbitAnimationController.instance.RabbitObjectiveComplete ();
		}
	}

	/// <summary>
	/// Gum-ball landing handler: spins the coin icon when that child path exists, counts the ball
	/// in strawberryCounter and refreshes strawberryTxt from it.
	/// </summary>
	private void destroyCollectGumBall(collectCandyComplete ccc)
	{
		if (ObjectiveRootContainer.transform.Find ("img-gameobjective-52/img-objective/coin_objective/Coin_rotation_sprite")) {
			ObjectiveRootContainer.transform.Find ("img-gameobjective-52/img-objective/coin_objective/Coin_rotation_sprite").GetComponent<Animator> ().SetTrigger ("coin_Rotation");
		}
		strawberryCounter++;
		updateTxt (strawberryTxt, strawberryCounter);

		objectiveHitAnim(ccc.targetObj.parent);
		Destroy(ccc.candySmall.gameObject);
		StartCoroutine (PlayClip (GetObjHitSound (), 0f));
		iTween.PunchScale (ObjectiveRootContainer.parent.gameObject, iTween.Hash ("x", 0.05f, "y", -0.035f, "time", 1f, "delay", 0.25f));
	}

	/// <summary>
	/// Freezes the clone's Animator after 0.6 s, shrinks it to 0.7, and 0.1 s later tells the
	/// rabbit controller the objective is complete.
	/// </summary>
	IEnumerator RabbitObjectiveCompleteAnim(GameObject candySmall)
	{
		yield return new WaitForSeconds (0.6f);
		candySmall.GetComponent<Animator> ().enabled = false;
		iTween.ScaleTo (candySmall, iTween.Hash ("x", 0.7f, "y", 0.7f, "time", 0.55f, "ignoretimescale",false));//up above only

		yield return new WaitForSeconds (0.1f);
		if (RabbitAnimationController.instance != null) {
			RabbitAnimationController.instance.RabbitObjectiveComplete ();
		}
	}

	/// <summary>
	/// Fish landing handler: drops the eat effect at the clone's position and lowers ingCounter
	/// without going below zero.
	/// </summary>
	IEnumerator destroyCollectFish(collectCandyComplete ccc)
	{
		Transform rabbit_eat_drops=ParticleSpawner.ParticlePool.Spawn ("rabbit_eat_drops");
		rabbit_eat_drops.position=new Vector3(ccc.candySmall.transform.position.x, ccc.candySmall.transform.position.y, -8.5f);
		objectiveHitAnim(ccc.targetObj.parent);
		Destroy(ccc.candySmall.gameObject);
		StartCoroutine (PlayClip (GetObjHitSound (), 0f));

		if (ingCounter > 0)
			ingCounter--;
		if (ingTxt != null)
			ingTxt.text = ingCounter.ToString ();

		// When the last ingredient is in, the column check runs to completion before afterMove
		// starts, because both are yielded in order.
		if (ingCounter <= 0) {
			yield return StartCoroutine (CheckAllAffectedColumns (false));
			yield return StartCoroutine (afterMove (false, true));
		}
	}
	/// <summary>
	/// Boss candy landing handler. It returns the clone to the pool in its spawn state rather than
	/// destroying it.
	/// </summary>
	private void destroyCollectBossCandy(collectCandyComplete ccc)
	{
		string name = ccc.candySmall.name;

		// If the block copy still has a candy, the counters update and the label refreshes at once
		// from the display values. Otherwise the label refreshes from the counters 0.5 s later
		// using the clone's name.
		if(ccc.blk != null && ccc.blk._Candy != null) {
			UpdateNewCandyCounter(ccc.blk, true);
			StartCoroutine(delayCall(ccc.blk._Candy.name));
		} else {
			StartCoroutine(delayCall2(name));
		}

		hitbyuserCount--;

		if (ccc.targetObj != null) {
			// hitCount cycles 1 to 6 through rising hit sounds and resets after the sixth, so the
			// seventh hit plays the first clip again.
			hitCount++;
			if (hitCount == 1)
				StartCoroutine (PlayClip (GamePlaySounds.instance.ObjectHitToObject1, 0f));
			else if (hitCount == 2)
				StartCoroutine (PlayClip (GamePlaySounds.instance.ObjectHitToObject2, 0f));
			else if (hitCount == 3)
				StartCoroutine (PlayClip (GamePlaySounds.instance.ObjectHitToObject3, 0f));
			else if (hitCount == 4)
				StartCoroutine (PlayClip (GamePlaySounds.instance.ObjectHitToObject4, 0f));
			else if (hitCount == 5)
				StartCoroutine (PlayClip (GamePlaySounds.instance.ObjectHitToObject5, 0f));
			else if (hitCount == 6) {
				StartCoroutine (PlayClip (GamePlaySounds.instance.ObjectHitToObject6, 0f));
				hitCount = 0;
			}

			objectiveHitAnim (ccc.targetObj.parent);
		}

		// Each splash gets a z 0.001 lower than the last, so successive splashes never share a
		// depth.
		boss_hit_splash_z -= 0.001f;

		// Reads the digit from the "Candy_N" name set in collectAnim to choose the coloured
		// splash.
		Transform boss_hit_splash=ParticleSpawner.ParticlePool.Spawn("boss_hit_splash_"+ccc.candySmall.name.Substring (6, 1));

		boss_hit_splash.localPosition = new Vector3(ccc.candySmall.transform.localPosition.x, ccc.candySmall.transform.localPosition.y, boss_hit_splash_z);

		// Name, scale and sorting order go back to the pooled "Candy_1" defaults before Despawn,
		// so the next Spawn starts clean.
		ccc.candySmall.name = "Candy_1";
		ccc.candySmall.transform.localScale=new Vector3(1.0f, 1.0f, 1.0f);
		ccc.candySmall.GetComponent<MeshRenderer>().sortingOrder=0;

		StartCoroutine (resetIt (ccc.candySmall));
		ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
	}

	/// <summary>
	/// Order candy landing handler: updates the label, plays the hit sound, and triggers "ObjAnim"
	/// when the icon has an Animator. The clone is destroyed, not despawned.
	/// </summary>
	public void destroyCollectCandy (collectCandyComplete ccc)
    {
		string name = ccc.candySmall.name;

		if(ccc.blk != null && ccc.blk._Candy != null) {
			UpdateNewCandyCounter(ccc.blk, true);
			StartCoroutine(delayCall(ccc.blk._Candy.name));
		} else {
			StartCoroutine(delayCall2(name));
		}
		
		StartCoroutine (PlayClip (GetObjHitSound (), 0f));
		objectiveHitAnim(ccc.targetObj.parent);
		if (ccc.targetObj.GetComponent<Animator> () != null)
			ccc.targetObj.GetComponent<Animator> ().SetTrigger ("ObjAnim");

		ccc.candySmall.name = "Candy_1";
		ccc.candySmall.transform.localScale=new Vector3(1.0f, 1.0f, 1.0f);
		Destroy(ccc.candySmall);
		// A short squash of the objective panel's parent, starting 0.25 s after landing and
		// lasting 1 s.
		iTween.PunchScale (ObjectiveRootContainer.parent.gameObject, iTween.Hash ("x", 0.05f, "y", -0.035f, "time", 1f, "delay", 0.25f));
	}

	/// <summary>
	/// Diamond landing handler: counts the diamond, bumps achievement (2, 1) and plays the cake hit
	/// animation at triple speed.
	/// </summary>
	private void destroyCollectCandyDiamond (collectCandyComplete ccc)
	{
		colorDiamondCounter++;
		Singleton<GameServices>.Instance.IncreamentAchievements (2, 1);
		string name = ccc.candySmall.name;
		if(ccc.blk != null && ccc.blk._Candy != null) {
			UpdateNewCandyCounter(ccc.blk, true);
			StartCoroutine(delayCall(ccc.blk._Candy.name));
		} else {
			StartCoroutine(delayCall2(name));
		}

		StartCoroutine (PlayClip (GetObjHitSound (), 0f));
		objectiveHitAnim(ccc.targetObj.parent);

		ccc.candySmall.name = "Candy_1";
		ccc.candySmall.transform.localScale=new Vector3(1.0f, 1.0f, 1.0f);
		Destroy(ccc.candySmall);

		//cake Diamond anim
		ccc.targetObj.GetComponent<Animator>().SetTrigger("cakeHitAnim");
		ccc.targetObj.GetComponent<Animator> ().speed = 3;

		// The flag is cleared before the matching check starts, so that check begins with it
		// false.
		finishMoveCalled = false;
		StartCoroutine (CheckMatchingAutoUpdatedBlocks (false));
	}

	/// <summary>
	/// Refreshes the label immediately; the wait afterwards only delays the end of this coroutine.
	/// </summary>
	IEnumerator delayCall(string candyName)
	{
		displayOrderTxt(candyName);
		yield return new WaitForSeconds (0.5f);
	}
	/// <summary>
	/// Refreshes the label 0.5 s later from the live counters instead of the display values.
	/// </summary>
	IEnumerator delayCall2(string candyName)
	{
		yield return new WaitForSeconds(0.5f);
		updateOrderTxt(candyName);	
	}

	private void objectiveHitAnim(Transform obj)
	{
	}

	/// <summary>
	/// Bird landing handler: refreshes the label from the clone's name with no counter change, and
	/// shows the splash at the icon without delay.
	/// </summary>
	private void destroyCollectBird (collectCandyComplete ccc)
	{
		string name = ccc.candySmall.name;
		StartCoroutine (delayCall (name));
		StartCoroutine (PlayClip (GetObjHitSound (), 0f));
		objectiveHitAnim(ccc.targetObj.parent);
		StartCoroutine (onTrail_target_splash (ccc.targetObj));
		Destroy(ccc.candySmall);
		iTween.PunchScale (ObjectiveRootContainer.parent.gameObject, iTween.Hash ("x", 0.05f, "y", -0.035f, "time", 1f, "delay", 0.25f));
	}


	/// <summary>
	/// Zero or below shows "0" and hides the label; otherwise shows the count. The stone and
	/// princess methods below follow the same rule.
	/// </summary>
	public void updateJellyTxt()
	{
		if (jellyTxt != null) {
			if (jellyCounter <= 0) {
				jellyTxt.text = "0";
				jellyTxt.gameObject.SetActive (false);
			} else {
				jellyTxt.text = jellyCounter.ToString ();
			}
		}
	}
	public void updateStoneTxt()
	{
		if (stoneTxt != null) {
			if (stoneCounter <= 0) {
				stoneTxt.text = "0";
				stoneTxt.gameObject.SetActive (false);
			} else {
				stoneTxt.text = stoneCounter.ToString ();
			}
		}
	}
	public void updatePrincessTxt()
	{
		if (princessTxt != null) {
			if (princessCounter <= 0) {
				princessTxt.text = "0";
				princessTxt.gameObject.SetActive (false);
			} else {
				princessTxt.text = princessCounter.ToString ();
			}
		}
	}

	/// <summary>
	/// The label's parent name minus its 18-character "img-gameobjective-" prefix gives the
	/// objective id, e.g. "img-gameobjective-3" gives 3. Its index in orderNo selects the required
	/// count; with 20 required and a counter of 7 the label reads "13". At or above the required
	/// count it reads "0" and hides. An id not in orderNo, or without a count, leaves the label
	/// alone.
	/// </summary>
	private void updateTxt(UnityEngine.UI.Text text, int counter)
	{
		if (text != null) {
			int downVal = int.Parse (text.transform.parent.name.Substring(18));
			int k = orderNo.IndexOf (downVal);
			if(k > -1 && k < orderCounts.Count) {
				int checkVal = orderCounts [k];
				if (counter < checkVal) {
					text.text = (checkVal - counter).ToString ();
				} 
				else {
					text.text = "0";
					text.gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Only the null check uses the text argument; the shown value and hiding come from ingTxt and
	/// ingCounter.
	/// </summary>
	private void updateIngTxt(UnityEngine.UI.Text text, int counter)
	{
		if(text != null) {
			if (ingCounter <= 0) {
				ingTxt.text = "0";
				ingTxt.gameObject.SetActive(false);
			}
			else
				ingTxt.text = ingCounter.ToString();
		}
	}

	/// <summary>
	/// Updates from the candyNDisplay values. The first name fragment that matches decides the
	/// branch, and both the candy and boss labels for that number are refreshed.
	/// </summary>
	private void displayOrderTxt(string candyName)
	{
		if(candyName.Contains("Candy_1")) {
			updateTxt(candy1Txt, candy1Display);
			updateTxt (boss1Txt, boss1Display);
		}
		else if(candyName.Contains("Candy_2")) {
			updateTxt(candy2Txt, candy2Display);
			updateTxt (boss2Txt, boss2Display);
		}
		else if(candyName.Contains("Candy_3")) {
			updateTxt(candy3Txt, candy3Display);
			updateTxt (boss3Txt, boss3Display);
		}
		else if(candyName.Contains("Candy_4")) {
			updateTxt(candy4Txt, candy4Display);
			updateTxt (boss4Txt, boss4Display);
		}
		else if(candyName.Contains("Candy_5")) {
			updateTxt(candy5Txt, candy5Display);
			updateTxt (boss5Txt, boss5Display);
		}
		else if(candyName.Contains("Candy_6")) {
			updateTxt(candy6Txt, candy6Display);
			updateTxt (boss6Txt, boss6Display);
		}
		else if(candyName.Contains("Candy_7")) {
			updateTxt(candy7Txt, candy7Display);
			updateTxt (boss7Txt, boss7Display);
		}
	}
		
	/// <summary>
	/// Like displayOrderTxt but reads the live counters, and also covers colour blast, diamond,
	/// ingredient, collectible or rock candy, and strawberry names. Checks run in order, so a name
	/// containing several fragments takes the first match.
	/// </summary>
	private void updateOrderTxt(string candyName)
	{
		if(candyName.Contains("Candy_1")) {
			updateTxt(candy1Txt, candy1Counter);
			updateTxt (boss1Txt, boss1Counter);
		}
		else if(candyName.Contains("Candy_2")) {
			updateTxt(candy2Txt, candy2Counter);
			updateTxt (boss2Txt, boss2Counter);
		}
        else if(candyName.Contains("Candy_3")) {
            updateTxt(candy3Txt, candy3Counter);
            updateTxt (boss3Txt, boss3Counter);
        }
        else if(candyName.Contains("Candy_4")) {
			updateTxt(candy4Txt, candy4Counter);
			updateTxt (boss4Txt, boss4Counter);
		}
		else if(candyName.Contains("Candy_5")) {
			updateTxt(candy5Txt, candy5Counter);
			updateTxt (boss5Txt, boss5Counter);
		}
		else if(candyName.Contains("Candy_6")) {
			updateTxt(candy6Txt, candy6Counter);
			updateTxt (boss6Txt, boss6Counter);
		}
		else if(candyName.Contains("Candy_7")) {
			updateTxt(candy7Txt, candy7Counter);
			updateTxt (boss7Txt, boss7Counter);
		}
		else if(candyName.Contains("colorBlast"))
			updateTxt(colBlastTxt, colorBlastCounter);
		else if(candyName.Contains("colorDiamond"))
			updateTxt(colDiamondTxt, colorDiamondCounter);
		else if(candyName.Contains("ingredient"))
			updateIngTxt(ingTxt, ingCounter);
		else if(candyName.Contains("collectible") || candyName.Contains("objrockcandy"))
			updateTxt(collectibleTxt, collectibleCounter);
		else if(candyName.Contains("Strawberry"))
			updateTxt(strawberryTxt, strawberryCounter);
	}
}
