using System.Collections.Generic;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using Xunit;

// The board game: a level read from its XML builds the board; the player links candies of one
// colour by dragging across them (GamePlayInput), and GamePlay removes, scores and refills them.
// The tests play level 3: level 1 opens with its looping video tutorial (VideoMatch4), which
// pauses the game until the player closes it.
public class BoardTests
{
    // Starts level `level` the way EpisodeScreen does: the GamePlay screen is spawned and the four
    // gameplay components are added to its root panel; then the level intro runs.
    static GamePlay StartLevel(int level)
    {
        EngineLoop.Reset();
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        EngineLoop.Placeholder("UserProfile", typeof(UserProfile));
        EngineLoop.Placeholder("ParticleSpawner", typeof(ParticleSpawner));
        UserProfile.SetCurrentLevel(level);
        // The screens a level start spawns are absent prefabs: the GamePlay screen carries
        // GamePlayUI with the board's input and sounds, and the art lists they read by position (a
        // chain line per candy colour, the sugar crush stars, a clip per chain length up to 11);
        // the level objective popup carries LevelObjective.
        GameObject screen = AbsentPrefab(Singleton<StackManager>.Instance.UIScreensContainer, "GamePlay", typeof(GamePlayUI), typeof(GamePlayInput), typeof(GamePlaySounds));
        GamePlayUI ui = screen.GetComponent<GamePlayUI>();
        Blanks(ui.DragSprite, 7);
        Blanks(ui.sugarCrushStars, 8);
        Blanks(screen.GetComponent<GamePlaySounds>().CandyCountSounds, 11);
        // The characters are spawned by the level; the prefab holds none.
        ui.FairyCharacter = ui.RabbitCharacter = ui.Rabbit_Cat_Character = ui.CatCharacter = ui.BossCharacter = ui.ParrotCharacter = null;
        AbsentPrefab((PrefabContainer)Resources.Load("Scriptables/LevelObjectivePrefabContainer"), "Level-Objective-00", typeof(LevelObjective));
        Singleton<StackManager>.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);
        GameObject panel = GamePlayUI.instance.GamePlayRootPanel;
        panel.AddComponent<GameProcess>();
        panel.AddComponent<GamePlay>();
        panel.AddComponent<LevelReader>();
        panel.AddComponent<MatchIndicator>();
        EngineLoop.RunUntil(() => InputController.canInput && !GamePlayUI.instance.isHelpOnScreen, 20f);
        return GamePlay.instance;
    }

    // Lists in the container, under the name the game spawns it by, the prefab the absent asset
    // would be: an unspawned placeholder (the stand-in's blank prefab) carrying these components.
    static GameObject AbsentPrefab(PrefabContainer container, string name, params System.Type[] components)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + components[0].Name);
        prefab.name = name;
        foreach (var c in components.Skip(1)) prefab.AddComponent(c);
        container.prefabs.Add(prefab);
        return prefab;
    }

    static void Blanks<T>(List<T> list, int count) where T : Object
    {
        for (int i = 1; i <= count; i++) list.Add(Resources.Load<T>("Art/" + typeof(T).Name + i));
    }

    static void Paint(BlockManager b, int colour)
    {
        b._Candy.name = "Candy_" + colour;
    }

    // Paints the board in colours 2 to 4 so no two neighbours in a row or a column share a colour
    // (only the down-right diagonals do); the tests paint their chain in colour 1.
    static void PaintNoMatches(GamePlay play)
    {
        foreach (var row in play._BlockList)
            foreach (var b in row)
                Paint(b, 2 + (b._RowID + 2 * b._ColumnID) % 3);
    }

    static Vector3 ScreenPoint(BlockManager b)
    {
        Camera cam = Camera.main;
        Vector3 p = b._Block.position - cam.transform.position;
        float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
        return new Vector3((p.x / w + 1) / 2 * Screen.width, (p.y / h + 1) / 2 * Screen.height, 0);
    }

    // Presses on the first block, drags over the others and lets go, a frame apart.
    static void Drag(params BlockManager[] path)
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

    [Fact]
    public void LevelFromXmlBuildsItsBoard()
    {
        GamePlay play = StartLevel(3);

        Assert.Equal(8, play._BlockList.Count);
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
        Assert.Equal(2500, play.targetScore);
        Assert.True(play.objectives[0]);
    }

    // A straight chain: the stand-in's colliders are unit squares, wider than a cell, so a
    // diagonal drag meets a side neighbour's collider before the diagonal one.
    [Fact]
    public void ChainOfThreeIsRemovedScoredRefilledAndUsesAMove()
    {
        GamePlay play = StartLevel(3);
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
        GamePlay play = StartLevel(3);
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

    [Fact]
    public void RunningOutOfMovesFailsTheLevel()
    {
        GamePlay play = StartLevel(3);
        play.targetScore = int.MaxValue;
        GamePlayUI.instance.moveCount = 1;
        PaintNoMatches(play);
        var chain = new[] { play._BlockList[5][0], play._BlockList[5][1], play._BlockList[5][2] };
        foreach (var b in chain) Paint(b, 1);

        Drag(chain);
        EngineLoop.RunUntil(() => GameProcess.instance.levelResultCalled, 10f);

        Assert.True(play.gameOver);
        Assert.False(play.sugerCrushComplete);
        Assert.True(GameProcess.instance.levelResultCalled);
    }

    [Fact]
    public void ReachingTheTargetCompletesTheLevel()
    {
        GamePlay play = StartLevel(3);
        play.targetScore = 1;
        PaintNoMatches(play);
        var chain = new[] { play._BlockList[5][0], play._BlockList[5][1], play._BlockList[5][2] };
        foreach (var b in chain) Paint(b, 1);

        Drag(chain);
        EngineLoop.RunUntil(() => GameProcess.instance.levelResultCalled, 60f);

        Assert.True(play.sugerCrushComplete);
        Assert.False(play.gameOver);
        Assert.True(GameProcess.instance.TotalLevelScore > 0);
    }
}
