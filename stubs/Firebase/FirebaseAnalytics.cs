// Stand-in for Firebase Analytics (Firebase.Analytics): events, user properties, the user id and
// the screen name go to the log (while collection is enabled) instead of to Firebase.
using System;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// Firebase's Parameter also takes a double value; this stub has only string and long.
    /// </summary>
    public class Parameter
    {
        readonly string name;
        readonly object value;

        public Parameter(string parameterName, string parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            name = parameterName;
            value = parameterValue;
        }

        public override string ToString()
        {
            return name + "=" + value;
        }
    }

    public static class FirebaseAnalytics
    {
        // Firebase's own names of the events and parameters the game logs.
        public const string EventEarnVirtualCurrency = "earn_virtual_currency";
        public const string EventLevelUp = "level_up";
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string EventTutorialBegin = "tutorial_begin";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterItemName = "item_name";
        public const string ParameterLevel = "level";
        public const string ParameterLevelName = "level_name";
        public const string ParameterValue = "value";
        public const string ParameterVirtualCurrencyName = "virtual_currency_name";

        static bool collectionEnabled = true;

        static FirebaseAnalytics()
        {
            // A reset turns collection back on, so a disabled state does not carry over.
            EngineLoop.Resetting += () => collectionEnabled = true;
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collectionEnabled = enabled;
        }

        /// <summary>Sessions are not counted here, so their timing changes nothing.</summary>
        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
        }

        public static void LogEvent(string name)
        {
            Record("event " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record("event " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record("event " + name + " " + string.Join<Parameter>(" ", parameters));
        }

        public static void SetUserProperty(string name, string property)
        {
            Record("user property " + name + "=" + property);
        }

        public static void SetUserId(string userId)
        {
            Record("user id " + userId);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            // screenClass is dropped here, while Firebase records it with the screen name.
            Record("screen " + screenName);
        }

        static void Record(string text)
        {
            if (collectionEnabled)
                Debug.Log("Firebase Analytics: " + text);
        }
    }
}
