/*
 * Maps level numbers to difficulty ratings kept in a ScriptableObject asset, where each entry
 * pairs a comma-separated string of level numbers with one difficulty. GetLevelDifficulty scans
 * entries in list order and returns the first one that lists the level. If none does, it returns
 * MediumPlus. GetEpisodeDifficulty picks the MediumPlus and Hard levels that fall inside one
 * episode's level range. The static instance is set by the first Awake.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
[CreateAssetMenu(fileName="LevelDifficulties",menuName ="GPScriptables/LevelDifficulties",order = 2)]
public class LevelDifficulties : ScriptableObject
{
    public List<LevelDifficultiesData> levelDifficultiesData;
}
 [Serializable]
public class LevelDifficultiesData
{
    /// <summary>
    /// Comma-separated level numbers such as "3,7,12"; each piece goes through int.Parse, so any
    /// non-numeric piece throws while a lookup runs.
    /// </summary>
    public string Levels;
    public LevelDifficulty levelDifficulty;
    public LevelDifficultiesData(string _levelNos, LevelDifficulty _levelDifficulty)
    {
     Levels   = _levelNos;
    levelDifficulty = _levelDifficulty;
    }

 }

public class LevelDifficultiesGetter : MonoBehaviour
{
    public LevelDifficulties levelDifficultiesInfo;
    public static LevelDifficultiesGetter instance;
    private void Awake()
    {
        // The first instance to wake keeps the static reference; later copies stay active but are
        // never returned by it.
        if (LevelDifficultiesGetter.instance == null)
        {
            LevelDifficultiesGetter.instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {

    }
    public LevelDifficulty GetLevelDifficulty(int levelNo)
    {
        foreach (LevelDifficultiesData l in levelDifficultiesInfo.levelDifficultiesData)
        {
            var levelsValues = l.Levels.Split(',').Select(int.Parse).ToList().ToArray();
            List<int> LevelNosList = levelsValues.ToList();
            foreach(int a in LevelNosList)
            {
                if(a == levelNo)
                {
                    return l.levelDifficulty;
                }
            }

        }
        // Levels that no entry lists fall back to MediumPlus.
        return LevelDifficulty.MediumPlus;
    }

    public List<LevelDifficultiesData> GetEpisodeDifficulty(int EpisodeNumber)
    {
        // Episodes are one-based blocks of EpisodeTotalLevels levels; if that were 20, episode 3
        // would give start 41 and end 60.
        int EpStartLevel = ((EpisodeNumber - 1) * UserProfile.EpisodeTotalLevels) + 1;
        int EpEndLevel = EpisodeNumber * UserProfile.EpisodeTotalLevels;
        List<LevelDifficultiesData> EpisodeDifficulty = new List<LevelDifficultiesData>();
        foreach (LevelDifficultiesData l in levelDifficultiesInfo.levelDifficultiesData)
        {
            if (l.levelDifficulty == LevelDifficulty.MediumPlus || l.levelDifficulty == LevelDifficulty.Hard)
            {
                var levelsValues = l.Levels.Split(',').Select(int.Parse).ToList().ToArray();
                List<int> LevelNosList = levelsValues.ToList();
                foreach (int a in LevelNosList)
                {
                    if (a >= EpStartLevel && a <= EpEndLevel)
                    {
                        // Each matching level becomes its own entry with a one-number Levels
                        // string, so a level listed in two qualifying entries appears twice.
                        EpisodeDifficulty.Add(new LevelDifficultiesData(a.ToString(),l.levelDifficulty));
                    }
                }
            }
        }
        return EpisodeDifficulty;
    }

}
