using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoMatch4 : MonoBehaviour {

	Help help;
	void Start () {
		

			//Assigning varible with the help script
			help = GetComponent<Help> ();
			//Reset the data in help class
			help.ResetHelp ();
			help.totalRowCount = 5;
			help.totalColumnCount = 5;
			//Set up the game playground
			help.SetupBoard ();

			//Call the stage coutine out
			StartCoroutine (stage1 ());

	}
	IEnumerator stage1()
	{
		// The striped power is placed before the recolouring so the cell at row 1, column 3
		// already has it when the line forms.
		help.makePower (help.blockList [1] [3], BlockPowerups.STRIPED);
		//Setting Help text
		help.SetHelpDetailWithId ("txt_help_match4_1");

		//Making Candies To be added
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add (help.blockList [3] [0]);
		candiesToChange.Add (help.blockList [3] [1]);
		candiesToChange.Add (help.blockList [2] [2]);
		candiesToChange.Add (help.blockList [1] [3]);

		//Changing the color of the candy To the random number generated value
		help.ChangeColorOfGroup (candiesToChange, 2);

		//Changing the color of the candies  Around the group to the Different color
		help.SetColorAroundExceptThis (candiesToChange, 2);

		yield return new WaitForSeconds (help.helpdelayTime);
		//Helper function to scale off candy before making them slided
		help.BoxCandyOffAnim (candiesToChange);
			
		//Slide the candies
		yield return StartCoroutine( help.SelectLine (candiesToChange));

		//Remove Candy from the destrngs list where powerup need to be made
		candiesToChange.Remove (help.blockList [1] [3]);
		//Making powet at that point
		help.makePower (help.blockList [1] [3], BlockPowerups.BOOM_VERTICAL);
		//Function to start destroy candies
		yield return StartCoroutine( help.destroyThisCandies (candiesToChange, true));

		//Scaling on the candies back
		help.BoxCandyONAnim ();

		yield return new WaitForSeconds (help.helpdelayTime);

		//Calling New Stage
		StartCoroutine (stage2 ());
	}
	IEnumerator stage2()
	{


		//Scaling the Candies Down and fading to 0
		//Adding candys to be downscaled in the List Array
		help.BoxCandyOffAnim(help.blockList[1][3]);

		//Tapping on the powerup to near out
		yield return StartCoroutine (help.TapOnBox(help.blockList [1] [3],0));

		// These five cells form the anti-diagonal from top right to bottom left, the cells the
		// triggered power clears in this demo.
		List<Box> candiesToChange = new List<Box> ();
		candiesToChange.Add (help.blockList [0] [4]);
		candiesToChange.Add (help.blockList [1] [3]);
		candiesToChange.Add (help.blockList [2] [2]);
		candiesToChange.Add (help.blockList [3] [1]);
		candiesToChange.Add (help.blockList [4] [0]);

		//Function to start destroy candies
		yield return StartCoroutine( help.destroyThisCandies(candiesToChange, true));

		//Scaling on the candies back
		help.BoxCandyONAnim ();

		yield return new WaitForSeconds (help.helpdelayTime);
		// Starting stage 1 again makes the tutorial loop without end.
		StartCoroutine (stage1 ());
	}
}
