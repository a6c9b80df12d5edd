using UnityEngine;

/// <summary>
/// Component that InAppPurchaseManager requires on its object (RequireComponent). The rewards of a
/// purchase are granted by InAppDataManager (UserProfile.ProcessInAppReward); nothing in the game
/// calls this component itself.
/// </summary>
public class PurchaseRewardsManager : MonoBehaviour
{
}
