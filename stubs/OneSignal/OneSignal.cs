// Stand-in for the OneSignal push SDK for Unity: init is accepted, but there is no push service
// here, so no user id, push token or notification ever arrives; tags go to the log.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        VERBOSE,
    }

    public enum OSInFocusDisplayOption
    {
        Notification,
    }

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    /// <summary>No notification arrives, so the handlers given here are never called.</summary>
    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationReceived(NotificationReceived handler) { return this; }
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { return this; }
        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display) { return this; }
        public void EndInit() { }
    }

    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
    {
    }

    public static UnityBuilder StartInit(string appID)
    {
        return new UnityBuilder();
    }

    /// <summary>The device never registers with OneSignal here, so there are no ids to give.</summary>
    public static void IdsAvailable(IdsAvailableCallback callback)
    {
    }

    public static void ClearOneSignalNotifications()
    {
    }

    public static void SendTag(string key, string value)
    {
        Debug.Log("OneSignal tag: " + key + "=" + value);
    }
}

public class OSNotification
{
    public OneSignal.OSInFocusDisplayOption displayType;
    public OSNotificationPayload payload;
}

public class OSNotificationPayload
{
    public string body;
    public Dictionary<string, object> additionalData;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}
