using System;

/// <summary>
/// One episode of the map: its number, how many levels it has and the number of its last level.
/// </summary>
[Serializable]
public class EpisodeLevels
{
    public int _episodeNumber;
    public int _totalLevelsInEpisode;
    public int _lastLevelNumber;

    public EpisodeLevels(int episodeNumber, int totalLevelsInEpisode, int lastLevelNumber)
    {
        _episodeNumber = episodeNumber;
        _totalLevelsInEpisode = totalLevelsInEpisode;
        _lastLevelNumber = lastLevelNumber;
    }
}
