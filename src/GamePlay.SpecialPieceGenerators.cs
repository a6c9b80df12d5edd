/*
 * Turns board candies into special pieces, runs the spread step for blocks of types 36 to 38, and
 * adds score. Each Generate method takes a candy GameObject already on the board and may recolor
 * it through changeCandyColor. It then swaps its tk2dSprite by name, writes a numeric string tag
 * that other game code compares, and often attaches child objects whose names (main, hide, total,
 * direction, type) let that code find them. The color-blast and party-pack generators take preset
 * counts from shared lists front first, so call order decides which piece gets which value.
 * InfectBlocks groups connected spreading blocks and converts at most one neighbor per group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using System.Globalization;
using DG.Tweening;
using Firebase.Analytics;
using LannoLin;
using LannoLin.Controllers;
using Firebase;
using DG.Tweening.Core;



public partial class GamePlay : MonoBehaviour
{
	#region RANDOM_CANDYS_GENRTOR

	/// <summary>
	/// Makes a color-blast piece with a visible counter child named main and two inactive copies,
	/// hide and total, that keep the starting count. The count comes from the first matching
	/// source: topCounter when fromTop, an explicit counter other than -1, the next entry of
	/// ColorBlastCountList, or 5.
	/// </summary>
	public void GenerateColorBlastCandy(GameObject Candy, int candyNo = 0, bool fromTop = false, string counter = "-1", bool addInContainer = true)
	{
		// A candyNo of 0 means pick a random color from the level's ColorComb list.
		if (candyNo == 0)
		{
			candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
		}

		changeCandyColor(Candy, candyNo, false);

		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		GameObject counterObject = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		counterObject.name = "main";
		counterObject.transform.SetParent(Candy.transform);
		counterObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		counterObject.transform.localPosition = new Vector3(0f, -0.115f, -0.002f);
		if (fromTop)
		{

			// topCounter entries are looked up by the id 11 plus the color number, so color 3 uses
			// id 14.
			if (topCounterId.Contains(11 + candyNo))
			{
				int index = topCounterId.IndexOf(11 + candyNo);
				List<int> dummyNumbersC = new List<int>();
				// Entries longer than two characters are read as a slash list used one value per
				// call. For "4/6/8" the text becomes 4 and the entry is cut to "6/8"; the next
				// call takes 6 and leaves "8", which is then reused on every later call.
				if (topCounter[index].ToString().Length > 2)
				{
					dummyNumbersC = topCounter[index].Split('/').Select(int.Parse).ToArray().ToList();
					counterObject.GetComponent<TextMesh>().text = dummyNumbersC[0].ToString();
					topCounter[index] = topCounter[index].Remove(0, dummyNumbersC[0].ToString().Length + 1);
				}
				else
				{
					counterObject.GetComponent<TextMesh>().text = topCounter[index].ToString();
				}
			}
			else
			{
				counterObject.GetComponent<TextMesh>().text = "5";
			}

		}
		else if (counter != "-1")
		{
			counterObject.GetComponent<TextMesh>().text = counter;
		}

		else if (ColorBlastCountList.Count > 0)
		{
			counterObject.GetComponent<TextMesh>().text = ColorBlastCountList[0].ToString();
			ColorBlastCountList.RemoveAt(0);
		}
		else
		{
			counterObject.GetComponent<TextMesh>().text = "5";
		}

		TextMesh countercolor = counterObject.GetComponent<TextMesh>();

		// Reads the single character after the Candy_ prefix of the name, so a name such as
		// Candy_4 gives 4. Values outside 1 to 7 keep the prefab's own text color.
		int colornumber = int.Parse(Candy.name.Substring(6, 1));


		if (colornumber == 1)//light_blue
		{
			countercolor.color = new Color(fValue(0), fValue(84), fValue(127), 1);
		}
		else if (colornumber == 2)//orange
		{
			countercolor.color = new Color(fValue(134), fValue(40), fValue(1), 1);
		}
		else if (colornumber == 3)//dark_blue
		{
			countercolor.color = new Color(fValue(103), fValue(31), fValue(137), 1);
		}
		else if (colornumber == 4)//yellow
		{
			countercolor.color = new Color(fValue(120), fValue(77), fValue(9), 1);
		}
		else if (colornumber == 5)//green
		{
			countercolor.color = new Color(fValue(0), fValue(100), fValue(0), 1);
		}
		else if (colornumber == 6)//red
		{
			countercolor.color = new Color(fValue(118), fValue(11), fValue(11), 1);
		}
		else if (colornumber == 7)//pink
		{
			countercolor.color = new Color(fValue(117), fValue(0), fValue(87), 1);
		}
		// The hide and total copies start with the same text as main and stay inactive, so they
		// hold the starting value while main changes.
		GameObject counterObject1 = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		counterObject1.name = "hide";
		counterObject1.GetComponent<TextMesh>().text = counterObject.GetComponent<TextMesh>().text;
		counterObject1.transform.SetParent(Candy.transform);
		counterObject1.SetActive(false);
		GameObject counterObject2 = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		counterObject2.name = "total";
		counterObject2.GetComponent<TextMesh>().text = counterObject.GetComponent<TextMesh>().text;
		counterObject2.tag = "0";
		counterObject2.transform.SetParent(Candy.transform);
		counterObject2.SetActive(false);

		candySprite.spriteId = candySprite.GetSpriteIdByName(Candy.name);
		Candy.tag = "13";
		if (addInContainer)
		{
			colorBlastContainer.Add(Candy);
		}
		string cndForparticle = Candy.name.Substring(6, 1);
		// The sprite renderer is hidden and the color's blast prefab, loaded by the same digit, is
		// parented below it as the piece's visible image.
		Candy.GetComponent<Renderer>().enabled = false;
		GameObject particle = StackManager.Instance.SpawnPrefabFromResources("Gameplay/Candy_" + cndForparticle + "_Blast");

		particle.transform.localPosition = Vector3.zero;
		particle.transform.SetParent(Candy.transform, false);
		particle.transform.localPosition = new Vector3(0f, -0.35f, 0f);

	}
	/// <summary>
	/// Gives the candy the plain sprite of its color and tag "0".
	/// </summary>
	public void GenerateBunchOfCandys(GameObject Candy, int candyNo = 0)
	{
		if (candyNo == 0)
		{
			candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
		}
		changeCandyColor(Candy, candyNo, false);

		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_" + candyNo);
		Candy.tag = "0";

	}
	/// <summary>
	/// Adds a hidden cherry prefab child for the color, switches the candy's sprite to the cherry
	/// sprite, and resets its name to Candy_N so code that parses the color from the name still
	/// works.
	/// </summary>
	public void GenerateCherry(GameObject cherryCandy, int candyNo)
	{
		GameObject cherry = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Candy_" + candyNo + "_Cherry"));
		cherry.transform.SetParent(cherryCandy.transform);
		cherry.transform.localPosition = new Vector3(0.3f, 0.3f, -0.1f);
		cherry.name = "Candy_" + candyNo + "_Cherry";
		cherry.GetComponent<Renderer>().enabled = false;
		tk2dSprite tweenSprite = cherryCandy.GetComponent<tk2dSprite>();
		tweenSprite.SetSprite("Candy_" + candyNo + "_Cherry");
		cherryCandy.name = "Candy_" + candyNo;
	}

	/// <summary>
	/// Only objType 1 and 2 change anything; the name uses the first entry of ColorComb rather than
	/// a random color.
	/// </summary>
	public void GenerateSpObj(GameObject Candy, int objType)
	{
		tk2dSprite spObj = Candy.GetComponent<tk2dSprite>();
		if (objType == 1)
		{
			spObj.spriteId = spObj.GetSpriteIdByName("flower-1");
			spObj.name = "Candy_" + GameProcess.instance.ColorComb[0] + ",spObj1";
			Candy.tag = "24";
		}
		else if (objType == 2)
		{
			spObj.spriteId = spObj.GetSpriteIdByName("flower-2");
			spObj.name = "Candy_" + GameProcess.instance.ColorComb[0] + ",spObj2";
			Candy.tag = "28";
		}


	}

	/// <summary>
	/// The sprite is found by the candy's current name plus _cross, so the name set by
	/// changeCandyColor must match a sprite base name.
	/// </summary>
	public void GenerateCross(GameObject crossCandy, int candyNo = 0)
	{
		if (candyNo == 0)
		{
			candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
		}
		changeCandyColor(crossCandy, candyNo, false);
		tk2dSprite candySprite = crossCandy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName(crossCandy.name + "_cross");
		crossCandy.tag = "20";
	}

	/// <summary>
	/// Builds a party-pack piece with two text children, main and a renderer-hidden total, both
	/// given the same count, and registers the candy in partypackContainer.
	/// </summary>
	public void GeneratePartypackObj(GameObject Candy, bool fromTop = false, string fromJellyCount = "0")
	{
		// candyNo here is an index into ColorComb, not a color number; the color value itself goes
		// into changeCandyColor and the name.
		int candyNo = UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count);
		changeCandyColor(Candy, GameProcess.instance.ColorComb[candyNo], false);

		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("party-pack");
		candySprite.name = "Candy_" + GameProcess.instance.ColorComb[candyNo] + ",ppObj";
		Candy.tag = "25";

		GameObject partypackCount = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/EasyFontContainer"));
		partypackCount.name = "main";
		partypackCount.transform.SetParent(Candy.transform);
        partypackCount.transform.localPosition = new Vector3(0.35f, -0.27f, -0.01f);
        GameObject partypackCount2 = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/EasyFontContainer"));
		partypackCount2.name = "total";
		partypackCount2.transform.SetParent(Candy.transform);
        partypackCount2.transform.localPosition = new Vector3(0.35f, -0.27f, -0.01f);
        partypackCount2.GetComponent<Renderer>().enabled = false;
        if (fromTop)
		{
			// Unlike the color-blast case, the whole topCounter entry for id 52 is used as the
			// text without splitting.
			if (topCounterId.Contains(52))
			{
				int index = topCounterId.IndexOf(52);
				partypackCount.GetComponent<EasyFontTextMesh>().text = topCounter[index];
				partypackCount2.GetComponent<EasyFontTextMesh>().text = topCounter[index];
			}
			else
			{
                partypackCount.GetComponent<EasyFontTextMesh>().text = "5";
                partypackCount2.GetComponent<EasyFontTextMesh>().text = "5";
			}
		}
		else if (int.Parse(fromJellyCount) > 0)
		{
            partypackCount.GetComponent<EasyFontTextMesh>().text = fromJellyCount;
            partypackCount2.GetComponent<EasyFontTextMesh>().text = fromJellyCount;

		}
		else
		{
            // The last fallback takes the front entry of partypackCountList, which must not be
            // empty, and removes it.
            partypackCount.GetComponent<EasyFontTextMesh>().text = partypackCountList[0].ToString();
            partypackCount2.GetComponent<EasyFontTextMesh>().text = partypackCountList[0].ToString();
            partypackCountList.RemoveAt(0);
		}

		GameObject particle = StackManager.Instance.SpawnPrefabFromResources("Prefabs/GamePlay/gift");

		particle.transform.SetParent(Candy.transform);
		particle.name = "spleshObj";
		particle.transform.localPosition = new Vector3(0f, 0f, -1 - 0);

		partypackContainer.Add(Candy);
	}

	/// <summary>
	/// A time value that is empty or -1 falls back to extraTime, so passing 3 shows +3 and passing
	/// nothing shows +extraTime.
	/// </summary>
	public void GenerateTimeAddCandy(GameObject Candy, string time = "")
	{
		GameObject timeCountObj = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		timeCountObj.transform.SetParent(Candy.transform);
		timeCountObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		timeCountObj.transform.localPosition = new Vector3(0.2f, -0.2f, -0.1f);

		if (time != string.Empty && time != "-1")
			timeCountObj.GetComponent<TextMesh>().text = "+" + time;
		else
			timeCountObj.GetComponent<TextMesh>().text = "+" + extraTime;

		timeCountObj.GetComponent<TextMesh>().color = new Color(0.92f, 0.17f, 0.32f);
		Candy.tag = "6";
	}

	/// <summary>
	/// Uses the Candy_N_Fish_Moves sprite, adds an extra-move prefab, and a counter child that
	/// shows +moves or, when moves is empty or -1, +extraMove.
	/// </summary>
	public void GenerateMovesAddCandy(GameObject Candy, string moves = "")
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName(Candy.name + "_Fish_Moves");

		GameObject extraMoveObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/extraMove"));
		extraMoveObj.transform.SetParent(Candy.transform);
		extraMoveObj.transform.localPosition = new Vector3(0.25f, -0.25f, -0.01f);

		GameObject moveCount = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		moveCount.name = "counter";
		moveCount.transform.SetParent(Candy.transform);
		moveCount.transform.localScale = new Vector3(0.35f, 0.35f, 1f);
		moveCount.transform.localPosition = new Vector3(0.25f, -0.25f, -0.02f);

		if (moves != string.Empty && moves != "-1")
			moveCount.GetComponent<TextMesh>().text = "+" + moves;
		else
			moveCount.GetComponent<TextMesh>().text = "+" + extraMove;

		moveCount.GetComponent<TextMesh>().color = new Color(23f / 255f, 11f / 255f, 1f / 255f);
		Candy.tag = "7";
	}

	/// <summary>
	/// Appends ,Rock to the name so the kind can be read from the name as well as the tag.
	/// </summary>
	public void GenerateRock(GameObject Candy)
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("Rock");
		candySprite.name = candySprite.name + ",Rock";
		Candy.tag = "10";
	}

	/// <summary>
	/// Records the target block in GetGhost.ghost, destroys that block's candy, and places a new
	/// Ghost under the board's candy root at the block's local position.
	/// </summary>
	public void GenerateGhostCandy(BlockManager GhostPosition, BlockManager block = null)
	{
		GetGhost.ghost = GhostPosition;
		Destroy(GhostPosition._Candy);
		Ghost = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/Ghost"));
		Ghost.transform.SetParent(transform.Find("Board").Find("_CandyRoot"));
		Ghost.transform.localPosition = new Vector3(GhostPosition._Block.localPosition.x, GhostPosition._Block.localPosition.y, GhostPosition._Block.localPosition.z);
		transform.Find("MaskObject").localPosition = new Vector3(0, 2.01f, 0.1f);
	}


	/// <summary>
	/// Ingredients are tracked in ingList besides getting their tag and sprite.
	/// </summary>
	public void GenerateIng(GameObject Candy, BlockManager block = null)
	{
		Candy.name = Candy.name + ",Ing";
		Candy.tag = "16";
		ingList.Add(Candy);
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("ingredient");

	}
	/// <summary>
	/// Scans every block row by row and stops at the first candy tagged "12"; an empty board or one
	/// with no such candy gives false.
	/// </summary>
	public bool checkForGiftOnBoard()
	{
		foreach (List<BlockManager> row in _BlockList)
		{
			foreach (BlockManager blockcandy in row)
			{

				if (blockcandy._Candy != null)
				{
					if (blockcandy._Candy.tag == "12")
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The color's wobble prefab replaces the hidden sprite renderer as the visible image.
	/// </summary>
	public void GenerateObjB(GameObject Candy, int candyNo = 0)
	{
		if (candyNo == 0)
		{
			candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
		}
		changeCandyColor(Candy, candyNo, false);

		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_" + candyNo + "_ObjB");
		Candy.tag = "21";
		Candy.GetComponent<Renderer>().enabled = false;
		GameObject wobble = (GameObject)Instantiate(Resources.Load("GamePlay/wobble_" + candyNo));
		wobble.transform.SetParent(Candy.transform);
		wobble.transform.localScale = Vector3.one;
		wobble.transform.localPosition = new Vector3(0, 0, -0.01f);
		wobble.name = "wobble_" + candyNo;
	}
	public void GenerateObjA(GameObject Candy, int candyNo = 0)
	{
		if (candyNo == 0)
		{
			candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
		}
		changeCandyColor(Candy, candyNo, false);
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_" + candyNo + "_ObjA");
		Candy.tag = "22";
	}

	/// <summary>
	/// Range with int bounds excludes the upper value, so a random direction is 1 to 4. The value
	/// is kept as text on a child named direction for later code to read.
	/// </summary>
	public void GenerateObjD(GameObject Candy, int direction = 0)
	{
		if (direction == 0)
		{
			direction = UnityEngine.Random.Range(1, 5);
		}
		GameObject directionObj = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		directionObj.name = "direction";
		directionObj.transform.SetParent(Candy.transform);
		directionObj.GetComponent<TextMesh>().fontSize = 23;
		directionObj.transform.localPosition = new Vector3(0f, 0f, -0.05f);
		directionObj.GetComponent<TextMesh>().text = direction.ToString();
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("objectD");
		candySprite.name = candySprite.name + ",objD";
		Candy.tag = "23";
	}

	/// <summary>
	/// Substring(0, 7) keeps the Candy_N prefix before adding ,Licorice, so the name must be at
	/// least seven characters. The layer count 1 or 2 is stored in a fully transparent text child
	/// named type.
	/// </summary>
	public void GenerateObjectBreak(GameObject Candy, bool DoubleLayer = false)
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("Licorice");
		candySprite.name = candySprite.name.Substring(0, 7) + ",Licorice";
		Candy.tag = "8";
		GameObject licoLayer = Instantiate(GamePlayUI.instance.PrefabTextContainer) as GameObject;
		licoLayer.name = "type";
		licoLayer.GetComponent<TextMesh>().text = "1";
		licoLayer.transform.SetParent(Candy.transform);
		licoLayer.transform.localPosition = Vector3.zero;
		licoLayer.transform.GetComponent<TextMesh>().color = new Color(1, 1, 1, 0);
		if (DoubleLayer)
		{
			candySprite.spriteId = candySprite.GetSpriteIdByName("Licorice2");
			licoLayer.GetComponent<TextMesh>().text = "2";
		}
	}

	public void GenerateCollectible1(GameObject Candy)
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("Collectible");
		candySprite.name = candySprite.name + ",Collectible";
		Candy.tag = "31";

	}

	/// <summary>
	/// Marks the candy with the spreadPlus sprite, name suffix and tag "39".
	/// </summary>
	public void GenerateSpreadPlus(GameObject Candy)
	{
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		candySprite.spriteId = candySprite.GetSpriteIdByName("spreadPlus");
		candySprite.name = candySprite.name + ",spreadPlus";
		Candy.tag = "39";
	}

	/// <summary>
	/// Hides the sprite renderer and shows a strawberry prefab child named soda idle instead.
	/// </summary>
	public void GenerateStrawberry(GameObject Candy)
	{
		tk2dSprite candydummy = Candy.GetComponent<tk2dSprite>();
		candydummy.name = candydummy.name + ",Strawberry";
		Candy.tag = "35";
		Candy.GetComponent<Renderer>().enabled = false;
		GameObject soda = (GameObject)Instantiate(Resources.Load("GamePlay/strawberry"));
		soda.transform.SetParent(Candy.transform);
		soda.transform.localScale = Vector3.one;
		soda.transform.localPosition = new Vector3(0, 0, -1.11f);
		soda.name = "soda idle";
	}

	public void GenerateStrawberryCollect(GameObject Candy)
	{
		tk2dSprite candydummy = Candy.GetComponent<tk2dSprite>();
		candydummy.name = candydummy.name + ",StrawberryCollect";
		Candy.tag = "36";
		Candy.GetComponent<Renderer>().enabled = false;
		GameObject soda = (GameObject)Instantiate(Resources.Load("GamePlay/gumball_machine"));
		soda.transform.SetParent(Candy.transform);
		soda.transform.localScale = Vector3.one;
		soda.transform.localPosition = new Vector3(0, -0.3f, -0.01f);
		soda.name = "soda idle";
		// Finds the first order entry with id 52 and removes gumball children for the part not yet
		// left; orderCounts of 5 gives 7 - 5 = 2 and destroys children 0 and 1.
		int temp = 0;
		for (int i = 0; i < orderNo.Count; i++)
		{
			if (orderNo[i] == 52)
			{
				temp = orderNo.IndexOf(52);
				int gumgaemLeft = 7 - orderCounts[temp];
				if (gumgaemLeft > 0)
				{
					for (int j = 0; j < gumgaemLeft; j++)
					{
						// Destroy takes effect at frame end, so the children do not shift while
						// this loop still indexes them.
						Destroy(soda.transform.Find("gumball_machine").GetChild(j).gameObject);
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// With candyNo1 of 0 the piece is a one-color collectible whose image is RockImages at the
	/// color number. With a positive candyNo1 it is a two-color piece tagged "34".
	/// </summary>
	public void GenerateCollectible(GameObject Candy, int candyNo = 0, int candyNo1 = 0)
	{
		if (candyNo == 0)
		{
			candyNo = GameProcess.instance.ColorComb[UnityEngine.Random.Range(0, GameProcess.instance.ColorComb.Count)];
		}
		changeCandyColor(Candy, candyNo, false);
		Candy.transform.localScale = Vector3.one;
		tk2dSprite candySprite = Candy.GetComponent<tk2dSprite>();
		if (candyNo1 == 0)
		{
			candySprite.spriteId = candySprite.GetSpriteIdByName("Candy_" + candyNo + "_Collectible");
			Candy.tag = "31";
			Candy.GetComponent<Renderer>().enabled = false;
			GameObject rock = (GameObject)Instantiate(Resources.Load("GamePlay/rock_candy"));
			rock.transform.Find("Candy_1_Collectible").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RockImages[candyNo];
			rock.transform.SetParent(Candy.transform);
			rock.transform.localScale = Vector3.one;
			rock.transform.localPosition = new Vector3(0, 0, -0.01f);
			rock.name = "soda idle";
		}
		else
		if (candyNo1 > 0)
		{
			Candy.GetComponent<Renderer>().enabled = false;
			candySprite.spriteId = candySprite.GetSpriteIdByName("Collectible_" + candyNo + "_" + candyNo1 + "");
			candySprite.name = candySprite.name + ";" + "Candy_" + candyNo1 + "";
			Candy.tag = "34";

			string imageName = "Collectible_" + candyNo + "_" + candyNo1 + "";
			// RockImages must hold a sprite named Collectible_a_b for this pair; the index is used
			// directly.
			int ind = GamePlayUI.instance.RockImages.FindIndex(o => o.name == imageName);
			GameObject rock = (GameObject)Instantiate(Resources.Load("GamePlay/rock_candy"));
			rock.transform.Find("Candy_1_Collectible").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RockImages[ind];
			rock.transform.SetParent(Candy.transform);
			rock.transform.localScale = Vector3.one;
			rock.transform.localPosition = new Vector3(0, 0, -0.01f);
			rock.name = "soda idle";
		}




	}
	#endregion

	#region INFECTED_BLOCKS

	/// <summary>
	/// Depth-first fill that adds every block of type 36 to 38 connected through adjacency; the
	/// list doubles as the visited set, so each block is added once.
	/// </summary>
	void FindInfectBlocks(BlockManager block, List<BlockManager> InfectBlockList)
	{
		foreach (BlockManager adjblock in block._AdjacentBlocks)
		{
			if (adjblock != null && adjblock._BlockType > 35 && adjblock._BlockType < 39 && !InfectBlockList.Contains(adjblock))
			{
				InfectBlockList.Add(adjblock);
				FindInfectBlocks(adjblock, InfectBlockList);
			}
		}
	}
	/// <summary>
	/// Coroutine that spreads each connected group of infected blocks into one neighboring block
	/// per pass.
	/// </summary>
	public IEnumerator InfectBlocks()
	{
		BlockManager infectedBlock = null;
		// Shuffling first makes both the group seeds and, with the neighbor shuffle below, the
		// spread target random.
		ShuffleGenericList(InfectedBlocks);
		List<List<BlockManager>> InfectedBlocksGroups = new List<List<BlockManager>>();

		foreach (BlockManager imfectstart in InfectedBlocks)
		{
			List<BlockManager> currentInfectedblocks = new List<BlockManager>();
			bool alreadyInfected = false;
			foreach (List<BlockManager> bk in InfectedBlocksGroups)
			{
				if (bk.Contains(imfectstart))
				{
					alreadyInfected = true;
				}
			}

			// A seed already inside an earlier group is skipped, so each connected group is built
			// once.
			if (!alreadyInfected)
			{
				currentInfectedblocks.Add(imfectstart);
				FindInfectBlocks(imfectstart, currentInfectedblocks);
				InfectedBlocksGroups.Add(currentInfectedblocks);
			}
		}
		foreach (List<BlockManager> infectBlocks in InfectedBlocksGroups)
		{
			bool hasGotInfected = false;
			foreach (BlockManager currentInfectedblock in infectBlocks)
			{
				ShuffleGenericList(currentInfectedblock._AdjacentBlocks);
				foreach (BlockManager blockcandy in currentInfectedblock._AdjacentBlocks)
				{
					// A target must have type 42 to 51 and either no candy or a candy tagged "0".
					if (blockcandy._BlockType > 41 && blockcandy._BlockType < 52)
					{

						if (blockcandy._Candy != null && blockcandy._Candy.tag == "0")
						{
							infectedBlock = blockcandy;
							hasGotInfected = true;
							break;
						}
						else
						if (blockcandy._Candy == null)
						{
							infectedBlock = blockcandy;
							hasGotInfected = true;
							break;
						}

					}
				}
				if (hasGotInfected)
				{
					break;
				}
			}

			// infectedBlock is not reset between groups, so a group that finds no target still
			// sees the previous one; the Contains check then skips it because it was already
			// added.
			if (infectedBlock != null)
			{
				if (!InfectedBlocks.Contains(infectedBlock))
				{
					base.StartCoroutine(PlayClip(GamePlaySounds.instance.LicoriceGrothSound));


					Transform licorise_bird = ParticleSpawner.ParticlePool.Spawn("licorise_Spread");
					licorise_bird.position = new Vector3(infectedBlock._Block.position.x,infectedBlock._Block.position.y, infectedBlock._Block.position.z -0.9f);
					// The spread effect plays for 0.3 seconds before the block changes to the
					// chocolate sprite.
					yield return new WaitForSeconds(0.3f);
					infectedBlock._BlockOuterSprite.spriteId = infectedBlock._BlockOuterSprite.GetSpriteIdByName("chocolate");
					infectedBlock._BlockOuterSprite.color = new Color(1, 1, 1, 1);
					infectedBlock._BlockOuterSprite.gameObject.SetActive(true);
					GameObject _candy = infectedBlock._Candy;
					if (infectedBlock._Candy != null)
					{
						infectedBlock._Candy = null;
						if (_candy != null)
						{
							base.StartCoroutine(RecycleThisCandy(_candy, false));
						}
					}
					// Maps the target's type into the infected range, for example 42 to 36 and 46
					// to 38, so FindInfectBlocks includes it in later passes.
					switch (infectedBlock._BlockType)
					{
						case 42:
							infectedBlock._BlockType = 36;
							break;
						case 43:
							infectedBlock._BlockType = 37;
							break;
						case 44:
							infectedBlock._BlockType = 36;
							break;
						case 45:
							infectedBlock._BlockType = 37;
							break;
						case 46:
							infectedBlock._BlockType = 38;
							break;
						case 47:
							infectedBlock._BlockType = 38;
							break;
					}
					// Adding here is safe because the loop over InfectedBlocks finished when the
					// groups were built.
					InfectedBlocks.Add(infectedBlock);
					yield return new WaitForSeconds(0);
				}
			}
		}
		// On level 161, once any target was found and the help is still pending, the help is shown
		// and input paused for half a second.
		if (infectedBlock != null && UserProfile.CurrentLevel == 161 && helpMatchBoss3_2Show)
		{
			helpMatchBoss3_2Show = false;
			GamePlayUI.instance.isHelpOnScreen = true;
			Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
			helpMatchBoss3_2Stage = 1;
			helpLevel = true;
			transform.gameObject.AddComponent<HelpMatchBoss3_2>();
		}
	}
	#endregion

	#region SCORE_LOGIC


	public void ScoreOld(int addition, Vector3 pos = default(Vector3), string colorId = "-1", int count = 0)
	{
	}

	/// <summary>
	/// Multiplies the gain by PowerMultiplier, so 50 with a multiplier of 2 adds 100, then shows
	/// the total with invariant comma grouping, for example 12,345.
	/// </summary>
	public void AddScore(int addition, Vector3 pos = default(Vector3), string colorId = "-1", int count = 0)
	{
		addition *= PowerMultiplier;
		levelScore = levelScore + addition; //USER_SCORE

		LevelScoreTxt.text = (levelScore).ToString("##,#", CultureInfo.InvariantCulture);
		if (pos != default(Vector3))
		{
			int col = -1;
			// TryParse leaves col at 0 when colorId is not a number; the floating score shows only
			// when a position is given and count is positive.
			int.TryParse(colorId, out col);
			if (count > 0)
			{
				scoreAnim(count.ToString(), pos, col);
			}
		}

		// The star bar is refreshed after every addition, even when no floating score is shown.
		starBarFill();
	}

	#endregion

}
