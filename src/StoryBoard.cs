using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// Story scene shown once before certain levels (prefabs "StoryBoard1" to "StoryBoard5"). The
/// screen that spawned it fills in the level and, from the boost screen, the picked boosters;
/// ClosePopup, called by the scene's last animation (Boss1story.CallParentmethod), marks the story
/// as seen and hands the start of the level back to that screen.
/// </summary>
public class StoryBoard : MonoBehaviour
{
    [HideInInspector] public int levelToPlay;
    [HideInInspector] public int StoryBoardId;
    /// <summary>
    /// Set only when the boost screen spawned the story (not saved with the prefab, so it stays
    /// null otherwise); the level is then started by that screen.
    /// </summary>
    [System.NonSerialized] public System.Collections.Generic.List<PowerDetails> powerDetails;

    public void ClosePopup()
    {
        // Read back as "storyBoardN_display" by MainScene, BoostScreen and EpisodeScreen.
        PlayerPrefs.SetInt("storyBoard" + StoryBoardId + "_display", 1);
        // Closed before the level screens are spawned on top of the stack.
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);

        if (powerDetails != null)
        {
            BoostScreen boostScreen = FindObjectOfType<BoostScreen>();
            if (boostScreen != null)
                boostScreen.AfterStoryBoard(levelToPlay);
        }
        else if (StoryBoardId == 1)
        {
            // The first story runs from the main menu before level 1.
            MainScene mainScene = FindObjectOfType<MainScene>();
            if (mainScene != null)
                mainScene.SendMessage("playFirstlaunch");
        }
        else if (EpisodeScreen.instance != null)
        {
            EpisodeScreen.instance.CallAfterStoryBoard();
        }
    }
}
