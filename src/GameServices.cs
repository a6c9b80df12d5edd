using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's Google Play Games wrapper: sign-in, the player's name and achievements, through the
/// engine's social API (Social). Achievement steps are counted locally ("Achievement_" + index) and
/// the progress they make reported each time, so a report that fails is made good by the next.
/// GoogleLoginSuccessful is the popup DataBaseManager shows with the first-login reward.
/// </summary>
public class GameServices : Singleton<GameServices>
{
    public static event Action<bool> AuthenticationResult;
    public static event Action<bool> onSignOut;

    public GameObject GoogleLoginSuccessful;
    [HideInInspector] public string GPGSName = string.Empty;

    bool isSignedIn;

    public bool IsuserSignedIn()
    {
        return isSignedIn;
    }

    public void AuthenticateGameServices()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            isSignedIn = success;
            GPGSName = success ? Social.localUser.userName : string.Empty;
            if (AuthenticationResult != null)
                AuthenticationResult(isSignedIn);
        });
    }

    public void LogOutFromGameServices()
    {
        isSignedIn = false;
        GPGSName = string.Empty;
        if (onSignOut != null)
            onSignOut(isSignedIn);
    }

    /// <summary>
    /// Only called while signed in.
    /// </summary>
    public void ShowAchievementsScreen()
    {
        Social.ShowAchievementsUI();
    }

    /// <summary>
    /// The steps each incremental achievement takes, by index, as the sign-in service defines it
    /// (made up): 2, the colour diamonds collected.
    /// </summary>
    static readonly Dictionary<int, int> AchievementSteps = new Dictionary<int, int> { { 2, 50 } };

    /// <summary>
    /// Counts the steps and reports the progress they make, a percentage of the achievement's steps.
    /// </summary>
    public void IncreamentAchievements(int achievementIndex, int steps)
    {
        int count = PlayerPrefs.GetInt("Achievement_" + achievementIndex, 0) + steps;
        PlayerPrefs.SetInt("Achievement_" + achievementIndex, count);
        Social.ReportProgress("Achievement_" + achievementIndex, Math.Min(100.0, 100.0 * count / AchievementSteps[achievementIndex]), (bool reported) => { });
    }
}
