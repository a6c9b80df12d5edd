using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds which map symbol each level carries (set in the inspector, like LevelDifficultiesGetter)
/// and answers it per episode.
/// </summary>
public class LevelSymbolGetter : MonoBehaviour
{
    public static LevelSymbolGetter instance;
    public List<LevelSymbolData> levelSymbolsData = new List<LevelSymbolData>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Every level of the episode that has a symbol, with the symbol's number.
    /// </summary>
    public List<LevelSymbolsInfo> GetLevelSymbolsForEpisode(int episodeNumber)
    {
        List<LevelSymbolsInfo> symbols = new List<LevelSymbolsInfo>();
        foreach (LevelSymbolData data in levelSymbolsData)
        {
            foreach (int level in data.Levels.Split(',').Select(int.Parse))
            {
                if (UserProfile.instance.GetEpisodeNumberFromLevelNumber(level) == episodeNumber)
                {
                    symbols.Add(new LevelSymbolsInfo(level, (int)data.levelSymbol));
                }
            }
        }
        return symbols;
    }
}
