using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Reads the current level's XML, in the format the level editor (GameEditor.9) writes, into
/// what the board game uses: the block and candy grids and the sticks for GameProcess to build,
/// and the moves or time, objectives, targets, stars and colours for GamePlay, GamePlayUI and
/// GameProcess.
/// </summary>
public class LevelReader : MonoBehaviour
{
	public static LevelReader instance;

	/// <summary>
	/// Direction a goal path leaves a board by.
	/// </summary>
	public enum GoalPathDirectionDetais { Up, Down, Left, Right }

	/// <summary>
	/// The level is a quest (cage) level: its board scrolls, showing a window of rows.
	/// </summary>
	[HideInInspector]
	public bool CheckQuestMode;

	/// <summary>
	/// Empty rows under the last row that holds blocks, in a quest level.
	/// </summary>
	[HideInInspector]
	public int CurrentAddedSpaceRowForCage;

	/// <summary>
	/// BlockTag values of every row, all boards one under the other.
	/// </summary>
	[HideInInspector]
	public List<List<int>> BlockTags = new List<List<int>>();

	/// <summary>
	/// CandyTag values of every row: the game's candy tag of the element made on the cell ("0" a
	/// plain candy; see GameProcess.MakeElement).
	/// </summary>
	[HideInInspector]
	public List<List<string>> CandyTags = new List<List<string>>();

	/// <summary>
	/// CandyColor values of every row, where the level gives them: the candy's colour (1 to 7, "a/b"
	/// for the two colours of a two-hit rock candy); 0 or no row is a colour drawn from ColorComb.
	/// </summary>
	[HideInInspector]
	public List<List<string>> CandyColors = new List<List<string>>();

	/// <summary>
	/// Cells "row_column" of the level's edge blocks (the on-fire power's targets).
	/// </summary>
	[HideInInspector]
	public List<string> EdgeBlocks = new List<string>();

	/// <summary>
	/// Columns whose bottom cell takes the ingredients out.
	/// </summary>
	[HideInInspector]
	public List<int> IngredientExitColumns = new List<int>();

	/// <summary>
	/// Sticks as read: first block row and column, second block row and column, breakable, count.
	/// </summary>
	public class StickData
	{
		public int Block1Row, Block1Col, Block2Row, Block2Col, Count;
		public bool IsBreakable;
	}

	[HideInInspector]
	public List<StickData> Sticks = new List<StickData>();

	/// <summary>
	/// A bird (princess) as the level editor writes it: the row and column of its shape's corner,
	/// and its shape (GameEditor.CustomPrincess's shape ids).
	/// </summary>
	public class BirdData
	{
		public int Row, Column, Shape;
	}

	[HideInInspector]
	public List<BirdData> Birds = new List<BirdData>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// The current level's XML, from the same places the booster screen and the editor load it:
	/// the editable copy in persistent storage for creator builds, the bundled level otherwise.
	/// </summary>
	public XDocument LoadLevelXml()
	{
		string saved = Application.persistentDataPath + "/Level-" + UserProfile.CurrentLevel + ".xml";
		if (GamePlayUI.withCreator && File.Exists(saved))
		{
			return XDocument.Load(saved);
		}
		if (UserProfile.CurrentLevel <= 6 && UserProfile.GetLevelSequence() == 2 && Resources.Load("Xmls/Levels/Sequence-2/Level-" + UserProfile.CurrentLevel) != null)
		{
			return XDocument.Parse(Resources.Load("Xmls/Levels/Sequence-2/Level-" + UserProfile.CurrentLevel).ToString());
		}
		return XDocument.Parse(Resources.Load("Xmls/Levels/Level-" + UserProfile.CurrentLevel).ToString());
	}

	/// <summary>
	/// Reads xdoc into the level's grids and settings. Elements a level leaves out keep the
	/// game's defaults.
	/// </summary>
	public void ReadLevel(XDocument xdoc)
	{
		XElement root = xdoc.Root;
		GamePlay play = GamePlay.instance;
		GamePlayUI ui = GamePlayUI.instance;

		BlockTags.Clear();
		CandyTags.Clear();
		CandyColors.Clear();
		Sticks.Clear();
		foreach (XElement row in xdoc.Descendants("BlockTag"))
		{
			BlockTags.Add(row.Value.Split(',').Select(int.Parse).ToList());
		}
		foreach (XElement row in xdoc.Descendants("CandyTag"))
		{
			CandyTags.Add(row.Value.Split(',').Select(s => s.Trim()).ToList());
		}
		foreach (XElement row in xdoc.Descendants("CandyColor"))
		{
			CandyColors.Add(row.Value.Split(',').Select(s => s.Trim()).ToList());
		}
		foreach (XElement stick in xdoc.Descendants("Stick"))
		{
			StickData data = new StickData();
			data.Block1Row = int.Parse(stick.Element("Block1Row").Value);
			data.Block1Col = int.Parse(stick.Element("Block1Col").Value);
			data.Block2Row = int.Parse(stick.Element("Block2Row").Value);
			data.Block2Col = int.Parse(stick.Element("Block2Col").Value);
			data.IsBreakable = bool.Parse(stick.Element("IsBreakable").Value);
			data.Count = stick.Element("Count") != null ? int.Parse(stick.Element("Count").Value) : 1;
			Sticks.Add(data);
		}

		// Boards are 9 rows each; a one-board level may have fewer rows.
		int boards = root.Element("TotalScreens") != null ? root.Element("TotalScreens").Value.TryParseInt(1) : 1;
		ui.TotalBoard = boards < 1 ? 1 : boards;
		ui.CurrentBoard = 1;
		// A quest level, or the day's fairy level, which the daily reward intro starts in cage mode.
		CheckQuestMode = root.Element("QuestMode") != null || UserProfile.instance.levelmode == UserProfile.LevelMode.Cage;
		play.TotalRowCount = ui.TotalBoard > 1 || CheckQuestMode ? System.Math.Min(9, BlockTags.Count) : BlockTags.Count;
		play.TotalColumnCount = BlockTags.Count > 0 ? BlockTags[0].Count : 0;
		CurrentAddedSpaceRowForCage = 0;
		for (int r = BlockTags.Count - 1; r >= 0 && BlockTags[r].All(t => t == 0); r--)
		{
			CurrentAddedSpaceRowForCage++;
		}
		// A one-board level laid out by its occupied area: the empty rows under it and the empty
		// columns right of it, as GamePlay counts them for the next board of a multi-board level.
		play.CurrentAddedSpaceRow = ui.TotalBoard == 1 && !CheckQuestMode ? CurrentAddedSpaceRowForCage : 0;
		play.CurrentAddedSpaceColumn = 0;
		for (int c = play.TotalColumnCount - 1; ui.TotalBoard == 1 && c > 0 && BlockTags.All(row => row[c] == 0); c--)
		{
			play.CurrentAddedSpaceColumn++;
		}
		if (CheckQuestMode)
		{
			play.TakeBoundry.HigherBoundry = 0;
			play.TakeBoundry.LowerBoundry = play.TotalRowCount;
		}

		// Colours: 1 to NoOfColors, or the first board's ColorNo/ColorProb lists.
		GameProcess process = GameProcess.instance;
		process.ColorComb.Clear();
		process.ColorCombProb.Clear();
		int colors = root.Element("NoOfColors") != null ? root.Element("NoOfColors").Value.TryParseInt(7) : 7;
		XElement colorToDisplay = root.Element("ColorToDisplay");
		XElement colorNo = colorToDisplay != null ? colorToDisplay.Elements("ColorNo").FirstOrDefault() : null;
		if (colorNo != null)
		{
			process.ColorComb.AddRange(colorNo.Value.Split(',').Select(int.Parse));
			XElement colorProb = colorToDisplay.Elements("ColorProb").FirstOrDefault();
			if (colorProb != null)
			{
				process.ColorCombProb.AddRange(colorProb.Value.Split(',').Select(float.Parse));
			}
		}
		else
		{
			for (int c = 1; c <= colors; c++)
			{
				process.ColorComb.Add(c);
			}
		}

		// Moves or time
		string mode = root.Element("Mode") != null ? root.Element("Mode").Value : "Moves";
		play.mode = mode == "Time" ? "Time" : "Moves";
		if (play.mode == "Time")
		{
			play.timeCounter = root.Element("TotalTime").Value.TryParseInt(60);
			ui.totalMoves = -1;
			ui.moveCount = -1;
		}
		else
		{
			int moves = root.Element("NoOfMoves") != null ? root.Element("NoOfMoves").Value.TryParseInt(25) : 25;
			ui.totalMoves = moves;
			ui.moveCount = moves;
			ui.txtMoves.text = moves.ToString();
		}
		if (root.Element("TimeAddValue") != null)
		{
			play.extraTime = root.Element("TimeAddValue").Value;
		}
		if (root.Element("MoveAddValue") != null)
		{
			play.extraMove = root.Element("MoveAddValue").Value;
		}

		// Objectives, in the editor's fixed order: score, jelly, order, stone, princess,
		// ingredient, flower, special object, boss, bears, quest.
		string[] flags = root.Element("Objectives").Value.Split(',');
		play.objectives = new bool[11];
		for (int i = 0; i < flags.Length && i < play.objectives.Length; i++)
		{
			play.objectives[i] = flags[i].Trim() == "True";
		}
		if (root.Element("TargetScore") != null)
		{
			play.targetScore = root.Element("TargetScore").Value.TryParseInt(0);
		}
		if (root.Element("JellyObjectiveCount") != null)
		{
			play.totalJelly = play.jellyCounter = root.Element("JellyObjectiveCount").Value.TryParseInt(0);
		}
		if (root.Element("StoneObjectiveCount") != null)
		{
			play.totalStone = play.stoneCounter = root.Element("StoneObjectiveCount").Value.TryParseInt(0);
		}
		if (root.Element("Ingredient") != null)
		{
			play.totalIng = play.ingCounter = root.Element("Ingredient").Value.TryParseInt(0);
		}
		play.orderNo.Clear();
		play.orderCounts.Clear();
		play.TotalOrderCounts.Clear();
		XElement orders = root.Element("Orders");
		if (orders != null)
		{
			play.orderNo.AddRange(orders.Element("No").Value.Split(',').Select(int.Parse));
			play.orderCounts.AddRange(orders.Element("Counts").Value.Split(',').Select(int.Parse));
			play.TotalOrderCounts.AddRange(play.orderCounts);
		}
		process.isPrincessObjective = root.Element("IsPrincessObj") != null && bool.Parse(root.Element("IsPrincessObj").Value);
		ReadBirds(root);
		ReadGoalPath(root);
		play.JamBlocks = root.Element("JamBlocks") != null ? root.Element("JamBlocks").Value.Split(';').ToList() : new List<string>();

		// Pieces fed in from the top: ids, how many of each, every how many new candies, and the
		// counters of the ids that carry one (the editor writes a Counter for these ids only).
		play.topNo = Ints(root.Element("FromTop"), "No");
		play.topCounts = Ints(root.Element("FromTop"), "Counts");
		play.topInterval = Strings(root.Element("FromTop"), "Interval");
		play.topCounter = Strings(root.Element("FromTop"), "Counter");
		play.topCounterId = play.topNo.Where(i => i >= 12 && i < 26 || i == 52 || i >= 54 && i < 62 || i == 1).ToList();

		// Ingredients: the columns they come in by and go out by.
		play.ingEntryColumns = Ints(root, "IngredientEntryCol");
		IngredientExitColumns = Ints(root, "IngredientExitCol");
		play.MultiIngredientEnable = root.Element("MultiIngredientEnable") != null && bool.Parse(root.Element("MultiIngredientEnable").Value);

		// The powers a gift candy or a power block gives, with their chances; the counters of the
		// gifts, colour blasts and party packs placed on the board, used in order.
		play.surprisePowersList = Ints(root, "SurprisePowerList");
		play.surprisePowersProb = Strings(root, "SurprisePowerProb").Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToList();
		play.powerblockPowersList = Ints(root, "PowerblockPowerList");
		play.powerblockPowersProb = Strings(root, "PowerblockPowerProb").Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToList();
		play.surprisePowerCountList = Ints(root, "MultiMatch");
		play.ColorBlastCountList = Ints(root, "ColorBlast");
		play.partypackCountList = Ints(root, "Partypack");

		// The on-fire power's edge blocks, and which of them it pairs ('|' between boards).
		EdgeBlocks = Strings(root, "EdgeBlocks", ';');
		play.MultiBoardMatchProbForEdgeBlocks = root.Element("MatchProbForEdgeBlocks") != null ? root.Element("MatchProbForEdgeBlocks").Value : string.Empty;
		play.MatchProbForEdgeBlocksRandom = root.Element("MatchProbForEdgeBlocksRandom") == null || bool.Parse(root.Element("MatchProbForEdgeBlocksRandom").Value);

		// Stars: three score targets.
		string[] stars = root.Element("Star") != null ? root.Element("Star").Value.Split(',') : new string[0];
		play.starTarget = new int[3];
		for (int i = 0; i < 3; i++)
		{
			play.starTarget[i] = i < stars.Length ? stars[i].TryParseInt(1000 * (i + 1)) : 1000 * (i + 1);
		}

		// On-fire energies, one value per board joined by '|'.
		if (root.Element("stripeHEnergy") != null)
		{
			play.stripeHEnergystring = root.Element("stripeHEnergy").Value;
			play.stripeVEnergystring = root.Element("stripeVEnergy").Value;
			play.stripeLEnergystring = root.Element("stripeLEnergy").Value;
			play.stripeREnergystring = root.Element("stripeREnergy").Value;
			play.bombEnergystring = root.Element("bombEnergy").Value;
			play.rainbowEnergystring = root.Element("rainbowEnergy").Value;
			play.combEnergystring = root.Element("combEnergy").Value;
			play.stripeHEnergy = play.stripeHEnergystring.Split('|')[0].TryParseInt(play.stripeHEnergy);
			play.stripeVEnergy = play.stripeVEnergystring.Split('|')[0].TryParseInt(play.stripeVEnergy);
			play.stripeLEnergy = play.stripeLEnergystring.Split('|')[0].TryParseInt(play.stripeLEnergy);
			play.stripeREnergy = play.stripeREnergystring.Split('|')[0].TryParseInt(play.stripeREnergy);
			play.bombEnergy = play.bombEnergystring.Split('|')[0].TryParseInt(play.bombEnergy);
			play.rainbowEnergy = play.rainbowEnergystring.Split('|')[0].TryParseInt(play.rainbowEnergy);
			play.combEnergy = play.combEnergystring.Split('|')[0].TryParseInt(play.combEnergy);
		}

		// The boss: the one whose health the level gives (1 to 3; none is 0, and none in cage mode,
		// which spawns no boss), its health and the moves between its attacks, the candy colours
		// that hit it, and its attacks with their chances (for bosses 2 and 3 the first is how many
		// cells an attack hits).
		play.bossNo = CheckQuestMode ? 0 : new[] { 1, 2, 3 }.FirstOrDefault(n => root.Element("boss" + n + "HealthCount") != null);
		play.totalBoss = play.bossNo > 0 ? 1 : 0;
		play.bossHealthCount = play.bossNo > 0 ? root.Element("boss" + play.bossNo + "HealthCount").Value.TryParseInt(0) : 0;
		play.bossAttackInterval = play.bossNo > 0 && root.Element("BossAttackInterval") != null ? root.Element("BossAttackInterval").Value.TryParseInt(0) : 0;
		play.ColorToDisplayForBoss = Ints(play.bossNo > 0 ? root.Element("ColorToDisplayForBoss") : null, "ColorNoForBoss");
		play.bossAttacksList = Ints(root, "bossAttacksList");
		play.bossAttacksListProb = Strings(root, "bossAttacksListProb").Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToList();

		// The quest objective: the fairy's stick brought to the top row.
		play.objectives[10] = play.objectives[10] || CheckQuestMode;
		ui.SetObjectiveMode(CheckQuestMode ? ObjectiveMode.QuestMode : ModeOf(play.objectives, play.orderNo, root));
	}

	/// <summary>
	/// The level's mode as the boost screen shows it (BoostScreen.displayObjectives): each objective
	/// in the boost screen's order sets it, the last one set counts.
	/// </summary>
	static ObjectiveMode ModeOf(bool[] objectives, List<int> orderNo, XElement root)
	{
		ObjectiveMode mode = ObjectiveMode.Regular;
		if (objectives[1])
		{
			mode = ObjectiveMode.Jelly;
		}
		if (objectives[3])
		{
			mode = ObjectiveMode.Stone;
		}
		if (objectives[2])
		{
			foreach (int order in orderNo)
			{
				mode = order == 30 ? ObjectiveMode.WobbleToy : order == 42 || order == 54 ? ObjectiveMode.RokCandy : order == 43 ? ObjectiveMode.Caramel
					: order == 44 ? ObjectiveMode.Cat : order == 52 ? ObjectiveMode.Gumball : ObjectiveMode.Regular;
			}
		}
		if (objectives[5])
		{
			mode = ObjectiveMode.Rabbit;
		}
		if (objectives[8])
		{
			mode = root.Element("boss1HealthCount") != null ? ObjectiveMode.Boss1 : root.Element("boss2HealthCount") != null ? ObjectiveMode.Boss2
				: root.Element("boss3HealthCount") != null ? ObjectiveMode.Boss3 : mode;
		}
		if (objectives[4])
		{
			mode = ObjectiveMode.Bird;
		}
		return mode;
	}

	/// <summary>
	/// The birds, one an entry of the PrincessBlockX/Y and PrincessSizeRow lists (a size of 100 and
	/// more is the editor's custom design: "10" before the shape id), and whether freed birds' cells
	/// are filled again.
	/// </summary>
	void ReadBirds(XElement root)
	{
		List<int> rows = Ints(root, "PrincessBlockX");
		List<int> columns = Ints(root, "PrincessBlockY");
		List<string> shapes = Strings(root, "PrincessSizeRow");
		Birds = rows.Select((row, i) => new BirdData { Row = row, Column = columns[i], Shape = int.Parse(shapes[i].Length > 2 ? shapes[i].Substring(2) : shapes[i]) }).ToList();
		GamePlay.instance.fillPrincess = root.Element("FillPrincess") != null && bool.Parse(root.Element("FillPrincess").Value);
	}

	/// <summary>
	/// The cat's path of each board (GoalPath: boards joined by '|', the cells "row_column" by ';' in
	/// the order the cat walks them; a board without a path is empty), and whether the cat goes on
	/// from board to board.
	/// </summary>
	void ReadGoalPath(XElement root)
	{
		GamePlay play = GamePlay.instance;
		play.NewGoalPathList = Strings(root, "GoalPath", '|').Select(path => path.Split(';').Where(cell => cell != string.Empty).ToList()).ToList();
		play.ReachGoalEnabled = play.NewGoalPathList.Count > 0;
		play.MultiGoalEnable = root.Element("MultiGoalEnable") != null && bool.Parse(root.Element("MultiGoalEnable").Value);
	}

	/// <summary>
	/// The comma list of numbers in parent's element name; empty where either is missing.
	/// </summary>
	static List<int> Ints(XElement parent, string name)
	{
		return Strings(parent, name).Select(int.Parse).ToList();
	}

	static List<string> Strings(XElement parent, string name, char separator = ',')
	{
		XElement element = parent != null ? parent.Element(name) : null;
		return element != null && element.Value.Trim() != string.Empty ? element.Value.Split(separator).Select(s => s.Trim()).ToList() : new List<string>();
	}
}
