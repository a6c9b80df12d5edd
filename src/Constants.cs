using UnityEngine;

/// <summary>
/// Shared settings. Most members are static, so they work even before Awake sets instance.
/// </summary>
public class Constants : MonoBehaviour
{
    public static Constants instance;

    public static bool toggle = false;

    public const string DefaultServerUserId = "1111111";

    #region Server Path/ Debugging Area

    public const string serverPath = "http://192.168.0.242/Test-Levels/DragMatch/";

    #endregion

    void Awake()
    {
        // A second Constants destroys only this component, not its GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    #region Analytics Tool & Feature
    public static bool isFirebaseEnable;
    public static bool isOneSignalEnable;
    public static bool isGoogleAnalyticsEnable;
    public static bool isGameAnalyticsEnable;
    public static bool isSupersonicAdsEnable;
    #endregion

    #region Default Constants
    /// <summary>
    /// Grid counts per special piece: 3 gives a point, 4 a stripe, 8 a bomb and 10 a rainbow.
    /// </summary>
    public static int NoOfMatchCandy = 3;     // No of Grid to Match one point
    public static int NoOfMatchStripe = 4;    // No of Grid to Match stripe candy
    public static int NoOfMatchBomb = 8;      // No of Grid to Match Bomb candy
    public static int NoOfMatchRainbow = 10;  // No of Grid to Match rainbow candy

    public static int RowDiffrenceOfGhost = 2;
    public static int HowManyRowShowOfGhost = 9;

    public static int LastXMLVersion = 12;  // Check last level xml version
    public static string BundleVersionCode = "1";

    public static string LevelNo = "1";  // Current Level xml no 
    public static string introLevelNo = "-1";
    public static bool showHelp = true;  // Purple Directional Hint Show or not ? 
    public static bool AWSSync = true;   // Sync data between AWS or Not ?
    public static string currentUser = "DemoUser"; // Server generated 
    public static string packageName = "T2G1Sm+rBIlX80a1tVaEGEu33qcka1RFDrInZPvNA1OO4O9XKZxBNzrVTYUQoVkO"; // Server package name for flurry apikey , Oration apikey
    #endregion

    #region DEV Specific
    public static bool isFlurryEnable = true;
    public static bool isAdMobAdsEnable = true;
    public static bool isAgeAbove13 = true;
    public static bool isAgeAbove16;
    public static bool isFacebookAvaiable = true;
    #endregion

    #region Level tournament repeat rounds (set from the server's settings)
    public static bool LevelTournamentWithRepeatMode;
    public static int LT_RepeatModeStartSeconds;
    public static int LT_EndSecondsbeforEndTime;
    #endregion
}
