// Stand-in for the Flurry SDK for Unity (FlurrySDK): events go to the log instead of to Flurry.
using UnityEngine;

namespace FlurrySDK
{
    public class Flurry
    {
        public static void LogEvent(string eventId)
        {
            Debug.Log("Flurry event: " + eventId);
        }
    }
}
