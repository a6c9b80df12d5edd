/*
 * Holds the shared board state for the match game and the component's lifecycle hooks. The state
 * covers block lists, candy and power lists, energy values, timing values and level counters.
 * Awake keeps the first GamePlay as instance. OnEnable resets per-level flags and schedules
 * SetEnableData 4.5 seconds later; when bosses exist, SetEnableData builds the boss panel and
 * caches its health bars. checkEmtyBlock walks outward through adjacent open blocks until it
 * reaches a border of the current board. getFirstRowID scans that board's nine rows for the first
 * row holding a block type above 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using LannoLin.Controllers;

/*
* All basic Code for Gameplay
*/

public partial class GamePlay : MonoBehaviour
{
    public bool TopGenerateCandy = true;
    public string MultiBoardMatchProbForEdgeBlocks = string.Empty;
    public List<string> MatchProbForEdgeBlocks = new List<string>();
    public List<string> PreEdgeBlockList = new List<string>();
    public bool MatchProbForEdgeBlocksRandom = true;

    #region Vars
    /// <summary>
    /// Default energy amounts, one per striped direction, bomb, rainbow and combination; each has a
    /// matching string field below that starts empty.
    /// </summary>
    public int stripeHEnergy = 5, stripeVEnergy = 5, stripeLEnergy = 5, stripeREnergy = 5;
    public int bombEnergy = 10;
    public int rainbowEnergy = 20;
    public int combEnergy = 5;

    public string stripeHEnergystring = string.Empty;
    public string stripeVEnergystring = string.Empty;
    public string stripeLEnergystring = string.Empty;
    public string stripeREnergystring = string.Empty;
    public string bombEnergystring = string.Empty;
    public string rainbowEnergystring = string.Empty;
    public string combEnergystring = string.Empty;

    /** File info here **/
    // CandyOrders 1- Stripe, 2-Bomb, 3- Wrapped, 4- 7blast, 5- Cascade, 6- bomb turning stripe, 7- wrapped turning stripe , 8- double wrap blast mechanism, 9 - create 7 blast by swapping
    // CandyNo 300 Link 1, 
    //CandyNo 3000 Revenge 2, 
    // Block number < 128 cannot have postive M position
    // Important Block Numbers: Grass 66 67 68, Puppy 300, Cat 100 - 164, BombBlocker,157, 166, 
    // CandyNo 17, 33 and 35 are super candies
    //Use candy no : 169 for just table, 168 for candy table with candies could spawn a bomb if enough sugar

    bool checkColumns = true;
    bool infect = true;
    bool boardGenerateMove = true;

    //if PowerCandy isReceived 0 from file, Rainbow not used in power candy.
    public List<int> PowerCandyWithRainbowList = new List<int> { 1, 2, 37, 38, 3, 4 };
    /// <summary>
    /// Same entries as PowerCandyWithRainbowList except that the trailing 4 is left out.
    /// </summary>
    public List<int> PowerCandyWithoutRainbowList = new List<int> { 1, 2, 37, 38, 3 };

    /// <summary>
    /// Five slots, all false until set; hidden from the Inspector so only code changes them.
    /// </summary>
    [HideInInspector]
    public bool[] objectives = new bool[5];

    public List<BlockManager> LastCandyBlocks = new List<BlockManager>();
    bool helpMatchPowerCombFlag = true;
    #endregion

    #region Score/Object/TouchAnimation

    [HideInInspector]
    public int PowerMultiplier = 1;
    /// <summary>
    /// Both counters start at 1 rather than 0, so a first multiplication by them leaves a value
    /// unchanged.
    /// </summary>
    int colorblastSoundCounter = 1;					//Controls Sound for ColorBlast and Rainbow Case
    int fishCollectCombo = 1;						// hold the multipier and energy of the crab
    List<BlockManager> checkedForAdding = new List<BlockManager>();

    #endregion

    #region Level Data
    [HideInInspector]
    public int timeCounter = -1;
    [HideInInspector]
    public int targetScore = -1;
    [HideInInspector]
    public float barFillValue = 200f;
    /// <summary>
    /// Three entries, all zero at start.
    /// </summary>
    [HideInInspector]
    public int[] starTarget = new int[3];

    #endregion

    #region Gameplay

    float speedCount = 0.6f;
    [HideInInspector]
    public float BlockMoveTime = 0.4f;
    float movepos = 0.15f;
    float animTime = 0.5f;
    float scaleTime = 1f;

    /// <summary>
    /// Concatenating an empty string with the enum value stores the enum's name as text, so these
    /// hold "easeInBack" and "linear" rather than numbers.
    /// </summary>
    string easeString1 = "" + iTween.EaseType.easeInBack;
    string easeString2 = "" + iTween.EaseType.linear;

    [HideInInspector]
    public float aspectDiff = 1f;									// Difference in aspect ratio with marketing layout

    [HideInInspector]
    public float ObjectBaseScale = 0.7017f;

    [HideInInspector]
    public string extraTime = "5";									// Extra time and moves for limited Cases
    [HideInInspector]
    public string extraMove = "5";
    [HideInInspector]
    public string mode = "Moves";


    public Dictionary<string, string> CandyData = new Dictionary<string, string>();
    List<int> completedPrincess = new List<int>();
    List<int> colsWithRays = new List<int>();
    List<int> rowsWithRays = new List<int>();
    List<BlockManager> LeftWithRays = new List<BlockManager>();
    List<BlockManager> RightWithRays = new List<BlockManager>();
    List<int> columnWithUpdate = new List<int>();
    List<int> doneFromTopForMove = new List<int>();
    [HideInInspector]
    public List<int> orderNo = new List<int>();
    [HideInInspector]
    public List<int> orderCounts = new List<int>();
    [HideInInspector]
    public List<int> TotalOrderCounts = new List<int>();

    [HideInInspector]
    public List<int> topNo = new List<int>();
    [HideInInspector]
    public List<int> topCounts = new List<int>();
    [HideInInspector]
    public List<string> topInterval = new List<string>();

    [HideInInspector]
    public List<int> topCounterId = new List<int>();

    [HideInInspector]
    public List<int> affectedColumns = new List<int>();

    [HideInInspector]
    public List<int> surprisePowerCountList = new List<int>();

    [HideInInspector]
    public List<int> ColorBlastCountList = new List<int>();

    [HideInInspector]
    public List<int> surprisePowersList = new List<int>();

    [HideInInspector]
    public List<int> partypackCountList = new List<int>();

    [HideInInspector]
    public List<int> powerblockPowersList = new List<int>();

    [HideInInspector]
    public List<int> ingEntryColumns = new List<int>();

    [HideInInspector]
    public List<int> ColorToDisplayForBoss = new List<int>();

    [HideInInspector]
    public List<int> ColorToDisplayProbForBoss = new List<int>();

    [HideInInspector]
    public List<float> surprisePowersProb = new List<float>();

    [HideInInspector]
    public List<float> powerblockPowersProb = new List<float>();
    [HideInInspector]
    public List<int> bossAttacksList = new List<int>();
    [HideInInspector]
    public List<float> bossAttacksListProb = new List<float>();

    [HideInInspector]
    public List<string> topCounter = new List<string>();
    [HideInInspector]
    public List<string> JamBlocks = new List<string>();

    [HideInInspector]
    public List<BlockManager> TotalEdgeBlocks = new List<BlockManager>();
    [HideInInspector]
    public List<BlockManager> EdgeBlocks = new List<BlockManager>();
    List<BlockManager> EdgeMatchBlocks = new List<BlockManager>();

    List<GameObject> eggContainer = new List<GameObject>();
    List<GameObject> allBombCounter = new List<GameObject>();
    List<GameObject> colorBlastContainer = new List<GameObject>();
    List<GameObject> colorDiamondContainer = new List<GameObject>();
    List<GameObject> surprisePowerCandyContainer = new List<GameObject>();
    List<GameObject> partypackContainer = new List<GameObject>();

    List<GameObject> generatePartypack = new List<GameObject>();
    List<GameObject> rainbowList = new List<GameObject>();
    List<GameObject> generateColorBlast = new List<GameObject>();
    List<GameObject> spreadPlusDestroy = new List<GameObject>();
    List<GameObject> generateColorDiamond = new List<GameObject>();
    List<GameObject> locksReadyToBlast = new List<GameObject>();
    List<GameObject> generateSurprisePower = new List<GameObject>();
    List<GameObject> destroyedObject = new List<GameObject>();

    List<GameObject> LockContainer = new List<GameObject>();
    List<BlockManager> completedFlowerBlocks = new List<BlockManager>();
    List<GameObject> ingList = new List<GameObject>();
    List<GameObject> ingReadyToGet = new List<GameObject>();
    List<BlockManager> gumBallReadyToBlast = new List<BlockManager>();
    List<GameObject> bombContainer = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList2 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList3 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList4 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList5 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList6 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList7 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList8 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _GarbageList9 = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> _StaticList = new List<GameObject>();

    List<BlockManager> downgradedBlocks = new List<BlockManager>();
    List<BlockManager> downgradedBlocksList = new List<BlockManager>();
    List<BlockManager> EmptyBlockTopStack = new List<BlockManager>();
    List<BlockManager> EmptyBlockTopStackTemp = new List<BlockManager>();
    List<BlockManager> powerBlocks = new List<BlockManager>();
    List<BlockManager> objectDList = new List<BlockManager>();

    public List<BlockManager> totalBlockList = new List<BlockManager>();						// to store all blocklist
    public List<BlockManager> totalUsebleBlockList = new List<BlockManager>();					// to store all usable blocklist
    public List<BlockManager> affectedBlockTemp = new List<BlockManager>();						// to store all effected blocks.
    public List<BlockManager> matchedBlock = new List<BlockManager>();                          //to stor all matched blocks
    public List<BlockManager> affectedBlock = new List<BlockManager>();                          //blocks in drag.
    public List<BlockManager> InfectedBlocks = new List<BlockManager>();							// to store all infected blocklist.
    public List<List<BlockManager>> princessBlocks = new List<List<BlockManager>>();
    public List<List<BlockManager>> princessBlocksList = new List<List<BlockManager>>();
    /// <summary>
    /// Indexed as _BlockList[row][column]; getFirstRowID and checkEmtyBlock rely on board n owning
    /// rows (n-1)*9 through (n-1)*9+8.
    /// </summary>
    public List<List<BlockManager>> _BlockList = new List<List<BlockManager>>();					// to store all blocklist. [ row ID][ array ID ] <- [ Column ID ]
    public List<BlockManager> ingExit = new List<BlockManager>();									// to store all adjcent blocklist.
    [HideInInspector]
    public List<int> MultiIngredientColList = new List<int>();
    public List<int> BlockCandyNoDisplay = new List<int>() { 9, 10, 11, 12, 13, 14, 55, 56, 57, 15, 16, 17, 33 }; //added 33 for Striped Bazuther blaster

    [HideInInspector]
    public List<string> GoalPathList = new List<string>();
    [HideInInspector]
    public List<List<string>> NewGoalPathList = new List<List<string>>();
    [HideInInspector]
    public List<List<BlockManager>> NewGoalPathBlockList = new List<List<BlockManager>>();
    List<BlockManager> SwipedblockListForGoal = new List<BlockManager>();

    [HideInInspector]
    public List<BirdGestureAnimation> birdGestureDetails = new List<BirdGestureAnimation>();

    List<StickManager> downgradedSticks = new List<StickManager>();									//to stor all downgraded sticks
    [HideInInspector]
    public List<StickManager> groupOfStick = new List<StickManager>();								// to stor all Topsticks in a stick
    List<int> fromTopIdToFall = new List<int>();												        // to store all blocks who comes from top
    List<GameObject> affectedEggInThisMove = new List<GameObject>();									// to store all effected Eggs
    iTween.EaseType easeType = iTween.EaseType.easeOutBalloon;										    // Ease Type
    List<int> EdgeMatchBlockPutted = new List<int>();												    // to store all Edge blocks given Match.
    List<BlockManager> emtyEdgeBlock = new List<BlockManager>();									    // to store all adjcent blocklist.
    [HideInInspector]
    public bool helpMatchBoss3_2Show = true;														// Helpmatch show for Boss3
    #endregion

    #region Align Multi Ingridient

    List<BlockManager> NotMoveCandyList = new List<BlockManager>();							// to store all Not Moving candy blocks
    bool CallPlacePowerFlag = true;
    bool CheckStick = true;
    List<BlockManager> HardSoftSpaceBlock = new List<BlockManager>();								// to store all hard coded soft spaces
    public GetHighrLowerBoundry TakeBoundry = new GetHighrLowerBoundry();

    List<BlockManager> MaxList = new List<BlockManager>();

    string SugerCrushState = string.Empty;
    bool isFairySpawned = true;                                                                    // To check whether the fairy is in the processing stage or not, 

    [HideInInspector]
    public int PrincessLoopVariable = 0;

    public List<Color> PathLineColors = new List<Color>();

    List<int> bossAttackBlockType = new List<int>() { 55, 56 };                            // 55 is for Bee; 56 for Gorilla

    /// <summary>
    /// Parallel lists: the same index in r, g and b gives one color's 0–255 red, green and blue
    /// channels, e.g. index 0 is (44, 157, 252); each list has seven entries.
    /// </summary>
    List<int> r = new List<int>() { 44, 255, 123, 236, 37, 255, 255 };                              //Color 1 to 8
    List<int> g = new List<int>() { 157, 120, 51, 228, 199, 66, 62 };
    List<int> b = new List<int>() { 252, 0, 12, 0, 0, 66, 248 };

    float timeForAnim = 1f;                                                                         //Time Duration for Hint Anim

    List<Transform> candyStripesBlocks = new List<Transform>();                                     //Store updated Rows and Columns for Candy Striped.
    List<BlockManager> selectedBlocks = new List<BlockManager>();                                   //Store Blocks Which are highlighted.

    List<BlockManager> DragMatchBlocksList = new List<BlockManager>();
    bool WrapBlastSoundCheck = true;        //Check For Wrap Blast Strip Sound When Coming From 7Blaster

    bool catMoveAnim = true;                                                                        //Cat move for CatBird Case
    #endregion
    #region Strawberry Energy
    int StrawberrycountFlag = 1;
    #endregion

    List<GameObject> completedHoneyComb = new List<GameObject>();
    /// This is for final no match if there is no possible move.
    public List<BlockManager> validBlockList = new List<BlockManager>();							// to store all Possible move blocks

    List<BlockManager> downgradedSticksList = new List<BlockManager>();								//to stor all downgraded sticks
    List<StickManager> afterRemoveGroupOfStick = new List<StickManager>();

    int popsicleLayersBroken = 1;
    List<BlockManager> sixLayerDowngraded = new List<BlockManager>();								// Six Layer Popsicle Downgradded
    int countflag = 1;
    List<BlockManager> powerBlocksInMatch = new List<BlockManager>();
    int hitbyuserCount = 1;
    float boss_hit_splash_z = -7.5f;

    public List<BlockManager> isCandyPowerCaseBlock = new List<BlockManager>();

    #region JAM Spread
    List<BlockManager> SpreadJamBlockList = new List<BlockManager>();
    List<int> SpreadJamBlockTypeList = new List<int>();
    List<int> SpreadJamCandyTagList = new List<int>();
    List<BlockManager> GetEntireLineBlockList = new List<BlockManager>();
    List<BlockManager> chkforbirdBlock = new List<BlockManager>();
    List<BlockManager> AllElementList = new List<BlockManager>();
    List<BlockManager> StoneJamAllElementList = new List<BlockManager>();

    //Jam Element types which will not spread in game
    List<int> noSpreadJamBlockType = new List<int>() { 9, 10, 11, 12, 14, 27, 28, 29, 30, 31, 32, 39, 40, 41, 42, 43, 44, 45, 15, 16, 17, 33, 34, 35, 52, 53, 54, 55, 56, 57 };
    /// <summary>
    /// Compared as strings, so candy tags must be given in the same text form as "8".
    /// </summary>
    List<string> noSpreadJamCandyTag = new List<string>() { "8" };
    #endregion

    List<BlockManager> preDowngradedBlocks = new List<BlockManager>();

    #region Charecters

    List<int> candyFillPriority = new List<int>() { 8, 12, 13, 16, 35 };            //Order Of Preference At Level2 For Boss Levels
    List<BlockManager> FruitTrapList = new List<BlockManager>();
    List<int> generateBunchCandyNo = new List<int>();

    public GhostBlock GetGhost = new GhostBlock();

    #endregion

    #region ShowScoreText
    public void scoreAnim(string score, Vector3 pos, int colorId = -1)
    {
    }

    #endregion

    void Awake()
    {
        // Keeps the first GamePlay as the shared instance; any later copy destroys its whole
        // GameObject instead of replacing it.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy only takes effect at the end of the frame, so the input coroutine stop below
            // still runs for a duplicate.
            Destroy(gameObject);
        }
        // enable to Input false with add count
        InputController.Instance.StopCoroutine("EnableInputAfterDelay");
    }

    //BG Sound For UI
    void OnEnable()
    {
        // Subscribes the handler each time the component is enabled, so every enable adds one more
        // subscription to the music status event.
        AudioManager.OnMusicStatusChangedEvent += OnMusicChangeEvent;
        GamePlayUI.instance.isGamePlay = true;
        GameUIController.Instance.DisableBGSoundForUI();

        // Invoke looks the method up by name and runs SetEnableData once, 4.5 seconds later in
        // scaled game time; renaming the method without updating the string silently stops the
        // call.
        Invoke("SetEnableData", 4.5f);

        // These resets run on every enable, so a level that is re-entered starts with no rescues
        // counted, no sugar crush in progress and level completion not yet called.
        RescueUseCountInLevel = 0;

        InputController.Instance.StopCoroutine("EnableInputAfterDelay");        //Disable input when game start and SuggerCrush
        SugerCrushRunning = false;
        SugerCrushState = string.Empty;
        isFairySpawned = true;

        LevelCompleteCalled = false;
    }

    public void SetEnableData()
    {
        // To set boss Health and UI
        if (totalBoss > 0)
        {
            // The boss panel is built only when totalBoss is above zero; with no bosses the health
            // bar fields are not set here.
            var tempBoss = Instantiate(GamePlayUI.instance.PrefabBossObj) as GameObject;
            tempBoss.transform.SetParent(GamePlayUI.instance.TopPanel.transform);
            GamePlayUI.instance.TopPanel.SetActive(true);
            // Keeps the anchored x and y of the prefab but forces z to -650.
            tempBoss.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(tempBoss.transform.GetComponent<RectTransform>().anchoredPosition3D.x, tempBoss.transform.GetComponent<RectTransform>().anchoredPosition3D.y, -650);
            tempBoss.transform.localScale = Vector3.one;
            tempBoss.name = "bossObj";
            // Looks the bars up by child name, so the boss prefab must contain children named
            // "HealthBar" and "HealthBarRed"; a missing child makes Find return null and the
            // .gameObject access throws.
            healthBar = tempBoss.transform.Find("HealthBar").gameObject;
            healthBarRed = tempBoss.transform.Find("HealthBarRed").gameObject;
            // The boss object is created hidden here.
            tempBoss.SetActive(false);
            // Clamps boss health to at least 1, so a level with 0 or -3 health still starts with a
            // boss worth 1.
            if (bossHealthCount <= 0) bossHealthCount = 1;
        }

        //To set helpMatch
        if (!GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
        {
            InputController.Instance.StopCoroutine("EnableInputAfterDelay");
        }
    }

    //More Priority To Default Boss Attack
    IEnumerator bossAttackpriority()
    {
        BlockManager ib = null;
        // The callback stores the chosen block in ib, and the yield waits for the search coroutine
        // to finish before ib is read.
        yield return StartCoroutine(MatchIndicator.instance.getProperInlineObjectForAttack((b) =>
        {
            ib = b;
        }));

        // When no block is found nothing is tinted and the coroutine ends at once.
        if (ib != null)
        {
            // The candy needs a tk2dSprite component; it shows red for three seconds and is then
            // set back to plain white, not to any earlier tint.
            ib._Candy.transform.GetComponent<tk2dSprite>().color = Color.red;
            yield return new WaitForSeconds(3f);
            ib._Candy.transform.GetComponent<tk2dSprite>().color = Color.white;
        }
    }

    //To Increase Moves or Time in Limit Mode
    void OnGUI()
    {
        // The debug button is drawn only when GamePlayUI.withCreator is true.
        if (GamePlayUI.withCreator)
        {
            // Scales all GUI coordinates from a 480 by 320 layout to the real screen; on 1920 by
            // 1080 the factors are 4 and 3.375, and the zero-degree rotation adds no turn.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(0, new Vector3(1, 1, 1)), new Vector3(Screen.width / 480f, Screen.height / 320f, 1));
            float x = 411f;
            float y = 50;
            // In LandscapeLeft the button moves from (411, 50) to (270, 5) in layout units.
            if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
            {
                x = 270f;
                y = 5f;
            }
            // The label shows the current InputController.canInput value; clicking starts
            // MoveIncrease by name with the argument 3.
            if (GUI.Button(new Rect(x, y, 63f, 20f), InputController.canInput.ToString()))
            {
                StartCoroutine("MoveIncrease", 3);
            }
        }
    }

    /// <summary>
    /// Depth-first search from b through adjacent blocks of type 0 or 1. It returns the first one
    /// found on the current board's outer edge, or null when no such path is found. preferenceBlock
    /// is the shared visited list: blocks already in it are not entered again, and it keeps growing
    /// across the recursion.
    /// </summary>
    BlockManager checkEmtyBlock(BlockManager b, ref List<BlockManager> preferenceBlock)
    {
        BlockManager b1 = null;
        foreach (BlockManager b2 in b._AdjacentBlocks)
        {
            if (b2._BlockType == 1 || b2._BlockType == 0)
            {
                // Edge test for the current board: its first row (board-1)*9, column 0, its last
                // row after subtracting CurrentAddedSpaceRow, or its last column after subtracting
                // CurrentAddedSpaceColumn. On board 2 with TotalRowCount 9 and no added rows, rows
                // 9 and 17 count as edges.
                if (b2._RowID == (GamePlayUI.instance.CurrentBoard - 1) * 9 || b2._ColumnID == 0 || b2._RowID == TotalRowCount - 1 + (GamePlayUI.instance.CurrentBoard - 1) * 9 - CurrentAddedSpaceRow || b2._ColumnID == TotalColumnCount - 1 - CurrentAddedSpaceColumn)
                {
                    b1 = b2;
                    break;
                }
                if (!preferenceBlock.Contains(b2))
                {
                    // Recurses only into unvisited neighbours; a non-null result stops the loop so
                    // the first edge block found is passed back up unchanged.
                    b1 = checkEmtyBlock(b2, ref preferenceBlock);
                    if (b1 != null)
                    {
                        break;
                    }
                }
            }
            // b itself is marked visited after its first neighbour has been examined, so deeper
            // calls that reach b again later skip it.
            if (!preferenceBlock.Contains(b))
            {
                preferenceBlock.Add(b);
            }
        }
        return b1;
    }

    /// <summary>
    /// Returns the first row of the current board in which any column holds a block type above 1,
    /// or the board's first row when all nine rows contain only types 0 and 1.
    /// </summary>
    int getFirstRowID()
    {
        // Each board spans nine rows: board 1 scans rows 0–8 and board 2 scans rows 9–17.
        // _BlockList must hold those rows with at least TotalColumnCount entries each.
        int rowStart = GamePlayUI.instance.CurrentBoard * 9 - 9;
        int rowEnd = rowStart + 9;
        for (int i = rowStart; i < rowEnd; i++)
        {
            bool isFree = true;
            for (int j = 0; j < TotalColumnCount; j++)
            {
                // One block with a type above 1 is enough to end the row scan, and the row is
                // returned immediately.
                if (_BlockList[i][j]._BlockType > 1)
                {
                    isFree = false;
                    break;
                }
            }

            if (!isFree)
            {
                return i;
            }
        }
        return rowStart;
    }
}
