/*
 * Plays a looping boss-fight help demo on a 3 by 5 board built by the Help component. Each pass
 * resets the boss health and fire bar, then colours and slides a three-candy group. It places two
 * power candies and clears almost the whole board. Candy-coloured trails fly to the fire while the
 * fire bar fills and then drains. A lightning bolt strikes the boss and its health drops, then
 * stage1 starts again. Start must call SetupBoard before stage1, because stage1 indexes
 * help.blockList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoMatchBoss : MonoBehaviour {

	Help help;
	Transform onfireContainer, BossContainer,boss_onfire_shock;
	void Start ()
	{
		//Assigning varible with the help script
		help = GetComponent<Help> ();
		//Reset the data in help class
		help.ResetHelp ();
		// With 3 rows and 5 columns, the indices used below stay within [0..2][0..4], row first.
		help.totalRowCount = 3;
		help.totalColumnCount = 5;
		//Set up the game playground
		help.SetupBoard ();

		// Both containers come from Help and are switched on here, since every later Find runs
		// under them.
		BossContainer = help.BossContainer;
		onfireContainer = help.onfireContainer;
		BossContainer.gameObject.SetActive (true);
		onfireContainer.gameObject.SetActive (true);

		//Call the stage coutine out
		StartCoroutine (stage1 ());
	}
	IEnumerator stage1()
	{
		onfireContainer.Find("boss_onfire").gameObject.SetActive (true);
		// A width of 71 goes with "50 %". Each loop resets this, so every replay starts from the
		// same health that drops to 63.9 / "45 %" later.
		BossContainer.Find ("BossObj/HealthBar").GetComponent<RectTransform> ().sizeDelta = new Vector2 (71f, 17f);
		BossContainer.Find ("BossObj/HealthBarText").gameObject.GetComponent<UnityEngine.UI.Text> ().text = "50 %";
		onfireContainer.Find ("Onfire-Bar").Find ("barfill").GetComponent<UnityEngine.UI.Image> ().fillAmount = 0.7f;


		//Setting Help text
		help.SetHelpDetailWithId ("txt_help_matchBoos_1");

		//Making Candies To be added
		List<Box> candiesToChange = new List<Box>();
		candiesToChange.Add (help.blockList [0] [0]);
		candiesToChange.Add (help.blockList [1] [1]);
		candiesToChange.Add (help.blockList [1] [2]);

		//Making Candies ==
		int rand = Random.Range (1, 8);

		//Changing the color of the candy To the random number generated value
		help.ChangeColorOfGroup (candiesToChange, rand);

		//Changing the color of the candies  Around the group to the Different color
		help.SetColorAroundExceptThis (candiesToChange, rand);

		//Making Power at 11,13
		help.makePower(help.blockList[1][1],2);
		// This power lands at [1][3], which is outside the selected group.
		help.makePower(help.blockList[1][3],3);


		yield return new WaitForSeconds (help.helpdelayTime);

		//Helper function to scale off candy before making them slided
		help.BoxCandyOffAnim (candiesToChange);

		//Slide the candies
		yield return StartCoroutine( help.SelectLine (candiesToChange));

		// After the slide the list is extended to cover every cell except [2][0], and all of it is
		// destroyed at once.
		candiesToChange.Add (help.blockList [0] [0]);
		candiesToChange.Add (help.blockList [0] [1]);
		candiesToChange.Add (help.blockList [0] [2]);
		candiesToChange.Add (help.blockList [0] [3]);
		candiesToChange.Add (help.blockList [0] [4]);
		candiesToChange.Add (help.blockList [1] [0]);
		candiesToChange.Add (help.blockList [1] [1]);
		candiesToChange.Add (help.blockList [1] [2]);
		candiesToChange.Add (help.blockList [1] [3]);
		candiesToChange.Add (help.blockList [1] [4]);
		candiesToChange.Add (help.blockList [2] [1]);
		candiesToChange.Add (help.blockList [2] [2]);
		candiesToChange.Add (help.blockList [2] [3]);
		candiesToChange.Add (help.blockList [2] [4]);



		// "Candy_" is six characters long, so Substring(6,1) is the colour digit, for example
		// "Candy_4" gives 4. Neither call is yielded, so both trails run alongside the destroy
		// below.
		StartCoroutine (onFireBarFill (help.blockList [1] [1]._Block, int.Parse (help.blockList [1] [1]._Candy.name.Substring (6, 1))));
		StartCoroutine (onFireBarFill (help.blockList [1] [3]._Block, int.Parse (help.blockList [1] [3]._Candy.name.Substring (6, 1))));;
		//Function to start destroy candies
		yield return StartCoroutine( help.destroyThisCandies (candiesToChange, true));

		//Scaling on the candies back
		help.BoxCandyONAnim ();
		
		yield return new WaitForSeconds(0.2f);

		UnityEngine.UI.Image starBar = onfireContainer.Find ("Onfire-Bar").Find ("barfill").GetComponent<UnityEngine.UI.Image> ();
		float curruntBarFill = starBar.fillAmount;
		// Tweens the fill from its current value (0.7 as set above) to 1 over 0.5 s, and
		// updateOnfireBar receives each step.
		iTween.ValueTo(this.gameObject,iTween.Hash("from",curruntBarFill,"to",1,"time",0.5f,"easetype","linear","onupdate","updateOnfireBar","onupdatetarget",this.gameObject));

		yield return new WaitForSeconds (1f);

		// The blast is skipped when no particle pool exists.
		if (ParticleSpawner.ParticlePool != null) {

			var down = ParticleSpawner.ParticlePool.Spawn ("boss_onfire_blast");
			down.localPosition = new Vector3 (onfireContainer.Find ("boss_onfire").position.x, onfireContainer.Find ("boss_onfire").position.y, -6f);
			down.GetComponent<ParticleSystemRenderer> ().sortingOrder = 3;
		}

		yield return new WaitForSeconds (1f);
		// Drains the bar from 1 to 0 over 0.7 s through the same callback.
		iTween.ValueTo(this.gameObject,iTween.Hash("from",1f,"to",0f,"time",0.7f,"easetype","linear","onupdate","updateOnfireBar","onupdatetarget",this.gameObject));

		if(Boss1HelpAnimationController.instance!=null)
		{
			Boss1HelpAnimationController.instance.BossThunderShock ();
		}

		yield return new WaitForSeconds(0.1f);

		GameObject shockWave = null;

		shockWave = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/ShockWave"));

		shockWave.transform.SetParent(onfireContainer.Find("boss_onfire").parent);
		// Outside LandscapeLeft the wave is pushed back to z -185.
		if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			shockWave.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
		else
			shockWave.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,-185);
		// Layer 5 is Unity's built-in UI layer.
		shockWave.layer = 5;

		var lb = shockWave.GetComponent<LightningBolt>();

		lb.target = BossContainer.Find("Boss1ForHelp");
		// Aims the bolt 0.7 units above the boss pivot.
		lb.targetPosition = new Vector3(BossContainer.Find("Boss1ForHelp").position.x,BossContainer.Find("Boss1ForHelp").position.y+0.7f,BossContainer.Find("Boss1ForHelp").position.z);
		lb.enabled = true;

		yield return new WaitForSeconds(0.35f);

		Transform boss_onfire_shock = ParticleSpawner.ParticlePool.Spawn ("boss_onfire_shock");
		boss_onfire_shock.SetParent (lb.target.parent);
		// The shock effect sits 0.55 above the boss, at z -8 in front of the board.
		boss_onfire_shock.position = new Vector3 (lb.target.position.x, lb.target.position.y + 0.55f, -8);
		boss_onfire_shock.localScale = new Vector3 (0.65f, 0.65f, 0.65f);

		onfireContainer.Find ("boss_onfire").gameObject.SetActive (false);
		BossContainer.Find ("BossObj/HealthBar").GetComponent<RectTransform> ().sizeDelta = new Vector2 (63.9f, 17f);
		BossContainer.Find ("BossObj/HealthBarText").gameObject.GetComponent<UnityEngine.UI.Text> ().text = "45 %";

		yield return new WaitForSeconds(3f);

		if(Boss1HelpAnimationController.instance!=null)
		{
			Boss1HelpAnimationController.instance.OnBoss_Idle ();
		}

		// The next pass starts as a fresh coroutine, and this one ends here.
		StartCoroutine (stage1 ());
	}

	//Called by iTween while the fire bar value changes
	void updateOnfireBar(float barValue)
	{
		// The bar is looked up again on every tween update instead of being cached.
		onfireContainer.Find ("Onfire-Bar").Find ("barfill").GetComponent<UnityEngine.UI.Image> ().fillAmount = barValue;
	}

	//Sends a candy coloured line from the block to the boss fire
	IEnumerator onFireBarFill(Transform _Block, int candyNo = 1)
	{
		// The 0.7 s delay lets the destroy animation begin before the trail appears.
		yield return new WaitForSeconds (0.7f);

		Vector3 target = onfireContainer.Find ("boss_onfire").position;
		target = new Vector3 (target.x, target.y, -5);

		var linePart = ParticleSpawner.ParticlePool.Spawn ("sugar_line_G").gameObject;
		linePart.transform.GetComponent<DestroyObject> ().Delay = 0.6f;
		// candyNo 1 maps to element 0, so a value below 1 would index out of range.
		linePart.transform.GetComponent<SpriteRenderer> ().sprite = GamePlayUI.instance.sugarCrushStars [candyNo - 1];
		linePart.transform.GetComponent<TrailRenderer> ().sortingOrder = 1;
		linePart.transform.position = new Vector3 (_Block.position.x, _Block.position.y, _Block.position.z - 5);
		// World z is set first and then local z is forced to -5, so the final depth is relative to
		// the parent.
		linePart.transform.localPosition = new Vector3 (linePart.transform.localPosition.x, linePart.transform.localPosition.y, -5);
		linePart.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
		Material trail = linePart.transform.GetComponent<TrailRenderer> ().material;

		//Picking the trail texture offset for the candy color
		float xValue = 0.75f;
		// A candyNo outside 1 to 7 keeps this default of (0.75, 0.5), the same as case 5.
		float yValue = 0.5f;
		switch (candyNo) {
		case 1:
			xValue = 0.5f;
			yValue = 0;
			break;
		case 2:
			xValue = 0.5f;
			yValue = 0.5f;
			break;
		case 3:
			xValue = 0;
			yValue = 0;
			break;
		case 4:
			xValue = 0;
			yValue = 0.5f;
			break;
		case 5:
			xValue = 0.75f;
			yValue = 0.5f;
			break;
		case 6:
			xValue = 0.25f;
			yValue = 0.5f;
			break;
		case 7:
			xValue = 0.25f;
			yValue = 0;
			break;
		}
		// Example: candy 3 gives offset (0, 0), and candy 6 gives (0.25, 0.5).
		trail.SetTextureOffset ("_MainTex", new Vector2 (xValue, yValue));

		float randXLineMove = Random.Range (-3f, 3f);
		float randYLineMove = Random.Range (-5f, 5f);

		// A random drift of up to ±3 in x and ±5 in y runs over 0.75 s while SlerpTest62 carries
		// the trail toward the fire.
		iTween.MoveBy (linePart, iTween.Hash ("x", randXLineMove, "y", randYLineMove, "time", 0.75f, "easeType", iTween.EaseType.easeOutSine));
		linePart.gameObject.AddComponent<SlerpTest62> ().startAnimation (linePart.transform.position, target, 0);
	}
}
