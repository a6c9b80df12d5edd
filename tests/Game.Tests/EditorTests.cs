using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level editor: the designer picks a level number in LevelSelector and opens the GameEditor
// scene, sets up the board (palette clicks on cells, rows and columns, moves, objectives and
// colours in the editor's windows) and saves it; a creator build plays the saved XML.
// The editor's main window (its OnGUI with the Load, Save, row and column buttons and the moves,
// colours and stars fields) is not in the project: the tests call the private methods it would
// call and set the public fields its text fields would set. The objective window is driven
// through the GUI stand-in.
public class EditorTests : IDisposable
{
    const int BoardLayer = 8, PaletteLayer = 9;
    static readonly Rect TargetScoreField = new Rect(60, 100, 70, 20);

    public EditorTests()
    {
        EngineLoop.Reset();
        File.Delete(SavedLevel(3));
    }

    public void Dispose()
    {
        // A creator build's profile switches the server sync off (UserProfile.Awake); back on.
        GamePlayUI.withCreator = false;
        Constants.AWSSync = true;
        UserProfile.LevelName = string.Empty;
        File.Delete(SavedLevel(3));
        if (Directory.Exists(CompareFolder)) Directory.Delete(CompareFolder, true);
        EngineLoop.Reset();
    }

    static string CompareFolder => Path.Combine(Application.persistentDataPath, "EditorCompare");

    static string SavedLevel(int level) => Application.persistentDataPath + "/Level-" + level + ".xml";

    static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    // The GameEditor scene as the host would build it: the camera, the editor root and the two
    // palettes whose entries "Z_nn" LoadLevel and a palette click read. The absent cell prefabs
    // are colliders on the board layer (the candy on another), with the jam overlay hidden.
    static void BuildEditorScene(string scene)
    {
        if (scene != "GameEditor") return;
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        EngineLoop.Placeholder("scrollForBlocks").transform.Find("ScrollableObjects/Objects");
        EngineLoop.Placeholder("scrollForCandy").transform.Find("ScrollableObjects/Objects");
        GameObject block = Resources.Load<GameObject>("Prefabs/Block_Editor");
        block.layer = BoardLayer;
        block.AddComponent<BoxCollider>().size = new Vector3(0.7f, 0.7f, 0.1f);
        block.transform.Find("Block_Jam").gameObject.AddComponent<MeshRenderer>().enabled = false;
        GameObject candy = Resources.Load<GameObject>("Prefabs/Candy_Editor");
        candy.layer = PaletteLayer + 1;
        var editor = EngineLoop.Placeholder("GameEditor", typeof(GameEditor)).GetComponent<GameEditor>();
        editor.defLayer = 1 << PaletteLayer;
        editor.layer = 1 << BoardLayer;
    }

    // On a fresh start at the level before, the designer opens LevelSelector, steps to the
    // level with Next and presses Edit; the editor opens the level (LoadLevel, as the absent main
    // window does on opening).
    static GameEditor OpenEditor(int level)
    {
        EngineLoop.SceneBuilder = BuildEditorScene;
        UserProfile.LevelName = string.Empty;
        UserProfile.SetCurrentLevel(level - 1);
        var selector = EngineLoop.Placeholder("LevelSelector", typeof(LevelSelector)).GetComponent<LevelSelector>();
        selector.OnNextButtonPressed();
        selector.OnEditButtonPressed();
        EngineLoop.Tick(1 / 30f);
        var editor = UnityEngine.Object.FindObjectOfType<GameEditor>();
        Call(editor, "LoadLevel");
        EngineLoop.Tick(1 / 30f);
        return editor;
    }

    static Vector3 ScreenPoint(Vector3 world)
    {
        Camera cam = Camera.main;
        Vector3 p = world - cam.transform.position;
        float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
        return new Vector3((p.x / w + 1) / 2 * Screen.width, (p.y / h + 1) / 2 * Screen.height, 0);
    }

    static void Click(Vector3 world)
    {
        Input.SetMouse(ScreenPoint(world), true);
        EngineLoop.Tick(1 / 30f);
        Input.SetMouse(ScreenPoint(world), false);
        EngineLoop.Tick(1 / 30f);
    }

    // Picks the palette entry of block type `type` and clicks each cell with it.
    static void Paint(GameEditor editor, string type, params (int row, int col)[] cells)
    {
        Transform entry = GameObject.Find("scrollForBlocks/ScrollableObjects/Objects").transform.Find("Z_" + type);
        entry.gameObject.tag = type;
        entry.gameObject.layer = PaletteLayer;
        entry.position = new Vector3(int.Parse(type) * 1.5f, 4, 0);
        entry.gameObject.AddComponent<BoxCollider>();
        entry.Find("Sprite").GetComponent<tk2dSprite>().spriteId = int.Parse(type);
        Click(entry.position);
        foreach (var (row, col) in cells)
            Click(editor.BlockContainer.transform.Find("Block_" + row + "_" + col).position);
    }

    static void ObjectiveWindow(GameEditor editor) => Call(editor, "ObjectiveWindow", 0);

    // Plays the level as EpisodeScreen starts it (Start.Level); a creator build reads the saved
    // level.
    static GamePlay Play(int level)
    {
        GamePlayUI.withCreator = true;
        return Start.Level(level);
    }

    [Fact]
    public void EditedBoardSavedAndPlayedBack()
    {
        GameEditor editor = OpenEditor(3);
        Call(editor, "RemoveRow");
        Call(editor, "RemoveColumn");
        Call(editor, "RemoveColumn");
        Paint(editor, "47", (0, 0), (7, 6));
        editor.moveORtime = "30";
        GUI.QueueText(TargetScoreField, "4200");
        ObjectiveWindow(editor);
        Call(editor, "SaveThisLevel");

        GamePlay play = Play(3);

        Assert.Equal(8, play._BlockList.Count);
        Assert.All(play._BlockList, row => Assert.Equal(7, row.Count));
        Assert.Equal(47, LevelReader.instance.BlockTags[0][0]);
        Assert.Equal(47, LevelReader.instance.BlockTags[7][6]);
        Assert.Equal(46, LevelReader.instance.BlockTags[3][3]);
        Assert.Equal(30, GamePlayUI.instance.moveCount);
        Assert.Equal(4200, play.targetScore);
        Assert.True(play.objectives[0]);
    }

    // The writer counts the jelly on the board from the block types (one layer +1, two layers
    // +2) and the reader sets the jelly objective from the same position in Objectives.
    [Fact]
    public void JellyObjectiveCountsTheJellyLayersOfTheBlockTypes()
    {
        GameEditor editor = OpenEditor(3);
        Paint(editor, "42", (0, 0), (0, 1));
        Paint(editor, "43", (1, 0));
        GUI.QueueClick("Score");
        GUI.QueueClick("Jelly");
        ObjectiveWindow(editor);
        Call(editor, "SaveThisLevel");

        GamePlay play = Play(3);

        Assert.Equal(new[] { false, true }, play.objectives.Take(2));
        Assert.Equal(5, play.totalJelly);
        Assert.Equal(ObjectiveMode.Jelly, GamePlayUI.instance.thisLevelObjective);
    }

    // Ticked colours are written per board with their probabilities; the game draws its candies
    // from those colours only.
    [Fact]
    public void ColourProbabilitiesLimitTheCandiesOnTheBoard()
    {
        GameEditor editor = OpenEditor(3);
        GUI.QueueClick("Candy Color Probability");
        GUI.QueueClick("Blue");
        GUI.QueueText(new Rect(340, 25, 25, 17), "70");
        GUI.QueueClick("Green");
        GUI.QueueText(new Rect(340, 105, 25, 17), "30");
        ObjectiveWindow(editor);
        Call(editor, "SaveThisLevel");

        GamePlay play = Play(3);

        Assert.Equal(new[] { 1, 5 }, GameProcess.instance.ColorComb);
        Assert.Equal(new[] { 70f, 30f }, GameProcess.instance.ColorCombProb);
        Assert.All(play.totalUsebleBlockList, b => Assert.Matches("^Candy_[15]$", b._Candy.name));
    }

    // A timed level: the budget is written as TotalTime and played as a clock, not moves.
    [Fact]
    public void TimedLevelIsPlayedOnTheClock()
    {
        GameEditor editor = OpenEditor(3);
        editor.moves = false;
        editor.moveORtime = "90";
        Call(editor, "SaveThisLevel");

        GamePlay play = Play(3);

        Assert.Equal("Time", play.mode);
        Assert.Equal(90, play.timeCounter);
        Assert.Equal(-1, GamePlayUI.instance.totalMoves);
    }

    // Reopening a saved level in the editor reads back what it wrote: the cells, the objective
    // and the colours of board 1 (written with a board attribute).
    [Fact]
    public void SavedLevelReopensInTheEditorAsSaved()
    {
        GameEditor editor = OpenEditor(3);
        Paint(editor, "47", (2, 3));
        GUI.QueueClick("Candy Color Probability");
        GUI.QueueClick("Orange");
        GUI.QueueText(new Rect(340, 45, 25, 17), "40");
        GUI.QueueClick("Jelly");
        ObjectiveWindow(editor);
        Call(editor, "SaveThisLevel");

        EngineLoop.Reset();
        editor = OpenEditor(3);

        Assert.Equal("47", editor.BlockContainer.transform.Find("Block_2_3").tag);
        Assert.Equal("46", editor.BlockContainer.transform.Find("Block_2_4").tag);
        Assert.True(editor.jelly);
        Assert.True(editor.specifyColorToDisplay);
        Assert.True(editor.ColorToDisplay_new[0][2]);
        Assert.Equal("40", editor.ColorToDisplayProb_new[0][2]);
        Assert.False(editor.ColorToDisplay_new[0][1]);
    }

    // LevelComparer copies the main file's board, moves and settings into the other files of the
    // same level number in the folder, keeping their own other elements; levels outside the
    // range typed in are left alone.
    [Fact]
    public void ComparerCopiesTheMainLevelIntoItsVariants()
    {
        string dir = CompareFolder;
        Directory.CreateDirectory(dir);
        XDocument Level(string moves, string author)
        {
            XDocument doc = XDocument.Parse(Resources.Load("Xmls/Levels/DefaultLevel").ToString());
            doc.Root.Element("NoOfMoves").Value = moves;
            doc.Root.Element("Author").Value = author;
            return doc;
        }
        Level("30", "main").Save(dir + "/Level-5.xml");
        Level("20", "hard").Save(dir + "/Level-5_H.xml");
        Level("20", "other").Save(dir + "/Level-6_H.xml");
        Level("40", "other").Save(dir + "/Level-6.xml");
        // The log screen's row template: a tag and a message text.
        var log = EngineLoop.Placeholder("LogReporter", typeof(LogReporter)).GetComponent<LogReporter>();
        log.LogTextTemplate = new GameObject("Row").transform;
        new GameObject("Tag").AddComponent<Text>().transform.SetParent(log.LogTextTemplate);
        new GameObject("Log").AddComponent<Text>().transform.SetParent(log.LogTextTemplate);
        var comparer = EngineLoop.Placeholder("LevelComparer", typeof(LevelComparer)).GetComponent<LevelComparer>();
        EngineLoop.Tick(1 / 30f);
        comparer.RootPathContent.text = dir;
        comparer.StartLevelRange.text = "5";
        comparer.EndLevelRange.text = "5";

        comparer.OnStartButtonPressed();
        EngineLoop.Run(3f);

        XElement hard = XDocument.Load(dir + "/Level-5_H.xml").Root;
        Assert.Equal("30", hard.Element("NoOfMoves").Value);
        Assert.Equal("hard", hard.Element("Author").Value);
        Assert.Equal("20", XDocument.Load(dir + "/Level-6_H.xml").Root.Element("NoOfMoves").Value);
        Assert.Equal("30", XDocument.Load(dir + "/Level-5.xml").Root.Element("NoOfMoves").Value);
    }
}
