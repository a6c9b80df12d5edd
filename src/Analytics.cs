/*
 * Sends game progress, tutorial steps, virtual-currency flow, screens and user properties to
 * Firebase Analytics once FirebaseController raises its initialized event, and sorts the player
 * into an ad-watcher group. Tutorial and level events are gated by PlayerPrefs keys, so repeated
 * calls do not log again. The ad region keeps a per-session log in PlayerPrefs as "session,value"
 * pairs joined by semicolons. A value of -1 is the initial state, 0 is what
 * Firebase_UpdateAdLoadedFlag sets, and positive values count calls made with
 * DoIncreaseAdwatchValue. Firebase_SetuserAdwatchCount also turns the log into the AdWatcher user
 * property every 14 days and then starts a new log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;

public class Analytics : MonoBehaviour
{
    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;
    private TimeSpan minSessionDuration = new TimeSpan(0, 0, 20); // set session duration between 20 seconds and 60 seconds.
    private TimeSpan maxSessionDuration = new TimeSpan(0, 0, 60);  // here idle time will be considered as same session if user resumes in 60 seconds.

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps the static event from calling into
    /// a disabled or destroyed component.
    /// </summary>
    private void OnEnable()
    {
        FirebaseController.OnFirebaseInitializedEvent += OnFirebaseInitialized;
    }

    private void OnDisable()
    {
        FirebaseController.OnFirebaseInitializedEvent -= OnFirebaseInitialized;
    }

    private void OnFirebaseInitialized()
    {
        InitializeFirebaseAnalytics();
    }

    /// <summary>
    /// Runs only after FirebaseController reports its dependencies available. The screen log goes
    /// through FirebaseController.analytics, the Analytics component found on the controller's
    /// GameObject in its Awake.
    /// </summary>
    private void InitializeFirebaseAnalytics()
    {
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        FirebaseAnalytics.SetMinimumSessionDuration(minSessionDuration);                // session value will be updated after min session duration is over
        FirebaseAnalytics.SetSessionTimeoutDuration(maxSessionDuration);                // max session will be updated if time exceed after this value

        FirebaseController.analytics.LogScreenName(ScreenName.main_screen.ToString());
    }



    /// <summary>
    /// Sends only the second colon-separated piece, so "a:1234" becomes "1234" and "a:b:c" becomes
    /// "b". An id without a colon makes the index throw before anything is sent.
    /// </summary>
    public void SetUserId(string UserId)
    {
        
        UserId = UserId.Split(':')[1];
        FirebaseAnalytics.SetUserId(UserId);
    }

    public void BeginTutorial()
    {
        // The PlayerPrefs key persists, so the begin event fires once however often this is
        // called.
        if (!PlayerPrefs.HasKey("fbase_begin_tut"))
        {
            PlayerPrefs.SetInt("fbase_begin_tut", 1);
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin);
        }
    }

    public void EndTutorial()
    {
        // Completion is logged once, and only after the begin key exists, so a complete event
        // never appears without a begin event.
        if (!PlayerPrefs.HasKey("fbase_end_tut") && PlayerPrefs.HasKey("fbase_begin_tut"))
        {
            PlayerPrefs.SetInt("fbase_end_tut", 1);
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
        }
    }

    public void LogLevelStart(int level)
    {
        // The stored value is the highest level already logged. If 5 is stored, calls with 3 or 5
        // do nothing, while 6 logs and stores 6. The current_level user property changes only on
        // this path.
        if (PlayerPrefs.GetInt("fbase_levelstart", 0) < level)
        {
            PlayerPrefs.SetInt("fbase_levelstart", level);
            SetUserProperty(UserProperty.current_level, level.ToString());
            Parameter[] parameter = {
                new Parameter(FirebaseAnalytics.ParameterLevel, level),
                new Parameter(FirebaseAnalytics.ParameterLevelName, "Level_" + level)
            };
            FirebaseAnalytics.LogEvent("level_start", parameter);
        }
    }

    public void LogLevelEnd(int level)
    {
        // Uses its own key, so end logging does not depend on whether the start of that level was
        // logged.
        if (PlayerPrefs.GetInt("fbase_levelend", 0) < level)
        {
            PlayerPrefs.SetInt("fbase_levelend", level);
            Parameter[] parameter = {
                new Parameter(FirebaseAnalytics.ParameterLevel, level),
                new Parameter(FirebaseAnalytics.ParameterLevelName, "Level_" + level)
            };
            FirebaseAnalytics.LogEvent("level_end", parameter);
            // The same parameters go to both the custom level_end event and Firebase's standard
            // level-up event.
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, parameter);
        }
    }

    public void LogVirtualCurrencySpent(VirtualCurrency currency, VirtualItem item, int value)
    {
        Parameter[] parameter =
        {
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency.ToString()),
            new Parameter(FirebaseAnalytics.ParameterItemName, item.ToString()),
            new Parameter(FirebaseAnalytics.ParameterValue, value)
        };
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, parameter);
    }

    public void LogVirtualCurrencyEarn(VirtualCurrency currency, int value)
    {
        Parameter[] parameter =
        {
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, currency.ToString()),
            new Parameter(FirebaseAnalytics.ParameterValue, value)
        };
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEarnVirtualCurrency, parameter);
    }

    /// <summary>
    /// These pass-throughs add no gating, so every call logs an event.
    /// </summary>
    public void LogEventWithMultipleParameters(string eventName, Parameter[] parameterList)
    {
        FirebaseAnalytics.LogEvent(eventName, parameterList);
    }

    public void LogEventWithSingleParameter(string eventName, string parameterName, string value)
    {
        FirebaseAnalytics.LogEvent(eventName, parameterName, value);
    }

    public void LogEventWithoutParameters(string eventName)
    {
        FirebaseAnalytics.LogEvent(eventName);
    }

    public void SetUserProperty(UserProperty property, string value)
    {
        FirebaseAnalytics.SetUserProperty(property.ToString(), value);
    }

    public void LogScreenName(string ScreenName)
    {
        FirebaseAnalytics.SetCurrentScreen(ScreenName, null);
    }

    #region check_watcher_or_notwatcher

    /// <summary>
    /// DoIncreaseAdwatchValue has effect only in the under-14-day branch, where it adds one to the
    /// current session's count. Otherwise a call just records the current session, or reports the
    /// window once it has lasted 14 days.
    /// </summary>
    public void Firebase_SetuserAdwatchCount(bool DoIncreaseAdwatchValue = false)
    {
        int current_session_count = SessionManager.Instance.SessionCount;
        // if file if empty means not watcher
        if (PlayerPrefs.GetString("fbase_AdWatchers", string.Empty) == string.Empty)
        {
            PlayerPrefs.SetString("fbase_AdWatchers", IpAddressManager.Instance.GetCurrentServerTime().ToString());
            PlayerPrefs.SetString("fbase_AdSessionCount", current_session_count + ",-1");
        }

        DateTime time_stamp;
        // If the stored stamp fails to parse, TryParse leaves DateTime.MinValue, so the gap
        // exceeds 14 days and a report follows.
        DateTime.TryParse(PlayerPrefs.GetString("fbase_AdWatchers", IpAddressManager.Instance.GetCurrentServerTime().ToString()), out time_stamp);
        DateTime current_time = IpAddressManager.Instance.GetCurrentServerTime();
        TimeSpan differenceInDays = current_time.Subtract(time_stamp);

        Dictionary<int, int> SessionDataDict = new Dictionary<int, int>();
        // Reporting branch: it reads the log, classifies the player and resets the window.
        if (differenceInDays.TotalDays >= 14)
        {
            string local_session_data = PlayerPrefs.GetString("fbase_AdSessionCount", current_session_count + ",-1");
            string[] local_session_data_arr = local_session_data.Split(';');
            foreach (string session_data in local_session_data_arr)
            {
                int session_count = session_data.Split(',')[0].TryParseInt(0);
                int ad_count = session_data.Split(',')[1].TryParseInt(-1);
                // A duplicated session number keeps its first value.
                if (!SessionDataDict.ContainsKey(session_count))
                {
                    SessionDataDict.Add(session_count, ad_count);
                }
            }


            // Sorted newest session first for the loop below.
            SessionDataDict = SessionDataDict.OrderByDescending(o => o.Key).ToDictionary(t => t.Key, t => t.Value);
            int totalSessions = 0;
            int totalSessionsCount = 0;
            bool isAdwatched = false;
            // The loop stops at the third entry if any of the first three is above -1, and at the
            // fifth if none of the first five is. Otherwise it reads every entry. The -1 values
            // are added into the sum as -1.
            foreach (KeyValuePair<int, int> kvp in SessionDataDict)
            {
                totalSessionsCount++;
                if (kvp.Value > -1)
                {
                    isAdwatched = true;
                }
                totalSessions += kvp.Value;
                if (isAdwatched && totalSessionsCount == 3)
                {
                    break;
                }
                else if (!isAdwatched && totalSessionsCount >= 5)
                {
                    break;
                }
            }

            if (!isAdwatched)
            {
                FirebaseController.analytics.SetUserProperty(UserProperty.AdWatcher, "0");
            }
            else
            {
                // Newest entries 9→3, 8→2, 7→1 give 6/3 = 2.0, reported as ">2". Entries 9→1,
                // 8→-1, 7→0 give 0/3, reported as "<2".
                float averageDay = (float)totalSessions / (float)totalSessionsCount;
                if (averageDay >= 2.0f)
                {
                    FirebaseController.analytics.SetUserProperty(UserProperty.AdWatcher, ">2");
                }
                else
                {
                    FirebaseController.analytics.SetUserProperty(UserProperty.AdWatcher, "<2");
                }
            }

            // Restarts the 14-day window and drops older sessions, keeping only the current one at
            // -1.
            PlayerPrefs.SetString("fbase_AdWatchers", IpAddressManager.Instance.GetCurrentServerTime().ToString());
            PlayerPrefs.SetString("fbase_AdSessionCount", current_session_count + ",-1");
        }
        else
        {
            string local_session_data = PlayerPrefs.GetString("fbase_AdSessionCount", current_session_count + ",-1");
            string[] local_session_data_arr = local_session_data.Split(';');
            foreach (string session_data in local_session_data_arr)
            {
                int session_count = session_data.Split(',')[0].TryParseInt(0);
                int ad_count = session_data.Split(',')[1].TryParseInt(-1);

                if (!SessionDataDict.ContainsKey(session_count))
                {
                    SessionDataDict.Add(session_count, ad_count);
                }
            }
            // The current session joins the log at -1 if it is absent.
            if (!SessionDataDict.ContainsKey(current_session_count))
            {
                SessionDataDict.Add(current_session_count, -1);
            }
            if (DoIncreaseAdwatchValue)
            {
                int current_ad_value = SessionDataDict[current_session_count];
                // A -1 goes straight to 1, so the first counted ad gives 1 whether or not the
                // loaded flag set 0 first; 0 becomes 1 and 2 becomes 3.
                if (current_ad_value == -1)
                {
                    current_ad_value = 1;
                }
                else
                {
                    current_ad_value += 1;
                }
                SessionDataDict[current_session_count] = current_ad_value;
            }
            // arrange sessions if required.
            SessionDataDict = SessionDataDict.OrderBy(o => o.Key).ToDictionary(t => t.Key, t => t.Value);

            local_session_data = string.Empty;

            // Rebuilds the string with no leading separator, so {4:-1, 5:1} becomes "4,-1;5,1".
            int count = 0;
            foreach (KeyValuePair<int, int> kvp in SessionDataDict)
            {
                if (count == 0)
                {
                    local_session_data += kvp.Key + "," + kvp.Value;
                }
                else
                {
                    local_session_data += ";" + kvp.Key + "," + kvp.Value;
                }
                count++;
            }

            PlayerPrefs.SetString("fbase_AdSessionCount", local_session_data);
        }
    }
    /// <summary>
    /// Raises the current session from a negative value to 0, so "7,-1" in session 7 becomes "7,0".
    /// Values of 0 or more stay as they are, so counted ads are never reset. If the session is not
    /// yet in the log, nothing is written, and entries keep their stored order.
    /// </summary>
    public void Firebase_UpdateAdLoadedFlag()
    {
        int current_session_count = SessionManager.Instance.SessionCount;
        Dictionary<int, int> SessionDataDict = new Dictionary<int, int>();

        string local_session_data = PlayerPrefs.GetString("fbase_AdSessionCount", current_session_count + ",-1");
        string[] local_session_data_arr = local_session_data.Split(';');
        foreach (string session_data in local_session_data_arr)
        {
            int session_count = session_data.Split(',')[0].TryParseInt(0);
            int ad_count = session_data.Split(',')[1].TryParseInt(-1);
            if (!SessionDataDict.ContainsKey(session_count))
            {
                SessionDataDict.Add(session_count, ad_count);
            }
        }

        if (SessionDataDict.ContainsKey(current_session_count) && SessionDataDict[current_session_count] < 0)
        {
            SessionDataDict[current_session_count] = 0;
            local_session_data = string.Empty;
            int count = 0;
            foreach (KeyValuePair<int, int> kvp in SessionDataDict)
            {
                if (count == 0)
                {
                    local_session_data += kvp.Key + "," + kvp.Value;
                }
                else
                {
                    local_session_data += ";" + kvp.Key + "," + kvp.Value;
                }
                count++;
            }
            PlayerPrefs.SetString("fbase_AdSessionCount", local_session_data);
        }
    }

    #endregion
}
