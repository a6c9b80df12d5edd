/*
 * Fetches Firebase Remote Config after FirebaseController's initialized event. On a successful
 * fetch it activates the values, caches the key list and copies server values into the public ad
 * and update settings. It then has FirebaseController raise its remote-config-ready event. The
 * public fields hold built-in defaults until then, and the same defaults are reapplied for any key
 * the server lacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UnityEngine;

public class RemoteConfig : MonoBehaviour
{
    private TimeSpan dataRefreshTimeSpan = new TimeSpan(12, 0, 0); // defines how frequently should remote config data be fetched from firabase

    /// <summary>
    /// Null until the first successful fetch; every getter reads it, so none may be called before
    /// FetchAllKeys runs.
    /// </summary>
    List<string> remoteConfigKeys;

    /// <summary>
    /// Becomes true only after a successful fetch has filled the fields below.
    /// </summary>
    public bool isServiceReady;
    public int life_ads_per_session = 3;
    public int boost_ads_per_session = 2;
    public int rescue_ads_per_session = 3;
    public int video_ads_cap_level = 12;
    public int inter_ads_cap_level = 20;
    /// <summary>
    /// Comma-separated integers that InitializeServerVariables parses into inter_ads_fix_levels, so
    /// "8,13" becomes [8, 13].
    /// </summary>
    public string fix_inter_ads_levels = "8,13";
    public int inter_ads_interval = 3;
    public int levelretry_ads_count =4;
    public List<int> inter_ads_fix_levels = new List<int> { 8, 13 };
    public int gameupdate_coin = 0;
    public int gameupdate_forcefully = 0;
    [HideInInspector]
    public string show_ad_on_first_session = "true";
    [HideInInspector]
    public int inter_ads_paying_days_interval = 3;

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
        InitializeFirebaseRemoteConfig();
    }

    private void InitializeFirebaseRemoteConfig()
    {
        // Only a faulted task is logged, and that includes exceptions thrown inside FetchComplete,
        // such as a bad level list.
        FetchDataAsync().ContinueWith(t => Debug.LogException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }

    public Task FetchDataAsync()
    {
        Task fetchTask = FirebaseRemoteConfig.FetchAsync(dataRefreshTimeSpan);
        return fetchTask.ContinueWith(FetchComplete);
    }

    /// <summary>
    /// Only a successful fetch activates values. Failure or pending keeps the earlier values,
    /// leaves isServiceReady unchanged and raises no ready event.
    /// </summary>
    private void FetchComplete(Task fetchTask)
    {
        ConfigInfo info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Activation comes before the keys are read, and the ready event comes last, so
                // listeners see the updated fields.
                FirebaseRemoteConfig.ActivateFetched();
                FetchAllKeys();
                FirebaseController.Instance.SetRemoteConfigServiceReady();
                break;
            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        break;
                    case FetchFailureReason.Throttled:
                        break;
                }
                break;
            case LastFetchStatus.Pending:
                break;
        }
    }

    /// <summary>
    /// A key missing from the cached list returns defaultValue without querying Firebase; the other
    /// getters follow the same rule.
    /// </summary>
    public string GetStringValue(string key, string defaultValue = "")
    {
        if (remoteConfigKeys.Contains(key))
        {
            return FirebaseRemoteConfig.GetValue(key).StringValue;
        }
        else
        {
            return defaultValue;
        }
    }

    public bool GetBoolValue(string key, bool defaultValue = false)
    {
        if (remoteConfigKeys.Contains(key))
        {
            return FirebaseRemoteConfig.GetValue(key).BooleanValue;
        }
        else
        {
            return defaultValue;
        }
    }

    public long GetLongValue(string key, long defaultValue = 0)
    {
        if (remoteConfigKeys.Contains(key))
        {
            return FirebaseRemoteConfig.GetValue(key).LongValue;
        }
        else
        {
            return defaultValue;
        }
    }

    public double GetDoubleValue(string key, double defaultValue = 0)
    {
        if (remoteConfigKeys.Contains(key))
        {
            return FirebaseRemoteConfig.GetValue(key).DoubleValue;
        }
        else
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Returns null for an absent key rather than an empty sequence.
    /// </summary>
    public IEnumerable GetByteArrayValue(string key)
    {
        if (remoteConfigKeys.Contains(key))
        {
            return FirebaseRemoteConfig.GetValue(key).ByteArrayValue;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// The key list is filled before InitializeServerVariables, whose getters depend on it, and
    /// isServiceReady is raised last.
    /// </summary>
    public void FetchAllKeys()
    {
        remoteConfigKeys = FirebaseRemoteConfig.Keys.ToList();
        InitializeServerVariables();
        isServiceReady = true;
    }

    private void InitializeServerVariables()
    {
        // In an unchecked context each (int) cast wraps a server number outside the int range
        // instead of failing.
        life_ads_per_session = (int)FirebaseController.remoteConfig.GetLongValue("life_ads_per_session", 3);
        boost_ads_per_session = (int)FirebaseController.remoteConfig.GetLongValue("boost_ads_per_session", 2);
        rescue_ads_per_session = (int)FirebaseController.remoteConfig.GetLongValue("rescue_ads_per_session", 3);
        video_ads_cap_level = (int)FirebaseController.remoteConfig.GetLongValue("video_ads_cap_level", 12);
        inter_ads_cap_level = (int)FirebaseController.remoteConfig.GetLongValue("inter_ads_cap_level", 20);
        fix_inter_ads_levels = FirebaseController.remoteConfig.GetStringValue("fix_inter_ads_levels", "8,13");
        inter_ads_interval = (int)FirebaseController.remoteConfig.GetLongValue("inter_ads_interval", 3);
        // int.Parse throws on any piece that is not an integer, such as the empty piece in
        // "8,,13", and the assignments after it are then skipped.
        inter_ads_fix_levels = fix_inter_ads_levels.Split(',').Select(int.Parse).ToList();
        levelretry_ads_count = (int)FirebaseController.remoteConfig.GetLongValue("levelretry_ads_count", 4);
        gameupdate_coin = (int)FirebaseController.remoteConfig.GetLongValue("gameupdate_coin", 0);
        gameupdate_forcefully = (int)FirebaseController.remoteConfig.GetLongValue("gameupdate_forcefully", 0);
        show_ad_on_first_session = FirebaseController.remoteConfig.GetStringValue("show_ad_on_first_session", "true");
        inter_ads_paying_days_interval = (int)FirebaseController.remoteConfig.GetLongValue("inter_ads_paying_days_interval", 3);
    }
}
