using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The board game: a level read from its XML builds the board; the player links candies of one
// colour by dragging across them (GamePlayInput), and GamePlay removes, scores and refills them.
// The tests play level 3: level 1 opens with its looping video tutorial (VideoMatch4), which
// pauses the game until the player closes it. The boss levels (11, 81, 161) are played last.
public class BoardTests
{
    // A candy's colour is the digit of its name (a rainbow keeps the rest, ",Chocolate") and its
    // sprite. Cells without a candy (the empty rows under levels 1 to 3) keep none.
    static void Paint(BlockManager b, int colour)
    {
        if (b._Candy == null) return;
        b._Candy.name = "Candy_" + colour + b._Candy.name.Substring(7);
        b._Candy.GetComponent<tk2dSprite>().SetSprite("Candy_" + colour);
    }

    // Paints the board in colours 2 to 4 so no two neighbours in a row or a column share a colour
    // (only the down-right diagonals do); the tests paint their chain in colour 1.
    static void PaintNoMatches(GamePlay play)
    {
        foreach (var row in play._BlockList)
            foreach (var b in row)
                Paint(b, 2 + (b._RowID + 2 * b._ColumnID) % 3);
    }

    // Paints the board in colours 2 to 5 so that no two neighbours, diagonal ones too, share a
    // colour: no chain can be made.
    static void PaintNoChain(GamePlay play)
    {
        foreach (var row in play._BlockList)
            foreach (var b in row)
                Paint(b, 2 + b._RowID % 2 * 2 + b._ColumnID % 2);
    }

    static Vector3 ScreenPoint(BlockManager b) => Start.ScreenPoint(b._Block.position);

    // Presses on the first block, drags over the others and lets go, a frame apart.
    internal static void Drag(params BlockManager[] path)
    {
        Input.SetMouse(ScreenPoint(path[0]), true);
        EngineLoop.Tick(1 / 30f);
        foreach (var b in path.Skip(1))
        {
            Input.SetMouse(ScreenPoint(b), true);
            EngineLoop.Tick(1 / 30f);
        }
        Input.SetMouse(ScreenPoint(path[path.Length - 1]), false);
        EngineLoop.Tick(1 / 30f);
    }

    // Paints `path` in colour 1 (or `colour`) on a board without matches and drags across it (a
    // tap when it is one candy).
    internal static void Chain(GamePlay play, params BlockManager[] path) => Chain(play, 1, path);

    internal static void Chain(GamePlay play, int colour, params BlockManager[] path)
    {
        PaintNoMatches(play);
        foreach (var b in path) Paint(b, colour);
        Drag(path);
    }

    // The chain played (Chain), then a wait until the board has settled and takes the next touch.
    internal static void Play(GamePlay play, params BlockManager[] path)
    {
        Chain(play, path);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);
        EngineLoop.Run(1f);
    }

    internal static BlockManager[] Row(GamePlay play, int row, int length) => Enumerable.Range(0, length).Select(col => play._BlockList[row][col]).ToArray();

    // A chain along row 5, past its eighth candy back along row 6.
    static BlockManager[] Snake(GamePlay play, int length) => Enumerable.Range(0, length).Select(i => i < 8 ? play._BlockList[5][i] : play._BlockList[6][15 - i]).ToArray();

    [Fact]
    public void LevelFromXmlBuildsItsBoard()
    {
        GamePlay play = Start.Level(3);

        Assert.Equal(9, play._BlockList.Count);
        Assert.All(play._BlockList, row => Assert.Equal(8, row.Count));
        Assert.Equal(64, play.totalUsebleBlockList.Count);
        Assert.All(play.totalUsebleBlockList, b =>
        {
            Assert.Equal(b._RowID + "_" + b._ColumnID, b._Block.name);
            Assert.Matches("^Candy_[1-5]$", b._Candy.name);
        });
        Assert.Same(play._BlockList[1][0], play._BlockList[0][0]._DownAdjacentBlock);
        Assert.Same(play._BlockList[1][1], play._BlockList[0][0]._RightDownAdjacentBlock);
        Assert.Equal(25, GamePlayUI.instance.moveCount);
        Assert.Equal("25", GamePlayUI.instance.txtMoves.text);
        Assert.Equal(2500, play.targetScore);
        Assert.True(play.objectives[0]);
    }

    // A straight chain.
    [Fact]
    public void ChainOfThreeIsRemovedScoredRefilledAndUsesAMove()
    {
        GamePlay play = Start.Level(3);
        PaintNoMatches(play);
        var chain = new[] { play._BlockList[5][0], play._BlockList[5][1], play._BlockList[5][2] };
        foreach (var b in chain) Paint(b, 1);
        var oldCandies = chain.Select(b => b._Candy).ToList();
        int score = play.levelScore;

        Drag(chain);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);

        Assert.True(play.levelScore > score);
        Assert.Equal(24, GamePlayUI.instance.moveCount);
        Assert.All(play.totalUsebleBlockList, b => Assert.NotNull(b._Candy));
        Assert.All(chain, b => Assert.DoesNotContain(b._Candy, oldCandies));
    }

    [Fact]
    public void ChainOfTwoMatchesNothingAndGoesBack()
    {
        GamePlay play = Start.Level(3);
        PaintNoMatches(play);
        var pair = new[] { play._BlockList[5][0], play._BlockList[5][1] };
        foreach (var b in pair) Paint(b, 1);
        var candies = play.totalUsebleBlockList.Select(b => b._Candy).ToList();

        Drag(pair);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);

        Assert.Equal(25, GamePlayUI.instance.moveCount);
        Assert.Equal(candies, play.totalUsebleBlockList.Select(b => b._Candy).ToList());
        Assert.Equal(0, play.levelScore);
    }

    // A chain of five leaves a special candy (a striped one) at its end, one of ten a rainbow (row
    // 5, then back along row 6). A tap on the striped one, which uses no move, or a chain through
    // either sets it off, the touch (which dims every candy that can't link with it) logging
    // nothing: it scores (the striped one clears its line, the rainbow the candies of a colour),
    // and the board takes the next chain.
    [Theory]
    [InlineData(5, false)]
    [InlineData(5, true)]
    [InlineData(10, true)]
    public void ASpecialCandyGoesOffWhenTappedOrChainedAndPlayGoesOn(int length, bool chained)
    {
        GamePlay play = Start.Level(3);
        Play(play, Snake(play, length));
        BlockManager special = play.totalUsebleBlockList.Single(b => b._Candy.tag != "0");
        int score = play.levelScore;

        string log = DeviceTests.Logged(() =>
        {
            if (chained)
                Play(play, special, play._BlockList[special._RowID][special._ColumnID - 1], play._BlockList[special._RowID][special._ColumnID - 2]);
            else
                Play(play, special);
        });

        Assert.DoesNotContain("Exception", log);
        Assert.All(play.totalUsebleBlockList, b => Assert.Equal("0", b._Candy.tag));
        Assert.True(play.levelScore >= score + 150 + 8 * 25);
        Assert.Equal(chained ? 23 : 24, GamePlayUI.instance.moveCount);
        Play(play, Row(play, 2, 3));
        Assert.Equal(chained ? 22 : 23, GamePlayUI.instance.moveCount);
    }

    // A chain of eight shows the bomb preview of its colour while dragged and leaves a bomb at its
    // end; the next chain, which dims the bomb with the other candies, is taken.
    [Fact]
    public void AChainOfEightLeavesABombAndTheNextChainIsTaken()
    {
        GamePlay play = Start.Level(3);
        PaintNoMatches(play);
        var chain = Row(play, 5, 8);
        foreach (var b in chain) Paint(b, 1);
        foreach (var b in chain)
        {
            Input.SetMouse(ScreenPoint(b), true);
            EngineLoop.Tick(1 / 30f);
        }
        Assert.True(GamePlayInput.instance.PowerIndicate[0].gameObject.activeSelf);
        Input.SetMouse(ScreenPoint(chain[7]), false);
        EngineLoop.Tick(1 / 30f);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);
        EngineLoop.Run(1f);
        Assert.Single(play.totalUsebleBlockList, b => b._Candy.tag == "3");

        Play(play, Row(play, 2, 3));

        Assert.Equal(23, GamePlayUI.instance.moveCount);
    }

    // A chain may step to a diagonal neighbour, as the possible-move check counts it: dragged
    // from cell centre to cell centre, it passes between the side neighbours and is taken.
    [Fact]
    public void AChainWithADiagonalStepIsTaken()
    {
        GamePlay play = Start.Level(3, 3);
        PaintNoChain(play);
        var chain = new[] { play._BlockList[0][0], play._BlockList[1][1], play._BlockList[0][2] };
        foreach (var b in chain) Paint(b, 1);

        Drag(chain);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);

        Assert.Equal(145, play.levelScore);
        Assert.Equal(24, GamePlayUI.instance.moveCount);
    }

    // A board without a chain is shuffled once the idle hint finds no move (a tap restarts its
    // wait), and the move it then finds is taken by a drag.
    [Fact]
    public void ABoardWithoutAChainIsShuffledToOneThatHasAMove()
    {
        GamePlay play = Start.Level(3, 3);
        PaintNoChain(play);
        Assert.Empty(MatchIndicator.instance.FindPossibleMove());

        Drag(play._BlockList[3][3]);
        EngineLoop.Run(8f);
        EngineLoop.RunUntil(() => InputController.canInput, 10f);
        var move = MatchIndicator.instance.FindPossibleMove();
        Assert.Equal(3, move.Count);
        Drag(move.ToArray());
        EngineLoop.RunUntil(() => InputController.canInput, 10f);

        Assert.Equal(145, play.levelScore);
        Assert.Equal(24, GamePlayUI.instance.moveCount);
    }

    // The boss levels: level 11 (boss 1), 81 (boss 2) and 161 (boss 3), each up to its boss's help
    // (level 11's after its video tutorial, closed with its play button), once the boss has landed.
    static GamePlay BossLevel(int level)
    {
        GamePlay play = Start.Level(level, level, true);
        if (level == 11)
            GamePlayUI.instance.videoHelp.GetComponent<Help>().onPlay(null);
        Transform top = GamePlayUI.instance.TopPanel.transform;
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput && !GamePlayUI.instance.isGamePaused
            && top.Find("bossObj") != null && top.Find("bossObj").gameObject.activeSelf, 20f));
        return play;
    }

    // A level's help played as it asks, step by step (the chain or candy it points at, its OK
    // button), or ended by its skip button; then the board takes input.
    internal static void EndTheHelp(bool skip)
    {
        for (int i = 0; i < 5 && GamePlayUI.instance.isHelpOnScreen; i++)
        {
            EngineLoop.RunUntil(() => InputController.canInput && (GameObject.Find("SkipBtn") ?? GameObject.Find("btnPurple(Clone)")) != null, 10f);
            GameObject ok = GameObject.Find("btnPurple(Clone)"), skipButton = GameObject.Find("SkipBtn");
            BlockManager[] asked = GamePlayUI.instance.HelpMatchCandyCount.ToArray();
            if (skip && skipButton != null)
                FlowTests.Tap(GameProcess.instance.boardCam, skipButton.transform.position);
            else if (asked.Length > 0)
                Drag(asked);
            else if (ok != null)
                FlowTests.Tap(GameProcess.instance.boardCam, ok.transform.position);
            EngineLoop.Run(4f);
        }
        Assert.False(GamePlayUI.instance.isHelpOnScreen);
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput, 5f));
    }

    // A chain of `colour` (Chain) on the lowest three side by side cells that hold plain candies
    // (the boss's attacks take some), and a wait until the board has settled.
    static void Move(GamePlay play, int colour)
    {
        Chain(play, colour, play._BlockList.AsEnumerable().Reverse().SelectMany(row => row.Take(7).Select(b => row.Skip(b._ColumnID).Take(3).ToArray()))
            .First(cells => cells.All(b => b._BlockType == 46 && b._Candy != null && b._Candy.tag == "0")));
        EngineLoop.RunUntil(() => InputController.canInput, 10f);
        EngineLoop.Run(3f);
    }

    static float Health(GamePlay play) => play.healthBar.GetComponent<RectTransform>().sizeDelta.x;

    // A boss level shows its boss, its health bar full and the boss objective panel; the help asks
    // for a chain of one of the boss's colours, which the shipped board holds: dragged, it hits the
    // boss (its health bar falls). Played on as it asks (level 11's, a striped candy tapped, which
    // fills the on-fire bar, whose shock on the boss brings its last step), the help ends, and the
    // board takes the next chain.
    [Theory]
    [InlineData(11, 1)]
    [InlineData(81, 2)]
    [InlineData(161, 3)]
    public void ABossLevelShowsItsBossAndItsHelpsChainHitsIt(int level, int boss)
    {
        GamePlay play = BossLevel(level);
        GamePlayUI ui = GamePlayUI.instance;
        Assert.Equal((ObjectiveMode.Boss1 + boss - 1, boss), (ui.thisLevelObjective, play.bossNo));
        Assert.Equal("boss" + boss, ui.BossCharacter.name);
        Assert.Equal(142f, Health(play));
        Assert.Equal(3, ui.BossObjectiveContainer.childCount);

        BlockManager[] asked = ui.HelpMatchCandyCount.ToArray();
        Assert.Single(asked.Select(b => b._Candy.name).Distinct());
        Assert.Contains(int.Parse(asked[0]._Candy.name.Substring(6)), play.ColorToDisplayForBoss);
        Drag(asked);
        Assert.True(EngineLoop.RunUntil(() => Health(play) < 142f, 10f));

        EndTheHelp(false);
        int moves = ui.moveCount;
        Move(play, 1);
        Assert.Equal(moves - 1, ui.moveCount);
    }

    // Level 11's boss attacks every fourth move, boxing cells in (chains of a colour that does not
    // hit it leave it undazed); chains of its colours beat it, and the level is won.
    [Fact]
    public void ABossAttacksAtItsIntervalAndBeatingItWinsTheLevel()
    {
        GamePlay play = BossLevel(11);
        EndTheHelp(true);
        for (int move = 1; move <= 3; move++)
            Move(play, 5);
        Assert.All(play.totalBlockList, b => Assert.Equal(46, b._BlockType));
        Move(play, 5);
        Assert.Contains(play.totalBlockList, b => b._BlockType == 55);

        for (int i = 0; i < 20 && Object.FindObjectOfType<LevelComplete>() == null; i++)
            Move(play, 1);
        EngineLoop.Run(10f);
        Assert.Equal("LevelComplete", StackManager.Instance.PeekScreen().name);
    }

    // Chains of a colour that does not hit level 81's boss leave it whole: played out of moves,
    // the level offers the rescue.
    [Fact]
    public void ABossLevelPlayedOutOfMovesIsLost()
    {
        GamePlay play = BossLevel(81);
        EndTheHelp(true);
        for (int i = 0; i < 30 && Object.FindObjectOfType<RescueScreen>() == null; i++)
            Move(play, 5);
        Assert.NotNull(Object.FindObjectOfType<RescueScreen>());
        Assert.Equal(0, GamePlayUI.instance.moveCount);
        Assert.Equal(142f, Health(play));
    }
}
