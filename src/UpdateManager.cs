/*
 * Tracks how many levels the server reports for the current app version and turns every full 20
 * levels beyond the static episodes into a runtime episode to fetch. Episodes are handled in
 * order: StartNewEpisodeDownload walks them and stops at the first one whose XML is missing,
 * asking DataBaseManager to fetch it. The OnEpisodeXMLDownloaded event brings control back to
 * OnXmlDownloadComplete, which re-checks that episode. Once all of its level files exist,
 * ParseXMLDataToList records the episode's details, tips and last level, then resumes the walk
 * from the next episode. PlayerPrefs keys per app version and per episode, plus the downloadingXML
 * and callAfterDownloadDone flags, carry the state between these calls.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LannoLin.Controllers;

using Random = UnityEngine.Random;

public class UpdateManager : Singleton<UpdateManager>
{
    public int NewEpisodeNumberToAdd;
    // Each episode corresponds to Episode-{EpisodeNumber}.xml containing EpisodeDetails
    string Episode_XML_Name = "Episode-";

    // All episode details are downloaded here
    public List<RuntimeEpisodeDetails> EpisodeDetails = new List<RuntimeEpisodeDetails>();

    // All loading tips are stored here
    public List<TipData> LevelHintDetails = new List<TipData>();

    /// <summary>
    /// Holds the loaded episode document between loading and parsing. It is set back to null after
    /// each use, so an episode whose file is absent is not parsed from the previous episode's
    /// document.
    /// </summary>
    private XDocument xdoc_EpisodeXML;

    /// <summary>
    /// Set true whenever a request goes to DataBaseManager and cleared in OnXmlDownloadComplete.
    /// While it is true, CheckForNewEpisode defers its check instead of starting a new walk.
    /// </summary>
    private bool downloadingXML = false;

    /// <summary>
    /// Set when a new level count arrives during a download. CheckAndCallDataParse consumes it to
    /// rerun CheckForRuntimeEpisodes.
    /// </summary>
    private bool callAfterDownloadDone = false;
    // Directory name into which the xmls are downloaded
    public string DirectoryName = "EpisodeLevels";

    // Use this for initialization
    private void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so download callbacks reach this instance only
        // while it is enabled.
        DataBaseManager.OnEpisodeXMLDownloaded += OnXmlDownloadComplete;
    }

    // Use this for initialization
    void Start()
    {
        // The default name is overwritten with the string UserProfile returns for this key before
        // any episode check runs.
        DirectoryName = UserProfile.instance.GetEncryptedString("Episodelevels");
        AddEpisodeDataIfAvailable();
    }

    /// <summary>
    /// NewLevels is a total level count, and the stored count for this version only grows. For
    /// example, with 5 static episodes and 140 levels, 140 - 100 = 40 gives 2 runtime episodes.
    /// With 130 levels, integer division gives 30 / 20 = 1, dropping the partial episode.
    /// </summary>
    public void CheckForNewEpisode(int NewLevels)
    {
        if (NewLevels > 0)
        {
            if (PlayerPrefs.GetInt("LevelUpdateForVersion_" + UserProfile.instance.AppVersion, 0) < NewLevels)
            {
                PlayerPrefs.SetInt("LevelUpdateForVersion_" + UserProfile.instance.AppVersion, NewLevels);
            }
            // During a download only RuntimeEpisodes is updated, and the full check reruns after
            // the pending episode is handled.
            if (downloadingXML)
            {
                callAfterDownloadDone = true;
                int NewLevelsToDownload = NewLevels - UserProfile.instance.staticEpisodes * 20;
                if (NewLevelsToDownload > 0)
                {
                    UserProfile.instance.RuntimeEpisodes = NewLevelsToDownload / 20;
                }
            }
            else
            {
                CheckForRuntimeEpisodes();
            }
        }
    }

    /// <summary>
    /// On start, the walk resumes only if the count saved for this version exceeds the known total
    /// of levels.
    /// </summary>
    void AddEpisodeDataIfAvailable()
    {
        int NewLevels = PlayerPrefs.GetInt("LevelUpdateForVersion_" + UserProfile.instance.AppVersion, 0);
        if (NewLevels > UserProfile.TotalLevels)
        {
            CheckForRuntimeEpisodes();
        }
    }

    void CheckForRuntimeEpisodes()
    {
        // Zero means no level update was recorded for this app version. If the saved count does
        // not exceed the static levels, RuntimeEpisodes keeps its current value.
        if (PlayerPrefs.GetInt("LevelUpdateForVersion_" + UserProfile.instance.AppVersion, 0) != 0)
        {
            int TotalLevelsDownloaded = PlayerPrefs.GetInt("LevelUpdateForVersion_" + UserProfile.instance.AppVersion, 0);
            int TotalLevelsToDownload = TotalLevelsDownloaded - UserProfile.instance.staticEpisodes * 20;
            if (TotalLevelsToDownload > 0)
            {
                UserProfile.instance.RuntimeEpisodes = TotalLevelsToDownload / 20;
            }
            StartNewEpisodeDownload(UserProfile.instance.staticEpisodes);
        }
    }

    /// <summary>
    /// Episodes up to LastAvailableEpisode are skipped. Each call sends at most one request and
    /// then breaks, because the download callback continues the walk.
    /// </summary>
    void StartNewEpisodeDownload(int LastAvailableEpisode)
    {
        // Iterate through all episodes after the last available one up to the last runtime episode
        for (int i = LastAvailableEpisode + 1; i <= UserProfile.instance.staticEpisodes + UserProfile.instance.RuntimeEpisodes; i++)
        {
            // If we haven't downloaded episode runtime episode xmls
            if (PlayerPrefs.GetInt("RuntimeEpisode_" + i + "_xmlDownloaded", 0) == 0)
            {
                // Debug builds fetch from the folder name ending in "-test".
                if (Debug.isDebugBuild)
                {
                    DataBaseManager.Instance.GetEpisodesTotalXML("icp-episode-" + i + "-xmls-test");
                }
                else
                {
                    DataBaseManager.Instance.GetEpisodesTotalXML("icp-episode-" + i + "-xmls");
                }
                downloadingXML = true;
                break;
            }

            // If we get data pack for episode from XML file but don't have basic episode details handy
            bool temp = true;
            // Episodes already present in EpisodeDetails are not reloaded.
            if (EpisodeDetails != null && EpisodeDetails.Count > 0 && EpisodeDetails.Find(o => o.EpisodeNumber == i) != null)
            {
                temp = false;
            }
            if (temp)
            {
                if (UserProfile.instance.CheckIfLevelExists(Episode_XML_Name + i, true))
                {
                    // The stored file name is the encrypted form of "Episode-N.xml" with '/'
                    // swapped for '#', since a '/' would read as a directory separator.
                    string xempEpisodeDownloadedTime = DataEncryptor.Encrypt(Episode_XML_Name + i + ".xml").Replace('/', '#');
                    xdoc_EpisodeXML = XMLParser.ParseXML(xempEpisodeDownloadedTime, XMLParser.FileLocation.PersistantResource, true, true);
                }

                if (xdoc_EpisodeXML != null)
                {
                    ParseXMLDataToList(xdoc_EpisodeXML, i);
                }
                else
                {
                    if (Debug.isDebugBuild)
                    {
                        DataBaseManager.Instance.GetEpisodesTotalXML("icp-episode-" + i + "-xmls-test");
                    }
                    else
                    {
                        DataBaseManager.Instance.GetEpisodesTotalXML("icp-episode-" + i + "-xmls");
                    }
                    downloadingXML = true;
                    break;
                }
                xdoc_EpisodeXML = null;
            }
        }
    }
    /// <summary>
    /// The episode number is the third '-'-separated part of the name. For example,
    /// "icp-episode-7-xmls" gives 7. If that part is not a number, TryParse leaves 0 and nothing
    /// further happens.
    /// </summary>
    void OnXmlDownloadComplete(string episodeName, string xmlName)
    {
        int EpisodeNumber = 0;
        int.TryParse(episodeName.Split('-')[2], out EpisodeNumber);
        // Cleared before any re-check, so a new request made below sets it again.
        downloadingXML = false;
        if (EpisodeNumber != 0)
        {
            // For an episode not yet parsed, the flag is cleared, not set, so the episode is
            // re-checked; it becomes 1 only after ParseXMLDataToList has all level files.
            if (EpisodeDetails == null || EpisodeDetails.Find(o => o.EpisodeNumber == EpisodeNumber) == null)
            {
                PlayerPrefs.SetInt("RuntimeEpisode_" + EpisodeNumber + "_xmlDownloaded", 0);
            }
            CheckAndCallDataParse(EpisodeNumber);
        }

    }

    /// <summary>
    /// Does the same work as one iteration of the StartNewEpisodeDownload loop, for the episode
    /// just downloaded. When that episode is already recorded, it instead reruns the full check if
    /// a new level count arrived meanwhile.
    /// </summary>
    void CheckAndCallDataParse(int i)
    {
        // If we get data pack for episode from XML file but don't have basic episode details handy
        bool temp = true;
        if (EpisodeDetails != null && EpisodeDetails.Count > 0 && EpisodeDetails.Find(o => o.EpisodeNumber == i) != null)
        {
            temp = false;
        }
        if (temp)
        {
            if (UserProfile.instance.CheckIfLevelExists(Episode_XML_Name + i, true))
            {
                string xempEpisodeDownloadedTime = DataEncryptor.Encrypt(Episode_XML_Name + i + ".xml").Replace('/', '#');
                xdoc_EpisodeXML = XMLParser.ParseXML(xempEpisodeDownloadedTime, XMLParser.FileLocation.PersistantResource, true, true);
            }

            if (xdoc_EpisodeXML != null)
            {
                ParseXMLDataToList(xdoc_EpisodeXML, i);
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    DataBaseManager.Instance.GetEpisodesTotalXML("icp-episode-" + i + "-xmls-test");
                }
                else
                {
                    DataBaseManager.Instance.GetEpisodesTotalXML("icp-episode-" + i + "-xmls");
                }
                downloadingXML = true;
            }
            xdoc_EpisodeXML = null;
        }
        else if (callAfterDownloadDone)
        {
            callAfterDownloadDone = false;
            CheckForRuntimeEpisodes();
        }

    }


    /// <summary>
    /// TotalLevels is read first because the level-file check needs it. If any level file is
    /// missing, nothing is recorded, and the requests sent for the missing files lead back here
    /// through the callback. int.Parse throws if a value attribute is not a number.
    /// </summary>
    void ParseXMLDataToList(XDocument xdoc, int EpisodeNumber)
    {
        XElement root = xdoc.Root;
        int TotalLevelsInEpisode = int.Parse(xdoc.Root.Element("TotalLevels").Attribute("value").Value);

        if (CheckForAllAvailableXML(EpisodeNumber, TotalLevelsInEpisode))
        {
            RuntimeEpisodeDetails temp = new RuntimeEpisodeDetails();
            temp.TotalLevels = TotalLevelsInEpisode;
            temp.EpisodeNumber = int.Parse(root.Element("EpisodeNumber").Attribute("value").Value);
            temp.EpisodeName = root.Element("EpisodeName").Attribute("value").Value;

            RuntimeEpisodeDetails.UnlockReward RR = new RuntimeEpisodeDetails.UnlockReward();
            RR.RewardId = root.Element("UnlockReward").Attribute("id").Value;
            RR.RewardCount = root.Element("UnlockReward").Attribute("count").Value;
            temp.EpisodeCompleteReward = RR;

            root.Element("LevelSymbols").Elements("symbol").ToList().ForEach(o =>
            {
                // Each symbol's id is cast to LevelSymbol, and its value attribute is passed along
                // with "0".
                temp.levelsymbols.Add(new LevelSymbolData(o.Attribute("value").Value, (LevelSymbol)int.Parse(o.Attribute("id").Value), "0"));
            });

            root.Element("LoadingTip").Elements("Tip").ToList().ForEach(o => {
                temp.HintDetails.Add(new RuntimeEpisodeDetails.LoadingTip(int.Parse(o.Attribute("id").Value), o.Attribute("levels").Value));
            });

            temp.IsDone = true;
            AddHintData(temp.HintDetails);

            // If EpisodeDetails[] contain the new episode add it else update
            int idx = EpisodeDetails.FindIndex(o => o.EpisodeNumber == temp.EpisodeNumber);
            // A re-parsed episode replaces its earlier entry instead of being added twice.
            if (idx == -1)
            {
                EpisodeDetails.Add(temp);
            }
            else
            {
                EpisodeDetails[idx] = temp;
            }

            // This is the only place the downloaded flag becomes 1, after every level file was
            // found.
            PlayerPrefs.SetInt("RuntimeEpisode_" + EpisodeNumber + "_xmlDownloaded", 1);

            UpdateEpisodeLastLevelDetails(EpisodeNumber);

            // InGameEpisodes only ever increases.
            if (UserProfile.instance.InGameEpisodes < EpisodeNumber)
            {
                UserProfile.instance.InGameEpisodes = EpisodeNumber;
            }

            // Continues the walk with the episodes after this one.
            StartNewEpisodeDownload(EpisodeNumber);

            GameObject temp1 = StackManager.Instance.PeekScreen();
            // The episode screen is refreshed only when it is on top and idle: no intro animation
            // and no pending level unlock, episode unlock or boost screen. Restarting the named
            // StateManager coroutine redraws it with the new episode.
            if (temp1 != null && temp1.name == "EpisodeScreen" && EpisodeScreenManager.instance != null && !EpisodeScreenManager.IntroAnimationRunning && !EpisodeScreenManager.instance.EpisodeData._unlockLevel && !EpisodeScreenManager.instance.EpisodeData._unlockEpisode && !EpisodeScreenManager.instance.EpisodeData._callBoostScreen)
            {
                EpisodeScreenManager.instance.StopCoroutine("StateManager");
                EpisodeScreenManager.instance.StartCoroutine("StateManager");
            }
        }
    }

    // Check if all XMLs for the given episode of the xml are present
    // An episode has to be completed sequentially to play
    bool CheckForAllAvailableXML(int EpisodeNumber, int TotalLevelsInEpisode)
    {
        bool AllLevelsAvaialable = true;
        // Computes the first level number as if every earlier episode had the same level count.
        // For example, episode 6 with 20 levels gives 120 - 19 = 101, and the loop checks levels
        // 101 to 120.
        int TempLevelNumber = EpisodeNumber * TotalLevelsInEpisode - (TotalLevelsInEpisode - 1);
        for (int i = TempLevelNumber; i <= TempLevelNumber + (TotalLevelsInEpisode - 1); i++)
        {
            if (!UserProfile.instance.CheckIfLevelExists("Level-" + i, true))
            {
                AllLevelsAvaialable = false;
                // The loop does not stop at the first gap, so every missing level file is
                // requested in one pass. Offline, nothing is requested and false is returned.
                if (UserProfile.instance.isInternetAvailable())
                {
                    if (Debug.isDebugBuild)
                    {
                        DataBaseManager.Instance.DownloadEpisodeXML("icp-episode-" + EpisodeNumber + "-xmls-test", "Level-" + i + ".xml");
                    }
                    else
                    {
                        DataBaseManager.Instance.DownloadEpisodeXML("icp-episode-" + EpisodeNumber + "-xmls", "Level-" + i + ".xml");
                    }
                    downloadingXML = true;
                }
            }
        }

        return AllLevelsAvaialable;
    }

    /// <summary>
    /// The new episode's last level is the previous episode's last level plus its own level count.
    /// For example, 100 + 20 = 120, which also becomes the total level count.
    /// </summary>
    void UpdateEpisodeLastLevelDetails(int EpisodeNumberToCheck)
    {
        if (UserProfile.instance.AllEpisodeLastLevelDetails.Find(o => o._episodeNumber == EpisodeNumberToCheck) == null)
        {
            RuntimeEpisodeDetails temp = EpisodeDetails.Find(o => o.EpisodeNumber == EpisodeNumberToCheck);
            if (temp != null)
            {
                int LastLevelNumber = UserProfile.instance.AllEpisodeLastLevelDetails.Find(o => o._episodeNumber == EpisodeNumberToCheck - 1)._lastLevelNumber;
                LastLevelNumber += temp.TotalLevels;
                UserProfile.instance.AllEpisodeLastLevelDetails.Add(new EpisodeLevels(EpisodeNumberToCheck, temp.TotalLevels, LastLevelNumber));

                UserProfile.SetTotalLevel(LastLevelNumber);
            }
        }
        // These run even when the episode already had an entry.
        UserProfile.instance.UpdateLevelIfCompelteAll();
        UserProfile.instance.LoadLevelData();
    }

    void OnDisable()
    {
        DataBaseManager.OnEpisodeXMLDownloaded -= OnXmlDownloadComplete;
    }

    void AddHintData(List<RuntimeEpisodeDetails.LoadingTip> HintData)
    {
        if (HintData != null && HintData.Count > 0)
        {
            foreach (RuntimeEpisodeDetails.LoadingTip item in HintData)
            {
                // LevelDetails is a comma-separated list of level numbers. For example, tip 2 with
                // "3,4,5" adds the pairs (2,3), (2,4) and (2,5). Entries are appended, so each
                // parse of an episode adds its tips again.
                List<int> TempLevelDetails = item.LevelDetails.Split(',').Select(int.Parse).ToArray().ToList();

                foreach (int item2 in TempLevelDetails)
                {
                    LevelHintDetails.Add(new TipData(item.TipId, item2));
                }
            }
        }
    }
}

/// <summary>
/// Per-episode data filled by ParseXMLDataToList from the episode XML.
/// </summary>
public class RuntimeEpisodeDetails
{
    public int TotalLevels;
    public string EpisodeName;
    public UnlockReward EpisodeCompleteReward;
    public List<LevelSymbolData> levelsymbols = new List<LevelSymbolData>();
    /// <summary>
    /// Set true once parsing of the episode completes.
    /// </summary>
    public bool IsDone;
    public int EpisodeNumber;
    public List<LoadingTip> HintDetails = new List<LoadingTip>();

    public class UnlockReward
    {
        public string RewardId;
        public string RewardCount;
    }

    public class LoadingTip
    {
        public int TipId;
        /// <summary>
        /// Comma-separated level numbers, expanded into TipData entries by AddHintData.
        /// </summary>
        public string LevelDetails;
        public LoadingTip(int _tipId, string _levelDetails)
        {
            TipId = _tipId;
            LevelDetails = _levelDetails;
        }
    }
}

/// <summary>
/// One tip paired with one level, as produced by AddHintData.
/// </summary>
public class TipData
{
    public int HintId;
    public int LevelNo;

    public TipData(int _hintId, int _levelNo)
    {
        HintId = _hintId;
        LevelNo = _levelNo;
    }
}
