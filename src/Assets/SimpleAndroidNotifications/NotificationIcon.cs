/*
 * Names the icons a notification can show, numbered without gaps from 0 to 20.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        /// <summary>
        /// Because values start at 0 and never skip, each icon's number is also its position in
        /// this list.
        /// </summary>
        Bell = 0,
        Biohazard = 1,
        Clock = 2,
        Cloud = 3,
        Coin = 4,
        Crown = 5,
        Diamond = 6,
        Dollar = 7,
        Event = 8,
        Gear = 9,
        Heart = 10,
        Message = 11,
        Power = 12,
        Return = 13,
        Save = 14,
        Search = 15,
        Skull = 16,
        Star = 17,
        Sync = 18,
        Wrench = 19,
        Icon_Notification = 20,
    }
}
