// Stand-in for the AppsFlyer SDK for Unity (AppsFlyerSDK): the install and launch it would track
// go to the log instead of to AppsFlyer.
using UnityEngine;

namespace AppsFlyerSDK
{
    public class AppsFlyer
    {
        public static void initSDK(string devKey, string appID)
        {
            Debug.Log("AppsFlyer: initialised");
        }

        public static void startSDK()
        {
            Debug.Log("AppsFlyer: launch tracked");
        }
    }
}
