/*
 * Holds the level editor's state as public fields with starting values, grouped by the window that
 * edits them. The static Slots helper builds the fixed-length lists, so every id slot exists
 * before any level is loaded or edited. These are public fields of a MonoBehaviour, so Unity
 * serializes them, and values saved with the editor scene replace these initializers when the
 * component loads. Numbers typed in the editor windows are kept as strings because GUI.TextField
 * edits strings.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level editor's own fields: the editor scene's objects and the level settings that
/// LoadLevel (GameEditor.12) reads from a level XML and SaveThisLevel (GameEditor.9) writes back.
/// Lists indexed by an id from the XML hold one slot per id, all off or "-1" at the start.
/// </summary>
public partial class GameEditor : MonoBehaviour
{
	/// <summary>
	/// This has to be static because a field initializer cannot call an instance method. It returns
	/// count entries, each equal to value, and a count of zero or less gives an empty list. For
	/// example, Slots(60, false) gives sixty false entries at indices 0 to 59, so writing to index
	/// 60 or higher throws.
	/// </summary>
	static List<T> Slots<T>(int count, T value)
	{
		List<T> list = new List<T>();
		for (int i = 0; i < count; i++) {
			list.Add(value);
		}
		return list;
	}

	// Editor scene objects
	public GameObject Block;
	public GameObject Candy;
	public GameObject BlockContainer;
	public GameObject CandyContainer;
	public GameObject ExtraContainer;
	public GameObject InnerGridContainer;
	public GameObject InnerGridID;
	public GameObject idsTxt;
	public GameObject objectRoot;
	public GameObject objectRoot1;
	public GameObject blockScroll;
	public GameObject candyScroll;
	public TextMesh SelectedObjectText;
	public TextMesh SelectedObjectText1;
	public tk2dSpriteCollectionData baseCollection;
	public List<GameObject> ringObjects = new List<GameObject>();
	public List<GameObject> coneObjects = new List<GameObject>();

	// Grid placement
	public float BlockPosition_X = -7f;
	public float BlockPosition_Y = 1.2f;
	public float InnerBlockPosition_X = 1.5f;
	public float InnerBlockPosition_Y = 4.5f;
	/// <summary>
	/// MainWindow edits these with a two-character limit, so at most 99 can be typed, and text that
	/// is not a number is not rejected here.
	/// </summary>
	public string NoOfRows = "9";
	public string NoOfColumns = "9";
	/// <summary>
	/// The game lays out boards of nine rows each, numbering them from 1 (GameProcess.BuildBoard
	/// uses r / 9 + 1), which matches this default and the board counters below that start at 1.
	/// </summary>
	public string NoOfRowsForMultiBoard = "9";
	public int CurrentAddedRow;
	public int CurrentAddedColumn;
	public int CurrentAddedSpaceRow;
	public int CurrentAddedSpaceColumn;
	/// <summary>
	/// These board counters start at 1, the first board.
	/// </summary>
	public int MultiBoardValue = 1;
	public int LastBoardValue = 1;
	public bool MultiboardEnabled;
	public int CurrentDisplayBoard = 1;
	public int CurrentDisplayBoardGoalPath = 1;
	public int GoalPathlastWinbdow = 1;
	public int currentDisplayBoardStick = 1;
	public int stickLastWindow = 1;
	public int currentDisplayBirdWindow = 1;
	public int birdLastWindow = 1;
	public int currentDisplayBoard_probability = 1;
	public bool gridGenerated;
	public bool goalpathgridGenerated;
	public bool stickWindowGenerated;

	// Selection from the palette
	public int layer = 256;
	public int defLayer;
	public Ray ray;
	public RaycastHit hit;
	public string selectedObjectTag;
	public int selectedObjectSpriteID = -1;

	// Editor windows
	public bool objectiveScreen;
	public bool princessScreen;
	public bool ringggScreen;
	public bool bearsScreen;
	public bool coneScreen;
	public bool attackScreen;
	public bool boss1Screen;
	public bool boss2Screen;
	public bool boss3Screen;
	/// <summary>
	/// The editor opens on the main window because OnGUI shows it while this is true; OpensWindow
	/// clears this when another window takes its place.
	/// </summary>
	public bool blockScreen = true;
	public bool candyScreen;
	public bool moveCandyScreen;
	public bool stickScreen;
	public bool bugScreen;
	public bool diamondScreen;
	public bool personScreen;
	public bool Goalpathwindow;
	public bool ds, hr, ks, mohil, nilesh, o, pr, rachna, res, yagnesh;
	public bool isFirst;
	/// <summary>
	/// Scroll offsets of the editor windows, zero at the start.
	/// </summary>
	public Vector2 scrollPosition, scrollPosition2, scrollPosition3, scrollPosition5;
	public Vector2 BirdSelectionWindow, birdSCrollPosition;
	public int xPos = 10;
	public int y = 40;
	public int cone_Y = 40;
	public string modeText = string.Empty;
	/// <summary>
	/// Stays null until assigned.
	/// </summary>
	public string[] s;

	// Level settings
	public string Colors = "7";
	public string author = string.Empty;
	/// <summary>
	/// MainWindow lets at most one of moves and time be on, though both can be off. moveORtime is
	/// the budget of the checked one and is edited with a four-character limit.
	/// </summary>
	public bool moves = true;
	public bool time;
	public string moveORtime = "25";
	public string IdealRemainingMoves = string.Empty;
	/// <summary>
	/// Star score thresholds, kept as text like the other typed numbers.
	/// </summary>
	public string star1 = "1000", star2 = "2000", star3 = "3000";
	public bool QuestModeEnable;
	public bool MovingMode;

	// Objectives
	public bool score, jelly, order, stone, princess, ingredient, flower, specialObject, bears;
	public string targetScore = "1000";
	public string targetIngredient = string.Empty;
	public bool MultiIngredientEnable;
	public string ingredientExitCol = string.Empty;
	public string ingredientEntryCol = string.Empty;
	public string spObjCount = string.Empty;
	/// <summary>
	/// OrdersNo equals the sixty slots of Orders and OrdersCount. OrdersProb has only seven slots,
	/// so an index valid for Orders may be out of range there.
	/// </summary>
	public int OrdersNo = 60;
	public List<bool> Orders = Slots(60, false);
	public List<string> OrdersCount = Slots(60, "0");
	public List<string> OrdersProb = Slots(7, "-1");

	// Bosses
	public bool boss1, boss2, boss3;
	public string boss1HealthCount = string.Empty, boss2HealthCount = string.Empty, boss3HealthCount = string.Empty;
	public string bossAttackInterval = string.Empty;
	public bool BossAttackProb;
	public bool BossAttackIceCreamHealth;
	/// <summary>
	/// Each boss has sixty attack switches and sixty matching chance strings, with every chance
	/// starting at "-1".
	/// </summary>
	public List<bool> boss1AttacksList = Slots(60, false);
	public List<bool> boss2AttacksList = Slots(60, false);
	public List<bool> boss3AttacksList = Slots(60, false);
	public List<string> boss1AttacksListProb = Slots(60, "-1");
	public List<string> boss2AttacksListProb = Slots(60, "-1");
	public List<string> boss3AttacksListProb = Slots(60, "-1");
	/// <summary>
	/// Eight switches and eight chance strings, one pair per index, laid out the same way as
	/// ColorToDisplay.
	/// </summary>
	public List<bool> ColorToDisplayForBoss = Slots(8, false);
	public List<string> ColorToDisplayProbForBoss = Slots(8, "-1");

	// On fire energies
	public bool bossOnFire;
	public string stripeHEnergy = string.Empty, stripeVEnergy = string.Empty, stripeLEnergy = string.Empty, stripeREnergy = string.Empty;
	public string bombEnergy = string.Empty, rainbowEnergy = string.Empty, combEnergy = string.Empty;
	public string MatchProbForEdgeBlocks = string.Empty;
	public bool MatchProbForEdgeBlocksRandom;
	public bool onFireOne, onFireTwo;
	public string totalMatchForOnFire = "0";
	public bool rocket2x2Health, rocket3x3Health;
	public string rocket2x2HealthValue = "0", rocket3x3HealthValue = "0";

	// Candy colours
	public bool specifyColorToDisplay;
	/// <summary>
	/// ColorToDisplay and ColorToDisplayProb start with eight slots, but the _new lists of lists
	/// start empty, with no preset slots, so they must be filled before they are indexed.
	/// </summary>
	public List<bool> ColorToDisplay = Slots(8, false);
	public List<string> ColorToDisplayProb = Slots(8, "-1");
	public List<List<bool>> ColorToDisplay_new = new List<List<bool>>();
	public List<List<string>> ColorToDisplayProb_new = new List<List<string>>();

	// Princess, rings, bears, cones
	public int totalAvailablePrincess = 15;
	public int totalAvailableRing = 15;
	public int totalAvailableBears = 15;
	/// <summary>
	/// Each bird id has one slot in each of these lists, and every slot starts at "-1". The shape
	/// cell lists of lists start empty.
	/// </summary>
	public List<string> princessX = Slots(15, "-1"), princessY = Slots(15, "-1"), princessRow = Slots(15, "-1"), princessCol = Slots(15, "-1");
	public List<bool> flipShape = Slots(15, false);
	public List<bool> customDesign = Slots(15, false);
	public bool fillPrincess, isPrincessObj = true, doubleLayerPrincess;
	public List<List<int>> princessBlockRowList = new List<List<int>>();
	public List<List<int>> princessBlockColList = new List<List<int>>();
	public bool ringggUsed;
	/// <summary>
	/// The ring's candy id and count slots start as empty strings instead of "-1", while its
	/// position slots use "-1".
	/// </summary>
	public List<string> ringggX = Slots(15, "-1"), ringggY = Slots(15, "-1"), ringggRow = Slots(15, "-1"), ringggCol = Slots(15, "-1");
	public List<string> ringggCandyId = Slots(15, string.Empty), ringggCandyCount = Slots(15, string.Empty);
	public List<List<int>> ringggColourId = new List<List<int>>();
	public List<List<int>> ringggColourCount = new List<List<int>>();
	public List<bool> customRinggg = Slots(15, false);
	public List<List<int>> ringggBlockRowList = new List<List<int>>();
	public List<List<int>> ringggBlockColList = new List<List<int>>();
	public List<string> bearsX = Slots(15, "-1"), bearsY = Slots(15, "-1"), bearsRow = Slots(15, "-1"), bearsCol = Slots(15, "-1");
	public List<bool> flipShapeBears = Slots(15, false);
	public bool fillBears, doubleLayerBears;
	public List<List<int>> bearsBlockRowList = new List<List<int>>();
	public List<List<int>> bearsBlockColList = new List<List<int>>();
	public bool isCone;
	/// <summary>
	/// There are five cone slots, each with a position, a row, a column and a variation id, all
	/// starting at "-1".
	/// </summary>
	public List<string> coneX = Slots(5, "-1"), coneY = Slots(5, "-1"), coneRow = Slots(5, "-1"), coneCol = Slots(5, "-1"), coneVariationId = Slots(5, "-1");
	public List<List<int>> coneBlockRowList = new List<List<int>>();
	public List<List<int>> coneBlockColList = new List<List<int>>();

	// Diamonds
	public string diamondExitCol = string.Empty;
	/// <summary>
	/// The entry and exit columns of each diamond colour are typed as text and start empty.
	/// </summary>
	public string blueDiamondEntryCol = string.Empty, orangeDiamondEntryCol = string.Empty, purpleDiamondEntryCol = string.Empty;
	public string yellowDiamondEntryCol = string.Empty, greenDiamondEntryCol = string.Empty, redDiamondEntryCol = string.Empty, pinkDiamondEntryCol = string.Empty;
	public string colorDiamondCount = string.Empty;
	/// <summary>
	/// These arrays hold fourteen elements each, and every element starts null, not "-1" or empty
	/// like the list slots. OnBoardDiamond_subValue is itself null until it is assigned.
	/// </summary>
	public string[] OnTopBlueDiamond_value = new string[14], OnTopOrangeDiamond_value = new string[14], OnTopPurpleDiamond_value = new string[14];
	public string[] OnTopYellowDiamond_value = new string[14], OnTopGreenDiamond_value = new string[14], OnTopRedDiamond_value = new string[14];
	public string[] OnTopPinkDiamond_value = new string[14];
	public string[] OnBoardDiamond_value = new string[14];
	public string[] OnBoardDiamond_subValue;
	public string OnBoardDiamond_count = "0";

	// Objects coming in from the top
	public bool fromTop;
	/// <summary>
	/// There are one hundred slots for objects coming in from the top, and their counts, intervals
	/// and counters start as empty strings.
	/// </summary>
	public List<bool> top = Slots(100, false);
	public List<string> topCount = Slots(100, string.Empty);
	public List<string> topInterval = Slots(100, string.Empty);
	public List<string> topCounter = Slots(100, string.Empty);

	// Sticks
	public List<string> stickBlock1RowId = new List<string>(), stickBlock1ColId = new List<string>();
	public List<string> stickBlock2RowId = new List<string>(), stickBlock2ColId = new List<string>();
	public List<bool> isStickBreakable = new List<bool>();
	public List<string> stickBreakCount = new List<string>();
	public bool breakH, breakV, NonbreakH, NonbreakV;
	/// <summary>
	/// The break count starts at 1.
	/// </summary>
	public int breakCountForStick = 1;

	// Board paths and marked cells
	public List<List<string>> Goalpath = new List<List<string>>();
	public bool MultiGoalEnable;
	public List<string> EdgeBlocks = new List<string>();
	public List<string> JamBlocks = new List<string>();

	// Swiping rows and columns
	public bool swipeRow, swipeCol;
	/// <summary>
	/// There are fifty slots each for rows and columns, with switches off and directions and
	/// intervals empty.
	/// </summary>
	public List<bool> swipeRowId = Slots(50, false), swipeColId = Slots(50, false);
	public List<string> swipeRowDirection = Slots(50, string.Empty), swipeColDirection = Slots(50, string.Empty);
	public List<string> swipeRowInterval = Slots(50, string.Empty), swipeColInterval = Slots(50, string.Empty);

	// Counters of special candies
	public string bombCounter = string.Empty, rockMove = string.Empty, posBugMove = string.Empty, negBugMove = string.Empty;
	public string surprisePowerCount = string.Empty, colorBlastCount = string.Empty, partypackCounter = string.Empty;
	public string lockCounter = string.Empty, extraTime = string.Empty, extraMove = string.Empty;
	public bool PosBugProb, NegBugProb;
	/// <summary>
	/// There are sixty slots per bug kind, and each chance starts at "-1".
	/// </summary>
	public List<bool> posBugSurprise = Slots(60, false), negBugSurprise = Slots(60, false);
	public List<string> posBugSurpriseProb = Slots(60, "-1"), negBugSurpriseProb = Slots(60, "-1");
	/// <summary>
	/// There are ten slots for each power list, and the chance strings start at "-1".
	/// </summary>
	public List<bool> powerList = Slots(10, false), powerBlockPowerList = Slots(10, false);
	public List<string> powerProb = Slots(10, "-1"), powerBlockPowerProb = Slots(10, "-1");
	/// <summary>
	/// Each colour has its own count string, and every one starts at "-1", unlike the empty
	/// counters above.
	/// </summary>
	public string normalMoveCount = "-1", blueMoveCount = "-1", orangeMoveCount = "-1", purpleMoveCount = "-1";
	public string yellowMoveCount = "-1", greenMoveCount = "-1", redMoveCount = "-1", pinkMoveCount = "-1", frogMoveCount = "-1";
	public string normalHcCount = "-1", blueHcCount = "-1", orangeHcCount = "-1", purpleHcCount = "-1";
	public string yellowHcCount = "-1", greenHcCount = "-1", redHcCount = "-1", pinkHcCount = "-1";
	public string normalGiftCount = "-1", blueGiftCount = "-1", orangeGiftCount = "-1", purpleGiftCount = "-1";
	public string yellowGiftCount = "-1", greenGiftCount = "-1", redGiftCount = "-1", pinkGiftCount = "-1";
	public string normalTimeCount = "-1", blueTimeCount = "-1", orangeTimeCount = "-1", purpleTimeCount = "-1";
	public string yellowTimeCount = "-1", greenTimeCount = "-1", redTimeCount = "-1", pinkTimeCount = "-1";
	public string normalLockCount = "-1", blueLockCount = "-1", orangeLockCount = "-1", purpleLockCount = "-1";
	public string yellowLockCount = "-1", greenLockCount = "-1", redLockCount = "-1", pinkLockCount = "-1";
	public string partypackCount = "-1";
}
