using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The episodes shipped with the game (Resources/EpisodeLastLevels); UserProfile reads it on
/// start and UpdateManager adds the episodes downloaded later. The values below are the asset's:
/// one episode holding the levels under Resources/Xmls/Levels (Level-1 to Level-3).
/// </summary>
public class EpisodeLastLevels : ScriptableObject
{
    public int TotalEpisodes = 1;
    public List<EpisodeLevels> EpisodeLevels = new List<EpisodeLevels> { new EpisodeLevels(1, 3, 3) };
}
