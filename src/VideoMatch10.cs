using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoMatch10 : MonoBehaviour {

	Help help;

	void Start () {
		//Assigning varible with the help script
		help = GetComponent<Help>();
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
		//Setting Help text
		help.SetHelpDetailWithId ("txt_help_match10_1");

		//Making Candies To be added
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add (help.blockList [1] [0]);
		candiesToChange.Add (help.blockList [1] [1]);
		candiesToChange.Add (help.blockList [1] [2]);
		candiesToChange.Add (help.blockList [2] [2]);
		candiesToChange.Add (help.blockList [2] [3]);
		candiesToChange.Add (help.blockList [2] [4]);
		candiesToChange.Add (help.blockList [3] [3]);
		candiesToChange.Add (help.blockList [3] [2]);
		candiesToChange.Add (help.blockList [3] [1]);
		candiesToChange.Add (help.blockList [3] [0]);


		//Making Candies of Same color 
		List<int> RandomNo = new List<int>() { 1, 2, 4 };
		// Only colours 1, 2 and 4 are picked for the main line so it never matches colour 3, which
		// is used for the border group below.
		int rand = RandomNo [Random.Range (0, RandomNo.Count)];


		//Changing the color of the candy To the random number generated value
		help.ChangeColorOfGroup (candiesToChange, rand);

		//Changing the color of the candies  Around the group to the Different color
		help.SetColorAroundExceptThis (candiesToChange, rand);

		List<Box> candiesToChange1 = new List<Box> ();
		candiesToChange1.Add (help.blockList[4][1]);
		candiesToChange1.Add (help.blockList[4][2]);
		candiesToChange1.Add (help.blockList[4][3]);
		candiesToChange1.Add (help.blockList[4][4]);
		candiesToChange1.Add (help.blockList[3][4]);
		candiesToChange1.Add (help.blockList[1][4]);
		candiesToChange1.Add (help.blockList[1][3]);
		//Changing the color of the candy To the random number generated value
		help.ChangeColorOfGroup (candiesToChange1, 3);

		candiesToChange1.Clear ();
		// The single candy at row 2, column 1 and the top row take 5, 6 or 7, so they never share
		// a colour with the main line or with group 3.
		RandomNo = new List<int>() { 5, 6, 7 };
		rand = RandomNo [Random.Range (0, RandomNo.Count)];

		candiesToChange1.Add (help.blockList[2][1]);
		//Changing the color of the candy To the random number generated value

		help.ChangeColorOfGroup (candiesToChange1, rand);

		candiesToChange1.Clear ();
		candiesToChange1.Add (help.blockList[0][0]);
		candiesToChange1.Add (help.blockList[0][1]);
		candiesToChange1.Add (help.blockList[0][2]);
		candiesToChange1.Add (help.blockList[0][3]);
		candiesToChange1.Add (help.blockList[0][4]);
		//Changing the color of the candy To the random number generated value
		help.ChangeColorOfGroup (candiesToChange1, rand);

		yield return new WaitForSeconds (help.helpdelayTime);
		//Helper function to scale off candy before making them slided
		help.BoxCandyOffAnim (candiesToChange);

		//Slide the candies
		yield return StartCoroutine( help.SelectLine (candiesToChange));

		//Remove Candy from the destrngs list where powerup need to be made
		candiesToChange.Remove (help.blockList [3] [0]);
		//Making powet at that point
		help.makePower (help.blockList [3] [0], 4);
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
		help.SetHelpDetailWithId ("txt_help_match10_2");
		//Scaling the Candies Down and fading to 0
		//Adding candys to be downscaled in the List Array
		List<Box> candiesToChange = new List<Box> ();
		candiesToChange.Add(help.blockList[3][0]);
		candiesToChange.Add(help.blockList[3][1]);
		help.BoxCandyOffAnim (candiesToChange);

		yield return new WaitForSeconds (0.1f);

		/// Changing Candy Color
		yield return StartCoroutine (help.TapOnBox(help.blockList [3] [0],2));
		yield return StartCoroutine (help.TapOnBox(help.blockList [3] [0],3));

		yield return new WaitForSeconds (0.1f);

		// The name is set by hand after the taps so the colour read from index 6 below is 3 even
		// if the taps leave the name unchanged.
		help.blockList [3] [0]._Candy.name = "Candy_3";

		//Tapping The candy and sliding them out
		yield return StartCoroutine (help.SelectLine (candiesToChange));

		//getting Power UP Position
		Box newustableCandyInfo = help.blockList[3][0];
		Vector3 butterfliesGenerarion = new Vector3 ((newustableCandyInfo._Candy.transform.position.x), (newustableCandyInfo._Candy.transform.position.y), (newustableCandyInfo._Candy.transform.position.z - 1));
		// Character 6 of the candy name is the colour digit, for example "Candy_3" gives "3" and
		// spawns "rainbow_blast_3".
		Transform butterBlast1 = ParticleSpawner.ParticlePool.Spawn ("rainbow_blast_" + newustableCandyInfo._Candy.name.Substring (6, 1));
		butterBlast1.transform.position = new Vector3 (butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z-0.21f);

		foreach(List<Box> blocklist1 in help.blockList)
		{
			foreach(Box blocklist2 in blocklist1)
			{
				// Every candy sharing a colour with either swapped candy is collected, and
				// Contains keeps duplicates and the two swapped cells from getting a second
				// particle.
				if(blocklist2._Candy.name.Substring(6,1) == help.blockList[3][0]._Candy.name.Substring(6,1) ||blocklist2._Candy.name.Substring(6,1) == help.blockList[3][1]._Candy.name.Substring(6,1))
				{
					if(!candiesToChange.Contains(blocklist2)){

						candiesToChange.Add(blocklist2);

						Transform butterBlast1_1 = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_dots_" + blocklist2._Candy.name.Substring(6,1))  ;
						// The particle z sits slightly in front of the candy so the dots draw over
						// the board.
						butterBlast1_1.transform.position = new Vector3 (butterfliesGenerarion.x,butterfliesGenerarion.y, butterfliesGenerarion.z-0.011f);
						butterBlast1_1.gameObject.AddComponent<SlerpTest1> ().startAnimation (butterBlast1_1.transform.position, new Vector3(blocklist2._Candy.transform.position.x,blocklist2._Candy.transform.position.y,butterBlast1_1.transform.position.z));
					}

				}
			}
		};

		//Scaling on the candies back
		help.BoxCandyONAnim ();



		yield return new WaitForSeconds (1f);


		//Function to start destroy candies
		yield return StartCoroutine( help.destroyThisCandies(candiesToChange, true));



		yield return new WaitForSeconds (1f);
		// Stage 2 restarts stage 1, so the demo loops for as long as the object is alive.
		StartCoroutine (stage1 ());

	}
}
