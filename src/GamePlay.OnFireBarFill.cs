/*
 * Drives the end-of-level effects and the on-fire charge meter for the match board. Pooled
 * "sugar_line_G" trail particles are tinted per candy colour and flown toward a target: the fairy,
 * a board block that finalAnim then turns into a power candy, or the boss_onfire marker.
 * onFireBarFill adds per-power energy to the shared onFireCounter, caps it at barFillValue, may
 * show one tap hint on early levels, and turns on the boss_onfire object once the bar can fill.
 * One second later, barFillAnim tweens the bar Image toward onFireCounter / barFillValue through
 * updateOnfireBar. Other helpers tween candies onto blocks, count down bombs and show or hide the
 * victory popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GamePlay : MonoBehaviour
{
	private IEnumerator finalAnimSugerCrush(Transform objCounter, List<BlockManager> totalBlocks, int i)
	{
		// The pooled trail always uses the eighth star sprite and a fixed texture offset, unlike
		// finalAnim, which picks both from the candy colour.
		GameObject linePart = ParticleSpawner.ParticlePool.Spawn("sugar_line_G").gameObject;
		linePart.transform.GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.sugarCrushStars[7];
		// World position is set first, then local z is forced to -5, so depth is fixed in the
		// parent's space whatever z the counter has.
		linePart.transform.position = new Vector3(objCounter.position.x, objCounter.position.y, objCounter.position.z - 5f);
		linePart.transform.localPosition = new Vector3(linePart.transform.localPosition.x, linePart.transform.localPosition.y, -5f);
		linePart.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
		Material material = linePart.transform.GetComponent<TrailRenderer>().material;
		float x = 0.75f;
		float y = 0f;
		material.SetTextureOffset("_MainTex", new Vector2(x, y));
		float randX = UnityEngine.Random.Range(-2.5f, 2.5f);
		float randY = UnityEngine.Random.Range(-2.5f, 2.5f);
		// The flight ends at the first child of the fairy character with z flattened to 0; the
		// random MoveBy drift runs alongside the 0.5 second slerp.
		Vector3 endPos = new Vector3(GamePlayUI.instance.FairyCharacter.transform.GetChild(0).transform.position.x, GamePlayUI.instance.FairyCharacter.transform.GetChild(0).transform.position.y, -0f);
		iTween.MoveBy(linePart, iTween.Hash("x", randX, "y", randY, "time", 0.75f, "easeType", iTween.EaseType.easeOutSine));
		linePart.gameObject.AddComponent<SlerpTest3>().startAnimation(linePart.transform.position, endPos, 0.5f);
		linePart = null;
		yield return new WaitForSeconds(0f);
	}

	private IEnumerator finalAnim(Transform objCounter, List<BlockManager> totalBlocks, int i)
	{
		// Counts each remaining-move bonus as it is played; every call adds one.
		remMovesCnt++;
		int candyNo = 1;
		if (totalBlocks[i]._Candy != null)
		{
			// The seventh character of the candy name holds its colour digit, 1 to 7. If the slot
			// has no candy, candyNo stays 1 and the first star sprite is used.
			candyNo = int.Parse(totalBlocks[i]._Candy.name.Substring(6, 1));
		}
		GameObject linePart = ParticleSpawner.ParticlePool.Spawn("sugar_line_G").gameObject;
		// candyNo 1 to 7 maps to sprite index 0 to 6, so a digit outside that range would index
		// outside the star array.
		linePart.transform.GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.sugarCrushStars[candyNo - 1];
		linePart.transform.position = new Vector3(objCounter.position.x, objCounter.position.y, objCounter.position.z - 5f);
		linePart.transform.localPosition = new Vector3(linePart.transform.localPosition.x, linePart.transform.localPosition.y, -5f);
		linePart.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
		Material material = linePart.transform.GetComponent<TrailRenderer>().material;
		float x = 0.75f;
		float y = 0.5f;
		// Picks the atlas cell for the trail texture by colour, e.g. candyNo 3 gives offset (0, 0)
		// and candyNo 6 gives (0.25, 0.5); any other value keeps (0.75, 0.5).
		if (candyNo == 1)
		{
			x = 0.5f;
			y = 0f;
		}
		else if (candyNo == 2)
		{
			x = 0.5f;
			y = 0.5f;
		}
		else if (candyNo == 3)
		{
			x = 0f;
			y = 0f;
		}
		else if (candyNo == 4)
		{
			x = 0f;
			y = 0.5f;
		}
		else if (candyNo == 5)
		{
			x = 0.75f;
			y = 0.5f;
		}
		else if (candyNo == 6)
		{
			x = 0.25f;
			y = 0.5f;
		}
		else if (candyNo == 7)
		{
			x = 0.25f;
			y = 0f;
		}
		material.SetTextureOffset("_MainTex", new Vector2(x, y));
		float randX = UnityEngine.Random.Range(-3f, 3f);
		float randY = UnityEngine.Random.Range(-5f, 5f);
		iTween.MoveBy(linePart, iTween.Hash("x", randX, "y", randY, "time", 0.75f, "easeType", iTween.EaseType.easeOutSine));
		Vector3 startPos = new Vector3(linePart.transform.position.x, linePart.transform.position.y, -0f);
		// The particle flies from its spawn point to the target block over a random 0.5 to 1.25
		// seconds, while the coroutine waits only 0.5 seconds before converting the block.
		linePart.gameObject.AddComponent<SlerpTest3>().startAnimation(startPos, new Vector3(totalBlocks[i]._Block.position.x, totalBlocks[i]._Block.position.y, totalBlocks[i]._Block.position.z), UnityEngine.Random.Range(0.5f, 1.25f));
		linePart = null;
		yield return new WaitForSeconds(0.5f);
		powerGenerated = false;
		// Level 3 and up draw from the first five entries of PowerCandyWithoutRainbowList, since
		// the integer Random.Range excludes its max. Level 2 draws from the first four. Level 1
		// and below leave the block without a power candy.
		if (int.Parse(UserProfile.CurrentLevel.ToString()) > 2)
		{
			yield return StartCoroutine(AddPowerEffectToCandy(totalBlocks[i], PowerCandyWithoutRainbowList[UnityEngine.Random.Range(0, 5)], false, false, false, false, 0, "R", true, false, false));
		}
		else if (int.Parse(UserProfile.CurrentLevel.ToString()) > 1 && int.Parse(UserProfile.CurrentLevel.ToString()) < 3)
		{
			yield return StartCoroutine(AddPowerEffectToCandy(totalBlocks[i], PowerCandyWithoutRainbowList[UnityEngine.Random.Range(0, 4)], false, false, false, false, 0, "R", true, false, false));
		}
	}

	private IEnumerator VictoryAnim()
	{
		// The shared popup prefab is moved under the UI root for display; LevelComplete_Deactivate
		// returns it to PrefabControllers afterwards.
		GameObject VictoryAnim = GamePlayUI.instance.Prefablevel_complete;
		VictoryAnim.transform.SetParent(GamePlayUI.instance.transform);
		VictoryAnim.transform.localScale = Vector3.one;
		VictoryAnim.transform.localPosition = new Vector3(0f, 0f, -5f);
		VictoryAnim.SetActive(true);
		VictoryAnim.transform.Find("level_complete_anim").GetComponent<Animator>().Play("level_complete_candy");
		StartCoroutine(PlayClip(GamePlaySounds.instance.crowdCheerSound, 0f));
		StartCoroutine(PlayClip(GamePlaySounds.instance.congoPopUpIn, 0f));
		StartCoroutine(PlayClip(GamePlaySounds.instance.congoPopUpOut, 1.8f));
		Singleton<LannoLin.Controllers.GameUIController>.Instance.PlayPopupSound();
		// The game stays paused and input is blocked for 3 seconds, matching the Invoke delay that
		// hides the popup.
		GamePlayUI.instance.isGamePaused = true;
		Invoke("LevelComplete_Deactivate", 3f);
		Singleton<LannoLin.Controllers.InputController>.Instance.DisableInputForDelay(3f);
		// A caller that yields on this coroutine resumes after 1.5 seconds, while the popup is
		// still showing.
		yield return new WaitForSeconds(1.5f);
	}

	/// <summary>
	/// Hides the jelly-time prefab and returns it to the PrefabControllers container so it can be
	/// shown again later.
	/// </summary>
	private void jelly_timeDeactivate()
	{
		GamePlayUI.instance.PrefabJellyTime.gameObject.SetActive(false);
		GamePlayUI.instance.PrefabJellyTime.transform.SetParent(GamePlayUI.instance.transform.Find("PrefabControllers"));
	}

	private void LevelComplete_Deactivate()
	{
		GamePlayUI.instance.Prefablevel_complete.SetActive(false);
		GamePlayUI.instance.Prefablevel_complete.transform.SetParent(GamePlayUI.instance.transform.Find("PrefabControllers"));
	}

	private void resetTransforms(GameObject g)
	{
		g.transform.localScale = Vector3.one;
	}

	private void CheckForBomb()
	{
		// Each bomb stores its countdown as text, so int.Parse throws if the TextMesh holds
		// anything that is not an integer.
		foreach (GameObject item in allBombCounter)
		{
			TextMesh counterText = item.GetComponent<TextMesh>();
			int count = int.Parse(counterText.text);
			count--;
			counterText.text = count.ToString();
			// Only a bomb that reaches exactly zero on this turn ends the game; counters still
			// above zero just show the new value.
			if (count != 0)
			{
				continue;
			}
			// Checks objective flags 0 to 2 always, 3 to 8 and 10 only when the array is long
			// enough, and never index 9. If none of these are set, the level counts as won;
			// otherwise the bomb causes game over.
			if (!objectives[0] && !objectives[1] && !objectives[2] && (objectives.Length <= 3 || !objectives[3]) && (objectives.Length <= 4 || !objectives[4]) && (objectives.Length <= 5 || !objectives[5]) && (objectives.Length <= 6 || !objectives[6]) && (objectives.Length <= 7 || !objectives[7]) && (objectives.Length <= 8 || !objectives[8]) && (objectives.Length <= 10 || !objectives[10]))
			{
				gameComplete = true;
				GamePlayUI.instance.ClosePausedScreen();
			}
			else
			{
				gameOver = true;
			}
		}
	}

	private void MoveObjectToPosition(GameObject _Object, BlockManager targetBlock, float moveTime, float Delay = 0f, bool keepZzero = true)
	{
		// Skips null objects and the block currently held by GetGhost.ghost, so nothing is dropped
		// onto that block.
		if (!(_Object != null) || (GetGhost.ghost != null && GetGhost.ghost == targetBlock))
		{
			return;
		}
		Vector3 startPos = _Object.transform.localPosition;
		Vector3 endPos = targetBlock._Block.localPosition;
		// With keepZzero both ends are flattened to z = 0, so the fall runs in the board plane
		// whatever depth the candy had.
		if (keepZzero)
		{
			startPos = new Vector3(startPos.x, startPos.y, 0f);
			endPos = new Vector3(endPos.x, endPos.y, 0f);
		}
		_Object.transform.localPosition = startPos;
		moveTime = BlockMoveTime;
		// The object must carry a CandyEffect. Its fall finishes 0.1 seconds inside BlockMoveTime,
		// which replaces the moveTime argument.
		StartCoroutine(_Object.GetComponent<CandyEffect>().FallingAnimation(endPos, Delay, moveTime - 0.1f));
		// Remaps the target block's type: 44 becomes 42, 45 becomes 43 and 47 becomes 46, while
		// every other type is left as it is.
		if (targetBlock._BlockType == 44)
		{
			targetBlock._BlockType = 42;
		}
		else if (targetBlock._BlockType == 45)
		{
			targetBlock._BlockType = 43;
		}
		else if (targetBlock._BlockType == 47)
		{
			targetBlock._BlockType = 46;
		}
	}

	/// <summary>
	/// Tween callback for a diamond drop: stopping all tweens and resetting scale first lets the
	/// punch start from size 1 even if an earlier scale tween was cut off.
	/// </summary>
	private void afterDropDiamond(GameObject g)
	{
		iTween.Stop(g);
		g.transform.localScale = Vector3.one;
		iTween.PunchScale(g, iTween.Hash("x", 0.4f, "y", -0.15f, "time", 1f));
	}

	private void MoveObjectToPositionForSwipeDiamond(GameObject _Object, BlockManager targetBlock, float moveTime, float Delay = 0f)
	{
		if (!(_Object != null))
		{
			return;
		}
		Vector3 localPosition = _Object.transform.localPosition;
		Vector3 localPosition2 = targetBlock._Block.localPosition;
		_Object.transform.localPosition = localPosition;
		// easeInBack makes the diamond pull back slightly before dropping, and on completion
		// iTween calls afterDropDiamond on this object with the diamond as its argument.
		iTween.MoveTo(_Object, iTween.Hash("position", localPosition2, "easeType", iTween.EaseType.easeInBack, "delay", Delay, "time", moveTime, "isLocal", true, "oncompletetarget", base.gameObject, "oncomplete", "afterDropDiamond", "oncompleteparams", _Object));
		if (targetBlock._BlockType == 44)
		{
			targetBlock._BlockType = 42;
		}
		else if (targetBlock._BlockType == 45)
		{
			targetBlock._BlockType = 43;
		}
		else if (targetBlock._BlockType == 47)
		{
			targetBlock._BlockType = 46;
		}
	}

	private void MoveObjectToPositionForSwipe(GameObject _Object, BlockManager targetBlock, float moveTime, float Delay = 0f)
	{
		if (!(_Object != null))
		{
			return;
		}
		Vector3 localPosition = _Object.transform.localPosition;
		Vector3 localPosition2 = targetBlock._Block.localPosition;
		_Object.transform.localPosition = localPosition;
		// This is the same move as the diamond version but linear, with no landing callback.
		iTween.MoveTo(_Object, iTween.Hash("position", localPosition2, "easeType", iTween.EaseType.linear, "delay", Delay, "time", moveTime, "isLocal", true));
		if (targetBlock._BlockType == 44)
		{
			targetBlock._BlockType = 42;
		}
		else if (targetBlock._BlockType == 45)
		{
			targetBlock._BlockType = 43;
		}
		else if (targetBlock._BlockType == 47)
		{
			targetBlock._BlockType = 46;
		}
	}

	private void MoveObjectToPosition(GameObject _Object, Vector3 targetPos, float moveTime, float Delay, bool keepZzero = true)
	{
		if (_Object != null)
		{
			Vector3 startPos = _Object.transform.localPosition;
			Vector3 localPosition = targetPos;
			if (keepZzero)
			{
				startPos = new Vector3(startPos.x, startPos.y, 0f);
				localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
			}
			_Object.transform.localPosition = startPos;
			// Uses the class-level easeType field rather than a fixed curve, so every move made
			// through this overload follows that shared setting.
			iTween.MoveTo(_Object, iTween.Hash("position", localPosition, "easeType", easeType, "delay", Delay, "time", moveTime, "isLocal", true));
		}
	}

	private IEnumerator callMatch5Togather(BlockManager b)
	{
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Removes from CommonList the whole region connected to block through _AdjacentBlocks,
	/// stopping at blocks listed in UpdatedBlocks1. For a chain A-B-C all in CommonList, starting
	/// at A removes A, B and C. Recursion depth grows with the size of the region.
	/// </summary>
	private void checkBlocks(BlockManager block, ref List<BlockManager> CommonList, List<BlockManager> UpdatedBlocks1)
	{
		CommonList.Remove(block);
		List<BlockManager> adjacent = new List<BlockManager>(block._AdjacentBlocks);
		foreach (BlockManager item in adjacent)
		{
			if (CommonList.Contains(item) && !UpdatedBlocks1.Contains(item))
			{
				CommonList.Remove(item);
				checkBlocks(item, ref CommonList, UpdatedBlocks1);
			}
		}
	}

	private void onFireBarFill(int type = -1, BlockManager bm = null)
	{
		// Returns when the game has ended. It also returns when the board has no edge blocks and
		// no boss, unless a tap hint is still owed on level 10 or below with drag power on.
		// Otherwise energy is never counted.
		if (gameComplete || gameOver || (EdgeBlocks.Count <= 0 && bossNo <= 0 && (UserProfile.CurrentLevel > 10 || (PlayerPrefs.GetInt("stripeTapHint", 0) != 0 && PlayerPrefs.GetInt("bombTapHint", 0) != 0 && PlayerPrefs.GetInt("RainbowTapHint", 0) != 0) || !gengerateByDragPower)))
		{
			return;
		}
		bool flag = false;
		// The star flies to the bar only while the bar is not yet full, and only on levels above 8
		// with edge blocks or a boss.
		if (bm != null && onFireCounter < barFillValue && (EdgeBlocks.Count > 0 || bossNo > 0))
		{
			if (UserProfile.CurrentLevel > 8)
			{
				Vector3 position = GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).position;
				position = new Vector3(position.x, position.y, -5f);
				StartCoroutine("onfairy_stick_flash");
				int candyNo = 1;
				if (bm._Candy != null)
				{
					// The colour digit comes from the candy name as in finalAnim; the texture
					// offsets below use the same colour table.
					candyNo = int.Parse(bm._Candy.name.Substring(6, 1));
				}
				GameObject linePart = ParticleSpawner.ParticlePool.Spawn("sugar_line_G").gameObject;
				linePart.transform.GetComponent<DestroyObject>().Delay = 0.6f;
				linePart.transform.GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.sugarCrushStars[candyNo - 1];
				linePart.transform.position = new Vector3(bm._Block.position.x, bm._Block.position.y, bm._Block.position.z - 5f);
				linePart.transform.localPosition = new Vector3(linePart.transform.localPosition.x, linePart.transform.localPosition.y, -5f);
				linePart.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				Material material = linePart.transform.GetComponent<TrailRenderer>().material;
				float x = 0.75f;
				float y = 0.5f;
				if (candyNo == 1)
				{
					x = 0.5f;
					y = 0f;
				}
				else if (candyNo == 2)
				{
					x = 0.5f;
					y = 0.5f;
				}
				else if (candyNo == 3)
				{
					x = 0f;
					y = 0f;
				}
				else if (candyNo == 4)
				{
					x = 0f;
					y = 0.5f;
				}
				else if (candyNo == 5)
				{
					x = 0.75f;
					y = 0.5f;
				}
				else if (candyNo == 6)
				{
					x = 0.25f;
					y = 0.5f;
				}
				else if (candyNo == 7)
				{
					x = 0.25f;
					y = 0f;
				}
				material.SetTextureOffset("_MainTex", new Vector2(x, y));
				float randX = UnityEngine.Random.Range(-3f, 3f);
				float randY = UnityEngine.Random.Range(-5f, 5f);
				iTween.MoveBy(linePart, iTween.Hash("x", randX, "y", randY, "time", 0.75f, "easeType", iTween.EaseType.easeOutSine));
				linePart.gameObject.AddComponent<SlerpTest62>().startAnimation(linePart.transform.position, position, 0);
			}
		}
		// Adds energy by power type: 0 comb, 1 vertical stripe, 2 horizontal stripe, 37 and 38 the
		// two other stripes, 3 bomb, 4 rainbow. Any other type adds nothing.
		if (type == 0)
		{
			onFireCounter += combEnergy;
		}
		else if (type == 1)
		{
			onFireCounter += stripeVEnergy;
		}
		else if (type == 2)
		{
			onFireCounter += stripeHEnergy;
		}
		else if (type == 37)
		{
			onFireCounter += stripeLEnergy;
		}
		else if (type == 38)
		{
			onFireCounter += stripeREnergy;
		}
		else if (type == 3)
		{
			onFireCounter += bombEnergy;
		}
		else if (type == 4)
		{
			onFireCounter += rainbowEnergy;
		}
		if (type == -1)
		{
			// Each search finds the first block of type 42 to 51 that holds a candy with the given
			// power tag, or -1 if there is none.
			int tutCombIndex = totalBlockList.FindIndex((BlockManager o) => o._Candy != null && o._Candy.tag == "1" && o._BlockType > 41 && o._BlockType < 52);
			int tutHCombIndex = totalBlockList.FindIndex((BlockManager o) => o._Candy != null && o._Candy.tag == "2" && o._BlockType > 41 && o._BlockType < 52);
			int tutLCombIndex = totalBlockList.FindIndex((BlockManager o) => o._Candy != null && o._Candy.tag == "37" && o._BlockType > 41 && o._BlockType < 52);
			int tutRCombIndex = totalBlockList.FindIndex((BlockManager o) => o._Candy != null && o._Candy.tag == "38" && o._BlockType > 41 && o._BlockType < 52);
			int tutBCombIndex = totalBlockList.FindIndex((BlockManager o) => o._Candy != null && o._Candy.tag == "3" && o._BlockType > 41 && o._BlockType < 52);
			int tutRCombIndex2 = totalBlockList.FindIndex((BlockManager o) => o._Candy != null && o._Candy.tag == "4" && o._BlockType > 41 && o._BlockType < 52);
			// Marks the bar ready if triggering an existing power candy would fill it. For
			// example, counter 80, stripeVEnergy 25, barFillValue 100 and a tag "1" candy give 105
			// >= 100.
			if ((onFireCounter + stripeVEnergy >= barFillValue && tutCombIndex != -1) || (onFireCounter + stripeHEnergy >= barFillValue && tutHCombIndex != -1) || (onFireCounter + stripeLEnergy >= barFillValue && tutLCombIndex != -1) || (onFireCounter + stripeREnergy >= barFillValue && tutRCombIndex != -1) || (onFireCounter + bombEnergy >= barFillValue && tutBCombIndex != -1) || (onFireCounter + rainbowEnergy >= barFillValue && tutRCombIndex2 != -1))
			{
				flag = true;
			}
			if (UserProfile.CurrentLevel <= 10 && !GamePlayUI.instance.isHelpOnScreen && (PlayerPrefs.GetInt("stripeTapHint", 0) == 0 || PlayerPrefs.GetInt("bombTapHint", 0) == 0 || PlayerPrefs.GetInt("RainbowTapHint", 0) == 0) && gengerateByDragPower)
			{
				// Shows at most one hint per call, checking stripe, then bomb, then rainbow. Each
				// PlayerPrefs flag is set before the hand is created, so a hint never shows twice.
				if (PlayerPrefs.GetInt("stripeTapHint", 0) == 0 && (tutCombIndex != -1 || tutHCombIndex != -1 || tutLCombIndex != -1 || tutRCombIndex != -1))
				{
					PlayerPrefs.SetInt("stripeTapHint", 1);
					GameObject stripeHand = UnityEngine.Object.Instantiate(GamePlayUI.instance.PrefabhandParent);
					stripeHand.name = "handParentTapHint";
					Transform stripeTarget = null;
					if (tutCombIndex != -1)
					{
						stripeTarget = totalBlockList[tutCombIndex]._Block;
					}
					else if (tutHCombIndex != -1)
					{
						stripeTarget = totalBlockList[tutHCombIndex]._Block;
					}
					else if (tutLCombIndex != -1)
					{
						stripeTarget = totalBlockList[tutLCombIndex]._Block;
					}
					else if (tutRCombIndex != -1)
					{
						stripeTarget = totalBlockList[tutRCombIndex]._Block;
					}
					stripeHand.transform.SetParent(stripeTarget);
					stripeHand.transform.localPosition = new Vector3(0f, 0f, -2f);
					if (handParentAnim.instance != null)
					{
						handParentAnim.instance.StartCoroutine("HandAnim", stripeTarget);
						handParentAnim.instance.StartCoroutine("RemoveHandAnim", 5f);
					}
				}
				else if (PlayerPrefs.GetInt("bombTapHint", 0) == 0 && tutBCombIndex != -1)
				{
					PlayerPrefs.SetInt("bombTapHint", 1);
					GameObject bombHand = UnityEngine.Object.Instantiate(GamePlayUI.instance.PrefabhandParent);
					bombHand.name = "handParentTapHint";
					Transform bombTarget = null;
					if (tutBCombIndex != -1)
					{
						bombTarget = totalBlockList[tutBCombIndex]._Block;
					}
					bombHand.transform.SetParent(bombTarget);
					bombHand.transform.localPosition = new Vector3(0f, 0f, -2f);
					if (handParentAnim.instance != null)
					{
						handParentAnim.instance.StartCoroutine("HandAnim", bombTarget);
						handParentAnim.instance.StartCoroutine("RemoveHandAnim", 5f);
					}
				}
				else if (PlayerPrefs.GetInt("RainbowTapHint", 0) == 0 && tutRCombIndex2 != -1)
				{
					PlayerPrefs.SetInt("RainbowTapHint", 1);
					GameObject rainbowHand = UnityEngine.Object.Instantiate(GamePlayUI.instance.PrefabhandParent);
					rainbowHand.name = "handParentTapHint";
					Transform rainbowTarget = null;
					if (tutRCombIndex2 != -1)
					{
						rainbowTarget = totalBlockList[tutRCombIndex2]._Block;
					}
					// The rainbow hint animates over the rainbow block plus its first adjacent
					// block that holds a candy and has type 42 to 51, which shows a swipe between
					// the two.
					List<BlockManager> handBlocks = new List<BlockManager>();
					handBlocks.Add(totalBlockList[tutRCombIndex2]);
					foreach (BlockManager tutArrangedBlock in totalBlockList[tutRCombIndex2]._AdjacentBlocks)
					{
						if (tutArrangedBlock != null && tutArrangedBlock._BlockType > 41 && tutArrangedBlock._BlockType < 52 && tutArrangedBlock._Candy != null)
						{
							handBlocks.Add(tutArrangedBlock);
							break;
						}
					}
					rainbowHand.transform.SetParent(rainbowTarget);
					rainbowHand.transform.localPosition = new Vector3(0f, 0f, -2f);
					if (handParentAnim.instance != null)
					{
						handParentAnim.instance.StartCoroutine("HandAnimWithList", handBlocks);
						handParentAnim.instance.StartCoroutine("RemoveHandAnim", 5f);
					}
				}
			}
		}
		// Caps the counter at the integer part of barFillValue, so the bar fraction never goes
		// above 1.
		if (onFireCounter >= (int)barFillValue)
		{
			onFireCounter = (int)barFillValue;
			flag = true;
		}
		// The boss_onfire object for the current boss count is only turned on, never off here,
		// once the bar is full or ready, or when helpMatchBossStage is 2.
		if ((flag || helpMatchBossStage == 2) && !GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).gameObject.activeInHierarchy)
		{
			GamePlayUI.instance.onFireContainer.Find("boss_onfire" + totalBoss).gameObject.SetActive(true);
		}
		// Hint-only calls (type -1) leave the bar as it is. Energy gains redraw it after 1 second,
		// giving a flying star time to arrive.
		if (type != -1)
		{
			Invoke("barFillAnim", 1f);
		}
	}

	private void barFillAnim()
	{
		StartCoroutine(PlayClip(GamePlaySounds.instance.ProgressBarShortTime, 1f));
		// The fill fraction is counter over capacity, e.g. 50 / 100 gives 0.5. The tween runs from
		// the current fill so repeated gains continue smoothly.
		float fillTarget = onFireCounter / barFillValue;
		Image component = GamePlayUI.instance.onFireContainer.Find("Onfire-Bar").Find("barfill").GetComponent<Image>();
		float fillAmount = component.fillAmount;
		iTween.ValueTo(base.gameObject, iTween.Hash("from", fillAmount, "to", fillTarget, "time", 1f, "easetype", "linear", "onupdate", "updateOnfireBar", "onupdatetarget", base.gameObject));
	}

	private IEnumerator onfairy_stick_flash()
	{
		// The flash starts 1 second after the star is launched and stays on for 1 second.
		yield return new WaitForSeconds(1f);
		GamePlayUI.instance.onFireContainer.Find("fairy_stick_flash").gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		GamePlayUI.instance.onFireContainer.Find("fairy_stick_flash").gameObject.SetActive(false);
	}

	/// <summary>
	/// iTween onupdate target: it writes each interpolated value from barFillAnim straight into the
	/// bar Image's fillAmount.
	/// </summary>
	private void updateOnfireBar(float barValue)
	{
		GamePlayUI.instance.onFireContainer.Find("Onfire-Bar").Find("barfill").GetComponent<Image>().fillAmount = barValue;
	}
}
