using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;

/// <summary>
/// Runs one level on the gameplay panel: builds the board that LevelReader read (blocks, candies,
/// sticks and the pool of spare candies), answers which block a touched object is, carries out
/// the boosters and single taps that GamePlayInput hands over, and opens the result once GamePlay
/// has finished the level. The matching itself is GamePlay's. The instance stays set after the
/// level's components are destroyed: the level complete screen reads the score from it.
/// </summary>
public class GameProcess : MonoBehaviour
{
	public static GameProcess instance;

	/// <summary>
	/// Raised when the board is laid out again, so goal paths fit their blocks.
	/// </summary>
	public static event Action UpdateGoalPath;

	/// <summary>
	/// Candy colours (1 to 7) new candies are drawn from, and their chances in percent (empty for
	/// equal chances).
	/// </summary>
	public List<int> ColorComb = new List<int>();
	public List<float> ColorCombProb = new List<float>();

	public Camera boardCam;
	public GameObject gameBoard;
	public Transform _BlockRoot;
	public Transform _CandyRoot;
	public Transform _GarbaseRoot;
	public Transform _Temp;

	/// <summary>
	/// Boosters picked before the level (BoostScreen).
	/// </summary>
	public List<PowerDetails> powerDetails = new List<PowerDetails>();

	/// <summary>
	/// The chain a tutorial asks for; empty when any chain counts.
	/// </summary>
	public List<BlockManager> helpBlockMatchList = new List<BlockManager>();

	[HideInInspector] public int TotalLevelScore;
	[HideInInspector] public bool isHighScore;
	[HideInInspector] public bool isRescueUsed;
	[HideInInspector] public int isRescueUsedCount;
	[HideInInspector] public bool levelResultCalled;
	[HideInInspector] public bool isPrincessObjective;
	[HideInInspector] public bool introDone;

	// Booster taps waiting for a block.
	[HideInInspector] public bool swapOnce;
	[HideInInspector] public bool hammerPower;
	[HideInInspector] public bool BombPowerOn;
	[HideInInspector] public bool HorizontalStripeOn;
	bool powerForHelp;
	BlockManager swapFirstBlock;

	/// <summary>
	/// Centre of the top-left cell; each cell is ObjectBaseScale apart.
	/// </summary>
	float FirstPoint_X, FirstPoint_Y;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		boardCam = Camera.main;
		LevelReader.instance.ReadLevel(LevelReader.instance.LoadLevelXml());
		BuildBoard();
	}

	/// <summary>
	/// Finds the board child named name, or makes it.
	/// </summary>
	Transform BoardPart(Transform parent, string name)
	{
		Transform part = parent.Find(name);
		if (part == null)
		{
			part = new GameObject(name).transform;
			part.SetParent(parent);
			part.localPosition = Vector3.zero;
			part.localScale = Vector3.one;
		}
		return part;
	}

	/// <summary>
	/// Works out where cell (0, 0) sits so a board of that many columns and rows is centred.
	/// </summary>
	public void CalculatedFirstPoint(int _TotalColumnCount, int _TotalRowCount, int board)
	{
		float scale = GamePlay.instance.ObjectBaseScale;
		FirstPoint_X = -(scale * (_TotalColumnCount - 1)) / 2f;
		FirstPoint_Y = (scale * (_TotalRowCount - 1)) / 2f;
		if (UpdateGoalPath != null)
		{
			UpdateGoalPath();
		}
	}

	/// <summary>
	/// Builds every board of the level: a block per cell (named "row_column", tagged with its block
	/// type as the level editor tags them, on layer 8; GamePlayInput links only tagged blocks), a candy
	/// on every block that holds one, the neighbour links, the sticks, and a pool of spare
	/// candies under _GarbaseRoot that GamePlay refills the board from.
	/// </summary>
	public void BuildBoard()
	{
		GamePlay play = GamePlay.instance;
		LevelReader reader = LevelReader.instance;
		int rows = reader.BlockTags.Count;
		int cols = play.TotalColumnCount;
		float scale = play.ObjectBaseScale;

		play._BlockList.Clear();
		play.totalBlockList.Clear();
		play.totalUsebleBlockList.Clear();
		play._GarbageList.Clear();
		play.groupOfStick.Clear();

		for (int r = 0; r < rows; r++)
		{
			int board = r / 9 + 1;
			int boardRow = r - (board - 1) * 9;
			if (boardRow == 0)
			{
				Transform boardObject = BoardPart(transform, board == 1 ? "Board" : "Board_" + board);
				gameBoard = boardObject.gameObject;
				_BlockRoot = BoardPart(boardObject, "_BlockRoot");
				_CandyRoot = BoardPart(boardObject, "_CandyRoot");
				_GarbaseRoot = BoardPart(boardObject, "_GarbaseRoot");
				_Temp = BoardPart(boardObject, "_Temp");
				CalculatedFirstPoint(cols - play.CurrentAddedSpaceColumn, System.Math.Min(9, rows - (board - 1) * 9) - play.CurrentAddedSpaceRow, board);
			}
			List<BlockManager> blockRow = new List<BlockManager>();
			for (int c = 0; c < cols; c++)
			{
				int blockType = reader.BlockTags[r][c];
				Vector3 position = new Vector3(FirstPoint_X + c * scale, FirstPoint_Y - boardRow * scale, 0f);
				GameObject block = MakeBlock(r, c, position);
				block.tag = blockType.ToString();
				GameObject candy = null;
				string[] colours = (r < reader.CandyColors.Count && c < reader.CandyColors[r].Count ? reader.CandyColors[r][c] : "0").Split('/');
				if (blockType > 1)
				{
					candy = MakeCandy(_CandyRoot, "0", colours[0].TryParseInt(0));
					candy.transform.localPosition = position;
				}
				tk2dSprite outer = block.transform.Find("root/Jelly_Outer").GetComponent<tk2dSprite>();
				tk2dSprite inner = block.transform.Find("root/Jelly_Inner").GetComponent<tk2dSprite>();
				BlockManager blockManager = new BlockManager(block.transform, candy, r, c, outer, inner, blockType);
				blockRow.Add(blockManager);
				MakeOverlay(blockManager);
				MakeCloudLayer(blockManager);
				if (candy != null)
				{
					MakeElement(blockManager, r < reader.CandyTags.Count && c < reader.CandyTags[r].Count ? reader.CandyTags[r][c] : "0",
						colours.Length > 1 ? colours[1].TryParseInt(0) : 0);
				}
				if (board == 1)
				{
					play.totalBlockList.Add(blockManager);
					if (blockType > 1)
					{
						play.totalUsebleBlockList.Add(blockManager);
					}
				}
				if (blockType == 0)
				{
					block.SetActive(false);
				}
			}
			play._BlockList.Add(blockRow);
		}

		LinkNeighbours(play._BlockList);
		MakeBirds();
		MakeGoalPath();
		play.EdgeBlocks = reader.EdgeBlocks.Select(Cell).ToList();
		// An ingredient leaves by the lowest cell of its exit column that holds candies.
		play.ingExit = reader.IngredientExitColumns.Select(c => play._BlockList.Select(row => row[c]).Last(b => b._BlockType > 1)).ToList();
		play.ingExit.ForEach(AddExitBowl);
		foreach (string cell in play.JamBlocks)
		{
			AddJam(Cell(cell));
		}

		foreach (LevelReader.StickData data in reader.Sticks)
		{
			BlockManager first = play._BlockList[data.Block1Row][data.Block1Col];
			BlockManager second = play._BlockList[data.Block2Row][data.Block2Col];
			StickManager stick = new StickManager(first, second, data.IsBreakable, first._Block.parent, data.Count);
			stick.setDirection(data.Block1Row == data.Block2Row ? Direction.Horizontal : StickDirection.Up);
			play.groupOfStick.Add(stick);
			play.isStickUsed = true;
		}

		// The first board is the one played first.
		Transform firstBoard = transform.Find("Board");
		if (firstBoard != null)
		{
			gameBoard = firstBoard.gameObject;
			_BlockRoot = firstBoard.Find("_BlockRoot");
			_CandyRoot = firstBoard.Find("_CandyRoot");
			_GarbaseRoot = firstBoard.Find("_GarbaseRoot");
			_Temp = firstBoard.Find("_Temp");
			CalculatedFirstPoint(cols - play.CurrentAddedSpaceColumn, play.TotalRowCount - play.CurrentAddedSpaceRow, 1);
		}
		for (int i = 0; i < rows * cols + cols; i++)
		{
			GameObject spare = MakeCandy(_GarbaseRoot, "0", 0);
			spare.SetActive(false);
			play._GarbageList.Add(spare);
		}
		MakeCage();
	}

	GameObject MakeBlock(int row, int column, Vector3 position)
	{
		GameObject block = GamePlayUI.instance.PrefabBlock != null ? (GameObject)Instantiate(GamePlayUI.instance.PrefabBlock) : new GameObject();
		block.name = row + "_" + column;
		block.layer = 8;
		block.transform.SetParent(_BlockRoot);
		block.transform.localScale = Vector3.one;
		block.transform.localPosition = position;
		if (block.GetComponent<PolygonCollider2D>() == null)
		{
			block.AddComponent<PolygonCollider2D>();
		}
		Transform root = BoardPart(block.transform, "root");
		foreach (string part in new string[] { "Jelly_Outer", "Jelly_Inner" })
		{
			Transform sprite = BoardPart(root, part);
			if (sprite.GetComponent<tk2dSprite>() == null)
			{
				sprite.gameObject.AddComponent<tk2dSprite>();
			}
		}
		// The cell's background, and the dark cover a tutorial lays over the cells it does not
		// point at (BlackBgHelp), hidden until then.
		foreach (GameObject prefab in new GameObject[] { GamePlayUI.instance.PrefabBgBox, GamePlayUI.instance.PrefabBlackBgBlock })
		{
			GameObject part = (GameObject)Instantiate(prefab);
			part.transform.SetParent(block.transform);
			part.transform.localPosition = Vector3.zero;
			part.transform.localScale = Vector3.one;
			part.SetActive(prefab == GamePlayUI.instance.PrefabBgBox);
		}
		return block;
	}

	/// <summary>
	/// A candy of the colour given, or of one drawn from ColorComb (colour 0), named "Candy_N" (the
	/// colour digit at index 6, as the rest of the game reads it) and tagged with its kind ("0" a
	/// plain candy).
	/// </summary>
	GameObject MakeCandy(Transform parent, string tag, int colour)
	{
		List<GameObject> prefabs = GamePlayUI.instance.PrefabCandy;
		GameObject candy = prefabs != null && prefabs.Count > 0 && prefabs[0] != null ? (GameObject)Instantiate(prefabs[0]) : new GameObject();
		if (colour == 0)
		{
			colour = GamePlay.instance.getCandyAsPerProb();
		}
		candy.name = "Candy_" + colour;
		candy.tag = tag;
		candy.transform.SetParent(parent);
		candy.transform.localScale = Vector3.one;
		if (candy.GetComponent<tk2dSprite>() == null)
		{
			candy.AddComponent<tk2dSprite>();
		}
		if (candy.GetComponent<Renderer>() == null)
		{
			candy.AddComponent<MeshRenderer>();
		}
		if (candy.GetComponent<Animator>() == null)
		{
			candy.AddComponent<Animator>();
		}
		if (candy.GetComponent<CandyEffect>() == null)
		{
			candy.AddComponent<CandyEffect>();
		}
		candy.GetComponent<tk2dSprite>().SetSprite(candy.name);
		return candy;
	}

	/// <summary>
	/// Turns the plain candy on b into the element its level tag names, with the game's own makers:
	/// the tag is the one the element's candy carries in play (GamePlay.41, GamePlay.40), a power
	/// candy's tag its power. The element keeps the candy's colour; a two-hit rock candy's second colour
	/// is the level's, or another of ColorComb.
	/// </summary>
	void MakeElement(BlockManager b, string tag, int second)
	{
		GamePlay play = GamePlay.instance;
		GameObject candy = b._Candy;
		int colour = int.Parse(candy.name.Substring(6, 1));
		switch (tag)
		{
			case "1": case "2": case "3": case "4": case "37": case "38":
				StartCoroutine(play.AddPowerEffectToCandy(b, int.Parse(tag), false, false, false, true, 0, "R", false, false, true));
				break;
			case "6": play.GenerateTimeAddCandy(candy); break;
			case "7": play.GenerateMovesAddCandy(candy); break;
			case "8": play.GenerateObjectBreak(candy); break;
			case "10": play.GenerateRock(candy); break;
			case "12": play.GenerateSurprisePowerCandy(candy, colour); break;
			case "13": play.GenerateColorBlastCandy(candy, colour); break;
			case "16": play.GenerateIng(candy, b); break;
			case "20": play.GenerateCross(candy, colour); break;
			case "21": play.GenerateObjB(candy, colour); break;
			case "22": play.GenerateObjA(candy, colour); break;
			case "23": play.GenerateObjD(candy); break;
			case "25": play.GeneratePartypackObj(candy); break;
			case "31": play.GenerateCollectible(candy, colour); break;
			case "34": play.GenerateCollectible(candy, colour, second > 0 ? second : ColorComb.Find(c => c != colour)); break;
			case "35": play.GenerateStrawberry(candy); break;
			case "36": play.GenerateStrawberryCollect(candy); break;
			case "39": play.GenerateSpreadPlus(candy); break;
		}
		if (play.BlockCandyNoDisplay.Contains(b._BlockType))
		{
			candy.SetActive(false);
		}
	}

	/// <summary>
	/// What a block type shows over its cell, as the game steps it down in DowngradeBlockEnergy:
	/// jelly under the candy (the inner sprite), stone over it (the outer sprite, three layers to one;
	/// the candy hidden), and
	/// the six-layer cover, its layers hit so far in the outer sprite's tag (Help.GenerateSixLayerObj).
	/// </summary>
	void MakeOverlay(BlockManager b)
	{
		int type = b._BlockType;
		if (type == 42 || type == 44 || type == 3 || type == 6 || type == 9 || type == 12)
		{
			b._BlockInnerSprite.SetSprite("DoubleJelly");
		}
		else if (type == 43 || type == 45 || type == 4 || type == 7 || type == 10 || type == 13)
		{
			b._BlockInnerSprite.SetSprite("Jelly");
		}
		string[] stones = { "TrippleStoneBlock", "DoubleStoneBlock", "SingleStoneBlock" };
		if (type >= 6 && type <= 14)
		{
			b._BlockOuterSprite.SetSprite(stones[(type - 6) / 3]);
		}
		int[] sixLayer = { 35, 34, 33, 17, 16, 15 };
		int hits = Array.IndexOf(sixLayer, type);
		if (hits >= 0)
		{
			string[] layers = { "sixLayer", "fiveLayer", "fourLayer", "threeLayer", "twoLayer", "oneLayer" };
			b._BlockOuterSprite.tag = hits.ToString();
			b._BlockOuterSprite.GetComponent<Renderer>().enabled = false;
			GameObject cover = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/" + layers[hits]));
			cover.name = "sixLayerObj";
			cover.transform.SetParent(b._BlockOuterSprite.transform);
			cover.transform.localPosition = new Vector3(0f, 0f, -0.95f);
			cover.transform.localScale = Vector3.one;
		}
		b._BlockOuterSprite.gameObject.SetActive(type >= 3 && type <= 17 || hits >= 0);
		b._BlockInnerSprite.gameObject.SetActive(type >= 3 && type <= 13 && (type - 3) % 3 != 2 || type >= 42 && type <= 45);
	}

	/// <summary>
	/// The gummy rabbit's wrapper over its cell (block types 54 to 52: three layers to one), the
	/// outer sprite's "cloudLayer" that DowngradeBlockEnergy steps down ("cloud2", "cloud1") and
	/// takes off when it collects the rabbit.
	/// </summary>
	void MakeCloudLayer(BlockManager b)
	{
		if (b._BlockType < 52 || b._BlockType > 54)
		{
			return;
		}
		Transform cloud = BoardPart(b._BlockOuterSprite.transform, "cloudLayer");
		cloud.localPosition = new Vector3(0f, 0f, -0.95f);
		cloud.gameObject.AddComponent<tk2dSprite>().SetSprite("cloud" + (b._BlockType - 51));
		b._BlockOuterSprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// The cells of each bird shape (the level editor's princess shapes 1 to 22, as
	/// GameEditor.CustomPrincess lays them): row and column offsets from the shape's corner, in the
	/// order of the shape's pieces.
	/// </summary>
	static readonly string[] BirdShapes =
	{
		"",
		"00 01 10 11",
		"01 10 11 12 21",
		"02 11 12 13 20 21 22 23 24",
		"00 01 02",
		"00 10 20",
		"00 01 02 10 11 12",
		"00 01 10 11 20 21",
		"01 10 11 20 21 31",
		"02 10 11 12 13 14 22 32 42",
		"00 03 10 11 12 13",
		"00 10 11",
		"01 10 11",
		"01 02 10 11 12 13 21 22 30 31 32 33 41 42",
		"00 01 02 03 04 10 11 12 13 14 20 21 22 23 24 31 32 33",
		"01 11 20 21 22 31",
		"01 11 10",
		"00 10 11",
		"00 10 11 20 21 30",
		"00 10",
		"00 01 02 10 11 12 20 21 22",
		"00 01 11",
		"01 02 10 11 12 13 20 21 22 23 31 32",
	};

	/// <summary>
	/// The level's birds (princesses): each bird's cells on the board, within it, hold its pieces
	/// (the shape's prefab of PrincessPrefabContainer, piece N of the shape on its Nth cell), named
	/// "princess" and tagged with the shape, which GamePlay reads to place the freed bird; its cells
	/// are GamePlay.princessBlocks, those still caged princessBlocksList.
	/// </summary>
	void MakeBirds()
	{
		GamePlay play = GamePlay.instance;
		PrincessPrefabContainer pieces = (PrincessPrefabContainer)Resources.Load("Scriptables/PrincessPrefabContainer");
		play.princessBlocks.Clear();
		play.princessBlocksList.Clear();
		foreach (LevelReader.BirdData bird in LevelReader.instance.Birds)
		{
			List<BlockManager> cells = BirdShapes[bird.Shape].Split(' ').Select(rc => new { r = bird.Row + rc[0] - '0', c = bird.Column + rc[1] - '0' })
				.Where(rc => rc.r < play._BlockList.Count && rc.c < play.TotalColumnCount).Select(rc => play._BlockList[rc.r][rc.c]).ToList();
			for (int i = 0; i < cells.Count; i++)
			{
				GameObject piece = pieces.SpawnPrefab("princess" + bird.Shape, true);
				piece.GetComponent<tk2dSprite>().SetSprite((i + 1).ToString());
				piece.name = "princess";
				piece.tag = bird.Shape.ToString();
				piece.transform.SetParent(cells[i]._Block);
				piece.transform.localPosition = new Vector3(0f, 0f, -0.9f);
				piece.transform.localScale = Vector3.one;
			}
			play.princessBlocks.Add(cells);
			play.princessBlocksList.Add(new List<BlockManager>(cells));
		}
	}

	/// <summary>
	/// The cat's path as the tutorials' board lays it (Help.setGoalPath): the path's piece on each of
	/// its cells; the cat on the first cell's candy, which becomes the cat's (tag 32, walked along the
	/// path as the cells ahead of it empty); the fish on the last cell's (tag 15), which the cat eats
	/// there, over the path's plate. GamePlay.NewGoalPathBlockList holds each board's path.
	/// </summary>
	void MakeGoalPath()
	{
		GamePlay play = GamePlay.instance;
		GamePlayUI ui = GamePlayUI.instance;
		play.NewGoalPathBlockList = play.NewGoalPathList.Select(path => path.Select(Cell).ToList()).ToList();
		if (!play.ReachGoalEnabled)
		{
			return;
		}
		foreach (BlockManager b in play.NewGoalPathBlockList.SelectMany(path => path))
		{
			GameObject piece = (GameObject)Instantiate(ui.PrefabGoalPath);
			piece.name = "goalpath";
			piece.transform.SetParent(b._Block);
			piece.transform.localPosition = new Vector3(0f, 0f, -0.001f);
			piece.transform.localScale = Vector3.one;
			piece.SetActive(true);
		}
		List<BlockManager> first = play.NewGoalPathBlockList[0];
		List<BlockManager> last = play.NewGoalPathBlockList[play.NewGoalPathBlockList.Count - 1];
		BlockManager cat = first[0];
		BlockManager fish = last[last.Count - 1];
		foreach (BlockManager b in new BlockManager[] { cat, fish })
		{
			b._Candy.name = b._Candy.name.Substring(0, 7) + ",goalpath";
			b._Candy.tag = b == cat ? "32" : "15";
			b._Candy.GetComponent<Renderer>().enabled = false;
		}
		play.CatPathLeftRight = first.Count < 2 || cat._RightAdjacentBlock != first[1];
		ui.CatCharacter = (GameObject)Instantiate(Resources.Load("Cat"));
		ui.CatCharacter.name = "Cat";
		ui.CatCharacter.transform.SetParent(cat._Candy.transform);
		ui.CatCharacter.transform.localPosition = new Vector3(0f, -0.35f, -1f);
		ui.CatCharacter.transform.localScale = new Vector3(play.CatPathLeftRight ? 0.23f : -0.23f, 0.23f, 0.23f);
		GameObject fishCharacter = (GameObject)Instantiate(Resources.Load("Fish"));
		fishCharacter.name = "Fish";
		fishCharacter.transform.SetParent(fish._Candy.transform);
		fishCharacter.transform.localPosition = new Vector3(0.01f, -0.28f, -0.2f);
		fishCharacter.transform.localScale = new Vector3(last.Count > 1 && fish._LeftAdjacentBlock == last[last.Count - 2] ? 0.23f : -0.23f, 0.23f, 0.23f);
		ui.FishCharacter.Clear();
		ui.FishCharacter.Add(fishCharacter);
		GameObject plate = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/goalpath_plate"));
		plate.name = "goalpath_plate";
		plate.transform.SetParent(fish._Block.Find("root"));
		plate.transform.localPosition = new Vector3(0f, 0f, -0.0011f);
		plate.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// A quest (cage mode) level: the fairy's stick (GamePlay's ghost) on the middle cell of the
	/// board's last row, from where it climbs into the cells emptied above it to the top row (its
	/// cell takes no candy: type 1, as the rows it leaves behind become), and the cage intro, which
	/// scrolls the board to it and lets the fairy help start; the day's fairy level gets the day's
	/// record (UserProfile.CreatenodeWithDefaultValue makes it in cage mode), which its end writes.
	/// </summary>
	void MakeCage()
	{
		if (!LevelReader.instance.CheckQuestMode)
		{
			return;
		}
		GamePlay play = GamePlay.instance;
		BlockManager start = play._BlockList[play.TotalRowCount - LevelReader.instance.CurrentAddedSpaceRowForCage - 1][play.TotalColumnCount / 2];
		play.GenerateGhostCandy(start);
		start._Candy = null;
		start._BlockType = 1;
		GamePlayUI.instance.CallBoardIntroCage();
		if (UserProfile.instance.levelmode == UserProfile.LevelMode.Cage)
		{
			UserProfile.instance.CreatenodeWithDefaultValue(UserProfile.CurrentLevel);
		}
	}

	/// <summary>
	/// The chocolate bowl an ingredient drops into at its exit cell (GamePlay.20 makes it jump when
	/// an ingredient is collected there).
	/// </summary>
	void AddExitBowl(BlockManager b)
	{
		GameObject bowl = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/chocolate_bowl_anim_f"));
		bowl.transform.SetParent(b._Block);
		bowl.transform.localPosition = new Vector3(0f, -0.35f, -0.01f);
		bowl.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The cookie jar's jam on a cell, as GamePlay.SpreadJam lays it.
	/// </summary>
	void AddJam(BlockManager b)
	{
		GameObject jam = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/jam"));
		jam.name = "JamObj";
		jam.transform.SetParent(b._Block.Find("root"));
		jam.transform.localPosition = new Vector3(0.0f, 0.0f, -0.003f);
		jam.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// The block of a cell "row_column".
	/// </summary>
	static BlockManager Cell(string cell)
	{
		string[] rc = cell.Split('_');
		return GamePlay.instance._BlockList[int.Parse(rc[0])][int.Parse(rc[1])];
	}

	/// <summary>
	/// Links every block to its eight neighbours; rows count down the screen, so "up" is the row
	/// before.
	/// </summary>
	void LinkNeighbours(List<List<BlockManager>> grid)
	{
		for (int r = 0; r < grid.Count; r++)
		{
			for (int c = 0; c < grid[r].Count; c++)
			{
				BlockManager b = grid[r][c];
				if (r > 0) b.initUpAdjacentBlock(grid[r - 1][c]);
				if (r < grid.Count - 1) b.initDownAdjacentBlock(grid[r + 1][c]);
				if (c > 0) b.initLeftAdjacentBlock(grid[r][c - 1]);
				if (c < grid[r].Count - 1) b.initRightAdjacentBlock(grid[r][c + 1]);
				b._LeftUpperAdjacentBlock = (r > 0 && c > 0) ? grid[r - 1][c - 1] : null;
				b._RightUpperAdjacentBlock = (r > 0 && c < grid[r].Count - 1) ? grid[r - 1][c + 1] : null;
				b._LeftDownAdjacentBlock = (r < grid.Count - 1 && c > 0) ? grid[r + 1][c - 1] : null;
				b._RightDownAdjacentBlock = (r < grid.Count - 1 && c < grid[r].Count - 1) ? grid[r + 1][c + 1] : null;
			}
		}
	}

	/// <summary>
	/// The block whose block object, or whose candy, is obj; null for anything else.
	/// </summary>
	public BlockManager GetBlockByIndex(GameObject obj)
	{
		if (obj == null || GamePlay.instance == null)
		{
			return null;
		}
		foreach (List<BlockManager> row in GamePlay.instance._BlockList)
		{
			foreach (BlockManager b in row)
			{
				if ((b._Block != null && b._Block.gameObject == obj) || (b._Candy != null && b._Candy == obj))
				{
					return b;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The block under the pointer, as GamePlayInput finds it (a ray against layer 8).
	/// </summary>
	BlockManager BlockUnderPointer()
	{
		Camera cam = boardCam != null ? boardCam : Camera.main;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 8);
		return hit.collider != null ? GetBlockByIndex(hit.transform.gameObject) : null;
	}

	void EndPower()
	{
		swapOnce = false;
		hammerPower = false;
		BombPowerOn = false;
		HorizontalStripeOn = false;
		powerForHelp = false;
		swapFirstBlock = null;
		GamePlayUI.instance.isPowerInUse = false;
	}

	void StartPower()
	{
		EndPower();
		GamePlayUI.instance.isPowerInUse = true;
		MatchIndicator.instance.StopHint();
	}

	/// <summary>
	/// True when the player holds the booster; otherwise its purchase popup opens.
	/// </summary>
	bool OwnsPower(int powerId)
	{
		if (UserProfile.instance.GetPowerCount(powerId) > 0)
		{
			return true;
		}
		GameObject popup = Singleton<StackManager>.Instance.SpawnUIScreen("PowerPurchase_Gameplay", false, 0.5f, true);
		if (popup != null)
		{
			popup.GetComponent<PowerPurchase_Gameplay>().Power_Id = powerId;
		}
		return false;
	}

	/// <summary>
	/// Uses up one of the booster as it goes off; a tutorial's booster is free, and its going off
	/// ends the tutorial's board step.
	/// </summary>
	void UsePower(int powerId)
	{
		if (!powerForHelp)
		{
			UserProfile.instance.SetPowerCount(powerId, UserProfile.instance.GetPowerCount(powerId) - 1, powerId < 3);
			GamePlayUI.instance.setGamePowerTextCount(powerId);
		}
		else
		{
			BoosterHelp.finishHelp1();
		}
	}

	public void TriggerSwapPower()
	{
		if (OwnsPower(2))
		{
			StartPower();
			swapOnce = true;
		}
	}

	/// <summary>
	/// The booster tutorial of levels 7, 17 and 36 (HelpSwapPower, on while helpSwapPowerStage is 1);
	/// null when none is on. Picking its booster, the swap's first candy and the booster's going
	/// off (UsePower) each move it on.
	/// </summary>
	HelpSwapPower BoosterHelp
	{
		get { return GamePlay.instance.helpSwapPowerStage == 1 ? GetComponent<HelpSwapPower>() : null; }
	}

	void StartPowerForHelp()
	{
		StartPower();
		powerForHelp = true;
		BoosterHelp.finish1Start2();
	}

	public void TriggerSwapPowerForHelp()
	{
		StartPowerForHelp();
		swapOnce = true;
	}

	public void TriggerHammerPower()
	{
		if (OwnsPower(1))
		{
			StartPower();
			hammerPower = true;
		}
	}

	public void TriggerHammerPowerHelp()
	{
		StartPowerForHelp();
		hammerPower = true;
	}

	public void TriggerBombPower()
	{
		if (OwnsPower(3))
		{
			StartPower();
			BombPowerOn = true;
		}
	}

	public void TriggerBombPowerForHelp()
	{
		StartPowerForHelp();
		BombPowerOn = true;
	}

	public void TriggerHorizontalStripe()
	{
		if (OwnsPower(4))
		{
			StartPower();
			HorizontalStripeOn = true;
		}
	}

	static bool HoldsCandy(BlockManager b)
	{
		return b != null && b._Candy != null && b._BlockType > 41 && b._BlockType < 52;
	}

	/// <summary>
	/// Swap booster: the first tap picks a candy, the second tap on a neighbouring candy swaps the
	/// two.
	/// </summary>
	public IEnumerator swappingProcess()
	{
		BlockManager b = BlockUnderPointer();
		if (!HoldsCandy(b))
		{
			yield break;
		}
		if (swapFirstBlock == null)
		{
			swapFirstBlock = b;
			if (BoosterHelp != null)
			{
				BoosterHelp.secondHandCall();
			}
			yield break;
		}
		BlockManager first = swapFirstBlock;
		bool neighbours = first._AdjacentBlocks.Contains(b) || first._LeftUpperAdjacentBlock == b || first._RightUpperAdjacentBlock == b
			|| first._LeftDownAdjacentBlock == b || first._RightDownAdjacentBlock == b;
		if (b == first || !neighbours)
		{
			swapFirstBlock = b;
			yield break;
		}
		UsePower(2);
		EndPower();
		yield return StartCoroutine(GamePlay.instance.ReplaceTheseCandiesBySwapPower(first, b));
	}

	/// <summary>
	/// Hammer booster: breaks the tapped candy, then the board refills.
	/// </summary>
	public IEnumerator HammerPower(bool fromTap)
	{
		BlockManager b = BlockUnderPointer();
		if (!HoldsCandy(b))
		{
			yield break;
		}
		UsePower(1);
		EndPower();
		Singleton<InputController>.Instance.DisableInput();
		GamePlay.instance.addToMatchedBlock(new List<BlockManager>() { b }, true);
		yield return StartCoroutine(Refill());
	}

	/// <summary>
	/// Bomb booster on the tapped candy. GamePlay's blast turns input off; it comes back once the
	/// board has refilled (so too after the horizontal stripe below).
	/// </summary>
	public IEnumerator BombBlastPower()
	{
		BlockManager b = BlockUnderPointer();
		if (!HoldsCandy(b))
		{
			yield break;
		}
		UsePower(3);
		EndPower();
		yield return StartCoroutine(GamePlay.instance.OnBombBlastPower(b));
		yield return StartCoroutine(Refill());
		Singleton<InputController>.Instance.EnableInput();
	}

	/// <summary>
	/// Horizontal stripe booster on the tapped candy's row.
	/// </summary>
	public IEnumerator HorizontalStripePower()
	{
		BlockManager b = BlockUnderPointer();
		if (!HoldsCandy(b))
		{
			yield break;
		}
		UsePower(4);
		EndPower();
		yield return StartCoroutine(GamePlay.instance.OnHorizontalStripePower(b));
		yield return StartCoroutine(Refill());
		Singleton<InputController>.Instance.EnableInput();
	}

	/// <summary>
	/// A single tap: a power candy (stripe, bomb, diagonal stripe) on the tapped block goes off on
	/// its own, as a matched one does, and the board refills and takes input again; the tap uses no
	/// move. Any other tap does nothing.
	/// </summary>
	public IEnumerator triggerThis(GameObject touched)
	{
		BlockManager b = GetBlockByIndex(touched);
		if (!HoldsCandy(b))
		{
			yield break;
		}
		string tag = b._Candy.tag;
		if (tag == "1" || tag == "2" || tag == "3" || tag == "37" || tag == "38")
		{
			Singleton<InputController>.Instance.DisableInput();
			MatchIndicator.instance.StopHint();
			GamePlay.instance.addToMatchedBlock(new List<BlockManager>() { b }, true);
			yield return StartCoroutine(Refill());
			Singleton<InputController>.Instance.EnableInput();
			MatchIndicator.instance.StartHint();
		}
	}

	/// <summary>
	/// After a booster or a tapped power candy: what it matched goes, the board refills, and the
	/// turn ends as the game's own swap booster ends it (afterMove, no move counted: the on-fire
	/// bar, the boss, the level's end).
	/// </summary>
	IEnumerator Refill()
	{
		yield return StartCoroutine(GamePlay.instance.UpdateMatchBlocks());
		yield return StartCoroutine(GamePlay.instance.CheckAllAffectedColumns(false));
		yield return StartCoroutine(GamePlay.instance.afterMove(false, true));
	}

	/// <summary>
	/// Opens the level's result once GamePlay has settled it: the level complete screen after the
	/// final sugar crush (the stars and score recorded first), or the rescue offer when the moves or time ran out with objectives left
	/// (declining it fails the level).
	/// </summary>
	void Update()
	{
		GamePlay play = GamePlay.instance;
		if (levelResultCalled || play == null)
		{
			return;
		}
		if (play.sugerCrushComplete)
		{
			levelResultCalled = true;
			TotalLevelScore = play.levelScore;
			// The screen shows this result (the stars the score reached); the profile keeps the
			// level's best. Coins are paid only for stars above those held before, and the screen
			// shows a new best when the score beats the old one.
			LevelData best = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel);
			GamePlayUI.instance.InitialLevelStar = best.LevelStar;
			isHighScore = TotalLevelScore > best.LevelScore;
			LevelData level = best.Copy();
			level.LevelStar = play.starsInLevel;
			level.LevelScore = TotalLevelScore;
			UserProfile.instance.UpdateLevelData(level.Copy());
			GamePlayUI.instance.StartCoroutine("LevelCompleteAnimation", level);
		}
		else if (play.gameOver)
		{
			levelResultCalled = true;
			TotalLevelScore = play.levelScore;
			if (isRescueUsed)
			{
				isRescueUsedCount++;
				isRescueUsed = false;
			}
			GamePlayUI.instance.OpenRescueScreen();
		}
	}

	/// <summary>
	/// Clears the played board: its objects and GamePlay's lists of it. The level is no longer
	/// loaded, so the back key no longer pauses it.
	/// </summary>
	public void RemoveBoardData()
	{
		GamePlay play = GamePlay.instance;
		if (play != null)
		{
			play._BlockList.Clear();
			play.totalBlockList.Clear();
			play.totalUsebleBlockList.Clear();
			play._GarbageList.Clear();
			play.groupOfStick.Clear();
		}
		List<Transform> boards = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.name == "Board" || child.name.StartsWith("Board_"))
			{
				boards.Add(child);
			}
		}
		foreach (Transform board in boards)
		{
			foreach (Transform part in board)
			{
				List<GameObject> objects = new List<GameObject>();
				foreach (Transform o in part)
				{
					objects.Add(o.gameObject);
				}
				objects.ForEach(o => Destroy(o));
			}
		}
		EndPower();
		helpBlockMatchList.Clear();
		introDone = false;
		GamePlayUI.instance.isGameLoadedSuccessfully = false;
	}
}
