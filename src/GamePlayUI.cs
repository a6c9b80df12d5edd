/*
 * Drives the gameplay screen around a board level. It chooses which levels get tutorial help and
 * plays the intro: the objective popup, the character spawn, and either the multi-board scroll
 * along the cat path or the cage intro. It slides the power, on-fire, objective and pause panels
 * in and out with DOTween, and plays the level-complete, level-fail and cage-mode ending
 * sequences. One instance is reached through the static instance property, and most steps run as
 * coroutines or Invoke calls chained by fixed delays, so the order of those timers matters as much
 * as the order of calls. Shared fields such as HelpLevelNoList, IsCageMode, TotalBoard,
 * CurrentBoard and the temporary Empty parent link the intro methods; OnEnable starts each round
 * by rebuilding the help lists and starting InitGameplay, while ResetLevel and OnDisable tear the
 * round down and put the canvas back in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;
using LannoLin.Controllers;

/// <summary>
///This class manages all operation performed on UI and GamePlay..
/// </summary>
public class GamePlayUI : MonoBehaviour, INavigationController {
	#region Singleton instance
	/// <summary>
	/// In Static variable we can create Singleton instance and access variables globally.If Singleton is initialized from 
	/// perviousManager, we can destroy gameObject of this manager.
	/// </summary>
	private static GamePlayUI _instance;
	/// <summary>
	/// Returns the cached instance, searching the scene only while the cache is empty; after the
	/// object is destroyed, Unity's null check makes the next read search again.
	/// </summary>
	public static GamePlayUI instance
	{
		get
		{
			//Check Singleton variable is initialized from PreviousManager AS we Can have Single Instance
			if( _instance == null ) {

				// FindObjectOfType returns the first active GamePlayUI in the scene, or null when
				// none is loaded, so callers can still receive null here.
				_instance = FindObjectOfType<GamePlayUI>();
			}

			return _instance;
		}
	}
	#endregion

	public enum GameModeType { Mode_Moves, Mode_Time, };


	#region Variables

	public static bool withCreator;
	public static bool enableSortFlow;

	/// <summary>
	/// This Variable for Top Panel.
	/// </summary>
	public GameObject PowerPanel;                   /// Panel for displaying user power and it availablity.
	public GameObject TopPanel;                     /// Panel for Objective Display 
	public GameObject videoHelp;
	public GameObject FairyCharacter = null;        /// Fairy Character object after instantiation
	public GameObject RabbitCharacter = null;       /// RabbitCharacter Character object after instantiation
	public GameObject Rabbit_Cat_Character = null;  /// Rabbit Cat Character object after instantiation
	public GameObject CatCharacter = null;          /// Cat Character object after instantiation
	[HideInInspector]
	public GameObject BossCharacter = null;         /// Boss Character object after instantiation
	[HideInInspector]
	public GameObject ParrotCharacter = null;       /// Parrot Character object after instantiation
	public Text txtMoves;                           /// Text displaying the remaining moves
	public GameObject GamePlayRootPanel;            /// Root object holding the board and gameplay components
	public GameObject GamePlayUICanvas;
	public GameObject btnPause;                     /// Pause button of the gameplay screen
	public List<GameObject> FishCharacter = new List<GameObject>();
	public GameObject PrefabBlock;					/// Block Object from Prefab to instatiate on Gameplay 

	public GameObject PrefabBgBox;					/// Block BG Object from Prefab to instatiate on Gameplay 

	public GameObject PrefabBlackBg;				/// Block Black BG Object from Prefab to instatiate on Gameplay
	public GameObject PrefabBlackBgBlock;			/// Black BG Block Object from Prefab to instatiate on Gameplay  
	public GameObject PrefabBorderLine;				/// Border Line Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabBorderAngle;			/// Border Angle Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabStick;                  /// Stick Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabJellyTime;				/// Jelly Time Object from Prefab to instatiate on Gameplay 
	public GameObject Prefablevel_complete;			/// Game Complete Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabGoalPath;				/// Goal Path Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabCandyStripe_joint;		/// Candy Stripe Joint Object from Prefab to instatiate on Gameplay
	public GameObject PrefabTextContainer;			/// Text Container Object from Prefab to instatiate on Gameplay
	public GameObject PrefablevelCompleteLoop;		/// level Complete Loop Object from Prefab to instatiate on Gameplay
	public GameObject PrefabparachuteCollect;		/// parachute Collect Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabBlackBgHelp;			/// Black BG Help Object from Prefab to instatiate on Gameplay
	public GameObject PrefabHelpBox1;				/// Start Help BOX Object from Prefab to instatiate on Gameplay
	public GameObject PrefabBossObj;                /// Boss Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabbtnPurple;				/// Purple Button Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabbtnSkip;				/// Skip Button Object from Prefab to instatiate on Gameplay 
	public GameObject PrefabhandParent;				/// Hand Animation Parent from Prefab to instatiate on Gameplay 
	public List<GameObject> PrefabCandy;            /// List of candy Prefabs

	[HideInInspector]
	public bool isRescueDone;                       /// Flag to identify that the rescue is completed or not
	[HideInInspector]
	public bool isGamePaused;                       /// Flag to identify that the game is paused or not
	[HideInInspector]
	public bool HasWatchedVideoInRescue;            /// Flag to identify that the rescue is watched video or not

	[HideInInspector]
	public bool isGameLoadedSuccessfully;           /// Flag to identify that the game is loaded successfully or not

	public List<Sprite> RainbowSprites;             /// List of sprites for the rainbow effect
	public List<Sprite> RainbowBreakSprites;        /// List of sprites for the rainbow break effect
	public static bool localPath = true;            /// Flag to identify that the path is local or not

	public List<Sprite> RockImages;

	public List<Sprite> DragSprite;
	/// <summary>
	/// Board N covers rows N*9-9 to N*9-1 of GamePlay._BlockList; getFirstRowID and the board
	/// masking code derive that nine-row slice from this value, e.g. board 2 covers rows 9 to 17.
	/// </summary>
	public int CurrentBoard = 1;                    /// variable to maintain current board status while switching middle board
	/// <summary>
	/// Values above 1 switch on the multi-board path animation and the masking in
	/// setMaskingForBoard; with 1 the masking is skipped entirely.
	/// </summary>
	public int TotalBoard = 1;                      /// Hold the board count of currect level
	public List<Sprite> sugarCrushStars;

	[HideInInspector]
	public bool isSPLLoaded;
	[HideInInspector]
	public bool isGamePlay;
	[HideInInspector]
	public bool isPowerInUse;
	/// <summary>
	/// Starts true; while it is true EnableObjective waits for the video help to close and
	/// SetButterFly sends no butterfly, and disablehelpOnScreen is the only shown method that
	/// clears it.
	/// </summary>
	[HideInInspector]
	public bool isHelpOnScreen = true;
	/// <summary>
	/// Set while a tutorial's steps are done and it is closing; the tutorial clears it again.
	/// </summary>
	public bool isHelpCompleted;

	/// <summary>
	/// A closing tutorial gives the board back to the player.
	/// </summary>
	public void disablehelpOnScreen ( ) {
		isHelpOnScreen = false;
	}
	[System.NonSerialized]
	public List<BlockManager> HelpMatchCandyCount = new List<BlockManager> ( );

	/// <summary>
	/// These per-level counters are zeroed together by ResetLevelPowersVars, which OnDisable calls,
	/// so they only cover the level currently on screen.
	/// </summary>
	[HideInInspector]
	public int TapBlasts = 0;
	[HideInInspector]
	public int PowersCreated = 0;
	[HideInInspector]
	public int RainbowTapCounts = 0;
	[HideInInspector]
	public int DiagonalStripesCreated = 0;
	[HideInInspector]
	public int TwoRainbowCombined = 0;
	[HideInInspector]
	public int PowerCombinationsWithRainbow = 0;
	[HideInInspector]
	public int PowerCombinationsWithoutRainbow = 0;
	[HideInInspector]
	public int MovesLessThanIdeal = 0;
	[HideInInspector]
	public int TotalSpentGold = 0;
	[HideInInspector]
	public int BoostPowerUsed = 0;
	[HideInInspector]
	public int InGamePowerUsed = 0;
	[HideInInspector]
	public int TotalRescueCount = 0;
	[HideInInspector]
	public int TotalMultiRescueCount = 0;

	[HideInInspector]
	public bool IsCageMode = false;
	/// <summary>
	/// Cleared with the counters in ResetLevelPowersVars.
	/// </summary>
	[HideInInspector]
	public int InitialLevelStar = 0;
	/// <summary>
	/// Written into RemainingMoves by CageModeLevelResult when the fairy is unlocked.
	/// </summary>
	[HideInInspector]
	public int CageModeMoveCount;

	public LevelDifficulty currentLevelDifficulty = 0;

	/// <summary>
	/// Both start at -1; updateMovesCountText(bool) shows moveCount - 1 and clamps it at 0, so -1
	/// or 0 both display 0.
	/// </summary>
	[HideInInspector]
	public int totalMoves = -1;
	[HideInInspector]
	public int moveCount = -1;
	[HideInInspector]
	public RescueSpawnDetails Rescuedetails = new RescueSpawnDetails ( );
	public List<Sprite> butterFlySprites = new List<Sprite> ( );
	/// <summary>
	/// OnEnable rebuilds this list and VideoHelpLevelNoList every time the object is enabled, so
	/// these initial values are replaced before InitGameplay reads them.
	/// </summary>
	[System.NonSerialized]
	public List<int> HelpLevelNoList = new List<int> ( ) { 1, 2, 4, 5, 7, 9, 11, 17, 20, 23, 28, 41, 56, 65, 81, 101, 121, 145, 161 };
	[System.NonSerialized]
	public List<int> VideoHelpLevelNoList = new List<int> ( ) { 1, 2, 4, 5, 11, 41 };
	/// <summary>
	/// Public strings that stay empty unless set from the inspector or another class.
	/// </summary>
	public string levelType = string.Empty;
	public string levelTypePrefix = string.Empty;
	/// <summary>
	/// Original local positions of canvas children, keyed by object name, saved by OnLevelComplete
	/// and read back by OnDisable; the first position recorded for a name is kept.
	/// </summary>
	private Dictionary<string, Vector3> ObjectPosition = new Dictionary<string, Vector3> ( );
	/// <summary>
	/// Waypoints the MainBoardPath parent follows during the multi-board intro; a single entry
	/// means a straight move, more entries mean an iTween path.
	/// </summary>
	public List<Vector3> PathPointsForBoard = new List<Vector3> ( );
	/// <summary>
	/// Public map that the methods here never read or write.
	/// </summary>
	public Dictionary<string, Vector3> BoardPosition = new Dictionary<string, Vector3> ( );


	/// <summary>
	/// This Variable for Objective Panel.
	/// </summary>
	public Transform ScoreContainer;                /// Parent contaner display moves and score progress in the current level
	public Transform ObjectiveRoot;                 /// Holds all Objective will all objects from low to high
	private GameObject Go_Level_Objective;
	public ObjectiveMode thisLevelObjective;        /// current Level Objective 
	public Transform TableObjectiveContainer;       /// Container to disply current level object collectable target data, image and title and also text
	public Transform BossObjectiveContainer;        /// Container to disply current level boss objective collectable target data, image and title and also text
	public Transform onFireContainer;               /// Boss Character Container
	public Transform dustbinContainer;              /// For Collect boss
	public Transform StickBarContainer;
	/// <summary>
	/// This Variable for Bottom Panel.
	/// </summary>
	public GameObject Power_Active_Sky;
	public GameObject BlackBG;
	public Transform StarPanel;                     /// Star Bar Container
	public AudioSource gameplayBG;                  /// Default Game Play Background

	/// <summary>
	/// Temporary parent named MainBoardPath that carries all boards and paths during a board
	/// scroll; CallBoardAnimationAnimation creates it, SetBoardIntroForCatPathAnimation looks it up
	/// again, and OnBoardAnimationComplete or AnimationToPath unparent its children and destroy it.
	/// </summary>
	private GameObject Empty;
	public float xdifference;
	/// <summary>
	/// Matches the -1.2 vertical offset the board returns to in OnBoardAnimationComplete and
	/// gameplaystartValue.
	/// </summary>
	public float ydifference = -1.2f;
	public bool onFireHelpViewFlag = false;
	[HideInInspector]
	public List<Transform> goalpathSprites = new List<Transform>();
	/// <summary>
	/// Set when InitGameplay shows the level-9 on-fire help, so DisplayHiddenContentsForGoalPath
	/// can skip its 1.5 second wait that round.
	/// </summary>
	private bool onFireHelpViewFlagCall = false;
	/// <summary>
	/// The one butterfly currently on screen; StartbutterFlyAnimation replaces it and
	/// DestroyButterflies removes it.
	/// </summary>
	private Transform ButterFlyObject;
	#endregion


	/// <summary>
	/// Opens the pause screen only after the level finished loading and returns false in every
	/// case.
	/// </summary>
	public bool OnBackButton()
	{
		Debug.Log ( "OnBackButton called " + isGameLoadedSuccessfully );
		if (isGameLoadedSuccessfully) {
			btnPause.GetComponent<PauseButton> ( ).PauseGame ( );
		} 
		return false;
	}

	/// <summary>
	/// Keeps one instance: a second GamePlayUI on another object destroys itself and returns before
	/// touching the cache.
	/// </summary>
	private void Awake ( ) {

		// If instance Already Created Destroy Gameobject
		if ( _instance != null && _instance.gameObject != gameObject ) {
			Destroy( gameObject );
			return;
		}

		//Initialize Singleton instance
		_instance = FindObjectOfType<GamePlayUI>();
	}

	/// <summary>
	/// Resets the load flag, rebuilds the help level lists, adjusts them for the level sequence,
	/// then starts InitGameplay so each enable begins a fresh round.
	/// </summary>
	void OnEnable()
	{
		isGameLoadedSuccessfully = false;
		HelpLevelNoList = new List<int> ( ) { 
			1,
			2,
			4,
			5,
			7,
			9,
			11,
			17,
			20,
			23,
			28,
			41,
			56,
			65,
			81,
			101,
			121,
			145,
			161
		};
		VideoHelpLevelNoList = new List<int> ( ) {
			1,
			2,
			4,
			5,
			11,
			41
		};
		// Cage mode replaces both lists with a single 0, so no level number from 1 upwards counts
		// as a help level there.
		if (UserProfile.instance.levelmode == UserProfile.LevelMode.Cage) {
			HelpLevelNoList = new List<int> ( ) {
				0,
			};
			VideoHelpLevelNoList = new List<int> ( ) {
				0,
			};
		}
		// The level sequence decides which of levels 2 and 4 keeps its help: sequence 2 removes 4
		// and keeps 2, any other sequence removes 2 and keeps 4.
		if (UserProfile.GetLevelSequence ( ) == 2) {
			HelpLevelNoList.Remove ( 4 );
			VideoHelpLevelNoList.Remove ( 4 );
		} else {
			HelpLevelNoList.Remove ( 2 );
			VideoHelpLevelNoList.Remove ( 2 );
		}
		StartCoroutine ( "InitGameplay" );
	}

	/// <summary>
	/// Prepares the top panel and UI sorting, picks when the objective appears, sets the on-fire
	/// lock, disables input and hides the side panels, then schedules ObjectiveRootAnim.
	/// </summary>
	IEnumerator InitGameplay ( ) {
		TopPanel.transform.Find ( "txt-LevelNo" ).gameObject.SetActive ( true );
		onFireHelpViewFlagCall = false;
		Rescuedetails = new RescueSpawnDetails ( );
		// The gameplay UI canvas uses the particle sorting layer during play; OnDisable puts it
		// back on Default.
		Singleton<GameUIController>.Instance.UICanvas.sortingLayerName = "particle";
		Singleton<GameUIController>.Instance.UICanvas.sortingOrder = 0;
		// On level 9 outside cage mode the on-fire help is shown once per install, because the
		// PlayerPrefs flag is set to 1 before the help spawns.
		if ( UserProfile.CurrentLevel == 9 && UserProfile.instance.levelmode != UserProfile.LevelMode.Cage && PlayerPrefs.GetInt ( "onFireHelpViewFlag" ) == 0 ) {
			PlayerPrefs.SetInt ( "onFireHelpViewFlag", 1 );
			onFireHelpViewFlag = true;
			onFireHelpViewFlagCall = true;
			Invoke ( "SpawnOnFirehelp", 0.5f );
			// The objective waits until onFireHelpViewFlag becomes false, so the help screen and
			// the objective popup never overlap; the rest of this coroutine runs only after that.
			yield return new WaitUntil ( ( ) => !onFireHelpViewFlag );
			ShowGameObjective ( );
		} else if ( HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) ) {
			Invoke ( "ShowGameObjective", 0.5f );
		} else {
			Invoke ( "ShowGameObjective", 1.1f );
		}
		// The on-fire lock is shown only while both the current and the highest unlocked level are
		// below 9 and the on-fire help has not been seen; from level 9 on it is always hidden.
		if ( UserProfile.LastUnlokedLevel < 9 && UserProfile.CurrentLevel < 9 ) {
			if ( PlayerPrefs.GetInt ( "onFireHelpViewFlag" ) == 0 ) {
				onFireContainer.transform.Find ( "img-OnfireLock" ).gameObject.SetActive ( true );
			} else {
				onFireContainer.transform.Find ( "img-OnfireLock" ).gameObject.SetActive ( false );
			}
		} else {
			onFireContainer.transform.Find ( "img-OnfireLock" ).gameObject.SetActive ( false );
		}
		// Input stays off until a later step such as DisableInputForDelay or EnableTouch turns it
		// back on.
		Singleton<InputController>.Instance.DisableInput();
		HidePowerPanel();
		HideOnFireButton();
		// Falls back to finding the scene object by name when the inspector field is empty;
		// GameObject.Find returns null if no such object exists.
		if ( gameplayBG == null ) {
			gameplayBG = GameObject.Find ( "GameplayBGSound" ).GetComponent<AudioSource> ( );
		}
		// Runs after the panels start hiding, so the objective icons and on-fire bar are cleared
		// before the objective popup finishes.
		Invoke ( "ObjectiveRootAnim", 0.5f );
	}

	/// <summary>
	/// Spawns the on-fire help screen and pushes it to z -650 so it sits in front of the gameplay
	/// canvas.
	/// </summary>
	public void SpawnOnFirehelp () {
		GameObject HelpObj = Singleton<StackManager>.Instance.SpawnUIScreen ( "OnfireHelp", false );
		HelpObj.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 0f, 0f, -650 );
	}

	/// <summary>
	/// Zeros every per-level statistic, including InitialLevelStar, so counts from one level never
	/// carry into the next.
	/// </summary>
	public void ResetLevelPowersVars () {
		TapBlasts = 0;
		PowersCreated = 0;
		RainbowTapCounts = 0;
		DiagonalStripesCreated = 0;
		TwoRainbowCombined = 0;
		PowerCombinationsWithRainbow = 0;
		PowerCombinationsWithoutRainbow = 0;
		MovesLessThanIdeal = 0;
		TotalSpentGold = 0;
		BoostPowerUsed = 0;
		InGamePowerUsed = 0;
		TotalRescueCount = 0;
		TotalMultiRescueCount = 0;
		InitialLevelStar = 0;

	}
	///<summary>
	///This function spawns the rescue screen
	///</summary>
	public void OpenRescueScreen ( ) {
		// Orientation stays locked while the rescue screen is up; OnGameRescueFinished unlocks it
		// 2 seconds after the rescue result.
		Singleton<OrientationDetector> .Instance.LockOrientation ( );

		// The video variant is used only when a rescue video ad can play and no video was watched
		// during this rescue; otherwise the plain rescue screen is spawned.
		if(Singleton<SupersonicAds> .Instance.IsAdAvailable (SupersonicAds.AdPlacement.Rescue , SupersonicAds.AdType.Video ) && HasWatchedVideoInRescue == false)
		{
			RescueVideoPrefabContainer RescueVidPrefabsContainer = (RescueVideoPrefabContainer) Resources.Load ("Scriptables/RescueVideoPrefabContainer" );
			if ( RescueVidPrefabsContainer != null ) {
				// The prefab name ends in the objective's enum value as two digits, e.g. objective
				// 3 loads "Rescue-Objective-Video-03".
				GameObject screen = RescueVidPrefabsContainer.SpawnUIScreen ( "Rescue-Objective-Video-" + ( ( int ) thisLevelObjective ).ToString ( "00" ), false ,0.7f );
				screen.name = "Rescue-Ad";
			}
			RescueVidPrefabsContainer = null;
		}
		else
		{
			RescuePrefabContainer RescuePrefabContainer = (RescuePrefabContainer) Resources.Load ("Scriptables/RescuePrefabContainer" );
			if ( RescuePrefabContainer != null ) {
				GameObject screen = RescuePrefabContainer.SpawnUIScreen ( "Rescue-Objective-" + ( ( int ) thisLevelObjective ).ToString ( "00" ), false, 0.7f );
				screen.name = "Rescue";
			}
			RescuePrefabContainer = null;
		}
		HidePowerPanel();
	}

	/// <summary>
	/// Plays the fairy side of a level win: with a fairy controller already present it only fades
	/// the music, starts the two fairy coroutines and hides the objective panel; otherwise it
	/// spawns the fairy, flies it in and then runs OnLevelComplete.
	/// </summary>
	private IEnumerator LevelCompleteAnimation ( LevelData levData ) {
		LevelComplete.levData = levData;
		if ( FairyAnimationController.instance != null ) {
			// Fades the gameplay music to silence over one second.
			iTween.AudioTo ( gameObject, iTween.Hash ( "audiosource", gameplayBG, "volume", 0f, "time", 1f, "easetype", iTween.EaseType.linear ) );
			FairyAnimationController.instance.StartCoroutine ( "FairyLevelCompleteAnim" );
			FairyAnimationController.instance.StartCoroutine ( "PlayFairyUpSound" );
			HideObjectivePanel ( );
		} else {
			// Spawned at scale 15 and parked off screen at (1000, -1000, -600) before flying in
			// along Entry_PortraitPath.
			FairyCharacter = ( GameObject ) Instantiate ( Resources.Load ( "Fairy" ) );
			FairyCharacter.name = "Fairy";
			// set fairy parent to panelRoot
			FairyCharacter.transform.SetParent ( TopPanel.transform );
			// change scale
			FairyCharacter.transform.localScale = Vector3.one * 15;
			// set position
			FairyCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 1000f, -1000f, -600f );
			FairyAnimationController.instance.StartFlyAnim = false;
			FairyAnimationController.instance.CallFairyForLevelcomplete ( );
			// The flight takes 1.2 seconds, and the 1.5 second wait below lets it finish before
			// the move-complete animation starts.
			iTween.MoveTo ( FairyCharacter.gameObject, iTween.Hash ( "path", iTweenPath.GetPath ( "Entry_PortraitPath" ), "time", 1.2f, "easeType", iTween.EaseType.linear, "oncompletetarget", FairyCharacter.gameObject, "ignoretimescale", false, "isLocal", false ) );
			yield return new WaitForSeconds ( 1.5f );
			FairyAnimationController.instance.StartCoroutine ( "FairyMoveAnimationCompelte" );
			yield return new WaitForSeconds ( 0.6f );
			HideObjectivePanel ( );
			yield return new WaitForSeconds ( 0.2f );
			// OnLevelComplete gets the fairy object so it can run the camera slide-away before the
			// LevelComplete screen.
			StartCoroutine ( OnLevelComplete ( FairyCharacter ) );
		}

	}

	/// <summary>
	/// With a fairy it slides the whole UI canvas and the board down out of view while the fairy
	/// rises, then shows the LevelComplete screen; without one it goes straight to the screen and
	/// ResetLevel.
	/// </summary>
	IEnumerator OnLevelComplete ( GameObject fairyObj = null ) {
		if ( fairyObj != null ) {
			Canvas canvasObj = transform.Find ( "Canvas" ).GetComponent<Canvas> ( );
			GameObject Gameplay = transform.Find ( "GamePlay" ).gameObject;
			Camera UICamera = canvasObj.worldCamera;
			// A solid clear colour fills the area uncovered once the canvas content slides away;
			// OnDisable restores the skybox.
			UICamera.clearFlags = CameraClearFlags.SolidColor;
			GameObject EmptyObj = new GameObject ( "Empty" );
			RectTransform emptyRect = EmptyObj.AddComponent<RectTransform> ( );
			emptyRect.SetParent ( canvasObj.transform );
			emptyRect.sizeDelta = new Vector2 ( 0, 0 );
			emptyRect.anchoredPosition3D = new Vector3 ( 0, 0, 0 );
			emptyRect.localScale = Vector3.one;
			// Children are collected first because reparenting them while iterating the canvas
			// transform would change the collection being walked.
			List<Transform> childLIst = new List<Transform> ( );

			foreach ( Transform t in canvasObj.transform ) {
				if ( t.name != "Empty" ) {
					childLIst.Add ( t );
				}
			}

			foreach ( Transform t in childLIst ) {
				// Only the first position seen for a name is stored, so repeated wins keep the
				// layout from before the first slide.
				if ( !ObjectPosition.ContainsKey ( t.name ) ) {
					ObjectPosition.Add ( t.name, t.transform.localPosition );
				}
				t.transform.SetParent ( EmptyObj.transform );
			}
			TopPanel.transform.Find ( "txt-LevelNo" ).gameObject.SetActive ( false );
			iTween.MoveTo ( canvasObj.transform.Find ( "Empty/cloudsContainer" ).gameObject, iTween.Hash ( "delay", 0.1f, "y", -400, "time", 1.2f, "ignoretimescale", false, "easeType", iTween.EaseType.easeInExpo, "isLocal", true ) );
			iTween.MoveTo ( fairyObj, iTween.Hash ( "delay", 0.3f, "y", 7, "time", 1.1f, "ignoretimescale", false, "easeType", iTween.EaseType.easeInExpo ) );
			// Slides the shared parent down by the canvas height plus 200, e.g. a 1920 tall canvas
			// moves to y -2120, so every panel leaves the screen together.
			iTween.MoveTo ( EmptyObj, iTween.Hash ( "y", -1 * canvasObj.GetComponent<RectTransform> ( ).sizeDelta.y - 200, "time", 1.2f, "ignoretimescale", false, "easeType", iTween.EaseType.linear, "isLocal", true ) );
			iTween.MoveTo ( Gameplay, iTween.Hash ( "y", -13, "time", 1.2f, "ignoretimescale", false, "easeType", iTween.EaseType.linear ) );
			yield return new WaitForSeconds ( 0.3f );
			// The fairy is moved out of the sliding panel so it stays on screen while the rest
			// moves away.
			fairyObj.transform.SetParent ( transform );
			// The background canvas is forced behind everything with sorting order -1; OnDisable
			// reverts both settings.
			EmptyObj.transform.Find ( "Background" ).GetComponent<Canvas> ( ).overrideSorting = true;
			EmptyObj.transform.Find ( "Background" ).GetComponent<Canvas> ( ).sortingOrder = -1;
			yield return new WaitForSeconds ( 0.2f );
			FairyAnimationController.instance.fairylevelCompleteParticle.gameObject.SetActive ( true );
			yield return new WaitForSeconds ( 1f );

		}
		// Pause is switched off before the result screen appears so it cannot open over the
		// LevelComplete screen.
		btnPause.GetComponent<PauseButton> ( ).isPauseButtonActivated = false;
		Singleton<StackManager>.Instance.SpawnUIScreen ( "LevelComplete", false, 0.7f );
		ResetLevel ( );
	}

	/// <summary>
	/// Undoes the level-complete slide: restores the camera, moves the canvas children back out of
	/// Empty to their saved positions, deletes path children, re-anchors the background and resets
	/// counters and UI sorting.
	/// </summary>
	void OnDisable ( ) {
		HideObjectivePanel ( );
		HideOnFireButton ( );
		Canvas canvasObj = transform.Find ( "Canvas" ).GetComponent<Canvas> ( );
		GameObject Gameplay = transform.Find ( "GamePlay" ).gameObject;
		Camera UICamera = canvasObj.worldCamera;
		// The camera can be gone during scene teardown, so it is only touched when present.
		if ( UICamera != null ) {
			UICamera.clearFlags = CameraClearFlags.Skybox;
		}
		Transform EmptyObj = canvasObj.transform.Find ( "Empty" );
		if ( EmptyObj != null ) {
			//reset backgroundCanvas
			EmptyObj.transform.Find ( "Background" ).GetComponent<Canvas> ( ).sortingOrder = 0;
			EmptyObj.transform.Find ( "Background" ).GetComponent<Canvas> ( ).overrideSorting = false;
			EmptyObj.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 0, 0, 0 );
			List<Transform> childsList = new List<Transform> ( );
			List<Transform> bubbleLinesList = new List<Transform> ( );
			// Children named with Path_ were parented under the sliding panel during play and are
			// destroyed here rather than returned to the canvas.
			foreach ( Transform child in EmptyObj ) {
				if ( child.name.Contains ( "Path_" ) ) {
					bubbleLinesList.Add ( child );
				} else {
					childsList.Add ( child );
				}
			}
			foreach ( Transform child in bubbleLinesList ) {
				Destroy ( child.gameObject );
			}
			foreach ( Transform child in childsList ) {
				child.SetParent ( canvasObj.transform );
				if ( ObjectPosition.ContainsKey ( child.name ) ) {
					child.transform.localPosition = ObjectPosition[child.name];
				}
			}
			Destroy ( EmptyObj.gameObject );
		}
		// The cloud container and board move back to zero even when no level-complete slide
		// happened, so every enable starts from the same layout.
		canvasObj.transform.Find ( "cloudsContainer" ).localPosition = Vector3.zero;
		Gameplay.transform.localPosition = new Vector3 ( 0, 0, 0 );
		RectTransform bg = canvasObj.transform.Find ( "Background" ).GetComponent<RectTransform> ( );
		bg.offsetMax = new Vector2 ( 0f, 0f );
		bg.offsetMin = new Vector2 ( 0f, 0f );
		ResetLevelPowersVars ( );
		// The UI controller may already be destroyed when the scene unloads, hence both null
		// checks before resetting its sorting.
		if ( Singleton<GameUIController>.Instance != null && Singleton<GameUIController>.Instance.UICanvas != null ) {
			Singleton<GameUIController>.Instance.UICanvas.sortingLayerName = "Default";
			Singleton<GameUIController>.Instance.UICanvas.sortingOrder = 0;
		}
	}

	/// <summary>
	/// Hides the score and moves bars, records rescue use for the level, spawns the LevelFail
	/// screen and resets the level, blocking input for half a second so the tap that ended the
	/// level does not reach the new screen.
	/// </summary>
	public void OnLevelFail () {
		ScoreContainer.transform.Find ( "Star-Bar" ).gameObject.SetActive ( false );
		ScoreContainer.transform.Find ( "Moves-Panel" ).gameObject.SetActive ( false );
		HideObjectivePanel ( );
		// Rescue statistics are written only when at least one rescue was used; the count is
		// cleared afterwards so the same rescues are not recorded twice.
		if ( GameProcess.instance.isRescueUsedCount > 0 ) {
			// Above level 10 the replay flags remember which level was failed after a rescue.
			if ( UserProfile.CurrentLevel > 10 ) {
				PlayerPrefs.SetInt ( "isReplayButtonPress", 1 );
				PlayerPrefs.SetInt ( "isReplayButtonLevel", UserProfile.CurrentLevel );
			}
			if ( UserProfile.instance.levelmode != UserProfile.LevelMode.Cage ) {
				LevelData _levelUpData = UserProfile.instance.GetLevelData ( UserProfile.CurrentLevel );
				_levelUpData.TotalRescueCount++;
				// Two or more rescues in the same attempt also count as one multi-rescue.
				if ( GameProcess.instance.isRescueUsedCount > 1 ) {
					_levelUpData.TotalMultiRescueCount++;
				}
				UserProfile.instance.UpdateLevelData ( _levelUpData, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode );
			} else {
				// Cage-mode data is keyed by the server date as "yyyy-MM-dd"; if no record exists
				// for that day nothing is written.
				CageModeLevelData _cageModelevelUpData = UserProfile.instance.GetCageModeLeveldata ( IpAddressManager.Instance.GetCurrentServerTime ( ).ToString ( "yyyy-MM-dd" ) );
				if ( _cageModelevelUpData != null ) {
					_cageModelevelUpData.TotalRescueCount++;
					if ( GameProcess.instance.isRescueUsedCount > 1 ) {
						_cageModelevelUpData.TotalMultiRescueCount++;
					}
					UserProfile.instance.UpdateCageModeLevelData ( _cageModelevelUpData, true );
				}
			}
			GameProcess.instance.isRescueUsedCount = 0;
		}
		btnPause.GetComponent<PauseButton> ( ).isPauseButtonActivated = false;
		Singleton<StackManager>.Instance.SpawnUIScreen ( "LevelFail", false, 0.7f );
		HidePowerPanel();
		HideOnFireButton ();
		ResetLevel ( );
		// Input is blocked for half a second while the fail screen appears.
		Singleton<InputController>.Instance.DisableInputForDelay (0.5f );
	}

	/// <summary>
	/// Places the caged rabbit-cat used in quest mode at scale 1, with a fixed anchored position
	/// per orientation that replaces the cloud-based world position set just before.
	/// </summary>
	void SpawnFairyForBossObjective ( ) {
		Rabbit_Cat_Character = ( GameObject ) Instantiate ( Resources.Load ( "Rabbit_cat_cage" ) );
		Rabbit_Cat_Character.name = "Rabbit_cat_cage";
		// set fairy parent to panelRoot
		Rabbit_Cat_Character.transform.SetParent ( TopPanel.transform );
		// change scale
		Rabbit_Cat_Character.transform.localScale = Vector3.one;
		Vector3 pos = TopPanel.transform.Find ( "cloudBack" ).position;
		Rabbit_Cat_Character.transform.position = pos;
		// Landscape puts it to the left at (-450, 10); every other orientation uses the centred
		// (0, 270) spot.
		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			Rabbit_Cat_Character.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( -450f, 10f, 0f );
		} else {
			Rabbit_Cat_Character.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 0f, 270f, 0f );
		}
	}
	/// <summary>
	/// Places the rabbit-cat that accompanies the boss objectives inside RabbitContainer at scale
	/// 27, positioned by orientation at z -600 to stay in front.
	/// </summary>
	void SpawnRabbit_catForBossObejctive ( ) {
		Rabbit_Cat_Character = ( GameObject ) Instantiate ( Resources.Load ( "Rabbit_cat_rect" ) );
		Rabbit_Cat_Character.name = "Rabbit_Cat";
		// set fairy parent to panelRoot
		Rabbit_Cat_Character.transform.SetParent ( TopPanel.transform.Find ( "RabbitContainer" ) );
		// change scale
		Rabbit_Cat_Character.transform.localScale = Vector3.one * 27;
		Vector3 pos = TopPanel.transform.Find ( "cloudBack" ).position;
		Rabbit_Cat_Character.transform.position = pos;
		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			Rabbit_Cat_Character.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( -470f, 30f, -600f );
		} else {
			Rabbit_Cat_Character.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( -7f, 283f, -600f );
		}

	}

	/// <summary>
	/// Starts the scroll from one board to the next: all boards and paths are grouped under a new
	/// MainBoardPath parent, the trailing empty rows and columns of the target board are measured,
	/// the visible blocks are revealed, and the parent is tweened back to (0, -1.2).
	/// </summary>
	public void CallBoardAnimationAnimation ( int CurrentBoard, float AnimationTime ) {
		Empty = new GameObject ( );
		Empty.name = "MainBoardPath";
		Empty.transform.SetParent ( GameProcess.instance.transform );
		Empty.transform.localScale = Vector3.one;
		// The parent starts where the target board sits, so moving it to the board origin brings
		// that board into view.
		Empty.transform.position = GameProcess.instance.transform.Find ( "Board_" + CurrentBoard ).position;
		GameProcess.instance.transform.Find ( "Board" ).SetParent ( Empty.transform );
		GameProcess.instance.transform.Find ( "Board_" + (CurrentBoard )).gameObject.SetActive ( true );
		Transform currentPath = GameProcess.instance.transform.Find ( "Path_" + (CurrentBoard - 1) );
		// Board_2 to Board_TotalBoard and Path_1 to Path_(TotalBoard-1) are moved under the
		// parent; board 1 is the object named Board, handled above.
		for ( int i = 1; i < TotalBoard; i++ ) {
			GameProcess.instance.transform.Find ( "Board_" + (i + 1) ).SetParent ( Empty.transform );
			if ( GameProcess.instance.transform.Find ( "Path_" + i ) != null ) {
				GameProcess.instance.transform.Find ( "Path_" + i ).gameObject.SetActive ( true );
				GameProcess.instance.transform.Find ( "Path_" + i ).SetParent ( Empty.transform );
			}
		}
		int RowCount = 0;
		int ColumnCount = 0;
		// Board N owns nine rows starting at N*9-9, e.g. board 2 gives start 9 and limit 18.
		int start = CurrentBoard * 9 - 9;
		int limit = start + 9;
		// Counts empty rows from the bottom of the slice upward and stops at the first row holding
		// a block; row start itself and column 0 are not examined, e.g. for board 2 rows 17 down
		// to 10 are checked.
		for ( int i = limit - 1; i > start; i-- ) {
			bool _result = true;
			for ( int j = GamePlay.instance.TotalColumnCount - 1; j > 0; j-- ) {
				if ( GamePlay.instance._BlockList[i][j]._BlockType != 0 ) {
					_result = false;
					break;
				}
			}
			if ( _result ) {
				RowCount++;
			} else {
				break;
			}
		}
		// Counts empty columns from the right, starting at index TotalColumnCount - 1, and stops at
		// the first column that has a block in this slice.
		for ( int j = GamePlay.instance.TotalColumnCount - 1; j > 0; j-- ) {
			bool _result = true;
			for ( int i = limit - 1; i >= start; i-- ) {
				if ( GamePlay.instance._BlockList[i][j]._BlockType != 0 ) {
					_result = false;
					break;
				}
			}
			if ( _result ) {
				ColumnCount++;
			} else {
				break;
			}
		}
		foreach ( List<BlockManager> _BlockRow in GamePlay.instance._BlockList ) {
			foreach(BlockManager CurrentBlockStatus in _BlockRow)
			{
				// The row window uses the CurrentBoard field through instance, not the parameter:
				// field value 1 reveals rows 9 up to but not including TotalRowCount - RowCount +
				// 9, limited to columns left of the empty right-hand columns.
				if ( CurrentBlockStatus._RowID >= instance.CurrentBoard*9 && CurrentBlockStatus._RowID < GamePlay.instance.TotalRowCount - RowCount + instance.CurrentBoard*9 && CurrentBlockStatus._ColumnID < GamePlay.instance.TotalColumnCount - ColumnCount ) {
					if ( CurrentBlockStatus._Block != null ) {
						CurrentBlockStatus._Block.Find ( "root" ).gameObject.SetActive ( true );
                        CurrentBlockStatus._Block.Find ( "root" ).eulerAngles =  Vector3.zero;
                    }
					// Block types 42 to 51 also have their candy switched on.
					if ( CurrentBlockStatus._Block != null && CurrentBlockStatus._BlockType > 41 && CurrentBlockStatus._BlockType < 52 && CurrentBlockStatus._Candy != null ) {
						CurrentBlockStatus._Candy.SetActive ( true );
					}
				}
			}
		}
		// Passes the width and height left after trimming the empty columns and rows.
		GameProcess.instance.CalculatedFirstPoint ( GamePlay.instance.TotalColumnCount - ColumnCount, GamePlay.instance.TotalRowCount - RowCount, 1 );
		StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.CatWalkOnPathFull,0.5f ));
		// When the tween ends it calls AnimationToPath with PathPointsForBoard.Count + 1, which is
		// already past the last waypoint, so that call goes straight to unparenting the children
		// and destroying the parent.
		iTween.MoveTo ( Empty, iTween.Hash ( "isLocal", true, "x", 0, "y", -1.2f, "time", AnimationTime, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "AnimationToPath", "oncompleteparams", PathPointsForBoard.Count + 1 ) );
		// The path this board came from starts disabling 0.3 seconds before the scroll ends.
		currentPath.GetComponent<CatPathSizeSetter> ( ).StartCoroutine ( "DisablePath", AnimationTime - 0.3f );
	}
	/// <summary>
	/// Entry point for the cage-mode intro; the work runs in SetCageIntroAnimation.
	/// </summary>
	public void CallBoardIntroCage ( ) {
		StartCoroutine ( SetCageIntroAnimation ( ) );
	}
	/// <summary>
	/// Marks the finish line under the middle column of row 0, waits two seconds, then scrolls the
	/// board up while the upper rows are hidden row by row; the ghost is hidden during the move.
	/// </summary>
	IEnumerator SetCageIntroAnimation ( ) {
		GameObject end_line = ( GameObject ) Instantiate( Resources.Load ( "GamePlay/end_line" ));
		// The column index is integer division, e.g. 9 columns put the line under column 4.
		end_line.transform.SetParent ( GamePlay.instance._BlockList[0][GamePlay.instance.TotalColumnCount / 2]._Block.gameObject.transform );
		end_line.transform.localPosition = new Vector3( 0f,-0.35f, -1 );
		yield return new WaitForSeconds ( 2f );
		Transform ghostObj = GamePlay.instance.transform.Find( "Board/_CandyRoot/Ghost(Clone)" );
		if ( ghostObj != null ) {
			ghostObj.gameObject.SetActive( false ); 
		}
		GameObject TempBoard = GamePlayRootPanel.transform.Find ("Board").gameObject;
		end_line.SetActive ( false );
		// Target y is (TotalRowCount - CurrentAddedSpaceRowForCage - 10.3) times the object scale,
		// moved at speed 5; on arrival setBottomBoarder gets the finish line to show it again.
		iTween.MoveTo ( TempBoard.gameObject, iTween.Hash ( "y", ( GamePlay.instance.TotalRowCount - LevelReader.instance.CurrentAddedSpaceRowForCage - 10.3f ) * GamePlay.instance.ObjectBaseScale, "speed", 5, "oncompletetarget", gameObject, "oncomplete", "setBottomBoarder", "oncompleteparams", end_line, "islocal", true, "easeType", iTween.EaseType.linear ) );
		// Runs alongside the scroll so rows vanish while the board is still moving.
		StartCoroutine("setBoardOFF");
	}
	/// <summary>
	/// After half a second hides rows 0 to TotalRowCount - 12, one row every 0.15 seconds; e.g. 20
	/// rows hides rows 0 to 8 over about 1.35 seconds.
	/// </summary>
	IEnumerator setBoardOFF ( ) {
		yield return new WaitForSeconds ( 0.5f );
		for( int i = 0 ; i < GamePlay.instance.TotalRowCount - 11 ; i ++ ) {
			for( int j = 0 ; j < GamePlay.instance.TotalColumnCount ; j ++ ) {
				if ( GamePlay.instance._BlockList [ i ] [ j ]._Block != null ) {
					GamePlay.instance._BlockList [ i ] [ j ]._Block.gameObject.SetActive ( false );
					if( GamePlay.instance._BlockList [ i ] [ j ]._Candy != null ) {
						GamePlay.instance._BlockList [ i ] [ j ]._Candy.SetActive( false );
					}
				}
			}
			yield return new WaitForSeconds ( 0.15f );
		}
	}
	/// <summary>
	/// Called by iTween when the cage scroll ends: lets GamePlay draw the bottom border, then shows
	/// the finish line and the ghost again.
	/// </summary>
	private void setBottomBoarder ( GameObject end_line ) {
		GamePlay.instance.setBottomBoarder ( );
		end_line.gameObject.SetActive ( true );
		Transform ghostObj = GamePlay.instance.transform.Find( "Board/_CandyRoot/Ghost(Clone)" );
		if ( ghostObj != null ) {
			ghostObj.gameObject.SetActive( true ); 
		}
	}
	/// <summary>
	/// Tells GameProcess the size of the playable area of a board, trimming empty bottom rows and
	/// right-hand columns when setProper is true; with setProper false both trims stay 0, and with
	/// a single board nothing is sent.
	/// </summary>
	private void setMaskingForBoard ( int CurrBoard , bool setProper = true) {
		int RowCount = 0;
		int ColumnCount = 0;
		int start = CurrBoard * 9 - 9;
		int limit = start + 9;
		// Single-board levels skip this completely.
		if ( TotalBoard > 1 ) {
			if ( setProper ) {
				// Same bottom-up row count as in CallBoardAnimationAnimation: row start and column
				// 0 are not examined.
				for ( int i = limit - 1; i > start; i-- ) {
					bool _result = true;
					for ( int j = GamePlay.instance.TotalColumnCount - 1; j > 0; j-- ) {
						if ( GamePlay.instance._BlockList [ i ] [ j ]._BlockType != 0 ) {
							_result = false;
							break;
						}
					}
					if ( _result ) {
						RowCount++;
					} else {
						break;
					}
				}
				for ( int j = GamePlay.instance.TotalColumnCount - 1; j > 0; j-- ) {
					bool _result = true;
					for ( int i = limit - 1; i >= start; i-- ) {
						if ( GamePlay.instance._BlockList [ i ] [ j ]._BlockType != 0 ) {
							_result = false;
							break;
						}
					}
					if ( _result ) {
						ColumnCount++;
					} else {
						break;
					}
				}
			}
			// With setProper false this passes the full TotalColumnCount and TotalRowCount.
			GameProcess.instance.CalculatedFirstPoint ( GamePlay.instance.TotalColumnCount - ColumnCount, GamePlay.instance.TotalRowCount - RowCount, 1 );
		}
	}

	/// <summary>
	/// Entry point for the multi-board intro; the cat's start block and position are forwarded
	/// unchanged.
	/// </summary>
	public void CallBoardIntro ( BlockManager StartBlockCandy, Vector3 StartBlockCandyposition ) {
		StartCoroutine ( SetBoardIntroForCatPathAnimation ( StartBlockCandy, StartBlockCandyposition ) );
	}
	/// <summary>
	/// Moves the board parent along the prepared path (or to its single point), drops the cat on
	/// its start block, waits for the move, then finishes in OnBoardAnimationComplete.
	/// </summary>
	public IEnumerator SetBoardIntroForCatPathAnimation ( BlockManager StartBlockCandy, Vector3 StartBlockCandyposition ) {
		// Registers the full board size before the scroll so nothing is trimmed while all boards
		// travel together.
		setMaskingForBoard(TotalBoard, false);
		yield return new WaitForSeconds ( 1f );
		Empty = GameProcess.instance.transform.Find ( "MainBoardPath" ).gameObject;
		// More than one waypoint uses a 6 second iTween path plus the goal path flashes; one
		// waypoint is a plain 2 second move; both start after a 2 second delay.
		if ( PathPointsForBoard.Count > 1 ) {
			iTween.MoveTo ( Empty, iTween.Hash ( "delay", 2f, "path", PathPointsForBoard.ToArray ( ), "time", 6, "easeType", iTween.EaseType.linear ) );
			StartCoroutine ("StartGoalpathAnimation");
			CatAnimationController.instance.DropCatOnBoard ( StartBlockCandy, StartBlockCandyposition, 0f );
			yield return new WaitForSeconds ( 6.5f );
		} else {
			// Index 0 must exist here, so at least one waypoint is expected.
			iTween.MoveTo ( Empty, iTween.Hash ( "delay", 2f, "position", PathPointsForBoard [ 0 ], "time", 2, "easeType", iTween.EaseType.linear ) );
			CatAnimationController.instance.DropCatOnBoard ( StartBlockCandy, StartBlockCandyposition, 0f );
			yield return new WaitForSeconds ( 2.5f );
		}
		StartCoroutine ( OnBoardAnimationComplete ( StartBlockCandy, StartBlockCandyposition ) );
	}

	/// <summary>
	/// After 1.5 seconds flashes each board's goal path cells from the last board back to the
	/// first, enabling the matching Path_ object half-way through each step.
	/// </summary>
	IEnumerator StartGoalpathAnimation ( ) {
		yield return new WaitForSeconds( 1.5f );
		// Copies the nested lists so the Reverse below does not change GamePlay's own list.
		List<List<BlockManager>> goalBlockList = new List<List<BlockManager>> (  );
		GamePlay.instance.NewGoalPathBlockList.ForEach( list => {
			List<BlockManager> blockList = new List<BlockManager> ( );
			list.ForEach( blk => {
				blockList.Add ( blk );
			});
			goalBlockList.Add ( blockList );
		});
		int count = 0;
		goalBlockList.ForEach ( o => {
			count += o.Count;
		} );
		// Reversed so the furthest board's goal path flashes first, matching currentPath counting
		// down from TotalBoard - 1.
		goalBlockList.Reverse ( );
		if(GamePlay.instance.ReachGoalEnabled) {
			// currentPath counts Path_ names down, e.g. three boards give Path_2 then Path_1.
			int currentPath = TotalBoard - 1;
			for ( int i = 0; i < goalBlockList.Count; i++ ) {
				for ( int j = 0; j < goalBlockList[i].Count; j++ ) {
					Transform gPath = goalBlockList [ i ] [ j]._Block.Find ( "goalpath" );
					gPath.Find( "goalpatthFlash" ).GetComponent<OnBoxFlashEffect>().StartAnimation();
				}
				StartCoroutine ( "EnablePathAnimation", currentPath );
				currentPath -- ;
				// Integer division spreads 6 seconds over the paths: three boards wait 3 seconds
				// per step, but five boards wait 1 second because 6/4 truncates.
				yield return new WaitForSeconds( 6 / ( TotalBoard - 1 ) );
			}
			yield return new WaitForSeconds ( 1 );
		}

	}

	/// <summary>
	/// Starts the size animation on the named path after half a step, if that path exists in the
	/// scene.
	/// </summary>
	IEnumerator EnablePathAnimation ( int currentPath ) {
		// Also integer arithmetic, e.g. three boards give 6/2/2 = 1 second and two boards give 3
		// seconds.
		yield return new WaitForSeconds( 6 / (TotalBoard - 1  ) / 2);
		GameObject path = GameObject.Find ( "Path_" + currentPath );
		if( path != null ) {
			path.GetComponent<CatPathSizeSetter>().StartAnimation();
		}
	}

	/// <summary>
	/// Finishes the board intro: applies the trimmed mask for board 1, returns the boards to
	/// GameProcess, reveals the start block and the candies of later boards, and starts gameplay.
	/// </summary>
	IEnumerator OnBoardAnimationComplete ( BlockManager CatBlock, Vector3 CatBlockPosition  ) {
		// check current level is help level of video help
		if ( HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) ) {
			StartCoroutine ( GamePlay.instance.SetGamePlay ( ) );
		}
		// Leaves time for the cat drop before the boards are rearranged.
		yield return new WaitForSeconds ( 1.5f );
		if(TotalBoard > 1) {
			setMaskingForBoard (1, true );
		}
		// removing goalpath path etc.
		Empty.transform.localPosition = new Vector3 ( 0f, -1.2f, 0f ); 
		// Children are listed first because reparenting them changes Empty's child collection.
		List<Transform> childs = new List<Transform> ( );
		foreach ( Transform child in Empty.transform ) {
			childs.Add ( child );
		}
		// Each child goes back under GameProcess at unit scale; boards named Board_ are hidden
		// again so only the main board stays visible.
		childs.ForEach( o => {
			o.SetParent ( GameProcess.instance.transform );
			o.localScale = Vector3.one; 
			if( o.name.Contains("Board_")) {
				o.gameObject.SetActive( false );
			}
		});
		Destroy ( Empty,0.2f);
		// The start block is the bottom-left cell, row TotalRowCount - 1 and column 0.
		BlockManager _Block = GamePlay.instance._BlockList [ ( int ) GamePlay.instance.TotalRowCount - 1 ] [ ( int ) 0 ];
		_Block._Block.Find ( "root" ).gameObject.SetActive ( true );
		GamePlay.instance.callWaveOnStart ( _Block );
		// Candies on block types 9 to 14 stay hidden.
		if ( _Block != null && _Block._Candy != null && _Block._BlockType != 9 && _Block._BlockType != 10 && _Block._BlockType != 11 && _Block._BlockType != 12 && _Block._BlockType != 13 && _Block._BlockType != 14 ) {
			_Block._Candy.gameObject.SetActive ( true );
		}
		// Later boards sit beside the main board under the same parent.
		Transform ParentObj = GameProcess.instance.gameBoard.transform.parent;
		for ( int i = 2; i <= TotalBoard; i++ ) {
			if ( ParentObj.Find ( "Board_" + i ) != null ) {
				// Only the last board shows its candies one by one so block types 9 to 14 stay
				// hidden; the boards between show the whole candy root.
				if ( i == TotalBoard ) {
					Transform children = ParentObj.Find ( "Board_" + i ).Find ( "_CandyRoot" );
					children.gameObject.SetActive ( true );
					foreach ( Transform obj in children ) {
						BlockManager ___Block = GamePlay.instance.GetBlockFromCandy ( obj.gameObject );
						if ( ___Block._BlockType != 9 && ___Block._BlockType != 10 && ___Block._BlockType != 11 && ___Block._BlockType != 12 && ___Block._BlockType != 13 && ___Block._BlockType != 14 )
							obj.gameObject.SetActive ( true );
					}
				} else {
					ParentObj.Find ( "Board_" + i ).Find ( "_CandyRoot" ).gameObject.SetActive ( true );
				}
				foreach ( Transform bg in ParentObj.Find ( "Board_" + i ).Find ( "_BlockRoot" ) ) {
					if ( bg.Find ( "root" ) != null ) {
						bg.Find ( "root" ).gameObject.SetActive ( true );
					}
				}
			}
		}
		// Non-help levels start gameplay only after every board is revealed.
		if ( !HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) ) {
			StartCoroutine ( GamePlay.instance.SetGamePlay ( ) );
		}
	}

	/// <summary>
	/// Chains waypoint moves: each 3 second tween calls this again with the next index, and once
	/// the index reaches the waypoint count the children are returned to GameProcess and the parent
	/// is destroyed 0.2 seconds later.
	/// </summary>
	void AnimationToPath ( int index ) {
		// E.g. with 3 waypoints indexes 0, 1 and 2 move the parent and index 3 cleans up.
		if ( index < PathPointsForBoard.Count ) {
			iTween.MoveTo ( Empty, iTween.Hash ( "x", PathPointsForBoard [ index ].x, "y", PathPointsForBoard [ index ].y, "time", 3f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "AnimationToPath", "oncompleteparams", index + 1 ) );
		} else {
			List<Transform> childs = new List<Transform> ( );
			foreach ( Transform child in Empty.transform ) {
				childs.Add ( child );
			}
			childs.ForEach ( o => {
				o.SetParent ( GameProcess.instance.transform );
			} );
			Destroy ( Empty, 0.2f );
		}
	}

	/// <summary>
	/// Shows the level's character and starts the objective intro: boss levels get a boss plus the
	/// rabbit-cat, rabbit and gumball levels a rabbit, quest mode a boss and the caged rabbit-cat,
	/// and all others the fairy; help levels then go straight to the tutorial, others show the
	/// objective popup.
	/// </summary>
	public void ShowGameObjective ( ) {
		// Puts the top panel back at y 0 in case a previous slide left it elsewhere.
		TopPanel.GetComponent<RectTransform> ( ).anchoredPosition = new Vector3 ( TopPanel.GetComponent<RectTransform> ( ).anchoredPosition.x, 0 ); 
		// Each character starts at (500, -1000, -600), below and right of view, with the clouds
		// shown in front of it.
		if ( thisLevelObjective.Equals ( ObjectiveMode.Boss1 ) ) {
			// Instantiate boss
			BossCharacter = ( GameObject ) Instantiate ( Resources.Load ( "boss1" ) );
			BossCharacter.name = "boss1";
			// set fairy parent to panelRoot
			BossCharacter.transform.SetParent ( TopPanel.transform.Find ( "BossContainer" ) );
			// change scale
			BossCharacter.transform.localScale = Vector3.one * 25;
			// set position
			BossCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 500, -1000, -600 );
			TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).SetAsLastSibling ( );
			SpawnRabbit_catForBossObejctive ( );
		} else if ( thisLevelObjective.Equals ( ObjectiveMode.Boss2 ) ) {
			// Instantiate boss
			BossCharacter = ( GameObject ) Instantiate ( Resources.Load ( "boss2" ) );
			BossCharacter.name = "boss2";
			// set fairy parent to panelRoot
			BossCharacter.transform.SetParent ( TopPanel.transform.Find ( "BossContainer" ) );
			// change scale
			BossCharacter.transform.localScale = Vector3.one * 25;
			// set position
			BossCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 500, -1000, -600 );
			TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).SetAsLastSibling ( );
			SpawnRabbit_catForBossObejctive ( );
		} else if ( thisLevelObjective.Equals ( ObjectiveMode.Boss3 ) ) {
			// Instantiate boss
			BossCharacter = ( GameObject ) Instantiate ( Resources.Load ( "boss3" ) );
			BossCharacter.name = "boss3";
			// set fairy parent to panelRoot
			BossCharacter.transform.SetParent ( TopPanel.transform.Find ( "BossContainer" ) );
			// change scale
			BossCharacter.transform.localScale = Vector3.one * 25;
			// set position
			BossCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 500, -1000, -600 );
			TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).SetAsLastSibling ( );
			SpawnRabbit_catForBossObejctive ( );
		} else if ( thisLevelObjective.Equals ( ObjectiveMode.Rabbit ) || thisLevelObjective.Equals ( ObjectiveMode.Gumball ) ) {
			RabbitCharacter = ( GameObject ) Instantiate ( Resources.Load ( "Rabbit" ) );
			RabbitCharacter.name = "Rabbit";
			// set fairy parent to panelRoot
			RabbitCharacter.transform.SetParent ( TopPanel.transform.Find ( "RabbitContainer" ) );
			// change scale
			RabbitCharacter.transform.localScale = Vector3.one * 27;
			// set position
			RabbitCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 500, -1000, -600 );
			TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).SetAsLastSibling ( );
		} else if ( thisLevelObjective.Equals ( ObjectiveMode.QuestMode ) ) {
			// Instantiate boss
			GameObject questBoss = ( GameObject ) Instantiate ( Resources.Load ( "boss3" ) );
			questBoss.name = "boss3";
			// set fairy parent to panelRoot
			questBoss.transform.SetParent ( TopPanel.transform.Find ( "BossContainer" ) );
			// change scale
			questBoss.transform.localScale = Vector3.one * 25;
			// set position
			questBoss.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 500, -1000, -600 );
			TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( true );
			TopPanel.transform.Find ( "cloudFront" ).SetAsLastSibling ( );
			IsCageMode = true;
			SpawnFairyForBossObjective ( );
		} else {
			TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( false );
			TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( false );
			// Instantiate Fairy
			FairyCharacter = ( GameObject ) Instantiate ( Resources.Load ( "Fairy" ) );
			FairyCharacter.name = "Fairy";
			// set fairy parent to panelRoot
			FairyCharacter.transform.SetParent ( TopPanel.transform );
			// change scale
			FairyCharacter.transform.localScale = Vector3.one * 15;
			// set position
			FairyCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 500, -1000, -600 );
		}
		// The on-fire container is hidden only in cage mode.
		if(IsCageMode) {
			onFireContainer.gameObject.SetActive ( false );
		} else {

			onFireContainer.gameObject.SetActive ( true );
		}
		// Clears any drag or touch left from the previous screen.
		GamePlayInput.instance.resetInputData ( );
		// Input stays blocked for 4 seconds while the intro plays.
		Singleton<InputController>.Instance.DisableInputForDelay ( 4f );
		// Help levels skip the objective popup, reveal the board contents and bring in the panels
		// after only 0.5 seconds.
		if(HelpLevelNoList.Contains( UserProfile.CurrentLevel  )) {
			StartCoroutine ( "DisplayHiddenContentsForGoalPath" );
			StartCoroutine ( "RemoveGameObjectiveAnim",true );
		} else {
			LevelObjectivePrefabContainer levelObjectivePrefabContainer = ( LevelObjectivePrefabContainer ) Resources.Load ( "Scriptables/LevelObjectivePrefabContainer" );
			if ( levelObjectivePrefabContainer != null ) {
				// The objective screen name ends in the objective value as two digits, e.g.
				// objective 7 loads "Level-Objective-07".
				Go_Level_Objective = levelObjectivePrefabContainer.SpawnUIScreen ( "Level-Objective-" + ( ( int ) thisLevelObjective ).ToString ( "00" ), false );
				RectTransform _rectTransform = Go_Level_Objective.GetComponent<RectTransform>();
				// Stretches the popup across the full width at mid height, with zero size delta
				// and position so it fills that band.
				_rectTransform.anchorMin = new Vector2( 0, .5f );
				_rectTransform.anchorMax = new Vector2( 1, .5f );
				Go_Level_Objective.GetComponent<RectTransform> ( ).sizeDelta = new Vector2( 0, 0 );
				Go_Level_Objective.GetComponent<RectTransform> ( ).anchoredPosition = Vector2.zero;
				// At 3.3 seconds the landscape board is moved back to its play position.
				Invoke ( "gameplaystartValue", 3.3f );
				StartCoroutine ( "objContainerMoveDown" );
				StartCoroutine ( "RemoveGameObjectiveAnim", false );
			}
			levelObjectivePrefabContainer = null;
			// The first butterfly is scheduled 15 seconds into the level.
			StartCoroutine ( "SetButterFly", true );
		}
	}

	/// <summary>
	/// Brings the objective icons and panels back, sets up the stick bar in quest mode or hides it
	/// otherwise, and one second later closes the top UI screen through the back button handler.
	/// </summary>
	public void OnObjectiveRemoved () {
		StartCoroutine ( "EnableObjective" );
		ShowObjectivePanel ( 0.2f );
		if ( LevelReader.instance.CheckQuestMode ) {
			InitStickBar ( 0.3f );
		} else {
			StickBarContainer.gameObject.SetActive ( false );
		}
		// RemoveGameObjective pops the top screen from the StackManager.
		Invoke ( "RemoveGameObjective", 1f );
	}


	/// <summary>
	/// Plays the drop sound, waits 3.6 seconds for the objective popup, optionally shows the
	/// tutorial hand on a fixed match, then restarts the match hint if input is enabled.
	/// </summary>
	IEnumerator objContainerMoveDown ( ) {
		if(AudioManager.isSoundEnabled) {
			GetComponent<AudioSource> ( ).PlayOneShot ( GamePlaySounds.instance.objPopUpGoDown );
		}
		// Waits out the objective popup before any hint appears.
		yield return new WaitForSeconds(3.6f );
		bool BlackBgHelpMatchHintFlag = false;
		// Level 2, or level 4 under level sequence 2, shows the hand hint; these are the two
		// levels that swap help in OnEnable.
		if ( UserProfile.CurrentLevel == 2 || ( UserProfile.GetLevelSequence ( ) == 2 && UserProfile.CurrentLevel == 4 ) ) {
			BlackBgHelpMatchHintFlag = true;
			List<BlockManager> BlackBgHelpMatchHintList = new List<BlockManager> ( );
			// The hint covers eight fixed cells: row 0 columns 1 to 3, then column 3 rows 1 to 5.
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 0 ][ 1 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 0 ][ 2 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 0 ][ 3 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 1 ][ 3 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 2 ][ 3 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 3 ][ 3 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 4 ][ 3 ] );
			BlackBgHelpMatchHintList.Add ( GamePlay.instance._BlockList [ 5 ][ 3 ] );
			// The hint overlay is parented beside the top panel at z 0, with its own black
			// background turned off.
			MatchIndicator.instance.BlackBgHelpMatchHint = Instantiate<GameObject> ( PrefabBlackBgHelp );
			MatchIndicator.instance.BlackBgHelpMatchHint.name = "BlackBgHelpMatchHint";
			MatchIndicator.instance.BlackBgHelpMatchHint.transform.SetParent( TopPanel.transform.parent );
			MatchIndicator.instance.BlackBgHelpMatchHint.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3( MatchIndicator.instance.BlackBgHelpMatchHint.GetComponent<RectTransform> ( ).anchoredPosition.x, MatchIndicator.instance.BlackBgHelpMatchHint.GetComponent<RectTransform> ( ).anchoredPosition.y, 0 );
			MatchIndicator.instance.BlackBgHelpMatchHint.transform.Find ( "BlackBg" ).gameObject.SetActive ( false );
			yield return new WaitForSeconds( 0.2f );
			StartCoroutine ( BlackBgHelp.instance.HandAnim ( BlackBgHelpMatchHintList ) );
		}
		// One more second before deciding about the regular hint.
		yield return new WaitForSeconds ( 1 );
		// The regular hint restarts only when input is enabled; StopHint is skipped when the
		// tutorial hand was just shown.
		if ( InputController.canInput ) {
			if(!BlackBgHelpMatchHintFlag) {
				MatchIndicator.instance.StopHint (  );
			}
			BlackBgHelpMatchHintFlag = false;
			MatchIndicator.instance.StartHint ( );
		}
	}

	/// <summary>
	/// Hides every active objective icon and count until EnableObjective shows them, empties the
	/// on-fire bar, and picks the bear icon when the level has a boss or the normal icon otherwise.
	/// </summary>
	public void ObjectiveRootAnim ( ) {
		foreach(Transform child in ObjectiveRoot) {
			if ( child.gameObject.activeSelf ) {
				child.Find ( "img-objective" ).gameObject.SetActive ( false );
				child.Find ( "txt-Count" ).gameObject.SetActive ( false );
			}
		}
		GamePlayInput.instance.dragging = false;
		Transform _bar = onFireContainer.Find ( "Onfire-Bar" );
		_bar.Find ( "barfill" ).GetComponent<Image> ( ).fillAmount = 0;
		onFireContainer.Find ( "boss_onfire0" ).gameObject.SetActive ( false );
		onFireContainer.Find ( "boss_onfire1" ).gameObject.SetActive ( false );
		// A totalBoss above zero switches the on-fire icon to the bear image.
		if ( GamePlay.instance.totalBoss > 0 ) {
			onFireContainer.Find ( "img-icon" ).gameObject.SetActive ( false );
			onFireContainer.Find ( "img-bear" ).gameObject.SetActive ( true );
		} else {
			onFireContainer.Find ( "img-icon" ).gameObject.SetActive ( true );
			onFireContainer.Find ( "img-bear" ).gameObject.SetActive ( false );
		}
	}
	/// <summary>
	/// Restores input and marks the game unpaused in one step.
	/// </summary>
	void EnableTouch ( ) {
		Singleton<InputController>.Instance.EnableInput();
		isGamePaused = false;
	}

	/// <summary>
	/// After the popup has been on screen (0.5 seconds on help levels, 2.5 seconds otherwise)
	/// restores the objective icons, slides in the power panel, on-fire button and objective panel,
	/// and sets up the stick bar in quest mode.
	/// </summary>
	IEnumerator RemoveGameObjectiveAnim ( bool isHelpLevel = false ) {
		if(isHelpLevel) {
			yield return new WaitForSeconds ( 0.5f );
		} else {
			yield return new WaitForSeconds ( 2.5f );
		}
		// Started by name so it runs as a coroutine that can wait for the video help.
		StartCoroutine ( "EnableObjective" );
		InitPowerPanel ( 0.3f );
		InitOnFireButton ( 0.3f );
		if(isHelpLevel) {
			ShowObjectivePanel ( 0.5f );
		} else {
			ShowObjectivePanel ( 0.2f );
		}
		if ( LevelReader.instance.CheckQuestMode ) {
			InitStickBar ( 0.3f );
		} else {
			StickBarContainer.gameObject.SetActive ( false );
		}
		yield return new WaitForSeconds ( 0.1f );
		// Clears the reference once the popup is no longer needed.
		Go_Level_Objective = null;

	}

	/// <summary>
	/// Both helpers set the scale to 1.3 on x and y, and on z through the Vector2 to Vector3
	/// conversion, ignoring null objects.
	/// </summary>
	void resetScale ( GameObject go ) {
		if ( go != null ) {
			go.transform.localScale = new Vector2 ( 1.30f, 1.30f );
		}
	}

	void resetScale1 ( GameObject go ) {
		if ( go != null ) {
			go.transform.localScale = new Vector2 ( 1.30f, 1.30f );
		}
	}

	/// <summary>
	/// When a decorative collect arrives, shows the objective icons again (counts only when bossNo
	/// is 0) and destroys the small flying candy.
	/// </summary>
	void decorativeCollect ( collectCandyComplete ccc ) {
		foreach ( Transform child in ObjectiveRoot ) {
			if ( child.gameObject.activeSelf ) {
				child.Find ( "img-objective" ).gameObject.SetActive ( true );
				if ( GamePlay.instance.bossNo == 0 )
					child.Find ( "txt-Count" ).gameObject.SetActive ( true );
			}
		}
		// remove candycollect object on decorative collect
		Destroy ( ccc.candySmall );
	}

	/// <summary>
	/// Waits while the video help is open, then makes each active objective icon visible at full
	/// opacity and shows its count when bossNo is 0.
	/// </summary>
	IEnumerator EnableObjective ( ) {
		// Only waits when help is flagged on screen and the video help object is active.
		if ( isHelpOnScreen && videoHelp.activeInHierarchy ) {
			yield return new WaitUntil ( () => !videoHelp.activeInHierarchy );
		}
		foreach ( Transform child in ObjectiveRoot ) {
			if ( child.gameObject.activeSelf ) {
				child.Find ( "img-objective" ).gameObject.SetActive ( true );
				if ( child.Find ( "img-objective" ).GetComponent<Image> ( ) != null ) {
					child.Find ( "img-objective" ).GetComponent<Image> ( ).color = new Color( 1, 1, 1, 1 );
				}
				// Boss levels keep the count text hidden.
				if ( GamePlay.instance.bossNo == 0 )
					child.Find ( "txt-Count" ).gameObject.SetActive ( true );
			}
		}
	}

	/// <summary>
	/// Uses the back-button path of the StackManager to close the top screen.
	/// </summary>
	void RemoveGameObjective ( ) {
		Singleton<StackManager>.Instance.OnBackButtonPressed( true );
	}

	/// <summary>
	/// Shows the power panel after half a second unless GamePlay marks a help level.
	/// </summary>
	void ShowPanel ( ) {
		if ( !GamePlay.instance.helpLevel )
			ShowPowerPanel ( 0.5f );
	}

	/// <summary>
	/// Slides the score container and, outside quest mode, the objective root's parent to (0, 0)
	/// over half a second after the delay, and moves the pause button in with the same delay.
	/// </summary>
	void ShowObjectivePanel ( float Delay ) {
		ScoreContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.5f ).SetDelay ( Delay );
		// Quest mode leaves the objective panel where it is.
		if ( !LevelReader.instance.CheckQuestMode ) {
			ObjectiveRoot.parent.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.5f ).SetDelay ( Delay );
		}

		btnPause.GetComponent<PauseButton> ( ).MovePosition ( Delay );
	}

	/// <summary>
	/// Slides the score container to (-150, 150) and, outside quest mode, the objective panel to
	/// (150, 150) over 0.3 seconds, and returns the pause button.
	/// </summary>
	void HideObjectivePanel ( ) {
		ScoreContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( -150, 150 ), 0.3f );
		if ( !LevelReader.instance.CheckQuestMode ) {
			ObjectiveRoot.parent.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 150, 150 ), 0.3f );
		}
		btnPause.GetComponent<PauseButton> ( ).ResetPosition ( );
	}

	/// <summary>
	/// In landscape puts the board back at (0, -1.2) unless both the reach-goal and multi-goal
	/// modes are on.
	/// </summary>
	private void gameplaystartValue ( ) {
		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			// The board is moved when either mode is off.
			if ( !GamePlay.instance.ReachGoalEnabled || !GamePlay.instance.MultiGoalEnable ) {
				GameObject _BoardObject = GamePlayRootPanel.transform.Find ( "Board" ).gameObject;
				if ( _BoardObject != null ) {
					_BoardObject.transform.localPosition = new Vector3 ( 0f, -1.2f, 0 );
				}
			}
		}
	}
	/// <summary>
	/// Shows or locks each of the four power buttons; a missing or 0 PlayerPrefs status means
	/// locked, so only the lock icon is visible.
	/// </summary>
	public void setPowerStatus ()
	{
		for (int i = 1; i <= 4; i++) {
			// _val is true for locked powers, the default for a new player.
			bool _val = PlayerPrefs.GetInt ("Power_" + (i) + "_Status", 0) == 0 ? true : false;
			Transform _powerButton = PowerPanel.transform.Find ( "Power-" + i );
			_powerButton.Find ( "power-count-bg" ).gameObject.SetActive ( !_val );
			_powerButton.Find ( "power-count-plus" ).gameObject.SetActive ( !_val );
			_powerButton.Find ( "power-img" ).gameObject.SetActive ( !_val );
			_powerButton.Find ( "btn-power" ).gameObject.SetActive ( !_val );
			_powerButton.Find ( "power-lock" ).gameObject.SetActive ( _val );
		}
	}

	/// <summary>
	/// Only indexes 1 to 4 reach setGamePowerTextCount, and only while isGamePlay is true; indexes
	/// 5 to 10 do nothing.
	/// </summary>
	public void SetPowerCounts ()
	{
		for (int i = 1; i <= 10 ; i++) {
			if ( instance != null && isGamePlay ) {
				if ( i < 5 ) {
					Debug.Log ( "SetPowerCountCalled" );
					setGamePowerTextCount ( i );
				}
			}
		}
	}

	/// <summary>
	/// Writes the owned count of one power onto its button; for an unlocked power a count of 0
	/// shows the plus sign instead of the count badge.
	/// </summary>
	public void setGamePowerTextCount ( int powerId ) {
		int _i;
		_i = UserProfile.instance.GetPowerCount ( powerId );
		Transform _powerButton = PowerPanel.transform.Find ( "Power-" + ( powerId ) );
		Transform _powerCount = _powerButton.Find ( "power-count-bg" );
		Transform _powerPlusSign = _powerButton.Find ( "power-count-plus" );
		bool _val = PlayerPrefs.GetInt ( "Power_" + ( powerId ) + "_Status", 0 ) == 0 ? true : false;
		if ( !_val ) {
			// E.g. 0 owned shows the plus sign, 3 owned shows the badge with "3".
			if ( _i == 0 ) {
				_powerPlusSign.gameObject.SetActive ( true );
				_powerCount.gameObject.SetActive ( false );
			} else {
				_powerPlusSign.gameObject.SetActive ( false );
				_powerCount.gameObject.SetActive ( true );
			}
		}
		// The text is updated even for locked powers, so it is current once they unlock.
		_powerCount.Find ( "count" ).GetComponent<Text> ( ).text = _i.ToString ( );
	}

	/// <summary>
	/// Handles the end of a rescue once per rescue: success brings the power panel back and counts
	/// the rescue, failure ends a cage level through the ghost block or fails a normal level after
	/// 0.4 seconds.
	/// </summary>
	public void OnGameRescueFinished ( bool rescueStatus ) {
		// isRescueDone blocks repeated results until another class clears it.
		if ( !isRescueDone ) {
			// Pairs with the lock in OpenRescueScreen.
			Invoke ( "UnlockOrietation", 2f );
			if ( rescueStatus ) {
				ShowPowerPanel ( 0.4f );
				// The per-level rescue count stops increasing at 6.
				if ( GamePlay.instance.RescueUseCountInLevel < 6 ) {
					GamePlay.instance.RescueUseCountInLevel = GamePlay.instance.RescueUseCountInLevel + 1;
				}
			} else {
				// In cage mode a failed rescue uses the ghost's block as the end point of the cage
				// sequence.
				if ( IsCageMode ) {
					BlockManager block = GamePlay.instance.GetGhost.ghost;
					CallCageModeLevelComplete ( block );
				} else
					Invoke ( "OnLevelFail" ,0.4f);
			}
			isRescueDone = true;
		}
	}

	/// <summary>
	/// Invoked by name from OnGameRescueFinished.
	/// </summary>
	void UnlockOrietation ( ) {
		Singleton<OrientationDetector>.Instance.UnlockOrientation ( );
	}

	/// <summary>
	/// Slides the power panel in from off screen after the delay, but only on non-help levels, when
	/// the help is complete, or on levels 7 and 17 even though they are help levels.
	/// </summary>
	public void InitPowerPanel ( float Delay, bool HelpLevelcomplete = false ) {
		PowerPanel.transform.localScale = Vector3.one;
		if ( !HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) || HelpLevelcomplete || UserProfile.CurrentLevel == 7 || UserProfile.CurrentLevel == 17 ) {
			// Landscape starts it at (150, 0) and portrait at (0, -200); in any other orientation
			// the panel keeps its position.
			if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
				PowerPanel.GetComponent<RectTransform> ( ).anchoredPosition = new Vector2 ( 150, 0 );
				PowerPanel.transform.localScale = Vector3.one;
				PowerPanel.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
			} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
				PowerPanel.GetComponent<RectTransform> ( ).anchoredPosition = new Vector2 ( 0, -200 );
				PowerPanel.transform.localScale = Vector3.one;
				PowerPanel.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
			}
		}
	}
	/// <summary>
	/// Shows the quest stick bar empty at "0 %" with the indicator at the origin, and raises the
	/// score container to sorting order 8 so it draws over the stick bar area.
	/// </summary>
	public void InitStickBar (float Delay ) {
		StickBarContainer.gameObject.SetActive ( true );
		StickBarContainer.Find ( "Stick-Bar" ).Find ( "barfill" ).GetComponent<Image> ( ).fillAmount = 0;
		StickBarContainer.Find ( "Stick-Bar" ).Find ( "Text" ).GetComponent<Text> ( ).text = 0 + " %";
		StickBarContainer.Find ( "Stick-Bar" ).Find ( "StickIndicator" ).GetComponent<RectTransform> ( ).anchoredPosition = new Vector3( 0f, 0f, 0f );
		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			StickBarContainer.GetComponent<RectTransform> ( ).anchoredPosition = new Vector2 ( 0, -150 );
			StickBarContainer.transform.localScale = Vector3.one;
		} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
			StickBarContainer.GetComponent<RectTransform> ( ).anchoredPosition = new Vector2 ( 0, -150 );
			StickBarContainer.transform.localScale = Vector3.one;
		}
		// CallCageStarAnimation switches this sorting override back off.
		ScoreContainer.GetComponent<Canvas>().overrideSorting = true;
		ScoreContainer.GetComponent<Canvas>().sortingOrder = 8;
	}

	/// <summary>
	/// Same slide-in as the power panel but from the other side, skipped in cage mode and on help
	/// levels until the help is complete.
	/// </summary>
	public void InitOnFireButton ( float Delay, bool HelpLevelcomplete = false ) {
		if ( !IsCageMode ) {
			if ( !HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) || HelpLevelcomplete ) {
				if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
					onFireContainer.GetComponent<RectTransform> ( ).anchoredPosition = new Vector2 ( -150f, 0f );
					onFireContainer.transform.localScale = Vector3.one;
					onFireContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
				} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
					onFireContainer.GetComponent<RectTransform> ( ).anchoredPosition = new Vector2 ( 0, -200 );
					onFireContainer.transform.localScale = Vector3.one;
					onFireContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
				}
			}
		}
	}

	/// <summary>
	/// Slides the power panel and on-fire button to (0, 0) after the delay; the scale is restored
	/// first because HidePowerPanel can leave it at zero.
	/// </summary>
	public void ShowPowerPanel ( float Delay = 0f, bool isResumedFromPause = false ) {
		PowerPanel.transform.localScale = Vector3.one;
		ShowOnFireButton( Delay );
		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			PowerPanel.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
		} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
			PowerPanel.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
		}

	}

	/// <summary>
	/// Restores the on-fire button outside cage mode; HideOnFireButton shrinks it to zero scale
	/// when hiding.
	/// </summary>
	public void ShowOnFireButton ( float Delay = 0f ) {
		if ( !IsCageMode ) {
			onFireContainer.transform.localScale = Vector3.one;
			if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
				onFireContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
			} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
				onFireContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0, 0 ), 0.3f ).SetDelay ( Delay );
			}
		}
	}

	/// <summary>
	/// Slides the panel off screen and then shrinks it to zero scale, except while
	/// helpSwapPowerStage is not 0 so a power tutorial keeps the panel usable.
	/// </summary>
	public void HidePowerPanel (bool isFromPause = false) {
		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			PowerPanel.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 150f, 0f ), 0.3f ).OnComplete ( ( ) => {
				// The stage is read when the slide finishes, not when the hide starts.
				if(GamePlay.instance.helpSwapPowerStage  == 0) {
					PowerPanel.transform.localScale = Vector3.zero;
				}
			} );
		} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
			PowerPanel.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0f, -200f ), 0.3f ).OnComplete ( ( ) => {
				if(GamePlay.instance.helpSwapPowerStage  == 0) {
					PowerPanel.transform.localScale = Vector3.zero;
				}
			} );
		}
	}

	/// <summary>
	/// Slides the on-fire button off screen and shrinks it to zero scale when the slide ends.
	/// </summary>
	public void HideOnFireButton ( bool isFromPause = false ) {

		if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft ) {
			onFireContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( -150f, 0f ), 0.3f ).OnComplete ( ( ) => {
				onFireContainer.transform.localScale = Vector3.zero;
			} );
		} else if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
			onFireContainer.GetComponent<RectTransform> ( ).DOAnchorPos ( new Vector2 ( 0f, -200f ), 0.3f ).OnComplete ( ( ) => {
				onFireContainer.transform.localScale = Vector3.zero;
			} );
		}
	}

	/// <summary>
	/// Hides the power panel, on-fire button and pause button together.
	/// </summary>
	public void PauseGame ( ) {
		HidePowerPanel(true);
		HideOnFireButton(true);
		HidePauseButton();
	}

	/// <summary>
	/// Blocks input for a second, then brings the panels back if this screen is still active; help
	/// levels rerun the init animations as if the help were complete.
	/// </summary>
	public void ResumeGame ( ) {
		Singleton<InputController>.Instance.DisableInputForDelay(1f );
		if ( gameObject.activeInHierarchy ) {
			// Help levels may never have shown the panels, so they use the Init methods, which set
			// the start positions first.
			if(HelpLevelNoList.Contains( UserProfile.CurrentLevel  )) {
				StartCoroutine ( "EnableObjective" );
				InitPowerPanel ( 0.3f, true );
				InitOnFireButton ( 0.3f, true );
				ShowObjectivePanel ( 0.2f );
			} else {
				ShowPowerPanel ( 0f, false );
				ShowOnFireButton ( 0f );
				ShowObjectivePanel ( 0.2f );
			}
		}
	}

	/// <summary>
	/// Both pause button helpers delegate to PauseButton's own movement.
	/// </summary>
	public void ShowPauseButton ( float delay = 0 ) {
		btnPause.GetComponent<PauseButton> ( ).MovePosition ( delay );
	}

	public void HidePauseButton ( ) {
		btnPause.GetComponent<PauseButton> ( ).ResetPosition ( false );
	}

	/// <summary>
	/// Triggers the power whose number is the last character of the button name, e.g. "Power-3"
	/// triggers the bomb; the help variant runs while helpSwapPowerStage is 1.
	/// </summary>
	public void OnPowerSelected ( Transform powerParent ) {
		// Taps are accepted while input is enabled or during either power tutorial stage, even if
		// input is otherwise off.
		if ( InputController.canInput || GamePlay.instance.helpSwapPowerStage == 1 || GamePlay.instance.helpCountPowerStage == 1 ) {
			string value = powerParent.name;
			int powerId = 0;
			// A name whose last character is not a digit skips the switch but still blocks input
			// and plays the press animation.
			bool isConvertableToInt = int.TryParse ( value.Substring ( value.Length - 1, 1 ), out powerId );
			if ( isConvertableToInt ) {
				if ( AudioManager.isSoundEnabled ) {
					Singleton<GameUIController>.Instance.transform.audioSource ( ).Play ( );
				}
				switch ( powerId ) {
					case 1: {
						if(GamePlay.instance.helpSwapPowerStage == 1 ) {
							GameProcess.instance.TriggerHammerPowerHelp ();
						} else {
							GameProcess.instance.TriggerHammerPower ();
						}
					}
					break;
					case 2: {
						if ( GamePlay.instance.helpSwapPowerStage == 1 ) {
							GameProcess.instance.TriggerSwapPowerForHelp ();
						} else {
							GameProcess.instance.TriggerSwapPower ();
						}
					}
					break;
					case 3: {
						if(GamePlay.instance.helpSwapPowerStage == 1 ) {
							GameProcess.instance.TriggerBombPowerForHelp();
						} else {
							GameProcess.instance.TriggerBombPower ();
						}
					}
					break;
					// Power 4 has no separate help variant.
					case 4: {
						GameProcess.instance.TriggerHorizontalStripe ();
					}
					break;
				}
			}
			// Half a second of blocked input stops a second tap triggering another power
			// mid-animation.
			Singleton<InputController>.Instance.DisableInputForDelay ( 0.5f );
			if ( powerParent.GetComponent<Animator> ( ) ) {
				powerParent.GetComponent<Animator> ( ).SetTrigger ( "Pressed" );
			}
		}
	}

	/// <summary>
	/// Closes the pause screen first so the quit confirmation replaces it rather than stacking on
	/// top.
	/// </summary>
	public void OnQuitButtonPressed () {
		Singleton<StackManager>.Instance.OnBackButtonPressed( true ); // Removing Pause screen
		Singleton<StackManager>.Instance.SpawnUIScreen ( "QuitConfirm-Level", false, 0.7f );
	}

	/// <summary>
	/// In cage mode quitting ends through the cage sequence without unlocking the fairy; otherwise
	/// the level fails after the given delay.
	/// </summary>
	public void OnLevelQuit ( float delay ) {
		if ( IsCageMode ) {
			BlockManager block = GamePlay.instance.GetGhost.ghost;
			CallCageModeLevelComplete ( block, false );
		} else
			Invoke ( "OnLevelFail", delay );
	}

	public void SetGameMode ( GameModeType type ) {

	}

	/// <summary>
	/// Shows moveCount - 1 clamped at 0, sets the afraid poses and the warning animation for the
	/// last moves, and hides the power and pause controls once 0 moves remain.
	/// </summary>
	public void updateMovesCountText ( bool doHighLight = false ) {
		// E.g. moveCount 4 shows 3, and moveCount 0 or -1 shows 0.
		int _movesCount = moveCount - 1 >= 0 ? moveCount - 1 : 0;
		// One to three moves left puts the fairy in its afraid pose; the rabbit and cat only
		// switch at exactly 3 so their pose starts once.
		if ( _movesCount <= 3 && _movesCount > 0 ) {
			if ( FairyAnimationController.instance != null && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete  ) {
				FairyAnimationController.instance.FairyAfraidPose ();
			}
			if ( RabbitAnimationController.instance != null && _movesCount == 3 && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				RabbitAnimationController.instance.RabbitAfraidPose ( true );
			}
			if ( CatAnimationController.instance != null && _movesCount == 3 && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				CatAnimationController.instance.CatAfraidPose ( true );
			}
			if ( txtMoves.gameObject.activeInHierarchy ) {
				txtMoves.gameObject.GetComponent<Animator> ( ).SetBool ( "RemainingMove", true );
			}
		} else if ( _movesCount == 0 ) {
			if ( RabbitAnimationController.instance != null && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				RabbitAnimationController.instance.RabbitAfraidPose ( false );
			}
			if ( CatAnimationController.instance != null && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				CatAnimationController.instance.CatAfraidPose ( false );
			}
			if ( txtMoves.gameObject.activeInHierarchy ) {
				txtMoves.gameObject.GetComponent<Animator> ( ).SetBool ( "RemainingMove", false );
			}
		}
		txtMoves.text =_movesCount.ToString();
		// The text just written is read back, so this tests the displayed value 0.
		if(int.Parse(txtMoves.text) == 0)
		{
			HidePowerPanel(false);
			HidePauseButton();
		}
	}

	/// <summary>
	/// Same display rules with the count passed in directly, clamped at 0, but it does not hide the
	/// power panel or pause button at 0.
	/// </summary>
	public void updateMovesCountText ( int MovesCount, bool doHighLight = false ) {
		MovesCount = MovesCount >= 0 ? MovesCount : 0;
		if ( MovesCount <= 3 && MovesCount > 0 ) {
			if ( FairyAnimationController.instance != null && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete  ) {
				FairyAnimationController.instance.FairyAfraidPose ();
			}
			if ( RabbitAnimationController.instance != null && MovesCount == 3 && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				RabbitAnimationController.instance.RabbitAfraidPose ( true );
			}
			if ( CatAnimationController.instance != null && MovesCount == 3 && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				CatAnimationController.instance.CatAfraidPose ( true );
			}
			if ( txtMoves.gameObject.activeInHierarchy ) {
				txtMoves.gameObject.GetComponent<Animator> ( ).SetBool ( "RemainingMove", true );
			}
		} else if ( MovesCount == 0 ) {
			if ( RabbitAnimationController.instance != null && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				RabbitAnimationController.instance.RabbitAfraidPose ( false );
			}
			if ( CatAnimationController.instance != null && !GamePlay.instance.gameOver && !GamePlay.instance.gameComplete ) {
				CatAnimationController.instance.CatAfraidPose ( false );
			}
			if ( txtMoves.gameObject.activeInHierarchy ) {
				txtMoves.gameObject.GetComponent<Animator> ( ).SetBool ( "RemainingMove", false );
			}
		}
		txtMoves.text =MovesCount.ToString();
	}

	/// <summary>
	/// Tears down the level: stops the warning animation, destroys the spawned characters, clears
	/// board data and butterflies, resets the star bar and moves text, and removes the gameplay
	/// components from the root panel.
	/// </summary>
	public void ResetLevel () {
		if ( txtMoves.gameObject.activeInHierarchy ) {
			txtMoves.gameObject.GetComponent<Animator> ( ).SetBool ( "RemainingMove", false );
		}
		if ( FairyCharacter != null ) {
			Destroy ( FairyCharacter );
		}
		if ( RabbitCharacter != null ) {
			Destroy ( RabbitCharacter );
		}
		if ( CatCharacter != null ) {
			Destroy ( CatCharacter );
		}
		if ( Rabbit_Cat_Character != null ) {
			Destroy ( Rabbit_Cat_Character );
		}
		// Null entries are skipped; the list keeps its entries after the fish are destroyed.
		if ( FishCharacter.Count > 0 ) {
			foreach ( GameObject fish in FishCharacter ) {
				if ( fish != null ) {
					Destroy ( fish );
				}
			}
		}
		// The clouds and the parrot are only cleared on levels that spawned a boss.
		if ( BossCharacter != null ) {
			if ( TopPanel.transform.Find ( "cloudBack" ) != null ) {
				TopPanel.transform.Find ( "cloudBack" ).gameObject.SetActive ( false );
				TopPanel.transform.Find ( "cloudFront" ).gameObject.SetActive ( false );
			}
			Destroy ( BossCharacter );
			if ( ParrotCharacter != null ) {
				Destroy ( ParrotCharacter );
			}
		}
		// Cage mode also removes the cage object from the top panel.
		if (IsCageMode) {
			Transform _cageObj = TopPanel.transform.Find ( "cage" ); 
			if (_cageObj != null) {
				Destroy ( _cageObj.gameObject );
			}
		}
		// Runs while GameProcess still exists; its component is destroyed only at the end of this
		// method.
		GameProcess.instance.RemoveBoardData ();
		// The butterflies fly to the board's blocks, which are gone now.
		StopCoroutine ( "SetButterFly" );
		DestroyButterflies ( );
		TopPanel.SetActive ( true );
		if ( TopPanel.transform.Find ( "bossObj" ) != null ) {
			Destroy ( TopPanel.transform.Find ( "bossObj" ).gameObject );
		}
		Transform starBar = ScoreContainer.Find ( "Star-Bar" );
		starBar.Find ( "barfill" ).GetComponent<Image> ( ).fillAmount = 0;
		starBar.Find ( "barfill" ).GetComponent<Image> ( ).fillAmount = 0;
		starBar.Find ( "star-panel-1" ).gameObject.SetActive ( true );
		starBar.Find ( "star-panel-2" ).gameObject.SetActive ( true );
		starBar.Find ( "star-panel-3" ).gameObject.SetActive ( true );
		starBar.Find ( "star-panel-1/star-enable" ).gameObject.SetActive ( false );
		starBar.Find ( "star-panel-2/star-enable" ).gameObject.SetActive ( false );
		starBar.Find ( "star-panel-3/star-enable" ).gameObject.SetActive ( false );
		txtMoves.setText( string.Empty );
		// Removes the match indicator, GamePlay and GameProcess components; Unity completes these
		// destroys at the end of the frame.
		Destroy ( GamePlayRootPanel.GetComponent<MatchIndicator> ( ) );
		Destroy ( GamePlayRootPanel.GetComponent<GamePlay> ( ) );
		Destroy ( GamePlayRootPanel.GetComponent<GameProcess> ( ) );
	}

	/// <summary>
	/// Used on help levels: starts gameplay, shows the first goal-path candy, flashes the first
	/// board's goal path twice, then reveals the bottom-left start block and its candy.
	/// </summary>
	public IEnumerator DisplayHiddenContentsForGoalPath ( ) {
		if ( HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) ) {
			StartCoroutine ( GamePlay.instance.SetGamePlay ( ) );
		}
		if ( GamePlay.instance.ReachGoalEnabled ) {
			// The candy shown is the first cell of the current board's goal path.
			GamePlay.instance.NewGoalPathBlockList[CurrentBoard-1][0]._Candy.gameObject.SetActive ( true );
		}
		// The 1.5 second wait is skipped when the on-fire help was shown, since InitGameplay
		// already waited for it.
		if(!onFireHelpViewFlagCall ) {
			yield return new WaitForSeconds( 1.5f );
		}
		// The two flash passes are identical, each with a 0.4 second delay, giving a double blink.
		if ( GamePlay.instance.ReachGoalEnabled ) {
			foreach ( BlockManager block in GamePlay.instance.NewGoalPathBlockList [ 0 ] ) {
				Transform gPath = block._Block.Find ( "goalpath" );
				gPath.Find( "goalpatthFlash" ).GetComponent<OnBoxFlashEffect>().Delay = 0.4f;
				gPath.Find ( "goalpatthFlash" ).GetComponent<OnBoxFlashEffect> ( ).StartAnimation ( );
			}
			yield return new WaitForSeconds ( 1f );
		}
		if ( GamePlay.instance.ReachGoalEnabled ) {
			foreach ( BlockManager block in GamePlay.instance.NewGoalPathBlockList [ 0 ] ) {
				Transform gPath = block._Block.Find ( "goalpath" );
				gPath.Find ( "goalpatthFlash" ).GetComponent<OnBoxFlashEffect> ( ).Delay = 0.4f;
				gPath.Find ( "goalpatthFlash" ).GetComponent<OnBoxFlashEffect> ( ).StartAnimation ( );
			}
			yield return new WaitForSeconds ( 0.5f );
		}
		BlockManager _Block = GamePlay.instance._BlockList [ ( int ) GamePlay.instance.TotalRowCount - 1 ] [ ( int ) 0 ];
		_Block._Block.Find ( "root" ).gameObject.SetActive ( true );
		// The start block's root Animator and CandyEffect are destroyed so it stays still for the
		// tutorial.
		Destroy ( _Block._Block.Find ( "root" ).GetComponent<Animator>());
		Destroy ( _Block._Block.Find ( "root" ).GetComponent<CandyEffect>());
		GamePlay.instance.callWaveOnStart ( _Block );
		// Candies whose block type is listed in BlockCandyNoDisplay stay hidden.
		if ( _Block != null && _Block._Candy != null && !GamePlay.instance.BlockCandyNoDisplay.Contains ( _Block._BlockType ) ) {
			_Block._Candy.gameObject.SetActive ( true );
		}
		// HELP
		if ( !HelpLevelNoList.Contains ( UserProfile.CurrentLevel ) ) {
			StartCoroutine ( GamePlay.instance.SetGamePlay ( ) );
		}
	}

	/// <summary>
	/// Stored here and read by ShowGameObjective and the rescue screen names.
	/// </summary>
	public void SetObjectiveMode ( ObjectiveMode type ) {
		thisLevelObjective = type;
	}

	public void ClosePausedScreen () {

	}

	/// <summary>
	/// Turns off pause and plays the cage-mode ending; IsFairyUnlocked chooses the win or the loss
	/// sequence.
	/// </summary>
	public void CallCageModeLevelComplete ( BlockManager stickBlock, bool IsFairyUnlocked = false ) {
		btnPause.GetComponent<PauseButton> ( ).isPauseButtonActivated = false;
		StartCoroutine ( CallCageStarAnimation ( stickBlock, IsFairyUnlocked ) );
	}

	/// <summary>
	/// Plays the cage-mode ending: a win saves the result, flies a star stick to the cage lock,
	/// frees the fairy and opens a reward portal; a loss brings the fairy to the board, blasts the
	/// cage, saves a zero result and shows the DailyRewardFailed screen.
	/// </summary>
	IEnumerator CallCageStarAnimation ( BlockManager _block = null, bool FairyUnlocked = false ) {
		// Undoes the sorting override that InitStickBar set on the score container.
		ScoreContainer.GetComponent<Canvas> ().overrideSorting = false;
		ScoreContainer.GetComponent<Canvas> ().sortingOrder = 0;
		Transform stickContainer = transform.Find ( "Canvas/StickBar-Container" );
		stickContainer.gameObject.SetActive ( false );
		stickContainer.localScale = new Vector3( 0f, 0f, 1f );
		// Pauses and locks input and orientation so nothing interrupts the ending.
		isGamePaused = true;
		Singleton<InputController>.Instance.DisableInput( );
		Singleton<OrientationDetector>.Instance.LockOrientation ();
		
		// Win branch.
		if ( FairyUnlocked ) {
			// The win result is saved before the animation starts.
			CageModeLevelResult ( FairyUnlocked );
			GameObject StarStick = ( GameObject ) Instantiate( Resources.Load ( "Prefabs/Gameplay/StarStick" ) );
			StarStick.name = "StarStick";
			GameObject BlackBgDynamic = Instantiate<GameObject> ( PrefabBlackBg );
			BlackBgDynamic.transform.SetParent ( transform );
			BlackBgDynamic.transform.localPosition = new Vector3 ( 0f, 0f, -1.5f );
			if ( !FairyUnlocked ) {
				BlackBgDynamic.GetComponent<SpriteRenderer>().sortingOrder = 3;
			}
			Color _c = BlackBgDynamic.GetComponent<SpriteRenderer> ( ).color;
			_c = new Color(_c.r, _c.g, _c.b, 0.7f);
			BlackBgDynamic.GetComponent<SpriteRenderer> ( ).color = _c;
			iTween.FadeFrom ( BlackBgDynamic, iTween.Hash ( "alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear ) );
			if ( StarStick != null ) {
				StarStick.transform.Find ( "stick/trail" ).GetComponent<TrailRenderer> ().sortingOrder = 4;
				StarStick.transform.SetParent ( TopPanel.transform );
				StarStick.transform.localScale = Vector3.one;
				Vector3 pos;
				// Without a block the stick starts at row 0 in the last column.
				if ( _block == null ) {
					pos = GamePlay.instance._BlockList [ 0 ] [ GamePlay.instance.TotalColumnCount - 1 ]._Block.position;
				} else {
					pos = _block._Block.transform.position;
				}
				pos.z = StarStick.transform.position.z;
				StarStick.transform.position = pos;
				if(GamePlay.instance.Ghost != null ) {
					GamePlay.instance.Ghost.gameObject.SetActive ( false );
				}
				{
					// The stick is pushed to z -650 before flying to the screen centre over 0.6
					// seconds while growing to 2.5 times its size.
					Vector2 anchoredpos = StarStick.GetComponent<RectTransform> ( ).anchoredPosition;
					StarStick.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( anchoredpos.x, anchoredpos.y, -650 );
					StarStick.gameObject.SetActive ( true );
					StarStick.gameObject.AddComponent<SlerpTest13> ( );
					StarStick.gameObject.GetComponent<SlerpTest13> ( ).timeToTravel = 0.6f;
					StarStick.gameObject.GetComponent<SlerpTest13> ( ).startAnimation ( StarStick.transform.position, new Vector3 ( 0f, 0f, StarStick.transform.position.z ) );
					StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.CageStickGenerateSound,0f ));
					gameplayBG.Stop ();
					iTween.ScaleTo ( StarStick, iTween.Hash ( "x", 2.5f, "y", 2.5f, "time", 1.5f ) );
					yield return new WaitForSeconds ( 0.6f );
					StarStick.transform.Find ( "stick" ).Find ( "fairy_diamond_stick_collect" ).gameObject.SetActive ( true );
					yield return new WaitForSeconds ( 1.5f );

					Transform ShockWaveStartPoint = null;
					if ( FairyUnlocked ) {
						StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.CageStickWhooshSound,0f ));
						StarStick.gameObject.GetComponent<SlerpTest13> ( ).timeToTravel = 0.6f;
						// The stick flies to half a unit below the cage lock, grows then shrinks
						// to nothing as it arrives.
						pos = TopPanel.transform.Find ( "cage" ).Find ( "cageObj" ).Find ( "lock" ).transform.position;
						StarStick.gameObject.GetComponent<SlerpTest13> ( ).startAnimation ( StarStick.transform.position, new Vector3 ( pos.x, pos.y - 0.5f, StarStick.transform.position.z ) );
						iTween.ScaleTo ( StarStick, iTween.Hash ( "x", 1.5f, "y", 1.5f, "time", 0.5f ) );
						iTween.ScaleTo ( StarStick, iTween.Hash ( "delay",0.5f, "x", 0f, "y", 0f, "time", 0.5f ) );
						yield return new WaitForSeconds ( 0.6f );
						Transform Cage = TopPanel.transform.Find ( "cage" );
						Cage.transform.Find ( "fairy_lock_blast" ).gameObject.SetActive ( true );
						yield return new WaitForSeconds ( 0.5f );
						StartCoroutine ( GamePlay.instance.PlayClip ( GamePlaySounds.instance.CageBlast, 0f ) );
						Cage.transform.Find ( "cageObj" ).gameObject.SetActive ( false );
						Cage.transform.Find ( "fairy_cage_blast" ).gameObject.SetActive ( true );
						RabbitCat_Cage_AnimationController.instance.ClouBlast();
						RabbitCat_Cage_AnimationController.instance.StartCoroutine ( "StartFlyAnimation" );
						yield return new WaitForSeconds ( 0.3f );
						// A fairy from the cage prefab is spawned only if none exists, placed off
						// screen at scale 14.
						if ( FairyCharacter == null ) {
							FairyCharacter = ( GameObject ) Instantiate ( Resources.Load ( "Fairy_cage" ) );
							FairyCharacter.GetComponent<FairyAnimationController> ( ).StartFlyAnim = false;
							FairyCharacter.name = "Fairy";
							// set fairy parent to panelRoot
							FairyCharacter.transform.SetParent( TopPanel.transform );
							// change scale
							FairyCharacter.transform.localScale = Vector3.one * 14;
							// set position
							Destroy ( FairyCharacter.GetComponent<UIPopup_Position> ( ) );
							instance.FairyCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3( 1000, -1000, -600 );
						}
						FairyAnimationController.instance.StartCoroutine("CallFairyForCageModeLevelComplete");
						yield return new WaitForSeconds ( 1.5f );
						StarStick.transform.Find ( "fairy_diamond_set" ).gameObject.SetActive ( true );
						StarStick.transform.Find ( "stick" ).gameObject.SetActive ( false );
						Destroy ( StarStick.gameObject, 1.2f );
						// The fairy becomes the shockwave source for the portal.
						ShockWaveStartPoint = FairyCharacter.transform;
					}
					if ( ShockWaveStartPoint != null ) {
						// generate chest here
						if ( FairyUnlocked ) {
							StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.Fairy4810HappySound,0f ));

							yield return new WaitForSeconds ( 1f );
						}
						// The reward portal opens at (0, 0) in portrait and (0, 266) in other
						// orientations, at z -250.
						GameObject TreasureBox = Singleton<StackManager>.Instance.SpawnPrefabFromResources ( "GamePlay/PortalObject", false );
						TreasureBox.transform.SetParent ( TopPanel.transform );
						TreasureBox.transform.localScale = Vector3.one;
						if ( Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait ) {
							TreasureBox.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 0, 0, -250 );
						} else {
							TreasureBox.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 0, 266, -250 );
						}
						TreasureBox.gameObject.SetActive ( true );
						StartCoroutine ( GamePlay.instance.PlayClip ( GamePlaySounds.instance.PortalStart, 0 ) );
						// The portal's looping sound starts once the start clip has finished.
						StartCoroutine ( PortalSound ( TreasureBox, GamePlaySounds.instance.PortalStart.length ) );
						iTween.ScaleFrom ( TreasureBox, iTween.Hash ( "x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack ) );
						yield return new WaitForSeconds ( 0.8f );
						FairyAnimationController.instance.CallFaileyShockwaveAnimForCageMode();
						yield return new WaitForSeconds ( 0.5f );
						if ( !FairyUnlocked ) {
							StarStick.transform.Find ( "stick" ).GetComponent<Animator> ( ).Play ( "StickPunchScale" );
						}
						GameObject shockWave;
						// An existing ShockWave under the fairy is reused; otherwise a new one is
						// created.
						if ( ShockWaveStartPoint.transform.Find ( "ShockWave" ) == null ) {
							shockWave = ( GameObject ) Instantiate ( Resources.Load ( "Prefabs/GamePlay/ShockWave" ) );
							shockWave.transform.name = "ShockWave";
						} else {
							shockWave = ShockWaveStartPoint.transform.Find ( "ShockWave" ).gameObject;
						}
						if(FairyUnlocked) {
							shockWave.transform.SetParent ( FairyAnimationController.instance.FairyStick.transform.parent );
						} else {
							shockWave.transform.SetParent ( ShockWaveStartPoint.transform );
						}
						shockWave.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 0f, 0f, 0f );
						shockWave.GetComponent<EllipsoidParticleEmitter> ( ).maxSize = 1.2f;
						StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.OnFireSparkFairy,0f ));
						LightningBolt lb = shockWave.GetComponent<LightningBolt> ( );
						lb.target = TreasureBox.transform;
						shockWave.GetComponent<ParticleRenderer> ().sortingOrder = 5;
						// The lightning aims 1.2 units above the portal's centre.
						lb.targetPosition = new Vector3 ( TreasureBox.transform.position.x, TreasureBox.transform.position.y + 1.2f, TreasureBox.transform.position.z );
						lb.enabled = true;
						// The rewards popup inside the portal is enabled after the lightning hits
						// it.
						TreasureBox.transform.Find ( "CageModeRewardsPopup" ).GetComponent<EpisodeRewardsCollect> ( ).EnablePush = true;
						TreasureBox.transform.Find ( "CageModeRewardsPopup" ).gameObject.SetActive ( true );
						Singleton<InputController>.Instance.DisableInputForDelay ( 0.5f );
						yield return new WaitForSeconds ( FairyUnlocked ? 0.6f : 0.6f );
						// The freed fairy flies up to finish the win.
						if ( FairyUnlocked ) {
							FairyAnimationController.instance.FairyCageModeFlyUp ( true );
						} else {
							StarStick.gameObject.AddComponent<SlerpTest6> ( ).timeToTravel = 0.8f;
							StarStick.gameObject.GetComponent<SlerpTest6> ( ).startAnimation ( StarStick.transform.position, new Vector3 ( StarStick.transform.position.x, StarStick.transform.position.y + 6f, StarStick.transform.position.z ), 0 );
							iTween.ScaleTo ( StarStick.gameObject, iTween.Hash ( "x", 1.5f, "y", 1.5f, "time", 0.8f ) );
						}
						yield return new WaitForSeconds ( 1f );
						Destroy ( StarStick.gameObject );
					}
				}
			}
		} else {
			// generate fairy
			GameObject BlackBgDynamic = Instantiate<GameObject> ( PrefabBlackBg );
			// Loss branch: a dark overlay at 70 percent opacity fades in at z -2.6.
			BlackBgDynamic.transform.SetParent ( transform );
			BlackBgDynamic.transform.localPosition = new Vector3 ( 0, 0, -2.6f );
			BlackBgDynamic.GetComponent<SpriteRenderer>().sortingOrder = 0;
			Color _c = BlackBgDynamic.GetComponent<SpriteRenderer> ( ).color;
			_c = new Color ( _c.r, _c.g, _c.b, 0.7f );
			BlackBgDynamic.GetComponent<SpriteRenderer> ( ).color = _c;
			iTween.FadeFrom ( BlackBgDynamic, iTween.Hash ( "alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear ) );

			// Same on-demand fairy spawn as in the win branch.
			if ( FairyCharacter == null ) {
				FairyCharacter = ( GameObject ) Instantiate ( Resources.Load ( "Fairy_cage" ) );
				FairyCharacter.GetComponent<FairyAnimationController> ( ).StartFlyAnim = false;
				FairyCharacter.name = "Fairy";
				FairyCharacter.transform.SetParent ( TopPanel.transform );
				FairyCharacter.transform.localScale = Vector3.one * 14;
				Destroy ( FairyCharacter.GetComponent<UIPopup_Position> ( ) );
				instance.FairyCharacter.transform.GetComponent<RectTransform> ( ).anchoredPosition3D = new Vector3 ( 1000, -1000, -600 );
			}
			yield return new WaitForSeconds ( 0.2f );
			// The fairy flies to two units below the last-column block of the Departure row.
			Vector3 vec = GamePlay.instance._BlockList [ GamePlay.instance.Departure ] [ GamePlay.instance.TotalColumnCount - 1 ]._Block.position;
			FairyCharacter.gameObject.AddComponent<SlerpTest13> ( ).startAnimation ( FairyCharacter.transform.position, new Vector3 ( vec.x, vec.y - 2f, FairyCharacter.transform.position.z ) );
			StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.FairyLaughSound,0.5f ));
			FairyAnimationController.instance.CallFairyEntryToUnlockObjects ( );
			yield return new WaitForSeconds ( 2f );
			// After the entry the fairy casts a shockwave whose lightning targets the cage lock.
			FairyAnimationController.instance.CallFairyShockWaveToUnlockObjects ( );
			yield return new WaitForSeconds ( 0.7f );
			GameObject shockWave = ( GameObject ) Instantiate ( Resources.Load ( "Prefabs/GamePlay/ShockWave" ) );
			shockWave.transform.name = "ShockWave";
			shockWave.transform.SetParent ( FairyAnimationController.instance.FairyStick.transform.parent );
			shockWave.GetComponent<RectTransform> ( ).anchoredPosition = Vector2.zero;
			StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.OnFireSparkFairy,0f ));
			LightningBolt lb = shockWave.GetComponent<LightningBolt> ( );
			lb.target = TopPanel.transform.Find ( "cage" ).Find ( "cageObj" ).Find ( "lock" ).transform;
			Vector3 pos = TopPanel.transform.Find ( "cage" ).Find ( "cageObj" ).Find ( "lock" ).transform.position;
			shockWave.GetComponent<ParticleRenderer> ( ).sortingOrder = 5;
			lb.targetPosition = new Vector3 ( pos.x, pos.y, pos.z );
			lb.enabled = true;
			yield return new WaitForSeconds ( 0.5f );
			Transform Cage = TopPanel.transform.Find ( "cage" );
			Cage.transform.Find ( "fairy_lock_blast" ).gameObject.SetActive ( true );
			yield return new WaitForSeconds ( 0.5f );
			StartCoroutine (GamePlay.instance.PlayClip (GamePlaySounds.instance.CageBlast,0f ));

			Cage.transform.Find ( "cageObj" ).gameObject.SetActive ( false );
			Cage.transform.Find ( "fairy_cage_blast" ).gameObject.SetActive ( true );
			RabbitCat_Cage_AnimationController.instance.ClouBlast ( );
			RabbitCat_Cage_AnimationController.instance.StartCoroutine ( "StartFlyAnimation" );
			// Two seconds for the cage blast before the result is saved and the overlay fades.
			yield return new WaitForSeconds ( 2f );
			Singleton<InputController>.Instance.DisableInputForDelay ( 0.5f );
			// Saved without the fairy unlocked, so score and remaining moves are 0.
			CageModeLevelResult ( );
			iTween.FadeTo ( BlackBgDynamic, iTween.Hash ( "alpha", 0f, "time", 0.2f, "easeType", iTween.EaseType.linear ) );
			Destroy ( BlackBgDynamic, 0.3f );
			// The loss ends on the DailyRewardFailed screen.
			Singleton<StackManager>.Instance.SpawnUIScreen ( "DailyRewardFailed", false );
		}
	}

	/// <summary>
	/// Writes the cage-mode result into today's record (server date "yyyy-MM-dd"), resets the
	/// rescue count, syncs the record when enabled and online, and returns the profile to regular
	/// level mode.
	/// </summary>
	void CageModeLevelResult ( bool IsFairyUnlocked = false ) {
		// UPDATE CAGE MODE LEVEL RESULT HERE
		CageModeLevelData cageModeLevelUpdate = null;
		cageModeLevelUpdate = UserProfile.instance.GetCageModeLeveldata ( IpAddressManager.Instance.GetCurrentServerTime().ToString ( "yyyy-MM-dd" ) );
		if ( cageModeLevelUpdate != null ) {
			// Rescue counts are assigned rather than added: e.g. 3 rescues store TotalRescueCount
			// 3 and TotalMultiRescueCount 1.
			if ( GameProcess.instance.isRescueUsedCount > 0 ) {
				cageModeLevelUpdate.TotalRescueCount = GameProcess.instance.isRescueUsedCount;
				if ( GameProcess.instance.isRescueUsedCount > 1 ) {
					cageModeLevelUpdate.TotalMultiRescueCount = 1;
				}
			}
			// A win keeps the level score and CageModeMoveCount; a loss stores 0 for both.
			cageModeLevelUpdate.LevelScore = IsFairyUnlocked ? GamePlay.instance.levelScore : 0;
			cageModeLevelUpdate.RemainingMoves = IsFairyUnlocked ? CageModeMoveCount : 0;
			// A loss records the ghost's row ID as the remaining objective; a win records "0".
			cageModeLevelUpdate.RemainingObjectives = IsFairyUnlocked ? "0" : GamePlay.instance.GetGhost.ghost._RowID.ToString ( );
			cageModeLevelUpdate.EndSession = SessionManager.Instance.SessionCount;
			cageModeLevelUpdate.PayingUser = UserProfile.GetTotalInAppCount ( ) > 0 ? 1 : 0;
			// Timestamps use the server time formatted as "yyyy-MM-dd HH:mm:ss".
			cageModeLevelUpdate.CompTime = IpAddressManager.Instance.GetCurrentServerTime ( ).ToString ( "yyyy-MM-dd HH':'mm':'ss" );
			cageModeLevelUpdate.TotalCoins = UserProfile.CurrencyBalance;
			cageModeLevelUpdate.TotalGems = UserProfile.GemsBalance;
			cageModeLevelUpdate.UpdatedDate = IpAddressManager.Instance.GetCurrentServerTime ( ).ToString ( "yyyy-MM-dd" );
			cageModeLevelUpdate.UpdatedDateTime = IpAddressManager.Instance.GetCurrentServerTime ( ).ToString ( "yyyy-MM-dd HH':'mm':'ss" );

		}
		// Cleared even when no record was found, so the next level starts at zero rescues.
		GameProcess.instance.isRescueUsedCount = 0;
		UserProfile.instance.UpdateCageModeLevelData(cageModeLevelUpdate, true );
		// Upload happens only with a record, the sync flag on and internet available.
		if ( cageModeLevelUpdate != null && Constants.AWSSync && UserProfile.instance.isInternetAvailable ( ) ) {
			DataBaseManager.Instance.InsertCageModeLevelData( cageModeLevelUpdate.StartingDate );
		}
		// Later levels run in regular mode.
		UserProfile.instance.levelmode = UserProfile.LevelMode.Regular;
	}

	/// <summary>
	/// Waits for the given delay, then loops the portal's own audio if sound is enabled.
	/// </summary>
	IEnumerator PortalSound ( GameObject TreasureBox, float Delay ) {
		yield return new WaitForSeconds ( Delay );
		if ( AudioManager.isSoundEnabled ) {
			TreasureBox.GetComponent<AudioSource> ( ).loop = true;
			TreasureBox.GetComponent<AudioSource> ( ).Play ( );
		}
	}

	/// <summary>
	/// After one second stops the iTween named punchscaleAnim on the object.
	/// </summary>
	IEnumerator removeItween ( GameObject obj ) {
		yield return new WaitForSeconds ( 1f );
		iTween.StopByName ( obj, "punchscaleAnim" );
	}
	/// <summary>
	/// Returns the first row of the current board that holds a block with type above 1, or the
	/// board's first row if none do; e.g. board 2 scans rows 9 to 17.
	/// </summary>
	int getFirstRowID ( ) {
		int start = CurrentBoard * 9 - 9;
		int limit = start + 9;
		for ( int i = start; i < limit; i++ ) {
			bool _result = true;
			for ( int j = 0; j < GamePlay.instance.TotalColumnCount; j++ ) {
				if ( GamePlay.instance._BlockList [ i ][ j ]._BlockType > 1 ) {
					_result = false;
					break;
				}
			}
			if ( !_result ) {
				return i;
			}
		}
		return start;
	}

	/// <summary>
	/// Sends a butterfly to a random occupied cell in the first occupied row of the current board,
	/// after 15 seconds when setDelay is true, once the game is unpaused, and only if the level is
	/// running, no help is on screen and it is not quest mode.
	/// </summary>
	public IEnumerator SetButterFly ( bool setDelay) {
		if ( setDelay ) {
			yield return new WaitForSeconds(15f);
		}
		// Waits out a pause unless the level is already complete.
		if ( !GamePlay.instance.gameComplete && isGamePaused ) {
			yield return new WaitUntil ( () => !isGamePaused );
		}
		// The conditions are checked again because they may have changed during the waits.
		if ( !isGamePaused && !GamePlay.instance.gameComplete  && !isHelpOnScreen  && !LevelReader.instance.CheckQuestMode ) {
			int _firstRowID = getFirstRowID ( );
			BlockManager block;
			if(GamePlay.instance._BlockList.Count > _firstRowID && GamePlay.instance._BlockList[_firstRowID] != null)
			{
				// Only cells whose block type is above 1 are candidates.
				List<BlockManager> _currentRowBlocks = GamePlay.instance._BlockList [ _firstRowID ].FindAll ( o => o._BlockType > 1 ).ToList ( ); 
				if ( _currentRowBlocks.Count > 0 ) {
					// The integer overload of Random.Range excludes the upper bound, so every
					// candidate index can be picked.
					block = _currentRowBlocks [ UnityEngine.Random.Range ( 0, _currentRowBlocks.Count ) ];
					if ( block != null ) {
						StartbutterFlyAnimation ( block );
					}
				}
			}
		}

	}

	/// <summary>
	/// Stops the butterfly coroutines and destroys the current butterfly, doing nothing when none
	/// exists.
	/// </summary>
	public void DestroyButterflies ( ) {
		if ( ButterFlyObject != null ) {
			StopCoroutine ( "StopButterFlyAnimation" );
			StopCoroutine ( "StartbutterFlyAnimation" );
			StopCoroutine ( "SetButterFly" );
			Destroy ( ButterFlyObject.gameObject );
		}
	}

	/// <summary>
	/// Replaces any current butterfly with a new one using a random sprite, starting high on the
	/// left or right, and flies it to just above the chosen block; on arrival iTween calls
	/// StopButterFlyAnimation on this object.
	/// </summary>
	public void StartbutterFlyAnimation(BlockManager block)
	{
		// Only one butterfly exists at a time.
		if ( ButterFlyObject != null ) {
			StopCoroutine ( "StopButterFlyAnimation" );
			StopCoroutine ( "SetButterFly" );
			Destroy ( ButterFlyObject.gameObject );
		}
		ButterFlyObject = ( ( GameObject ) Instantiate ( Resources.Load ( "GamePlay/ButterFly_board" ) ) ).transform;
		ButterFlyObject.transform.Find ( "blue_butterfly_Board/blue_butter" ).GetComponent<SpriteRenderer> ().sprite = butterFlySprites[UnityEngine.Random.Range(0, butterFlySprites.Count)];
		ButterFlyObject.transform.SetParent ( transform );
		ButterFlyObject.transform.localScale = new Vector3 ( 0.7f, 0.7f, 0.7f );
		// The integer Random.Range(-1, 1) returns -1 or 0, so the start x is -5 for -1 and 5 for
		// 0, at height 5.
		ButterFlyObject.transform.localPosition = new Vector3 ( UnityEngine.Random.Range ( -1, 1 ) == -1 ? -5 : 5, 5, -2 );
		ButterFlyObject.GetComponent<Gameplay_butterfly> ( ).currentblock = block;
		// Flies at speed 1.5 to 0.3 units above the block at z -4, writing the position each
		// update.
		iTween.ValueTo ( ButterFlyObject.gameObject, iTween.Hash ( "from", ButterFlyObject.transform.position, "to", new Vector3 ( block._Block.transform.position.x, block._Block.transform.position.y +0.3f , -4f ), "speed", 1.5f, "easetype", iTween.EaseType.easeOutQuad,
		"onupdate", ( Action<object> ) ( ( newVal ) => {
			ButterFlyObject.transform.position = ( Vector3 ) newVal;
		} ), "oncomplete", "StopButterFlyAnimation", "oncompleteparams", ButterFlyObject, "oncompletetarget", gameObject ) );
	}

	/// <summary>
	/// Lands the butterfly, lets it rest, then flies it off to the right and destroys it,
	/// scheduling the next one with SetButterFly(false) so the cycle repeats without the 15 second
	/// delay.
	/// </summary>
	public IEnumerator StopButterFlyAnimation ( ) {
		StopCoroutine ( "StartbutterFlyAnimation" );
		StopCoroutine ( "SetButterFly" );
		if ( ButterFlyObject != null ) {
			// The trigger on the first child switches the landing animation, and the flying sprite
			// is hidden while it rests.
			ButterFlyObject.GetChild(0).GetComponent<Animator>().SetTrigger ( "TransitionCompete" );
			ButterFlyObject.transform.Find ( "blue_butterfly_Board/fairy_butter" ).gameObject.SetActive ( false );
			// The integer Random.Range(3, 6) rests for 3, 4 or 5 seconds.
			yield return new WaitForSeconds ( UnityEngine.Random.Range ( 3, 6 ) );
			ButterFlyObject.transform.Find ( "blue_butterfly_Board/fairy_butter" ).gameObject.SetActive ( true );
			// Adding 3 to the absolute x sends it off to the right, e.g. x -2 or 2 both exit at x
			// 5, height 3.
			float xposition = Mathf.Abs(this.ButterFlyObject.position.x) + 3;
			iTween.ValueTo ( ButterFlyObject.gameObject, iTween.Hash ( "from", ButterFlyObject.transform.position, "to", new Vector3 ( xposition, 3, -4f ), "speed", 1.5f, "easetype", iTween.EaseType.easeInQuad,
						"onupdate", ( Action<object> ) ( ( newVal ) => {
							ButterFlyObject.transform.position = ( Vector3 ) newVal;
						} ), "oncomplete", ( Action<object> ) ( ( newVal ) => {
							Destroy ( ButterFlyObject.gameObject );
							// Starting the next cycle here keeps butterflies coming until
							// ResetLevel or DestroyButterflies stops the coroutines.
							StartCoroutine ( "SetButterFly", false );
						} ) ) );
		}
	}

}
