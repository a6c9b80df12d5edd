using System;
using UnityEngine;

/// <summary>
/// The game's Google Play Games wrapper: sign-in, the player's name and achievements. This build
/// carries no Play Games plug-in, so a sign-in request answers "not signed in"; achievement steps
/// are counted locally ("Achievement_" + index) until they can be reported.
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
        isSignedIn = false;
        GPGSName = string.Empty;
        if (AuthenticationResult != null)
            AuthenticationResult(isSignedIn);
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
    }

    public void IncreamentAchievements(int achievementIndex, int steps)
    {
        PlayerPrefs.SetInt("Achievement_" + achievementIndex, PlayerPrefs.GetInt("Achievement_" + achievementIndex, 0) + steps);
    }
}
