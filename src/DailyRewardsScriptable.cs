/*
 * Serializable data for a daily rewards asset: each day entry groups its rewards by treasure type,
 * and each group holds a list of RewardDetails id and value pairs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = nameof(DailyRewardsScriptable), menuName = "GPScriptables/" + nameof(DailyRewardsScriptable), order = 4)]
public class DailyRewardsScriptable : ScriptableObject
{
    public  List<DailyRewardsList> dailyRewardData=new List<DailyRewardsList>();
}
[Serializable]
public  class DailyRewardsList
{
    public int Day;
    public List<DailyRewardTypeDetails> rewardDetails = new List<DailyRewardTypeDetails>();

    public DailyRewardsList(int _day, List<DailyRewardTypeDetails> _rewardDetails)
    {
        this.Day = _day;
        // The passed list is stored as given, so a null argument leaves the field null rather than
        // the empty default list.
        this.rewardDetails = _rewardDetails;
    }
}
[Serializable]
public class DailyRewardTypeDetails
{
    public treasureType rewardtype;
    public List<RewardDetails> rewardData = new List<RewardDetails>();
    public DailyRewardTypeDetails(treasureType _rewardType,List<RewardDetails> _rewardData)
    {
        this.rewardData = _rewardData;
        this.rewardtype = _rewardType;
    }
}
