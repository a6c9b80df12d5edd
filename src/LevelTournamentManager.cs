/*
 * Drives the level tournament lifecycle through one singleton and keeps its state in PlayerPrefs
 * between sessions. StartLevelTournament builds a LevelTournament from server event details. If
 * enough time remains, it saves it as a colon-separated string with reward and end-time keys,
 * starts LevelTournamentTimer and raises OnTournamentStartEvent. InitLevelTournament restores that
 * saved state at launch, or passes to InitLevelTournament_Repeat when repeat details are stored;
 * that method either waits for the repeat start with LevelTournamentTimer_Repeat or begins the
 * round through StartLevelTournament_Repeat. These methods share and update TournamentManager's
 * active list, running name and repeat flags, and StopTournament and EndLevelTournamentEvent each
 * clear a different part of this state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This script handles tournament events like getting Server Info, setting start and end date,
/// sending/updating info to server, update tournament status to UI
/// </summary>
public class LevelTournamentManager : Singleton<LevelTournamentManager> {

    #region Variables

    /// <summary>
    /// Set true when a tournament is started or restored with time left; in this class only
    /// StopTournament sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool IsTournamentActivated;

    /// <summary>
    /// Loaded by StartTournamentLevels from saved theme progress and set to 0 by StopTournament;
    /// not serialized, so it starts at 1 each session.
    /// </summary>
    [HideInInspector]
    [NonSerialized]
    public int CurrentLevelProgress = 1;

    #endregion Variables

    #region Actions

    /// <summary>
    /// Raised with true when a tournament starts or is restored, and with false through
    /// InvokeTournamentCloseEvent; being static, subscribers need no instance.
    /// </summary>
    public static event Action<TournamentTypes, bool> OnTournamentStartEvent;

    #endregion Actions

    /// <summary>
    /// Holds an empty tournament until saved or new details are loaded; StopTournament sets it to
    /// null.
    /// </summary>
    [SerializeField]
    public LevelTournament CurrentTournamentDetails = new LevelTournament();

    /// <summary>
    /// Restores a tournament that has a pending repeat round. The saved string is split on ':' as
    /// type, level count (5 if unparsable), slot, start and end time. Both remaining times are
    /// measured against server time, or unbiased UTC when local time is in use. Example: the end 2
    /// h away and the repeat start 30 min away give startDelay 1800, so both timers run; a repeat
    /// start 10 min past gives -600, and the round starts at once.
    /// </summary>
    public IEnumerator InitLevelTournament_Repeat()
    {
        if (UserProfile.LastUnlokedLevel > 20 && PlayerPrefs.HasKey("LevelTournamentDetails_Repeat"))
        {
            string LevelTournamentDetails = PlayerPrefs.GetString("LevelTournamentDetails_Repeat", string.Empty);
            string LevelTournamentRewardsDetails = PlayerPrefs.GetString("LevelTournamentRewardsDetails_Repeat", string.Empty);
            List<RewardDetails> LevelTournamentRewardList = DataBaseManager.Instance.GetRewardsList(LevelTournamentRewardsDetails.Split(','));
            CurrentTournamentDetails = new LevelTournament((TournamentTypes)Enum.Parse(typeof(TournamentTypes), LevelTournamentDetails.Split(':')[0]), LevelTournamentDetails.Split(':')[1].TryParseInt(5), LevelTournamentDetails.Split(':')[2], LevelTournamentDetails.Split(':')[3], LevelTournamentRewardList, LevelTournamentDetails.Split(':')[4]);

            DateTime currentServerTime = IpAddressManager.Instance.GetCurrentServerTime();
            if (IpAddressManager.Instance.isLocalTimeUsed)
            {
                currentServerTime = UnbiasedTime.Instance.Now().ToUniversalTime();
            }

            // LevelTournamentStatus holds the end date written by StartLevelTournament, so
            // completeTime is the time until the tournament ends.
            DateTime startTime = UserProfile.instance.GetEventCompletionTime(PlayerPrefs.GetString("LevelTournamentStatus", IpAddressManager.Instance.GetCurrentServerTime().ToString()), "LevelEventCompleteUnbiased");
            var completeTime = startTime - currentServerTime;

            var completeTime1 = UserProfile.instance.GetEventCompletionTime(PlayerPrefs.GetString("LevelTournament_RepeatModeStartTime", IpAddressManager.Instance.GetCurrentServerTime().ToString()), "LevelTournament_RepeatModeStartTime_Unbiased");

            TimeSpan cmptime1 = completeTime1 - currentServerTime;

            double startDelay = cmptime1.TotalSeconds;

            // More than 15 minutes left and the repeat start already reached: the repeat round
            // begins now.
            if (completeTime.TotalSeconds > 900 && startDelay <= 0)
            {
                if (!TournamentManager.Instance.CurrentActiveTournaments.Contains(CurrentTournamentDetails.tournamentType))
                {
                    TournamentManager.Instance.CurrentActiveTournaments.Add(CurrentTournamentDetails.tournamentType);
                }

                TournamentManager.Instance.RunningTournamentName = CurrentTournamentDetails.tournamentType.ToString();

                // The main timer must be set first, because StartLevelTournament_Repeat reads
                // RemainingTime to decide whether more than 900 s remain.
                LevelTournamentTimer.Instance.RemainingTime = completeTime.TotalSeconds;
                LevelTournamentTimer.Instance.StartTimer();

                PlayerPrefs.DeleteKey("LevelTournamentPopup");
                Instance.StartLevelTournament_Repeat();
            }
            else if (startDelay > 0)
            {
                if (!TournamentManager.Instance.CurrentActiveTournaments.Contains(CurrentTournamentDetails.tournamentType))
                {
                    TournamentManager.Instance.CurrentActiveTournaments.Add(CurrentTournamentDetails.tournamentType);
                }

                TournamentManager.Instance.RunningTournamentName = CurrentTournamentDetails.tournamentType.ToString();

                LevelTournamentTimer.Instance.RemainingTime = completeTime.TotalSeconds;
                LevelTournamentTimer.Instance.StartTimer();

                LevelTournamentTimer_Repeat.Instance.RemainingTime_Repeat = startDelay;
                LevelTournamentTimer_Repeat.Instance.StartTimer_Repeat();
            }
            else
            {
                // Repeat start passed with 900 s or less left: progress and all repeat keys are
                // cleared.
                UserProfile.instance.DeleteAllProgress_Tournament();
                EndLevelTournamentEvent();
            }
        }

        yield return null;
    }

    #region Main Functions

    /// <summary>
    /// Function for restoring a saved level tournament from PlayerPrefs and resuming its timer
    /// when it has not ended yet.
    /// </summary>
    public void InitLevelTournament()
    {
        // When repeat details are stored only the repeat path is tried; with
        // LevelTournamentWithRepeatMode off nothing is restored, because the else-if is skipped.
        if (UserProfile.LastUnlokedLevel > 20 && PlayerPrefs.HasKey("LevelTournamentDetails_Repeat"))
        {
            if (Constants.LevelTournamentWithRepeatMode)
            {
                StartCoroutine(InitLevelTournament_Repeat());
            }
        }
        else if (UserProfile.LastUnlokedLevel > 20 && PlayerPrefs.HasKey("LevelTournamentDetails") && !string.IsNullOrEmpty(PlayerPrefs.GetString("LevelTournamentStatus", string.Empty)))
        {
            // Reached only with a non-empty LevelTournamentStatus as well as the details string.
            string LevelTournamentDetails = PlayerPrefs.GetString("LevelTournamentDetails", string.Empty);
            string LevelTournamentRewardsDetails = PlayerPrefs.GetString("LevelTournamentRewardsDetails", string.Empty);
            List<RewardDetails> LevelTournamentRewardList = DataBaseManager.Instance.GetRewardsList(LevelTournamentRewardsDetails.Split(','));
            CurrentTournamentDetails = new LevelTournament((TournamentTypes)Enum.Parse(typeof(TournamentTypes), LevelTournamentDetails.Split(':')[0]), LevelTournamentDetails.Split(':')[1].TryParseInt(5), LevelTournamentDetails.Split(':')[2], LevelTournamentDetails.Split(':')[3], LevelTournamentRewardList, LevelTournamentDetails.Split(':')[4]);

            DateTime endTime = UserProfile.instance.GetEventCompletionTime(PlayerPrefs.GetString("LevelTournamentEndTime", IpAddressManager.Instance.GetCurrentServerTime().ToString()), "LevelEventCompleteUnbiased");
            DateTime currentServerTime = UserProfile.instance.GetCurrentTime();
            // Each ':'-separated entry is split on '_' and its second part parsed (1 if
            // unparsable), then stored under keys from 1: "x_7:x_3" gives 1→7 and 2→3.
            if (PlayerPrefs.HasKey("levelTournament_randomlevels"))
            {
                string RandomLevels = PlayerPrefs.GetString("levelTournament_randomlevels", string.Empty);
                List<int> keys = RandomLevels.Split(':').Select(o => o.Split('_')[1].TryParseInt(1)).ToList();

                for (int i = 0; i < keys.Count; i++)
                {
                    TournamentManager.Instance.RandomlevelDetails.Add(i+1, keys[i]);
                }
            }

            var completeTime = endTime - currentServerTime;

            // With local time in use, more than 72 h left is capped: the end becomes now + 72 h
            // and is saved as LevelEventCompleteUnbiased, and the remaining time is measured again
            // against unbiased UTC, so 100 h left becomes about 72 h.
            if (completeTime.TotalHours > 72 && IpAddressManager.Instance.isLocalTimeUsed)
            {
                currentServerTime = currentServerTime.AddHours(72);
                PlayerPrefs.SetString("LevelEventCompleteUnbiased", currentServerTime.ToString());
                endTime = currentServerTime;
                completeTime = endTime - UnbiasedTime.Instance.Now().ToUniversalTime();
            }

            if (completeTime.TotalSeconds > 0)
            {
                IsTournamentActivated = true;

                // Repeat mode is switched on only when TournamentManager has repeat rounds
                // counted.
                if(TournamentManager.Instance.RepeatModeCount > 0 )
                {
                    TournamentManager.Instance.isRepeatMode = true;
                }

                InvokeTournamentStartEvent(CurrentTournamentDetails.tournamentType);
                if (!TournamentManager.Instance.CurrentActiveTournaments.Contains(CurrentTournamentDetails.tournamentType))
                {
                    TournamentManager.Instance.CurrentActiveTournaments.Add(CurrentTournamentDetails.tournamentType);
                }

                TournamentManager.Instance.RunningTournamentName = CurrentTournamentDetails.tournamentType.ToString();

                LevelTournamentTimer.Instance.RemainingTime = completeTime.TotalSeconds;
                LevelTournamentTimer.Instance.StartTimer();
            }
            else
            {
                // An expired tournament only has its progress deleted here; unlike the repeat
                // path, EndLevelTournamentEvent is not called.
                UserProfile.instance.DeleteAllProgress_Tournament();
            }
        }
    }

    /// <summary>
    /// Function for starting a new level tournament from the given event details once the player is past level 20.
    /// </summary>
    public void StartLevelTournament(LevelTournamentDetails LevelTournamentEventDetails)
    {
        if (UserProfile.LastUnlokedLevel > 20)
        {
            // Progress is wiped before the null check, so even null details clear earlier
            // tournament progress.
            UserProfile.instance.DeleteAllProgress_Tournament();

            LevelTournament LevelTournament = new LevelTournament();
            if (LevelTournamentEventDetails != null)
            {
                if (TournamentManager.Instance.RepeatModeCount > 0)
                {
                    TournamentManager.Instance.isRepeatMode = true;
                }

                // "Random" picks Level_5 or Level_10 with equal odds, since the int
                // Random.Range(0, 2) returns 0 or 1. Any other EventType must name a
                // TournamentTypes member or Enum.Parse throws, and every type but Level_5 gets 10
                // levels.
                if (LevelTournamentEventDetails.EventType == "Random")
                {
                    LevelTournament.totalLevels = UnityEngine.Random.Range(0, 2) < 1 ? 5 : 10;
                    LevelTournament.tournamentType = LevelTournament.totalLevels == 5 ? TournamentTypes.Level_5 : TournamentTypes.Level_10;
                }
                else
                {
                    LevelTournament.tournamentType = (TournamentTypes)System.Enum.Parse(typeof(TournamentTypes), LevelTournamentEventDetails.EventType);
                    LevelTournament.totalLevels = LevelTournament.tournamentType == TournamentTypes.Level_5 ? 5 : 10;
                }

                DateTime endDate = IpAddressManager.Instance.GetCurrentServerTime();
                // TryParse overwrites the server-time default: on failure endDate becomes
                // DateTime.MinValue, the remaining time is negative and nothing is started.
                DateTime.TryParse(LevelTournamentEventDetails.EndDate, out endDate);

                LevelTournament.levelSlot = TournamentManager.Instance.GetNewLevelSlotId(LevelTournament.tournamentType);
                LevelTournament.rewards = DataBaseManager.Instance.GetRewardsList(LevelTournamentEventDetails.Rewards.Split(','));
                LevelTournament.startTime = LevelTournamentEventDetails.StartDate;
                LevelTournament.endTime = LevelTournamentEventDetails.EndDate;

                // Saved as type:levels:slot:start:end, the layout both restore methods split on
                // ':'.
                string sLevelTournament = LevelTournament.tournamentType.ToString() + ':' + LevelTournament.totalLevels + ':' + LevelTournament.levelSlot + ':' + LevelTournament.startTime + ':' + LevelTournament.endTime;
                var completeTime = endDate - IpAddressManager.Instance.GetCurrentServerTime();

                bool isTimerRunning = false;
                // Local users need any time left, while others need at least 2 h, so 90 minutes
                // left starts the tournament only for a local user.
                if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Local)
                {
                    isTimerRunning = completeTime.TotalSeconds > 0 ? true : false;
                }
                else
                {
                    isTimerRunning = (completeTime.TotalSeconds > 0 && completeTime.TotalHours >= 2) ? true : false;
                }

                if (LevelTournamentTimer.Instance != null)
                {
                    // Zeroed first so that, if the tournament does not start, the timer keeps no
                    // earlier remaining time.
                    LevelTournamentTimer.Instance.RemainingTime = 0;
                }
                
                if (isTimerRunning)
                {
                    // LevelTournamentStatus and LevelTournamentEndTime both hold the end date;
                    // InitLevelTournament requires the first to be non-empty and reads the end
                    // from the second.
                    PlayerPrefs.SetString("LevelTournamentStatus", endDate + string.Empty);
                    PlayerPrefs.SetString("LevelTournamentDetails", sLevelTournament);
                    PlayerPrefs.SetString("LevelTournamentRewardsDetails", LevelTournamentEventDetails.Rewards);
                    PlayerPrefs.SetString("LevelTournamentEndTime", endDate + string.Empty);

                    TournamentManager.Instance.RunningTournamentName = LevelTournament.tournamentType.ToString();
                    LevelTournamentTimer.Instance.RemainingTime = completeTime.TotalSeconds;
                    LevelTournamentTimer.Instance.StartTimer();

                    CurrentTournamentDetails = LevelTournament;
                    IsTournamentActivated = true;

                    DataBaseManager.Instance.UpdateUserTournamentCount(LevelTournament.tournamentType + "_Tournament");
                    DataBaseManager.Instance.UpdateLevelTournamentUserCount(LevelTournamentEventDetails.Id);

                    if (!TournamentManager.Instance.CurrentActiveTournaments.Contains(CurrentTournamentDetails.tournamentType))
                    {
                        TournamentManager.Instance.CurrentActiveTournaments.Add(CurrentTournamentDetails.tournamentType);
                    }
                    InvokeTournamentStartEvent(CurrentTournamentDetails.tournamentType);

                    // The end is also stored against unbiased UTC: 48.5 h remaining saves unbiased
                    // now + 48.5 h under LevelEventCompleteUnbiased.
                    DateTime currentServerTime = UnbiasedTime.Instance.Now().ToUniversalTime();
                    currentServerTime = currentServerTime.AddHours(completeTime.TotalHours);
                    PlayerPrefs.SetString("LevelEventCompleteUnbiased", currentServerTime.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Function for starting the repeat round of the current level tournament from the saved details,
    /// when more than 15 minutes of the tournament remain.
    /// </summary>
    public void StartLevelTournament_Repeat()
    {
        // Needs more than 900 s (15 min) on the main timer, so the timer must be set before this
        // call; otherwise repeat mode is switched off.
        if (LevelTournamentTimer.Instance.RemainingTime > 900)
        {
            TournamentManager.Instance.isRepeatMode = true;
            
            // Details are rebuilt from saved keys: end from LevelTournamentEndTime, start from the
            // repeat start time, type from the current tournament and rewards from the repeat
            // rewards key.
            LevelTournamentDetails LevelTournamentEventDetails = new LevelTournamentDetails();

            LevelTournamentEventDetails.EndDate = PlayerPrefs.GetString("LevelTournamentEndTime");
            LevelTournamentEventDetails.StartDate = PlayerPrefs.GetString("LevelTournament_RepeatModeStartTime");
            LevelTournamentEventDetails.EventType = CurrentTournamentDetails.tournamentType.ToString();
            LevelTournamentEventDetails.Rewards = PlayerPrefs.GetString("LevelTournamentRewardsDetails_Repeat");
                       
            if (UserProfile.LastUnlokedLevel > 20)
            {
                LevelTournament LevelTournament = new LevelTournament();
                if (LevelTournamentEventDetails != null)
                {
                    if (LevelTournamentEventDetails.EventType == "Random")
                    {
                        LevelTournament.totalLevels = UnityEngine.Random.Range(0, 2) < 1 ? 5 : 10;
                        LevelTournament.tournamentType = LevelTournament.totalLevels == 5 ? TournamentTypes.Level_5 : TournamentTypes.Level_10;
                    }
                    else
                    {
                        LevelTournament.tournamentType = (TournamentTypes)System.Enum.Parse(typeof(TournamentTypes), LevelTournamentEventDetails.EventType);
                        LevelTournament.totalLevels = LevelTournament.tournamentType == TournamentTypes.Level_5 ? 5 : 10;
                    }

                    DateTime endDate = IpAddressManager.Instance.GetCurrentServerTime();
                    DateTime.TryParse(LevelTournamentEventDetails.EndDate, out endDate);
                                                                       
                    string LevelTournamentDetails = PlayerPrefs.GetString("LevelTournamentDetails_Repeat", string.Empty);
                    // The repeat entry's slot is kept when the saved string has at least three
                    // parts; otherwise levelSlot stays null and is written as an empty segment.
                    if(LevelTournamentDetails.Split (':').Length >= 3)
                    {
                        LevelTournament.levelSlot = LevelTournamentDetails.Split(':')[2];
                    }
                    
                    LevelTournament.rewards = DataBaseManager.Instance.GetRewardsList(LevelTournamentEventDetails.Rewards.Split(','));
                    LevelTournament.startTime = LevelTournamentEventDetails.StartDate;
                    LevelTournament.endTime = LevelTournamentEventDetails.EndDate;

                    string sLevelTournament = LevelTournament.tournamentType.ToString() + ':' + LevelTournament.totalLevels + ':' + LevelTournament.levelSlot + ':' + LevelTournament.startTime + ':' + LevelTournament.endTime;
                    var completeTime = endDate - IpAddressManager.Instance.GetCurrentServerTime();

                    // Same time rule as StartLevelTournament, but here progress is not deleted and
                    // the timer is not zeroed first.
                    bool isTimerRunning = false;
                    if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Local)
                    {
                        isTimerRunning = completeTime.TotalSeconds > 0 ? true : false;
                    }
                    else
                    {
                        isTimerRunning = (completeTime.TotalSeconds > 0 && completeTime.TotalHours >= 2) ? true : false;
                    }

                    if (isTimerRunning)
                    {
                        PlayerPrefs.SetString("LevelTournamentStatus", endDate + string.Empty);
                        PlayerPrefs.SetString("LevelTournamentDetails", sLevelTournament);
                        PlayerPrefs.SetString("LevelTournamentRewardsDetails", LevelTournamentEventDetails.Rewards);
                        PlayerPrefs.SetString("LevelTournamentEndTime", endDate + string.Empty);

                        TournamentManager.Instance.RunningTournamentName = LevelTournament.tournamentType.ToString();
                        LevelTournamentTimer.Instance.RemainingTime = completeTime.TotalSeconds;
                        LevelTournamentTimer.Instance.StartTimer();

                        CurrentTournamentDetails = LevelTournament;
                        IsTournamentActivated = true;

                        DataBaseManager.Instance.UpdateUserTournamentCount(LevelTournament.tournamentType + "_Tournament");
                        DataBaseManager.Instance.UpdateLevelTournamentUserCount(LevelTournamentEventDetails.Id);

                        if (!TournamentManager.Instance.CurrentActiveTournaments.Contains(CurrentTournamentDetails.tournamentType))
                        {
                            TournamentManager.Instance.CurrentActiveTournaments.Add(CurrentTournamentDetails.tournamentType);
                        }
                        InvokeTournamentStartEvent(CurrentTournamentDetails.tournamentType);

                        DateTime currentServerTime = UnbiasedTime.Instance.Now().ToUniversalTime();
                        currentServerTime = currentServerTime.AddHours(completeTime.TotalHours);
                        PlayerPrefs.SetString("LevelEventCompleteUnbiased", currentServerTime.ToString());
                    }
                }
            }

            // Repeat keys are deleted once the round is attempted, started or not, so
            // InitLevelTournament no longer takes the repeat path for this entry.
            PlayerPrefs.DeleteKey("LevelTournamentDetails_Repeat");
            PlayerPrefs.DeleteKey("LevelTournamentRewardsDetails_Repeat");
        }
        else
        {
            TournamentManager.Instance.isRepeatMode = false;
        }
    }

    #endregion Main functions

    #region Event Functions

    private void InvokeTournamentStartEvent(TournamentTypes type)
    {
        if (OnTournamentStartEvent != null)
        {
            OnTournamentStartEvent(type, true);
        }
    }

    public void InvokeTournamentCloseEvent(TournamentTypes type)
    {
        if (OnTournamentStartEvent != null)
        {
            OnTournamentStartEvent(type, false);
        }
    }

    /// <summary>
    /// Started is written on every call and Completed only for a finished level, so the two differ
    /// while a level is unfinished; StartTournamentLevels compares them.
    /// </summary>
    public void SetLevelStatus(int currentProgress, bool IsCompleted)
    {
        if (IsCompleted)
        {
            PlayerPrefs.SetInt("Tournament_LevelStarted", currentProgress);
            PlayerPrefs.SetInt("Tournament_LevelCompleted", currentProgress);
        }
        else
        {
            PlayerPrefs.SetInt("Tournament_LevelStarted", currentProgress);
        }
    }

    /// <summary>
    /// Function for starting the tournament levels and loading the saved level progress
    /// </summary>
    public void StartTournamentLevels()
    {
        // Only for Level_5, a started level that never completed (started 3, completed 2) has its
        // level progress deleted before loading; a missing Completed key reads as 1.
        if (CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5 && PlayerPrefs.HasKey("Tournament_LevelStarted"))
        {
            int started = PlayerPrefs.GetInt("Tournament_LevelStarted", 1);
            int Completed = PlayerPrefs.GetInt("Tournament_LevelCompleted", 1);
            if (Completed != started)
            {
                UserProfile.instance.DeleteLevelProgress_Tournament(CurrentTournamentDetails.tournamentType, false);
            }
        }

        TournamentManager.Instance.IsTournamentLevelRunning = true;
        // The type name serves as the theme slot; the last saved level becomes
        // CurrentLevelProgress and is passed to SetThemeLastUnlokedLevel.
        string tournamentSlot = CurrentTournamentDetails.tournamentType.ToString();
        UserProfile.instance.GetThemeLevelDetails(tournamentSlot);
        CurrentLevelProgress = UserProfile.instance.GetThemeLastLevel(tournamentSlot);
        UserProfile.SetThemeLastUnlokedLevel(CurrentLevelProgress);
    }

    /// <summary>
    /// Function to Stop level tournament and re-set the progress that user has in the tournament timer
    /// </summary>
    public void StopTournament()
    {
        // Clears only the non-repeat keys; repeat keys and the end time are removed by
        // EndLevelTournamentEvent.
        PlayerPrefs.DeleteKey("levelTournament_randomlevels");
        PlayerPrefs.DeleteKey("LevelTournamentDetails");
        PlayerPrefs.DeleteKey("LevelTournamentRewardsDetails");
        IsTournamentActivated = false;
        CurrentLevelProgress = 0;
        TournamentManager.Instance.IsTournamentLevelRunning = false;
        TournamentManager.Instance.RunningTournamentName = string.Empty;
        // Anything reading its fields afterwards, such as EndLevelTournamentEvent, needs new
        // details assigned first or throws NullReferenceException.
        CurrentTournamentDetails = null;
        UserProfile.instance.DeleteAllProgress_Tournament();
    }

    public void EndLevelTournamentEvent()
    {
        // Ends repeat mode and removes the end-time, popup and all repeat keys;
        // IsTournamentActivated and CurrentTournamentDetails are left unchanged.
        TournamentManager.Instance.isRepeatMode = false;
        TournamentManager.Instance.RepeatModeCount = 0;
        PlayerPrefs.DeleteKey("LevelTournamentEndTime");
        PlayerPrefs.DeleteKey("LevelTournamentPopup");

        PlayerPrefs.DeleteKey("LevelTournamentDetails_Repeat");
        PlayerPrefs.DeleteKey("LevelTournamentRewardsDetails_Repeat");

        PlayerPrefs.DeleteKey("LevelTournament_RepeatModeStatus");
        PlayerPrefs.DeleteKey("LevelTournament_RepeatModeStartTime");
        PlayerPrefs.DeleteKey("LevelTournament_RepeatModeStartTime_Unbiased");

        // Only Level_5 and Level_10 are removed from the active list; any other type stays.
        if (CurrentTournamentDetails.tournamentType == TournamentTypes.Level_5)
        {
            TournamentManager.Instance.CurrentActiveTournaments.Remove(TournamentTypes.Level_5);
        }
        else if (CurrentTournamentDetails.tournamentType == TournamentTypes.Level_10)
        {
            TournamentManager.Instance.CurrentActiveTournaments.Remove(TournamentTypes.Level_10);
        }
    }

    #endregion Event functions
}
