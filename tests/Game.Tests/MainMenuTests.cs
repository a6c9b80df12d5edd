using LannoLin.Controllers;
using UnityEngine;
using Xunit;

// The main menu: the program starts in the loading scene, which loads MainScene; the menu shows its
// play button, and a press of it spawns the next screen through StackManager.
public class MainMenuTests
{
    // Later launches go to the episode map: the map covers the main menu, and the back key, which
    // the map lets go, closes it and brings the main menu back.
    [Fact]
    public void BackFromTheMapReturnsToTheMainMenu()
    {
        MainScene menu = Start.Game();
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);

        menu.btnPlay.onClick.Invoke();
        EngineLoop.Run(3f);
        GameObject map = StackManager.Instance.PeekScreen();
        Assert.Equal("EpisodeScreen", map.name);
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(StackManager.isStackReady);

        EngineLoop.Run(8f);
        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1f);

        Assert.Same(menu.gameObject, StackManager.Instance.PeekScreen());
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(StackManager.isStackReady);
    }
}
