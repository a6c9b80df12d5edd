using System;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The elements a level carries, each on a level that holds it (where a tutorial teaches it, on that
// tutorial's level), started from the map's level button: the tutorial points at the element, the
// player drags the chain its hand shows on the level's own candies, and the element does what the
// game does with it; its objective counts, and clearing it wins the level.
public class LevelElementTests : IDisposable
{
    public void Dispose()
    {
        Start.NewInstall();
    }

    // A chain the player drags on the board as it is, then the board settles (the chain's
    // collections still run a while after input is back).
    static void Step(params BlockManager[] path)
    {
        BoardTests.Drag(path);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);
        EngineLoop.Run(3f);
    }

    static int Count(GamePlay play, string tag) => play.totalUsebleBlockList.Count(b => b._Candy != null && b._Candy.tag == tag);

    static bool Won() => EngineLoop.RunUntil(() => Object.FindObjectOfType<LevelComplete>() != null, 60f);

    static string OrderLeft(int order) => GamePlayUI.instance.ObjectiveRoot.Find("img-gameobjective-" + order + "/txt-Count").GetComponent<Text>().text;

    // A help's button (its skip, its OK) tapped once it is up.
    static void TapHelpButton(string name)
    {
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find(name) != null && InputController.canInput, 10f));
        EngineLoop.Run(1f);
        FlowTests.Tap(GameProcess.instance.boardCam, GameObject.Find(name).transform.position);
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));
    }

    // Level 28: the tutorial's chain ends beside the gift box, whose one hit opens it into the power
    // its level gives, a striped candy; the tutorial then points at that candy, whose tap ends it.
    // The other box opens after three hits, which meets the order.
    [Fact]
    public void AGiftBoxHitBesideChainsOpensIntoAPower()
    {
        GamePlay play = Start.Level(28, 28, true);
        var L = play._BlockList;
        Assert.Equal(new[] { L[0][3], L[1][4], L[2][4], L[3][4] }, GamePlayUI.instance.HelpMatchCandyCount);
        Assert.Equal("25", L[4][4]._Candy.tag);

        Step(L[0][3], L[1][4], L[2][4], L[3][4]);
        Assert.Equal("1", L[4][4]._Candy.tag);
        Assert.Equal(new[] { L[4][4] }, GamePlayUI.instance.HelpMatchCandyCount);
        Step(L[4][4]);
        Assert.False(GamePlayUI.instance.isHelpOnScreen);

        BoardTests.Play(play, L[7][0], L[6][1], L[7][2]);
        Assert.True(Won());
    }

    // Level 101, whose boost screen shows the cookie jar's mode, the one played: the jam spreads
    // along the tutorial's chain, which starts on it, and along the line of the striped candy the
    // chain leaves, which the tutorial then points at; chains that start on jam spread it on until
    // the order is met.
    [Fact]
    public void TheCookieJarsJamSpreadsAlongChainsThatStartOnIt()
    {
        GamePlay play = Start.Level(101, 101, true);
        Assert.Equal(ObjectiveMode.Caramel, GamePlayUI.instance.thisLevelObjective);
        Assert.Equal(Singleton<LevelAverageRetryController>.Instance.currentObjectiveMode, GamePlayUI.instance.thisLevelObjective);
        var L = play._BlockList;
        Assert.NotNull(L[1][0]._Block.Find("root/JamObj"));

        Step(L[1][0], L[1][1], L[1][2], L[2][2]);
        Assert.Equal(3, play.totalJam);
        Assert.All(new[] { L[1][1], L[1][2], L[2][2] }, b => Assert.NotNull(b._Block.Find("root/JamObj")));
        Step(L[2][2]);
        Assert.False(GamePlayUI.instance.isHelpOnScreen);
        Assert.All(play._BlockList, row => Assert.NotNull(row[2]._Block.Find("root/JamObj")));

        for (int r = 0; r < 9 && Object.FindObjectOfType<LevelComplete>() == null; r++)
            BoardTests.Play(play, L[r][2], L[r][3], L[r][4], L[r][5]);
        Assert.True(Won());
    }

    // Level 121: the tutorial's chains run through rock candies of their colour, which they
    // collect; chains through the last two meet the order.
    [Fact]
    public void RockCandiesAreCollectedByTheChainsThroughThem()
    {
        GamePlay play = Start.Level(121, 121, true);
        var L = play._BlockList;
        Assert.Equal(5, Count(play, "31"));
        Assert.Contains(L[1][3], GamePlayUI.instance.HelpMatchCandyCount);

        Step(L[1][2], L[1][3], L[1][4]);
        Assert.Equal(4, Count(play, "31"));
        Assert.Contains(L[2][2], GamePlayUI.instance.HelpMatchCandyCount);
        Step(L[1][1], L[2][2], L[3][1], L[3][2], L[3][3], L[3][4], L[3][5]);
        Assert.Equal(2, Count(play, "31"));
        Assert.False(GamePlayUI.instance.isHelpOnScreen);

        BoardTests.Play(play, L[5][1], L[6][1], L[7][1]);
        BoardTests.Play(play, L[7][5], L[7][6], L[7][7]);
        Assert.True(Won());
    }

    // Level 145: a two-colour rock candy joins a chain of either of its colours, which goes on in
    // the other; the tutorial's chains cross two of them, which they collect.
    [Fact]
    public void ATwoColourRockCandyLinksAChainOfItsColours()
    {
        GamePlay play = Start.Level(145, 145, true);
        var L = play._BlockList;
        Assert.Equal(4, Count(play, "34"));
        Assert.Contains(L[2][4], GamePlayUI.instance.HelpMatchCandyCount);

        Step(L[2][2], L[2][3], L[2][4], L[2][5], L[2][6]);
        Assert.Equal(3, Count(play, "34"));
        Assert.Contains(L[3][8], GamePlayUI.instance.HelpMatchCandyCount);
        Step(L[0][8], L[1][8], L[2][8], L[3][8], L[4][8], L[5][8], L[6][7], L[5][6]);
        Assert.Equal(2, Count(play, "34"));
        Assert.False(GamePlayUI.instance.isHelpOnScreen);
    }

    // Level 30: a chain on jelly takes a layer off each cell under it, and a chain beside a stone a
    // layer off the stone, whose candy shows once it is gone; with both cleared the level is won.
    [Fact]
    public void ChainsBreakTheJellyUnderThemAndTheStoneBesideThem()
    {
        GamePlay play = Start.Level(30, 30);
        var L = play._BlockList;
        Assert.Equal(5, play.jellyCounter);
        Assert.False(L[6][7]._Candy.activeSelf);

        BoardTests.Play(play, L[5][6], L[5][7], L[5][8]);
        Assert.Equal(1, play.stoneCounter);
        Assert.Equal(14, L[6][7]._BlockType);
        BoardTests.Play(play, L[5][6], L[5][7], L[5][8]);
        Assert.True(L[6][7]._Candy.activeSelf);
        BoardTests.Play(play, L[8][0], L[8][1], L[8][2]);
        Assert.Equal(2, play.jellyCounter);
        Assert.Equal(46, L[8][0]._BlockType);
        BoardTests.Play(play, L[7][0], L[7][1], L[7][2]);
        Assert.Equal(43, L[7][0]._BlockType);
        BoardTests.Play(play, L[7][0], L[7][1], L[7][2]);
        Assert.True(Won());
    }

    // Level 31: chains beside six-layer covers peel a layer a hit; every second move a moves candy
    // falls from the top, and a chain through it adds its moves.
    [Fact]
    public void SixLayerCoversPeelAndAMovesCandyFallsFromTheTop()
    {
        Start.MapAt(32);
        GamePlay play = Start.PlayButton(Start.LevelButton(31));
        var L = play._BlockList;
        Assert.Equal(35, L[4][4]._BlockType);

        BoardTests.Play(play, L[3][3], L[3][4], L[3][5]);
        Assert.Equal(34, L[4][4]._BlockType);
        BoardTests.Play(play, L[8][0], L[8][1], L[8][2]);
        BlockManager moves = play.totalUsebleBlockList.Single(b => b._Candy.tag == "7");
        int left = GamePlayUI.instance.moveCount;
        BoardTests.Play(play, moves, moves._AdjacentBlocks.First(b => b._Candy.tag == "0"), moves._AdjacentBlocks.Last(b => b._Candy.tag == "0"));
        Assert.Equal(left - 1 + 5, GamePlayUI.instance.moveCount);
    }

    // Level 23: the tutorial's first chain runs beside the gummy rabbits (wrappers of two layers,
    // block type 53; of one, 52), wears them down and collects the one at its end; its skip button
    // (on the board's layer 8, where the help buttons are) ends the second step, and the chain that
    // step asked for collects the other six, the order of seven, which wins the level.
    [Fact]
    public void GummyRabbitsAreCollectedByTheChainsBesideThem()
    {
        GamePlay play = Start.Level(23, 23, true);
        var L = play._BlockList;
        Func<int[]> wrappers = () => L.SelectMany(r => r).Select(b => b._BlockType).Where(t => t >= 52 && t <= 54).ToArray();
        Assert.Equal(new[] { 53, 53, 53, 53, 52, 53, 52 }, wrappers());
        Assert.Equal(new[] { L[3][2], L[3][3], L[4][3], L[5][3], L[6][3], L[7][3] }, GamePlayUI.instance.HelpMatchCandyCount);

        Step(L[3][2], L[3][3], L[4][3], L[5][3], L[6][3], L[7][3]);
        Assert.Equal(new[] { 52, 52, 52, 52, 52, 52 }, wrappers());
        TapHelpButton("SkipBtn");
        Step(L[4][3], L[5][3], L[6][3], L[6][2], L[6][1]);
        Assert.Empty(wrappers());
        Assert.True(Won());
    }

    // Level 41: after its video (watched until its candy has reached the rabbit, then
    // closed with its play button) the tutorial points at three chains, each from a coin through
    // candies of one colour into the coin machine; each coin drops into the machine, the order of
    // three counts down, and the third wins the level.
    [Fact]
    public void CoinsDropIntoTheCoinMachine()
    {
        GamePlay play = Start.Level(41, 41, true);
        string log = DeviceTests.Logged(() =>
        {
            EngineLoop.Run(7f);
            GamePlayUI.instance.videoHelp.GetComponent<Help>().onPlay(null);
            Assert.True(EngineLoop.RunUntil(() => GameObject.Find("HelpMatchBoxCoin") != null && InputController.canInput, 20f));
        });
        Assert.DoesNotContain("Exception", log);
        var L = play._BlockList;
        Assert.Equal(ObjectiveMode.Gumball, GamePlayUI.instance.thisLevelObjective);
        Assert.Equal(new[] { L[1][3], L[2][3], L[3][4], L[4][4] }, GamePlayUI.instance.HelpMatchCandyCount);
        Assert.Equal(("35", "36"), (L[1][3]._Candy.tag, L[4][4]._Candy.tag));

        Step(L[1][3], L[2][3], L[3][4], L[4][4]);
        Assert.Equal("2", OrderLeft(52));
        Step(L[7][2], L[7][3], L[6][4], L[5][4], L[4][4]);
        Assert.Equal("1", OrderLeft(52));
        Step(L[0][0], L[1][0], L[2][0], L[3][0], L[3][1], L[4][1], L[5][2], L[5][3], L[5][4], L[4][4]);
        Assert.Equal(0, Count(play, "35"));
        Assert.True(Won());
    }

    // Level 56, the rabbit's: its ingredient objective is the rabbit mode, whose rabbit takes each
    // ingredient that drops out at an exit. The tutorial's chain of four runs under the first one,
    // the stripe it leaves, tapped, takes the column out and the ingredient drops out at the
    // bottom; after the tutorial's OK, chains under the other two bring them down, the third
    // winning the level.
    [Fact]
    public void IngredientsBroughtDownToTheirExitsGoToTheRabbit()
    {
        GamePlay play = Start.Level(56, 57, true);
        var L = play._BlockList;
        Assert.Equal(ObjectiveMode.Rabbit, GamePlayUI.instance.thisLevelObjective);
        Assert.Equal(new[] { "16", "16", "16" }, new[] { L[2][1], L[0][3], L[2][5] }.Select(b => b._Candy.tag));
        Assert.Equal(new[] { L[3][1], L[4][1], L[5][1], L[6][1] }, GamePlayUI.instance.HelpMatchCandyCount);

        Step(L[3][1], L[4][1], L[5][1], L[6][1]);
        Step(L[6][1]);
        Assert.True(EngineLoop.RunUntil(() => play.ingCounter == 2, 10f));
        TapHelpButton("btnPurple(Clone)");
        for (int i = 0; i < 2; i++)
            Step(L[6][5], L[7][5], L[8][5]);
        Assert.True(EngineLoop.RunUntil(() => play.ingCounter == 1, 10f));
        for (int i = 0; i < 2; i++)
            Step(L[6][3], L[7][3], L[8][3]);
        Step(L[8][4], L[8][3], L[7][3]);
        Assert.True(EngineLoop.RunUntil(() => play.ingCounter == 0, 10f));
        Assert.True(Won());
    }

    // Level 65: the bird's cells (rows 2-3, columns 3-5) sit beside the tutorial's two chains,
    // which free three of them; the stripe the second leaves and two more chains free the rest,
    // and the bird flies off, which wins the level.
    [Fact]
    public void ABirdIsFreedByTheChainsAroundIt()
    {
        GamePlay play = Start.Level(65, 65, true);
        var L = play._BlockList;
        Assert.Equal(ObjectiveMode.Bird, GamePlayUI.instance.thisLevelObjective);
        Func<string> caged = () => string.Join(" ", play.princessBlocksList.SelectMany(l => l).Select(b => b._RowID + "_" + b._ColumnID));
        Assert.Equal("2_3 2_4 2_5 3_3 3_4 3_5", caged());

        Step(L[1][4], L[1][5], L[1][6]);
        Step(L[4][0], L[3][0], L[3][1], L[3][2]);
        Assert.Equal("2_3 3_4 3_5", caged());
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));
        Step(L[3][2]);
        Step(L[3][6], L[4][5], L[5][5]);
        Step(L[1][2], L[1][3], L[1][4]);
        Assert.Equal(0, play.princessCounter);
        Assert.True(Won());
    }

    // Level 5: after its video of the cat's path (closed with its play button) the tutorial points
    // at a chain beside the stones on the path ahead of the cat, then at one through the candies
    // they covered, and the cat walks on into the emptied cells; two more chains on the path bring
    // it to the fish, whose order wins the level.
    [Fact]
    public void TheCatWalksItsPathToTheFish()
    {
        GamePlay play = Start.Level(5, 6, true);
        GamePlayUI.instance.videoHelp.GetComponent<Help>().onPlay(null);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("HelpMatchCatPath") != null && InputController.canInput, 20f));
        EngineLoop.Run(1f);
        var L = play._BlockList;
        Assert.Equal(ObjectiveMode.Cat, GamePlayUI.instance.thisLevelObjective);
        Func<string> path = () => string.Join(" ", play.NewGoalPathBlockList[0].Select(b => b._RowID + "_" + b._ColumnID));
        Assert.Equal("1_2 2_2 3_2 3_3 3_4 3_5 4_5 5_5", path());
        Assert.Same(L[1][2]._Candy, GamePlayUI.instance.CatCharacter.transform.parent.gameObject);

        Step(L[1][1], L[2][1], L[3][1]);
        Step(L[2][2], L[3][2], L[4][3], L[4][4], L[5][4]);
        Assert.Equal("3_2 3_3 3_4 3_5 4_5 5_5", path());
        Step(L[2][3], L[3][3], L[3][4]);
        Step(L[3][5], L[4][5], L[4][6]);
        Assert.True(Won());
    }
}
