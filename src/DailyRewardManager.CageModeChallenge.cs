using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily cage-mode challenge (the fairy escape on the episode map's daily reward button): one
/// level played in cage mode, open once per server day. It is open when the server date differs
/// from the day of the last try; collecting its reward or failing it closes it until the next day.
/// OnDayChanged tells the button whether it is open.
/// </summary>
public class DailyRewardManager : Singleton<DailyRewardManager>
{
    public static event Action<bool> OnDayChanged;

    /// <summary>
    /// Cage mode is introduced when the player's last unlocked level reaches this level.
    /// </summary>
    public int CageModeIntroDay = 10;

    /// <summary>
    /// The rows of the fairy mode rewards table, one or more per difficulty, set on the prefab.
    /// </summary>
    public List<FairyModeRewardsData> fairyModeRewards = new List<FairyModeRewardsData>();

    bool dayChanged;

    void OnEnable()
    {
        CheckLastStoredTime();
    }

    public bool isDayChanged()
    {
        return dayChanged;
    }

    /// <summary>
    /// Opens the challenge when the server day has moved on since the last try; raises
    /// OnDayChanged only when that changes.
    /// </summary>
    public void CheckLastStoredTime()
    {
        bool changed = PlayerPrefs.GetString("CageModeLastPlayedDate", string.Empty) != Today();
        if (changed != dayChanged)
        {
            dayChanged = changed;
            if (OnDayChanged != null)
                OnDayChanged(dayChanged);
        }
    }

    public void OnDailyRewardCollect()
    {
        CloseForToday();
    }

    public void OnDailyrewardFailed()
    {
        CloseForToday();
    }

    void CloseForToday()
    {
        PlayerPrefs.SetString("CageModeLastPlayedDate", Today());
        dayChanged = false;
        if (OnDayChanged != null)
            OnDayChanged(false);
    }

    /// <summary>
    /// Introduces cage mode: marks the introduction as done and opens today's challenge. The
    /// episode map passes true when it comes from running out of lives.
    /// </summary>
    public void ShowCageModeForFirstTime(bool isOutOfLives)
    {
        PlayerPrefs.SetInt("Introover_CageMode", 1);
        PlayerPrefs.DeleteKey("CageModeLastPlayedDate");
        CheckLastStoredTime();
    }

    /// <summary>
    /// Today's level, picked once per server day among the levels already passed.
    /// </summary>
    public int getSelectedLevel()
    {
        if (PlayerPrefs.GetString("CageModeSelectedDate", string.Empty) != Today())
        {
            PlayerPrefs.SetString("CageModeSelectedDate", Today());
            PlayerPrefs.SetInt("CageModeSelectedLevel", UnityEngine.Random.Range(1, Mathf.Max(1, UserProfile.LastUnlokedLevel - 1) + 1));
        }
        return PlayerPrefs.GetInt("CageModeSelectedLevel", 1);
    }

    /// <summary>
    /// The rewards for today's level: the row for its difficulty, else the first row; null when
    /// there are none. Every caller asks for the cage-mode rewards (true).
    /// </summary>
    public FairyModeRewardsData GetRewardsForCurrentDay(bool isCageMode)
    {
        LevelDifficulty difficulty = LevelDifficultiesGetter.instance != null ? LevelDifficultiesGetter.instance.GetLevelDifficulty(getSelectedLevel()) : LevelDifficulty.NotDefined;
        FairyModeRewardsData rewards = fairyModeRewards.Find(row => row.Difficulty == difficulty);
        if (rewards == null && fairyModeRewards.Count > 0)
            rewards = fairyModeRewards[0];
        return rewards;
    }

    string Today()
    {
        return Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd");
    }
}
