using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// The profile's stored state and the readers and writers of its XML files: level progress
/// ("level" nodes of LevelData.xml, Theme_LevelData.xml and CageModeLevelData.xml), balances and
/// powers (UserData.xml), and the lookups the rest of the game makes on them.
/// </summary>
public partial class UserProfile : MonoBehaviour
{
    public enum LevelMode
    {
        Regular, Cage
    }

    public enum XmlToSave
    {
        UserXml, LevelXml, UserAndLevelXml, AllXml
    }

    // Episodes of the map hold 40 levels: the first one ends at level 40 (UpdateCurrentUserType,
    // LevelAverageRetryController).
    public const int EpisodeTotalLevels = 40;
    // Seconds a screen waits for the server before it gives up, as the sync overlay of
    // CheckIfUserWithAdIdExistHelper (15).
    public const float DefaultThresoldTime = 15f;
    public const int UserPasswordMinLength = 6;
    // Power ids: 1-4 are used during play (hammer, swap, stripes), 7-12 are the boosts.
    static readonly int[] PowerIds = { 1, 2, 3, 4, 7, 8, 9, 10, 11, 12 };

    public static string uniqueId = string.Empty;
    public static string UserName = string.Empty;
    public static string UserEmailId = "NA";
    public static string previousFacebookId = string.Empty;
    public static string LevelName = string.Empty;
    public static int Me_Age;
    public static bool allowToUseGoldDirectly;
    public static DateTime firstPlayingDay = DateTime.UtcNow;

    static string _currentTheme = string.Empty;
    static bool _isRuntimeEpisode;
    static int _TotalLevels;
    static int _TotalThemeLevles;
    static int _CurrentLevel;
    static int _CurrencyBalance;
    static int _GemsBalance;
    static List<SessionData> _sessionDetails = new List<SessionData>();

    public static List<LevelData> LevelDetails
    {
        get { return _levelDetails; }
    }

    public static List<UserPurchaseDetails> PurchaseDetails
    {
        get { return _PurchaseDetails; }
    }

    public bool isInternetAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    #region Level data

    /// <summary>
    /// Reads the regular levels (and the levels of the current theme) from their XML into the
    /// lists, and sets the last unlocked level to the highest level held, capped at TotalLevels.
    /// Returns 0 so a coroutine can wait one frame on it.
    /// </summary>
    public int LoadLevelData()
    {
        _levelDetails = xdoc_levelData.Root.Descendants("level").Select(o => ReadLevelNode(o)).OrderBy(o => o.LevelNo).ToList();
        _ThemelevelDetails = Theme_xdoc_levelData.Root.Descendants("level").Where(o => o.Attribute("Theme").Value == _currentTheme).Select(o => ReadLevelNode(o)).OrderBy(o => o.LevelNo).ToList();
        int maxLevel = _levelDetails.Count > 0 ? _levelDetails.Max(o => o.LevelNo) : 1;
        SetLastUnlokedLevel(maxLevel >= TotalLevels ? TotalLevels : maxLevel);
        return 0;
    }

    public LevelData GetLevelData(int levelNo, bool isSpecialLevel = false)
    {
        List<LevelData> levels = isSpecialLevel ? _ThemelevelDetails : _levelDetails;
        return levels.Find(o => o.LevelNo == levelNo);
    }

    /// <summary>
    /// The episode holding the level: the first episode whose last level is at or above it, or the
    /// one after the last known episode. Tournament (special) levels all count as episode 1.
    /// </summary>
    public int GetEpisodeNumberFromLevelNumber(int levelNo, bool isSpecialLevel = false)
    {
        if (isSpecialLevel) return 1;
        List<EpisodeLevels> episodes = AllEpisodeLastLevelDetails.OrderBy(o => o._episodeNumber).ToList();
        EpisodeLevels episode = episodes.Find(o => o._lastLevelNumber >= levelNo);
        if (episode != null) return episode._episodeNumber;
        return episodes.Count > 0 ? episodes[episodes.Count - 1]._episodeNumber + 1 : 1;
    }

    /// <summary>
    /// Adds a level node to the level XML (the theme XML, tagged with the current theme, for a
    /// special level).
    /// </summary>
    public void AddNewDataToXML(LevelData data, bool doSaveXML = true, bool isSpecialLevel = false)
    {
        XElement node = new XElement("level");
        UpdateXmlElementData(node, data);
        if (isSpecialLevel)
        {
            node.SetAttributeValue("Theme", _currentTheme);
            Theme_xdoc_levelData.Root.Add(node);
            if (doSaveXML) CommitThemeLevelDataXML();
        }
        else
        {
            xdoc_levelData.Root.Add(node);
            if (doSaveXML) CommitLevelDataXML();
        }
    }

    /// <summary>
    /// Writes every field of the level onto its node. Attribute names are the field names, except
    /// Status (status) and LevelRetry (TotalLevelRetry), which the retry counting reads.
    /// </summary>
    public void UpdateXmlElementData(XElement node, LevelData data)
    {
        node.SetAttributeValue("LevelNo", data.LevelNo);
        node.SetAttributeValue("Unique_Id", data.Unique_Id);
        node.SetAttributeValue("FB_Id", data.FB_Id);
        node.SetAttributeValue("EpisodeNumber", data.EpisodeNumber);
        node.SetAttributeValue("Status", data.status);
        node.SetAttributeValue("LevelScore", data.LevelScore);
        node.SetAttributeValue("LevelStar", data.LevelStar);
        node.SetAttributeValue("LevelType", data.LevelType);
        node.SetAttributeValue("RemainingMoves", data.RemainingMoves);
        node.SetAttributeValue("StartTime", data.StartTime);
        node.SetAttributeValue("CompTime", data.CompTime);
        node.SetAttributeValue("RemainingObjectives", data.RemainingObjectives);
        node.SetAttributeValue("E_AverageRemainingObj", data.E_AverageRemainingObj);
        node.SetAttributeValue("EM_AverageRemainingObj", data.EM_AverageRemainingObj);
        node.SetAttributeValue("M_AverageRemainingObj", data.M_AverageRemainingObj);
        node.SetAttributeValue("MP_AverageRemainingObj", data.MP_AverageRemainingObj);
        node.SetAttributeValue("H_AverageRemainingObj", data.H_AverageRemainingObj);
        node.SetAttributeValue("StartSession", data.StartSession);
        node.SetAttributeValue("EndSession", data.EndSession);
        node.SetAttributeValue("DiagonalStripesCreated", data.DiagonalStripesCreated);
        node.SetAttributeValue("PowerCombinationsWithRainbow", data.PowerCombinationsWithRainbow);
        node.SetAttributeValue("PowerCombinationsWithoutRainbow", data.PowerCombinationsWithoutRainbow);
        node.SetAttributeValue("PowersCreated", data.PowersCreated);
        node.SetAttributeValue("RainbowTapCounts", data.RainbowTapCounts);
        node.SetAttributeValue("TapBlasts", data.TapBlasts);
        node.SetAttributeValue("MovesLessThanIdeal", data.MovesLessThanIdeal);
        node.SetAttributeValue("TotalSpentCoin", data.TotalSpentCoin);
        node.SetAttributeValue("TotalSpentGems", data.TotalSpentGems);
        node.SetAttributeValue("BoostPowerUsed", data.BoostPowerUsed);
        node.SetAttributeValue("InGamePowerUsed", data.InGamePowerUsed);
        node.SetAttributeValue("TotalRescueCount", data.TotalRescueCount);
        node.SetAttributeValue("TotalMultiRescueCount", data.TotalMultiRescueCount);
        node.SetAttributeValue("MaxRescueCount", data.MaxRescueCount);
        node.SetAttributeValue("EasyLevelRetry", data.EasyLevelRetry);
        node.SetAttributeValue("EasyMediumLevelRetry", data.EasyMediumLevelRetry);
        node.SetAttributeValue("MediumLevelRetry", data.MediumLevelRetry);
        node.SetAttributeValue("MediumPlusLevelRetry", data.MediumPlusLevelRetry);
        node.SetAttributeValue("HardLevelRetry", data.HardLevelRetry);
        node.SetAttributeValue("SpecialLevelRetry", data.SpecialLevelRetry);
        node.SetAttributeValue("LevelRetry", data.TotalLevelRetry);
        node.SetAttributeValue("TwoRainbowCombined", data.TwoRainbowCombined);
        node.SetAttributeValue("ObjectiveType", data.ObjectiveType);
        node.SetAttributeValue("CoinRewards", data.CoinRewards);
        node.SetAttributeValue("HammerPower", data.HammerPower);
        node.SetAttributeValue("SwapPower", data.SwapPower);
        node.SetAttributeValue("VerticleStripe", data.VerticleStripe);
        node.SetAttributeValue("HorizontalStripe", data.HorizontalStripe);
        node.SetAttributeValue("RainbowPower", data.RainbowPower);
        node.SetAttributeValue("BombPower", data.BombPower);
        node.SetAttributeValue("OnFirePower", data.OnFirePower);
        node.SetAttributeValue("MovesPlusPower", data.MovesPlusPower);
        node.SetAttributeValue("LifeRefillCoins", data.LifeRefillCoins);
        node.SetAttributeValue("LevelSequence", data.LevelSequence);
        node.SetAttributeValue("TotalCoins", data.TotalCoins);
        node.SetAttributeValue("TotalGems", data.TotalGems);
        node.SetAttributeValue("UserType", data.UserType);
        node.SetAttributeValue("PurchaseCount", data.PurchaseCount);
        node.SetAttributeValue("ShopOpenCount", data.ShopOpenCount);
        node.SetAttributeValue("DifficultyBy", data.DifficultyBy);
    }

    /// <summary>
    /// The reverse of UpdateXmlElementData. A missing attribute leaves the field at its default,
    /// so nodes written by an older version still load.
    /// </summary>
    LevelData ReadLevelNode(XElement node)
    {
        Func<string, string, string> text = (name, def) => node.Attribute(name) != null ? node.Attribute(name).Value : def;
        Func<string, int> number = name => text(name, "0").TryParseInt(0);
        return new LevelData
        {
            LevelNo = number("LevelNo"),
            Unique_Id = text("Unique_Id", string.Empty),
            FB_Id = text("FB_Id", string.Empty),
            EpisodeNumber = number("EpisodeNumber"),
            status = number("Status"),
            LevelScore = number("LevelScore"),
            LevelStar = number("LevelStar"),
            LevelType = text("LevelType", "NA"),
            RemainingMoves = number("RemainingMoves"),
            StartTime = text("StartTime", "0"),
            CompTime = text("CompTime", "0"),
            RemainingObjectives = text("RemainingObjectives", "NA"),
            E_AverageRemainingObj = number("E_AverageRemainingObj"),
            EM_AverageRemainingObj = number("EM_AverageRemainingObj"),
            M_AverageRemainingObj = number("M_AverageRemainingObj"),
            MP_AverageRemainingObj = number("MP_AverageRemainingObj"),
            H_AverageRemainingObj = number("H_AverageRemainingObj"),
            StartSession = number("StartSession"),
            EndSession = number("EndSession"),
            DiagonalStripesCreated = number("DiagonalStripesCreated"),
            PowerCombinationsWithRainbow = number("PowerCombinationsWithRainbow"),
            PowerCombinationsWithoutRainbow = number("PowerCombinationsWithoutRainbow"),
            PowersCreated = number("PowersCreated"),
            RainbowTapCounts = number("RainbowTapCounts"),
            TapBlasts = number("TapBlasts"),
            MovesLessThanIdeal = number("MovesLessThanIdeal"),
            TotalSpentCoin = number("TotalSpentCoin"),
            TotalSpentGems = number("TotalSpentGems"),
            BoostPowerUsed = number("BoostPowerUsed"),
            InGamePowerUsed = number("InGamePowerUsed"),
            TotalRescueCount = number("TotalRescueCount"),
            TotalMultiRescueCount = number("TotalMultiRescueCount"),
            MaxRescueCount = number("MaxRescueCount"),
            EasyLevelRetry = number("EasyLevelRetry"),
            EasyMediumLevelRetry = number("EasyMediumLevelRetry"),
            MediumLevelRetry = number("MediumLevelRetry"),
            MediumPlusLevelRetry = number("MediumPlusLevelRetry"),
            HardLevelRetry = number("HardLevelRetry"),
            SpecialLevelRetry = number("SpecialLevelRetry"),
            TotalLevelRetry = number("LevelRetry"),
            TwoRainbowCombined = number("TwoRainbowCombined"),
            ObjectiveType = text("ObjectiveType", "NA"),
            CoinRewards = number("CoinRewards"),
            HammerPower = text("HammerPower", "0_0"),
            SwapPower = text("SwapPower", "0_0"),
            VerticleStripe = text("VerticleStripe", "0_0"),
            HorizontalStripe = text("HorizontalStripe", "0_0"),
            RainbowPower = text("RainbowPower", "0_0"),
            BombPower = text("BombPower", "0_0"),
            OnFirePower = text("OnFirePower", "0_0"),
            MovesPlusPower = text("MovesPlusPower", "0_0"),
            LifeRefillCoins = number("LifeRefillCoins"),
            LevelSequence = number("LevelSequence"),
            TotalCoins = number("TotalCoins"),
            TotalGems = number("TotalGems"),
            UserType = text("UserType", "NA"),
            PurchaseCount = number("PurchaseCount"),
            ShopOpenCount = number("ShopOpenCount"),
            DifficultyBy = number("DifficultyBy")
        };
    }

    /// <summary>
    /// Rewrites every level node from the loaded list, so nodes from an older version get the
    /// attributes this version writes.
    /// </summary>
    public void UpdateLevelXmlIfNeeded(bool doSaveXML)
    {
        foreach (LevelData level in _levelDetails)
        {
            UpdateXmlData(level, false);
        }
        if (doSaveXML) CommitLevelDataXML();
    }

    public void UpdateThemeLevelXmlIfNeeded(bool doSaveXML)
    {
        foreach (LevelData level in _ThemelevelDetails)
        {
            UpdateXmlData(level, false, true);
        }
        if (doSaveXML) CommitThemeLevelDataXML();
    }

    #endregion

    #region Tournament (theme) levels

    /// <summary>
    /// The running tournament's theme (TournamentTypes name), or empty when none runs.
    /// </summary>
    public string GetCurrentRunningSpecialTheme()
    {
        return _currentTheme;
    }

    /// <summary>
    /// Makes the theme current and loads its levels.
    /// </summary>
    public void GetThemeLevelDetails(string theme)
    {
        _currentTheme = theme;
        _ThemelevelDetails = Theme_xdoc_levelData.Root.Descendants("level").Where(o => o.Attribute("Theme").Value == theme).Select(o => ReadLevelNode(o)).OrderBy(o => o.LevelNo).ToList();
        _TotalThemeLevles = _ThemelevelDetails.Count;
    }

    /// <summary>
    /// The highest level played in the theme, or 1 before any.
    /// </summary>
    public int GetThemeLastLevel(string theme)
    {
        List<XElement> levels = Theme_xdoc_levelData.Root.Descendants("level").Where(o => o.Attribute("Theme").Value == theme).ToList();
        return levels.Count > 0 ? levels.Max(o => o.Attribute("LevelNo").Value.TryParseInt(0)) : 1;
    }

    /// <summary>
    /// Removes the progress of the tournament's last level (the one started and not finished),
    /// or of all its levels.
    /// </summary>
    public void DeleteLevelProgress_Tournament(TournamentTypes tournamentType, bool allLevels)
    {
        string theme = tournamentType.ToString();
        List<XElement> levels = Theme_xdoc_levelData.Root.Descendants("level").Where(o => o.Attribute("Theme").Value == theme).ToList();
        if (levels.Count > 0)
        {
            if (allLevels) levels.Remove();
            else levels.OrderBy(o => o.Attribute("LevelNo").Value.TryParseInt(0)).Last().Remove();
            CommitThemeLevelDataXML();
        }
        if (theme == _currentTheme) GetThemeLevelDetails(theme);
    }

    /// <summary>
    /// Ends every tournament's progress: all theme levels go and no theme is current.
    /// </summary>
    public void DeleteAllProgress_Tournament()
    {
        Theme_xdoc_levelData.Root.Descendants("level").Remove();
        CommitThemeLevelDataXML();
        _ThemelevelDetails = new List<LevelData>();
        _currentTheme = string.Empty;
        _TotalThemeLevles = 0;
        SetThemeLastUnlokedLevel(0);
    }

    #endregion

    #region Cage mode

    public void LoadCageModeLevelData()
    {
        _CageModeLevelDetails = xdoc_CageModeLevelData.Root.Descendants("level").Select(o => new CageModeLevelData
        {
            Unique_Id = o.Attribute("Unique_Id").Value,
            StartingDate = o.Attribute("StartingDate").Value,
            LevelNo = o.Attribute("LevelNo").Value.TryParseInt(0),
            LevelScore = o.Attribute("LevelScore").Value.TryParseInt(0),
            RemainingMoves = o.Attribute("RemainingMoves").Value.TryParseInt(0),
            RemainingObjectives = o.Attribute("RemainingObjectives").Value,
            StartSession = o.Attribute("StartSession").Value.TryParseInt(0),
            EndSession = o.Attribute("EndSession").Value.TryParseInt(0),
            TotalSpentCoin = o.Attribute("TotalSpentCoin").Value.TryParseInt(0),
            TotalSpentGems = o.Attribute("TotalSpentGems").Value.TryParseInt(0),
            BoostPowerUsed = o.Attribute("BoostPowerUsed").Value.TryParseInt(0),
            InGamePowerUsed = o.Attribute("InGamePowerUsed").Value.TryParseInt(0),
            PayingUser = o.Attribute("PayingUser").Value.TryParseInt(0),
            StartTime = o.Attribute("StartTime").Value,
            CompTime = o.Attribute("CompTime").Value,
            TotalRescueCount = o.Attribute("TotalRescueCount").Value.TryParseInt(0),
            TotalMultiRescueCount = o.Attribute("TotalMultiRescueCount").Value.TryParseInt(0),
            HammerPower = o.Attribute("HammerPower").Value,
            SwapPower = o.Attribute("SwapPower").Value,
            VerticleStripe = o.Attribute("VerticleStripe").Value,
            HorizontalStripe = o.Attribute("HorizontalStripe").Value,
            RainbowPower = o.Attribute("RainbowPower").Value,
            BombPower = o.Attribute("BombPower").Value,
            OnFirePower = o.Attribute("OnFirePower").Value,
            MovesPlusPower = o.Attribute("MovesPlusPower").Value,
            TotalCoins = o.Attribute("TotalCoins").Value.TryParseInt(0),
            TotalGems = o.Attribute("TotalGems").Value.TryParseInt(0)
        }).ToList();
    }

    /// <summary>
    /// The cage-mode day keyed "yyyy-MM-dd", or null.
    /// </summary>
    public CageModeLevelData GetCageModeLeveldata(string startingDate)
    {
        return _CageModeLevelDetails.Find(o => o.StartingDate == startingDate);
    }

    public void AddNewDataToCageModeXML(CageModeLevelData data, bool doSaveXML = true)
    {
        XElement node = new XElement("level");
        UpdateCageModeXmlElementData(node, data);
        xdoc_CageModeLevelData.Root.Add(node);
        if (doSaveXML) CommitCageModeXML();
    }

    public void UpdateCageModeXmlElementData(XElement node, CageModeLevelData data)
    {
        node.SetAttributeValue("Unique_Id", data.Unique_Id);
        node.SetAttributeValue("StartingDate", data.StartingDate);
        node.SetAttributeValue("LevelNo", data.LevelNo);
        node.SetAttributeValue("LevelScore", data.LevelScore);
        node.SetAttributeValue("RemainingMoves", data.RemainingMoves);
        node.SetAttributeValue("RemainingObjectives", data.RemainingObjectives);
        node.SetAttributeValue("StartSession", data.StartSession);
        node.SetAttributeValue("EndSession", data.EndSession);
        node.SetAttributeValue("TotalSpentCoin", data.TotalSpentCoin);
        node.SetAttributeValue("TotalSpentGems", data.TotalSpentGems);
        node.SetAttributeValue("BoostPowerUsed", data.BoostPowerUsed);
        node.SetAttributeValue("InGamePowerUsed", data.InGamePowerUsed);
        node.SetAttributeValue("PayingUser", data.PayingUser);
        node.SetAttributeValue("StartTime", data.StartTime);
        node.SetAttributeValue("CompTime", data.CompTime);
        node.SetAttributeValue("TotalRescueCount", data.TotalRescueCount);
        node.SetAttributeValue("TotalMultiRescueCount", data.TotalMultiRescueCount);
        node.SetAttributeValue("HammerPower", data.HammerPower);
        node.SetAttributeValue("SwapPower", data.SwapPower);
        node.SetAttributeValue("VerticleStripe", data.VerticleStripe);
        node.SetAttributeValue("HorizontalStripe", data.HorizontalStripe);
        node.SetAttributeValue("RainbowPower", data.RainbowPower);
        node.SetAttributeValue("BombPower", data.BombPower);
        node.SetAttributeValue("OnFirePower", data.OnFirePower);
        node.SetAttributeValue("MovesPlusPower", data.MovesPlusPower);
        node.SetAttributeValue("TotalCoins", data.TotalCoins);
        node.SetAttributeValue("TotalGems", data.TotalGems);
    }

    #endregion

    #region User data

    /// <summary>
    /// Balances and powers from UserData.xml, and the name kept in PlayerPrefs.
    /// </summary>
    public void LoadUserData()
    {
        _CurrencyBalance = xdoc_userData.Root.Element("Gold").Attribute("value").Value.TryParseInt(0);
        _GemsBalance = xdoc_userData.Root.Element("Gems").Attribute("value").Value.TryParseInt(0);
        _PowerDetails = xdoc_userData.Root.Descendants("Power").Select(o => new PowerData(o.Attribute("id").Value.TryParseInt(0), o.Attribute("value").Value.TryParseInt(0))).ToList();
        UserName = PlayerPrefs.GetString("UserName", UserName);
    }

    /// <summary>
    /// Adds a "Power" node, with none held, for every power this version knows that UserData.xml
    /// lacks.
    /// </summary>
    IEnumerator AddNewPowerElements()
    {
        List<int> stored = xdoc_userData.Root.Descendants("Power").Select(o => o.Attribute("id").Value.TryParseInt(0)).ToList();
        foreach (int id in PowerIds.Where(o => !stored.Contains(o)))
        {
            xdoc_userData.Root.Add(new XElement("Power", new XAttribute("id", id), new XAttribute("value", 0)));
        }
        CommitUserDataXML();
        yield return null;
    }

    /// <summary>
    /// Records a playing day: the date in LastPlayedDate and the count of days played.
    /// </summary>
    void UpdateActiveDaysPrefs(string date, int activeDays)
    {
        PlayerPrefs.SetString("LastPlayedDate", date.Split(' ')[0]);
        PlayerPrefs.SetInt("ActivePlayingDay", activeDays);
        xdoc_userData.Root.Element("ActivePlayingDay").Attribute("value").SetValue(activeDays.ToString());
        CommitUserDataXML();
    }

    /// <summary>
    /// The level order the player gets (1 or 2, set once); 0 before it is set.
    /// </summary>
    public static int GetLevelSequence()
    {
        return PlayerPrefs.GetInt("LevelSequence", 0);
    }

    /// <summary>
    /// Stores the level order; -1 (no answer from the server) gives order 1.
    /// </summary>
    public void SetLevelSequence(int sequence)
    {
        PlayerPrefs.SetInt("LevelSequence", sequence == -1 ? 1 : sequence);
    }

    /// <summary>
    /// Takes the level order from the server's constants once they have arrived, or order 1 if
    /// they do not come within DefaultThresoldTime.
    /// </summary>
    IEnumerator GetLevelSequenceFromServer()
    {
        float waited = 0;
        while (!Singleton<DataBaseManager>.Instance.ConstantsFetched && waited < DefaultThresoldTime)
        {
            waited += Time.deltaTime;
            yield return null;
        }
        SetLevelSequence(PlayerPrefs.GetInt("ServerLevelSequence", -1));
    }

    #endregion

    #region Rewards and purchases

    /// <summary>
    /// Gives one reward: coins and gems as free currency, infinite life for the given hours, and
    /// powers by their id.
    /// </summary>
    public void UpdateCollectedRewards(GameRewardType rewardType, int value)
    {
        switch (rewardType)
        {
            case GameRewardType.Coin:
                AddCurrency(value, true, "Free");
                break;
            case GameRewardType.Gems:
                AddGems(value, true, "Free");
                break;
            case GameRewardType.InfiniteLife:
                Singleton<LifeController>.Instance.StartInfiniteTimer(value * 3600);
                break;
            default:
                SetPowerCount((int)rewardType, GetPowerCount((int)rewardType) + value);
                break;
        }
    }

    /// <summary>
    /// Gives what a bought product holds: "gems", "gold", and "power-N" (N 20 being hours of
    /// infinite life).
    /// </summary>
    static void GiveProductRewards(List<PurchaseRewards> rewards, bool shouldUpdateAWS)
    {
        foreach (PurchaseRewards reward in rewards)
        {
            if (reward.rewardtype == "gems")
            {
                AddGems(reward.rewardvalue, shouldUpdateAWS, "Purchased");
            }
            else if (reward.rewardtype == "gold")
            {
                AddCurrency(reward.rewardvalue, shouldUpdateAWS, "Purchased");
            }
            else if (reward.rewardtype.StartsWith("power-"))
            {
                int powerId = reward.rewardtype.Substring(6).TryParseInt(0);
                if (powerId == 20)
                    Singleton<LifeController>.Instance.StartInfiniteTimer(reward.rewardvalue * 3600);
                else
                    instance.SetPowerCount(powerId, instance.GetPowerCount(powerId) + reward.rewardvalue);
            }
        }
    }

    /// <summary>
    /// A store purchase has gone through: its rewards are given and synced.
    /// </summary>
    public static void ProcessInAppReward(SkuData product)
    {
        GiveProductRewards(product.purchaserewardsdata, true);
    }

    /// <summary>
    /// Gold bought with gems; the caller syncs the balances afterwards.
    /// </summary>
    public static void ProcessGoldReward(GoldData offer)
    {
        GiveProductRewards(offer.purchaserewardsdata, false);
    }

    /// <summary>
    /// Keeps the player's total spending and, for a purchase, counts it in the current session.
    /// </summary>
    public static void UpdateSpentAmount(float totalSpentAmount, bool isPurchase)
    {
        PlayerPrefs.SetFloat("TotalSpentAmount", totalSpentAmount);
        SessionData session = instance.GetSessionData(Singleton<SessionManager>.Instance.SessionCount);
        if (isPurchase && session != null)
        {
            session.SpentAmount = totalSpentAmount;
            session.TotalPurchase++;
            instance.SetSessionData(session);
        }
    }

    /// <summary>
    /// Keeps the total of coins won on completed levels: the part of the new reward above what the
    /// level paid before (LevelComplete adds the coins themselves).
    /// </summary>
    public void UpdateLevelCompleteRewards(LevelData levelData, int reward)
    {
        int earned = reward - levelData.CoinRewards;
        if (earned > 0) PlayerPrefs.SetInt("LevelCompleteRewards", PlayerPrefs.GetInt("LevelCompleteRewards", 0) + earned);
    }

    /// <summary>
    /// Counts powers given for free (ads, tournament prizes) on the current level, and in total.
    /// </summary>
    public void UpdateFreePowersInLevel(int count, bool shouldSync = true)
    {
        PlayerPrefs.SetInt("FreePowersInLevel_" + CurrentLevel, PlayerPrefs.GetInt("FreePowersInLevel_" + CurrentLevel, 0) + count);
        PlayerPrefs.SetInt("TotalFreePowers", PlayerPrefs.GetInt("TotalFreePowers", 0) + count);
        if (shouldSync && Constants.AWSSync) Singleton<DataBaseManager>.Instance.UpdateUserProfileData(false);
    }

    public void UpdateTotalAdSeenInLevel()
    {
        PlayerPrefs.SetInt("TotalAdSeenInLevel_" + CurrentLevel, PlayerPrefs.GetInt("TotalAdSeenInLevel_" + CurrentLevel, 0) + 1);
    }

    #endregion

    #region Other lookups

    /// <summary>
    /// 1 for like, -1 for dislike.
    /// </summary>
    public void SetLevelLikeStatus(int levelNo, int status)
    {
        PlayerPrefs.SetInt("LevelLikeStatus_" + levelNo, status);
    }

    public void OpenApplicationReviewPage()
    {
        PlayerPrefs.SetInt("RateUsDone", 1);
        Application.OpenURL(RateUsURL);
    }

    /// <summary>
    /// Sends the player's written feedback to the server's feedback table.
    /// </summary>
    public void CallCommnetFunc(string comment, int purchaseCount)
    {
        string now = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss");
        FeedbackData feedback = new FeedbackData
        {
            Unique_Id = uniqueId,
            RegisterDate = now,
            AppVersion = AppVersion,
            OS = SystemInfo.operatingSystem,
            Platform = PlatForm,
            Model = SystemInfo.deviceModel,
            IsPaying = purchaseCount > 0 ? "Yes" : "No",
            Comment = comment,
            FacebookId = Singleton<FacebookManager>.Instance.MeId,
            LastUnlockedLevel = LastUnlokedLevel.ToString(),
            Gold = CurrencyBalance.ToString(),
            PurchasedGold = GetPurchasedGold().ToString(),
            SpentGold = GetSpentGold().ToString(),
            FreeGold = GetFreeGold().ToString(),
            Gems = GemsBalance,
            FreeGems = GetFreeGems(),
            PurchasedGems = GetPurchasedGems(),
            SpentGems = GetSpentGems(),
            UserName = UserName,
            UpdatedDate = now.Split(' ')[0],
            UpdatedDateTime = now
        };
        Singleton<DataBaseManager>.Instance.Context.SaveAsync(feedback, result => { });
    }

    /// <summary>
    /// Tournament end times: the stored unbiased time when the device clock is in use, else the
    /// given server time.
    /// </summary>
    public DateTime GetEventCompletionTime(string serverTime, string unbiasedTimeKey)
    {
        string time = Singleton<IpAddressManager>.Instance.isLocalTimeUsed ? PlayerPrefs.GetString(unbiasedTimeKey, serverTime) : serverTime;
        return time.TryParseDateTime(GetCurrentTime());
    }

    public DateTime GetCurrentTime()
    {
        if (Singleton<IpAddressManager>.Instance.isLocalTimeUsed)
            return UnbiasedTime.Instance.Now().ToUniversalTime();
        return Singleton<IpAddressManager>.Instance.GetCurrentServerTime();
    }

    /// <summary>
    /// The stored form of a file or folder name, as UpdateManager names downloaded files.
    /// </summary>
    public string GetEncryptedString(string text)
    {
        return DataEncryptor.Encrypt(text).Replace('/', '#');
    }

    /// <summary>
    /// Whether a downloaded XML ("Level-5", "Episode-3") is in the persistent folder, under its
    /// stored name when encrypted.
    /// </summary>
    public bool CheckIfLevelExists(string xmlName, bool isEncrypted)
    {
        string fileName = isEncrypted ? GetEncryptedString(xmlName + ".xml") : xmlName + ".xml";
        return XMLParser.fileExists(fileName, XMLParser.FileLocation.PersistantResource);
    }

    /// <summary>
    /// A downloaded level of a runtime episode, or null. DataBaseManager.DownloadEpisodeXML keeps
    /// every downloaded file in the persistent folder under its stored name, whatever kind
    /// (directory) it is.
    /// </summary>
    public XDocument CheckIfLevelExists(string xmlName, string directory)
    {
        if (!CheckIfLevelExists(xmlName, true)) return null;
        return XMLParser.ParseXML(GetEncryptedString(xmlName + ".xml"), XMLParser.FileLocation.PersistantResource, true, true);
    }

    /// <summary>
    /// Whether another game is installed: the Android package manager has a launch intent for it.
    /// </summary>
    public bool CheckForAppInstalled(string packageName)
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
        return packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName) != null;
    }

    #endregion
}
