/*
 * Picks which level numbers count as hard, episode by episode, and keeps them as a sorted list on
 * UserProfile, saved in PlayerPrefs as semicolon-separated numbers. Start loads the saved list,
 * then GetLevelDetails runs GetHardLevelData for every episode up to the one holding the last
 * unlocked level. GetEpisodeDetails does the same for the episode currently shown. An episode with
 * any saved hard level in its range is not recomputed. Nothing runs while GamePlayUI.withCreator
 * is set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class SetHardLevelData : MonoBehaviour {
    /// <summary>
    /// Only the first instance to wake is stored.
    /// </summary>
    public static SetHardLevelData instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start ()
    {
        if (!GamePlayUI.withCreator)
        {
            if (PlayerPrefs.GetString("GetHardLevelList", string.Empty) != string.Empty)
            {
                // Each semicolon-separated entry must parse as an int; the saved list replaces the
                // profile's list.
                UserProfile.instance.HardLevelDataFromList = PlayerPrefs.GetString("GetHardLevelList", string.Empty).Split(';').Select(int.Parse).ToArray().ToList();
            }
            GetLevelDetails();
        }
    }
    void GetLevelDetails()
    {
        if (!GamePlayUI.withCreator)
        {
            int CurrentEpisode = 1;
            // Episode holding the last unlocked level, rounding up below TotalLevels and down at
            // or above it. Example with 30 levels per episode: level 45 gives 45/30 = 1 plus 1 for
            // the remainder, so episode 2, and level 60 gives exactly 2.
            if (UserProfile.LastUnlokedLevel < UserProfile.TotalLevels)
            {
                int FetchLevel = UserProfile.LastUnlokedLevel % UserProfile.EpisodeTotalLevels == 0 ? 0 : 1;
                CurrentEpisode = UserProfile.LastUnlokedLevel / UserProfile.EpisodeTotalLevels + FetchLevel;
            }
            else
            {
                CurrentEpisode = UserProfile.LastUnlokedLevel / UserProfile.EpisodeTotalLevels;
            }
            
            // Episodes are numbered from 1.
            for (int i = 0; i < CurrentEpisode; i++)
            {
                GetHardLevelData(i + 1);
            }  
        }
    }

    void GetHardLevelData(int Current_EpidoseNo)
    {
        bool IsAdd = false;
        // Inclusive level range of the episode. Example with 30 levels per episode: episode 2
        // covers 31 to 60.
        int StartLevel = (Current_EpidoseNo - 1) * UserProfile.EpisodeTotalLevels + 1;
        int EndLevel = Current_EpidoseNo * UserProfile.EpisodeTotalLevels;
        List<int> allevels = UserProfile.instance.HardLevelDataFromList.FindAll((int f) => { return (f >= StartLevel && f <= EndLevel); });
        if (allevels.Count < 1)
        {
            List<LevelDifficultiesData> episodeData = LevelDifficultiesGetter.instance.GetEpisodeDifficulty(Current_EpidoseNo);
            // Levels are strings, sorted by numeric value so "9" comes before "10".
            episodeData = episodeData.OrderBy((LevelDifficultiesData d) => int.Parse(d.Levels)).ToList();
            int LastHardLevel = 0;
            // The list is sorted at the end of each call, so its last entry is the highest hard
            // level chosen so far, possibly from an earlier episode.
            if (UserProfile.instance.HardLevelDataFromList.Count > 0)
            {
                LastHardLevel = UserProfile.instance.HardLevelDataFromList[UserProfile.instance.HardLevelDataFromList.Count - 1];
            }
            // Gap limit of 10 for episode 2 and 7 from episode 3 on; episode 1 does not use it.
            int Differece = 7;
            if (Current_EpidoseNo < 3)
            {
                Differece = 10;
            }
            if (episodeData.Count > 0)
            {
                for (int x = 0; x < episodeData.Count; x++)
                {
                    // After episode 1, any level more than 3 past the last hard level is a
                    // candidate. If it is within the gap limit and not Hard, a Hard level at x+1
                    // or x+2 within the limit is taken instead; otherwise the candidate itself is
                    // taken. Example with limit 7 and last hard 40: 44 (not Hard) then 45 (Hard)
                    // gives 45, while a lone 48 is taken even if not Hard.
                    if (Current_EpidoseNo != 1)
                    {
                        int diff = int.Parse(episodeData[x].Levels) - LastHardLevel;
                        if (diff > 3)
                        {
                            bool IsNext = false;
                            if (diff < Differece && episodeData[x].levelDifficulty != LevelDifficulty.Hard)
                            {
                                if (episodeData.Count > x + 1)
                                {
                                    int diff1 = int.Parse(episodeData[x + 1].Levels) - LastHardLevel;
                                    if (diff1 < Differece)
                                    {
                                        if (episodeData[x + 1].levelDifficulty == LevelDifficulty.Hard)
                                        {
                                            IsNext = true;
                                            LastHardLevel = int.Parse(episodeData[x + 1].Levels);
                                            IsAdd = true;
                                            UserProfile.instance.HardLevelDataFromList.Add(int.Parse(episodeData[x + 1].Levels));
                                        }
                                        else if (episodeData.Count > x + 2)
                                        {
                                            diff1 = int.Parse(episodeData[x + 2].Levels) - LastHardLevel;
                                            if (diff1 < Differece && episodeData[x + 2].levelDifficulty == LevelDifficulty.Hard)
                                            {
                                                Debug.Log("episodeData Hard Level 2: " + episodeData[x + 2].Levels);
                                                IsNext = true;
                                                LastHardLevel = int.Parse(episodeData[x + 2].Levels);
                                                IsAdd = true;
                                                UserProfile.instance.HardLevelDataFromList.Add(int.Parse(episodeData[x + 2].Levels));
                                            }
                                        }
                                    }
                                }
                            }
                            // When a later level was taken, the loop still reaches it, but its
                            // difference is then 0, so it is not added twice.
                            if (!IsNext)
                            {
                                LastHardLevel = int.Parse(episodeData[x].Levels);
                                IsAdd = true;
                                UserProfile.instance.HardLevelDataFromList.Add(int.Parse(episodeData[x].Levels));
                            }
                        }
                    }
                    else
                    {
                        // Episode 1 takes exactly the levels marked Hard.
                        if (episodeData[x].levelDifficulty == LevelDifficulty.Hard)
                        {
                            LastHardLevel = int.Parse(episodeData[x].Levels);
                            IsAdd = true;
                            UserProfile.instance.HardLevelDataFromList.Add(int.Parse(episodeData[x].Levels));
                        }
                    }
                }
            }
        }
        // The list is sorted on every call, even when nothing was added.
        UserProfile.instance.HardLevelDataFromList = UserProfile.instance.HardLevelDataFromList.OrderBy((int f) => { return f; }).ToList();
        // Saved only when this call added levels. Example: [12, 31, 38] is stored as "12;31;38".
        if (IsAdd)
        {
            string levels = string.Join(";", UserProfile.instance.HardLevelDataFromList.Select(x => x.ToString()).ToArray());
            PlayerPrefs.SetString("GetHardLevelList", levels);
        }
    }
    public void GetEpisodeDetails()
    {
        if (!GamePlayUI.withCreator)
        {
            // GetHardLevelData runs for this episode only if it is at or below the episode of the
            // last unlocked level, computed as in GetLevelDetails.
            int _episodeNumber = EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber;

            int CurrentEpisode = 1;
            if (UserProfile.LastUnlokedLevel < UserProfile.TotalLevels)
            {
                int FetchLevel = UserProfile.LastUnlokedLevel % UserProfile.EpisodeTotalLevels == 0 ? 0 : 1;
                CurrentEpisode = UserProfile.LastUnlokedLevel / UserProfile.EpisodeTotalLevels + FetchLevel;
            }
            else
            {
                CurrentEpisode = UserProfile.LastUnlokedLevel / UserProfile.EpisodeTotalLevels;
            }

            if (CurrentEpisode >= _episodeNumber)
            {
                GetHardLevelData(_episodeNumber);
            }            
        }
    }
}
