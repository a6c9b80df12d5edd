using System;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The shipped levels and episodes: the episode table that the profile loads on start holds five
// episodes of 40 levels, each level of them ships as XML, and the last one ends the game: winning
// it unlocks nothing further (no level past the shipped ones is recorded or read) and the level
// complete screen offers no next level. The levels whose tutorial teaches an element hold it where
// the tutorial points, in colours that let the chains its hand asks for be dragged as shipped; the
// element does what the game does with it, and the level is won by it.
public class LevelDataTests : IDisposable
{
    public void Dispose()
    {
        Start.NewInstall();
    }

    [Fact]
    public void TheLastShippedLevelEndsTheGame()
    {
        GamePlay play = Start.Level(200, 200);

        Assert.Equal(5, UserProfile.instance.InGameEpisodes);
        Assert.Equal(200, UserProfile.TotalLevels);
        Assert.All(Enumerable.Range(1, UserProfile.TotalLevels), n => Assert.NotNull(Resources.Load("Xmls/Levels/Level-" + n)));

        LevelComplete screen = LevelEndTests.Win(play);

        Assert.Equal(200, UserProfile.LastUnlokedLevel);
        Assert.Null(UserProfile.instance.GetLevelData(201));
        Assert.Equal(200, PlayerPrefs.GetInt("gameComplete", 0));
        Transform buttons = screen.transform.Find("LevelComplete-Content/MainContent/Bottom-Panel");
        Assert.False(buttons.Find("btn-next").gameObject.activeSelf);
    }

    // Drags across the cells as the level ships them (its own colours, nothing painted) and waits
    // until the board takes the next touch.
    static void Play(GamePlay play, params (int row, int col)[] cells)
    {
        BoardTests.Drag(cells.Select(c => play._BlockList[c.row][c.col]).ToArray());
        EngineLoop.Run(2f);
        EngineLoop.RunUntil(() => InputController.canInput, 20f);
        EngineLoop.Run(2f);
    }

    static bool Won() => EngineLoop.RunUntil(() => Object.FindObjectOfType<LevelComplete>() != null, 60f);

    static string OrderLeft(int order) => GamePlayUI.instance.ObjectiveRoot.Find("img-gameobjective-" + order + "/txt-Count").GetComponent<Text>().text;

    // Level 23: its tutorial's first chain runs beside the gummy rabbits (wrappers of two layers,
    // block type 53; of one, 52), wears them down and collects the one at its end; its skip button
    // (on the board's layer, where the help buttons are) ends the second step, and the chain that
    // step asked for collects the other six, the order of seven, which wins the level.
    [Fact]
    public void LevelTwentyThreesGummyRabbitsAreCollectedByItsTutorialsChains()
    {
        GamePlay play = Start.Level(23, 23, true);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput, 20f));
        Func<int[]> wrappers = () => play._BlockList.SelectMany(r => r).Select(b => b._BlockType).Where(t => t >= 52 && t <= 54).ToArray();
        Assert.Equal(new[] { 53, 53, 53, 53, 52, 53, 52 }, wrappers());

        Play(play, (3, 2), (3, 3), (4, 3), (5, 3), (6, 3), (7, 3));
        Assert.Equal(new[] { 52, 52, 52, 52, 52, 52 }, wrappers());
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput, 10f));
        FlowTests.Tap(GameProcess.instance.boardCam, GameObject.Find("SkipBtn").transform.position);
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));
        Play(play, (4, 3), (5, 3), (6, 3), (6, 2), (6, 1));

        Assert.Empty(wrappers());
        Assert.True(Won());
    }

    // Level 41: after its video (closed with its play button) the in-game tutorial points at three
    // chains, each from a coin through candies of one colour into the coin machine; each coin
    // drops into the machine (the order of three counts down) and the third wins the level.
    [Fact]
    public void LevelFortyOnesCoinsDropIntoTheMachineAndWinIt()
    {
        GamePlay play = Start.Level(41, 41, true);
        GamePlayUI.instance.videoHelp.GetComponent<Help>().onPlay(null);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("HelpMatchBoxCoin") != null && InputController.canInput, 20f));
        Assert.Equal(ObjectiveMode.Gumball, GamePlayUI.instance.thisLevelObjective);
        Assert.Equal(new[] { "35", "36" }, new[] { GamePlayUI.instance.HelpMatchCandyCount[0], GamePlayUI.instance.HelpMatchCandyCount[3] }.Select(b => b._Candy.tag));

        Play(play, (1, 3), (2, 3), (3, 4), (4, 4));
        Assert.Equal("2", OrderLeft(52));
        Play(play, (7, 2), (7, 3), (6, 4), (5, 4), (4, 4));
        Assert.Equal("1", OrderLeft(52));
        Play(play, (0, 0), (1, 0), (2, 0), (3, 0), (3, 1), (4, 1), (5, 2), (5, 3), (5, 4), (4, 4));

        Assert.DoesNotContain(play.totalUsebleBlockList, b => b._Candy != null && b._Candy.tag == "35");
        Assert.True(Won());
    }

    // Level 56, the rabbit's (its ingredient objective is the rabbit mode, whose rabbit takes each
    // ingredient): the tutorial's chain of four runs under the first ingredient, its stripe, tapped,
    // takes the column out and the ingredient drops out at the bottom; after the tutorial's OK,
    // chains under the other two bring them down to their exits, and the third wins the level.
    [Fact]
    public void LevelFiftySixsIngredientsReachTheirExitsAndWinIt()
    {
        GamePlay play = Start.Level(56, 57, true);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput, 20f));
        Assert.Equal(ObjectiveMode.Rabbit, GamePlayUI.instance.thisLevelObjective);
        Assert.Equal("16", play._BlockList[2][1]._Candy.tag);

        Play(play, (3, 1), (4, 1), (5, 1), (6, 1));
        Play(play, (6, 1));
        Assert.Equal(2, play.ingCounter);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("btnPurple(Clone)") != null && InputController.canInput, 5f));
        EngineLoop.Run(1f);
        FlowTests.Tap(GameProcess.instance.boardCam, GameObject.Find("btnPurple(Clone)").transform.position);
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));
        Play(play, (6, 5), (7, 5), (8, 5));
        Play(play, (6, 5), (7, 5), (8, 5));
        Assert.Equal(1, play.ingCounter);
        Play(play, (6, 3), (7, 3), (8, 3));
        Play(play, (6, 3), (7, 3), (8, 3));
        Play(play, (8, 4), (8, 3), (7, 3));

        Assert.Equal(0, play.ingCounter);
        Assert.True(Won());
    }

    // Level 65: the bird's cells (rows 2-3, columns 3-5) sit beside the tutorial's two chains, which
    // free three of them; the stripe the second leaves and two more chains free the rest, and the
    // bird flies off, which wins the level.
    [Fact]
    public void LevelSixtyFivesBirdIsFreedAndWinsIt()
    {
        GamePlay play = Start.Level(65, 65, true);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput, 20f));
        Assert.Equal(ObjectiveMode.Bird, GamePlayUI.instance.thisLevelObjective);
        Func<string> caged = () => string.Join(" ", play.princessBlocksList.SelectMany(l => l).Select(b => b._RowID + "_" + b._ColumnID));
        Assert.Equal("2_3 2_4 2_5 3_3 3_4 3_5", caged());

        Play(play, (1, 4), (1, 5), (1, 6));
        Play(play, (4, 0), (3, 0), (3, 1), (3, 2));
        Assert.Equal("2_3 3_4 3_5", caged());
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));
        Play(play, (3, 2));
        Play(play, (3, 6), (4, 5), (5, 5));
        Play(play, (1, 2), (1, 3), (1, 4));

        Assert.Equal(0, play.princessCounter);
        Assert.True(Won());
    }

    // Level 5: after its video of the cat's path (closed with its play button) the in-game tutorial
    // points at a chain beside the stones on the path ahead of the cat, then at one through the
    // candies they covered, and the cat walks on into the emptied cells; two more chains on the
    // path bring it to the fish, whose order wins the level.
    [Fact]
    public void LevelFivesCatWalksItsPathToTheFishAndWinsIt()
    {
        GamePlay play = Start.Level(5, 6, true);
        GamePlayUI.instance.videoHelp.GetComponent<Help>().onPlay(null);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("HelpMatchCatPath") != null && InputController.canInput, 20f));
        EngineLoop.Run(1f);
        Assert.Equal(ObjectiveMode.Cat, GamePlayUI.instance.thisLevelObjective);
        Func<string> path = () => string.Join(" ", play.NewGoalPathBlockList[0].Select(b => b._RowID + "_" + b._ColumnID));
        Assert.Equal("1_2 2_2 3_2 3_3 3_4 3_5 4_5 5_5", path());
        Assert.Same(GamePlayUI.instance.CatCharacter.transform.parent.gameObject, play._BlockList[1][2]._Candy);

        Play(play, (1, 1), (2, 1), (3, 1));
        Play(play, (2, 2), (3, 2), (4, 3), (4, 4), (5, 4));
        Assert.Equal("3_2 3_3 3_4 3_5 4_5 5_5", path());
        Play(play, (2, 3), (3, 3), (3, 4));
        Play(play, (3, 5), (4, 5), (4, 6));

        Assert.True(Won());
    }
}
