/*
 * Holds the tournament level configuration as an editable asset. Slot groups are chosen by the
 * player's progress. Each group lists per-type slots with their difficulty lists and loading tips.
 * TournamentManager.GetNewLevelSlotId reads this data to pick the next slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TournamentLevelsManager", menuName = "GPScriptables/TournamentLevelsManager", order = 2)]
public class TournamentLevelsManager : ScriptableObject
{
	[Header("All Level Slots")]
	[SerializeField]
	public List<TournamentLevelSlots> lstAllSlots = new List<TournamentLevelSlots>();
}
/// <summary>
/// One slot group. It is chosen when UserProfile.LastUnlokedLevel lies within userProgress_Min to
/// userProgress_Max inclusive, and seqId becomes the first part of a "seq_slot" id.
/// </summary>
[Serializable]
public class TournamentLevelSlots
{
	public int seqId;

	public int userProgress_Min;

	public int userProgress_Max;

	/// <summary>
	/// The slots of every tournament type in this group; they are filtered by tournamentType when a
	/// slot is picked.
	/// </summary>
	public List<LevelSlotsDetails> lstSlotDetails = new List<LevelSlotsDetails>();

	public TournamentLevelSlots()
	{
	}

	public TournamentLevelSlots(int _seqId, string _slotName, int _userProgress_Min, int _userProgress_Max, List<LevelSlotsDetails> _lstSlotDetails)
	{
		seqId = _seqId;
		userProgress_Min = _userProgress_Min;
		userProgress_Max = _userProgress_Max;
		lstSlotDetails = _lstSlotDetails;
	}
}
/// <summary>
/// One playable slot. slotId is matched against the ids stored in the used-slot lists, and
/// lstLevelDifficulties supplies the comma-separated level numbers for each difficulty.
/// </summary>
[Serializable]
public class LevelSlotsDetails
{
	public int slotId;

	public string slotName;

	public TournamentTypes tournamentType;

	public int totalLevels;

	public List<LevelDifficultiesData> lstLevelDifficulties = new List<LevelDifficultiesData>();

	public List<LoadingTipDetails> lstLoadingHintDetails = new List<LoadingTipDetails>();

	public LevelSlotsDetails()
	{
	}

	public LevelSlotsDetails(int _slotId, string _slotName, TournamentTypes _tournamentType, int _totalLevels, List<LevelDifficultiesData> _lstLevelDifficulties, List<LoadingTipDetails> _lstLoadingHintDetails)
	{
		slotId = _slotId;
		slotName = _slotName;
		tournamentType = _tournamentType;
		totalLevels = _totalLevels;
		lstLevelDifficulties = _lstLevelDifficulties;
		lstLoadingHintDetails = _lstLoadingHintDetails;
	}
}
/// <summary>
/// A loading tip reference: TipId paired with the Levels text it applies to.
/// </summary>
[Serializable]
public class LoadingTipDetails
{
	public string Levels;

	public int TipId;

	public LoadingTipDetails()
	{
	}

	public LoadingTipDetails(string _Levels, int _Tipid)
	{
		Levels = _Levels;
		TipId = _Tipid;
	}
}
