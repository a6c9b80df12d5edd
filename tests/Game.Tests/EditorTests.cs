using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level editor: the designer opens the GameEditor scene (built by the host) on a level, loads
// it in the editor's main window, sets up the board
// (palette clicks on cells, rows and columns, moves, objectives and colours in the editor's
// windows) and saves it; a creator build plays the saved XML. Clicks and typing go to the
// windows through the GUI stand-in; the engine loop draws them each frame.
public class EditorTests : IDisposable
{
    static readonly Rect MovesField = new Rect(155, 140, 40, 20);

    public EditorTests()
    {
        EngineLoop.Reset();
        File.Delete(SavedLevel(1));
        File.Delete(SavedLevel(3));
    }

    public void Dispose()
    {
        // A creator build's profile switches the server sync off (UserProfile.Awake); back on.
        GamePlayUI.withCreator = false;
        GamePlayUI.localPath = true;
        Constants.AWSSync = true;
        UserProfile.LevelName = string.Empty;
        File.Delete(SavedLevel(1));
        File.Delete(SavedLevel(3));
        if (Directory.Exists(CompareFolder)) Directory.Delete(CompareFolder, true);
        EngineLoop.Reset();
    }

    static string CompareFolder => Path.Combine(Application.persistentDataPath, "EditorCompare");

    static string SavedLevel(int level) => Application.persistentDataPath + "/Level-" + level + ".xml";

    // Clicks the buttons and toggles of these labels in the windows the editor draws next frame.
    static void Press(params string[] labels)
    {
        foreach (string label in labels) GUI.QueueClick(label);
        EngineLoop.Tick(1 / 30f);
    }

    // The editor's scene started as the host starts it (`-- GameEditor`) on the profile's level;
    // in the editor's main window, Load opens the level.
    static GameEditor OpenEditor(int level)
    {
        EngineLoop.SceneBuilder = Scenes.Build;
        UserProfile.LevelName = string.Empty;
        UserProfile.SetCurrentLevel(level);
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameEditor");
        EngineLoop.Tick(1 / 30f);
        Press("Load");
        return UnityEngine.Object.FindObjectOfType<GameEditor>();
    }

    static void Click(Vector3 world)
    {
        Input.SetMouse(Start.ScreenPoint(world), true);
        EngineLoop.Tick(1 / 30f);
        Input.SetMouse(Start.ScreenPoint(world), false);
        EngineLoop.Tick(1 / 30f);
    }

    // Picks the palette entry of block type `type` and clicks each cell with it.
    static void Paint(GameEditor editor, string type, params (int row, int col)[] cells)
    {
        Click(GameObject.Find("scrollForBlocks/ScrollableObjects/Objects").transform.Find("Z_" + type).position);
        foreach (var (row, col) in cells)
            Click(editor.BlockContainer.transform.Find("Block_" + row + "_" + col).position);
    }

    // Opens the objective window from the main window for a frame, which takes the queued input,
    // and goes back with its Menu button.
    static void ObjectiveWindow() => Press("Objectives", "Menu");

    // Plays the level from the map (Start.Level; level 1 opens with its video tutorial), the saved
    // level kept through the install; a creator build reads it.
    static GamePlay Play(int level)
    {
        GamePlayUI.withCreator = true;
        return Start.Level(level, 0, level == 1, SavedLevel(level));
    }

    // Through the main window: the game's own Level-1 (the Resource path of levels; six rows of
    // cells over three empty ones) loses a row, a cell of an empty one is painted and its moves
    // set, and is saved; opened again from the device (the Local path) it reads as saved, and a
    // creator build plays it.
    [Fact]
    public void MainWindowEditsLevelOneSavesAndReopensIt()
    {
        GameEditor editor = OpenEditor(1);
        Press("Path Of Levels", "Resource", "Menu");
        Press("Load");
        Assert.Equal("9", editor.NoOfRows);
        GUI.QueueText(MovesField, "30");
        Press("Remove Row");
        Paint(editor, "47", (6, 5));
        Press("Save");
        Press("Path Of Levels", "Local", "Menu");

        EngineLoop.Reset();
        editor = OpenEditor(1);

        Assert.Equal("8", editor.NoOfRows);
        Assert.Equal("47", editor.BlockContainer.transform.Find("Block_6_5").tag);
        Assert.Equal("30", editor.moveORtime);

        GamePlay play = Play(1);

        Assert.Equal(8, play._BlockList.Count);
        Assert.All(play._BlockList, row => Assert.Equal(6, row.Count));
        Assert.Equal(47, LevelReader.instance.BlockTags[6][5]);
        Assert.Equal(30, GamePlayUI.instance.moveCount);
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
        ObjectiveWindow();
        Press("Save");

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
        OpenEditor(3);
        GUI.QueueClick("Candy Color Probability");
        GUI.QueueClick("Blue");
        GUI.QueueText(new Rect(340, 25, 25, 17), "70");
        GUI.QueueClick("Green");
        GUI.QueueText(new Rect(340, 105, 25, 17), "30");
        ObjectiveWindow();
        Press("Save");

        GamePlay play = Play(3);

        Assert.Equal(new[] { 1, 5 }, GameProcess.instance.ColorComb);
        Assert.Equal(new[] { 70f, 30f }, GameProcess.instance.ColorCombProb);
        Assert.All(play.totalUsebleBlockList, b => Assert.Matches("^Candy_[15]$", b._Candy.name));
    }

    // A timed level: the budget is written as TotalTime and played as a clock, not moves.
    [Fact]
    public void TimedLevelIsPlayedOnTheClock()
    {
        OpenEditor(3);
        GUI.QueueText(MovesField, "90");
        Press("Time");
        Press("Save");

        GamePlay play = Play(3);

        Assert.Equal("Time", play.mode);
        Assert.Equal(90, play.timeCounter);
        Assert.Equal(-1, GamePlayUI.instance.totalMoves);
    }

    // Reopening a saved level in the editor reads back the objective and the colours of board 1
    // (written with a board attribute).
    [Fact]
    public void SavedLevelReopensInTheEditorAsSaved()
    {
        OpenEditor(3);
        GUI.QueueClick("Candy Color Probability");
        GUI.QueueClick("Orange");
        GUI.QueueText(new Rect(340, 45, 25, 17), "40");
        GUI.QueueClick("Jelly");
        ObjectiveWindow();
        Press("Save");

        EngineLoop.Reset();
        GameEditor editor = OpenEditor(3);

        Assert.True(editor.jelly);
        Assert.True(editor.specifyColorToDisplay);
        Assert.True(editor.ColorToDisplay_new[0][2]);
        Assert.Equal("40", editor.ColorToDisplayProb_new[0][2]);
        Assert.False(editor.ColorToDisplay_new[0][1]);
    }

    // The game's own level 5 (its cat path on a board without sticks) loaded: its path stays
    // marked on the cells of the grid that the main window's Generate builds anew, and only on those.
    [Fact]
    public void GeneratedGridMarksTheGoalPathOfABoardWithoutSticks()
    {
        GameEditor editor = OpenEditor(5);
        Press("Path Of Levels", "Resource", "Menu");
        Press("Load");

        Press("Generate");

        Transform GoalPath(int row, int col) => editor.BlockContainer.transform.Find("Block_" + row + "_" + col + "/goalPath");
        Assert.True(GoalPath(3, 4).gameObject.activeSelf);
        Assert.False(GoalPath(0, 0).gameObject.activeSelf);
    }

    // LevelComparer copies the main file's board, moves and settings into the other files of the
    // same level number in the folder and its subfolders, each where it lies, keeping their own
    // other elements; levels outside the range typed in are left alone.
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
        Directory.CreateDirectory(dir + "/easy");
        Level("20", "easy").Save(dir + "/easy/Level-5_E.xml");
        EngineLoop.SceneBuilder = Scenes.Build;
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelComparer");
        EngineLoop.Run(0.2f);
        var comparer = UnityEngine.Object.FindObjectOfType<LevelComparer>();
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
        Assert.Equal("30", XDocument.Load(dir + "/easy/Level-5_E.xml").Root.Element("NoOfMoves").Value);
        Assert.False(File.Exists(dir + "/Level-5_E.xml"));
    }
}
