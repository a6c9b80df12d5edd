// Stand-in for the GameAnalytics SDK for Unity (GameAnalyticsSDK): business events and the
// player's Facebook id go to the log instead of to GameAnalytics.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static void Initialize()
        {
            Debug.Log("GameAnalytics: initialised");
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("GameAnalytics business event: " + itemType + "/" + itemId + " " + amount + " " + currency + " cart=" + cartType);
        }

        public static void SetFacebookId(string facebookId)
        {
            Debug.Log("GameAnalytics: Facebook id " + facebookId);
        }
    }
}
