/*
 * Loops a tutorial in which a cat candy walks along a goal path on a 5x5 help board. Start resets
 * Help, marks seven boxes from [1][1] to [4][4] as the goal path, puts stones on [3][3] and
 * [4][3], then runs stage1. stage1 clears a line so the cat at [1][1] walks to [3][2]; stage3
 * clears the stone column so it walks on to [4][3] and eats the fish, then calls Start again to
 * rebuild everything. Walk poses come from DOTween path callbacks through
 * CatForHelpAnimationController, and the cat's entry in blockList is moved by hand to the box
 * where it ends.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class VideoMatchCatPath : MonoBehaviour {
	Help help;
	void Start () {

		// Start runs again at the end of stage3, so Help is fetched only on the first pass.
		if(help==null){
			help=GetComponent<Help>();
		}
		help.ResetHelp();
		help.totalRowCount=5;
		help.totalColumnCount = 5;
		help.SetupBoard();
		
		// The goal path must be fully listed before setGoalPath is called.
		help.GoalPathBlockList.Add(help.blockList[1][1]);
		help.GoalPathBlockList.Add(help.blockList[2][1]);
		help.GoalPathBlockList.Add(help.blockList[3][1]);
		help.GoalPathBlockList.Add(help.blockList[3][2]);
		help.GoalPathBlockList.Add(help.blockList[3][3]);
		help.GoalPathBlockList.Add(help.blockList[4][3]);
		help.GoalPathBlockList.Add(help.blockList[4][4]);
		help.setGoalPath();

		// Both stones are on the goal path; stage1 downgrades them and stage3 clears their line so
		// the cat can pass.
		help.GenerateStoneBlock (help.blockList [3][3], 1);
		help.GenerateStoneBlock (help.blockList [4][3], 1);
		StartCoroutine(stage1());
	}
	
	IEnumerator stage1(){
		help.SetHelpDetailWithId("txt_help_matchcatPath_1");
		
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add ( help.blockList[2][1]);
		candiesToChange.Add (help.blockList[3][1]);
		candiesToChange.Add (help.blockList [3][2]);
		candiesToChange.Add ( help.blockList [4][2]);


		int rand = UnityEngine.Random.Range(1, 8);
		help.ChangeColorOfGroup (candiesToChange,rand);
		help.SetColorAroundExceptThis(candiesToChange, rand);

		List<Box> candiesToChange1 = new List<Box>();
		candiesToChange1.Add ( help.blockList[2][3]);
		candiesToChange1.Add (help.blockList[3][3]);
		candiesToChange1.Add (help.blockList [4][3]);

		// Second colour for the stone column, drawn on its own, so it may equal the first; no
		// surrounding recolour is done for it.
		rand = UnityEngine.Random.Range(1, 8);
		help.ChangeColorOfGroup (candiesToChange1,rand);

		yield return new WaitForSeconds (help.helpdelayTime);
		help.BoxCandyOffAnim (candiesToChange);
		yield return StartCoroutine (help.SelectLine (candiesToChange));
		// [4][2] is kept out of the destroy list so makePower can turn it into a power candy
		// afterwards.
		candiesToChange.Remove (help.blockList [4][2]);
		// Downgrades are started without yield so they run alongside the destroy.
		StartCoroutine (help.DowngradeBlockEnergy(help.blockList[3][3]));
		StartCoroutine (help.DowngradeBlockEnergy(help.blockList[4][3]));
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		help.makePower (help.blockList [4][2], 1);

		// Waypoints are the cat's own block and the three cleared boxes, following the goal path
		// to [3][2].
		Vector3[] pos = new Vector3[4];
		pos [0] = help.blockList [1][1]._Block.localPosition;
		pos [1] = help.blockList [2][1]._Block.localPosition;
		pos [2] = help.blockList [3][1]._Block.localPosition;
		pos [3] = help.blockList [3][2]._Block.localPosition;

		bool catWalkFlag = true;
		// 0.2s per waypoint: four points give 0.8s.
		float timeValue = 0.2f * pos.Length;
		help.blockList [1][1]._Candy.GetComponent<Transform>().DOLocalPath (pos, timeValue, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase (Ease.Linear).OnComplete(()=>
		{
			StartCoroutine(CatForHelpAnimationController.instance.CatWalk(-1,-1));
			catWalkFlag = false;
		}).SetLoops(1, LoopType.Restart).OnStepComplete(()=>{}).OnWaypointChange((count)=>
			{
				// Waypoints 0 and 1 use CatWalk(4,-1); from index 2, reached at [3][1] where the
				// path turns toward [3][2], CatWalk(6,-1). CatWalk(-1,-1) on completion ends the
				// walk pose.
				if(count>1){
					StartCoroutine(CatForHelpAnimationController.instance.CatWalk(6,-1));
				}
				else{
					StartCoroutine(CatForHelpAnimationController.instance.CatWalk(4,-1));
				}
			});

		// Set as soon as the tween starts, so [1][1] holds no cat when it is destroyed with the
		// other freed boxes below.
		help.blockList [3][2]._Candy = help.blockList [1][1]._Candy;
		help.blockList [1][1]._Candy = null;
		yield return new WaitUntil(()=>catWalkFlag==true);
		help.BoxCandyONAnim ();

		candiesToChange.Clear ();
		candiesToChange.Add (help.blockList[1][1]);
		candiesToChange.Add (help.blockList[2][1]);
		candiesToChange.Add (help.blockList[3][1]);
	

		yield return StartCoroutine(help.destroyThisCandies(candiesToChange,true));

		yield return new WaitForSeconds (help.helpdelayTime);
		StartCoroutine (stage3 ());
	}
	
	IEnumerator stage2(){

		help.SetHelpDetailWithId("txt_help_matchcatPath_2");
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine (help.TapOnBox (help.blockList [1][2], 0));

		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add ( help.blockList[1][0]);
		candiesToChange.Add (help.blockList[1][2]);
		candiesToChange.Add (help.blockList [1][3]);
		StartCoroutine (help.DowngradeBlockEnergy(help.blockList[1][4]));
		StartCoroutine (help.DowngradeBlockEnergy(help.blockList[1][5]));
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		
		iTween.MoveTo (help.blockList [1][1]._Candy.gameObject, iTween.Hash ("x", help.blockList [1][3]._Block.position.x, "y", help.blockList [1][3]._Block.position.y, "time", 0.45f, "easeType", iTween.EaseType.linear));
		help.blockList [1][3]._Candy = help.blockList [1][1]._Candy;
		help.blockList [1][1]._Candy = null;
		yield return StartCoroutine(CatForHelpAnimationController.instance.CatWalk(6, -1));

		yield return new WaitForSeconds (0.4f);
		yield return StartCoroutine(CatForHelpAnimationController.instance.CatWalk(-1, -1));

		yield return new WaitForSeconds (0.5f);

		candiesToChange.Clear ();
		candiesToChange.Add (help.blockList [1][0]);
		candiesToChange.Add (help.blockList [1][1]);
		candiesToChange.Add (help.blockList [1][2]);
		
		

		yield return StartCoroutine(help.destroyThisCandies(candiesToChange,true));
		StartCoroutine (stage3 ());
	}	
	IEnumerator stage3 (){
		help.SetHelpDetailWithId("txt_help_matchcatPath_1");
		
		// Same three boxes as stage1's second group, which already share a colour.
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add ( help.blockList[2][3]);
		candiesToChange.Add (help.blockList[3][3]);
		candiesToChange.Add (help.blockList [4][3]);
		
		yield return new WaitForSeconds (help.helpdelayTime);
		help.BoxCandyOffAnim (candiesToChange);
		yield return StartCoroutine (help.SelectLine (candiesToChange));
		
		yield return StartCoroutine (help.destroyThisCandies(candiesToChange, false));
		
		// Path from the cat's box [3][2] over [3][3] to [4][3]; three points give 0.6s.
		Vector3[] pos = new Vector3[3];
		pos [0] = help.blockList [3][2]._Block.localPosition;
		pos [1] = help.blockList [3][3]._Block.localPosition;
		pos [2] = help.blockList [4][3]._Block.localPosition;
		
		bool catWalkFlag = true;
		float timeValue = 0.2f * pos.Length;
		help.blockList [3][2]._Candy.GetComponent<Transform>().DOLocalPath (pos, timeValue, PathType.CatmullRom, PathMode.Sidescroller2D, 10).SetEase (Ease.Linear).OnComplete(()=>
		{
			StartCoroutine(CatForHelpAnimationController.instance.CatWalk(-1,-1));
			catWalkFlag = false;
		}).SetLoops(1, LoopType.Restart).OnStepComplete(()=>{}).OnWaypointChange((count)=>
       		{
       			// Unity won't start a coroutine on an inactive object, and path callbacks can
       			// still fire after this one is switched off.
       			if(this.gameObject.activeInHierarchy){
				// Order is reversed from stage1: waypoint 0 uses CatWalk(6,-1), later ones
				// CatWalk(4,-1).
				if(count>0){
					StartCoroutine(CatForHelpAnimationController.instance.CatWalk(4,-1));
				}
				else{
					StartCoroutine(CatForHelpAnimationController.instance.CatWalk(6,-1));
				}
			}
		});
		
		// The cat's grid entry moves to [4][3], the end of this walk.
		help.blockList [4][3]._Candy = help.blockList [3][2]._Candy;
		help.blockList [3][2]._Candy = null;
		yield return new WaitUntil(()=>catWalkFlag==true);
		help.BoxCandyONAnim ();

		yield return new WaitForSeconds(0.65f);
		// After a 0.65s pause, plays the eating animation with Help's fish and cat, holds 4s, then
		// resets the walk pose.
		yield return StartCoroutine(CatForHelpAnimationController.instance.CatEatingFish(help.FishCharacter, help.CatCharacter));

		yield return new WaitForSeconds(4f);
		yield return StartCoroutine(CatForHelpAnimationController.instance.CatWalk(-1,-1));
		// Calls Start again, which resets Help, rebuilds board, goal path and stones, and restarts
		// stage1.
		Start();

	}
}
