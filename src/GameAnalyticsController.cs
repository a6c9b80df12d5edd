using GameAnalyticsSDK;

/// <summary>
/// The game's GameAnalytics wrapper, active while Constants.isGameAnalyticsEnable is set:
/// in-app purchases go out as Google Play business events (amount in cents, with the store's
/// receipt and signature) and the player's Facebook id is attached once known.
/// </summary>
public class GameAnalyticsController : Singleton<GameAnalyticsController>
{
    bool isInitialized;

    void Init()
    {
        if (!isInitialized)
        {
            isInitialized = true;
            GameAnalytics.Initialize();
        }
    }

    public void InAppTracking(string itemType, string itemId, string cartType, string amountInCents, string receipt, string signature)
    {
        if (!Constants.isGameAnalyticsEnable)
            return;
        Init();
        GameAnalytics.NewBusinessEventGooglePlay(Singleton<InAppDataManager>.Instance.CurrancyCode, (int)amountInCents.TryParseFloat(0), itemType, itemId, cartType, receipt, signature);
    }

    public void SetUserFBID(string facebookId)
    {
        if (!Constants.isGameAnalyticsEnable)
            return;
        Init();
        GameAnalytics.SetFacebookId(facebookId);
    }
}
