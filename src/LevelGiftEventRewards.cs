using System.Collections.Generic;

/// <summary>
/// A gift box of the level gift event: its kind, the level that opens it and what it holds.
/// </summary>
public class LevelGiftEventRewards
{
    public LevelGiftEventController.GiftboxType GiftType;
    public int Level;
    public List<RewardDetails> Rewards = new List<RewardDetails>();
}
