using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The episodes shipped with the game (Resources/EpisodeLastLevels); UserProfile reads it on
/// start and UpdateManager adds the episodes downloaded later.
/// </summary>
public class EpisodeLastLevels : ScriptableObject
{
    public int TotalEpisodes;
    public List<EpisodeLevels> EpisodeLevels = new List<EpisodeLevels>();
}
