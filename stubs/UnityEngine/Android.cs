// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass) on the Android player that
// hosts the game. There is no Java side: the calls that src/ makes are answered here as the phone and
// the game's plug-in would, from what this machine has. UnityPlayer's currentActivity is an activity
// whose moveTaskToBack sends the app to the background (OnApplicationFocus(false), then
// OnApplicationPause(true)), and whose package manager holds the game alone: it has a launch intent
// for the game's package (Application.identifier) and none (null) for any other. The utility plug-in
// gives the machine's region as an ISO country code ("0" when it has none), its machine id as the
// device id, no advertising id and no install referrer ("0"), audio focus granted, and the screen's
// orientation with auto-rotation off (no rotation sensor). The notification plug-in logs each
// notification it schedules, with its delay, and the app was not started from one. Other calls return
// the type's default value.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        internal AndroidJavaObject() { }

        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject();
            if (methodName == "getLaunchIntentForPackage")
                return (string)args[0] == Application.identifier ? (T)(object)new AndroidJavaObject() : default;
            if (methodName != "moveTaskToBack") return default;
            Debug.Log("Activity.moveTaskToBack: the app goes to the background");
            EngineLoop.Broadcast("OnApplicationFocus", false);
            EngineLoop.Broadcast("OnApplicationPause", true);
            return (T)(object)true;
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public void CallStatic(string methodName, params object[] args) => Answer(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(methodName, args);
        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject() : default;

        static object Answer(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "getCountryCode": return CountryCode();
                case "getReferrerData": return "0";
                case "GetDeviceAdvertisingID": return "";
                case "GetDeviceID": return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                case "getOrientationFlag": return false;
                case "getScreenOrientation": return Screen.width > Screen.height ? "landscape" : "portrait";
                case "requestForAudioAvailablePermenant":
                case "requestForAudioAvailableTrancient": return true;
                case "onStart": return false;
                case "SetLocalNotification":
                    Debug.Log($"LocalNotification: \"{args[2]}\" ({args[3]}) in {args[0]} s");
                    return null;
                default: return null;
            }
        }

        // The region of the machine's culture (LANG, or the culture set in the program).
        static string CountryCode()
        {
            try { return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName; }
            catch (ArgumentException) { return "0"; }
        }
    }
}
