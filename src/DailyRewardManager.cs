/*
 * Plain data holders for daily rewards: a day number paired with a list of power rewards, each
 * holding a power id and a count, all set through the constructors.
 */
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;

public class DailyRewardDetail_DayManager
{
    public int RewardDay;
    public List<PowerRewardData> powerRewardData = new List<PowerRewardData>();

    public DailyRewardDetail_DayManager(int _RewardDay, List<PowerRewardData> _powerRewardData)
    {
        RewardDay = _RewardDay;
        // The caller's list itself is stored in place of the default empty list, so later changes
        // to that list show here.
        powerRewardData = _powerRewardData;
    }
}

public class PowerRewardData
{
    public int powerID;
    public int powerRewardCount;

    public PowerRewardData(int _powerID, int _powerRewardCount)
    {
        powerID = _powerID;
        powerRewardCount = _powerRewardCount;
    }
}
