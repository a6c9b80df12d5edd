/*
 * Editor tool that finds XML level files under a root folder, groups them by the level number in
 * their file names, and copies a fixed set of elements from the file named "Level-N" into every
 * other file of that group, saving each one. A run goes from OnStartButtonPressed through
 * ValidateData to the ScanAllXML coroutine, which hands off to ScanAllData, ProcessCompare,
 * CompareLevel and AddOrCopyElements. Coroutine waits spread the work over frames, progress goes
 * to LogReporter, and the path and level range persist in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using UnityEngine.UI;
using System.Text.RegularExpressions;


public class LevelDetail
{
    public string fileName;
    public XDocument fileContent;
    public int levelNo;
    /// <summary>
    /// Set once the file's level group has been handled, so ScanAllData skips the group's other
    /// members.
    /// </summary>
    public bool isCompared;
    public string filePath;
    public LevelDetail(string _fileName, int _levelNo, XDocument _fileContent, bool _isCompared)
    {
        this.fileName = _fileName; this.fileContent = _fileContent; this.levelNo = _levelNo; this.isCompared = _isCompared;
    }
}
public class ElementData
{
    /// <summary>
    /// Pairs an element name with the element read from the source level; the element is null when
    /// the source lacks it.
    /// </summary>
    public XElement xDocElement; public string ElementName = "";
    public ElementData(string _ElementName, XElement _xDocElement)
    {
        this.ElementName = _ElementName; this.xDocElement = _xDocElement;
    }
}
public class LevelComparer : MonoBehaviour
{
    public InputField RootPathContent, StartLevelRange, EndLevelRange;
    string RootPath = "";
    int startLevel = 1, endLevel = 1;
    List<LevelDetail> AllLevelsDetail = new List<LevelDetail>();
    List<int> ComparedLevel = new List<int>();
    

    // Start is called before the first frame update
    void Start()
    {
        RootPath = Application.persistentDataPath;
        // The path box shows the saved path, but RootPath stays the data path until ValidateData
        // reads the box.
        string TempPath = PlayerPrefs.GetString("PathStored", RootPath);
        this.startLevel = PlayerPrefs.GetInt("startLevel", 1);
        this.endLevel = PlayerPrefs.GetInt("endLevel", 1);
        RootPathContent.text = TempPath;
        StartLevelRange.text = startLevel.ToString();
        EndLevelRange.text = endLevel.ToString();
    }

    void ValidateData()
    {
        this.RootPath = RootPathContent.text.ToString();
        // TryParseInt returns 0, not 1, for text that is not a number, because Int32.TryParse sets
        // its output to 0 on failure.
        this.startLevel = TryParseInt(StartLevelRange.text.ToString());
        this.endLevel = TryParseInt(EndLevelRange.text.ToString());
        PlayerPrefs.SetString("PathStored", RootPath); PlayerPrefs.SetInt("startLevel", this.startLevel); PlayerPrefs.SetInt("endLevel", this.endLevel);
    }
    IEnumerator ScanAllXML()
    {
        AllLevelsDetail.Clear();
        AllLevelsDetail = new List<LevelDetail>();
        // If the folder is missing, the run ends with nothing logged.
        if (Directory.Exists(RootPath))
        {
            LogReporter.instance.LogReport("Started", "Scannning Started", LogLevel.COMMOM);
            foreach (var levelFile in Directory.GetFiles(RootPath, "*.xml", SearchOption.AllDirectories))
            {
                string fileName = Path.GetFileNameWithoutExtension(levelFile);
                XDocument xDoc = null;
                // Waiting per file spreads a large folder over many frames.
                yield return new WaitForSeconds(0.01f);

                int levelNo = GetLevelNo(fileName);
                if (levelNo >= this.startLevel && levelNo <= this.endLevel)
                {
                    // Files that fail to parse, or whose names have no digits and so give level 0,
                    // are skipped.
                    if (TryParseXml(File.ReadAllText(levelFile), out xDoc) && levelNo > 0)
                    {
                        LevelDetail levelDetail = new LevelDetail(fileName, levelNo, xDoc, false);
                        levelDetail.filePath = levelFile;
                        if (!AllLevelsDetail.Contains(levelDetail))
                        {
                            AllLevelsDetail.Add(levelDetail);
                        }
                    }
                }
            }
            LogReporter.instance.LogReport("Done", "Scanning Completed", LogLevel.COMMOM);
            StartCoroutine(ScanAllData());
        }
        
        
    }

    IEnumerator ScanAllData()
    {
        LogReporter.instance.LogReport("Started", "Level Update Operation Started.", LogLevel.COMMOM);
        if (AllLevelsDetail.Count < 1)
        {
            LogReporter.instance.LogReport("FAIL", "No Files Found..", LogLevel.FAILURE);
        }
        else
        {
            foreach (var levelDetailData in AllLevelsDetail)
            {
                // Groups already handled are skipped, and only level numbers with two or more
                // files are compared.
                if (!levelDetailData.isCompared)
                {
                    List<LevelDetail> sameLevelXMLs = GetAllLevelDetailByLevelNo(levelDetailData.levelNo);
                    if (sameLevelXMLs.Count > 1)
                    {
                        yield return new WaitForSeconds(0.1f);
                        ProcessCompare(sameLevelXMLs);
                    }
                }
            }
            yield return new WaitForSeconds(1f);
            // This is logged after one second whether or not the CompareLevel coroutines started
            // above have finished.
            LogReporter.instance.LogReport("Success", "Operation completed successfully.", LogLevel.COMMOM);
        }
    }

    void ProcessCompare(List<LevelDetail> levelDetailData)
    {
        int LevelNo = levelDetailData.ElementAt(0).levelNo;
        foreach (LevelDetail tempLevel in levelDetailData)
        {
            // The whole group is marked first, so a group without a source file is not revisited
            // either.
            if (AllLevelsDetail.Contains(tempLevel))
            {
                AllLevelsDetail[AllLevelsDetail.IndexOf(tempLevel)].isCompared = true;
            }
        }

        // The source is the file named exactly "Level-N", for example "Level-7" for group 7. With
        // none, the group is left as it is; with several, the first in scan order is used and the
        // rest become targets.
        LevelDetail levelToCopyFrom = levelDetailData.Where(level => level.fileName == ("Level-" + LevelNo.ToString())).FirstOrDefault();
        if (levelToCopyFrom == null)
            return;
        if (levelDetailData.Contains(levelToCopyFrom))
        {
            // The group list is a fresh FindAll result, so removing the source here leaves
            // AllLevelsDetail intact.
            levelDetailData.Remove(levelToCopyFrom);
        }
        StartCoroutine(CompareLevel(levelToCopyFrom, levelDetailData));

    }
    IEnumerator CompareLevel(LevelDetail mainLevel, List<LevelDetail> levelDetailData)
    {

        List<ElementData> comparingElements = new List<ElementData>();
        // Twelve fixed elements are taken from the source root; a missing one is held as null and
        // skipped when copying.
        comparingElements.Add(new ElementData("Block", mainLevel.fileContent.Root.Element("Block")));
        comparingElements.Add(new ElementData("Candy", mainLevel.fileContent.Root.Element("Candy")));
        comparingElements.Add(new ElementData("NoOfMoves", mainLevel.fileContent.Root.Element("NoOfMoves")));
        comparingElements.Add(new ElementData("FromTop", mainLevel.fileContent.Root.Element("FromTop")));
        comparingElements.Add(new ElementData("Star", mainLevel.fileContent.Root.Element("Star")));
        comparingElements.Add(new ElementData("Objectives", mainLevel.fileContent.Root.Element("Objectives")));
        comparingElements.Add(new ElementData("BossAttackInterval", mainLevel.fileContent.Root.Element("BossAttackInterval")));
        comparingElements.Add(new ElementData("boss1HealthCount", mainLevel.fileContent.Root.Element("boss1HealthCount")));
        comparingElements.Add(new ElementData("boss2HealthCount", mainLevel.fileContent.Root.Element("boss2HealthCount")));
        comparingElements.Add(new ElementData("boss3HealthCount", mainLevel.fileContent.Root.Element("boss3HealthCount")));
        comparingElements.Add(new ElementData("ColorToDisplay", mainLevel.fileContent.Root.Element("ColorToDisplay")));
        comparingElements.Add(new ElementData("NoOfColors", mainLevel.fileContent.Root.Element("NoOfColors")));

        foreach (LevelDetail otherLevelDetail in levelDetailData)
        {
            // Pauses 0.2 seconds before each target file is written.
            yield return new WaitForSeconds(0.2f);
            AddOrCopyElements(otherLevelDetail.levelNo, comparingElements, otherLevelDetail);
        }
    }

    void AddOrCopyElements(int LevelNo, List<ElementData> copyingElement, LevelDetail levelDetail)
    {
        foreach (ElementData tempElementData in copyingElement)
        {
            XElement element = tempElementData.xDocElement;
            if (element != null)
            {
                // Only the first child with the element's name is replaced.
                XElement processingElement = levelDetail.fileContent.Root.Element(element.Name);
                if (processingElement != null)
                {
                    // The source element still belongs to the source document, so LINQ to XML
                    // inserts a copy and the source tree stays unchanged.
                    levelDetail.fileContent.Root.Element(element.Name).ReplaceWith(element);
                }
                else
                {
                    levelDetail.fileContent.Root.Add(element);

                    LogReporter.instance.LogReport(levelDetail.fileName, element.Name + " => Not found and added ", LogLevel.SUCCESS);
                }
                // Saves after every element, back to the file it was read from.
                levelDetail.fileContent.Save(levelDetail.filePath);
            }
        }
        // Logged once per target, after all elements have been processed.
        LogReporter.instance.LogReport("Level-" + LevelNo, " Updated successfully..", LogLevel.COMMOM);
    }

    public void OnStartButtonPressed()
    {
        LogReporter.instance.OnClearButtonPressed();
        ValidateData();
        // ValidateData must run first so the scan sees the typed path and range.
        StartCoroutine(ScanAllXML());
    }



    public void OpenEditor()
    {
        // The scene must be listed in the build settings for this to load.
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameEditor");
    }


    List<LevelDetail> GetAllLevelDetailByLevelNo(int levelNo)
    {
        List<LevelDetail> ReturnVal = new List<LevelDetail>();
        ReturnVal = AllLevelsDetail.FindAll(item => item.levelNo == levelNo);
        return ReturnVal;
    }

    int GetLevelNo(string levelName)
    {
        // Uses the first run of digits: "Level-12" and "Level-12_b" both give 12, and a name
        // without digits gives 0.
        var matches = Regex.Matches(levelName, @"[0-9]+");
        int levelNo = 0;
        foreach (var match in matches)
        {
            Int32.TryParse(match.ToString(), out levelNo);
            break;
        }
        return levelNo;
    }
    int TryParseInt(string val)
    {
        int result = 1;
        Int32.TryParse(val, out result);
        return result;
    }
    public void OnCloseButtonPressed()
    {
        Application.Quit();
    }

    bool TryParseXml(string xmlString, out XDocument res)
    {
        try
        {
            // DTDs are ignored and no resolver is set, so external references are not fetched. Any
            // parse error returns false with res set to null.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(new StringReader(xmlString), settings))
            {
                res = XDocument.Load(reader);
            }
            return true;
        }
        catch { res = null; return false; }
    }
}
