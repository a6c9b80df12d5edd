/*
 * Serializable record of one level tournament: type, level count, level slot, start and end time
 * strings and reward list, set field by field or all at once through the six-argument constructor.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// This class handles details for the tournament
/// </summary>
[Serializable]
public class LevelTournament 
{
	public TournamentTypes tournamentType;
	public int totalLevels;

	public string levelSlot;
	public string startTime;
	public string endTime;

    /// <summary>
    /// Starts as an empty list, so a tournament built with the empty constructor has no null
    /// rewards.
    /// </summary>
    public List<RewardDetails> rewards = new List<RewardDetails>();

	public LevelTournament()
	{

	}
    public LevelTournament(TournamentTypes _tournamentType, int _totalLevels, string _levelSlot, string _startTime, List<RewardDetails> _rewards, string _endTime)
    {
        tournamentType = _tournamentType;
        totalLevels = _totalLevels;
        levelSlot = _levelSlot;
        startTime = _startTime;
        rewards = _rewards;
        endTime = _endTime;
    }
}
