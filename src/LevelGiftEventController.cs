using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level gift event: three gift boxes (bronze, silver, gold), each won by completing its level
/// before the event time (LevelGiftEventTimerController) runs out. Levels are zero-based indices,
/// shown to the player plus one.
/// </summary>
public class LevelGiftEventController : Singleton<LevelGiftEventController>
{
    public enum GiftboxType
    {
        Bronze,
        Silver,
        Gold
    }

    /// <summary>
    /// Raised with the level (as text) whose gift was just claimed.
    /// </summary>
    public static event Action<string> OnLevelGiftCollected;
    /// <summary>
    /// Raised when the last of the boxes has been claimed.
    /// </summary>
    public static event Action OnLevelGiftEventCompleted;
    /// <summary>
    /// Raised when the event time is over; gift buttons and screens close.
    /// </summary>
    public static event Action OnLevelGiftTimerStopped;

    /// <summary>
    /// The boxes not claimed yet.
    /// </summary>
    [HideInInspector] public List<LevelGiftEventRewards> lstLevelGiftDetails = new List<LevelGiftEventRewards>();
    /// <summary>
    /// One comma-separated entry per box, bronze to gold: the level that wins it, or "0" once it
    /// has been claimed (read by LevelGiftEventClose).
    /// </summary>
    [HideInInspector] public string GiftEventLevels = string.Empty;
    [HideInInspector] public bool doShowStartScreen;
    [HideInInspector] public bool doShowCloseScreen;

    /// <summary>
    /// The box won on levelNo; an empty levelNo means the level just completed.
    /// </summary>
    public LevelGiftEventRewards GetCompletedLevelRewardDetails(string levelNo)
    {
        if (levelNo == string.Empty)
            levelNo = (UserProfile.CurrentLevel - 1).ToString();
        return lstLevelGiftDetails.Find(gift => gift.Level.ToString() == levelNo);
    }

    /// <summary>
    /// Grants the box of the level just completed. A second call for the same box finds nothing
    /// left to claim.
    /// </summary>
    public void ClaimLevelGift()
    {
        LevelGiftEventRewards gift = GetCompletedLevelRewardDetails(string.Empty);
        if (gift == null)
            return;
        foreach (RewardDetails reward in gift.Rewards)
        {
            UserProfile.instance.UpdateCollectedRewards(reward.Id, reward.Value);
        }
        lstLevelGiftDetails.Remove(gift);

        string[] levels = GiftEventLevels.Split(',');
        if (levels.Length > (int)gift.GiftType)
        {
            levels[(int)gift.GiftType] = "0";
            GiftEventLevels = string.Join(",", levels);
        }

        if (OnLevelGiftCollected != null)
            OnLevelGiftCollected(gift.Level.ToString());

        if (lstLevelGiftDetails.Count == 0)
        {
            doShowCloseScreen = true;
            if (OnLevelGiftEventCompleted != null)
                OnLevelGiftEventCompleted();
        }
    }

    /// <summary>
    /// Called by the timer at zero: the close screen is due and open gift screens close.
    /// </summary>
    public void CallAfterTimerStop()
    {
        doShowCloseScreen = true;
        if (OnLevelGiftTimerStopped != null)
            OnLevelGiftTimerStopped();
    }

    /// <summary>
    /// Called once the close screen has shown the result: the event is over.
    /// </summary>
    public void CallOnGiftTimerComplete()
    {
        lstLevelGiftDetails.Clear();
        GiftEventLevels = string.Empty;
        doShowStartScreen = false;
        doShowCloseScreen = false;
    }
}
