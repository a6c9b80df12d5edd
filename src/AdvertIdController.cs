/*
 * Reads a device advertising identifier through an Android plugin when the object is enabled and
 * caches it in AdvertisingId. On other platforms no plugin is created, so the cached value stays
 * as it was.
 */
using UnityEngine;

public class AdvertIdController : Singleton<AdvertIdController>
{
    private AndroidJavaClass pluginPermission;  //plugin5
    private AndroidJavaObject activityPermission;
    [HideInInspector]
	public string AdvertisingId = string.Empty;
    
    void OnEnable()
    {
		if (Application.platform == RuntimePlatform.Android) {
            //Init Calls happening over here
            pluginPermission = new AndroidJavaClass("com.lannolin.androidunityplugin.PluginUtilityCollection");   //plugin5
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            activityPermission = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        }
		AdvertisingId = GetAdIdFunction();
    }

    public string GetAdIdFunction()
    {
        // Without the plugin the cached value is returned unchanged, which is empty unless it was
        // set elsewhere.
        if (pluginPermission == null)
        {
            return AdvertisingId;
        }
        AdvertisingId = pluginPermission.CallStatic<string>("GetDeviceAdvertisingID", activityPermission);
        // A null or empty advertising ID falls back to the plugin's device ID.
        if (string.IsNullOrEmpty(AdvertisingId))
        {
            AdvertisingId = pluginPermission.CallStatic<string>("GetDeviceID", activityPermission);
        }

        return AdvertisingId;
    }
}
