using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one static world (EngineLoop), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingTests
{
    // LoadingScreen asks for MainScene and moves its bar with the load: the fill grows to 1 and the bee
    // sits at 210 times the fill.
    [Fact]
    public void LoadingScreenFollowsMainSceneLoad()
    {
        Start.NewInstall();
        EngineLoop.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("LoadingScene");
        EngineLoop.Tick(1 / 30f);
        var screen = Object.FindObjectOfType<LoadingScreen>();

        var frames = new List<(float fill, float x)>();
        for (int i = 0; i < 150 && SceneManager.GetActiveScene().name == "LoadingScene"; i++)
        {
            EngineLoop.Tick(1 / 30f);
            frames.Add((screen.loadingImage.fillAmount, screen.bee_move.anchoredPosition.x));
        }

        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        var bar = frames.SkipWhile(f => f.x == 0).ToList();
        Assert.True(bar.Count >= 3);
        Assert.True(bar[0].fill < 0.5f);
        Assert.All(bar, f => Assert.Equal(210 * f.fill, f.x, 3));
        Assert.All(bar.Zip(bar.Skip(1)), p => Assert.True(p.Second.fill > p.First.fill));
        Assert.Equal(1f, bar.Last().fill, 3);
    }
}
