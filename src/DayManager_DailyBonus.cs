/*
 * Tracks the daily bonus day and the reward list that applies to it, keeping its state in
 * PlayerPrefs. The date check compares the current date (the device clock in debug builds, server
 * time otherwise) with the stored last-reward, last-opened and install dates, then advances,
 * restarts or resets the reward day. It next loads a reward sequence from a Resources asset and
 * overlays the days stored from server data. When that data is missing, or the day is 1 or 15, it
 * asks the database manager for fresh data. Resuming repeats the check and can raise
 * DailyBonusAvailble.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using LannoLin.Controllers;

public class DayManager_DailyBonus : Singleton<DayManager_DailyBonus>
{
    /// <summary>
    /// Carries the reward day when a reward becomes available during a check started by a resume.
    /// </summary>
    public static event Action<int> DailyBonusAvailble;

    int DaysSinceInstall;
    int DaysSinceLastOpen;
    int currentRewardDay;
    /// <summary>
    /// Starts at 1. The date check stores 2 when the day passes 7 or endDay, when a day is skipped,
    /// or when the clock is earlier than the last reward date.
    /// </summary>
    int currentRewardSequence = 1;
    /// <summary>
    /// The last day of the cycle: day 16 wraps to day 1.
    /// </summary>
    int endDay = 15;
    bool isRewardAvailable;
    bool isFromPause;
    /// <summary>
    /// Set when GetRewardsData has already requested server data, so the delayed CallGetRewards
    /// does not request it a second time.
    /// </summary>
    bool GetRewardsCalled;

    /// <summary>
    /// NonSerialized keeps serialized inspector values from replacing the initial 5.
    /// </summary>
    [NonSerialized] public int dailyrewardIntroLevel = 5;
    List<Dailyrewards_sequence> AllRewardsDetails = new List<Dailyrewards_sequence>();

    void OnEnable()
    {
        CheckForLastOpenedDate();
        Invoke("CallGetRewards", 0.5f);
    }

    void CallGetRewards()
    {
        if (!GetRewardsCalled)
        {
            Singleton<DataBaseManager>.Instance.GetDailyRewardData();
        }
    }

    void GetRewardsData()
    {
        // The asset holds several sequences; the one whose id matches the stored sequence supplies
        // the base day list, and server data then overrides that list day by day.
        Dailyrewards_sequenceDetails result = (Dailyrewards_sequenceDetails)Resources.Load("Scriptables/DailyBonus_sequenceDetails");
        currentRewardSequence = PlayerPrefs.GetInt("currentRewardSequence", 1);
        if (result != null)
        {
            AllRewardsDetails = result.dailyRewardData.Find(o => o.sequenceId == currentRewardSequence).DayRewardDetails;
        }

        bool isDataValid = false;
        if (PlayerPrefs.GetString("DailyBonusRewards_AWS", string.Empty) != string.Empty)
        {
            isDataValid = true;
            // Days are separated by ';', each is 'day-rewards', rewards are separated by '|' and
            // each reward is 'type_value'. For example, '3-1_50|4_2' gives day 3 with type 1
            // amount 50 and type 4 amount 2. A day that reads as 0 is skipped.
            List<string> AllDays = PlayerPrefs.GetString("DailyBonusRewards_AWS", string.Empty).Split(';').ToList();
            foreach (string sData in AllDays)
            {
                int day = sData.Split('-')[0].TryParseInt(0);
                if (day != 0)
                {
                    List<string> RewardDetailsList = sData.Split('-')[1].Split('|').ToList();
                    List<RewardDetails> RewardDetail = new List<RewardDetails>();
                    foreach (string rewardDetailsString in RewardDetailsList)
                    {
                        RewardDetail.Add(new RewardDetails((GameRewardType)rewardDetailsString.Split('_')[0].TryParseInt(-1), rewardDetailsString.Split('_')[1].TryParseInt(1)));
                    }
                    // A server day replaces the rewards of the matching day, or it is appended
                    // when no such day exists.
                    if (AllRewardsDetails.FindIndex(o => o.day == day) == -1)
                    {
                        AllRewardsDetails.Add(new Dailyrewards_sequence(day, RewardDetail));
                    }
                    else
                    {
                        AllRewardsDetails.Find(o => o.day == day).rewards = RewardDetail;
                    }
                }
            }
        }
            
        // Clearing the stored string and its updated flag before requesting forces a fresh
        // download when there is no stored data, and on day 1 and day 15.
        if (!isDataValid || currentRewardDay == 1 || currentRewardDay == 15)
        {
            PlayerPrefs.SetInt("dailyBonusRewards_AWS_Updated", 0);
            PlayerPrefs.SetString("DailyBonusRewards_AWS", string.Empty);
            GetRewardsCalled = true;
            Singleton<DataBaseManager>.Instance.GetDailyRewardData();
        }
  
    }

    /// <summary>
    /// Writes the string that GetRewardsData reads; a null or empty list leaves the stored data
    /// untouched. Day 3 with (1, 50) and (4, 2), followed by day 4 with (2, 10), gives
    /// '3-1_50|4_2;4-2_10'.
    /// </summary>
    public void SetPrefsForServerData(List<Dailyrewards_sequence> ReceivedData)
    {
        if (ReceivedData != null && ReceivedData.Count > 0)
        {
            string PlayerPrefsData = string.Empty;
        
            for (int i = 0; i < ReceivedData.Count; i++)
            {
                PlayerPrefsData += (i == 0 ? string.Empty : ";") + ReceivedData[i].day + "-";
                for (int j = 0; j < ReceivedData[i].rewards.Count; j++)
                {
                    PlayerPrefsData += (j == 0 ? string.Empty : "|") + (int)ReceivedData[i].rewards[j].Id + "_" + ReceivedData[i].rewards[j].Value;
                }
            }
            PlayerPrefs.SetInt("dailyBonusRewards_AWS_Updated", 1);
            PlayerPrefs.SetString("DailyBonusRewards_AWS", PlayerPrefsData);
        }
    }

    void InvokeEvent()
    {
        if (DailyBonusAvailble != null)
        {
            DailyBonusAvailble.Invoke(currentRewardDay);
        }
    }

    void CheckForLastOpenedDate()
    {

        DateTime CurrentDate = GetCurrentDateTime();

        // On first run the last-reward date is seeded with now, so the first check compares
        // against today.
        if (!PlayerPrefs.HasKey("lastRewardTakenDate"))
        {
            PlayerPrefs.SetString("lastRewardTakenDate", CurrentDate.ToString());
        }

        string LastRewardTakenDate = PlayerPrefs.GetString("lastRewardTakenDate", CurrentDate.ToString());

        DateTime LastActiveDate = ParseStoredDate(LastRewardTakenDate, CurrentDate);

        // The reward day is only advanced when online and once the IP lookup has set the user type.
        if (UserProfile.instance.isInternetAvailable() && Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.NotDefined)
        {
            if ((!isRewardAvailable || CurrentDate.Date > LastActiveDate.Date || PlayerPrefs.GetString("lastRewardTakenDate", string.Empty) == string.Empty))
            {
                // The install and last-opened dates default to now when missing. The install date
                // is rewritten on every pass in the format of this device's ToString.
                string InstalledDate = PlayerPrefs.GetString("InstalledDateString", CurrentDate.ToString());
                string LastOpenedDate = PlayerPrefs.GetString("LastOpenedDate", CurrentDate.ToString());
                DateTime LastOpenedDateTime = ParseStoredDate(LastOpenedDate, CurrentDate);
                DateTime InstalledDateTime = ParseStoredDate(InstalledDate, CurrentDate);

                if (!PlayerPrefs.HasKey("LastOpenedDate"))
                {
                    PlayerPrefs.SetString("LastOpenedDate", CurrentDate.ToString());
                }

                PlayerPrefs.SetString("InstalledDateString", InstalledDateTime.ToString());

                // The counts are whole calendar days that ignore the time of day: opened at 23:50
                // yesterday and checked at 00:10 today gives 1.
                DaysSinceLastOpen = (CurrentDate.Date - LastOpenedDateTime.Date).Days;
                DaysSinceInstall = (CurrentDate.Date - InstalledDateTime.Date).Days;

                if (CurrentDate.Date > LastActiveDate.Date || PlayerPrefs.GetString("lastRewardTakenDate", string.Empty) == string.Empty)
                {
                    // One day since the last open continues the streak: the stored day goes up by
                    // one and wraps to 1 with sequence 2 after endDay, as in 15 → 16 → 1.
                    // GetRewardsData reads the sequence from PlayerPrefs at the end of this
                    // method, so a sequence 2 stored for day 8 or later applies at once.
                    if (DaysSinceLastOpen == 1)
                    {
                        currentRewardDay = PlayerPrefs.GetInt("currentRewardDay", 0);
                        currentRewardDay++;

                        if (currentRewardDay > endDay)
                        {
                            currentRewardDay = 1;
                            PlayerPrefs.SetInt("currentRewardSequence", 2);
                            currentRewardSequence = 2;
                            PlayerPrefs.SetInt("displayRewardFirstTime", 0);
                        }
                        if (currentRewardDay > 7)
                        {
                            PlayerPrefs.SetInt("currentRewardSequence", 2);
                        }
                    }
                    else if (DaysSinceLastOpen == 0 && DaysSinceInstall == 0)
                    {
                        currentRewardDay = 0;
                        PlayerPrefs.SetInt("currentRewardDay", 0);
                    }
                    else if (DaysSinceLastOpen > 1)
                    {
                        PlayerPrefs.SetInt("currentRewardSequence", 2);
                        currentRewardSequence = 2;
                        currentRewardDay = 1;
                        PlayerPrefs.SetInt("currentRewardDay", currentRewardDay);
                    }
                    else
                    {
                    }
                }

                // If the current date is earlier than the last reward date, the stored day is
                // reset to 0 and sequence 2 is chosen; the currentRewardDay field keeps the value
                // computed above.
                if (CurrentDate < LastActiveDate.Date)
                {
                    PlayerPrefs.SetInt("currentRewardDay", 0);
                    PlayerPrefs.SetInt("currentRewardSequence", 2);
                    currentRewardSequence = 2;
                }

                // Any positive day makes the reward available. The event fires only when the pause
                // and focus handlers started this check, because only they set isFromPause, and it
                // is cleared right after.
                if (currentRewardDay > 0)
                {
                    isRewardAvailable = true;

                    if (isFromPause)
                    {
                        InvokeEvent();
                    }
                }
                isFromPause = false;
            }
        }
        // Runs on every call, even offline, so the reward list is reloaded even when the day stays
        // unchanged.
        GetRewardsData();
    }

    /// <summary>
    /// Forces day 1 with a reward available, storing the day and an intro flag.
    /// </summary>
    public void ShowDailyrewardforFirstTime()
    {
        currentRewardDay = 1;
        PlayerPrefs.SetInt("Introover_Dailyreward", 1);
        PlayerPrefs.SetInt("currentRewardDay", currentRewardDay);
        isRewardAvailable = true;
    }

    DateTime GetCurrentDateTime()
    {
        if (UnityEngine.Debug.isDebugBuild)
            return DateTime.Now;
        
        return Singleton<IpAddressManager>.Instance.GetCurrentServerTime();
    }

    /// <summary>
    /// Reads a stored date written with ToString, under this culture or the invariant one; the
    /// fallback when neither reads it.
    /// </summary>
    DateTime ParseStoredDate(string value, DateTime fallback)
    {
        DateTime parsed;
        if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
            return parsed;
        if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed))
            return parsed;
        return fallback;
    }

    public bool isRewardAvailableForDay()
    {
        return isRewardAvailable;
    }

    public int GetRewardDay()
    {
        return currentRewardDay;
    }

    public List<Dailyrewards_sequence> GetRewardDetails()
    {
        return AllRewardsDetails;
    }

    /// <summary>
    /// Stores the day just granted and stamps the last-reward and last-opened dates with now, so
    /// the next day's check sees DaysSinceLastOpen as 1. The field is then zeroed, and GetRewardDay
    /// returns 0 until the next check.
    /// </summary>
    public void OnRewardGiven()
    {
        isRewardAvailable = false;
        PlayerPrefs.SetInt("currentRewardDay", currentRewardDay);
        PlayerPrefs.SetString("lastRewardTakenDate", GetCurrentDateTime().ToString());
        PlayerPrefs.SetString("LastOpenedDate", GetCurrentDateTime().ToString());
        currentRewardDay = 0;
    }

    bool pauseCalled;
    /// <summary>
    /// The first resume callback after a pause or focus loss schedules a single date check 0.5 s
    /// later and marks it as coming from a resume.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            if (pauseCalled)
            {
                isFromPause = true;
                Invoke("CheckForLastOpenedDate", 0.5f);
             
                pauseCalled = false;
            }
        }
        else
        {
            
            pauseCalled = true;
        }
    }

    /// <summary>
    /// Shares pauseCalled with OnApplicationPause, so a pause together with a focus loss leads to a
    /// single delayed check.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (pauseCalled)
            {
                isFromPause = true;
                Invoke("CheckForLastOpenedDate", 0.5f);
            
                pauseCalled = false;
            }
        }
        else
        {
            
            pauseCalled = true;
        }
    }
}
