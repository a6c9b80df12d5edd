using System;
using UnityEngine;

/// <summary>
/// Counts play sessions. A session starts when the game starts and again each time it comes back
/// from the background; each one gets a node in SessionDetails.xml (UserProfile) holding its start,
/// the gap since the last session, its length and what was spent in it.
/// </summary>
public class SessionManager : Singleton<SessionManager>
{
    public static event Action<int> OnSessionCountUpdate;

    bool isPaused;

    public int SessionCount
    {
        get { return PlayerPrefs.GetInt("SessionCount", 0); }
    }

    void Start()
    {
        StartNewSession();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            isPaused = true;
            EndSession();
        }
        else if (isPaused)
        {
            isPaused = false;
            StartNewSession();
        }
    }

    void StartNewSession()
    {
        DateTime now = Singleton<IpAddressManager>.Instance.GetCurrentServerTime();
        string lastEnd = PlayerPrefs.GetString("LastSessionEndTime", string.Empty);
        TimeSpan gap = string.IsNullOrEmpty(lastEnd) ? TimeSpan.Zero : now - lastEnd.TryParseDateTime(now);

        int count = SessionCount + 1;
        PlayerPrefs.SetInt("SessionCount", count);
        UserProfile.instance.CreateSessionNode(count, gap);
        UserProfile.instance.CheckMaxSessionCount(count);
        if (OnSessionCountUpdate != null)
        {
            OnSessionCountUpdate(count);
        }
    }

    /// <summary>
    /// Writes the session's end time and length ("HH:MM:SS").
    /// </summary>
    void EndSession()
    {
        DateTime now = Singleton<IpAddressManager>.Instance.GetCurrentServerTime();
        PlayerPrefs.SetString("LastSessionEndTime", now.ToString("yyyy-MM-dd HH':'mm':'ss"));
        SessionData session = UserProfile.instance.GetSessionData(SessionCount);
        if (session != null)
        {
            TimeSpan length = now - session.StartTime.TryParseDateTime(now);
            session.CompTime = now.ToString("yyyy-MM-dd HH':'mm':'ss");
            session.SessionDuration = length.Hours.ToString("D2") + ":" + length.Minutes.ToString("D2") + ":" + length.Seconds.ToString("D2");
            UserProfile.instance.SetSessionData(session);
        }
    }

    public void UpdateTotalSpentCoins(int coins)
    {
        SessionData session = UserProfile.instance.GetSessionData(SessionCount);
        if (session != null)
        {
            session.TotalSpentCoins += coins;
            UserProfile.instance.SetSessionData(session);
        }
    }

    public void UpdateTotalSpentGems(int gems)
    {
        SessionData session = UserProfile.instance.GetSessionData(SessionCount);
        if (session != null)
        {
            session.TotalSpentGems += gems;
            UserProfile.instance.SetSessionData(session);
        }
    }
}
