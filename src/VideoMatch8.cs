using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoMatch8 : MonoBehaviour {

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
		// The striped power at row 3, column 3 is set before the match so stage 2 can show it
		// being cleared by the colour bomb.
		help.makePower (help.blockList [3] [3], BlockPowerups.STRIPED);

		//Setting Help text
		help.SetHelpDetailWithId ("txt_help_match8_1");

		//Making Candies To be added
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add (help.blockList [1] [0]);
		candiesToChange.Add (help.blockList [1] [1]);
		candiesToChange.Add (help.blockList [1] [2]);
		candiesToChange.Add (help.blockList [1] [3]);
		candiesToChange.Add (help.blockList [1] [4]);
		candiesToChange.Add (help.blockList [2] [4]);
		candiesToChange.Add (help.blockList [2] [3]);
		candiesToChange.Add (help.blockList [2] [2]);


		//Changing the color of the candy To the random number generated value
		help.ChangeColorOfGroup (candiesToChange, 6);

		//Changing the color of the candies  Around the group to the Different color
		help.SetColorAroundExceptThis (candiesToChange, 6);

		yield return new WaitForSeconds (help.helpdelayTime);
		//Helper function to scale off candy before making them slided
		help.BoxCandyOffAnim (candiesToChange);

		//Slide the candies
		yield return StartCoroutine( help.SelectLine (candiesToChange));

		//Remove Candy from the destrngs list where powerup need to be made
		candiesToChange.Remove (help.blockList [2] [2]);
		//Making powet at that point
		help.makePower (help.blockList [2] [2], BlockPowerups.DOT_COLOR);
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
		help.BoxCandyOffAnim(help.blockList[2][2]);

		//Tapping on the powerup to near out
		yield return StartCoroutine (help.TapOnBox(help.blockList [2] [2],0));

		//Making Candies To be added
		List<Box> candiesToChange = new List<Box>();
		// All 25 cells of the 5 by 5 board are listed, grouped by row, so the colour power-up
		// clears the whole board.
		candiesToChange.Add (help.blockList [3] [3]);
		candiesToChange.Add (help.blockList [3] [2]);
		candiesToChange.Add (help.blockList [3] [1]);
		candiesToChange.Add (help.blockList [3] [0]);
		candiesToChange.Add (help.blockList [3] [4]);
		candiesToChange.Add (help.blockList [2] [3]);
		candiesToChange.Add (help.blockList [2] [2]);
		candiesToChange.Add (help.blockList [2] [1]);
		candiesToChange.Add (help.blockList [2] [0]);
		candiesToChange.Add (help.blockList [2] [4]);
		candiesToChange.Add (help.blockList [1] [3]);
		candiesToChange.Add (help.blockList [1] [2]);
		candiesToChange.Add (help.blockList [1] [1]);
		candiesToChange.Add (help.blockList [1] [0]);
		candiesToChange.Add (help.blockList [1] [4]);
		candiesToChange.Add (help.blockList [4] [3]);
		candiesToChange.Add (help.blockList [4] [2]);
		candiesToChange.Add (help.blockList [4] [1]);
		candiesToChange.Add (help.blockList [4] [0]);
		candiesToChange.Add (help.blockList [4] [4]);
		candiesToChange.Add (help.blockList [0] [3]);
		candiesToChange.Add (help.blockList [0] [2]);
		candiesToChange.Add (help.blockList [0] [1]);
		candiesToChange.Add (help.blockList [0] [0]);
		candiesToChange.Add (help.blockList [0] [4]);


		//Scaling on the candies back
		help.BoxCandyONAnim ();

		//Function to start destroy candies
		yield return StartCoroutine( help.destroyThisCandies(candiesToChange, true));


		yield return new WaitForSeconds (help.helpdelayTime);
		// Control goes back to stage 1 so the animation repeats.
		StartCoroutine (stage1 ());
	}



}
