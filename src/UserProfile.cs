/*
 * Sets up one persistent player-profile component and the XML-backed data it reads and writes.
 * Awake keeps the first instance, resets several prefs, and loads episode limits from a Resources
 * asset. It then calls ParseDataFiles, which loads six XML documents from persistent storage and
 * restores any that are missing or unreadable from bundled defaults. Session records live twice,
 * in the static _sessionDetails list and in xdoc_sessionDetails. LoadSessionData builds the list
 * from the document, SetSessionData writes a record into both, and GetTotalSessionDuration sums
 * the list plus the running session. Purchase records are rebuilt from xdoc_purchaseDetails into a
 * static list the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;


public partial class UserProfile : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run. Any later copy destroys its own GameObject, so other code
    /// should reach profile data through this field.
    /// </summary>
    public static UserProfile instance;

    /// <summary>
    /// These are the file names of the copies kept in persistent storage. ParseDataFiles pairs each
    /// one with a DataFiles/ resource that is used to recreate it.
    /// </summary>
    private string level_XML_Name = "LevelData.xml";
    private string Theme_level_XML_Name = "Theme_LevelData.xml";
    public string userData_XML_Name = "UserData.xml";
    public string PowerDetails_XML_Name = "UserData.xml";
    private string purchaseDetails_XML_Name = "PurchaseDetails.xml";
    private string session_XML_Name = "SessionDetails.xml";
    private string cagemode_XML_Name = "CageModeLevelData.xml";

    /// <summary>
    /// ParseDataFiles fills these documents. LoadSessionData and LoadPurchaseDetails read the
    /// session and purchase documents, and SetSessionData edits xdoc_sessionDetails in place.
    /// </summary>
    public XDocument xdoc_userData;
    public XDocument xdoc_levelData;
    public XDocument Theme_xdoc_levelData;
    public XDocument xdoc_purchaseDetails;
    public XDocument xdoc_sessionDetails;

    public XDocument xdoc_CageModeLevelData;

    /// <summary>
    /// Awake compares the per-theme "ThemeSpecialSale_" pref against this count. For example, a
    /// stored 5 with the default of 5 makes DisplaySessioncount start at TotalDisplaySessionCount
    /// (2).
    /// </summary>
    [HideInInspector]
    public int TotalRequiredSalesCount = 5;


    /// <summary>
    /// These lists are static, so all instances share them and they outlive any single component.
    /// </summary>
    static List<LevelData> _levelDetails;

    /// <summary>
    /// LoadPurchaseDetails discards and rebuilds this list each time it runs.
    /// </summary>
    static List<UserPurchaseDetails> _PurchaseDetails;
    private List<PowerData> _PowerDetails = new List<PowerData>();

    public int UnlockTemporaryLevelCount = 0;
    static List<LevelData> _ThemelevelDetails;

    static List<CageModeLevelData> _CageModeLevelDetails;

    [HideInInspector]
    public List<EpisodeLevels> AllEpisodeLastLevelDetails;

    public int InGameEpisodes;
    public int RuntimeEpisodes;
    public int staticEpisodes;

    static int _lastUnlokedLevel;

    static int _Theme_lastUnlokedLevel;

    public LevelMode levelmode = LevelMode.Regular;

    public string AppVersion = string.Empty;
    public string PlatForm = string.Empty;
    public RewardImagesScriptable rewardimageslist;
    public float speed = 1f;
    private int TotalEpisodes;
    [HideInInspector]
    public string TWITTERLINK = string.Empty;
    [HideInInspector]
    
    public string DeviceInfo =string.Empty;
    //-----------New Analytics-----------
   
    [HideInInspector]
    public string PayingUserType = "Normal";

    [HideInInspector]
    public string OtherInstalledGames = "NA";

    [HideInInspector]
    public List<int> HardLevelDataFromList = new List<int>();
    public string RateUsURL;

    [HideInInspector]
    public int TotalDisplaySessionCount = 2;
    [HideInInspector]
    public bool doShowUpdateScreen = false;

    [HideInInspector]
    public bool HasPurchasedPowerBundle = false;
    [HideInInspector]
    public int DisplaySessioncount = 0;
    [HideInInspector]
    public float GameLoadingTime = 0;
    

    public static event Action<int, float> OnCurrencyUpdated;
    public static event Action<int, float> OnGemsUpdated;


    public static event Action<bool> OnUserAgeFetched;

    /// <summary>
    /// Awake uses this read-only view of _currentTheme to build the per-theme sale pref key.
    /// </summary>
    public static string CurrentTheme
    {
        get { return _currentTheme; }
    }

    /// <summary>
    /// This property returns true in every case.
    /// </summary>
    public static bool ThemeAvailble
    {
        get { return true; }
    }
    public static bool isRuntimeEpisode { get { return _isRuntimeEpisode; } }

    /// <summary>
    /// The setter writes the static flag directly, so the change is seen by every reader of
    /// isRuntimeEpisode.
    /// </summary>
    public static void SetisRuntimeEpisode(bool status)
    {
        _isRuntimeEpisode = status;
    }

    // Expert to Poor are indices 0..3 (LevelAverageRetryController) and 4, NotDefined, is the
    // "not classified yet" default of the CurrentUserType pref.
    public enum UserType
    {
        Expert, Good, Average, Poor, NotDefined, Regular, Whale
    }
    /// <summary>
    /// Awake resets this to NotDefined on every start, whatever was assigned in the Inspector.
    /// </summary>
    public UserType currentUserType = UserType.NotDefined;

    /// <summary>
    /// The steps before the instance check also run on a duplicate copy. So the pref resets and the
    /// creator-mode flag changes happen even in an object that is destroyed right afterwards.
    /// </summary>
    void Awake()
    {
        currentUserType = UserType.NotDefined;

        PlayerPrefs.SetInt("FBLoginScreenValue", 0);
        PlayerPrefs.SetInt("ClickedBalloonParadiseLifeController", 0);
        
        OtherInstalledGames = "NA";

        /// <summary>
        /// Setting Socail Informatoin
        /// </summary>
        if (GamePlayUI.withCreator)
        {
            // In creator mode, sync, social login, push and every analytics flag are switched off
            // together.
            Constants.AWSSync = false;
            Singleton<FacebookManager>.Instance.isFacebookAvaiable = false;
            Constants.isOneSignalEnable = false;
            Constants.isFirebaseEnable = false;
            Constants.isFlurryEnable = false;
            Constants.isGameAnalyticsEnable = false;
            Constants.isGoogleAnalyticsEnable = false;
        }

        // The return stops a destroyed duplicate from loading files or starting coroutines.
        if (instance == null) instance = this;
        else { Destroy(gameObject); return; }

        DisplaySessioncount = 0;
        if (PlayerPrefs.GetInt("ThemeSpecialSale_" + CurrentTheme, 0) >= instance.TotalRequiredSalesCount) DisplaySessioncount = TotalDisplaySessionCount;

        EpisodeLastLevels LastLevelDetails = ScriptableObject.CreateInstance(typeof(EpisodeLastLevels)) as EpisodeLastLevels;

        if (LastLevelDetails != null)
        {
            // The asset loaded from Resources replaces the freshly created instance, and its
            // episode table becomes AllEpisodeLastLevelDetails.
            LastLevelDetails = Resources.Load<EpisodeLastLevels>("EpisodeLastLevels");
            AllEpisodeLastLevelDetails = LastLevelDetails.EpisodeLevels;
            InGameEpisodes = LastLevelDetails.TotalEpisodes;
            staticEpisodes = LastLevelDetails.TotalEpisodes;
            // The total level count is the last level of the final episode. With TotalEpisodes 10,
            // the entry whose _episodeNumber is 10 supplies _TotalLevels.
            _TotalLevels = AllEpisodeLastLevelDetails.Find(o => o._episodeNumber == LastLevelDetails.TotalEpisodes)._lastLevelNumber;
        }

        // A stored id wins. Without one, uniqueId keeps its current value.
        uniqueId = PlayerPrefs.GetString("UserUniqueId", uniqueId);


        // Every XML document is loaded here, before the version and platform fields below are
        // assigned.
        ParseDataFiles();
        TWITTERLINK = "https://t.co/B4KoCCUvRb";
        AppVersion = "0.0.4";
        PlatForm = "Google";
        RateUsURL = "https://play.google.com/store/apps/details?id=com.lannolin.gummy.paradise.drag.match";
        if (!Constants.AWSSync) allowToUseGoldDirectly = true;
        // An absent "AvailableAppVersion" defaults to AppVersion. So both "never stored" and "same
        // version" clear the UpdateAvailable flag.
        if (AppVersion == PlayerPrefs.GetString("AvailableAppVersion", AppVersion))
        {
            PlayerPrefs.SetInt("UpdateAvailable", 0);
        }
        PlayerPrefs.SetInt("StoryStep1Completed", 1);
        // On first launch the pref is still -1, so a shop layout is drawn. Range(1, 101) yields
        // 1..100; 51..100 gives 0 and 1..50 gives 1, an even split.
        if (PlayerPrefs.GetInt("ShopScreenType", -1) == -1)
        {
            int x = UnityEngine.Random.Range(1, 101);
            if (x > 50)
            {
                PlayerPrefs.SetInt("ShopScreenType", 0);
            }
            else
            {
                PlayerPrefs.SetInt("ShopScreenType", 1);
            }
        }
        PlayerPrefs.SetInt("ShopScreenType", 0);
       

        // Invoke looks up SetPlayingDaysPrefs by name two seconds later. Renaming that method
        // would silently stop the call.
        Invoke("SetPlayingDaysPrefs", 2f);

        // The level sequence is set only once, while the "LevelSequence" pref is still 0. When
        // online with sync on, it comes from the server coroutine; otherwise SetLevelSequence(-1)
        // sets it locally.
        if (isInternetAvailable() && Constants.AWSSync)
        {
            if (PlayerPrefs.GetInt("LevelSequence", 0) == 0)
            {
                StartCoroutine("GetLevelSequenceFromServer");
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("LevelSequence", 0) == 0)
            {
                SetLevelSequence(-1);
            }
        }


        // Ad initialisation is skipped when that singleton has no instance.
        if (Singleton<SupersonicAds>.Instance != null)
        {
            Singleton<SupersonicAds>.Instance.Init();
        }
    }
    /// <summary>
    /// Copies the bundled resource into persistent storage and re-reads it from there. The document
    /// returned is the persisted copy, so later saves target the same file. The incoming xdoc
    /// argument is overwritten and never read.
    /// </summary>
    public XDocument CreateXMl(XDocument xdoc, string xmlName, string resourcePath)
    {
        xdoc = XMLParser.ParseXML(resourcePath, XMLParser.FileLocation.ApplicationResource);
        XMLParser.SaveXML(xdoc, xmlName, true, true);
        xdoc = null;
        xdoc = XMLParser.ParseXML(xmlName, XMLParser.FileLocation.PersistantResource, true);
        return xdoc;
    }

    /// <summary>
    /// Each of the six blocks follows one pattern. It reads the persisted file if it exists, and
    /// falls back to CreateXMl when the file is absent or parsing returns null.
    /// </summary>
    public void ParseDataFiles()
    {
        if (XMLParser.fileExists(level_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_levelData = XMLParser.ParseXML(level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            if (xdoc_levelData == null) xdoc_levelData = CreateXMl(xdoc_levelData, level_XML_Name, "DataFiles/LevelData");
        }
        else
            xdoc_levelData = CreateXMl(xdoc_levelData, level_XML_Name, "DataFiles/LevelData");


        if (XMLParser.fileExists(Theme_level_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            Theme_xdoc_levelData = XMLParser.ParseXML(Theme_level_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            if (Theme_xdoc_levelData == null)
                Theme_xdoc_levelData = CreateXMl(Theme_xdoc_levelData, Theme_level_XML_Name, "DataFiles/Theme_LevelData");
        }
        else
            Theme_xdoc_levelData = CreateXMl(Theme_xdoc_levelData, Theme_level_XML_Name, "DataFiles/Theme_LevelData");




        if (XMLParser.fileExists(userData_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_userData = XMLParser.ParseXML(userData_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            if (xdoc_userData == null) xdoc_userData = CreateXMl(xdoc_userData, userData_XML_Name, "DataFiles/UserData");
        }
        else
            xdoc_userData = CreateXMl(xdoc_userData, userData_XML_Name, "DataFiles/UserData");


        if (XMLParser.fileExists(purchaseDetails_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_purchaseDetails = XMLParser.ParseXML(purchaseDetails_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            if (xdoc_purchaseDetails == null) xdoc_purchaseDetails = CreateXMl(xdoc_purchaseDetails, purchaseDetails_XML_Name, "DataFiles/PurchaseDetails");
        }
        else
            xdoc_purchaseDetails = CreateXMl(xdoc_purchaseDetails, purchaseDetails_XML_Name, "DataFiles/PurchaseDetails");


        if (XMLParser.fileExists(session_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_sessionDetails = XMLParser.ParseXML(session_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            if (xdoc_sessionDetails == null) xdoc_sessionDetails = CreateXMl(xdoc_sessionDetails, session_XML_Name, "DataFiles/SessionDetails");
        }
        else
            xdoc_sessionDetails = CreateXMl(xdoc_sessionDetails, session_XML_Name, "DataFiles/SessionDetails");


        if (XMLParser.fileExists(cagemode_XML_Name, XMLParser.FileLocation.PersistantResource))
        {
            xdoc_CageModeLevelData = XMLParser.ParseXML(cagemode_XML_Name, XMLParser.FileLocation.PersistantResource, true);
            if (xdoc_CageModeLevelData == null) xdoc_CageModeLevelData = CreateXMl(xdoc_CageModeLevelData, cagemode_XML_Name, "DataFiles/CageModeLevelData");
        }
        else
            xdoc_CageModeLevelData = CreateXMl(xdoc_CageModeLevelData, cagemode_XML_Name, "DataFiles/CageModeLevelData");


        // These run only after all six documents are assigned, because ReadPurchaseDetails and the
        // coroutine started by name depend on them.
        StartCoroutine("DataLoader");
        ReadPurchaseDetails(false);
    }

    /// <summary>
    /// This returns the static list itself, not a copy. Callers that modify it change the shared
    /// data.
    /// </summary>
    public static List<SessionData> SessionDetails { get { return _sessionDetails; } }
    /// <summary>
    /// Replaces the list with one built from every Session element. Ids that parse to 0 are
    /// skipped. Every listed attribute must be present, because Attribute returns null for a
    /// missing one and .Value on null throws.
    /// </summary>
    public void LoadSessionData()
    {

        _sessionDetails.Clear();
        _sessionDetails = null;
        _sessionDetails = new List<SessionData>();
        List<XElement> sessions = xdoc_sessionDetails.Root.Descendants("Session").ToList();
        foreach (XElement session in sessions)
        {
            int id = ExtentionMenthods.TryParseInt(session.Attribute("id").Value, 0);
            if (id != 0)
            {
                SessionData newSession = new SessionData()
                {
                    SessionId = id,
                    StartTime = session.Attribute("StartTime").Value,
                    CompTime = session.Attribute("CompTime").Value,
                    SpentAmount = ExtentionMenthods.TryParseFloat(session.Attribute("SpentAmount").Value, 0),
                    TotalPurchase = ExtentionMenthods.TryParseInt(session.Attribute("TotalPurchase").Value, 0),
                    InterSessionTime = session.Attribute("InterSessionTime").Value,
                    SessionDuration = session.Attribute("SessionDuration").Value,
                    PlayedTotalLevels = ExtentionMenthods.TryParseInt(session.Attribute("PlayedTotalLevels").Value, 0),
                    TimeChanged = ExtentionMenthods.TryParseInt(session.Attribute("TimeChanged").Value, 0),
                    CompletedLevels = ExtentionMenthods.TryParseInt(session.Attribute("CompletedLevels").Value, 0),
                    TotalRetries = ExtentionMenthods.TryParseInt(session.Attribute("TotalRetries").Value, 0),
                    TotalSpentCoins = ExtentionMenthods.TryParseInt(session.Attribute("TotalSpentCoins").Value, 0),
                    TotalSpentGems = ExtentionMenthods.TryParseInt(session.Attribute("TotalSpentGems").Value, 0),
                    GameLoadingTime = ExtentionMenthods.TryParseFloat(session.Attribute("GameLoadingTime").Value, 0)
                };
                _sessionDetails.Add(newSession);
            }
        }
        // The list is sorted by SessionId ascending, whatever order the XML holds.
        _sessionDetails = _sessionDetails.OrderBy(o => o.SessionId).ToList();
    }

    /// <summary>
    /// Rebuilds the static purchase list from PurchasedProduct elements, skipping any whose id
    /// parses to 0. As with sessions, every attribute read here must exist.
    /// </summary>
    public void LoadPurchaseDetails()
    {
        _PurchaseDetails = null;
        _PurchaseDetails = new List<UserPurchaseDetails>();

        List<XElement> PurchaseDetails = xdoc_purchaseDetails.Root.Descendants("PurchasedProduct").ToList();

        foreach (XElement Product in PurchaseDetails)
        {
            int id = ExtentionMenthods.TryParseInt(Product.Attribute("id").Value, 0);
            if (id != 0)
            {
                UserPurchaseDetails newP = new UserPurchaseDetails()
                {
                    price = Product.Attribute("price").Value.Remove(0, 1),
                    Baseprice = Product.Attribute("Baseprice").Value,
                    Order_Id = Product.Attribute("Order_Id").Value,
                    Unique_Id = Product.Attribute("Unique_Id").Value,
                    CurrancyCode = Product.Attribute("CurrancyCode").Value,
                    PurchaseDate = Product.Attribute("PurchaseDate").Value,
                    PurchasedGems = ExtentionMenthods.TryParseInt(Product.Attribute("PurchasedGems").Value, 0),
                    InAppType = Product.Attribute("InAppType").Value,
                    Plateform = Product.Attribute("Plateform").Value,
                    PlayingDay= ExtentionMenthods.TryParseInt(Product.Attribute("PlayingDay").Value,0),
                    ProcessComplete = ExtentionMenthods.TryParseInt(Product.Attribute("ProcessComplete").Value, 0),
                    ProcessType = "0",
                    SessionCount = ExtentionMenthods.TryParseInt(Product.Attribute("SessionCount").Value, 0),
                    ShopOpenCount= ExtentionMenthods.TryParseInt(Product.Attribute("ShopOpenCount").Value, 0),
                    Verified = ExtentionMenthods.TryParseInt(Product.Attribute("Verified").Value, 0),
                    LastUnlockedLevel = ExtentionMenthods.TryParseInt(Product.Attribute("LastUnlockedLevel").Value, 0),
                    FBLogin= (Product.Attribute("fbLogin").Value == "false"? 0:1),
                    LevelRetry = ExtentionMenthods.TryParseInt(Product.Attribute("LevelRetry").Value, 0)
                };
                _PurchaseDetails.Add(newP);
            }
        }

    }
    /// <summary>
    /// Does a linear search by SessionId and returns null when no record matches.
    /// </summary>
    public SessionData GetSessionData(int sessionId)
    {
        int index = _sessionDetails.FindIndex(f => f.SessionId == sessionId);
        if (index > -1) return _sessionDetails[index];
        return null;
    }

    /// <summary>
    /// Upserts by SessionId. An existing record is replaced in the list and its XML attributes are
    /// overwritten. A new id is appended to both. doSaveXMl lets callers batch several updates
    /// before one commit.
    /// </summary>
    public void SetSessionData(SessionData data, bool doSaveXMl = true)
    {
        int index = _sessionDetails.FindIndex(f => f.SessionId == data.SessionId);
        if (index > -1)
        {
            _sessionDetails[index] = data;

            // The id here is parsed with 1 passed to TryParseInt, where LoadSessionData passes 0.
            XElement _session = xdoc_sessionDetails.Root.Descendants("Session").Where(o => o.Attribute("id").Value.TryParseInt(1) == data.SessionId).FirstOrDefault();
            // If the list holds the session but the document does not, only the list changes. The
            // commit still runs.
            if (_session != null)
            {
                _session.Attribute("StartTime").Value = data.StartTime;
                _session.Attribute("CompTime").Value = data.CompTime;
                _session.Attribute("SpentAmount").Value = data.SpentAmount.ToString();
                _session.Attribute("TotalPurchase").Value = data.TotalPurchase.ToString();
                _session.Attribute("InterSessionTime").Value = data.InterSessionTime;
                _session.Attribute("SessionDuration").Value = data.SessionDuration;
                _session.Attribute("PlayedTotalLevels").Value = data.PlayedTotalLevels.ToString();
                _session.Attribute("TimeChanged").Value = data.TimeChanged.ToString();
                _session.Attribute("CompletedLevels").Value = data.CompletedLevels.ToString();
                _session.Attribute("TotalRetries").Value = data.TotalRetries.ToString();
                _session.Attribute("TotalSpentCoins").Value = data.TotalSpentCoins.ToString();
                _session.Attribute("TotalSpentGems").Value = data.TotalSpentGems.ToString();
                _session.Attribute("GameLoadingTime").Value = data.GameLoadingTime.ToString();
            }
            if (doSaveXMl) CommitSessionDataXML();
        }
        else
        {
            // New records go to the end of both the document and the list. The list is not
            // re-sorted until the next LoadSessionData.
            xdoc_sessionDetails.Root.Add(new XElement("Session",
                        new XAttribute("id", data.SessionId + string.Empty),
                        new XAttribute("StartTime", data.StartTime),
                        new XAttribute("CompTime", data.CompTime),
                        new XAttribute("SpentAmount", data.SpentAmount),
                        new XAttribute("TotalPurchase", data.TotalPurchase),
                        new XAttribute("InterSessionTime", data.InterSessionTime),
                        new XAttribute("SessionDuration", data.SessionDuration),
                        new XAttribute("PlayedTotalLevels", data.PlayedTotalLevels),
                        new XAttribute("TimeChanged", data.TimeChanged),
                        new XAttribute("CompletedLevels", data.CompletedLevels),
                        new XAttribute("TotalRetries", data.TotalRetries),
                        new XAttribute("TotalSpentCoins", data.TotalSpentCoins),
                        new XAttribute("TotalSpentGems", data.TotalSpentGems),
                        new XAttribute("GameLoadingTime", data.GameLoadingTime)
                        ));
            _sessionDetails.Add(data);
            if (doSaveXMl) CommitSessionDataXML();
        }
    }


    /// <summary>
    /// Sums the durations of stored sessions whose SessionDuration is non-empty and not "0" and
    /// whose TimeChanged is not 1. It then adds the running session's elapsed time, measured from
    /// its StartTime to the current server time. A duration that fails to parse adds zero, because
    /// TryParse sets its output to TimeSpan.Zero on failure.
    /// </summary>
    public string GetTotalSessionDuration(int day = 1, bool ForAverageData = false)
    {
        List<SessionData> data = _sessionDetails.FindAll(f => f.SessionDuration != "0" && !string.IsNullOrEmpty(f.SessionDuration));
        TimeSpan duration = new TimeSpan();
        double finalTotalSeconds = 0;

        foreach (SessionData item in data)
        {
            if (item.TimeChanged != 1)
            {
                TimeSpan tempTimeSpan = new TimeSpan();
                TimeSpan.TryParse(item.SessionDuration, out tempTimeSpan);
                duration = duration.Add(tempTimeSpan);
            }
        }
        //calculate current session time
        SessionData currentData = GetSessionData(Singleton<SessionManager>.Instance.SessionCount);
        if (currentData != null && currentData.TimeChanged != 1)
        {
            // DateTime.Parse throws if the current session's StartTime is not a parsable date.
            DateTime prev = DateTime.Parse(currentData.StartTime);
            TimeSpan current = Singleton<IpAddressManager>.Instance.GetCurrentServerTime() - prev;
            duration = duration.Add(current);
        }

        finalTotalSeconds = duration.TotalSeconds;

        // Averages over the given number of days. A day of 0 makes the division infinite, and
        // TimeSpan.FromSeconds then throws OverflowException.
        if (ForAverageData)
        {
            finalTotalSeconds = finalTotalSeconds / day;
            duration = TimeSpan.FromSeconds(finalTotalSeconds);
        }

        string TotalTime;
        // One day, 2 h, 3 min and 4 s formats as "01:02:03:04". Under a day, only "HH:MM:SS" is
        // produced, such as "02:03:04".
        if (duration.Days > 0)
            TotalTime = duration.Days.ToString("D2") + ":" + duration.Hours.ToString("D2") + ":" + duration.Minutes.ToString("D2") + ":" + duration.Seconds.ToString("D2");
        else
            TotalTime = (duration.Hours.ToString("D2") + ":" + duration.Minutes.ToString("D2") + ":" + duration.Seconds.ToString("D2"));

        // FindAll built a separate list, so clearing it leaves _sessionDetails untouched.
        data.Clear();
        data = null;

        return TotalTime;
    }
}
