/*
 * Plays a looping tutorial on a 5x5 help board. A candy placed by GenerateStrawberry at a corner
 * is dragged along a line of matched candies into the centre box made by
 * GenerateStrawberryCollect, and the box then releases a ball that flies to the rabbit. Start
 * configures the shared Help component and builds the board, then runs stage1, which starts
 * stage3, which starts stage1 again, so the two corners take turns. Each stage calls Help in a
 * fixed order: colour a group, select it, destroy the middle candies, move the corner candy along
 * saved waypoints, spawn a short-lived copy, then destroy the rest and animate the box. candySmall
 * is the only state kept between frames, so OnDisable can remove a ball that is still in flight.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class VideoMatchBoxCoin : MonoBehaviour {
	/// <summary>
	/// Help component on the same GameObject; every board read and change (blockList, delays,
	/// animations) goes through it.
	/// </summary>
	Help help;
	/// <summary>
	/// Taken from help in Start and read again by strawberryBallAnim to find the rabbit the ball
	/// flies to.
	/// </summary>
	Transform RabbitContainer;
	/// <summary>
	/// Ball currently flying to the rabbit; a field rather than a local so OnDisable can destroy it
	/// if the sequence is cut off before strawberryBallAnim's own Destroy runs.
	/// </summary>
	GameObject candySmall;
	void Start () {
		 help = GetComponent<Help>();		
		 // ResetHelp runs before the size is set and before SetupBoard, so the board is built from
		 // the 5x5 values below.
		 help.ResetHelp();
		help.totalRowCount=5;
		help.totalColumnCount = 5;
		RabbitContainer = help.RabbitContainer;
		RabbitContainer.gameObject.SetActive(true);
		help.SetupBoard();
		help.board.GetComponent<UIPopup_Position_Transform>().PortraitPostion = new Vector3(0f, 0f,-50f);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
		}
		else
		{
			// Outside LandscapeLeft the board is placed straight away at the same z of -50 given
			// to PortraitPostion and scaled to 110.
			help.board.transform.localPosition = new Vector3(0f, 0f, -50f);
			help.board.transform.localScale = new Vector3(110f, 110f, 1f);
		}


		// Started, not yielded; from here stage1 and stage3 start each other in turn.
		StartCoroutine(stage1());
	}
	
	IEnumerator stage1(){
		help.SetHelpDetailWithId("txt_help_matchBoxCoin_1");		
		// Corners [0][0] and [4][4] are the starting candies of stage1 and stage3; [2][2] is the
		// box both lines end in.
		help.GenerateStrawberry(help.blockList[0][0]._Candy.gameObject);

		help.GenerateStrawberry(help.blockList[4][4]._Candy.gameObject);
		help.GenerateStrawberryCollect(help.blockList[2][2]._Candy.gameObject);
		
		// Line order is [0][0] → [0][1] → [1][2] → [2][2], from the starting candy to the box, and
		// the waypoints below follow the same order.
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add ( help.blockList[0][0]);
		candiesToChange.Add (help.blockList[0][1]);
		candiesToChange.Add (help.blockList [1][2]);
		candiesToChange.Add ( help.blockList [2][2]);
		// Integer Random.Range excludes the upper bound, so rand is 1 to 7; the same value colours
		// the group and is passed to SetColorAroundExceptThis for the boxes around it.
		int rand = UnityEngine.Random.Range(1, 8);
		help.ChangeColorOfGroup (candiesToChange,rand);
		help.SetColorAroundExceptThis(candiesToChange, rand);
		yield return new WaitForSeconds (help.helpdelayTime);

		// Waypoints are taken now, while all four candies still exist, because the tag test reads
		// candies that destroyThisCandies removes later; the first point is the starting candy's
		// own block.
		Vector3[] pos = new Vector3[candiesToChange.Count];
		for (var a = 0 ; a < candiesToChange.Count ; a ++)
		{
			// A candy tagged "36" gets a point 0.4 below its block with the box candy's z; others
			// keep the block's y with the starting candy's z. Example: a block at (1, 2) gives (1,
			// 1.6, z) when tagged, (1, 2, z) otherwise.
			if (candiesToChange[a]._Candy != null && candiesToChange[a]._Candy.tag=="36") {
				pos [a] = new Vector3 (candiesToChange [a]._Block.transform.localPosition.x, candiesToChange [a]._Block.transform.localPosition.y -0.4f, help.blockList[2][2]._Candy.localPosition.z);
			} else {
				pos[a]=new Vector3(candiesToChange[a]._Block.transform.localPosition.x,candiesToChange[a]._Block.transform.localPosition.y,help.blockList[0][0]._Candy.localPosition.z);
			
			}
		}

		help.BoxCandyOffAnim (candiesToChange);
		yield return StartCoroutine (help.SelectLine (candiesToChange));
	
		// Only [0][1] and [1][2] are destroyed here; the starting candy must survive to travel and
		// the box stays.
		candiesToChange.Remove (help.blockList [0][0]);
		candiesToChange.Remove(help.blockList[2][2]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));

		help.blockList [0][0]._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(true);
		// CatmullRom path through all four points in 0.8s, matching the wait below; the trail
		// sprite is shown only for that time.
		help.blockList [0][0]._Candy.transform.DOLocalPath (pos, 0.8f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase (Ease.Linear);
		yield return new WaitForSeconds (0.8f);
		help.blockList [0][0]._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(false);

		// A fresh copy is placed where the moved candy now stands and slides in 0.1s to 0.2 below
		// the box candy; destroyCandy removes it 0.2s after being started, 0.1s after it arrives.
		GameObject Candy =(GameObject)Instantiate (Resources.Load ("GamePlay/Strawberry"));
		Candy.transform.SetParent (help.blockList [0][0]._Candy.parent);
		Candy.name = "Strawberry";
		Candy.transform.Find ("coin_trail_sprite").gameObject.SetActive (false);
		Candy.transform.localScale = Vector3.one;
		Candy.transform.localPosition = new Vector3 (help.blockList [0][0]._Candy.localPosition.x, help.blockList [0][0]._Candy.localPosition.y, help.blockList [0][0]._Candy.localPosition.z);
		Candy.transform.Find ("coin_anim_f").GetComponent<Animator>().SetTrigger ("CoinScaleAnim");
		Candy.transform.DOLocalMove(new Vector3(help.blockList [2][2]._Candy.transform.localPosition.x, help.blockList [2][2]._Candy.transform.localPosition.y-0.2f, help.blockList [2][2]._Candy.transform.localPosition.z),0.1f);
		StartCoroutine(destroyCandy(Candy));
		help.blockList[0][0]._Candy.tag = "0";
		candiesToChange.Clear ();
		// The moved candy is destroyed alone with false; after the box animation the list, still
		// holding [0][0], gains [0][1] and [1][2] and is passed with true.
		candiesToChange.Add (help.blockList[0][0]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		help.BoxCandyONAnim ();
		candiesToChange.Add (help.blockList[0][1]);
		candiesToChange.Add (help.blockList[1][2]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, true));
		// Waits for the whole ball flight and then the help delay before handing over to stage3.
		yield return StartCoroutine (strawberryBallAnim(help.blockList [2][2]._Candy.gameObject));
		yield return new WaitForSeconds (help.helpdelayTime);
		StartCoroutine (stage3 ());
		
	}

	IEnumerator stage2(){
		help.SetHelpDetailWithId("txt_help_matchBoxCoin_1");		
		yield return new WaitForSeconds (1f);
		
		List<Box> candiesToChange= new List<Box>();
		candiesToChange.Add ( help.blockList[6][6]);
		candiesToChange.Add (help.blockList[5][5]);
		candiesToChange.Add (help.blockList [5][4]);
		candiesToChange.Add (help.blockList [5][3]);
		
		int rand = UnityEngine.Random.Range(1, 8);
		help.ChangeColorOfGroup (candiesToChange,rand);
		help.SetColorAroundExceptThis(candiesToChange, rand);
		yield return new WaitForSeconds (1f);
		
		Vector3[] pos = new Vector3[candiesToChange.Count];
		for (var a = 0 ; a < candiesToChange.Count ; a ++)
		{
			if (candiesToChange[a]._Candy != null && candiesToChange[a]._Candy.tag=="36") {
				pos [a] = new Vector3 (candiesToChange [a]._Block.transform.localPosition.x, candiesToChange [a]._Block.transform.localPosition.y -0.4f, help.blockList[6][6]._Candy.localPosition.z);
			} 
			else {
				pos [a] = new Vector3 (candiesToChange [a]._Block.transform.localPosition.x, candiesToChange [a]._Block.transform.localPosition.y, -6.3f);
				
			}
		}
		
		
		yield return StartCoroutine (help.SelectLine (candiesToChange));
		
		
		candiesToChange.Remove (help.blockList [6][6]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		
		
		help.blockList [6][6]._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(true);
		iTween.MoveTo(help.blockList [6][6]._Candy.gameObject,iTween.Hash("path",pos,"time",0.8f,"easeType",iTween.EaseType.linear));
		yield return new WaitForSeconds (0.8f);
		help.blockList [6][6]._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(false);
		help.blockList [5][3]._Candy = help.blockList [6][6]._Candy;
		help.blockList [6][6]._Candy = null;
		candiesToChange.Remove (help.blockList [5][3]);
		candiesToChange.Add (help.blockList [6][6]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, true));
		help.blockList [5][3]._Candy.localPosition = new Vector3(help.blockList [5][3]._Candy.localPosition.x, help.blockList [5][3]._Candy.localPosition.y,0);
		
		yield return new WaitForSeconds (1f);
		
		StartCoroutine (stage3 ());
		
	}
	/// <summary>
	/// Same sequence as stage1 from the other corner: the line is [4][4] → [3][3] → [2][2], with no
	/// initial delay and a 0.4s path.
	/// </summary>
	IEnumerator stage3 (){
		help.SetHelpDetailWithId("txt_help_matchBoxCoin_1");		
		
		
		List<Box> candiesToChange= new List<Box>();
		candiesToChange.Add ( help.blockList[4][4]);
		candiesToChange.Add (help.blockList[3][3]);
		candiesToChange.Add (help.blockList [2][2]);
		
		int rand = UnityEngine.Random.Range(1, 8);
		help.ChangeColorOfGroup (candiesToChange,rand);
		help.SetColorAroundExceptThis(candiesToChange, rand);
		
		Vector3[] pos = new Vector3[candiesToChange.Count];
		for (var a = 0 ; a < candiesToChange.Count ; a ++)
		{
			if (candiesToChange[a]._Candy != null && candiesToChange[a]._Candy.tag=="36") {
				// Tagged candies take the z of the starting candy at [4][4]; others take the box
				// candy's z, the reverse of stage1.
				pos [a] = new Vector3 (candiesToChange [a]._Block.transform.localPosition.x, candiesToChange [a]._Block.transform.localPosition.y -0.4f, help.blockList[4][4]._Candy.localPosition.z);
			} else {
				pos [a] = new Vector3 (candiesToChange [a]._Block.transform.localPosition.x, candiesToChange [a]._Block.transform.localPosition.y, help.blockList[2][2]._Candy.localPosition.z);
			}
		}
		
		help.BoxCandyOffAnim (candiesToChange);
		yield return StartCoroutine (help.SelectLine (candiesToChange));
		
		candiesToChange.Remove (help.blockList [4][4]);
		candiesToChange.Remove(help.blockList[2][2]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		
		help.blockList [4][4]._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(true);
		// 0.4s path with a matching 0.4s wait, half of stage1's time for a three-point line.
		help.blockList [4][4]._Candy.transform.DOLocalPath (pos, 0.4f, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase (Ease.Linear);
		yield return new WaitForSeconds (0.4f);
		help.blockList [4][4]._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(false);
		
		GameObject Candy =(GameObject)Instantiate (Resources.Load ("GamePlay/Strawberry"));
		Candy.transform.SetParent (help.blockList [4][4]._Candy.parent);
		Candy.name = "Strawberry";
		Candy.transform.Find ("coin_trail_sprite").gameObject.SetActive (false);
		Candy.transform.localScale = Vector3.one;
		Candy.transform.localPosition = new Vector3 (help.blockList [4][4]._Candy.localPosition.x, help.blockList [4][4]._Candy.localPosition.y, help.blockList [4][4]._Candy.localPosition.z);
		Candy.transform.Find ("coin_anim_f").GetComponent<Animator>().SetTrigger ("CoinScaleAnim");
		// Unlike stage1, the copy keeps its own z while sliding to the box.
		Candy.transform.DOLocalMove(new Vector3(help.blockList [2][2]._Candy.transform.localPosition.x, help.blockList [2][2]._Candy.transform.localPosition.y-0.2f, Candy.transform.localPosition.z),0.1f).SetEase(Ease.Linear);
		StartCoroutine(destroyCandy(Candy));
		candiesToChange.Clear ();
		candiesToChange.Add (help.blockList[4][4]);
		help.blockList[4][4]._Candy.tag = "0";
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		help.BoxCandyONAnim ();
		candiesToChange.Add (help.blockList[4][4]);
		candiesToChange.Add (help.blockList [3][3]);
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, true));
		yield return StartCoroutine (strawberryBallAnim(help.blockList [2][2]._Candy.gameObject));
		yield return new WaitForSeconds (help.helpdelayTime);
		// Starts stage1 again, closing the loop.
		StartCoroutine (stage1 ());
		
	}


	/// <summary>
	/// Run without yield so the stage goes on while the copy waits out its 0.2s.
	/// </summary>
	IEnumerator destroyCandy(GameObject _Candy){
		yield return new WaitForSeconds (0.2f);
		Destroy (_Candy);
	}


	/// <summary>
	/// Takes the box candy; its gumball_machine animator plays first, and 1s later the machine's
	/// first child is cloned as the flying ball and the original child is destroyed.
	/// </summary>
	IEnumerator strawberryBallAnim(GameObject ccccandySmall){
		yield return new WaitForSeconds (0.1f);
		ccccandySmall.transform.Find("soda idle/gumball_machine").GetComponent<Animator>().SetTrigger("gumBallCoinIn");
		yield return new WaitForSeconds (1f);
		candySmall = Instantiate(ccccandySmall.transform.Find("soda idle/gumball_machine/").GetChild(0).gameObject);
		Destroy(ccccandySmall.transform.Find("soda idle/gumball_machine/").GetChild(0).gameObject);
		// Layer 9, sorting order 1 and z of -7; the ball starts 0.3 above the box at half size.
		candySmall.layer = 9;
		candySmall.GetComponent<SpriteRenderer>().sortingOrder = 1;
		candySmall.transform.position = new Vector3(ccccandySmall.transform.position.x, ccccandySmall.transform.position.y+0.3f, -7f);
		candySmall.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		// First 0.2s: grows to 1.5 and rises 0.5.
		iTween.ScaleTo (candySmall, iTween.Hash ("x", 1.5f, "y", 1.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
		iTween.MoveTo (candySmall, iTween.Hash ("y", candySmall.transform.position.y + 0.5f, "easeType", iTween.EaseType.linear,"time", 0.2f));
		
		Transform ordObj = GamePlayUI.instance.ObjectiveRoot.Find("img-gameobjective-52").Find("img-objective");
		Vector3 target = new Vector3(RabbitContainer.Find("RabbitForHelp").position.x,RabbitContainer.Find("RabbitForHelp").position.y+0.6f, -7f);
		// Flight to 0.6 above the rabbit starts at 0.2s and ends at 0.7s; the shrink to 0.6 runs
		// from 0.35s to 0.6s. The waits below add up to the same 0.7s, so the ball is destroyed as
		// it lands.
		iTween.MoveTo (candySmall, iTween.Hash ("x", target.x, "y", target.y, "delay", 0.2f, "time", 0.5f, "easeType", iTween.EaseType.linear, "ignoretimescale", false));
		iTween.ScaleTo (candySmall, iTween.Hash ("x", 0.6f, "y", 0.6f, "delay", 0.35f, "time", 0.25f, "easeType", iTween.EaseType.linear));

		yield return new WaitForSeconds (0.5f);
		// Called 0.5s in, while the ball is still finishing its flight.
		RabbitHelpAnimationController.instance.RabbitObjectiveComplete();
		yield return new WaitForSeconds (0.2f);
		Destroy(candySmall);
		candySmall = null;
	}
	
	/// <summary>
	/// Removes a ball left behind when the component is disabled during strawberryBallAnim.
	/// </summary>
	void OnDisable() {
		if (candySmall != null) {
			Destroy(candySmall);
			candySmall = null;
		}
	}
}
