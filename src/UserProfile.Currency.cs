/*
 * Keeps the player's gold and gem balances, power-up counts, per-level retry counts and
 * per-episode start-time and reward records, and moves them between static fields, XML documents,
 * PlayerPrefs and a remote sync service. Balance changes follow one order: update the static
 * balance, notify the OnGemsUpdated or OnCurrencyUpdated listeners, write the value into the user
 * XML document, commit it, then optionally ask DataBaseManager to sync. The Free, Spent and
 * Purchased gold and gem tallies are separate XML elements kept next to the running balance.
 * Episode data is carried as "i_value;" strings that GetEpisodeStartTime and
 * GetEpisodeRewardStatus build and the two Set…Prefs methods parse back into PlayerPrefs.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Linq;
using System;
using System.Collections.Generic;

public partial class UserProfile : MonoBehaviour
{
    /// <summary>
    /// Adds one to a level's LevelRetry attribute, but only while its LevelScore is still 0.
    /// Special levels are looked up in the theme level document, filtered by the current theme;
    /// other levels are looked up in the regular level document. If no node exists yet,
    /// CreatenodeWithDefaultValue adds one before the count is taken. Example: LevelScore "0" and
    /// LevelRetry "3" becomes "4" and is saved at once; with LevelScore "120" nothing changes and
    /// nothing is saved.
    /// </summary>
    public void UpdateRetryCount(int LevelNumber, bool isSpeciallevel = false)
    {
        if (isSpeciallevel == true)
        {
            // Matches on both the level number and _currentTheme, so the same LevelNo can exist
            // once per theme in this document.
            var selectedLevel = from level in Theme_xdoc_levelData.Root.Descendants("level")
                                where level.Attribute("LevelNo").Value.TryParseInt() == LevelNumber && level.Attribute("Theme").Value == _currentTheme
                                select level;
            XElement levelNodeDetails = selectedLevel.FirstOrDefault();
            // The node is created first and then queried again, because the retry has to be
            // counted on the newly created node in the same call.
            if (levelNodeDetails == null)
            {
                //u dont have node
                CreatenodeWithDefaultValue(LevelNumber, true);
                // This second lookup matches only on LevelNo and takes the first hit, with no
                // theme filter.
                selectedLevel = from level in Theme_xdoc_levelData.Root.Descendants("level")
                                where level.Attribute("LevelNo").Value.TryParseInt() == LevelNumber
                                select level;
                levelNodeDetails = selectedLevel.FirstOrDefault();
                // The attribute text is turned into an int with TryParseInt before it is compared
                // with 0.
                int scrore = levelNodeDetails.Attribute("LevelScore").Value.TryParseInt();
                //player has not cleared the level yet so count the retry
                if (scrore == 0)
                {
                    int LevelRetry = levelNodeDetails.Attribute("LevelRetry").Value.TryParseInt();
                    levelNodeDetails.Attribute("LevelRetry").Value = (LevelRetry + 1) + "";
                    // The whole theme document is written out after each single increment, so
                    // every retry is saved as soon as it happens.
                    XMLParser.SaveXML(Theme_xdoc_levelData, Theme_level_XML_Name, true);
                }
            }
            else
            {
                int scrore = levelNodeDetails.Attribute("LevelScore").Value.TryParseInt();
                //player has not cleared the level yet so count the retry
                if (scrore == 0)
                {
                    int LevelRetry = levelNodeDetails.Attribute("LevelRetry").Value.TryParseInt();
                    levelNodeDetails.Attribute("LevelRetry").Value = (LevelRetry + 1) + "";
                    XMLParser.SaveXML(Theme_xdoc_levelData, Theme_level_XML_Name, true);
                }
            }
        }
        else
        {
            // Regular levels are keyed by LevelNo alone, and the same rules as the special branch
            // apply.
            var selectedLevel = from level in xdoc_levelData.Root.Descendants("level")
                                where level.Attribute("LevelNo").Value.TryParseInt() == LevelNumber
                                select level;
            XElement levelNodeDetails = selectedLevel.FirstOrDefault();
            if (levelNodeDetails == null)
            {
                //u dont have node
                CreatenodeWithDefaultValue(LevelNumber);
                // Queries again after creation so the increment below lands on the node that was
                // just added.
                selectedLevel = from level in xdoc_levelData.Root.Descendants("level")
                                where level.Attribute("LevelNo").Value.TryParseInt() == LevelNumber
                                select level;
                levelNodeDetails = selectedLevel.FirstOrDefault();
                int scrore = levelNodeDetails.Attribute("LevelScore").Value.TryParseInt();
                //player has not cleared the level yet so count the retry
                if (scrore == 0)
                {
                    int LevelRetry = levelNodeDetails.Attribute("LevelRetry").Value.TryParseInt();
                    levelNodeDetails.Attribute("LevelRetry").Value = (LevelRetry + 1) + "";
                    // Saves the regular level document under level_XML_Name. Without this call the
                    // increment would exist only in memory.
                    XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);
                }
            }
            else
            {
                int scrore = levelNodeDetails.Attribute("LevelScore").Value.TryParseInt();
                //player has not cleared the level yet so count the retry
                if (scrore == 0)
                {
                    int LevelRetry = levelNodeDetails.Attribute("LevelRetry").Value.TryParseInt();
                    levelNodeDetails.Attribute("LevelRetry").Value = (LevelRetry + 1) + "";
                    XMLParser.SaveXML(xdoc_levelData, level_XML_Name, true);
                }
            }
        }
    }

    /// <summary>
    /// These static properties expose the shared static fields, so every caller sees the same
    /// value. They are changed only through the matching Set… methods.
    /// </summary>
    public static int LastUnlokedLevel
    {
        get
        {
            return _lastUnlokedLevel;
        }
    }

    /// <summary>
    /// Only assigns the static field. Nothing is written to XML or PlayerPrefs here.
    /// </summary>
    public static void SetLastUnlokedLevel(int levelNo)
    {
        _lastUnlokedLevel = levelNo;
    }

    public static int Theme_LastUnlokedLevel
    {
        get
        {
            return _Theme_lastUnlokedLevel;
        }
    }

    public static void SetThemeLastUnlokedLevel(int levelNo)
    {
        _Theme_lastUnlokedLevel = levelNo;
    }

    /// <summary>
    /// Returns the live list itself, so changes made through it skip the XML write that
    /// SetPowerCount performs.
    /// </summary>
    public List<PowerData> PowerDetails
    {
        get
        {
            return _PowerDetails;
        }
    }

    /// <summary>
    /// Sets a power's count in the in-memory list and in every user-XML Power element whose id
    /// matches, then saves the user document. An id that is not in _PowerDetails makes the call do
    /// nothing at all, not even a save, and any XML node for that id stays unchanged.
    /// </summary>
    public void SetPowerCount(int PowerId, int PowerCount , bool isPowerUsed = false)
    {
        int index = _PowerDetails.FindIndex(o => o._powerId == PowerId);
        if (index != -1)
        {
            _PowerDetails[index]._powerCount = PowerCount;
            // Every matching element is rewritten, so duplicate Power nodes with the same id all
            // receive the new count.
            List<XElement> PowerList = this.xdoc_userData.Root.Descendants("Power").ToList<XElement>();
            foreach (var power in PowerList)
            {
                if (power.Attribute("id").Value.TryParseInt() == PowerId)
                {
                    power.Attribute("value").Value = PowerCount + "";
                }
            }
            // When the change comes from using a power, the lifetime usage counter in PlayerPrefs
            // under "TotalPower{id}Used" goes up by one. This is the same key that
            // UpdatePowerCount increments.
            if(isPowerUsed)
            {
                int TotalForceFieldsUsed = PlayerPrefs.GetInt("TotalPower"+ PowerId + "Used", 0);
                TotalForceFieldsUsed += 1;
                PlayerPrefs.SetInt("TotalPower" + PowerId + "Used", TotalForceFieldsUsed);
            }
            XMLParser.SaveXML(this.xdoc_userData, userData_XML_Name, true);
        }
    }

    /// <summary>
    /// Returns 0 for an unknown id, so an unknown power looks the same as a power with no charges
    /// left.
    /// </summary>
    public int GetPowerCount(int PowerId)
    {
        int index = _PowerDetails.FindIndex(o => o._powerId == PowerId);
        if (index != -1)
        {
            return _PowerDetails[index]._powerCount;
        }
        return 0;
    }

    /// <summary>
    /// Increments only the PlayerPrefs usage counter and leaves the power's stored count alone.
    /// Example: for id 3, "TotalPower3Used" goes from 5 to 6.
    /// </summary>
    public void UpdatePowerCount(int PowerId)
    {
        int TotalForceFieldsUsed = PlayerPrefs.GetInt("TotalPower" + PowerId.ToString() + "Used", 0);
        TotalForceFieldsUsed += 1;
        PlayerPrefs.SetInt("TotalPower" + PowerId.ToString() + "Used", TotalForceFieldsUsed);
    }

    /// <summary>
    /// Returns the PowerData object held in the list, or null for an unknown id. Changes made to
    /// the returned object show up in the list but are not saved to XML until SetPowerCount runs.
    /// </summary>
    public PowerData GetPowerDetails(int PowerId)
    {
        int index = _PowerDetails.FindIndex(o => o._powerId == PowerId);
        if (index != -1)
        {
            return _PowerDetails[index];
        }
        return null;
    }

    /// <summary>
    /// DeductGems and DeductCurrency read this to decide which level's spending totals to add to
    /// outside Cage mode.
    /// </summary>
    public static int CurrentLevel
    {
        get
        {
            return _CurrentLevel;
        }
    }

    public static void SetCurrentLevel(int levelNo)
    {
        _CurrentLevel = levelNo;
    }

    public static int TotalLevels
    {
        get
        {
            return _TotalLevels;
        }
    }

    public static void SetTotalLevel(int levelNo)
    {
        _TotalLevels = levelNo;
    }

    /// <summary>
    /// This file defines no setter for this value.
    /// </summary>
    public static int TotalThemeLevles
    {
        get
        {
            return _TotalThemeLevles;
        }
    }

    public static int CurrencyBalance
    {
        get
        {
            return _CurrencyBalance;
        }
    }

    public static int GemsBalance
    {
        get
        {
            return _GemsBalance;
        }
    }

    /// <summary>
    /// With no argument, all three documents are committed. UserAndLevelXml commits the user and
    /// level documents but not the theme level document.
    /// </summary>
    public void SaveAllXML(XmlToSave obj = XmlToSave.AllXml)
    {
        switch (obj)
        {
            case XmlToSave.UserXml:
                CommitUserDataXML();
                break;
            case XmlToSave.LevelXml:
                CommitLevelDataXML();
                break;
            case XmlToSave.UserAndLevelXml:
                CommitUserDataXML();
                CommitLevelDataXML();
                break;
            case XmlToSave.AllXml:
                CommitUserDataXML();
                CommitLevelDataXML();
                CommitThemeLevelDataXML();
                break;
        }
    }

    /// <summary>
    /// Builds "1_t1;2_t2;…" for each episode from 1 up to the episode that holds the last unlocked
    /// level, reading each start time from PlayerPrefs with "0" as the default. Example: episode 2
    /// with no stored times gives "1_0;2_0".
    /// </summary>
    public string GetEpisodeStartTime()
    {
        string EpisodeStartTime = string.Empty;
        int episodenumber = GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);
        for (int i = 1; i <= episodenumber; i++)
        {
            string EpisodeStartTimestr = PlayerPrefs.GetString("Episode_" + i.ToString() + "_StartTime", "0");
            EpisodeStartTime = EpisodeStartTime + i.ToString() + "_" + EpisodeStartTimestr + ";";
        }

        // The string stays empty only when the episode number is below 1. "NA" then marks "no
        // data" for the parser on the other side.
        if (string.IsNullOrEmpty(EpisodeStartTime))
        {
            return "NA";
        }
        else
        {
            // Drops the trailing ';' added by the last pass of the loop.
            EpisodeStartTime = EpisodeStartTime.Substring(0, EpisodeStartTime.Length - 1);
            return EpisodeStartTime;
        }
    }

    /// <summary>
    /// Reverse of GetEpisodeStartTime: splits on ';' and stores the part after the first '_' as
    /// Episode_i_StartTime, numbering by position. The input "0" is skipped. Each entry has to
    /// contain '_', or indexing [1] throws.
    /// </summary>
    public void SetEpisodeStartTimePrefs(int lastunlocklevel, string episodestarttime)
    {
        int episodenumber = GetEpisodeNumberFromLevelNumber(lastunlocklevel);
        if (episodestarttime != "0")
        {
            string[] Episodearr = episodestarttime.Split(';');
            for (int i = 1; i <= Episodearr.Length; i++)
            {
                PlayerPrefs.SetString("Episode_" + i.ToString() + "_StartTime", Episodearr[i - 1].Split('_')[1]);
            }
        }
    }

    /// <summary>
    /// Builds "i_reward_type;" entries for each episode up to the current one. A missing
    /// PlayerPrefs value comes out as -1. Example: episode 1 rewarded with type 2 and episode 2
    /// untouched gives "1_1_2;2_-1_-1".
    /// </summary>
    public string GetEpisodeRewardStatus()
    {
        string EpisodeRewardStatus = string.Empty;
        int episodenumber = GetEpisodeNumberFromLevelNumber(UserProfile.LastUnlokedLevel);
        // Below unlocked level 40 no entries are built, so the method returns "NA".
        if (UserProfile.LastUnlokedLevel >= 40)
        {
            for (int i = 1; i <= episodenumber; i++)
            {
                int EpisdoeReward = PlayerPrefs.GetInt("EpisdoeCompleteReward_" + i.ToString(), -1);
                int EpisdoeRewardType = PlayerPrefs.GetInt("EpisdoeCompleteReward_" + i.ToString() + "_RewardType", -1);
                EpisodeRewardStatus = EpisodeRewardStatus + i.ToString() + "_" + EpisdoeReward.ToString() + "_" + EpisdoeRewardType.ToString() + ";";
            }
        }

        if (string.IsNullOrEmpty(EpisodeRewardStatus))
        {
            return "NA";
        }
        else
        {
            EpisodeRewardStatus = EpisodeRewardStatus.Substring(0, EpisodeRewardStatus.Length - 1);
            return EpisodeRewardStatus;
        }
    }

    /// <summary>
    /// Reads a string as a 64-bit value in DateTime.ToBinary form. Text that does not parse, and
    /// the value 0, both return defaultValue.
    /// </summary>
    public DateTime ConvertBinaryToDateTime(string str_time, DateTime defaultValue)
    {
        long ticks = 0;
        Int64.TryParse(str_time, out ticks);

        if (ticks != 0)
            return DateTime.FromBinary(ticks);
        else
        {
            return defaultValue;
        }
    }

    /// <summary>
    /// Writes the reward entries from two status strings back into PlayerPrefs. When only one side
    /// has data, that side is copied; otherwise the two are merged entry by entry. The strings have
    /// to use the "i_reward_type" format from GetEpisodeRewardStatus, because int.Parse throws on
    /// anything else.
    /// </summary>
    public void SetEpisodeRewardPrefs(int lastunlocklevel, string oldepisodestatus, string currentepisodestatus)
    {
        int episodenumber = GetEpisodeNumberFromLevelNumber(lastunlocklevel);
        // Only the old status has data, so it is copied as-is. Numbering comes from the position
        // in the list, not from the leading number of each entry.
        if (currentepisodestatus == "NA" && oldepisodestatus != "NA")
        {
            string[] Episodearr = oldepisodestatus.Split(';');
            for (int i = 1; i <= Episodearr.Length; i++)
            {
                PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), int.Parse(Episodearr[i - 1].Split('_')[1]));
                PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString() + "_RewardType", int.Parse(Episodearr[i - 1].Split('_')[2]));
            }
        }
        else if (currentepisodestatus != "NA" && oldepisodestatus == "NA")
        {
            string[] Episodearr = currentepisodestatus.Split(';');
            for (int i = 1; i <= Episodearr.Length; i++)
            {
                PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), int.Parse(Episodearr[i - 1].Split('_')[1]));
                PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString() + "_RewardType", int.Parse(Episodearr[i - 1].Split('_')[2]));
            }
        }
        else
        {
            // Both sides hold data (or both are "NA", which int.Parse rejects). Entries are
            // matched by position, and the longer list decides how many episodes are written.
            string[] Episodearroldepisodestatus = oldepisodestatus.Split(';');
            string[] Episodearrcurrentepisodestatus = currentepisodestatus.Split(';');
            if (Episodearroldepisodestatus.Length > Episodearrcurrentepisodestatus.Length)
            {
                for (int i = 1; i <= Episodearroldepisodestatus.Length; i++)
                {
                    if (Episodearrcurrentepisodestatus.Length >= i)
                    {
                        // Merge rule: 1 on either side wins, then 0 on either side, and otherwise
                        // -1. Example: old "1_0_2" and current "1_1_3" store reward 1 for episode
                        // 1.
                        if (int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]) == 1 || int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]) == 1)
                        {
                            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), 1);
                        }
                        else if (int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]) == 0 || int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]) == 0)
                        {
                            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), 0);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), -1);
                        }
                    }
                    else
                    {
                        // Episodes that only the longer old list has keep their old reward value.
                        PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]));
                    }
                    // When the old list is longer, every reward type, even for merged episodes,
                    // comes from the old list. From the example above, the type stored is 2, not
                    // 3.
                    PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString() + "_RewardType", int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[2]));
                }
            }
            else if (Episodearroldepisodestatus.Length < Episodearrcurrentepisodestatus.Length)
            {
                for (int i = 1; i <= Episodearrcurrentepisodestatus.Length; i++)
                {
                    if (Episodearroldepisodestatus.Length >= i)
                    {
                        if (int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]) == 1 || int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]) == 1)
                        {
                            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + (i).ToString(), 1);
                        }
                        else if (int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]) == 0 || int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]) == 0)
                        {
                            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + (i).ToString(), 0);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("EpisdoeCompleteReward_" + (i).ToString(), -1);
                        }
                    }
                    else
                    {
                        // Episodes that only the longer current list has keep their current reward
                        // value.
                        PlayerPrefs.SetInt("EpisdoeCompleteReward_" + (i).ToString(), int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]));
                    }
                    // When the current list is longer, every reward type comes from the current
                    // list.
                    PlayerPrefs.SetInt("EpisdoeCompleteReward_" + (i).ToString() + "_RewardType", int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[2]));
                }
            }
            else
            {
                // Equal lengths: rewards are merged with the same rule, and reward types come from
                // the current list.
                for (int i = 1; i <= Episodearrcurrentepisodestatus.Length; i++)
                {
                    if (int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]) == 1 || int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]) == 1)
                    {
                        PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), 1);
                    }
                    else if (int.Parse(Episodearroldepisodestatus[i - 1].Split('_')[1]) == 0 || int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[1]) == 0)
                    {
                        PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), 0);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("EpisdoeCompleteReward_" + i.ToString(), -1);
                    }

                    PlayerPrefs.SetInt("EpisdoeCompleteReward_" + (i).ToString() + "_RewardType", int.Parse(Episodearrcurrentepisodestatus[i - 1].Split('_')[2]));
                }
            }
        }
    }

    /// <summary>
    /// Each tally getter reads the "value" attribute of its element in the user document. Text that
    /// does not parse gives 0. The element has to exist, because a null element is dereferenced
    /// here.
    /// </summary>
    public static int GetFreeGold()
    {
        int goldValue = 0;
        int.TryParse(instance.xdoc_userData.Root.Element("FreeGold").Attribute("value").Value, out goldValue);
        return goldValue;
    }

    public static int GetFreeGems()
    {
        int gemValue = 0;
        int.TryParse(instance.xdoc_userData.Root.Element("FreeGems").Attribute("value").Value, out gemValue);
        return gemValue;
    }

    /// <summary>
    /// The tally setters only overwrite the attribute text. Pass doSaveXML false to group several
    /// edits into one later commit.
    /// </summary>
    public static void SetFreeGold(int goldValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("FreeGold").Attribute("value").SetValue(goldValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void SetFreeGems(int gemsValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("FreeGems").Attribute("value").SetValue(gemsValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    /// <summary>
    /// The Reset… tally methods write the value in the same way as the matching Set… method.
    /// </summary>
    public static void ResetFreeGold(int goldValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("FreeGold").Attribute("value").SetValue(goldValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void ResetFreeGems(int gemsValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("FreeGems").Attribute("value").SetValue(gemsValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    /// <summary>
    /// Spent tallies grow only through DeductGems and DeductCurrency, which add the deducted
    /// amount.
    /// </summary>
    public static int GetSpentGold()
    {
        int goldValue = 0;
        int.TryParse(instance.xdoc_userData.Root.Element("SpentGold").Attribute("value").Value, out goldValue);
        return goldValue;
    }

    public static int GetSpentGems()
    {
        int gemValue = 0;
        int.TryParse(instance.xdoc_userData.Root.Element("SpentGems").Attribute("value").Value, out gemValue);
        return gemValue;
    }

    public static void SetSpentGold(int goldValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("SpentGold").Attribute("value").SetValue(goldValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void SetSpentGems(int gemsValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("SpentGems").Attribute("value").SetValue(gemsValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void ResetSpentGold(int goldValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("SpentGold").Attribute("value").SetValue(goldValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void ResetSpentGems(int gemsValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("SpentGems").Attribute("value").SetValue(gemsValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    /// <summary>
    /// Purchased tallies grow through AddGems and AddCurrency when the type is "Purchased".
    /// </summary>
    public static int GetPurchasedGold()
    {
        int goldValue = 0;
        int.TryParse(instance.xdoc_userData.Root.Element("PurchasedGold").Attribute("value").Value, out goldValue);
        return goldValue;
    }

    public static int GetPurchasedGems()
    {
        int gemValue = 0;
        int.TryParse(instance.xdoc_userData.Root.Element("PurchasedGems").Attribute("value").Value, out gemValue);
        return gemValue;
    }

    public static void SetPurchasedGold(int goldValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("PurchasedGold").Attribute("value").SetValue(goldValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void SetPurchasedGems(int gemsValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("PurchasedGems").Attribute("value").SetValue(gemsValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void ResetPurchasedGold(int goldValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("PurchasedGold").Attribute("value").SetValue(goldValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    public static void ResetPurchasedGems(int gemsValue, bool doSaveXML = true)
    {
        instance.xdoc_userData.Root.Element("PurchasedGems").Attribute("value").SetValue(gemsValue.ToString());
        if (doSaveXML) instance.CommitUserDataXML();
    }

    /// <summary>
    /// Adds gems to the static balance and notifies listeners. It then updates the Purchased or
    /// Free tally, writes and commits the Gems element, and optionally starts a remote gold sync.
    /// There is no upper bound or sign check, so a negative count lowers the balance.
    /// </summary>
    public static void AddGems(int gemsCount, bool shouldUpdateAWS = true, string gemsType = "Purchased")
    {
        _GemsBalance += gemsCount;

        if (OnGemsUpdated != null)
        {
            // Purchased gems send 0.5f to listeners as the second argument; every other type sends
            // 0.
            if (gemsType == "Purchased")
            {
                OnGemsUpdated(_GemsBalance, 0.5f);
            }
            else
            {
                OnGemsUpdated(_GemsBalance, 0);
            }
        }

        // A type other than "Purchased" or "Free" changes only the total balance, and no tally is
        // updated.
        switch (gemsType)
        {
            case "Purchased":
                // This tally setter commits the user document itself, so the Gems commit below is
                // a second write.
                SetPurchasedGems(GetPurchasedGems() + gemsCount);
                break;

            case "Free":
                SetFreeGems(GetFreeGems() + gemsCount);
                break;
        }

        // Without a Gems element the new balance exists only in memory and goes to listeners.
        if (instance.xdoc_userData.Root.Element("Gems") != null)
        {
            instance.xdoc_userData.Root.Element("Gems").Attribute("value").SetValue(_GemsBalance.ToString());
            instance.CommitUserDataXML();
        }

        if (Constants.AWSSync && shouldUpdateAWS)
        {
            // The remote sync runs asynchronously. The callback sends the in-app status and calls
            // UpdatePurchaseDetailsNode(1) only when the request succeeds.
            DataBaseManager.Instance.EnableCommonSync(true, DefaultThresoldTime);
            DataBaseManager.Instance.UpdateUserProfileGolds(true, (obj) =>
            {
                if (obj == DataBaseManager.RequestStatus.Success)
                {
                    // Send to IAA status to IAA Server
                    InAppDataManager.Instance.SendStatusToServer();
                    UserProfile.instance.UpdatePurchaseDetailsNode(1);
                }
                else
                {
                    Debug.LogError("Add Gems Exception");
                }
            });
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the balance is too low. Example: balance 10 and cost
    /// 15 fails; cost 10 succeeds and leaves 0. On success, listeners are told, and the spent
    /// tally, the spending record of the current level or Cage day and the session total are all
    /// increased.
    /// </summary>
    public static bool DeductGems(int gemsCount, bool shouldUpdateAWS = true)
    {
        if (_GemsBalance >= gemsCount)
        {
            _GemsBalance -= gemsCount;

            if (OnGemsUpdated != null)
            {
                OnGemsUpdated(_GemsBalance, 0);
            }

            // Spending totals are recorded only when the Gems element exists. Without it the lower
            // balance stays in memory only.
            if (instance.xdoc_userData.Root.Element("Gems") != null)
            {
                instance.xdoc_userData.Root.Element("Gems").Attribute("value").SetValue(_GemsBalance.ToString());

                // SetSpentGems commits by default, so the user document is written here and again
                // below.
                SetSpentGems(GetSpentGems() + gemsCount);

                if(instance.levelmode == LevelMode.Cage)
                {
                    // Cage-mode spending is keyed by the server date as "yyyy-MM-dd". A day with
                    // no record leaves that spending unrecorded.
                    CageModeLevelData cageLevelData = instance.GetCageModeLeveldata(Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd"));
                    if (cageLevelData != null)
                    {
                        cageLevelData.TotalSpentGems += gemsCount;
                        instance.UpdateCageModeXmlData(cageLevelData);
                    }
                }
                else
                {
                    // Outside Cage mode, the spend is added to the level in CurrentLevel. The last
                    // argument chooses special-episode data only when an episode screen is open
                    // and its episode is special.
                    LevelData LevelDetails = instance.GetLevelData(CurrentLevel);
                    LevelDetails.TotalSpentGems += gemsCount;
                    instance.UpdateLevelData(LevelDetails, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
                }
                SessionManager.Instance.UpdateTotalSpentGems(gemsCount);

                instance.CommitUserDataXML();
            }

            // Uses UpdateUserProfileData rather than the gold update used by AddGems, and passes
            // no callback.
            if (Constants.AWSSync && shouldUpdateAWS)
            {
                DataBaseManager.Instance.EnableCommonSync(true, DefaultThresoldTime);
                DataBaseManager.Instance.UpdateUserProfileData(true);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the balance outright without touching any tally or the remote sync. With doSaveXML
    /// false the XML is edited but not committed.
    /// </summary>
    public static void ResetGems(int gemsCount, bool doSaveXML = true)
    {
        _GemsBalance = gemsCount;

        if (OnGemsUpdated != null)
        {
            OnGemsUpdated(_GemsBalance, 0);
        }

        if (instance.xdoc_userData.Root.Element("Gems") != null)
        {
            instance.xdoc_userData.Root.Element("Gems").Attribute("value").SetValue(_GemsBalance.ToString());

            if (doSaveXML)
                instance.CommitUserDataXML();
        }
    }

    /// <summary>
    /// Sends the current balance to listeners again without changing it, so a listener that
    /// subscribed later can catch up.
    /// </summary>
    public static void UpdateGemsBalance()
    {
        if (OnGemsUpdated != null)
        {
            OnGemsUpdated(_GemsBalance, 0);
        }
    }


    /// <summary>
    /// Gold version of AddGems with the same steps: add to the balance, notify with 0.5f for
    /// "Purchased" and 0 for other types, update the Purchased or Free tally, then write and commit
    /// the Gold element.
    /// </summary>
    public static void AddCurrency(int currencyCount, bool shouldUpdateAWS = true, string goldType = "Purchased")
    {
        _CurrencyBalance += currencyCount;


        if (OnCurrencyUpdated != null)
        {
            if (goldType == "Purchased")
            {
                OnCurrencyUpdated(_CurrencyBalance, 0.5f);
            }
            else
            {
                OnCurrencyUpdated(_CurrencyBalance, 0);
            }
        }

        switch (goldType)
        {
            case "Purchased":
                SetPurchasedGold(GetPurchasedGold() + currencyCount);
                break;

            case "Free":
                SetFreeGold(GetFreeGold() + currencyCount);
                break;
        }

        // Without a Gold element the new balance is not written to XML, though the tally above has
        // already been saved.
        if (instance.xdoc_userData.Root.Element("Gold") != null)
        {
            instance.xdoc_userData.Root.Element("Gold").Attribute("value").SetValue(_CurrencyBalance.ToString());
            instance.CommitUserDataXML();
        }

        if (Constants.AWSSync && shouldUpdateAWS)
        {
            DataBaseManager.Instance.EnableCommonSync(true, DefaultThresoldTime);
            // On a successful sync, the in-app status is sent and the purchase details node is
            // updated. A failure is only logged.
            DataBaseManager.Instance.UpdateUserProfileGolds(true, (obj) =>
            {
                if (obj == DataBaseManager.RequestStatus.Success)
                {
                    // Send to inapp status to server 
                    InAppDataManager.Instance.SendStatusToServer();
                    UserProfile.instance.UpdatePurchaseDetailsNode(1);
                }
                else
                {
                    Debug.LogError("Add Currency Exception");
                }
            });
        }
    }

    /// <summary>
    /// Gold version of DeductGems: false and no change when gold is short; otherwise the spent
    /// tally, the level or Cage-day TotalSpentCoin and the session coin total all go up.
    /// </summary>
    public static bool DeductCurrency(int currencyCount, bool shouldUpdateAWS = true)
    {
        if (_CurrencyBalance >= currencyCount)
        {
            _CurrencyBalance -= currencyCount;

            if (OnCurrencyUpdated != null)
            {
                OnCurrencyUpdated(_CurrencyBalance, 0);
            }

            if (instance.xdoc_userData.Root.Element("Gold") != null)
            {
                instance.xdoc_userData.Root.Element("Gold").Attribute("value").SetValue(_CurrencyBalance.ToString());

                SetSpentGold(GetSpentGold() + currencyCount);

                // Cage mode records the spend against today's server-date entry rather than
                // against a level number.
                if (instance.levelmode == LevelMode.Cage)
                {
                    CageModeLevelData cageLevelData = instance.GetCageModeLeveldata(Singleton<IpAddressManager>.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd"));
                    if (cageLevelData != null)
                    {
                        cageLevelData.TotalSpentCoin += currencyCount;
                        instance.UpdateCageModeXmlData(cageLevelData);
                    }
                }
                else
                {
                    // The level record is read, changed and written back through UpdateLevelData,
                    // the same path DeductGems uses.
                    LevelData LevelDetails = instance.GetLevelData(CurrentLevel);
                    LevelDetails.TotalSpentCoin += currencyCount;
                    instance.UpdateLevelData(LevelDetails, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
                }
                SessionManager.Instance.UpdateTotalSpentCoins(currencyCount);

                instance.CommitUserDataXML();
            }

            if (Constants.AWSSync && shouldUpdateAWS)
            {
                DataBaseManager.Instance.EnableCommonSync(true, DefaultThresoldTime);
                DataBaseManager.Instance.UpdateUserProfileData(true);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the gold balance outright and notifies listeners. Tallies are untouched and nothing is
    /// synced remotely.
    /// </summary>
    public static void ResetCurrency(int currencyCount, bool doSaveXML = true)
    {
        _CurrencyBalance = currencyCount;
        if (OnCurrencyUpdated != null)
        {
            OnCurrencyUpdated(_CurrencyBalance, 0);
        }

        if (instance.xdoc_userData.Root.Element("Gold") != null)
        {
            instance.xdoc_userData.Root.Element("Gold").Attribute("value").SetValue(_CurrencyBalance.ToString());

            if(doSaveXML)
                instance.CommitUserDataXML();
        }

    }

    /// <summary>
    /// Sends the current gold balance to listeners again without changing it.
    /// </summary>
    public static void UpdateCurrencyBalance()
    {
        if (OnCurrencyUpdated != null)
        {
            OnCurrencyUpdated(_CurrencyBalance, 0);
        }
    }

}
