/*
 * Tracks which level tournaments are active and chooses, for each tournament type, which
 * configured slot to play next, saving every choice in PlayerPrefs. GetNewLevelSlotId finds the
 * slot group that matches the player's progress and returns the last-played slot if one is saved.
 * Otherwise it hands out unused slots in list order. Once every slot has been seen, it cycles
 * through them and also builds a shuffled level order in RandomlevelDetails. The repeat-mode count
 * is saved together with the tournament end time and stops at 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TournamentManager : Singleton<TournamentManager>
{
	public TournamentLevelsManager TournamentLevelSlotDetails;

	/// <summary>
	/// Level_5 wins over Level_10 in every lookup below when both are present.
	/// </summary>
	public List<TournamentTypes> CurrentActiveTournaments = new List<TournamentTypes>();

	public string RunningTournamentName = string.Empty;

	public bool IsTournamentLevelRunning;

	/// <summary>
	/// Maps play position, starting at 1, to a level number. It is cleared on every Level_5 or
	/// Level_10 call and filled only in the cycling branch.
	/// </summary>
	public Dictionary<int, int> RandomlevelDetails = new Dictionary<int, int>();

	public bool isRepeatMode;

	public int RepeatModeCount;

	private void Start()
	{
		// Loads the saved repeat count once at startup.
		RepeatModeCount = GetCurrentLTRepeatMode();
	}

	/// <summary>
	/// The saved value looks like "endtime-count"; Split('-')[1] takes the text between the first
	/// and second '-'. A missing or empty key, or text that is not a number, gives 0.
	/// </summary>
	public int GetCurrentLTRepeatMode()
	{
		if (PlayerPrefs.HasKey("LevelTournament_RepeatModeStatus"))
		{
			string @string = PlayerPrefs.GetString("LevelTournament_RepeatModeStatus", string.Empty);
			if (!string.IsNullOrEmpty(@string))
			{
				int result = 0;
				string text = @string.Split('-')[1];
				if (int.TryParse(text, out result))
				{
					return result;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// The count goes 0, 1, 2, 3 and then stops. At 3 the saved string is left unchanged, and
	/// RepeatModeCount stays 3.
	/// </summary>
	public void SetLTRepeatModeStatus()
	{
		int num = GetCurrentLTRepeatMode();
		if (num < 3)
		{
			if (num == 0)
			{
				PlayerPrefs.SetString("LevelTournament_RepeatModeStatus", PlayerPrefs.GetString("LevelTournamentEndTime") + "-1");
				num = 1;
			}
			else
			{
				num++;
				PlayerPrefs.SetString("LevelTournament_RepeatModeStatus", PlayerPrefs.GetString("LevelTournamentEndTime") + "-" + num);
			}
		}
		RepeatModeCount = num;
	}

	public void StartRepeatModeTimer()
	{
		// Runs the manager's repeat initialisation as a coroutine hosted on this object.
		StartCoroutine(Singleton<LevelTournamentManager>.Instance.InitLevelTournament_Repeat());
	}

	public string GetNewLevelSlotId(TournamentTypes currentType)
	{
		// The group with the highest seqId has its upper bound raised to the total level count, so
		// any progress past the configured ranges falls into it.
		int maxSeqId = TournamentLevelSlotDetails.lstAllSlots.Max((TournamentLevelSlots o) => o.seqId);
		if (TournamentLevelSlotDetails != null)
		{
			TournamentLevelSlots tournamentLevelSlots = TournamentLevelSlotDetails.lstAllSlots.Find((TournamentLevelSlots o) => o.seqId == maxSeqId);
			tournamentLevelSlots.userProgress_Max = UserProfile.TotalLevels;
		}
		string text = "1_1";
		// A one-time migration guarded by "Slot_set". Each old "Slot_i" key is copied into
		// separate Level_5 and Level_10 keys, both types are marked as already played, and the old
		// key is deleted. A sequence is skipped if either new key already exists.
		if (!PlayerPrefs.HasKey("Slot_set"))
		{
			PlayerPrefs.SetInt("Slot_set", 1);
			for (int i = 1; i <= maxSeqId; i++)
			{
				if (PlayerPrefs.HasKey("Slot_" + i) && !PlayerPrefs.HasKey("Slot_" + TournamentTypes.Level_5 + "_" + i) && !PlayerPrefs.HasKey("Slot_" + TournamentTypes.Level_10 + "_" + i))
				{
					PlayerPrefs.SetString("Slot_" + TournamentTypes.Level_5 + "_" + i, PlayerPrefs.GetString("Slot_" + i, string.Empty));
					PlayerPrefs.SetString("Slot_" + TournamentTypes.Level_10 + "_" + i, PlayerPrefs.GetString("Slot_" + i, string.Empty));
					PlayerPrefs.SetInt("firstTimeUser_" + TournamentTypes.Level_10, 1);
					PlayerPrefs.SetInt("firstTimeUser_" + TournamentTypes.Level_5, 1);
					PlayerPrefs.DeleteKey("Slot_" + i);
				}
			}
		}
		if (currentType == TournamentTypes.Level_5 || currentType == TournamentTypes.Level_10)
		{
			RandomlevelDetails.Clear();
			// Takes the first group whose inclusive range contains the last unlocked level, or
			// else the group with the highest seqId.
			TournamentLevelSlots tournamentLevelSlots2 = TournamentLevelSlotDetails.lstAllSlots.Find((TournamentLevelSlots o) => UserProfile.LastUnlokedLevel >= o.userProgress_Min && UserProfile.LastUnlokedLevel <= o.userProgress_Max);
			if (tournamentLevelSlots2 == null)
			{
				int seq = TournamentLevelSlotDetails.lstAllSlots.Max((TournamentLevelSlots o) => o.seqId);
				tournamentLevelSlots2 = TournamentLevelSlotDetails.lstAllSlots.Find((TournamentLevelSlots o) => o.seqId == seq);
			}
			if (tournamentLevelSlots2 != null)
			{
				string text2 = currentType.ToString();
				int result = 0;
				// lastplayed_ holds "seq_slot". If its sequence part parses to a nonzero number,
				// that saved id is returned unchanged, so "2_3" stays "2_3". A new pick happens
				// only when the key is absent or that part is 0 or not a number.
				if (PlayerPrefs.HasKey("lastplayed_" + text2))
				{
					result = ((int.TryParse(PlayerPrefs.GetString("lastplayed_" + text2, "1_1").Split('_')[0], out result) ? result : 0));
				}
				if (result != 0)
				{
					text = PlayerPrefs.GetString("lastplayed_" + text2, "1_1");
				}
				else
				{
					List<LevelSlotsDetails> list = tournamentLevelSlots2.lstSlotDetails.FindAll((LevelSlotsDetails o) => o.tournamentType == currentType);
					bool flag = true;
					// The Slot_type_seq key holds the "seq_slot" entries already handed out,
					// joined by colons. They are reduced to slot ids, and any part that is not a
					// number becomes -1.
					if (PlayerPrefs.HasKey("Slot_" + text2 + "_" + tournamentLevelSlots2.seqId) && PlayerPrefs.HasKey("firstTimeUser_" + text2))
					{
						List<int> usedSlots = PlayerPrefs.GetString("Slot_" + text2 + "_" + tournamentLevelSlots2.seqId, string.Empty).Split(':').ToList()
							.Select((string o) => (!int.TryParse(o.Split('_')[1], out var result2)) ? (-1) : result2)
							.ToList();
						// While the group has more than one slot of this type and some are unused,
						// the first unused slot in list order is chosen and added. Example: with
						// "1_1" used and slots 1 to 3, it returns "1_2", and the key becomes
						// "1_1:1_2".
						if (list.Count > 1 && usedSlots.Count < list.Count)
						{
							List<LevelSlotsDetails> list2 = list.FindAll((LevelSlotsDetails o) => !usedSlots.Contains(o.slotId)).ToList();
							if (list2.Count > 0)
							{
								flag = false;
								text = tournamentLevelSlots2.seqId + "_" + list2[0].slotId;
								string text3 = PlayerPrefs.GetString("Slot_" + text2 + "_" + tournamentLevelSlots2.seqId, string.Empty);
								text3 = text3 + ":" + text;
								PlayerPrefs.SetString("Slot_" + text2 + "_" + tournamentLevelSlots2.seqId, text3);
							}
						}
						else
						{
							// Once all slots are used, or only one exists, a separate usedSlots_
							// list cycles through them. The first call takes list[0], later calls
							// take the first slot not yet listed, and when every slot is listed
							// the list restarts from list[0].
							LevelSlotsDetails levelSlotsDetails = null;
							if (!PlayerPrefs.HasKey("usedSlots_" + text2 + "_" + tournamentLevelSlots2.seqId))
							{
								text = tournamentLevelSlots2.seqId + "_" + list[0].slotId;
								PlayerPrefs.SetString("usedSlots_" + text2 + "_" + tournamentLevelSlots2.seqId, text);
								levelSlotsDetails = list[0];
							}
							else
							{
								List<int> usedRandomSlots = PlayerPrefs.GetString("usedSlots_" + text2 + "_" + tournamentLevelSlots2.seqId, string.Empty).Split(':').ToList()
									.Select((string o) => (!int.TryParse(o.Split('_')[1], out var result4)) ? (-1) : result4)
									.ToList();
								List<LevelSlotsDetails> list3 = list.FindAll((LevelSlotsDetails o) => !usedRandomSlots.Contains(o.slotId)).ToList();
								if (list3.Count > 0)
								{
									levelSlotsDetails = list3[0];
									string text4 = PlayerPrefs.GetString("usedSlots_" + text2 + "_" + tournamentLevelSlots2.seqId, string.Empty);
									text4 = text4 + ":" + tournamentLevelSlots2.seqId + "_" + levelSlotsDetails.slotId;
									PlayerPrefs.SetString("usedSlots_" + text2 + "_" + tournamentLevelSlots2.seqId, text4);
								}
								else
								{
									text = tournamentLevelSlots2.seqId + "_" + list[0].slotId;
									PlayerPrefs.SetString("usedSlots_" + text2 + "_" + tournamentLevelSlots2.seqId, text);
									levelSlotsDetails = list[0];
								}
							}
							flag = false;
							text = tournamentLevelSlots2.seqId + "_" + levelSlotsDetails.slotId;
							List<int> list4 = new List<int>();
							// Positions 1 to 5, or 1 to 10, in shuffled order.
							for (int i = 1; i <= ((currentType == TournamentTypes.Level_5) ? 5 : 10); i++)
							{
								list4.Add(i);
							}
							list4 = ShuffleGenericList(list4);
							List<int> list5 = new List<int>();
							Dictionary<int, LevelDifficulty> difficultiesdata = new Dictionary<int, LevelDifficulty>();
							// Builds level-to-difficulty pairs from each comma-separated Levels
							// string. Entries that give 0 are dropped, and when a level repeats,
							// the first difficulty is kept.
							foreach (LevelDifficultiesData lstLevelDifficulty in levelSlotsDetails.lstLevelDifficulties)
							{
								List<int> list6 = (from s in lstLevelDifficulty.Levels.Split(',') select s.TryParseInt(0)).ToArray().ToList();
								list6 = list6.FindAll((int o) => o != 0).ToList();
								foreach (int item2 in list6)
								{
									if (!difficultiesdata.ContainsKey(item2))
									{
										list5.Add(item2);
										difficultiesdata.Add(item2, lstLevelDifficulty.levelDifficulty);
									}
								}
							}
							// Any level from 1 to N that is not listed in the slot's difficulties
							// defaults to Medium.
							switch (currentType)
							{
							case TournamentTypes.Level_5:
							{
								List<int> tempLevels2 = new List<int>
								{
									1,
									2,
									3,
									4,
									5
								};
								list5.ForEach(delegate(int o)
								{
									if (tempLevels2.Contains(o))
									{
										tempLevels2.Remove(o);
									}
								});
								if (tempLevels2.Count <= 0)
								{
									break;
								}
								tempLevels2.ForEach(delegate(int o)
								{
									if (!difficultiesdata.ContainsKey(o))
									{
										difficultiesdata.Add(o, LevelDifficulty.Medium);
									}
								});
								break;
							}
							case TournamentTypes.Level_10:
							{
								List<int> tempLevels = new List<int>
								{
									1,
									2,
									3,
									4,
									5,
									6,
									7,
									8,
									9,
									10
								};
								list5.ForEach(delegate(int o)
								{
									if (tempLevels.Contains(o))
									{
										tempLevels.Remove(o);
									}
								});
								if (tempLevels.Count <= 0)
								{
									break;
								}
								tempLevels.ForEach(delegate(int o)
								{
									if (!difficultiesdata.ContainsKey(o))
									{
										difficultiesdata.Add(o, LevelDifficulty.Medium);
									}
								});
								break;
							}
							}
							// If the first shuffled level is not EasyMedium, it is swapped with a
							// randomly chosen EasyMedium level when one exists, so the round opens
							// on an EasyMedium level.
							if (difficultiesdata.ContainsKey(list4[0]) && difficultiesdata[list4[0]] != LevelDifficulty.EasyMedium)
							{
								List<int> list7 = (from k in difficultiesdata.Where((KeyValuePair<int, LevelDifficulty> o) => o.Value == LevelDifficulty.EasyMedium)
									select k.Key).ToList();
								if (list7.Count > 0)
								{
									int levelNo = list7[UnityEngine.Random.Range(0, list7.Count)];
									int index = list4.FindIndex((int o) => o == levelNo);
									int value = list4[0];
									list4[0] = levelNo;
									list4[index] = value;
								}
							}
							// Saved as, for example, "1_3 : 2_1 : 3_5 : 4_2 : 5_4" for the order
							// 3, 1, 5, 2, 4.
							string value2 = string.Empty;
							for (int j = 0; j < list4.Count; j++)
							{
								RandomlevelDetails.Add(j + 1, list4[j]);
								if (j == list4.Count - 1)
								{
									value2 = value2 + (j + 1) + "_" + list4[j];
								}
								else
								{
									value2 = value2 + (j + 1) + "_" + list4[j] + " : ";
								}
							}
							PlayerPrefs.SetString("levelTournament_randomlevels", value2);
						}
					}
					else if (!PlayerPrefs.HasKey("firstTimeUser_" + text2))
					{
						PlayerPrefs.SetInt("firstTimeUser_" + text2, 1);
						text = 1 + "_" + 1;
						PlayerPrefs.SetString("Slot_" + text2 + "_" + 1, text + string.Empty);
						flag = false;
					}
					// When nothing above chose a slot, the group's first slot is used, and it
					// replaces the whole used-slot list with that single entry.
					if (flag)
					{
						text = tournamentLevelSlots2.seqId + "_" + list[0].slotId;
						PlayerPrefs.SetString("Slot_" + text2 + "_" + tournamentLevelSlots2.seqId, text + string.Empty);
					}
					// Saving the pick as last played makes later calls return it directly.
					PlayerPrefs.SetString("lastplayed_" + text2, text);
				}
			}
		}
		// Stays "1_1" for other tournament types or when no group was found.
		return text;
	}

	/// <summary>
	/// True if either level tournament is active.
	/// </summary>
	private bool isLevelTournamentRunning()
	{
		if (CurrentActiveTournaments.Contains(TournamentTypes.Level_5) || CurrentActiveTournaments.Contains(TournamentTypes.Level_10))
		{
			return true;
		}
		return false;
	}

	private TournamentTypes GetCurrentLevelTournament()
	{
		if (CurrentActiveTournaments.Contains(TournamentTypes.Level_5))
		{
			return TournamentTypes.Level_5;
		}
		if (CurrentActiveTournaments.Contains(TournamentTypes.Level_10))
		{
			return TournamentTypes.Level_10;
		}
		return TournamentTypes.None;
	}

	public string GetCurrentRunningLevelTournamentName()
	{
		if (CurrentActiveTournaments.Contains(TournamentTypes.Level_5))
		{
			return TournamentTypes.Level_5.ToString();
		}
		if (CurrentActiveTournaments.Contains(TournamentTypes.Level_10))
		{
			return TournamentTypes.Level_10.ToString();
		}
		return string.Empty;
	}

	/// <summary>
	/// Rewards come from LevelTournamentManager only when the type is active and is a level type;
	/// otherwise a new empty list is returned.
	/// </summary>
	public List<RewardDetails> GetTournamentRewards(TournamentTypes type)
	{
		if (CurrentActiveTournaments.Contains(type))
		{
			if (type == TournamentTypes.Level_5 || type == TournamentTypes.Level_10)
			{
				return Singleton<LevelTournamentManager>.Instance.CurrentTournamentDetails.rewards;
			}
		}
		return new List<RewardDetails>();
	}

	/// <summary>
	/// Walks from the last index down to the first, swapping each position with a random index at
	/// or after it. The list is changed in place and also returned, and a new System.Random is made
	/// on every call. For three items the first step can only pick index 2.
	/// </summary>
	public List<T> ShuffleGenericList<T>(List<T> list)
	{
		System.Random random = new System.Random();
		for (int num = list.Count; num >= 1; num--)
		{
			int index = random.Next(num - 1, list.Count);
			T value = list[index];
			list[index] = list[num - 1];
			list[num - 1] = value;
		}
		return list;
	}
}
