/*
 * Serializable record of one power's state: count, lock, coin cost, use flag, unlock level and
 * free-power grants. The constructor copies its arguments, and the optional ones default to false
 * or 0.
 */
using UnityEngine;

[System.Serializable]
public class PowerDetails {

    public int power_id;
    public int power_count;
    public bool isLocked;
    public int coinValue;
    public bool isUsed;
    public int UnlockLevelNo;
    /// <summary>
    /// Incremented by BoostScreen_WatchVideo each time its thanks screen starts for this power.
    /// </summary>
    public int GetFreePowerCount;
    public bool isGetFreePower;
    public PowerDetails(int _power_id, int _power_count, bool _isLocked, int _coinValue, bool _isUsed = false,
        int _UnlockLevelNo = 0, bool _isGetFreePower = false, int _GetFreePowerCount=0)
    {
        power_id = _power_id;
        power_count = _power_count;
        isLocked = _isLocked;
        coinValue = _coinValue;
        isUsed = _isUsed;
        UnlockLevelNo = _UnlockLevelNo;
        isGetFreePower = _isGetFreePower;
        GetFreePowerCount = _GetFreePowerCount;
    }
}
