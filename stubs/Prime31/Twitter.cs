// Stand-in for the Prime31 Twitter plug-in (TwitterCombo, TwitterManager), a sign-in service:
// nobody is ever logged in, the login dialog answers cancelled, and every post or request fails
// because there is no session.
using System;
using System.Collections.Generic;

public static class TwitterManager
{
    public static event Action<string> loginSucceededEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action<object> requestDidFinishEvent;
    public static event Action<string> requestDidFailEvent;
    public static event Action<bool> tweetSheetCompletedEvent;

    internal static void LoginFailed(string error) => loginFailedEvent?.Invoke(error);
    internal static void RequestFailed(string error) => requestDidFailEvent?.Invoke(error);
}

public static class TwitterCombo
{
    public static void init(string consumerKey, string consumerSecret) { }

    public static bool isLoggedIn() => false;

    public static string loggedInUsername() => string.Empty;

    public static void showLoginDialog() => TwitterManager.LoginFailed("cancelled");

    public static void logout() { }

    public static void postStatusUpdate(string status) => TwitterManager.RequestFailed("not logged in");

    public static void postStatusUpdate(string status, string pathToImage) => TwitterManager.RequestFailed("not logged in");

    public static void performRequest(string methodType, string path, Dictionary<string, string> parameters) =>
        TwitterManager.RequestFailed("not logged in");
}
