/*
 * Serializable data for a reward sequence asset: each numbered sequence holds per-day entries, and
 * each entry carries a list of RewardDetails id and value pairs.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = nameof(Dailyrewards_sequenceDetails), menuName = "GPScriptables/" + nameof(Dailyrewards_sequenceDetails))]
public class Dailyrewards_sequenceDetails : ScriptableObject
{
    public List<RewardSequence> dailyRewardData = new List<RewardSequence>();
}
[Serializable]
public class RewardSequence
{
    public int sequenceId;
    public List<Dailyrewards_sequence> DayRewardDetails = new List<Dailyrewards_sequence>();
}
[Serializable]
public class Dailyrewards_sequence
{
    public int day;
    public List<RewardDetails> rewards = new List<RewardDetails>();

    /// <summary>
    /// Arguments are stored as given, so a null list replaces the empty default.
    /// </summary>
    public Dailyrewards_sequence(int _day, List<RewardDetails> _rewards)
    {
        this.day = _day;
        this.rewards = _rewards;
    }
}
