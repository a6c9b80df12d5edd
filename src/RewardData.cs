using System;

/// <summary>
/// A reward given by type, id and quantity, set once through the constructor.
/// </summary>
public class RewardData
{
    /// <summary>
    /// Reward Type. 
    /// </summary>
    public RewardType rewardType { get; set;}
    /// <summary>
    /// Reward ID.
    /// </summary>
    public int rewardID { get; set; }
    /// <summary>
    /// Reward Quantity.
    /// </summary>
    public int rewardCount { get; set; }

    public RewardData(RewardType _rewardType, int _rewardID, int _rewardCount)
    {
        rewardType = _rewardType;
        rewardID = _rewardID;
        rewardCount = _rewardCount;
    }
}
