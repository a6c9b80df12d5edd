/*
 * Keeps the player's profile data on disk and derives player statistics from it. It records
 * sessions in the session XML document and in-memory list, sorts payers into types from their
 * purchase history, and picks a conditional offer tier from the list of purchased prices. It also
 * resets and saves the level, user, purchase and cage-mode documents through XMLParser.SaveXML,
 * and keeps shop, purchase and session counters in PlayerPrefs. The DataLoader coroutine sets the
 * startup order: session, level, purchase and user data must be loaded before the current level,
 * the user type and the playing day are derived from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using DG.Tweening;
using System;
using LannoLin.Controllers;


public partial class UserProfile : MonoBehaviour
{
    /// <summary>
    /// Adds a newly created user session node to XML
    /// </summary>
    /// <param name="sessionId">ID corresponds to session</param>
    /// <param name="timeSpan">Duration of each session</param>
    public void CreateSessionNode(int sessionId, TimeSpan timeSpan)
    {
        // The gap since the previous session gets a day field only when it is at least one day.
        // For example, 1 day 2 h 3 min 4 s gives "01:02:03:04", and 2 h 3 min 4 s gives
        // "02:03:04". D2 sets a minimum width, so 120 days prints "120".
        string InterSessionTime = string.Empty;
        if (timeSpan.Days > 0)
            InterSessionTime = timeSpan.Days.ToString("D2") + ":" + timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");
        else
            InterSessionTime = timeSpan.Hours.ToString("D2") + ":" + timeSpan.Minutes.ToString("D2") + ":" + timeSpan.Seconds.ToString("D2");

        // A new session starts with every counter at zero and a duration of "00:00:00". StartTime
        // comes from the server clock rather than the device clock, and GameLoadingTime is copied
        // from the shared field.
        SessionData aData = new SessionData()
        {
            SessionId = sessionId,
            StartTime = Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss"),
            CompTime = "0",
            SpentAmount = 0.0f,
            TotalPurchase = 0,
            InterSessionTime = InterSessionTime,
            SessionDuration = "00:00:00",
            PlayedTotalLevels = 0,
            TimeChanged = 0,
            CompletedLevels = 0,
            TotalRetries = 0,
            TotalSpentCoins = 0,
            TotalSpentGems = 0,
            GameLoadingTime = GameLoadingTime
        };
        // Guards against duplicates: if a session with this id is already in _sessionDetails,
        // nothing is added or saved, so a repeated call with the same id does nothing.
        int Index = _sessionDetails.FindIndex(o => o.SessionId == sessionId);
        if (Index == -1)
        {
            // The XML node and the _sessionDetails entry are added together so the document and
            // the list stay in step. The id attribute holds the session id as a string.
            xdoc_sessionDetails.Root.Add(new XElement("Session",
            new XAttribute("id", aData.SessionId + string.Empty),
            new XAttribute("StartTime", aData.StartTime),
            new XAttribute("CompTime", aData.CompTime),
            new XAttribute("SpentAmount", aData.SpentAmount),
            new XAttribute("TotalPurchase", aData.TotalPurchase),
            new XAttribute("InterSessionTime", aData.InterSessionTime),
            new XAttribute("SessionDuration", aData.SessionDuration),
            new XAttribute("PlayedTotalLevels", aData.PlayedTotalLevels),
            new XAttribute("TimeChanged", aData.TimeChanged),
            new XAttribute("CompletedLevels", aData.CompletedLevels),
            new XAttribute("TotalRetries", aData.TotalRetries),
            new XAttribute("TotalSpentCoins", aData.TotalSpentCoins),
            new XAttribute("TotalSpentGems", aData.TotalSpentCoins),
            new XAttribute("GameLoadingTime", aData.GameLoadingTime)));
            _sessionDetails.Add(aData);
            // Saves the whole session document right away, so the new node survives even if the
            // app quits before any later commit.
            CommitSessionDataXML();
        }
    }

    public void DeleteSessionData()
    {
        // Rebuilds the session document from the DataFiles/SessionDetails template and overwrites
        // the saved file. It then reloads, so the in-memory session list matches the rebuilt file.
        xdoc_sessionDetails = CreateXMl(xdoc_sessionDetails, session_XML_Name, "DataFiles/SessionDetails");
        XMLParser.SaveXML(xdoc_sessionDetails, session_XML_Name, true, true);
        LoadSessionData();
    }

    public void CommitSessionDataXML()
    {
        XMLParser.SaveXML(xdoc_sessionDetails, session_XML_Name, true, true);
    }

    /// <summary>
    /// Sorts the payer into one of five types from the PurchasedProduct elements. A count of 3 or
    /// more sets the frequent flag, and 1 or 2 sets the single-payer flag. The high-spend flag is
    /// set when one product's base price is at least 9.99 or all prices together reach 9.99. For
    /// example, two 4.99 buys (9.98) give "BabyFish", and three 3.99 buys (11.97) give "Both".
    /// </summary>
    void ReadPurchaseDetails(bool shouldUpdateData = true)
    {
        var list = xdoc_purchaseDetails.Root.Descendants("PurchasedProduct").ToList();
        bool hasDoneMoreThanOnePayment = false;
        bool hasDoneThreePayments = false;
        bool hasDoneOnePayment = false;
        if (list.Count >= 3)
        {
            hasDoneThreePayments = true;
        }
        else if (list.Count > 0)
        {
            hasDoneOnePayment = true;
        }

        float SpentAmount = 0.0f;
        foreach (XElement element in list)
        {
            var productID = element.Attribute("sku").Value;
            // A sku with no sku data adds nothing to the total. A base price that does not parse
            // counts as 0.99.
            var price = Singleton<InAppDataManager>.Instance.GetSkuDataForKey(productID);
            if (price != null)
            {
                SpentAmount += price.baseprice.TryParseFloat(0.99f);
                if (price.baseprice.TryParseFloat(0.99f) >= 9.99f)
                {
                    hasDoneMoreThanOnePayment = true;

                }
            }
        }

        // The total check catches several small purchases that add up to the 9.99 threshold even
        // when no single one reaches it.
        if (SpentAmount >= 9.99f)
        {
            hasDoneMoreThanOnePayment = true;

        }

        // The order of checks matters: high spend together with three or more purchases beats
        // either flag alone, and the single-payer type applies only when neither flag is set.
        if (hasDoneMoreThanOnePayment && hasDoneThreePayments)
        {
            PayingUserType = "Both";
        }
        else if (hasDoneMoreThanOnePayment)
        {
            PayingUserType = "Whale";
        }
        else if (hasDoneThreePayments)
        {
            PayingUserType = "Frequent";
        }
        else if (hasDoneOnePayment)
        {
            PayingUserType = "BabyFish";
        }
        else
        {
            PayingUserType = "NonPayer";
        }

    }
    /// <summary>
    /// Collects the base price of each entry in lstUserInAppTypes, keeping that list's order, and
    /// treats the end of the list as the latest purchases. Entries without sku data are skipped, so
    /// totalPurchase counts only priced entries. At least one priced entry is required, because Max
    /// throws on an empty list.
    /// </summary>
    public void CheckForOffer()
    {
        List<float> list = new List<float>();
        foreach (string type in Singleton<DataBaseManager>.Instance.lstUserInAppTypes)
        {
            SkuData price = Singleton<InAppDataManager>.Instance.GetSkuDataForDescriptions(type);
            if (price != null)
            {
                list.Add(price.baseprice.TryParseFloat(0.99f));
            }
        }

        int iAPCount = 0;
        float discountPerc = 0;
        // Despite its name, this holds the highest base price among the purchases, not a fixed
        // 14.49.
        float price14_49 = list.Max();
        int totalPurchase = list.Count;
        int offerId = 0;
        bool IsPurchasedOffer = false;
        string offerType = "1";
        // With one or two purchases and a top price of 9.99 or less, the next tier up is offered.
        // For example, [4.99, 1.99] gives "1-1" and the 9.99 tier (id 15), and IsPurchasedOffer
        // stays false because the last entry, 1.99, is not the top price.
        if (list.Count <= 2)
        {
            iAPCount = totalPurchase;
            discountPerc = 0;
            if (price14_49 <= 9.99f)
            {
                offerType = "1-1";
                offerId = GetOfferIdFromPrice(GetNextHigherIAP(price14_49));
                Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                if (list[totalPurchase - 1] == price14_49)
                    IsPurchasedOffer = true;
            }
            else
            {
                // For a top price above 9.99, buying it last moves the offer one tier up
                // ("1-2-1"). Otherwise the offer stays at the top price's own tier ("1-2-2").
                if (list[totalPurchase - 1] == price14_49)
                {
                    // 1-2-1
                    offerType = "1-2-1";
                    IsPurchasedOffer = true;
                    offerId = GetOfferIdFromPrice(GetNextHigherIAP(price14_49));
                    Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                }
                else
                {
                    //1-2-2
                    offerType = "1-2-2";
                    IsPurchasedOffer = false;
                    offerId = GetOfferIdFromPrice(price14_49);
                    Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                }
            }
        }
        else
        {
            //Three or more purchase
            iAPCount = totalPurchase;
            discountPerc = 0;
            if (price14_49 <= 9.99f)
            {
                // With three or more purchases and a top price of 9.99 or less, the top price only
                // needs to be one of the last two entries to step up a tier.
                if (list[totalPurchase - 1] == price14_49 || list[totalPurchase - 2] == price14_49)
                {
                    offerType = "2-1-1";
                    offerId = GetOfferIdFromPrice(GetNextHigherIAP(price14_49));
                    Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                    IsPurchasedOffer = true;
                }
                else
                {
                    offerType = "2-1-2";
                    offerId = GetOfferIdFromPrice(price14_49);
                    Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                    IsPurchasedOffer = false;
                }
            }
            else
            {
                // find the discount
                // apply the discount to get new total
                // check if the user purchased the price within discount range
                if (totalPurchase > 30)
                {
                    offerType = "2-2-1";
                    discountPerc = 15;
                    iAPCount = Mathf.RoundToInt(totalPurchase * 15f / 100f);
                }
                else if (totalPurchase > 15)
                {
                    offerType = "2-2-2";
                    discountPerc = 25;
                    iAPCount = Mathf.RoundToInt(totalPurchase * 25f / 100f);
                }
                else if (totalPurchase > 6)
                {
                    offerType = "2-2-3";
                    discountPerc = 33;
                    iAPCount = Mathf.RoundToInt(totalPurchase * 33f / 100f);
                }
                else
                {
                    offerType = "2-2-4";
                    discountPerc = 50;
                    iAPCount = Mathf.RoundToInt(totalPurchase * 50f / 100f);
                }
                // The window covers the last iAPCount entries of the list. For every count above
                // 2, iAPCount is at least 1, so the window is never empty.
                int startIndex = totalPurchase - iAPCount;

                bool IsPurchasedWithinLimit = false;
                for (int i = startIndex; i < totalPurchase; i++)
                {
                    if (list[i] == price14_49)
                    {
                        IsPurchasedWithinLimit = true;
                    }
                }
                // If the top price falls inside the window, the offer steps up a tier and
                // offerType keeps its "2-2-x" bucket. Otherwise it is replaced by "2-2-5" and the
                // offer stays at the top price's tier.
                if (IsPurchasedWithinLimit)
                {
                    IsPurchasedOffer = true;
                    offerId = GetOfferIdFromPrice(GetNextHigherIAP(price14_49));
                    Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                }
                else
                {
                    offerType = "2-2-5";
                    IsPurchasedOffer = false;
                    offerId = GetOfferIdFromPrice(price14_49);
                    Singleton<DataBaseManager>.Instance.SetUserOfferId(offerId);
                }
            }

        }

        // Every branch sets offerId, so the initial 0 never reaches this call. GetOfferIdFromPrice
        // returns -1 above 84.99, so a top price of 89.99 (next tier 99.99) is reported with "No".
        Singleton<DataBaseManager>.Instance.UpdateConditionalOfferData(offerId, totalPurchase, discountPerc, price14_49, iAPCount, IsPurchasedOffer, offerType, (offerId > 0) ? "Yes" : "No");
    }

    /// <summary>
    /// Moves a price to the next rung of the ladder 1.99, 4.99, 9.99, 14.99, 24.99, 34.99, 49.99,
    /// 74.99, 84.99, 99.99. A price between rungs counts from the rung below it, so 12.00 gives
    /// 14.99. Anything under 1.99 gives 1.99, and anything above 84.99 gives 99.99.
    /// </summary>
    private float GetNextHigherIAP(float lastIAP)
    {
        if (lastIAP > 84.99f)
            return 99.99f;
        if (lastIAP >= 74.99f)
            return 84.99f;
        if (lastIAP >= 49.99f)
            return 74.99f;
        if (lastIAP >= 34.99f)
            return 49.99f;
        if (lastIAP >= 24.99f)
            return 34.99f;
        if (lastIAP >= 14.99f)
            return 24.99f;
        if (lastIAP >= 9.99f)
            return 14.99f;
        if (lastIAP >= 4.99f)
            return 9.99f;
        if (lastIAP >= 1.99f)
            return 4.99f;
        else
            return 1.99f;

    }
    /// <summary>
    /// Maps a price to the id of the lowest tier at or above it. For example, 12.00 falls in the
    /// 14.99 tier and gives 4. The three lowest tiers use ids 13 to 15, the tiers from 14.99 to
    /// 84.99 use 4 to 9, and anything above 84.99 gives -1.
    /// </summary>
    private int GetOfferIdFromPrice(float price)
    {

        if (price <= 1.99f)
            return 13;
        if (price <= 4.99f)
            return 14;
        if (price <= 9.99f)
            return 15;
        if (price <= 14.99f)
            return 4;
        if (price <= 24.99f)
            return 5;
        if (price <= 34.99f)
            return 6;
        if (price <= 49.99f)
            return 7;
        if (price <= 74.99f)
            return 8;
        if (price <= 84.99f)
            return 9;
        return -1;

    }

    private float GetBasePriceFromSku(string sku)
    {

        // Expects the sku to have sku data. A base price that does not parse falls back to 0.99.
        var SkuData = Singleton<InAppDataManager>.Instance.GetSkuDataForKey(sku);
        return SkuData.baseprice.TryParseFloat(0.99f);
    }


    public void ShowGameUpdateScreen()
    {

        // Input is turned off for one second before the update screen is spawned.
        Singleton<InputController>.Instance.DisableInputForDelay(1f);
        Singleton<StackManager>.Instance.SpawnUIScreen("GameUpdateScreen",false,true);
    }

    public float Parse1(string input)
    {
        // Keeps only digits and dots, so "$1,234.50" becomes "1234.50", and a minus sign is
        // dropped as well. An input with no digits leaves an empty string, which makes float.Parse
        // throw.
        string resultString = Regex.Replace(input, @"[^\d.]", "");
        return float.Parse(resultString);

    }



    private void ConnectThemeLevelmanagerXml()
    {
    }

    public void CommitThemeLevelDataXML()
    {
        // Each Commit method writes its whole in-memory document to its own file. Edits made
        // through XElement calls, such as the user type set in UpdateCurrentUserType, reach disk
        // only when the matching Commit runs.
        XMLParser.SaveXML(Theme_xdoc_levelData, Theme_level_XML_Name, true, true);
    }

    private void ConnectlevelmanagerXml()
    {
    }

    public void CommitLevelDataXML()
    {
        XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true, true);
    }

    public void CommitCageModeXML()
    {
        XMLParser.SaveXML(xdoc_CageModeLevelData, cagemode_XML_Name, true, true);
    }

    void ConnectUserXml()
    {
    }
    /// <summary>
    /// Commit user data to XML
    /// </summary>
    public void CommitUserDataXML()
    {
        XMLParser.SaveXML(xdoc_userData, userData_XML_Name, true, true);
    }

    void ConnectPurchaseDetailsXML()
    {
    }
    /// <summary>
    /// Commit purchase data to XML
    /// </summary>
    public void CommitPurchaseDataXML()
    {
        XMLParser.SaveXML(xdoc_purchaseDetails, purchaseDetails_XML_Name, true, true);
    }

    /// <summary>
    /// Deletes the user, level and purchase files under persistentDataPath and leaves the session
    /// and cage-mode files alone. File.Delete does not throw for a missing file. ParseDataFiles
    /// then rebuilds the data from whatever remains.
    /// </summary>
    void DeleteAllFiles()
    {
        File.Delete(Application.persistentDataPath + "/" + userData_XML_Name);
        File.Delete(Application.persistentDataPath + "/" + level_XML_Name);
        File.Delete(Application.persistentDataPath + "/" + purchaseDetails_XML_Name);
        ParseDataFiles();
    }

    /// <summary>
    /// Resets the user data with default values.
    /// </summary>
    public void DeleteUserData()
    {
        // Replaces the user document with the bundled template and overwrites the saved file.
        // Cached values read earlier from the old document are not refreshed here.
        xdoc_userData = XMLParser.ParseXML("DataFiles/UserData", XMLParser.FileLocation.ApplicationResource, false, false);
        XMLParser.SaveXML(xdoc_userData, userData_XML_Name, true, true);
    }
    /// <summary>
    /// Resets the user-level data with default values.
    /// </summary>
    public void DeleteLevelData()
    {
        // Removes every level node and recreates level 1 before saving, so the file always keeps
        // one level entry. The in-memory list is then rebuilt with the same single entry.
        xdoc_levelData.Descendants("level").Remove();
        CreatenodeWithDefaultValue(1);
        XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true, true);
        _levelDetails = null;
        _levelDetails = new List<LevelData>();
        LevelData aData = new LevelData()
        {
            EpisodeNumber = 1,
            Unique_Id = uniqueId,
            FB_Id = Singleton<FacebookManager>.Instance.MeId,
            LevelNo = 1,
            TotalCoins = CurrencyBalance,
            TotalGems = GemsBalance,
        };
        _levelDetails.Add(aData);
        _levelDetails = _levelDetails.OrderBy(o => o.LevelNo).ToList();
        // With only level 1 in the list, the last unlocked level becomes 1, capped at TotalLevels.
        int maxLevelPass = _levelDetails.Max(o => o.LevelNo);
        maxLevelPass = maxLevelPass >= TotalLevels ? TotalLevels : maxLevelPass;
        SetLastUnlokedLevel(maxLevelPass);
        if (maxLevelPass > 3)
        {
            if (PlayerPrefs.GetInt("StoryStep1Completed", 0) == 0)
            {
                PlayerPrefs.SetInt("StoryStep1Completed", 1);
            }

            if (maxLevelPass > 8)
            {
                if (PlayerPrefs.GetInt("StoryStep6Completed", 0) == 0)
                {
                    PlayerPrefs.SetInt("StoryStep6Completed", 1);
                }
            }

            if (maxLevelPass > 502)
            {
                if (PlayerPrefs.GetInt("StoryStep7Completed", 0) == 0)
                {
                    PlayerPrefs.SetInt("StoryStep7Completed", 1);
                }
            }
        }
    }

    IEnumerator DataLoader()
    {
        // UnlockTemporaryLevels returns an int, so this yield only waits one frame after that
        // method has already run synchronously.
        yield return UnlockTemporaryLevels();
        LoadSessionData();
        // Level data has to be loaded before SetCurrentLevel, UpdateLevelIfCompelteAll and
        // UpdateCurrentUserType, which all read LastUnlokedLevel or the level list.
        LoadLevelData();
        // Between levels the current level is the last unlocked one (the first play sets 1, a
        // completed level moves it on), so a launch starts there.
        SetCurrentLevel(LastUnlokedLevel);
        LoadCageModeLevelData();
        LoadPurchaseDetails();
        UpdateLevelIfCompelteAll();
        UpdateLevelXmlIfNeeded(true);
        UpdateThemeLevelXmlIfNeeded(true);
        // Waits for the AddNewPowerElements coroutine, started by name, to finish before the user
        // data is loaded.
        yield return StartCoroutine("AddNewPowerElements");
        LoadUserData();
        UserEmailId = PlayerPrefs.GetString("UserEmailId", UserEmailId);
        Singleton<DataBaseManager>.Instance.FillListOnStartUp();


        // A stored value of "0" means no playing day was recorded yet, so the current UTC time is
        // written and committed. This uses the device clock, not the server time.
        if (instance.xdoc_userData.Root.Element("PlayingDay").Attribute("value").Value == "0")
            SetPlayingDay(DateTime.UtcNow.ToString("yyyy-MM-dd HH':'mm':'ss"));

        // Falls back to the current UTC time if the stored value does not parse as a date.
        firstPlayingDay = (instance.xdoc_userData.Root.Element("PlayingDay").Attribute("value").Value).TryParseDateTime(DateTime.UtcNow);
        DeviceInfo = Singleton<GameUIController>.Instance.isPhone ? "Phone" : "Tablet";
        UpdateCurrentUserType();
        yield return new WaitForSeconds(0.5f);
        // Runs half a second after loading, without updateStatus, so it only records installed
        // games and sends no status updates.
        CheckIfOtherGameInstalled();
    }

    public void UpdateCurrentUserType()
    {
        // The condition on the next line holds only when episodeNumber is exactly 1. That means
        // the type is computed once the last unlocked level maps to episode 2, and only while the
        // stored type is still the default 4.
        var episodeNumber = GetEpisodeNumberFromLevelNumber(LastUnlokedLevel) - 1;
        if (episodeNumber > 0 && episodeNumber < 2 && PlayerPrefs.GetInt("CurrentUserType", 4) == 4)
        {
            // Sums the retries for levels 1 to 40. The thresholds come from PlayerPrefs with
            // defaults 20, 34 and 50, so 30 retries gives Good and 51 gives Poor.
            int endLevel = episodeNumber * 40;
            int startLevel = endLevel - 40;
            int totalRetry =
            LevelDetails.FindAll(o => o.LevelNo > startLevel && o.LevelNo <= endLevel).Sum(f => f.TotalLevelRetry);
            if (totalRetry <= PlayerPrefs.GetInt("ExpertUserRetries", 20))
            {
                currentUserType = UserType.Expert;
            }
            else if (totalRetry <= PlayerPrefs.GetInt("GoodUserRetries", 34))
            {
                currentUserType = UserType.Good;
            }
            else if (totalRetry <= PlayerPrefs.GetInt("AverageUserRetries", 50))
            {
                currentUserType = UserType.Average;
            }
            else
            {
                currentUserType = UserType.Poor;
            }

            // Once stored, the type is reused on later calls through the else branch rather than
            // computed again.
            PlayerPrefs.SetInt("CurrentUserType", (int)currentUserType);
        }
        else
        {
            currentUserType = (UserType)PlayerPrefs.GetInt("CurrentUserType", 4);
        }
        // Updates only the in-memory user document; the change is saved at the next
        // CommitUserDataXML.
        xdoc_userData.Root.Element("UserType").Attribute("value").SetValue(currentUserType.ToString());

    }

    /// <summary>
    /// For each of three package ids that is installed, the short code is recorded. When
    /// updateStatus is true and the matching Clicked_ flag is 1, the database manager is also told.
    /// </summary>
    public void CheckIfOtherGameInstalled(bool updateStatus = false)
    {
        if (instance.CheckForAppInstalled("com.lannolin.match3_balloon_puzzle_game"))
        {
            AddInstalledGames("BP");
            if (PlayerPrefs.GetInt("Clicked_BP", 0) == 1 && updateStatus)
            {
                Singleton<DataBaseManager>.Instance.UpdateCrossPlatformAdsStatus("BP");
            }
        }
        if (instance.CheckForAppInstalled("com.lannolin.christmascookie"))
        {
            AddInstalledGames("CC");
            if (PlayerPrefs.GetInt("Clicked_CC", 0) == 1 && updateStatus)
            {
                Singleton<DataBaseManager>.Instance.UpdateCrossPlatformAdsStatus("CC");
            }
        }
        if (instance.CheckForAppInstalled("com.lannolin.ice.cream.paradise.match3"))
        {
            AddInstalledGames("ICP");
            if (PlayerPrefs.GetInt("Clicked_ICP", 0) == 1 && updateStatus)
            {
                Singleton<DataBaseManager>.Instance.UpdateCrossPlatformAdsStatus("ICP");
            }
        }
    }

    public void AddInstalledGames(string gameName)
    {
        // Contains is a substring check on the comma-joined string. A value of "NA", or one of
        // length 1 or less, is replaced rather than appended to, so "NA" followed by BP and then
        // CC gives "BP,CC".
        if (!OtherInstalledGames.Contains(gameName))
        {
            if (OtherInstalledGames.Length > 1 && OtherInstalledGames != "NA")
            {
                OtherInstalledGames = OtherInstalledGames + "," + gameName;
            }
            else
            {
                OtherInstalledGames = gameName;
            }
        }
    }

    public void SendCampaignData(bool updateUniqueId = false)
    {
    }
    /// <summary>
    /// After a 1.5 s delay, posts data only for live users who have a non-empty advertising id. The
    /// first mode sends the full campaign fields with uniqueid "NA", and the updateUniqueId mode
    /// sends only the advertising id and the uniqueId.
    /// </summary>
    IEnumerator SendCampaignDataWithDelay(bool updateUniqueId)
    {
        yield return new WaitForSeconds(1.5f);
        if (IpAddressManager.Instance.gameUserType == IpAddressManager.GameUser.Live && !string.IsNullOrEmpty(AdvertIdController.Instance.AdvertisingId))
        {
            string ServerUrl = "http://campaign.example/api/insertfbcampaign.php";
            WWWForm form = new WWWForm();
            form.AddField("advertisingid", AdvertIdController.Instance.AdvertisingId);
            if (!updateUniqueId)
            {
                form.AddField("targeturl", Singleton<FacebookManager>.Instance.campaignData.TargetUrl);
                form.AddField("ref", Singleton<FacebookManager>.Instance.campaignData.Ref);
                form.AddField("url", Singleton<FacebookManager>.Instance.campaignData.Url);
                form.AddField("version", AppVersion);
                form.AddField("platform", PlatForm);
                form.AddField("uniqueid", "NA");
            }
            else
            {
                form.AddField("uniqueid", uniqueId);
            }
            WWW www = new WWW(ServerUrl, form);

            yield return www;
            // A successful post sets FetchDeferredAppLinkData to 1 for the campaign send and to 2
            // for the unique-id update.
            if (www.error == null)
            {
                if (!updateUniqueId)
                {
                    PlayerPrefs.SetInt("FetchDeferredAppLinkData", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("FetchDeferredAppLinkData", 2);
                }
            }
            else
            {
                if (Singleton<IpAddressManager>.Instance.gameUserType != IpAddressManager.GameUser.Live)
                    Debug.LogError("SendCampaignDataWithDelay Exception: " + www.error);
            }


        }
    }

    public string GetShortUniqueId()
    {

        string shortId = string.Empty;
        // Needs a uniqueId of at least 15 characters that contains a ':'. It keeps only the text
        // between the first and second colons, splits that text on '-', and joins the last two
        // parts. For example, "abc:11-22-33-44" gives "33-44".
        if (uniqueId != null && uniqueId != string.Empty)
        {

            if (uniqueId.Length >= 15)
            {
                var temp = uniqueId.Split(':');
                if (temp.Length > 1)
                {
                    temp = temp[1].Split('-');
                    shortId = temp[temp.Length - 2] + "-" + temp[temp.Length - 1];
                }
                else
                {
                    shortId = string.Empty;
                }

            }
            else
            {
                shortId = string.Empty;
            }
        }
        else
        {
            shortId = string.Empty;
        }
        return shortId;

    }

    public void SetUserName(string name)
    {
        UserName = name;
        // The name is also written to PlayerPrefs, so it outlasts the session even without an XML
        // commit.
        PlayerPrefs.SetString("UserName", UserName);
    }

    void SetPlayingDaysPrefs()
    {
        // On the first run, "NA" means no date is stored, so the active-day count starts at 1. On
        // later runs, the count goes up by one whenever the stored value differs from today's
        // server date in "yyyy-MM-dd" form.
        if (PlayerPrefs.GetString("LastPlayedDate", "NA") == "NA")
        {
            UpdateActiveDaysPrefs(Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss"), 1);
        }
        else
        {
            if (PlayerPrefs.GetString("LastPlayedDate", "NA") != Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd"))
            {
                var count = PlayerPrefs.GetInt("ActivePlayingDay", 1);
                count++;
                UpdateActiveDaysPrefs(Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd HH':'mm':'ss"), count);
            }

        }
    }
    public void SetPlayingDay(string time)
    {
        // Writes the value, refreshes the cached firstPlayingDay and commits, so the XML and the
        // field agree.
        instance.xdoc_userData.Root.Element("PlayingDay").Attribute("value").SetValue(time);
        firstPlayingDay = time.TryParseDateTime(DateTime.UtcNow);
        CommitUserDataXML();
    }
    /// <summary>
    /// Get number of unique days the user has been played the game 
    /// </summary>
    public int GetPlayingDay()
    {
        // Cuts the first playing day down to midnight, then measures up to the current server time
        // and rounds up. Ten hours on the first day gives 0.42 → 1, and 2.1 days later gives 3.
        string temp = firstPlayingDay.ToString("yyyy-MM-dd");
        DateTime startTime = DateTime.UtcNow;
        DateTime.TryParse(temp, out startTime);

        var totalTime = Singleton<IpAddressManager>.Instance.GetCurrentServerTime() - startTime;
        totalTime = TimeSpan.FromDays(totalTime.TotalDays);
        return Mathf.CeilToInt((float)totalTime.TotalDays);
    }

    public int GetActivePlayingDay()
    {
        // Reads the active-day count straight from the user document rather than from PlayerPrefs.
        int activeDays = (instance.xdoc_userData.Root.Element("ActivePlayingDay").Attribute("value").Value).TryParseInt();
        return activeDays;
    }

    public int GetMaxSessionPerDay()
    {
        // Walks the sessions in list order, counting a run while StartTime contains the current
        // date string. The date string starts at the first playing day and is replaced whenever a
        // session falls on another date. Runs A,A,B,B,B give 3, while A,B,A gives 1, because only
        // back-to-back sessions on the same date are counted together.
        int Max = 0, count = 0;
        string temp = firstPlayingDay.ToString("yyyy-MM-dd");
        foreach (var item in SessionDetails)
        {
            if (item.StartTime.Contains(temp))
            {
                count++;
            }
            else
            {
                temp = item.StartTime.TryParseDateTime(DateTime.UtcNow).ToString("yyyy-MM-dd");
                if (count > Max)
                {
                    Max = count;
                }
                count = 1;
            }
        }
        if (count > Max)
        {
            Max = count;
        }
        return Max;
    }

    public void UpdateShopOpenCount()
    {
        // One shop opening updates three counters: the lifetime PlayerPrefs count, the count on
        // the last unlocked level's data, and the since-last-purchase count.
        int shopOpenCount = PlayerPrefs.GetInt("ShopOpenCount", 0);
        shopOpenCount++;
        PlayerPrefs.SetInt("ShopOpenCount", shopOpenCount);
        LevelData aData = GetLevelData(LastUnlokedLevel);
        aData.ShopOpenCount++;
        UpdateLevelData(aData);
        UpdatePurchaseShopOpen();
    }

    public static int GetShopOpenCount()
    {
        // Sums the per-level counts, so after DeleteLevelData rebuilds the level list this can be
        // lower than the ShopOpenCount preference.
        return _levelDetails.Sum(o => o.ShopOpenCount);
    }

    public void UpdatePurchaseShopOpen()
    {
        // Counts shop openings since the last purchase; ResetShopCountOnPurchase sets it back to
        // 0.
        int shopOpenCount = PlayerPrefs.GetInt("ShopCountBeforePurchase", 0);
        shopOpenCount++;
        PlayerPrefs.SetInt("ShopCountBeforePurchase", shopOpenCount);

    }
    public int GetShopCountBeforePurchase()
    {
        int shopOpenCount = PlayerPrefs.GetInt("ShopCountBeforePurchase", 0);
        return shopOpenCount;
    }

    public void ResetShopCountOnPurchase()
    {
        PlayerPrefs.SetInt("ShopCountBeforePurchase", 0);
    }
    public void UpdateTotalInAppCount()
    {
        // The total is raised before the check, so the last unlocked level's purchase count also
        // goes up on this call. The new total is then sent as a OneSignal tag.
        int inappCount = PlayerPrefs.GetInt("TotalInAppCount", 0);
        inappCount++;
        PlayerPrefs.SetInt("TotalInAppCount", inappCount);
        if (GetTotalInAppCount() > 0)
        {
            LevelData aData = GetLevelData(LastUnlokedLevel);
            aData.PurchaseCount++;
            UpdateLevelData(aData);
        }

        Singleton<OneSignalController>.Instance.SetTag("TotalInAppCount", inappCount.ToString());
    }

    public void ResetLevelPurchaseCount()
    {
        PlayerPrefs.SetInt("LevelPurchaseCount", 0);
    }

    public static int GetTotalInAppCount()
    {
        return PlayerPrefs.GetInt("TotalInAppCount", 0);
    }

    public static int GetTotalGoldCount()
    {
        return PlayerPrefs.GetInt("TotalGoldCount", 0);
    }


    public void CheckMaxSessionCount(int currentSession)
    {
        // Keeps the highest session number seen; a lower or equal number leaves the stored value
        // as it is.
        int MaxSessionCount = PlayerPrefs.GetInt("MaxSessionCount", 0);
        if (currentSession > MaxSessionCount)
        {
            PlayerPrefs.SetInt("MaxSessionCount", currentSession);
        }
    }

    public void ReleaseAllMemeory()
    {
        // Forces a garbage collection and then starts unloading unused assets. The unload runs
        // asynchronously and is not waited on here.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Updates the level if user completed total number of levels.
    /// </summary>
    public void UpdateLevelIfCompelteAll()
    {
        // Runs when the player has reached the level count stored before this build (default 40),
        // the flag for the current TotalLevels is unset, and that level has a score. It then
        // unlocks the next level, creating its node if needed. For example, a stored 40 and a new
        // TotalLevels of 80 unlock level 41.
        if (LastUnlokedLevel == PlayerPrefs.GetInt("TotalLevelBeforeUpdate", 40))
        {
            if (PlayerPrefs.GetInt("NewVersionWith" + TotalLevels + "Levels", 0) == 0)
            {
                LevelData aLevelrData = GetLevelData(LastUnlokedLevel);
                if (aLevelrData != null && aLevelrData.LevelScore > 0)
                {
                    int totalLevel = PlayerPrefs.GetInt("TotalLevelBeforeUpdate", 40);
                    totalLevel++;
                    var levelrData = GetLevelData(totalLevel);
                    if (levelrData == null)
                    {
                        CreatenodeWithDefaultValue(totalLevel);
                    }
                    SetLastUnlokedLevel(totalLevel);
                }
            }
        }
        // These two preferences are written on every call. Each level count therefore triggers the
        // unlock at most once, and the next check compares against the new TotalLevels.
        PlayerPrefs.SetInt("TotalLevelBeforeUpdate", TotalLevels);
        PlayerPrefs.SetInt("NewVersionWith" + TotalLevels + "Levels", 1);
    }

    public static bool fileExists(string path)
    {
        // The path is relative to persistentDataPath, so this checks the saved copy rather than a
        // bundled resource.
        return File.Exists(Application.persistentDataPath + "/" + path)?true:false;
    }

    //Method to unlock some levels, using this method we can unlock required levels, unlocking purpose based on this integer variable 
    private int UnlockTemporaryLevels()
    {
        // In release builds nothing happens, and the method only returns 0 for the one-frame yield
        // in DataLoader.
        if (Debug.isDebugBuild)
        {
            UnlockTemporaryLevelCount = 0;
            var data = xdoc_levelData.Root.Descendants("level").ToList();
            int lastLevel = data.Where(o => o.Attribute("Status").Value.TryParseInt() == 1).Count();
            lastLevel = lastLevel >= TotalLevels ? TotalLevels : lastLevel;
            UnlockTemporaryLevelCount = UnlockTemporaryLevelCount >= TotalLevels ? TotalLevels : UnlockTemporaryLevelCount;

            if (UnlockTemporaryLevelCount != 0)
            {
                if (lastLevel < UnlockTemporaryLevelCount)
                {
                    for (int i = lastLevel + 1; i <= UnlockTemporaryLevelCount; i++)
                    {
                        LevelData aData = new LevelData()
                        {
                            EpisodeNumber = instance.GetEpisodeNumberFromLevelNumber(i),
                            Unique_Id = uniqueId,
                            FB_Id = Singleton<FacebookManager>.Instance.MeId,
                            LevelNo = i,
                            TotalCoins = CurrencyBalance,
                            TotalGems = GemsBalance,
                        };
                        AddNewDataToXML(aData);
                    }

                    SetLastUnlokedLevel(UnlockTemporaryLevelCount);
                }
            }
        }
        return 0;
    }
}
