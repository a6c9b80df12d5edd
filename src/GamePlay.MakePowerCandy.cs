/*
 * Turns an existing board candy into a power or bonus candy, and drives the destruction of matched
 * candies. AddPowerEffectToCandy leaves candies tagged 12 to 15 or 36 as they are. For any other
 * candy, it removes old counter children and picks a branch by PowerType. A branch can add score,
 * spawn a creation particle and play one sound while powerGenerated is false, then swap the
 * sprite, set a new tag and attach an idle child named "soda idle". A candy of PowerType 3 joins
 * bombContainer, and the first entry starts CallSodaBombAnimation, which restarts itself while
 * that list is not empty. UpdateMatchBlocks goes through matchedBlock, plays the match clip while
 * ping is false, passes each candy to DestroyThisCandy and records its column in affectedColumns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;

public partial class GamePlay : MonoBehaviour
{
	#region Make Power
	/// <summary>
	/// Coroutine, so callers must start it with StartCoroutine. It only pauses when isFromAnim is
	/// set (0.2 s before conversion), when instantBlast is set for PowerType 3 (one frame), and in
	/// PowerType 4 (up to two 0.6 s waits for the fairy and rabbit jumps).
	/// </summary>
	public IEnumerator AddPowerEffectToCandy(BlockManager Block, int PowerType, bool downgrade = false, bool generatedByMove = true, bool onFireEffect = true, bool instantBlast = false, int candyNo = 0, string wrapperShape = "R", bool isFromSugercrush = false, bool isFromAnim = false, bool isFromLevelStart=false)
	{
		// Runs before the null check, so both candy counters are updated for a downgrade even when
		// no conversion follows.
		if (downgrade) {
			UpdateCandyCounter(Block, true);
			UpdateNewCandyCounter(Block, true);
		}

		if (Block != null && Block._Candy != null) {
			// A candyNo of 0 keeps the candy's current colour. Any other value recolours it before
			// the power is applied.
			if (candyNo != 0) {
				changeCandyColor (Block._Candy, candyNo, false);
			}
			// Resets any scale left over from earlier tweens, so the new idle child, added at
			// scale one, lines up with the candy.
			Block._Candy.transform.localScale = Vector3.one;

			// Mathf.Clamp(t, 12, 15) equals t only when t is between 12 and 15. Example: tag 13
			// clamps to 13, so the candy is skipped. Tag 20 clamps to 15, which differs, so the
			// candy is converted. Tag 36 is excluded separately. The tag must parse as an int.
			if ((int.Parse (Block._Candy.tag) != Mathf.Clamp (int.Parse (Block._Candy.tag), 12, 15) && int.Parse (Block._Candy.tag) != 36)) {
				GameObject Candy = Block._Candy;
				tk2dSprite CandySprite = Candy.GetComponent<tk2dSprite> ();
				int candyNo1 = int.Parse (Candy.name.Substring (6, 1));

				if (downgrade) {
					// Empties the shared list so DowngradeBlockEnergy starts this call with no
					// entries.
					GetEntireLineBlockList.Clear();
					if (generatedByMove) {
						// The only difference between the two calls is the extra fourth true,
						// which is passed when the power comes from a move.
						DowngradeBlockEnergy (Block, true, true, true);
					} else {
						DowngradeBlockEnergy (Block,true,true);
					}
				}

					// Tags 5 and 6 carry a counter as child 0, and tag 7 carries a background as
					// child 0 plus a child named "counter"; these are destroyed before the new
					// power idle is attached so they are not left under the converted candy. Only
					// tag 5's counter is also tracked in allBombCounter.
					if (Candy.tag == "5") {
						// Assumes the counter is the first child. These counters come from case 10
						// (tag 6) and case 11 (tag 7) below, which add them as children.
						GameObject counter5 = Candy.transform.GetChild(0).transform.gameObject;
						allBombCounter.Remove(counter5);
						Destroy (counter5);
					} else if (Candy.tag == "6") {
						GameObject counter5 = Candy.transform.GetChild(0).transform.gameObject;
						Destroy (counter5);
					} else if (Candy.tag == "7") {
						GameObject counter5 = Candy.transform.GetChild(0).transform.gameObject;
						Destroy (counter5);
						if (Candy.transform.Find ("counter") != null) {
							Destroy (Candy.transform.Find ("counter").gameObject);
						}
					}


				if (isFromAnim) {
					yield return new WaitForSeconds(0.2f);
				}
				Transform StripeGeneration = null;
				if (generatedByMove && onFireEffect) {
					// Counted before the switch, so every PowerType is counted here when both
					// flags are set, including 9, 10, 11 and values the switch does not handle.
					GamePlayUI.instance.PowersCreated++;
				}
				// A PowerType with no case here gets only the cleanup above, and keeps its sprite
				// and tag.
				switch (PowerType) {
				case 1:
					if (generatedByMove) {
						int target = 150;
						AddScore (target, Vector3.zero, "-1");
						gengerateByDragPower = true;

						// Character 6 of the candy name is the colour digit, so a candy named with
						// '3' there spawns "power_genrat_3". Names must be at least 7 characters
						// long.
						StripeGeneration = ParticleSpawner.ParticlePool.Spawn ("power_genrat_" + Candy.name.Substring (6, 1));
						StripeGeneration.position = new Vector3 (Candy.transform.position.x, Candy.transform.position.y, Candy.transform.position.z - 0.7f);

						// powerGenerated lets only the first conversion play a sound. Later
						// conversions stay silent while the flag is true. onFireEffect chooses
						// between the two stripe clips.
						if (!powerGenerated && !isFromSugercrush) {
							powerGenerated = true;
							if (onFireEffect) {
								StartCoroutine (PlayClip (GamePlaySounds.instance.StripePowerGenerateClip, 0.0f));
							} else {
								StartCoroutine (PlayClip (GamePlaySounds.instance.StripePowerGenerateClipRainbow, 0.0f));
							}
						}
					}


					// Removes any previous idle effect so the candy never carries two "soda idle"
					// children.
					if (Candy.transform.Find("soda idle") !=null) {
						Destroy (Candy.transform.Find ("soda idle").gameObject);
					}

					// Tag 31 candies take their sprite from the first 7 characters of the
					// GameObject name. Others reuse the sprite's own name.
					if (Candy.tag == "31") {
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(Candy.name.Substring(0,7));
					} else {
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name);
					}
					Candy.GetComponent<Renderer> ().enabled = true;
					Candy.tag = "1";
					// Trims the name back to 7 characters, dropping suffixes such as ",Chocolate"
					// or ",Special" that cases 4 and 9 append.
					Candy.name = Candy.name.Substring (0, 7);
					// The prefab path is built from the tag just set, giving
					// "GamePlay/stripe_idle_1".
					GameObject stripe_idle = Instantiate (Resources.Load ("GamePlay/stripe_idle_" + Candy.tag)) as GameObject;
					stripe_idle.name = "soda idle";
					stripe_idle.transform.SetParent (Candy.transform);
					stripe_idle.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					stripe_idle.transform.localScale = Vector3.one;
					stripe_idle.SetActive (true);
					// On block types 39 to 41, the idle effect is created but kept hidden.
					if (Block._BlockType >= 39 && Block._BlockType <= 41) {
						stripe_idle.SetActive (false);
					}
					break;

				// Same steps as case 1, but with tag 2 and the "stripe_idle_2" prefab.
				case 2:
					if (generatedByMove) {
						int target = 150;
						AddScore (target, Vector3.zero, "-1");
						gengerateByDragPower = true;

						StripeGeneration = ParticleSpawner.ParticlePool.Spawn ("power_genrat_" + Candy.name.Substring (6, 1));
						StripeGeneration.position = new Vector3 (Candy.transform.position.x, Candy.transform.position.y, Candy.transform.position.z - 0.7f);

						if (!powerGenerated && !isFromSugercrush) {
							powerGenerated = true;
							if (onFireEffect) {
								StartCoroutine(PlayClip (GamePlaySounds.instance.StripePowerGenerateClip, 0.0f));
							} else {
								StartCoroutine(PlayClip (GamePlaySounds.instance.StripePowerGenerateClipRainbow, 0.0f));
							}
						}
					}


					if (Candy.transform.Find("soda idle") !=null) {
						Destroy (Candy.transform.Find ("soda idle").gameObject);
					}

					if (Candy.tag == "31") {
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(Candy.name.Substring(0,7));
					} else {
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name);
					}
					Candy.GetComponent<Renderer> ().enabled = true;
					Candy.tag = "2";
					Candy.name = Candy.name.Substring (0, 7);
					GameObject Stripe_Side = Instantiate (Resources.Load ("GamePlay/stripe_idle_" + Candy.tag)) as GameObject;
					Stripe_Side.name = "soda idle";
					Stripe_Side.transform.SetParent (Candy.transform);
					Stripe_Side.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					Stripe_Side.transform.localScale = Vector3.one;
					Stripe_Side.SetActive (true);
					if (Block._BlockType >= 39 && Block._BlockType <= 41) {
						Stripe_Side.SetActive (false);
					}
					break;

				case 3:
					// With instantBlast, waits one frame before converting.
					if (instantBlast) {
						yield return 0;
					}
					if (generatedByMove) {
						int target = 350;
						AddScore (target, Vector3.zero, "-1");
						gengerateByDragPower = true;
						// Scores 350 here, against 150 for stripes and 750 for PowerType 4.
						StripeGeneration = ParticleSpawner.ParticlePool.Spawn ("power_genrat_" + Candy.name.Substring (6, 1));
						StripeGeneration.position = new Vector3 (Candy.transform.position.x, Candy.transform.position.y, Candy.transform.position.z - 0.7f);

						if (!powerGenerated && !isFromSugercrush) {
							powerGenerated = true;
							StartCoroutine(PlayClip (GamePlaySounds.instance.WrapperPowerGenerateClip, 0.0f));
						}
					}



					if (Candy.transform.Find("soda idle") !=null) {
						Destroy (Candy.transform.Find ("soda idle").gameObject);
					}

					if (Candy.tag == "31") {
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(Candy.name.Substring(0,7));
					} else {
						CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name);
					}
					Candy.tag = "3";
					// The sprite renderer is switched off, so the colour-specific "soda idle_"
					// prefab carries the whole look of this candy.
					Candy.GetComponent<Renderer> ().enabled = false;
					string type = Candy.name.Substring (6, 1);
					GameObject soda = Instantiate (Resources.Load ("GamePlay/soda idle_" + type)) as GameObject;
					soda.name = "soda idle";
					soda.transform.SetParent (Candy.transform);
					soda.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					soda.transform.localScale = Vector3.one;
					soda.SetActive (true);
					if (Block._BlockType >= 39 && Block._BlockType <= 41) {
						// For block types 39 to 41, only the inner child and its Animator are
						// disabled, and the prefab itself stays active.
						soda.transform.GetChild (0).GetChild (0).gameObject.SetActive (false);
						soda.transform.GetChild (0).GetComponent<Animator> ().enabled = false;
					}
					if (!bombContainer.Contains (Candy)) {
						bombContainer.Add (Candy);
					}


					// Starts the loop only when this candy is the first entry, so additions to a
					// non-empty list do not start a second loop. It is started by name, so it can
					// also be stopped by name.
					if (bombContainer.Count == 1) {
						StartCoroutine ("CallSodaBombAnimation");
					}
					break;

				case 4:

					if (generatedByMove) {
						gengerateByDragPower = true;
						int target = 750;
						AddScore (target, Vector3.zero, "-1");
						// Uses one shared particle name rather than a colour-based one.
						StripeGeneration = ParticleSpawner.ParticlePool.Spawn ("rainbow_power_genrate");
						StripeGeneration.position = new Vector3 (Candy.transform.position.x, Candy.transform.position.y, Candy.transform.position.z - 0.7f);

						if (!powerGenerated && !isFromSugercrush) {
							powerGenerated = true;
							StartCoroutine(PlayClip (GamePlaySounds.instance.RainbowMakePower, 0.7f));
							StartCoroutine(PlayClip (GamePlaySounds.instance.ChocolatePowerGenerateClip, 0.0f));
							// Each wait happens only if that character exists, so conversion can
							// be delayed by 0, 0.6 or 1.2 seconds.
							if (FairyAnimationController.instance != null && generatedByMove) {
								yield return new WaitForSeconds (0.6f);
								FairyAnimationController.instance.FairyHappyJump ();
							}
							if (RabbitAnimationController.instance != null && generatedByMove) {
								yield return new WaitForSeconds (0.6f);
								RabbitAnimationController.instance.RabbitHappyJump ();
							}
						}

					}


					// Testing the Transform directly is Unity's null check, as in the other cases.
					if (Candy.transform.Find("soda idle")) {
						Destroy (Candy.transform.Find ("soda idle").gameObject);
					}

					CandySprite.spriteId = CandySprite.GetSpriteIdByName("butterflyMain");
					Candy.name = Candy.name + ",Chocolate";
					// The name gains ",Chocolate" and the candy is listed in rainbowList, with the
					// sprite fixed to "butterflyMain" whatever the colour.
					rainbowList.Add (Candy);
					Candy.GetComponent<Renderer> ().enabled = true;
					Candy.tag = "4";

					GameObject rainbow_power = Instantiate (Resources.Load ("GamePlay/rainbow_power")) as GameObject;
					rainbow_power.name = "soda idle";
					rainbow_power.transform.SetParent (Candy.transform);
					rainbow_power.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
					rainbow_power.transform.localScale = Vector3.one;
					rainbow_power.SetActive (true);
					if (Block._BlockType >= 39 && Block._BlockType <= 41) {
						rainbow_power.SetActive (false);
					}

					break;

				case 9:

					// No score, particle, sound or idle child here. Only the sprite, the name
					// suffix and the tag change.
					CandySprite.spriteId = CandySprite.GetSpriteIdByName("SpecialCandy");
					Candy.name = Candy.name + ",Special";
					Candy.tag = "9";
					break;

				case 10:

					// This text becomes child 0. When a tag 6 candy is converted again, the
					// cleanup above destroys it.
					GameObject MoveContainer = Instantiate (GamePlayUI.instance.PrefabTextContainer)as GameObject;
					MoveContainer.transform.SetParent (Candy.transform);
					MoveContainer.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
					MoveContainer.transform.localPosition = new Vector3 (0f, 0f, -0.1f);
					MoveContainer.GetComponent<TextMesh> ().text = extraTime;
					MoveContainer.GetComponent<TextMesh> ().color = new Color (0f, 0f, 0f, 1f);

					CandySprite.spriteId = CandySprite.GetSpriteIdByName (CandySprite.name + "_Fish_Time");
					Candy.tag = "6";
					break;

				case 11:

					CandySprite.spriteId = CandySprite.GetSpriteIdByName (CandySprite.name + "_Fish_Moves");
					// moveBg becomes child 0 and the text child is named "counter", matching the
					// two removals done for tag 7.
					GameObject moveBg = Instantiate (Resources.Load ("Prefabs/GamePlay/extraMove")) as GameObject;
					moveBg.transform.SetParent (Candy.transform);
					moveBg.transform.localPosition = new Vector3 (0.25f, -0.25f, -0.01f);
					GameObject MoveContainer1 = Instantiate (GamePlayUI.instance.PrefabTextContainer)as GameObject;
					MoveContainer1.name = "counter";
					MoveContainer1.transform.SetParent (Candy.transform);
					MoveContainer1.transform.localScale = new Vector3 (0.35f, 0.35f, 1f);
					MoveContainer1.transform.localPosition = new Vector3 (0.25f, -0.25f, -0.02f);
					MoveContainer1.GetComponent<TextMesh> ().text = "+" + extraMove;
					MoveContainer1.GetComponent<TextMesh> ().color = new Color (23f / 255f, 11f / 255f, 1f / 255f);

					Candy.tag = "7";
					break;

				case 37:
				case 38:
					if (generatedByMove) {
						int target = 150;
						AddScore (target, Vector3.zero, "-1");
						gengerateByDragPower = true;

						StripeGeneration = ParticleSpawner.ParticlePool.Spawn ("power_genrat_" + Candy.name.Substring (6, 1));
						StripeGeneration.position = new Vector3 (Candy.transform.position.x, Candy.transform.position.y, Candy.transform.position.z - 0.7f);

						if (!powerGenerated && !isFromSugercrush) {
							powerGenerated = true;
							if (onFireEffect) {
								StartCoroutine(PlayClip (GamePlaySounds.instance.StripePowerGenerateClip, 0.0f));
							} else {
								StartCoroutine(PlayClip (GamePlaySounds.instance.StripePowerGenerateClipRainbow, 0.0f));
							}
						}
					}

					// Diagonal stripes are counted here as well as in PowersCreated.
					if (generatedByMove && onFireEffect) {
						GamePlayUI.instance.DiagonalStripesCreated += 1;
					}
					// 37 and 38 share the creation steps and differ only in the tag and the
					// stripe_idle prefab they use.
					if (PowerType == 37) {
						if (Candy.transform.Find ("soda idle") !=null) {
							Destroy (Candy.transform.Find ("soda idle").gameObject);
						}

						if (Candy.tag == "31") {
							CandySprite.spriteId = CandySprite.GetSpriteIdByName(Candy.name.Substring(0,7));
						} else {
							CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name);
						}
						Candy.GetComponent<Renderer> ().enabled = true;
						Candy.tag = "37";
						Candy.name = Candy.name.Substring (0, 7);
						GameObject Stripe_Left = Instantiate (Resources.Load ("GamePlay/stripe_idle_" + Candy.tag)) as GameObject;
						Stripe_Left.name = "soda idle";
						Stripe_Left.transform.SetParent (Candy.transform);
						Stripe_Left.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
						Stripe_Left.transform.localScale = Vector3.one;
						Stripe_Left.SetActive (true);
						if (Block._BlockType >= 39 && Block._BlockType <= 41) {
							Stripe_Left.SetActive (false);
						}
					} else if (PowerType == 38) {
						if (Candy.transform.Find ("soda idle")) {
							Destroy (Candy.transform.Find ("soda idle").gameObject);
						}

						if (Candy.tag == "31") {
							CandySprite.spriteId = CandySprite.GetSpriteIdByName(Candy.name.Substring(0,7));
						} else {
							CandySprite.spriteId = CandySprite.GetSpriteIdByName(CandySprite.name);
						}
						Candy.GetComponent<Renderer> ().enabled = true;
						Candy.tag = "38";
						Candy.name = Candy.name.Substring (0, 7);
						GameObject Stripe_Right = Instantiate (Resources.Load ("GamePlay/stripe_idle_" + Candy.tag)) as GameObject;
						Stripe_Right.name = "soda idle";
						Stripe_Right.transform.SetParent (Candy.transform);
						Stripe_Right.transform.localPosition = new Vector3 (0f, 0f, -0.01f);
						Stripe_Right.transform.localScale = Vector3.one;
						Stripe_Right.SetActive (true);
						if (Block._BlockType >= 39 && Block._BlockType <= 41) {
							Stripe_Right.SetActive (false);
						}
					}
					break;
			}
		}
	}
	}
	/// <summary>
	/// Waits UnityEngine.Random.Range(10, 12) with int arguments, so 10 or 11 seconds. It then
	/// picks a random entry and restarts itself. The loop ends the first time bombContainer is null
	/// or empty.
	/// </summary>
	public IEnumerator CallSodaBombAnimation()
	{
		yield return new WaitForSeconds (UnityEngine.Random.Range (10, 12));
		if (bombContainer != null && bombContainer.Count > 0) {
			int randomNumber = UnityEngine.Random.Range (0, bombContainer.Count);
			if (randomNumber < bombContainer.Count) {
				GameObject sodaBottle = bombContainer [randomNumber];
				if (sodaBottle != null) {
					// A live entry only adds a 0.1 s pause before the next cycle.
					yield return new WaitForSeconds (0.1f);
				}
			}
			StartCoroutine ("CallSodaBombAnimation");
		}
	}
	/// <summary>
	/// Gives the fireball one second on screen, then returns it to ParticlePool.
	/// </summary>
	IEnumerator destroyFireball (Transform fireball)
	{
		yield return new WaitForSeconds(1f);
		ParticleSpawner.ParticlePool.Despawn (fireball);
	}
	#endregion

	#region destroy swipe candy



	/// <summary>
	/// Sets its own flag, waits two seconds, then clears it.
	/// </summary>
	IEnumerator soundLoopForPowerBlast(bool soundPlayed){
		soundPlayed = true;
		yield return new WaitForSeconds(2f);
		soundPlayed = false;
	}
	/// <summary>
	/// Coroutine. First decides whether to play the match sound, then hands each matched candy to
	/// DestroyThisCandy. The flags choose between one-by-one and staggered destruction.
	/// </summary>
	public IEnumerator UpdateMatchBlocks(int specialCase=0, bool delay = false, int mode = 0, int isCandyPowerCase=0, bool SpreadJamchangedSprite = false,bool delayForDestroy = true,bool RainbowAnim = false)
	{
		// haveMatch is only set here, when there is at least one matched block.
		if (matchedBlock.Count > 0) {
			haveMatch = true;
			bool isPopingAble = false;

			for (int i = 0; i < matchedBlock.Count; i++) {
				BlockManager Block = matchedBlock [i];
				if (Block._Candy != null && !isPopingAble) {
					int candyIndex = int.Parse (Block._Candy.name.Substring (6, 1));
					// A candy counts as poppable when its colour digit minus one is not in orderNo
					// and its tag is not "29". One poppable candy is enough.
					if(!orderNo.Contains(candyIndex-1) && Block._Candy.tag !="29"){
						isPopingAble = true;
					}
				}


			}
			// ping is set even when nothing is poppable, so later calls stay silent while ping
			// remains true.
			if (!ping) {
				ping = true;
				if (isPopingAble) {
					StartCoroutine (PlayClip (GamePlaySounds.instance.MatchClip, 0.0f));
				}
			}
		}
		for (int i = 0; i < matchedBlock.Count; i++) {
			BlockManager Block = matchedBlock [i];
			if (Block._Candy != null) {
				if(delay){
					// With delay and mode 1, jam spreads only when SpreadJamchangedSprite is set,
					// and there is no pause. Any other mode pauses one frame per candy.
					if (mode == 1) {
						if (SpreadJamchangedSprite) {
							StartCoroutine (SpreadJam (null, Block,false));
						}
					} else {
						yield return null;
					}
				}
				if(delayForDestroy){
					// Waits for each DestroyThisCandy to finish, so candies are destroyed one
					// after another.
					yield return StartCoroutine(DestroyThisCandy(Block,specialCase,false,isCandyPowerCase,delayForDestroy,RainbowAnim));
				}else{
					// countflag persists between calls. Starting from 0, the 4th, 8th and 12th
					// candies each pause a frame before their DestroyThisCandy starts without
					// waiting.
					countflag = countflag + 1;
					if(countflag % 4 == 0){
						yield return null;
					}
					StartCoroutine(DestroyThisCandy(Block,specialCase,false,isCandyPowerCase,delayForDestroy,RainbowAnim));
				}
				// Each column is recorded once, however many of its candies matched.
				if (!affectedColumns.Contains (Block._ColumnID)) {
					affectedColumns.Add (Block._ColumnID);
				}
			}
		}
		SpreadJamchangedSprite = false;
	}

	/// <summary>
	/// Moves Candy onto colorBlst's x and y while keeping its own depth, over 0.5 s, linear and
	/// ignoring time scale. When the move ends, iTween calls destroyCandiesForColorBlast on this
	/// GameObject with a collectCandyComplete built from the candy, counter5's transform and cnt.
	/// </summary>
	private IEnumerator collectCandiesForMixer(GameObject Candy, GameObject colorBlst, int cnt, BlockManager b, GameObject counter5)
	{
		Vector3 pos = new Vector3 (colorBlst.transform.position.x, colorBlst.transform.position.y, Candy.transform.position.z);

		iTween.MoveTo(Candy, iTween.Hash("x",pos.x,"y",pos.y,"time",0.5f, "easeType", iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","destroyCandiesForColorBlast","oncompleteparams",new collectCandyComplete(Candy,counter5.transform,null,cnt,null),"ignoretimescale",true));
		// The 0.5 s wait matches the tween time, so a caller that yields on this coroutine resumes
		// when the move ends.
		yield return new WaitForSeconds (0.5f);
	}
	#endregion
}
