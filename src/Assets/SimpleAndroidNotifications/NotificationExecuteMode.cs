/*
 * Sets how exactly a scheduled notification fires: inexact, exact, or exact even while idle.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationExecuteMode
    {
        Inexact = 0,
        Exact = 1,
        ExactAndAllowWhileIdle = 2,
    }
}
