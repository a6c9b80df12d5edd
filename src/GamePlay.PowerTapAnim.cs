/*
 * Runs the board-wide presentation around a power tap and supplies candy placement helpers for
 * GamePlay. startTapToGeneratePowerAnim and endTapToGeneratePowerAnim form a pair. The first
 * notifies the character and boss controllers, lights one of the four Power-N panels, wobbles or
 * dims candies in totalUsebleBlockList according to the mode, darkens the background and swaps the
 * music. The second resets all four panels and every candy block, whatever mode was used, and
 * restores the normal track. The start method schedules a delayed call to fun, and the end method
 * cancels it. GetCandyForBlock and MoveShuffleCandies pick candies and tween them onto blocks, and
 * GenerateSurprisePowerCandy turns a candy into a surprise candy that carries a counter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LannoLin.Controllers;
using DG.Tweening;

#region CANDYBLEND

public partial class GamePlay : MonoBehaviour
{
		/// <summary>
		/// Moves a candy to targetBlock's local position and then rewrites some of that block's
		/// type codes. The moveTime argument is overwritten with 0.4 on entry, so the tween takes
		/// 0.3 seconds (0.4 − 0.1) after Delay whatever the caller passes. A null _Object skips
		/// everything, including the type rewrite.
		/// </summary>
		void MoveShuffleCandies(GameObject _Object, BlockManager targetBlock, float moveTime, float Delay, bool keepZzero = true){
			if (_Object != null) {
			moveTime = 0.4f;
				Vector3 s = _Object.transform.localPosition;
				Vector3 t = targetBlock._Block.localPosition;

				// With keepZzero the z of both start and target drops to 0. The flattened start is
				// written back to the candy at once, so the tween begins from depth 0 rather than
				// from the candy's old depth.
				if (keepZzero) {
					s = new Vector3 (s.x, s.y, 0);
					t = new Vector3 (t.x, t.y, 0);
				}

				_Object.transform.localPosition = s;

				// Whichever of the four branches runs, the same linear local-space iTween.MoveTo
				// is started. On completion iTween sends candyLand to this component's GameObject,
				// so candyLand is called once for each moved candy.
				if (Mathf.Abs (_Object.transform.position.x - t.x) < 0.3f) {
					if (_Object.tag == "11") {
						iTween.MoveTo (_Object, iTween.Hash ("position", t,
              "easeType", iTween.EaseType.linear,
              "delay", Delay,
              "time", moveTime - 0.1f,
              "isLocal", true,
              "oncompletetarget", gameObject,
              "oncomplete", "candyLand"));
					} else {
						iTween.MoveTo (_Object, iTween.Hash ("position", t,
              "easeType", iTween.EaseType.linear,
              "delay", Delay,
              "time", moveTime - 0.1f,
              "isLocal", true,
              "oncompletetarget", gameObject,
              "oncomplete", "candyLand"));
					}

				} else {
					if (_Object.tag == "11") {
						iTween.MoveTo (_Object, iTween.Hash ("position", t,
              "easeType", iTween.EaseType.linear,
              "delay", Delay,
              "time", moveTime - 0.1f,
              "isLocal", true,
              "oncompletetarget", gameObject,
              "oncomplete", "candyLand"));
						
					} else {
						iTween.MoveTo (_Object, iTween.Hash ("position", t,
              "easeType", iTween.EaseType.linear,
              "delay", Delay,
              "time", moveTime - 0.1f,
              "isLocal", true,
              "oncompletetarget", gameObject,
              "oncomplete", "candyLand"));	
					}
					
				}
				// The remap runs as soon as the tween starts, not when the candy lands: 44 becomes
				// 42, 45 becomes 43 and 47 becomes 46. Any other value is left alone.
				if (targetBlock._BlockType == 44) {
					targetBlock._BlockType = 42;
				} else if (targetBlock._BlockType == 45) {
					targetBlock._BlockType = 43;
				} else if (targetBlock._BlockType == 47) {
					targetBlock._BlockType = 46;
				}
			}
		}

		/// <summary>
		/// Enters the power-aiming state for power mode 1 to 4. Fairy and rabbit are exclusive
		/// here, and fairy wins if both exist. The cat and each boss controller that exists are
		/// notified independently.
		/// </summary>
		public void startTapToGeneratePowerAnim(int mode){
		if (GamePlayUI.instance.FairyCharacter != null) {
			FairyAnimationController.instance.OnPowerClick ();
		} else if (GamePlayUI.instance.RabbitCharacter != null) {
			RabbitAnimationController.instance.OnPowerClick ();
		}
		if(GamePlayUI.instance.CatCharacter != null){
			CatAnimationController.instance.OnPowerClick ();
		}

		if(Boss1AnimationController.instance != null){
			Boss1AnimationController.instance.OnPowerClick ();
		}
		if(Boss2AnimationController.instance != null){
			Boss2AnimationController.instance.OnPowerClick ();
		}
		if(Boss3AnimationController.instance != null){
			Boss3AnimationController.instance.OnPowerClick ();
		}
		GamePlayUI.instance.HidePauseButton ();

		MatchIndicator.instance.StopHint ();
		// isPowerInUse is set true here, and endTapToGeneratePowerAnim reads it without clearing
		// it.
		GamePlayUI.instance.isPowerInUse = true;

		// Candy tags, parsed as integers, that each mode lets the player act on; modes 3 and 4
		// share one list. A candy tag that is not an integer string makes int.Parse throw while
		// the board is scanned.
		List<int> powerOnePercentageBlock = new List<int> ()  {0, 1, 2, 3, 4,  8, 20, 37, 38};
		List<int> powerTwoPercentageBlock = new List<int> () {
			0, 1, 2, 3, 4, 
			5, 6, 7, 8, 9, 
			12, 13, 14, 16, 17, 
			19, 20, 21, 24, 25, 
			27, 28, 29, 30, 31, 
			34, 35, 37, 38, 39
			}; 
		List<int> powerThreeAndfourPercentageBlock = new List<int> () { 0, 29 };
		GamePlayUI.instance.Power_Active_Sky.SetActive (true);
		GameObject temp = null;
		// Only the panel matching mode gets its canvas sorting override and spinning rays. A mode
		// outside 1 to 4 lights no panel and, below, changes no candy. iTween.RotateBy counts in
		// full turns, so z −5 over a looping 10 seconds is 1800 degrees per loop, half a turn each
		// second.
		if (mode == 1) {
			GamePlayUI.instance.PowerPanel.transform.Find("Power-1").GetComponent<Canvas> ().overrideSorting = true;
			temp = GamePlayUI.instance.PowerPanel.transform.Find("Power-1").Find("Image-rays").gameObject;
			if(temp != null){
				temp.SetActive (true);
				iTween.RotateBy (temp, iTween.Hash ("z", -5f, "time", 10f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
			}
		} else if (mode == 2) {
			GamePlayUI.instance.PowerPanel.transform.Find("Power-2").GetComponent<Canvas> ().overrideSorting = true;
			temp = GamePlayUI.instance.PowerPanel.transform.Find("Power-2").Find("Image-rays").gameObject;
			if(temp != null){
				temp.SetActive (true);
				iTween.RotateBy (temp, iTween.Hash ("z", -5f, "time", 10f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
			}
		} else if (mode == 3) {
			GamePlayUI.instance.PowerPanel.transform.Find("Power-3").GetComponent<Canvas> ().overrideSorting = true;
			temp = GamePlayUI.instance.PowerPanel.transform.Find("Power-3").Find("Image-rays").gameObject;
			if(temp != null){
				temp.SetActive (true);
				iTween.RotateBy (temp, iTween.Hash ("z", -5f, "time", 10f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
			}
		} else if (mode == 4) {
			GamePlayUI.instance.PowerPanel.transform.Find("Power-4").GetComponent<Canvas> ().overrideSorting = true;
			temp = GamePlayUI.instance.PowerPanel.transform.Find("Power-4").Find("Image-rays").gameObject;
			if(temp != null){
				temp.SetActive (true);
				iTween.RotateBy (temp, iTween.Hash ("z", -5f, "time", 10f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
			}
		}
			
			// Only blocks whose _BlockType lies strictly between 41 and 52, that is 42 to 51, and
			// that hold a candy are considered.
			foreach (BlockManager _Block in totalUsebleBlockList) {
				if (_Block != null && _Block._Candy != null) {
					if (mode == 1) {
					if (_Block != null && _Block._BlockType > 41 && _Block._BlockType < 52 && _Block._Candy != null && powerOnePercentageBlock.Contains(int.Parse(_Block._Candy.tag))) {
						// The wobble sets the candy to 9 degrees and turns off its Animator so the
						// Animator no longer drives the rotation. A ping-pong RotateBy of −0.05
						// turns (−18 degrees) over 0.2 seconds then swings it between 9 and −9
						// degrees.
						_Block._Candy.transform.localEulerAngles = new Vector3 (0, 0, 9);
						_Block._Candy.GetComponent<Animator>().enabled = false;
							iTween.RotateBy (_Block._Candy, iTween.Hash ("z", -0.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
					}
				} else if (mode == 2) {
					if (_Block != null && _Block._BlockType > 41 && _Block._BlockType < 52 && _Block._Candy != null && powerTwoPercentageBlock.Contains(int.Parse(_Block._Candy.tag))) {
						// In mode 2 an eligible candy wobbles only if at least one block returned
						// by addCrossAdjacentBlocks is also a 42–51 block holding an eligible
						// candy. One such neighbour is enough.
						bool _IsMatching = false;

							foreach (BlockManager item in MatchIndicator.instance.addCrossAdjacentBlocks (_Block, _Block._AdjacentBlocks)) {
							if (item._Block != null && item._Candy != null && item._BlockType > 41 && item._BlockType < 52 && powerTwoPercentageBlock.Contains(int.Parse(item._Candy.tag))) {
								_IsMatching = true;
							}
						}
						
						if (_IsMatching) {
							_Block._Candy.transform.localEulerAngles = new Vector3 (0, 0, 9);
							_Block._Candy.GetComponent<Animator>().enabled = false;
							iTween.RotateBy (_Block._Candy, iTween.Hash ("z", -0.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
						} else {
							// An eligible candy with no eligible neighbour has its block's
							// collider disabled so it cannot be tapped, and is drawn at 35 percent
							// opacity. Candies whose tag is not in the list keep their normal
							// look.
							_Block._Block.GetComponent<PolygonCollider2D> ().enabled = false;
							_Block._Candy.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 0.35f);
						}
					}
				} else if (mode == 3 || mode == 4) {
					if (_Block != null && _Block._BlockType > 41 && _Block._BlockType < 52 && _Block._Candy != null && powerThreeAndfourPercentageBlock.Contains(int.Parse(_Block._Candy.tag))) {
							_Block._Candy.transform.localEulerAngles = new Vector3 (0, 0, 9);
							_Block._Candy.GetComponent<Animator>().enabled = false;
							iTween.RotateBy (_Block._Candy, iTween.Hash ("z", -0.05f, "time", 0.2f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
						} 
					}
				}
			}

		// BlackBG is moved to the origin at z 0.21 before its fade-in. endTapToGeneratePowerAnim
		// fades it out again but leaves its position as is.
		GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3 (0, 0, 0.21f);
		GamePlayUI.instance.BlackBG.FadeInAlpha (0.3f, 0.7f);

		// The music changes only when music is enabled. powerBgSound1 plays once while iTween
		// ramps the source from 0.3 to full volume over 2.5 seconds. fun is scheduled for exactly
		// the clip's length, so the looping powerBgSound2 takes over as the first clip ends.
		if(AudioManager.isMusicEnabled == true) {
		GamePlayUI.instance.gameplayBG.clip = GamePlaySounds.instance.powerBgSound1;
		iTween.AudioFrom( GamePlayUI.instance.gameObject, iTween.Hash( "audiosource", GamePlayUI.instance.gameplayBG, "volume", 0.3f, "time", 2.5f, "easetype", iTween.EaseType.linear ) );		
		iTween.AudioTo( GamePlayUI.instance.gameObject, iTween.Hash( "audiosource", GamePlayUI.instance.gameplayBG, "volume", 1f, "time", 2.5f, "easetype", iTween.EaseType.linear ) );
		GamePlayUI.instance.gameplayBG.Play ();
		GamePlayUI.instance.gameplayBG.loop = false;
		Invoke ("fun",GamePlaySounds.instance.powerBgSound1.length);
		}
	}

	/// <summary>
	/// Second stage of the power music, reached through the Invoke in startTapToGeneratePowerAnim.
	/// It checks the music setting again at the moment it runs.
	/// </summary>
	void fun()
	{
	if(AudioManager.isMusicEnabled == true) {
		GamePlayUI.instance.gameplayBG.clip = GamePlaySounds.instance.powerBgSound2;
		GamePlayUI.instance.gameplayBG.Play ();
		GamePlayUI.instance.gameplayBG.loop =true;
		}
	}

	/// <summary>
	/// Leaves the power-aiming state, whatever mode started it. The same controllers receive
	/// OnPowerComplete under the same rule as the start method, with fairy taking precedence over
	/// rabbit.
	/// </summary>
	public void endTapToGeneratePowerAnim(){
		if (GamePlayUI.instance.FairyCharacter != null) {
			FairyAnimationController.instance.OnPowerComplete ();
		} else if (GamePlayUI.instance.RabbitCharacter != null) {
			RabbitAnimationController.instance.OnPowerComplete ();
		}
		if(GamePlayUI.instance.CatCharacter != null){
			CatAnimationController.instance.OnPowerComplete ();
		}
		if(Boss1AnimationController.instance != null){
			Boss1AnimationController.instance.OnPowerComplete ();
		}
		if(Boss2AnimationController.instance != null){
			Boss2AnimationController.instance.OnPowerComplete ();
		}
		if(Boss3AnimationController.instance != null){
			Boss3AnimationController.instance.OnPowerComplete ();
		}
		GamePlayUI.instance.ShowPauseButton ();
		// FairySelectCandyCompAnim runs only if isPowerInUse is already false at this point. The
		// start method sets it true and this method does not clear it.
		if (FairyAnimationController.instance != null && !GamePlayUI.instance.isPowerInUse) {
			FairyAnimationController.instance.FairySelectCandyCompAnim ();
		}

		if(AudioManager.isMusicEnabled == true) {
			// The pending fun call is cancelled first. Otherwise it could fire afterwards and
			// replace the restored track with the looping power music.
			CancelInvoke("fun");
			// With a boss present, BossBgSound is chosen and PlayDelayed(1f) is issued; otherwise
			// GameplayBgSound is chosen. In both cases the same 0.3-to-1 volume ramp over 2.5
			// seconds and a looping Play follow.
			if (GamePlayUI.instance.BossCharacter != null) {
					GamePlayUI.instance.gameplayBG.clip = GamePlaySounds.instance.BossBgSound;
					GamePlayUI.instance.gameplayBG.PlayDelayed(1f);	
			} else {
					GamePlayUI.instance.gameplayBG.clip = GamePlaySounds.instance.GameplayBgSound;
			}

			iTween.AudioFrom( GamePlayUI.instance.gameObject, iTween.Hash( "audiosource", GamePlayUI.instance.gameplayBG, "volume", 0.3f, "time", 2.5f, "easetype", iTween.EaseType.linear ) );		
			iTween.AudioTo( GamePlayUI.instance.gameObject, iTween.Hash( "audiosource", GamePlayUI.instance.gameplayBG, "volume", 1f, "time", 2.5f, "easetype", iTween.EaseType.linear ) );
			GamePlayUI.instance.gameplayBG.loop = true;
			GamePlayUI.instance.gameplayBG.Play ();
		}


		GamePlayUI.instance.Power_Active_Sky.SetActive (false);
		// Every candy on a 42–51 block is reset, not only those the start method changed. Its
		// Animator is turned back on, its iTween tweens are stopped, its rotation goes to zero,
		// its scale to one and its opacity to full.
		foreach (BlockManager _Block in totalUsebleBlockList) {
			if (_Block != null && _Block._BlockType > 41 && _Block._BlockType < 52 && _Block._Candy != null) {
				_Block._Candy.GetComponent<Animator> ().enabled = true;
				iTween.Stop (_Block._Candy);
				_Block._Candy.transform.localEulerAngles = Vector3.zero;
				_Block._Candy.transform.localScale = Vector3.one;
				_Block._Candy.GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, 1);
			}
		}

		GamePlayUI.instance.BlackBG.FadeOutAlpha (0.3f, 0f);

		// All four panels are reset, not just the one the start method lit, so this method needs
		// no mode argument.
		GamePlayUI.instance.PowerPanel.transform.Find("Power-1").GetComponent<Canvas> ().overrideSorting = false;
		
		GameObject temp1 = GamePlayUI.instance.PowerPanel.transform.Find("Power-1").Find("Image-rays").gameObject;
		if(temp1 != null){
			temp1.SetActive (false);
			iTween.Stop (temp1);
		}


		GamePlayUI.instance.PowerPanel.transform.Find("Power-2").GetComponent<Canvas> ().overrideSorting = false;
		
		GameObject temp2 = GamePlayUI.instance.PowerPanel.transform.Find("Power-2").Find("Image-rays").gameObject;
		if(temp2 != null){
			temp2.SetActive (false);
			iTween.Stop (temp2);
		}

		GamePlayUI.instance.PowerPanel.transform.Find("Power-3").GetComponent<Canvas> ().overrideSorting = false;
		
		GameObject temp3 = GamePlayUI.instance.PowerPanel.transform.Find("Power-3").Find("Image-rays").gameObject;
		if(temp3 != null){
			temp3.SetActive (false);
			iTween.Stop (temp3);
		}
		GamePlayUI.instance.PowerPanel.transform.Find("Power-4").GetComponent<Canvas> ().overrideSorting = false;
		
		GameObject temp4 = GamePlayUI.instance.PowerPanel.transform.Find("Power-4").Find("Image-rays").gameObject;
		if(temp4 != null){
			temp4.SetActive (false);
			iTween.Stop (temp4);
		}
	}

	/// <summary>
	/// Returns a power button to its resting state. Its backLite child, if there is one, goes back
	/// to ParticleSpawner.ParticlePool and is reparented under the ParticleSpawner object. The
	/// whole button hierarchy then moves to BackgroundLayer.
	/// </summary>
	public void endPowerBtnAnim(GameObject power){
		if (power.transform.Find ("backLite") != null) {
			Transform temp = power.transform.Find ("backLite");
			ParticleSpawner.ParticlePool.Despawn (temp);
			temp.SetParent (GameObject.Find ("ParticleSpawner").transform);
		}
		power.SetLayerRecursively (LayerMask.NameToLayer("BackgroundLayer"));
	}


	/// <summary>
	/// Chooses an unused candy from Candies that would not complete a line of three on block b, and
	/// adds its index to matchedCandy, so the caller's list is used up across calls. Candidates are
	/// compared with neighbours by GameObject name. If every unused candy would make a line, the
	/// first unused one is returned anyway. If every index is already used, the result is null.
	/// </summary>
	GameObject GetCandyForBlock(BlockManager b, List<GameObject> Candies, List<int> matchedCandy){
        for (int candy = 0; candy < Candies.Count; candy++) {
            if (!matchedCandy.Contains (candy)) {
				bool candyCreator = true;
                // Rows are absolute across boards, each board spanning nine rows. On board 2 the
                // lowest allowed row is 9 and the highest is 9 + TotalRowCount − 1. Columns run
                // from 0 to TotalColumnCount − 1.
                if (b._RowID - 1 >= (GamePlayUI.instance.CurrentBoard - 1) * 9) {

				// A neighbour counts only if its type is 39 to 51 or above 90. x == Mathf.Clamp(x,
				// 39, 51) holds only inside that range; for example 52 clamps to 51 and fails.
				// This first check covers the two preceding rows; the next three cover the two
				// following rows, the two columns to the left and the two to the right.
				if (_BlockList [b._RowID - 1][ b._ColumnID]._BlockType == Mathf.Clamp(_BlockList [b._RowID - 1][b._ColumnID]._BlockType, 39, 51) || _BlockList [b._RowID - 1][ b._ColumnID]._BlockType > 90) {
					if (_BlockList[b._RowID - 1][ b._ColumnID]._Candy != null && _BlockList[b._RowID - 1][ b._ColumnID]._Candy.name == Candies [candy].name && b._RowID - 2 >= (GamePlayUI.instance.CurrentBoard - 1) * 9) {

						if (_BlockList [b._RowID - 2] [ b._ColumnID]._BlockType == Mathf.Clamp(_BlockList [b._RowID - 2][b._ColumnID]._BlockType, 39, 51) || _BlockList [b._RowID - 2][ b._ColumnID]._BlockType > 90) {
							if (_BlockList[b._RowID - 2][ b._ColumnID]._Candy != null && _BlockList[b._RowID - 2][ b._ColumnID]._Candy.name == Candies [candy].name) {
								candyCreator = false;
							}
						}
					}
				}
				}

                if (b._RowID + 1 < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9) {
				if (_BlockList [b._RowID + 1][ b._ColumnID]._BlockType == Mathf.Clamp(_BlockList [b._RowID + 1][b._ColumnID]._BlockType, 39, 51) || _BlockList [b._RowID + 1][ b._ColumnID]._BlockType > 90) {
					if (_BlockList [b._RowID + 1][ b._ColumnID]._Candy != null && _BlockList [b._RowID + 1][ b._ColumnID]._Candy.name == Candies [candy].name && b._RowID + 2 < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9) {

						if (_BlockList [b._RowID + 2][ b._ColumnID]._BlockType == Mathf.Clamp(_BlockList [b._RowID + 2][b._ColumnID]._BlockType, 39, 51) || _BlockList [b._RowID + 2][ b._ColumnID]._BlockType > 90) {
							if (_BlockList[b._RowID + 2][ b._ColumnID]._Candy != null && _BlockList[b._RowID + 2][ b._ColumnID]._Candy.name == Candies [candy].name) {
								candyCreator = false;
							}	
						}
					}
				}
				}

				if (b._ColumnID - 1 >= 0) {
				if (_BlockList [b._RowID][ b._ColumnID - 1]._BlockType == Mathf.Clamp(_BlockList [b._RowID][ b._ColumnID - 1]._BlockType, 39, 51) || _BlockList [b._RowID][ b._ColumnID - 1]._BlockType > 90 ) {
					if (_BlockList [b._RowID][ b._ColumnID - 1]._Candy != null && _BlockList [b._RowID][ b._ColumnID - 1]._Candy.name == Candies [candy].name && b._ColumnID - 2 >= 0) {

						if (_BlockList [b._RowID][ b._ColumnID - 2]._BlockType == Mathf.Clamp(_BlockList [b._RowID][ b._ColumnID - 2]._BlockType, 39, 51) || _BlockList [b._RowID][ b._ColumnID - 2]._BlockType > 90 ) {
							if (_BlockList[b._RowID][ b._ColumnID - 2]._Candy != null && _BlockList[b._RowID][ b._ColumnID - 2]._Candy.name == Candies [candy].name) {
								candyCreator = false;
							}
						}
					}
				}
				}

				if (b._ColumnID + 1 < TotalColumnCount) {
				if (_BlockList [b._RowID][ b._ColumnID + 1]._BlockType == Mathf.Clamp(_BlockList [b._RowID][ b._ColumnID + 1]._BlockType, 39, 51) || _BlockList [b._RowID][ b._ColumnID + 1]._BlockType > 90 ) {
					if (_BlockList [b._RowID][ b._ColumnID + 1]._Candy != null && _BlockList [b._RowID][ b._ColumnID + 1]._Candy.name == Candies [candy].name && b._ColumnID + 2 < TotalColumnCount) {

						if (_BlockList [b._RowID][ b._ColumnID + 2]._BlockType == Mathf.Clamp(_BlockList [b._RowID][ b._ColumnID + 2]._BlockType, 39, 51) || _BlockList [b._RowID][ b._ColumnID + 2]._BlockType > 90 ) {
							if (_BlockList[b._RowID][ b._ColumnID + 2]._Candy != null && _BlockList[b._RowID][ b._ColumnID + 2]._Candy.name == Candies [candy].name) {
								candyCreator = false;
							}
						}
					}
				}
				}


				// These last two checks catch b as the middle of a line, with one block on each
				// side vertically and then horizontally. Together with the four one-sided checks
				// they cover every straight three-in-a-row through b.
				if (b._RowID - 1 >= (GamePlayUI.instance.CurrentBoard - 1) * 9) {
				if (_BlockList [b._RowID - 1][ b._ColumnID]._BlockType == Mathf.Clamp(_BlockList [b._RowID - 1][ b._ColumnID]._BlockType, 39, 51) || _BlockList [b._RowID - 1][ b._ColumnID]._BlockType > 90) {
					if (_BlockList[b._RowID - 1][ b._ColumnID]._Candy != null && _BlockList[b._RowID - 1][ b._ColumnID]._Candy.name == Candies [candy].name && b._RowID + 1 < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9) {

						if (_BlockList [b._RowID + 1][ b._ColumnID]._BlockType == Mathf.Clamp(_BlockList [b._RowID + 1][b._ColumnID]._BlockType, 39, 51) || _BlockList [b._RowID + 1][ b._ColumnID]._BlockType > 90) {
							if (_BlockList[b._RowID + 1][ b._ColumnID]._Candy != null && _BlockList[b._RowID + 1][ b._ColumnID]._Candy.name == Candies [candy].name) {
								candyCreator = false;
							}
						}
					}
				}
				}


				if (b._ColumnID - 1 >= 0) {
				if (_BlockList [b._RowID][ b._ColumnID - 1]._BlockType == Mathf.Clamp(_BlockList [b._RowID][ b._ColumnID - 1]._BlockType, 39, 51) || _BlockList [b._RowID][ b._ColumnID - 1]._BlockType > 90) {
					if (_BlockList [b._RowID][ b._ColumnID - 1]._Candy != null && _BlockList [b._RowID][ b._ColumnID - 1]._Candy.name == Candies [candy].name && b._ColumnID + 1 < TotalColumnCount) {


						if (_BlockList[b._RowID][ b._ColumnID + 1]._BlockType == Mathf.Clamp(_BlockList[b._RowID][ b._ColumnID + 1]._BlockType, 39, 51) || _BlockList [b._RowID][ b._ColumnID + 1]._BlockType > 90) {
							if (_BlockList[b._RowID][ b._ColumnID + 1]._Candy != null && _BlockList[b._RowID][ b._ColumnID + 1]._Candy.name == Candies [candy].name) {
								candyCreator = false;
							}
						}
					}
				}
				}


				// The first candidate that passes all six checks is taken, and later candidates
				// are not examined.
				if (candyCreator) {
                    matchedCandy.Add (candy);
                	return Candies [candy];
                }
            }
        }


        // Fallback when no unused candy avoids a line: the lowest unused index is taken.
        for (int candy = 0; candy < Candies.Count; candy++) {
            if (!matchedCandy.Contains (candy)) {
                matchedCandy.Add (candy);
                return Candies [candy];
            }
        }
        return null;
    }

    /// <summary>
    /// Turns Candy into a surprise-power candy that shows a counter. A candyNo of 0 means a random
    /// colour is picked from GameProcess.instance.ColorComb. Random.Range with int bounds excludes
    /// the upper bound, so any index of that list can come up.
    /// </summary>
    public void GenerateSurprisePowerCandy(GameObject Candy, int candyNo = 0, bool fromTop = false, string counter = "-1"){
        if(candyNo == 0)
            candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0,GameProcess.instance.ColorComb.Count)];
        changeCandyColor(Candy, candyNo, false);
        tk2dSprite _sprite = Candy.GetComponent<tk2dSprite> ();
        
        // The text child is named main. A copy named hide is made further down, after the text is
        // set, so both carry the same counter.
        GameObject main = GameObject.Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
        main.name = "main";
        main.transform.SetParent(Candy.transform);
        main.GetComponent<TextMesh>().fontSize = 45;
        main.gameObject.transform.localScale = new Vector3(0.5f,0.5f,1f);
        main.gameObject.transform.localPosition = new Vector3(-0.22f, -0.2f, -0.15f);



        // The counter comes from, in order: topCounter when fromTop is set, then an explicit
        // counter, then the next value queued in surprisePowerCountList, and otherwise 5. fromTop
        // looks up the entry keyed 18 + candyNo; with no such entry the text is 5.
        if (fromTop) {
            if (topCounterId.Contains (18 + candyNo)) {
                int temp = topCounterId.IndexOf (18 + candyNo);
                List<int> abc = new List<int> ();
                // An entry longer than two characters is treated as a slash-separated queue. Its
                // first number is shown and removed together with its slash: "7/5/3" shows 7 and
                // leaves "5/3", then shows 5 and leaves "3". From then on the short entry is shown
                // each time without being used up.
                if (topCounter [temp].ToString ().Length > 2) { 
                    abc = topCounter [temp].Split ('/').Select (int.Parse).ToArray ().ToList ();
                    main.GetComponent<TextMesh>().text = abc [0].ToString ();
                    topCounter [temp] = topCounter [temp].Remove (0, abc [0].ToString().Length + 1);
                } else {
                    main.GetComponent<TextMesh>().text = topCounter [temp].ToString ();
                }
            } else {
                main.GetComponent<TextMesh>().text = "5";
            }
        } else if (counter != "-1") {
            main.GetComponent<TextMesh>().text = counter;
        } else if (surprisePowerCountList.Count > 0) {
            main.GetComponent<TextMesh>().text = surprisePowerCountList [0].ToString ();
            // Each value in surprisePowerCountList is used by one candy, first in, first out.
            surprisePowerCountList.RemoveAt (0);
        } else {
            main.GetComponent<TextMesh>().text = "5";
        }

        // fValue turns 0–255 channel values into Unity's 0–1 range, so this colour is 23/255,
        // 11/255, 1/255.
        main.GetComponent<TextMesh>().color = new Color(fValue(23.0f),fValue(11),fValue(1));
        _sprite.spriteId = _sprite.GetSpriteIdByName (_sprite.name + "_Selected");
        Candy.tag = "12";
		surprisePowerCandyContainer.Add (Candy);
		// The seventh character of the object's name picks the effect prefab; a name such as
		// Candy_3 gives the path Gameplay/Candy_3_Selected. A name shorter than seven characters
		// makes Substring throw. The candy's own renderer is hidden so only the spawned effect is
		// seen.
		string candyCount = _sprite.name.Substring (6, 1);
		Candy.GetComponent<Renderer>().enabled = false;
		GameObject _EffectOf = Singleton<StackManager>.Instance.SpawnPrefabFromResources ("Gameplay/Candy_"+candyCount+"_Selected",true);
		_EffectOf.transform.localPosition = Vector3.zero;
		// SetParent with worldPositionStays false keeps the local values. The effect is then
		// placed 0.3 units below the candy's origin.
		_EffectOf.transform.SetParent (Candy.transform,false);
		_EffectOf.transform.localPosition = new Vector3 (0,-0.3f,0);
		
		GameObject hide = GameObject.Instantiate(main) as GameObject;
        hide.name = "hide";
        hide.transform.SetParent(Candy.transform);
        hide.SetActive(false);

        // Scale and rotation are reset last, which clears any wobble or scaling left on the candy.
        Candy.transform.localScale = new Vector3 (1, 1, 1);
		Candy.transform.localEulerAngles = new Vector3 (0, 0, 0);
    }



    /// <summary>
    /// Converts a 0–255 colour channel to Unity's 0–1 scale; for example, 23 becomes about 0.09.
    /// </summary>
    float fValue(float f){
        return f/255f;
    }
}

#endregion
