/*
 * Serializable data for an episode-completion reward asset. Each episode id maps to a list of
 * entries, and each entry pairs an hour count and a treasure type with a list of RewardDetails.
 * RewardDetails is the id and value pair that the daily reward assets use as well.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = nameof(EpisodeCompleteReward), menuName = "GPScriptables/EpisodeCompleteRewards", order = 3)]
public class EpisodeCompleteReward : ScriptableObject
{
    public List<EpisodeCompleteRewardData> RewardData = new List<EpisodeCompleteRewardData>();
}
[Serializable]
public class EpisodeCompleteRewardData
{
    public int episodeID;
    public List<RewardTimerDetails> rewardDetails = new List<RewardTimerDetails>();
    public EpisodeCompleteRewardData(int EpisodeID, List<RewardTimerDetails> RewardDetails)
    {
        this.episodeID = EpisodeID;
        this.rewardDetails = RewardDetails;
    }
}
[Serializable]
public class RewardTimerDetails
{
    public int hours;
    public treasureType rewardType;
    public List<RewardDetails> rewardData = new List<RewardDetails>();
    /// <summary>
    /// As in the other reward types, the list argument replaces the default empty list, so passing
    /// null leaves rewardData null.
    /// </summary>
    public RewardTimerDetails( int _hours, treasureType _rewardtype, List<RewardDetails> _rewardData)
    {
        this.hours = _hours;
        this.rewardType = _rewardtype;
        this.rewardData = _rewardData;

    }
}

[Serializable]
public class RewardDetails
{
    public GameRewardType Id;
    public int Value;

    /// <summary>
    /// Declaring the two-argument constructor removes the implicit parameterless one, so this empty
    /// constructor is what keeps new RewardDetails() valid.
    /// </summary>
    public RewardDetails()
    {
        
    }

    public RewardDetails(GameRewardType _Id, int _Value)
    {
        this.Id = _Id;
        this.Value = _Value;
    }
}
