using System;
using UnityEngine;

/// <summary>
/// The game's Google Play Games wrapper: sign-in, the player's name and achievements, through the
/// engine's social API (Social). Achievement steps are counted locally ("Achievement_" + index) and
/// the count reported each time, so a report that fails is made good by the next.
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

    public void IncreamentAchievements(int achievementIndex, int steps)
    {
        int count = PlayerPrefs.GetInt("Achievement_" + achievementIndex, 0) + steps;
        PlayerPrefs.SetInt("Achievement_" + achievementIndex, count);
        Social.ReportProgress("Achievement_" + achievementIndex, count, (bool reported) => { });
    }
}
