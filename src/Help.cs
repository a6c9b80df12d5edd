/*
 * Builds and runs a small demo board shown over a paused game. It lays out a grid of Box cells
 * with candies, and it can turn cells into goal paths, stones, wrappers, layered blocks or power
 * candies. A hand sprite then taps or drags through the candies. SetupBoard fills blockList once,
 * the Generate*, makePower and setGoalPath methods change single boxes, and coroutines such as
 * SelectLine, TapOnBox, destroyThisCandies and DowngradeBlockEnergy play out a move, drop candies
 * down each column and refill the board. OnEnable pauses the game and fades in the backdrop,
 * onPlay fades it out, and ResetHelp with OnDisable tear the board down so the next showing builds
 * it again. Candy tags hold numeric type codes and candy names carry a colour digit at index 6,
 * which many methods parse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sits on the help panel root itself: it reads its own RectTransform and optional Image, and adds
/// or removes other components on the same GameObject.
/// </summary>
public class Help : MonoBehaviour
{

	/// <summary>
	/// Parent of the demo grid. OnEnable positions and scales it for the current orientation, and
	/// other methods look up its "candyPathContainer" and "Cat" children by name.
	/// </summary>
	public Transform board;
	/// <summary>
	/// Parent of every candy. ResetHelp destroys all its children, which also removes the cat and
	/// fish that setGoalPath attaches to goal-path candies.
	/// </summary>
	public Transform candyRoot;
	/// <summary>
	/// Parent of every cell block, together with its background box and border pieces; ResetHelp
	/// clears it.
	/// </summary>
	public Transform blockRoot;

	/// <summary>
	/// Pointer moved over candies. Its "handImage" child and that child's "ring", "trail" and
	/// "trail/stars" descendants are found by name.
	/// </summary>
	public Transform hand;

	public UnityEngine.UI.Text helpDetail;
	public UnityEngine.UI.Text helpTitle;

	public Sprite handDownSprite;
	/// <summary>
	/// Not serialized. Start captures whatever sprite handImage shows at that moment, and the code
	/// swaps it back in whenever the hand lifts.
	/// </summary>
	private Sprite handUpSprite;

	[System.NonSerialized]
	public float helpdelayTime = 0.5f;

	/// <summary>
	/// Grid size used by SetupBoard, GetAllAround and the refill loop. Once the board is built it
	/// must match the dimensions of blockList.
	/// </summary>
	public int totalRowCount = 5;
	public int totalColumnCount = 5;
	/// <summary>
	/// Distance between neighbouring cell centres in board-local units. Layout adds or subtracts it
	/// once per cell.
	/// </summary>
	private float ObjectBaseScale = 0.7017f;

	/// <summary>
	/// Grid of cells indexed [row][column]. Row 0 is the top row, because SetupBoard lowers Y for
	/// each later row. A non-empty list means the board is already built.
	/// </summary>
	public List<List<Box>> blockList = new List<List<Box>> ();
	/// <summary>
	/// Goal-path cells in walking order, filled by callers before setGoalPath runs. Each entry is
	/// expected to be a direct neighbour of the next.
	/// </summary>
	public List<Box> GoalPathBlockList = new List<Box> ();
	/// <summary>
	/// Cells the hand has passed so far in SelectLine. SetStripeBetweenCandies joins the last two
	/// entries.
	/// </summary>
	private List<Box> InLine = new List<Box>();

	/// <summary>
	/// Placement cursor for SetupBoard. CalculatedFirstPoint sets it to the top-left cell centre,
	/// and it then moves by ObjectBaseScale per cell.
	/// </summary>
	private float ObjectMovePosition_X;
	private float ObjectMovePosition_Y;

	public Transform BossContainer;
	public Transform RabbitContainer;
	public Transform onfireContainer;
	public Transform BottomPanel;
	public GameObject ArrowPlayBtn;
	public List<Sprite> DragSprite;
	/// <summary>
	/// Duration in seconds of each hand step and each half of a candy pulse in SelectLine.
	/// </summary>
	private float timeValue = 0.14f;
	/// <summary>
	/// Stripe joints made by SetStripeBetweenCandies. Their names, such as "12|11", keep a pair of
	/// cells from being joined twice.
	/// </summary>
	private List<Transform> candyStripesBlocks = new List<Transform>();
	/// <summary>
	/// Candy tags that destroyThisCandies never lets fall. setGoalPath puts "32" and "15" on the
	/// goal-path start and end candies, and GenerateStrawberryCollect sets "36".
	/// </summary>
	private List<string> dontMoveCandy = new List<string> ()
	{
		"15",
		"32",
		"36",
	};

	/// <summary>
	/// setGoalPath reuses this cat while it is still alive; ResetHelp destroys it.
	/// </summary>
	[System.NonSerialized]
	public GameObject CatCharacter;
	[System.NonSerialized]
	public GameObject FishCharacter;

	/// <summary>
	/// onPlay sets this so that further taps during the fade-out do nothing. OnEnable clears it for
	/// the next showing.
	/// </summary>
	bool playbuttonPresed = false;

	void Start()
	{
		// Caches the hand's starting sprite as the raised-hand image before any method swaps in
		// handDownSprite.
		handUpSprite = hand.Find("handImage").GetComponent<SpriteRenderer>().sprite;

		// PowerHide is added only when a gameplay UI exists. Start runs once per component, so it
		// is added at most once.
		if (GamePlayUI.instance != null) {
			gameObject.AddComponent<PowerHide> ();
		}
	}

	void OnEnable()
	{
		// Each showing starts with the arrow play button hidden and play taps accepted again.
		// OnArrowAnimPlayBtn shows the button later.
		ArrowPlayBtn.SetActive (false);
		playbuttonPresed = false;

		UnityEngine.UI.Image blckBG =this.GetComponent<UnityEngine.UI.Image>();
		if(blckBG != null)
		{
			// Fades the backdrop alpha from 0 to 0.92 over 0.3 s, keeping the RGB captured here.
			// When the tween ends, iTween calls OnBottomPanel on this object, so the bottom panel
			// appears only after the fade.
			Color tempColor = blckBG.color;
			iTween.ValueTo(blckBG.gameObject, iTween.Hash(
				"from", 0.0f,
				"to", 0.92f,
				"time", 0.30f,
				"easetype", "linear",
				"oncompletetarget", gameObject,
				"oncomplete", "OnBottomPanel",
				"onupdate", (System.Action<object>)(newVal => {
					blckBG.color = new Color(tempColor.r, tempColor.g, tempColor.b, (float)newVal);
				})));
		}

		// Pushes the panel to z -650. A zero sizeDelta makes the RectTransform exactly the size of
		// its anchor rectangle.
		gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -650);
		gameObject.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
		if (board != null)
		{
			// Landscape-left moves the board 300 units left. Every other orientation, portrait
			// included, raises it 110 units. Z is -50 in both cases.
			if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			{
				board.localPosition = new Vector3(-300, 0, -50);

			}else{
				board.localPosition = new Vector3(0, (110), -50);
			}
		}

		// At scale 110, one cell spacing of 0.7017 becomes about 77.2 units in the parent.
		board.localScale = new Vector3(110, 110, 1);



		// Keeps the portrait position stored in UIPopup_Position_Transform equal to the portrait
		// branch above.
		board.GetComponent<UIPopup_Position_Transform> ().PortraitPostion = new Vector3(0, 110, -50);


		// Hides the hand image (alpha 0 in 0.1 s) until a demo coroutine fades it in.
		hand.Find ("handImage").gameObject.FadeOutAlpha(0.1f, 0);

		if (LannoLin.Controllers.InputController.Instance != null)
		{
			LannoLin.Controllers.InputController.Instance.EnableInput();
		}

		if (GamePlayUI.instance != null) 
		{

			// For the Boss1 to Boss3, Rabbit and Gumball objectives, the top panel's cloudFront is
			// hidden, and bossObj too if it exists, while help shows. OnDisable turns cloudFront
			// back on.
			if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss1 ||GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss2
				||GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss3 || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Rabbit || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Gumball) {
				
				GamePlayUI.instance.TopPanel.transform.Find ("cloudFront").gameObject.SetActive (false);
				if (GamePlayUI.instance.TopPanel.transform.Find ("bossObj") != null) {
					GamePlayUI.instance.TopPanel.transform.Find ("bossObj").gameObject.SetActive (false);
				}
			
			}

			// Marks help as on screen and pauses gameplay while the demo runs.
			GamePlayUI.instance.isHelpOnScreen = true;
			GamePlayUI.instance.isGamePaused = true;
			GamePlayUI.instance.PauseGame ();
		}

		if (GamePlayUI.instance.Rabbit_Cat_Character != null && GamePlayUI.instance.Rabbit_Cat_Character.activeInHierarchy) {
			// Moves the cat's Cat_Rect to z 0 while help shows, keeping x and y; OnDisable puts it
			// back at z -1.
			GamePlayUI.instance.Rabbit_Cat_Character.transform.Find ("Cat_Rect").localPosition = new Vector3(GamePlayUI.instance.Rabbit_Cat_Character.transform.Find ("Cat_Rect").localPosition.x,GamePlayUI.instance.Rabbit_Cat_Character.transform.Find ("Cat_Rect").localPosition.y,0);
		}

		// The boss sorting change runs 0.1 s later rather than at once.
		Invoke ("bossHelpLevel", .1f);
	}

	/// <summary>
	/// Public hook that reveals the arrow play button hidden in OnEnable.
	/// </summary>
	public void OnArrowAnimPlayBtn()
	{
		ArrowPlayBtn.SetActive (true);
	}

	/// <summary>
	/// On listed help levels that have a boss, drops the boss mesh to sorting order -1 so it is
	/// drawn behind same-layer renderers; OnDisable restores 0.
	/// </summary>
	void bossHelpLevel()
	{
		if (GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel) && GamePlayUI.instance.BossCharacter != null) {
			GamePlayUI.instance.BossCharacter.transform.GetComponent<MeshRenderer> ().sortingOrder = -1;
		}
	}
	/// <summary>
	/// Called by iTween when the backdrop fade started in OnEnable completes.
	/// </summary>
	void  OnBottomPanel()
	{

		BottomPanel.gameObject.SetActive (true);
	}
	void OnDisable()
	{
		if (GamePlayUI.instance != null && GamePlayUI.instance.Rabbit_Cat_Character != null && GamePlayUI.instance.Rabbit_Cat_Character.activeInHierarchy) {
			GamePlayUI.instance.Rabbit_Cat_Character.transform.Find ("Cat_Rect").localPosition = new Vector3(GamePlayUI.instance.Rabbit_Cat_Character.transform.Find ("Cat_Rect").localPosition.x,GamePlayUI.instance.Rabbit_Cat_Character.transform.Find ("Cat_Rect").localPosition.y,-1);
		}
		// Removes a "Cat" object under the board if one is found there.
		if (board.Find ("Cat") != null) {
			Destroy (board.Find ("Cat").gameObject);

		}
		// Hides these containers and the bottom panel, so the bottom panel comes back next time
		// only through the fade-complete callback.
		BossContainer.gameObject.SetActive (false);
		RabbitContainer.gameObject.SetActive (false);
		onfireContainer.gameObject.SetActive(false);
		BottomPanel.gameObject.SetActive (false);

		if (GamePlayUI.instance != null && GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel) && GamePlayUI.instance.BossCharacter != null) {
			GamePlayUI.instance.BossCharacter.transform.GetComponent<MeshRenderer> ().sortingOrder = 0;
		}
		// Removes any VideoMatch4, VideoMatch8, VideoMatch10 or VideoMatchCatPath component on
		// this object, so the next showing starts with none attached.
		if(gameObject.GetComponent<VideoMatch4>() != null)
		{
			Destroy(gameObject.GetComponent<VideoMatch4>());
		}
		if(gameObject.GetComponent<VideoMatch8>() != null)
		{
			Destroy(gameObject.GetComponent<VideoMatch8>());
		}
		if(gameObject.GetComponent<VideoMatch10>() != null)
		{
			Destroy(gameObject.GetComponent<VideoMatch10>());
		}
		if(gameObject.GetComponent<VideoMatchCatPath>() != null)
		{
			Destroy(gameObject.GetComponent<VideoMatchCatPath>());
		}
		if (GamePlayUI.instance != null) 
		{
			if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss1 ||GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss2
				||GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss3 || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Rabbit || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Gumball) {

				GamePlayUI.instance.TopPanel.transform.Find ("cloudFront").gameObject.SetActive (true);
			}

		}
	}

	/// <summary>
	/// Computes the centre of the top-left cell so that the grid is centred on the board origin.
	/// The screen constants cancel out: X works out to -(columns-1)*spacing/2 and Y to
	/// (rows-1)*spacing/2. For 5x5 with spacing 0.7017: WidthText = (0.67-3.5085)/2 = -1.41925, X =
	/// -0.335 + (-1.41925+0.35085) = -1.4034, and Y = +1.4034, which is two cells from the centre
	/// on each axis.
	/// </summary>
	public void CalculatedFirstPoint(int _TotalColumnCount, int _TotalRowCount)
	{
		float WidthText = 0f;
		float HeightText = 0f;

		float WidthScreen = 10f;
		float HeightScreen = 0.67f;

		WidthText = (HeightScreen - (ObjectBaseScale * _TotalColumnCount)) / 2f;
		ObjectMovePosition_X = -(HeightScreen / 2f) + (WidthText + (ObjectBaseScale / 2f));

		HeightText = (WidthScreen - (ObjectBaseScale * _TotalRowCount)) / 2f;
		ObjectMovePosition_Y = (WidthScreen / 2f) - (HeightText + (ObjectBaseScale / 2f));

	}
	/// <summary>
	/// Builds the grid only once. It returns early if blockList already has rows, so ResetHelp must
	/// run before a board of another size is built. Each cell gets a block, a background box,
	/// border pieces on outer cells and a plain candy. A second pass then links every Box to its
	/// orthogonal neighbours.
	/// </summary>
	public void SetupBoard()
    {
      
        if (blockList.Count > 0) {
			return;
		}
            // Offset from the cell centre of edge lines (0.406) and of corner pieces (0.25).
            float lineBlockPos_Y_Add = 0.406f;
            float lineBlockPos_Y_Sub = 5/20f;
            CalculatedFirstPoint (totalColumnCount, totalRowCount);
    
            for (int i = 0; i < totalRowCount; i++) {
                List<Box> blockRows = new List<Box>();
                for (int j = 0; j < totalColumnCount; j++) {
                    GameObject Block = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBlock);
                    Block.transform.SetParent (blockRoot);
                    Block.transform.localScale = Vector3.one;
                    Block.transform.localPosition = new Vector3 (ObjectMovePosition_X, ObjectMovePosition_Y, 0);
                    // The block name joins row and column: row 2, column 3 gives "23".
                    // SetStripeBetweenCandies builds stripe names from these.
                    Block.name = i + "" + j;
                    // The collider is switched off and the block goes on layer 5, as every other
                    // piece built here does.
                    Block.GetComponent <PolygonCollider2D> ().enabled = false;
                    Block.layer = 5;
                    bool bawa = false;
                    // bawa is true when row plus column is odd, which gives a checkerboard: (0,0)
                    // uses bgBox1, while (0,1) and (1,0) use bgBox2.
                    if (i % 2 == 0) {
                        if (j % 2 == 0) {
                            bawa = false;
                        } else {
                            bawa = true;
                        }
                    } else {
                        if (j % 2 == 0) {
                            bawa = true;
                        } else {
                            bawa = false;
                        }
                    }
                    GameObject Box = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBgBox);
                    if (bawa == true) {
                        Box.GetComponent <tk2dSprite> ().spriteId = Box.GetComponent <tk2dSprite> ().GetSpriteIdByName ("bgBox2");
                    } else {
                        Box.GetComponent <tk2dSprite> ().spriteId = Box.GetComponent <tk2dSprite> ().GetSpriteIdByName ("bgBox1");
                    }
                    Box.transform.SetParent (Block.transform);
                    Box.transform.localPosition = Vector3.zero;
                    Box.transform.localScale = Vector3.one;
                    Box.layer = 5;
                    // Only outer cells get a border. The sides, excluding corners, get straight
                    // lines rotated 180, -90 or 90 degrees for top, left and right. The four
                    // corners get the angle prefab, flipped on X for the right side and on Y for
                    // the bottom. The bottom edge and bottom corners also enable a thickness
                    // child. Interior cells match no branch and get nothing.
                    if (i == 0 && j != 0 && j != totalColumnCount - 1) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderLine);
                        BorderLine.name = "BorderLineT";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (0, lineBlockPos_Y_Add, -4.01f);
                        BorderLine.transform.localEulerAngles = new Vector3 (BorderLine.transform.localEulerAngles.x, BorderLine.transform.localEulerAngles.y, 180);
                        BorderLine.transform.SetParent (Block.transform);
                        // The line is first placed at z -4.01 and then set again to local z -0.1
                        // after parenting, so -0.1 is its final depth.
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                        BorderLine.layer = 5;
                    } else if (i == totalRowCount - 1 && j != 0 && j != totalColumnCount - 1) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderLine);
                        BorderLine.name = "BorderLineB";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (0, -lineBlockPos_Y_Add, -4.01f);
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                        BorderLine.transform.Find ("BorderLineThickness").gameObject.SetActive (true);
                        BorderLine.transform.Find ("BorderLineThickness").gameObject.layer = 5;
                        BorderLine.layer = 5;
                    } else if (j == 0 && i != 0 && i != totalRowCount - 1) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderLine);
                        BorderLine.name = "BorderLineL";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (-lineBlockPos_Y_Add, 0, -4.01f);
                        BorderLine.transform.localEulerAngles = new Vector3 (BorderLine.transform.localEulerAngles.x, BorderLine.transform.localEulerAngles.y, -90);
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                        BorderLine.layer = 5;
                    } else if (j == totalColumnCount - 1 && i != 0 && i != totalRowCount - 1) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderLine);
                        BorderLine.name = "BorderLineR";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (lineBlockPos_Y_Add, 0, -4.01f);
                        BorderLine.transform.localEulerAngles = new Vector3 (BorderLine.transform.localEulerAngles.x, BorderLine.transform.localEulerAngles.y, 90);
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                        BorderLine.layer = 5;
                    } else if (i == 0 && j == 0) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderAngle);
                        BorderLine.name = "BorderAngle1";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (-lineBlockPos_Y_Sub, lineBlockPos_Y_Sub, -4.02f);
                        BorderLine.layer = 5;
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                    } else if (i == 0 && j == totalColumnCount - 1) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderAngle);
                        BorderLine.name = "BorderAngle2";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (lineBlockPos_Y_Sub, lineBlockPos_Y_Sub, -4.02f);
                        BorderLine.GetComponent <tk2dSprite> ().FlipX = true;
                        BorderLine.layer = 5;
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                    } else if (i == totalRowCount - 1 && j == 0) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderAngle);
                        BorderLine.name = "BorderAngle3";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (-lineBlockPos_Y_Sub, -lineBlockPos_Y_Sub, -4.02f);
                        BorderLine.GetComponent <tk2dSprite> ().FlipY = true;
                        BorderLine.transform.Find ("BorderLineThickness").gameObject.SetActive (true);
                        BorderLine.transform.Find ("BorderLineThickness").GetComponent <tk2dSprite> ().SetSprite ("border-thickness");
                        BorderLine.transform.Find ("BorderLineThickness").gameObject.layer = 5;
                        BorderLine.layer = 5;
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                    } else if (i == totalRowCount - 1 && j == totalColumnCount - 1) {
                        GameObject BorderLine = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabBorderAngle);
                        BorderLine.name = "BorderAngle4";
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localScale = Vector3.one;
                        BorderLine.transform.localPosition = new Vector3 (lineBlockPos_Y_Sub, -lineBlockPos_Y_Sub, -4.02f);
                        BorderLine.GetComponent <tk2dSprite> ().FlipX = true;
                        BorderLine.GetComponent <tk2dSprite> ().FlipY = true;
                        BorderLine.transform.Find ("BorderLineThickness").gameObject.SetActive (true);
                        BorderLine.transform.Find ("BorderLineThickness").GetComponent <tk2dSprite> ().SetSprite ("border-thickness");
                        BorderLine.transform.Find ("BorderLineThickness").GetComponent <tk2dSprite> ().FlipX = true;
                        BorderLine.transform.Find ("BorderLineThickness").gameObject.layer = 5;
                        BorderLine.layer = 5;
                        BorderLine.transform.SetParent (Block.transform);
                        BorderLine.transform.localPosition = new Vector3 (BorderLine.transform.localPosition.x, BorderLine.transform.localPosition.y, -0.1f);
                    }

                    // Every cell starts with a copy of the first candy prefab, named like its
                    // block and tagged "0". The Box gets block type 46, the same value
                    // DowngradeBlockEnergy returns a cell to.
                    GameObject Candy = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabCandy [0]);
                    Candy.transform.SetParent (candyRoot);
                    Candy.transform.localScale = Vector3.one;
                    Candy.transform.localPosition = new Vector3 (ObjectMovePosition_X, ObjectMovePosition_Y, 0);
                    Candy.name = i + "" + j;
                    Candy.tag = "0";
                    Candy.layer = 5;
                    blockRows.Add (new Box(Block.transform, Candy.transform, i, j, 46));
                    
                    // Moves one cell right. After each row, Y drops one cell and X rewinds by
                    // columns times spacing, back to the first column.
                    ObjectMovePosition_X += ObjectBaseScale;
                }
                ObjectMovePosition_Y -= ObjectBaseScale;
                ObjectMovePosition_X -= (ObjectBaseScale * totalColumnCount);
                blockList.Add (blockRows);
            }

            // The Clamp comparisons accept a neighbour index only if it lies within 0..count-1, so
            // edge cells get no link on their outer side. Down means row+1, which is lower on
            // screen.
            foreach (List<Box> blocks in blockList) {
                foreach (Box b in blocks) {
                    //setup adjacent grid blocks left-right
                    if (b._ColumnID == 0) {
                        if (b._ColumnID + 1 == Mathf.Clamp (b._ColumnID + 1, 0, totalColumnCount - 1)) {
                            b._RightAdjacentBlock = blockList [b._RowID] [b._ColumnID + 1];
                        }
                    } else if (b._ColumnID == totalColumnCount - 1) {
                        if (b._ColumnID - 1 == Mathf.Clamp (b._ColumnID - 1, 0, totalColumnCount - 1)) {
                            b._LeftAdjacentBlock = blockList [b._RowID] [b._ColumnID - 1];
                        }
                    } else {
                        if (b._ColumnID - 1 == Mathf.Clamp (b._ColumnID - 1, 0, totalColumnCount - 1)) {
                            b._LeftAdjacentBlock = blockList [b._RowID] [b._ColumnID - 1];
                        }
                        if (b._ColumnID + 1 == Mathf.Clamp (b._ColumnID + 1, 0, totalColumnCount - 1)) {
                            b._RightAdjacentBlock = blockList [b._RowID] [b._ColumnID + 1];
                        }
                    }
                    //setup adjacent grid blocks up-down
                    if (b._RowID == 0) {
                        if (b._RowID + 1 == Mathf.Clamp (b._RowID + 1, 0, totalRowCount - 1)) {
                            b._DownAdjacentBlock = blockList [b._RowID + 1] [b._ColumnID];
                        }
                    } else if (b._RowID == totalRowCount - 1) {
                        if (b._RowID - 1 == Mathf.Clamp (b._RowID - 1, 0, totalRowCount - 1)) {
                            b._UpAdjacentBlock = blockList [b._RowID - 1] [b._ColumnID];
                        }
                    } else {
                        if (b._RowID + 1 == Mathf.Clamp (b._RowID + 1, 0, totalRowCount - 1)) {
                            b._DownAdjacentBlock = blockList [b._RowID + 1] [b._ColumnID];
                        }
                        if (b._RowID - 1 == Mathf.Clamp (b._RowID - 1, 0, totalRowCount - 1)) {
                            b._UpAdjacentBlock = blockList [b._RowID - 1] [b._ColumnID];
                        }
                    }

                }
            }
    }

    #region refactored methods

    /// <summary>
    /// Decorates each goal-path cell in order with a path piece. It puts the cat on the first cell
    /// and the fish and a plate on the last, and picks each piece's sprite from the direction to
    /// the next cell. direction holds the last heading: 1 down, 2 right, 3 up, 4 left. A straight
    /// run keeps "v" or "h", a turn gives a "d" or "u" corner that some turns flip on X, and the
    /// last piece gets a cap.
    /// </summary>
    public void setGoalPath()
	{
		if (GoalPathBlockList.Count > 0) {
			int direction = 1;
			float zpos = -0.001f;
			for (int i = 0; i < GoalPathBlockList.Count; i++) {
				Box b = GoalPathBlockList [i];
				Transform GoalPathPiece = null;
				if (i == 0) {
					// Keeps the first seven characters of the candy name and appends ",goalpath",
					// so the name must be at least seven characters long. Tag "32" keeps this
					// candy from falling in destroyThisCandies.
					b._Candy.name = b._Candy.name.Substring (0, 7) + ",goalpath";
					b._Candy.tag = "32";
					// Loads the cat only if none survives from an earlier call, then parents it to
					// this candy, whose own mesh is hidden.
					if (CatCharacter == null) {
						CatCharacter = (GameObject)Instantiate (Resources.Load ("CatForHelp"));
					}
					CatCharacter.name = "Cat";
					CatCharacter.transform.SetParent (b._Candy.transform);
					b._Candy.GetComponent <MeshRenderer> ().enabled = false;
					CatCharacter.transform.localPosition = new Vector3 (0, -.35f, -1);
					// A negative X scale mirrors the cat when the path leaves to the right;
					// otherwise it keeps its default facing.
					if (b._RightAdjacentBlock != null && b._RightAdjacentBlock == GoalPathBlockList [i + 1]) {
						CatCharacter.transform.localScale = new Vector3 (-.23f, .23f, .23f);
					} else {
						CatCharacter.transform.localScale = new Vector3 (.23f, .23f, .23f);
					}
					CatCharacter.layer = 5;

				}
				if (i == GoalPathBlockList.Count - 1) {
					b._Candy.name = b._Candy.name.Substring (0, 7) + ",goalpath";
					// Tag "15" is also in dontMoveCandy, so the fish's cell stays put when candies
					// drop.
					b._Candy.tag = "15";
					FishCharacter = (GameObject)Instantiate (Resources.Load ("Fish"));
					FishCharacter.name = "Fish";
					b._Candy.GetComponent <MeshRenderer> ().enabled = false;
					FishCharacter.transform.SetParent (b._Candy.transform);
					FishCharacter.transform.localPosition = new Vector3 (0.01f, -0.28f, -0.2f);
					// The fish keeps a positive scale when the path arrives from its left
					// neighbour, and is mirrored otherwise.
					if (b._LeftAdjacentBlock != null && b._LeftAdjacentBlock == GoalPathBlockList [i - 1]) {
						FishCharacter.transform.localScale = new Vector3 (0.23f, 0.23f, 0.23f);
					} else {
						FishCharacter.transform.localScale = new Vector3 (-0.23f, 0.23f, 0.23f);
					}
					b._Candy.GetComponent <MeshRenderer> ().enabled = false;
					FishCharacter.layer = 5;

				}

				// Each piece sits under the block's "root" child at its own depth. Z starts at
				// -0.001 and rises by 0.0001 per cell, so three cells get -0.001, -0.0009 and
				// -0.0008.
				GameObject goalpath = (GameObject)Instantiate (GamePlayUI.instance.PrefabGoalPath);
				goalpath.transform.SetParent (b._Block.transform.Find ("root").transform);
				goalpath.name = "goalpath";
				goalpath.transform.localScale = Vector3.one;
				goalpath.transform.localPosition = new Vector3 (0, 0, zpos);
				goalpath.SetActive (true);
				goalpath.layer = 5;
				zpos += 0.0001f;
				GoalPathPiece = goalpath.transform;

				if (i == GoalPathBlockList.Count - 1) {
					// The plate sits at z -0.0011 under the last cell, lower than any path piece.
					GameObject goalpath_plate = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/goalpath_plate"));
					goalpath_plate.name = "goalpath_plate";
					goalpath_plate.transform.SetParent (b._Block.transform.Find ("root").transform);
					goalpath_plate.transform.localPosition = new Vector3 (0, 0, -0.0011f);
					goalpath_plate.transform.localScale = Vector3.one;
					goalpath_plate.gameObject.SetActive (true);
					goalpath_plate.layer = 5;
				}

				// Example for a path going down, down, then right. Cell 0 gets "v_start" with
				// direction 1 and cell 1 gets "v". Cell 2 turns right from direction 1, so it gets
				// "u" and direction becomes 2. The last cell, with direction 2, gets "h_start"
				// flipped on X.
				if (GoalPathBlockList.Count > i + 1) {
					if (b._DownAdjacentBlock == GoalPathBlockList [i + 1]) {

						if (i == 0) {
							direction = 1;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v_start");
						} else if (direction == 1) {
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v");
						} else if (direction == 2) {
							direction = 1;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("d");
						} else if (direction == 4) {
							direction = 1;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("d");
							GoalPathPiece.GetComponent <tk2dSprite> ().FlipX = true;
						}
					} else if (b._UpAdjacentBlock == GoalPathBlockList [i + 1]) {
						if (i == 0) {
							direction = 3;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v_end");
						} else if (direction == 3) {
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v");
						} else if (direction == 1) {
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v");
						} else if (direction == 2) {
							direction = 3;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("u");
							GoalPathPiece.GetComponent <tk2dSprite> ().FlipX = true;
						} else if (direction == 4) {
							direction = 3;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("u");
						}
					} else if (b._LeftAdjacentBlock == GoalPathBlockList [i + 1]) {
						if (i == 0) {
							direction = 4;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("h_start");
							GoalPathPiece.GetComponent <tk2dSprite> ().FlipX = true;
						} else if (direction == 4) {
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("h");
						} else if (direction == 1) {
							direction = 4;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("u");
							GoalPathPiece.GetComponent <tk2dSprite> ().FlipX = true;
						} else if (direction == 3) {
							direction = 4;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("d");
						}
					} else if (b._RightAdjacentBlock == GoalPathBlockList [i + 1]) {
						if (i == 0) {
							direction = 2;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("h_start");
						} else if (direction == 2) {
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("h");
						} else if (direction == 1) {
							direction = 2;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("u");
						} else if (direction == 3) {
							direction = 2;
							GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("d");
							GoalPathPiece.GetComponent <tk2dSprite> ().FlipX = true;
						}
					}
				} else {
					// For the last cell, the cap depends only on the heading into it, and
					// horizontal ends mirror the start piece.
					if (direction == 1) {
						GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v_end");
					} else if (direction == 3) {
						GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("v_start");
					} else if (direction == 2) {
						GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("h_start");
						GoalPathPiece.GetComponent <tk2dSprite> ().FlipX = true;
					} else {
						GoalPathPiece.GetComponent <tk2dSprite> ().SetSprite ("h_start");
					}

				}
			}
		}
	}


	/// <summary>
	/// Turns a candy into a strawberry: tag "35", the candy's own renderer hidden, all children
	/// destroyed and a strawberry prefab attached under the shared name "soda idle". Destroy takes
	/// effect at the end of the frame, so the index loop still reaches each original child.
	/// </summary>
	public void GenerateStrawberry(GameObject Candy)
	{
		tk2dSprite candysprite = Candy.GetComponent <tk2dSprite> ();
		candysprite.spriteId = candysprite.GetSpriteIdByName ("strawberry");
		// The sprite is on the candy's own GameObject, so this appends to the candy's name.
		candysprite.name = candysprite.name + ",Strawberry";
		Candy.tag = "35";
		Candy.GetComponent <Renderer> ().enabled = false;
		for (int i = 0; i < Candy.transform.childCount; i++) {
			Destroy (Candy.transform.GetChild (i).gameObject);
		}
		GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/strawberry"));
		idle.transform.SetParent (Candy.transform);
		idle.transform.localScale = Vector3.one;
		idle.transform.localPosition = new Vector3 (0, 0, -1.11f);
		idle.name = "soda idle";
		idle.layer = 5;
	}

	/// <summary>
	/// Same steps as GenerateStrawberry, but with tag "36", which dontMoveCandy keeps from falling,
	/// and a gumball-machine prefab placed 0.3 lower.
	/// </summary>
	public void GenerateStrawberryCollect(GameObject Candy)
	{
		tk2dSprite candysprite = Candy.GetComponent <tk2dSprite> ();
		candysprite.spriteId = candysprite.GetSpriteIdByName ("strawberryCollect");
		candysprite.name = candysprite.name + ",StrawberryCollect";
		Candy.tag = "36";
		Candy.GetComponent <Renderer> ().enabled = false;
		for (int i = 0; i < Candy.transform.childCount; i++) {
			Destroy (Candy.transform.GetChild (i).gameObject);
		}
		GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/gumball_machine"));
		idle.transform.SetParent (Candy.transform);
		idle.transform.localScale = Vector3.one;
		idle.transform.localPosition = new Vector3 (0, -0.3f, -0.01f);
		idle.name = "soda idle";
	}

	/// <summary>
	/// Only WrapperType 1 has an effect. It shows the outer sprite as "WiredBlock", sets block type
	/// 41 and adds a "WireCandyParticle" child that DowngradeBlockEnergy later finds by name. Any
	/// other value leaves the box as it was.
	/// </summary>
	public void GenerateWrapper(Box bm,int WrapperType = 1)
	{
		if (WrapperType == 1) {
			bm._BlockOuterSprite.color = new Color (1, 1, 1, 1);
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("WiredBlock");
			bm._BlockOuterSprite.gameObject.SetActive (true);
			bm._BlockType = 41;

			GameObject wire_candy_white = null;
			wire_candy_white = (GameObject)Instantiate (Resources.Load ("GamePlay/wire candy-white"));
			wire_candy_white.transform.SetParent (bm._Block.transform);
			wire_candy_white.transform.localPosition = new Vector3 (0, 0, -1);
			wire_candy_white.transform.localScale = Vector3.one;
			wire_candy_white.transform.name = "WireCandyParticle";

			// Hides the candy's idle effect under the wrapper. Tag "3" reaches it by a fixed child
			// depth and disables its Animator. Tags 1, 2, 4, 37 and 38 hide the "soda idle" child
			// made by makePower. DowngradeBlockEnergy case 41 re-enables the same objects.
			if (bm._Candy != null) {
				if (bm._Candy.tag == "3") {
					bm._Candy.GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive (false);
					bm._Candy.GetChild (0).GetChild (0).GetComponent <Animator> ().enabled = false;
				
				} else if (bm._Candy.tag == "4" || bm._Candy.tag == "1" || bm._Candy.tag == "2"||bm._Candy.tag == "37" || bm._Candy.tag == "38" ) {
					bm._Candy.transform.Find ("soda idle").gameObject.SetActive (false);
				}
			}

		}
	}

	/// <summary>
	/// Covers the cell with stone and hides its candy. TypeStone 2 gives a double stone (block type
	/// 11) and any other value a single stone (14). The candy stays in the Box, so
	/// destroyThisCandies will not pull it down while the type is not 46, and WallNutDestroyCall
	/// shows it again when the stone is removed.
	/// </summary>
	public void GenerateStoneBlock(Box bm,int TypeStone)
	{
		bm._BlockOuterSprite.color = new Color (1, 1, 1, 1);
		bm._BlockOuterSprite.gameObject.SetActive (true);

		bm._Candy.gameObject.SetActive (false);
		if (TypeStone == 2) {
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("DoubleStoneBlock");
			bm._BlockType = 11;

		}else {
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("SingleStoneBlock");
			bm._BlockType = 14;
		}
	}

	/// <summary>
	/// Sets up a layered block. The outer sprite's tag stores a hit counter and the block type
	/// stores the stage: LayerType 1 gives tag "5" and type 15, 2 gives "4" and 16, 3 gives "3" and
	/// 17, and 4 gives "2" and 33. Other values do nothing. The visuals come from a prefab renamed
	/// "sixLayerObj" under the outer sprite, whose own renderer is disabled.
	/// </summary>
	public void GenerateSixLayerObj(Box bm,int LayerType)
	{


		GameObject SixLayerObj = null;
		// Traced through DowngradeBlockEnergy, LayerType 3 takes three hits: 17 to 16 with counter
		// 4, 16 to 15 with counter 5, then 15 to 46 with counter 6, when sixLayerHitAnim removes
		// the object. LayerType 1 clears on its first hit.
		if (LayerType == 1) {
			bm._BlockOuterSprite.tag = "5";
			bm._BlockOuterSprite.color = new Color (1, 1, 1, 1);
			bm._BlockOuterSprite.gameObject.SetActive (true);
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("case1");
			bm._BlockOuterSprite.GetComponent<Renderer> ().enabled = false; 

			SixLayerObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/oneLayer"));
			SixLayerObj.name = "sixLayerObj";
			SixLayerObj.transform.SetParent (bm._BlockOuterSprite.transform);
			SixLayerObj.transform.localPosition = new Vector3 (0f, 0f, -0.95f);
			SixLayerObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			bm._BlockType = 15;
		
		} else if (LayerType == 2) {
			bm._BlockOuterSprite.tag = "4";
			bm._BlockOuterSprite.color = new Color (1, 1, 1, 1);
			bm._BlockOuterSprite.gameObject.SetActive (true);
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("case1");
			bm._BlockOuterSprite.GetComponent<Renderer> ().enabled = false; 

			SixLayerObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/twoLayer"));
			SixLayerObj.name = "sixLayerObj";
			SixLayerObj.transform.SetParent (bm._BlockOuterSprite.transform);
			SixLayerObj.transform.localPosition = new Vector3 (0f, 0f, -0.95f);
			SixLayerObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			bm._BlockType = 16;
		
		} else if (LayerType == 3) {
			bm._BlockOuterSprite.tag = "3";
			bm._BlockOuterSprite.color = new Color (1, 1, 1, 1);
			bm._BlockOuterSprite.gameObject.SetActive (true);
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("case1");
			bm._BlockOuterSprite.GetComponent<Renderer> ().enabled = false; 

			SixLayerObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/threeLayer"));
			SixLayerObj.name = "sixLayerObj";
			SixLayerObj.transform.SetParent (bm._BlockOuterSprite.transform);
			SixLayerObj.transform.localPosition = new Vector3 (0f, 0f, -0.95f);
			SixLayerObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			bm._BlockType = 17;
		
		} else if (LayerType == 4) {
			bm._BlockOuterSprite.tag = "2";
			bm._BlockOuterSprite.color = new Color (1, 1, 1, 1);
			bm._BlockOuterSprite.gameObject.SetActive (true);
			bm._BlockOuterSprite.spriteId = bm._BlockOuterSprite.GetSpriteIdByName ("case1");
			bm._BlockOuterSprite.GetComponent<Renderer> ().enabled = false;

			SixLayerObj = (GameObject)Instantiate (Resources.Load ("Prefabs/GamePlay/fourLayer"));
			SixLayerObj.name = "sixLayerObj";
			SixLayerObj.transform.SetParent (bm._BlockOuterSprite.transform);
			SixLayerObj.transform.localPosition = new Vector3 (0f, 0f, -0.95f);
			SixLayerObj.transform.localScale = new Vector3 (1f, 1f, 1f);
			bm._BlockType = 33;
		}
	}

	/// <summary>
	/// Turns a candy into licorice with tag "8" and adds a TextMesh child "type" holding the layer
	/// count: "1", or "2" with the Licorice2 sprite when DoubleLayer is set. The text has zero
	/// alpha, so it carries data and shows nothing.
	/// </summary>
	public void GenerateObjectBreak(GameObject Candy,bool DoubleLayer = false)
	{
		tk2dSprite candysprite = Candy.GetComponent <tk2dSprite> ();
		candysprite.spriteId = candysprite.GetSpriteIdByName ("Licorice");
		candysprite.name = candysprite.name.Substring (0, 7) + ",Licorice";
		Candy.tag = "8";

		GameObject text = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabTextContainer);
		text.name = "type";
		text.GetComponent <TextMesh> ().text = "1";
		text.transform.SetParent (Candy.transform);
		text.transform.localPosition = Vector3.zero;
		text.transform.GetComponent <TextMesh> ().color = new Color (1f, 1f, 1f, 0f);

		if (DoubleLayer == true) {
			candysprite.spriteId = candysprite.GetSpriteIdByName ("Licorice2");
			text.GetComponent <TextMesh> ().text = "2";
		}
	}

	/// <summary>
	/// Sets sprite and name to "Candy_N" for every candy in the group, which puts the colour digit
	/// at index 6 where other methods read it.
	/// </summary>
	public void ChangeColorOfGroup(List<Box> bList,int color)
	{
		foreach (Box b in bList) {
			b._Candy.GetComponent <tk2dSprite>().SetSprite ("Candy_" + color);
			b._Candy.name = "Candy_" + color;
		}
	}

	/// <summary>
	/// Keeps a demo group from being extended by chance. Each cell within one step of a member,
	/// diagonals included, is recoloured if it is outside the group, holds a plain candy (tag "0")
	/// and has the group colour. Its new colour is picked at random from the other colours in 1 to
	/// 7. Example: for color 3 the choices are 1, 2, 4, 5, 6 and 7, and Random.Range(0, 6) picks
	/// one of those six indexes.
	/// </summary>
	public void SetColorAroundExceptThis(List<Box> bList,int color)
	{
		List<int> c = new List<int> (){
			1,2,3,4,5,6,7
		};
		// List.Remove drops only the first match. A colour outside 1..7 removes nothing, so all
		// seven stay available.
		c.Remove (color);
		foreach (Box b in bList) {
			List<Box> boxes = GetAllAround(b);
			foreach (Box bo in boxes) {
				if (!bList.Contains (bo) && bo._Candy.tag == "0") {
					// Reads the neighbour's colour from its name, so "Candy_5" gives 5. The name
					// must already have that form.
					int aroundColor = int.Parse(bo._Candy.name.Substring (6, 1));
					if (aroundColor == color) {
						string cl = "Candy_" + c [Random.Range (0, c.Count)];
						bo._Candy.GetComponent<tk2dSprite> ().SetSprite (cl);
						bo._Candy.name = cl;
					}
				}
			}


		}


	}
	/// <summary>
	/// Collects up to eight neighbours, four orthogonal and then four diagonal, each checked
	/// against the grid size. A corner cell yields three, an edge cell five and an interior cell
	/// eight.
	/// </summary>
	private List<Box> GetAllAround(Box b)
	{
		List<Box> boxList = new List<Box>();
		if (b._RowID - 1 >= 0) {
			boxList.Add(blockList [b._RowID - 1][b._ColumnID]);
		}
		if (b._RowID + 1 < totalRowCount) {
			boxList.Add(blockList [b._RowID + 1][b._ColumnID]);
		}
		if (b._ColumnID - 1 >= 0) {
			boxList.Add(blockList [b._RowID][b._ColumnID - 1]);
		}
		if (b._ColumnID + 1 < totalColumnCount) {
			boxList.Add(blockList [b._RowID][b._ColumnID + 1]);
		}
		if (b._RowID - 1 >= 0 && b._ColumnID - 1 >= 0) {
			boxList.Add(blockList [b._RowID - 1][b._ColumnID - 1]);
		}
		if (b._RowID + 1 < totalRowCount && b._ColumnID + 1 < totalColumnCount) {
			boxList.Add(blockList [b._RowID + 1][b._ColumnID + 1]);
		}
		if (b._RowID + 1 < totalRowCount && b._ColumnID - 1 >= 0) {
			boxList.Add(blockList [b._RowID + 1][b._ColumnID - 1]);
		}
		if (b._RowID -1 >= 0 && b._ColumnID + 1 < totalColumnCount) {
			boxList.Add(blockList [b._RowID - 1][b._ColumnID + 1]);
		}
		return boxList;
	}

	/// <summary>
	/// Dims every candy except those in the list to 35% alpha so the demo group stands out;
	/// BoxCandyONAnim undoes it.
	/// </summary>
	public void BoxCandyOffAnim(List<Box> bList)
	{
		foreach (List<Box> boxes in blockList) {
			foreach (Box b in boxes) {
				if (!bList.Contains (b) && b._Candy !=null) {
					b._Candy.GetComponent <tk2dSprite> ().color = new Color (1f, 1f, 1f, .35f);
				}
			}
		}
	}

	/// <summary>
	/// Single-cell version: dims all candies except this one.
	/// </summary>
	public void BoxCandyOffAnim(Box bList)
	{
		foreach (List<Box> boxes in blockList) {
			foreach (Box b in boxes) {
				if (bList!=b && b._Candy !=null) {
					b._Candy.GetComponent <tk2dSprite> ().color = new Color (1f, 1f, 1f, .35f);
				}
			}
		}
	}

	/// <summary>
	/// Sets every candy back to full white, including those that were never dimmed.
	/// </summary>
	public void BoxCandyONAnim()
	{
		foreach (List<Box> boxes in blockList) {
			foreach (Box b in boxes) {
				if (b._Candy !=null) {
					b._Candy.GetComponent <tk2dSprite> ().color = Color.white;
				}
			}
		}
	}

	/// <summary>
	/// Animates a drag through the cells in order. It clears old stripes, fades the hand in over
	/// the first candy and presses it. The hand then moves one cell per timeValue, pulsing each
	/// candy and laying a stripe back to the previous cell. A single-cell list shows the tap ring
	/// instead of the trail. With 0.14 s and four cells the run takes 0.15 + 0.14 + 0.14 + 3×0.14 +
	/// 0.15 = 1.0 s. Every candy after the first needs a "Candy_N" name.
	/// </summary>
	public IEnumerator SelectLine(List<Box> bList)
	{
		StripeRemoveAll ();
		yield return new WaitForSeconds (.15f);
		hand.position = new Vector3 (bList [0]._Candy.position.x, bList [0]._Candy.position.y, hand.position.z);
		hand.Find ("handImage").gameObject.FadeInAlpha (.2f, 1);
		int candyCount = bList.Count;
		yield return new WaitForSeconds (timeValue);
		// Each pulse scales to 1.2 and back, and the second tween is delayed by the length of the
		// first, so a pulse lasts 2×timeValue.
		iTween.ScaleTo (bList [0]._Candy.gameObject, iTween.Hash ("x", 1.2f, "y", 1.2f, "time", timeValue));
		iTween.ScaleTo (bList [0]._Candy.gameObject, iTween.Hash ("x", 1f, "y", 1f, "delay", timeValue, "time", timeValue));
		hand.Find ("handImage").GetComponent <SpriteRenderer> ().sprite = handDownSprite;
		if (candyCount > 1) {
			setEmissionCount (40);
		} else {
			hand.transform.Find ("handImage/ring").gameObject.SetActive (true);
		}
		yield return new WaitForSeconds (timeValue);
		// The first cell goes into InLine before the loop so that the first stripe has two ends.
		InLine.Add (bList [0]);
		for (int i = 1; i < candyCount; i++) {
			// Moves in the hand's local space to the candy's local position, while the starting
			// point above was set from world positions.
			iTween.MoveTo (hand.gameObject, iTween.Hash ("x", bList [i]._Candy.localPosition.x, "y", bList [i]._Candy.localPosition.y, "time", timeValue,
				"easeType", iTween.EaseType.linear,
				"isLocal", true));

			yield return new WaitForSeconds (timeValue);
			iTween.ScaleTo (bList [i]._Candy.gameObject, iTween.Hash ("x", 1.2f, "y", 1.2f, "time", timeValue));
			iTween.ScaleTo (bList [i]._Candy.gameObject, iTween.Hash ("x", 1f, "y", 1f, "delay", timeValue, "time", timeValue));
			InLine.Add (bList [i]);
			SetStripeBetweenCandies (int.Parse (bList [i]._Candy.name.Substring (6, 1)));
		}
		// Lifts the hand: restores the raised sprite, stops the trail, and after 0.15 s removes
		// all stripes and hides the hand.
		hand.Find ("handImage").GetComponent <SpriteRenderer> ().sprite = handUpSprite;
		setEmissionCount (0);
		yield return new WaitForSeconds (.15f);
		StripeRemoveAll ();
		hand.Find ("handImage").gameObject.FadeOutAlpha (.1f, 0);
	}

	/// <summary>
	/// Sets the trail's emission rate, and the stars child to a fixed 5 whenever the trail is on (0
	/// otherwise). EmissionModule is a struct, but its setters act on the particle system, so
	/// setting rate on the local copy takes effect.
	/// </summary>
	private void setEmissionCount(int emissionRate =0)
	{
		ParticleSystem.EmissionModule em = new  ParticleSystem.EmissionModule();
		em = hand.transform.Find ("handImage/trail").GetComponent<ParticleSystem> ().emission;
		em.rate = emissionRate;
		ParticleSystem.EmissionModule em1 = new  ParticleSystem.EmissionModule();
		em1 = hand.transform.Find ("handImage/trail/stars").GetComponent<ParticleSystem> ().emission;
		em1.rate = (emissionRate == 0) ? 0 : 5;
	}

	private void SetStripeBetweenCandies(int candyNo=0)
	{
		// Adds a stripe between the second-to-last and last cells of InLine, unless one with the
		// same "last|previous" name already exists. Above Constants.NoOfMatchRainbow cells the new
		// stripe shows the rainbow link. At exactly that count, all existing stripes also switch
		// to it. Below it, the stripe uses DragSprite[candyNo - 1], so candyNo is a colour counted
		// from 1.
		if (InLine != null && InLine.Count > 1 && candyStripesBlocks.FindIndex (o => o.name == InLine [InLine.Count - 1]._Block.name + "|" + InLine [InLine.Count - 2]._Block.name) == -1) {
			GameObject candyJoin = Instantiate (GamePlayUI.instance.PrefabCandyStripe_joint);	
			if (InLine.Count > Constants.NoOfMatchRainbow) {
				candyJoin.transform.Find ("link_rainbow").gameObject.SetActive (true);
				candyJoin.transform.Find ("stripe_test_joint").gameObject.SetActive (false);
			} else if(InLine.Count == Constants.NoOfMatchRainbow)
			{
				candyJoin.transform.Find ("link_rainbow").gameObject.SetActive (true);
				candyJoin.transform.Find ("stripe_test_joint").gameObject.SetActive (false);
				setSpriteCandyStripes (7);
			}else {
				candyJoin.transform.Find ("link_rainbow").gameObject.SetActive (false);
				candyJoin.transform.Find ("stripe_test_joint").GetComponent <SpriteRenderer> ().sprite = DragSprite [candyNo - 1];
			}
			candyJoin.transform.SetParent (board.Find ("candyPathContainer").transform);
			candyJoin.SetLayerRecursively (5);
			// The stripe is anchored at the previous cell and rotated toward the new one. Rows
			// grow downward, so row+1 gives -90 degrees. Row+1 with column+1 gives -45, row-1 with
			// column-1 gives 135, and the same row going right gives 0.
			Vector3 pos = InLine [InLine.Count - 2]._Block.localPosition;
			candyJoin.name = InLine [InLine.Count - 1]._Block.name + "|" + InLine [InLine.Count - 2]._Block.name + "";
			candyStripesBlocks.Add (candyJoin.transform);
			if (InLine [InLine.Count - 1]._RowID > InLine [InLine.Count - 2]._RowID) {
				if (InLine [InLine.Count - 1]._ColumnID > InLine [InLine.Count - 2]._ColumnID) {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, -45);
				} else if (InLine [InLine.Count - 1]._ColumnID < InLine [InLine.Count - 2]._ColumnID) {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, -135);
				} else {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, -90);
				}
			} else if (InLine [InLine.Count - 1]._RowID < InLine [InLine.Count - 2]._RowID) {
				if (InLine [InLine.Count - 1]._ColumnID > InLine [InLine.Count - 2]._ColumnID) {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, 45);
				} else if (InLine [InLine.Count - 1]._ColumnID < InLine [InLine.Count - 2]._ColumnID) {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, 135);
				} else {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, 90);
				}
			} else if (InLine [InLine.Count - 1]._RowID == InLine [InLine.Count - 2]._RowID) {
				if (InLine [InLine.Count - 1]._ColumnID > InLine [InLine.Count - 2]._ColumnID) {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, 0);
				} else if (InLine [InLine.Count - 1]._ColumnID < InLine [InLine.Count - 2]._ColumnID) {
					candyJoin.transform.eulerAngles = new Vector3 (0, 0, 180);
				}
			}
			candyJoin.SetActive (true);
			candyJoin.transform.localPosition = new Vector3 (pos.x, pos.y, 0);
			// Starts at zero height and width 0.9, then grows to full length over 0.7 s.
			candyJoin.transform.localScale = new Vector3 (.9f, 0, 1);
			iTween.ScaleTo (candyJoin, iTween.Hash ("y", 1f, "time", .7f));
		}
	}

	/// <summary>
	/// Destroys every stripe and empties both the stripe list and InLine, so each SelectLine starts
	/// from nothing.
	/// </summary>
	private void StripeRemoveAll()
	{

		foreach (Transform a in candyStripesBlocks) {
			Destroy (a.gameObject);
		}
		candyStripesBlocks.Clear ();
		InLine.Clear ();
		InLine = new List<Box> ();
	}

	/// <summary>
	/// Switches every existing stripe to the rainbow link for 7 and to the plain joint for any
	/// other value; SetStripeBetweenCandies passes only 7.
	/// </summary>
	private void setSpriteCandyStripes(int candyNo=7)
	{
		foreach (Transform a in candyStripesBlocks) {
			if (candyNo != 7) {
				a.transform.Find ("link_rainbow").gameObject.SetActive (false);
				a.transform.Find ("stripe_test_joint").gameObject.SetActive (true);
			} else {
				a.transform.Find ("link_rainbow").gameObject.SetActive (true);
				a.transform.Find ("stripe_test_joint").gameObject.SetActive (false);
			}

		}
	}
	public void SetHelpDetail(string s)
	{
		helpDetail.text = s;
	}
	/// <summary>
	/// The WithId setters pass the string to the setTextWithID extension on Text instead of
	/// assigning it directly.
	/// </summary>
	public void SetHelpDetailWithId(string s)
	{
		helpDetail.setTextWithID (s);
	}

	public void SetHelpTitle(string s)
	{
		helpTitle.text = s;
	}
	public void SetHelpTitleWithId(string s)
	{
		helpTitle.setTextWithID (s);
	}
	/// <summary>
	/// Animates one tap. Four 0.2 s waits take the hand over the candy, press it with the ring and
	/// a pulse, optionally swap the candy sprite, and fade the hand out, about 0.8 s in all. A
	/// non-zero candyNo changes the sprite to "Candy_&lt;n&gt;_Fish_Wrapper", so 3 gives
	/// "Candy_3_Fish_Wrapper"; 0 leaves the sprite unchanged.
	/// </summary>
	public IEnumerator TapOnBox(Box b,int candyNo = 0)
	{

		yield return new WaitForSeconds (.2f);
		hand.position = new Vector3 (b._Candy.position.x, b._Candy.position.y, hand.position.z);

		hand.Find ("handImage").gameObject.FadeInAlpha (.2f, 1);
		hand.Find ("handImage").GetComponent <SpriteRenderer> ().sprite = handUpSprite;
		yield return new WaitForSeconds(.2f);
		iTween.ScaleTo (b._Candy.gameObject,iTween.Hash ("x", 1.2f, "y", 1.2f, "time", .3f));
		iTween.ScaleTo (b._Candy.gameObject,iTween.Hash ("x", 1f, "y", 1f, "delay",.3f, "time", .3f));
		hand.Find ("handImage").GetComponent <SpriteRenderer> ().sprite = handDownSprite;
		hand.transform.Find ("handImage/ring").gameObject.SetActive (true);
		yield return new WaitForSeconds(.2f);
		if (candyNo != 0) {
			var candysprite = b._Candy.GetComponent <tk2dSprite> ();
			candysprite.spriteId = candysprite.GetSpriteIdByName ("Candy_" + candyNo + "_Fish_Wrapper");
		}

		hand.Find ("handImage").GetComponent <SpriteRenderer> ().sprite = handUpSprite;
		yield return new WaitForSeconds(.2f);
		hand.Find ("handImage").gameObject.FadeOutAlpha (.1f, 0);

	}

	/// <summary>
	/// Clears the listed cells, then drops and refills candies unless Fillcandy is false. Each
	/// candy's children are destroyed, and its tag, parsed as an integer, picks the effect: 1 a
	/// vertical stripe, 2 a horizontal one, 37 and 38 diagonals, 3 a soda blast, anything else a
	/// splash. Each special effect waits 0.5 s, so several power candies fire one after another.
	/// The candy objects are reset and kept for reuse, not destroyed.
	/// </summary>
	public IEnumerator destroyThisCandies(List<Box> bList, bool Fillcandy = true)
	{
		List<Transform> destroyedCandies = new List<Transform> ();

		foreach (Box b in bList) {
			if (b._Candy != null) {
				foreach (Transform child in b._Candy) {
					Destroy (child.gameObject);
				}
				int TypeOfCellBoom = int.Parse (b._Candy.tag);
				switch (TypeOfCellBoom) {
				case 1:
					if (ParticleSpawner.ParticlePool != null) {
						Transform raysVerticle = null;
						if (b._Candy != null) {

							var color = b._Candy.name.Substring (6, 1);

							raysVerticle = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);

						} else {
							var color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
							raysVerticle = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);
						}
						raysVerticle.GetComponent <DestroyObject> ().despawn = false;
						raysVerticle.gameObject.SetLayerRecursively (5);

						// The effect is parented to the block and placed at its x and y. Its z
						// comes from transforming a local point at z -1 through the block.
						raysVerticle.SetParent (b._Block);
						float zpos = b._Block.transform.TransformPoint(new Vector3(b._Block.localPosition.x,b._Block.localPosition.y,-1)).z;
						raysVerticle.position = new Vector3 (b._Block.position.x, b._Block.position.y, zpos);

						yield return new WaitForSeconds (.5f);
					}

					break;
				case 2:
					if (ParticleSpawner.ParticlePool != null) {
						Transform raysHorizontal = null;
						if (b._Candy != null) {
							var color = b._Candy.name.Substring (6, 1);
							raysHorizontal = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);
						} else {
							var color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];

							raysHorizontal = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);
						}
						raysHorizontal.GetComponent <DestroyObject> ().despawn = false;
						raysHorizontal.gameObject.SetLayerRecursively (5);

						raysHorizontal.SetParent (b._Block);
						float zpos = b._Block.transform.TransformPoint(new Vector3(b._Block.localPosition.x,b._Block.localPosition.y,-1)).z;
						raysHorizontal.position = new Vector3 (b._Block.position.x, b._Block.position.y, zpos);
						// The horizontal stripe is the vertical effect turned 90 degrees, with its
						// inner "Candy_5_Stripe_Up" child turned back -90. Cases 37 and 38 do the
						// same with ±45.
						raysHorizontal.localRotation = Quaternion.Euler(new Vector3(0,0,90));
						raysHorizontal.Find ("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler (new Vector3 (0, 0, -90));

						yield return new WaitForSeconds (.5f);
					}

					break;
				case 3:
					if (ParticleSpawner.ParticlePool != null) {
						Transform blast = null;
						if (b._Candy != null) {
							var color = b._Candy.name.Substring (6, 1);
							blast = ParticleSpawner.ParticlePool.Spawn ("soda_blast_" + color);
						
						} else {
							var color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];
							blast = ParticleSpawner.ParticlePool.Spawn ("soda_blast_" + color);
						}
						blast.GetComponent <DestroyObject> ().despawn = false;
						blast.SetParent (b._Block);
						blast.gameObject.SetLayerRecursively (5);

						blast.localPosition = new Vector3 (0, 0, -.5f);
						blast.position = new Vector3 (b._Block.position.x, b._Block.position.y, blast.position.z);

						yield return new WaitForSeconds (.5f);
					}

					break;
				case 37:  // rainbow  diagonal left
					if (ParticleSpawner.ParticlePool != null) {
						Transform raysLeftSide = null;
						if (b._Candy != null) {
							var color = b._Candy.name.Substring (6, 1);

							raysLeftSide = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);
						} else {
							var color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];

							raysLeftSide = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);

						}
						raysLeftSide.GetComponent <DestroyObject> ().despawn = false;
						raysLeftSide.SetParent (b._Block);
						raysLeftSide.gameObject.SetLayerRecursively (5);

						float zpos = b._Block.transform.TransformPoint(new Vector3(b._Block.localPosition.x,b._Block.localPosition.y,-1)).z;
						raysLeftSide.position = new Vector3 (b._Block.position.x, b._Block.position.y, zpos);

						raysLeftSide.localRotation = Quaternion.Euler(new Vector3(0,0,45));
						raysLeftSide.Find ("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler (new Vector3 (0, 0, -45));


						yield return new WaitForSeconds (.5f);
					}

					break;
				case 38://rainbow diagonal right
					if (ParticleSpawner.ParticlePool != null) {
						Transform raysRightSide = null;
						if (b._Candy != null) {
							var color = b._Candy.name.Substring (6, 1);
							raysRightSide = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);
						} else {
							var color = GameProcess.instance.ColorComb [UnityEngine.Random.Range (0, GameProcess.instance.ColorComb.Count)];

							raysRightSide = ParticleSpawner.ParticlePool.Spawn ("stripe_blast_" + color);

						}
						raysRightSide.SetParent (b._Block);
						raysRightSide.GetComponent <DestroyObject> ().despawn = false;
						raysRightSide.gameObject.SetLayerRecursively (5);

						float zpos = b._Block.transform.TransformPoint(new Vector3(b._Block.localPosition.x,b._Block.localPosition.y,-1)).z;
						raysRightSide.position = new Vector3 (b._Block.position.x, b._Block.position.y, zpos);

						raysRightSide.localRotation = Quaternion.Euler(new Vector3(0,0,-45));
						raysRightSide.Find ("stripe_parent/Candy_5_Stripe_Up").localRotation = Quaternion.Euler (new Vector3 (0, 0, 45));


						yield return new WaitForSeconds (.5f);
					}

					break;
				default:
					if (ParticleSpawner.ParticlePool != null) {
						Transform splash = ParticleSpawner.ParticlePool.Spawn ("splash_" + b._Candy.name.Substring (6, 1));
					
						splash.SetParent (b._Block);
						if(splash != null){
							splash.localPosition = new Vector3(0,0,-.5f);
							splash.position = new Vector3 (b._Candy.position.x, b._Candy.position.y, splash.position.z);
						}
					}

					break;
				}

				// Resets the candy before reuse: tag "0", hidden, mesh renderer on, and sprite
				// restored from the first seven name characters, so "Candy_4" stays "Candy_4". The
				// Box then holds no candy, which marks the cell as empty for the drop.
				b._Candy.tag = "0";
				b._Candy.gameObject.SetActive (false);
				b._Candy.GetComponent<MeshRenderer> ().enabled = true;
				destroyedCandies.Add (b._Candy);

				b._Candy.GetComponent <tk2dSprite> ().SetSprite (b._Candy.name.Substring (0, 7));
				b._Candy = null;
			}
		}
		yield return new WaitForSeconds (.3f);
		// With Fillcandy false the cells stay empty and nothing drops.
		if (Fillcandy == true) {
			// Drop pass. For each column, from the bottom row up, an empty cell takes the nearest
			// candy above it whose cell has block type 46 and whose tag is not in dontMoveCandy;
			// only that source cell is checked. Example: rows 3 and 4 emptied in a 5-row column.
			// Row 4 takes row 2's candy, row 3 takes row 1's, then row 2 takes row 0's, leaving
			// rows 0 and 1 empty.
			for (int i = 0; i < totalColumnCount; i++) {
				for (int j = (totalRowCount - 1); j >= 0; j--) {
					if (blockList [j] [i]._Candy == null) {
						for (int k = j; k >= 0; k--) {
							if (blockList [k] [i]._Candy != null && blockList [k] [i]._BlockType == 46 && !dontMoveCandy.Contains(blockList [k] [i]._Candy.tag)) {
								blockList [j] [i]._Candy = blockList [k] [i]._Candy;
								blockList [k] [i]._Candy = null;
								iTween.MoveTo (blockList [j] [i]._Candy.gameObject, iTween.Hash ("x", blockList [j] [i]._Block.localPosition.x,
									"y", blockList [j] [i]._Block.localPosition.y, 
									"z", blockList [j] [i]._Block.localPosition.z, 

									"time", 0.3f,
									"easeType", iTween.EaseType.linear,
									"isLocal", true));
								// Stops the search once a candy has moved, so each empty cell
								// takes one candy.
								break;
							}
						}
					}
				}
			}

			// After the 0.3 s drop tweens, each empty cell gets a stored destroyed candy, or a new
			// instance once those run out. It gets a random colour "Candy_1" to "Candy_7" (the
			// upper bound 8 is exclusive) and tag "0", and is placed straight on its block with no
			// fall.
			yield return new WaitForSeconds (0.3f);
			foreach (List<Box> blocks in blockList) {
				foreach (Box blockObj in blocks) {
					if (blockObj._Candy == null) {

						if (destroyedCandies.Count > 0) {
							blockObj._Candy = destroyedCandies [0];
							destroyedCandies.RemoveAt (0);
						} else if (blockObj._Candy == null) {

							var Candy = (GameObject)GameObject.Instantiate (GamePlayUI.instance.PrefabCandy [0]);
							Candy.transform.SetParent (candyRoot);
							Candy.layer = 5;
							blockObj._Candy = Candy.transform;
						}
						var cl = "Candy_" + UnityEngine.Random.Range (1, 8);

						blockObj._Candy.GetComponent <tk2dSprite> ().SetSprite (cl);
						blockObj._Candy.name = cl;

						blockObj._Candy.tag = "0";
						blockObj._Candy.position = new Vector3 (blockObj._Block.position.x, blockObj._Block.position.y, blockObj._Candy.position.z);
						blockObj._Candy.localPosition = new Vector3 (blockObj._Candy.localPosition.x, blockObj._Candy.localPosition.y, 0);
						blockObj._Candy.gameObject.SetActive (true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies one hit to a cell after 0.05 s by stepping its block type: stone goes 11, 14, 46;
	/// layered goes 17, 16, 15, 46 with the outer-sprite tag counting hits; wrapper goes 41 to 46.
	/// Other block types are left as they are. Once a cell reaches 46, destroyThisCandies can move
	/// its candy again.
	/// </summary>
	public IEnumerator DowngradeBlockEnergy(Box Block)
	{
		yield return new WaitForSeconds (0.05f);
		int hit = 0;

		switch (Block._BlockType) {
		case 11:
			Block._BlockType = 14;
			StartCoroutine(WallNutDestroyCall(Block, false));
			break;
		case 14:
			Block._BlockType = 46;
			StartCoroutine(WallNutDestroyCall(Block, true));
			break;
		case 15:
			// Raises the tag counter by one and has sixLayerHitAnim show that stage. At this last
			// stage the counter goes from "5" to 6, and the tag becomes Unity's built-in
			// "Untagged".
			hit = int.Parse (Block._BlockOuterSprite.tag);
			hit = hit + 1;
			sixLayerHitAnim (Block, hit);
			Block._BlockOuterSprite.tag = "Untagged";
			Block._BlockOuterSprite.gameObject.SetActive (false);
			Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;

			Block._BlockType = 46;
			break;
		case 16:
			hit = int.Parse (Block._BlockOuterSprite.tag);
			hit = hit + 1;
			sixLayerHitAnim (Block, hit);
			Block._BlockType = 15;
			Block._BlockOuterSprite.tag = hit.ToString ();
			break;
		case 17:
			hit = int.Parse (Block._BlockOuterSprite.tag);
			hit = hit + 1;
			sixLayerHitAnim (Block, hit);
			Block._BlockType = 16;
			Block._BlockOuterSprite.tag = hit.ToString ();
			break;
		case 41://wrapper
			Block._BlockOuterSprite.gameObject.SetActive (false);
			Block._BlockOuterSprite.transform.localEulerAngles = Vector3.zero;
			Block._BlockType = 46;
			// Reverses GenerateWrapper: the candy gets z 0, unit scale and full colour, and its
			// idle effect is shown again by the same tag rules.
			if (Block._Candy != null) {
				GameObject candy = Block._Candy.gameObject;
				candy.transform.localPosition = new Vector3 (candy.transform.localPosition.x, candy.transform.localPosition.y, 0);
				candy.transform.localScale = new Vector3 (1f, 1f, 1f);
				candy.GetComponent <tk2dSprite> ().color = new Color (1, 1, 1, 1);
				if (candy.tag == "3") {
					candy.transform.GetChild (0).GetChild (0).GetChild (0).gameObject.SetActive (true);
					candy.transform.GetChild (0).GetChild (0).GetComponent <Animator> ().enabled = true;
				} else if (candy.tag == "4" || candy.tag == "1" || candy.tag == "2"||candy.tag == "37" || candy.tag == "38") {
					candy.transform.Find ("soda idle").gameObject.SetActive (true);
				}
			}

			// Plays the bag animation, then a DeleteObject with a 0.7 s delay is added to the
			// particle object.
			Block._Block.Find("WireCandyParticle/plastic_bag_anim_f_sprite").gameObject.SetActive (true);

			Block._Block.Find ("WireCandyParticle").gameObject.AddComponent<DeleteObject> ().Delay = .7f;
			
			break;
		}
	}

	/// <summary>
	/// Shows the stage for a hit count. Counts 3, 4 and 5 switch BalloonTop3 to 4, 4 to 5 and 5 to
	/// 6. Count 6 hides the outer sprite, turns its renderer back on and destroys the layer object.
	/// Each of these counts spawns its own particle 1.9 units toward negative z from the block, and
	/// other counts do nothing.
	/// </summary>
	void sixLayerHitAnim(Box b,int hitCount)
	{
		Transform tr = b._BlockOuterSprite.transform.Find ("sixLayerObj");
		Transform splashdestroy = null;
		if (hitCount == 3) {
			tr.Find ("BalloonTop3").gameObject.SetActive (false);
			tr.Find ("BalloonTop4").gameObject.SetActive (true);
			if (ParticleSpawner.ParticlePool != null) {
				splashdestroy = ParticleSpawner.ParticlePool.Spawn ("sixLayer_top_biscuit_sprite");

			}
		} else if (hitCount == 4) {
			tr.Find ("BalloonTop4").gameObject.SetActive (false);
			tr.Find ("BalloonTop5").gameObject.SetActive (true);

			if (ParticleSpawner.ParticlePool != null) {
				splashdestroy = ParticleSpawner.ParticlePool.Spawn ("sixLayer_marsh_mallow_ sprite");

			}
		} else if (hitCount == 5) {
			tr.Find ("BalloonTop5").gameObject.SetActive (false);
			tr.Find ("BalloonTop6").gameObject.SetActive (true);
			if (ParticleSpawner.ParticlePool != null) {

				splashdestroy = ParticleSpawner.ParticlePool.Spawn ("sixLayer_kitkat_sprite");
			}
		} else if (hitCount == 6) {
			
			b._BlockOuterSprite.gameObject.SetActive (false);
			b._BlockOuterSprite.GetComponent<Renderer> ().enabled = true;
			Destroy (b._BlockOuterSprite.transform.Find ("sixLayerObj").gameObject);
			if (ParticleSpawner.ParticlePool != null) {

				splashdestroy = ParticleSpawner.ParticlePool.Spawn ("sixLayer_down_biscuit_sprite");
			
		}
		}
		if (splashdestroy != null) {
				splashdestroy.position = new Vector3 (b._Block.position.x, b._Block.position.y, b._Block.position.z - 1.9f);
		}
	}

	/// <summary>
	/// Shows a stone hit. Full removal shows the hidden candy, hides the stone and spawns a dot
	/// effect. A partial hit switches to the single-stone sprite and punches its scale by 0.35
	/// after 0.5 s. The effect lands 0.9 units toward negative z from the block.
	/// </summary>
	private IEnumerator WallNutDestroyCall(Box b,bool full)
	{
		Transform wallnutDestroy = null;
		// A zero-second wait still moves the rest of the work to a later frame.
		yield return new WaitForSeconds (0f);
		b._BlockOuterSprite.transform.localEulerAngles = new Vector3 (0, 0, 0);
		if (full) {
			if (b._Candy != null) {
				b._Candy.gameObject.SetActive (true);
			}
			b._BlockOuterSprite.gameObject.SetActive (false);
			wallnutDestroy = ParticleSpawner.ParticlePool.Spawn ("donute_dots");
		} else {
			b._BlockOuterSprite.spriteId = b._BlockOuterSprite.GetSpriteIdByName ("SingleStoneBlock");
			iTween.PunchScale (b._BlockOuterSprite.gameObject, iTween.Hash ("x", .35f, "y", .35f, "delay", 0.5f, "time", .5f, "isLocal", true));
			wallnutDestroy = ParticleSpawner.ParticlePool.Spawn ("jelly_buscuit_splash");
		}
		if (wallnutDestroy != null) {
			wallnutDestroy.transform.position = new Vector3 (b._Block.position.x, b._Block.position.y, b._Block.position.z - 0.9f);
		}
	}


	/// <summary>
	/// Turns a candy into a power candy by id. The tag becomes the id, and an effect child named
	/// "soda idle" is added; GenerateWrapper, DowngradeBlockEnergy and the reset branch below find
	/// it by that name. Ids 1, 2, 37 and 38 load "GamePlay/stripe_idle_&lt;id&gt;". Id 3 loads a
	/// soda effect for the colour digit and hides the candy mesh. Id 4 uses the butterflyMain
	/// sprite and a rainbow effect. Other ids return the candy to tag "0" and remove its effect.
	/// </summary>
	public void makePower(Box b,int id)
	{
		#region  power up make
		if (id == 1) {
			b._Candy.tag = "1";
			GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/stripe_idle_" + id));
			idle.name = "soda idle";
			idle.transform.SetParent (b._Candy.transform);
			idle.transform.localPosition = new Vector3 (0, 0, -.01f);
			idle.transform.localScale = Vector3.one;
			idle.gameObject.SetActive (true);
			idle.SetLayerRecursively (5);
		} else if (id == 2) {
			b._Candy.tag = "2";
			GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/stripe_idle_" + id));
			idle.name = "soda idle";
			idle.transform.SetParent (b._Candy.transform);
			idle.transform.localPosition = new Vector3 (0, 0, -.01f);
			idle.transform.localScale = Vector3.one;
			idle.gameObject.SetActive (true);
			idle.SetLayerRecursively (5);
		} else if (id == 37) {
			b._Candy.tag = "37";
			GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/stripe_idle_" + id));
			idle.name = "soda idle";
			idle.transform.SetParent (b._Candy.transform);
			idle.transform.localPosition = new Vector3 (0, 0, -.01f);
			idle.transform.localScale = Vector3.one;
			idle.gameObject.SetActive (true);
			idle.SetLayerRecursively (5);
		} else if (id == 38) {
			b._Candy.tag = "38";
			GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/stripe_idle_" + id));
			idle.name = "soda idle";
			idle.transform.SetParent (b._Candy.transform);
			idle.transform.localPosition = new Vector3 (0, 0, -.01f);
			idle.transform.localScale = Vector3.one;
			idle.gameObject.SetActive (true);
			idle.SetLayerRecursively (5);
		} else if (id == 3) {
			b._Candy.tag = "3";
			// Takes the colour from name index 6, so "Candy_6" loads "GamePlay/soda idle_6".
			var colour = b._Candy.name.Substring (6, 1);
			GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/soda idle_" + colour));
			idle.name = "soda idle";
			idle.transform.SetParent (b._Candy.transform);
			idle.transform.localPosition = new Vector3 (0, 0, -.01f);
			idle.transform.localScale = Vector3.one;
			idle.gameObject.SetActive (true);
			idle.SetLayerRecursively (5);
			b._Candy.GetComponent <MeshRenderer> ().enabled = false;
		} else if (id == 4) {
			b._Candy.tag = "4";
			b._Candy.GetComponent <tk2dSprite> ().spriteId = b._Candy.GetComponent <tk2dSprite> ().GetSpriteIdByName ("butterflyMain");

			//Create Idle For Cells
			GameObject idle = (GameObject)Instantiate (Resources.Load ("GamePlay/rainbow_power"));
			idle.name = "soda idle";
			idle.transform.SetParent (b._Candy.transform);
			idle.transform.localPosition = new Vector3 (0, 0, -.01f);
			idle.transform.localScale = Vector3.one;
			idle.gameObject.SetActive (true);
			idle.SetLayerRecursively (5);
			b._Candy.GetComponent <MeshRenderer> ().enabled = true;


		#endregion
		} else {
		
		b._Candy.tag = "0";
			b._Candy.GetComponent <MeshRenderer> ().enabled = true;
			if (b._Candy.Find ("soda idle") != null) {
				Destroy (b._Candy.Find ("soda idle").gameObject);
			}

		}
	}



	/// <summary>
	/// Handles the play tap once per showing. It plays the tap sound when sound is on, runs the
	/// shared button animation, fades the backdrop from 0.92 to 0 over 0.2 s, and after 0.5 s hands
	/// over to OnPlayButtonPressed.
	/// </summary>
	public void onPlay(UnityEngine.UI.Button clickedButton)
	{
		if (!playbuttonPresed) {
			//play
			if (LannoLin.Controllers.AudioManager.isSoundEnabled) {
				Singleton <LannoLin.Controllers.GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton <LannoLin.Controllers.GameUIController>.Instance.ButtonTapSound2);
			}

			Singleton <LannoLin.Controllers.GameUIController>.Instance.OnButtonTap (clickedButton, LannoLin.Controllers.GameUIController.ButtonTypes.green_button_type_2, true);

			UnityEngine.UI.Image blckBG =this.GetComponent<UnityEngine.UI.Image>();
			if(blckBG != null)
			{
				Color tempColor = blckBG.color;
				iTween.ValueTo(blckBG.gameObject, iTween.Hash(
					"from", 0.92f,
					"to", 0.0f,
					"time", 0.20f,
					"easetype", "linear",
					"onupdate", (System.Action<object>)(newVal => {
						blckBG.color = new Color(tempColor.r, tempColor.g, tempColor.b, (float)newVal);
					})));
			}

			Invoke ("OnPlayButtonPressed",.5f);
			playbuttonPresed = true;
		}
	}

	/// <summary>
	/// Asks GamePlay to show the in-game help, clears the demo board and deactivates this object,
	/// which runs OnDisable.
	/// </summary>
	private void OnPlayButtonPressed()
	{
		GamePlay.instance.ShowInGameHelp ();
		ResetHelp ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Clears the demo so SetupBoard can build again. The hand is lowered and hidden, the cell and
	/// goal-path lists are emptied, and all children of blockRoot, candyRoot and candyPathContainer
	/// are destroyed. The stripe list only needs clearing, because the stripes live under
	/// candyPathContainer and are destroyed with it.
	/// </summary>
	public void ResetHelp()
	{
		hand.Find ("handImage").GetComponent <SpriteRenderer> ().sprite = handUpSprite;
		hand.Find ("handImage").gameObject.FadeOutAlpha (.1f, 0);
		candyStripesBlocks.Clear ();
		// Destroys the cat here. Once it is gone, Unity's null comparison treats the field as
		// null, so setGoalPath loads a new cat.
		if (CatCharacter != null) {
			Destroy (CatCharacter);
		}
		blockList.Clear ();
		blockList = new List<List<Box>> ();
		GoalPathBlockList.Clear ();
		GoalPathBlockList = new List<Box> ();
		foreach (Transform child in blockRoot) {
			Destroy (child.gameObject);
		}

		foreach (Transform child in candyRoot) {
			Destroy (child.gameObject);
		}

		foreach (Transform child in board.Find("candyPathContainer")) {
			Destroy (child.gameObject);
		}

	}
	#endregion
}
