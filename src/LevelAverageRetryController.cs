/*
 * Chooses level difficulty from the player's history. CheckForLevelDifficulty switches to a harder
 * variant (Hard or MediumPlus) when the last few levels used fewer powers or rescues than the
 * configured minimums and the currency balance is above 15. CheckForAlternateOnRetry reports
 * whether the retries at the current difficulty reach an average-based limit. Levels below 41 use
 * the per-objective table lstObjectiveModes together with tiered PlayerPrefs limits, while level
 * 41 and above use lstLevelsAverageData. Start fills that list with default retry values for each
 * level and user type, and entries not yet fetched trigger a DataBaseManager request. The window
 * size and the minimums are persisted through the Update_ methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelAverageRetryController : Singleton<LevelAverageRetryController>
{
	[HideInInspector]
	public ObjectiveMode currentObjectiveMode;

	[SerializeField]
	public List<AverageLevelDataByObjective> lstObjectiveModes = new List<AverageLevelDataByObjective>();

	[SerializeField]
	public List<AllLevelsAverageData> lstLevelsAverageData = new List<AllLevelsAverageData>();

	#region Level average values

	/// <summary>
	/// Sets how many preceding levels the usage window covers; the default is 4.
	/// </summary>
	public void Update_LevelsCount_Tocheck_Difficulty(int value)
	{
		PlayerPrefs.SetInt("Last_Number_Of_Levels_ToCheck_Difficulty", value);
	}

	int Get_LevelsCount_Tocheck_Difficulty()
	{
		return PlayerPrefs.GetInt("Last_Number_Of_Levels_ToCheck_Difficulty", 4);
	}

	/// <summary>
	/// Minimum power uses across the window; the default is 4.
	/// </summary>
	public void Update_Min_Powers_Used_InLast_Few_Levels(int value)
	{
		PlayerPrefs.SetInt("Min_Powers_Used_InLast_Few_Levels", value);
	}

	int Get_Min_Powers_Used_InLast_Few_Levels()
	{
		return PlayerPrefs.GetInt("Min_Powers_Used_InLast_Few_Levels", 4);
	}

	/// <summary>
	/// Minimum rescues across the window; the default is 2.
	/// </summary>
	public void Update_Min_Rescue_Used_InLast_Few_Levels(int value)
	{
		PlayerPrefs.SetInt("Min_Rescue_Used_InLast_Few_Levels", value);
	}

	int Get_Min_Rescue_Used_InLast_Few_Levels()
	{
		return PlayerPrefs.GetInt("Min_Rescue_Used_InLast_Few_Levels", 2);
	}

	#endregion


	// Use this for initialization
	void Start()
	{
		// Creates four entries per level, from level 41 up to TotalLevels − 1, one for each user
		// type obtained by casting 0–3. Each hard-coded E_AverageRetry is 0, which turns off the
		// easy-difficulty average check, because that check requires a positive average.
		for (int i = 41; i < UserProfile.TotalLevels; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				AllLevelsAverageData tempLevelsAverageData = new AllLevelsAverageData();
				tempLevelsAverageData.LevelNo = i;
				tempLevelsAverageData.UserType = ((UserProfile.UserType)j).ToString();
				// 0 marks default values; CheckForAlternateOnRetry asks the server for data for
				// such entries.
				tempLevelsAverageData.isFetchedFromServer = 0;

				if (tempLevelsAverageData.UserType == UserProfile.UserType.Expert.ToString())
				{
					tempLevelsAverageData.H_AverageRetry = 12;
					tempLevelsAverageData.MP_AverageRetry = 15;
					tempLevelsAverageData.M_AverageRetry = 20;
					tempLevelsAverageData.EM_AverageRetry = 25;
					tempLevelsAverageData.E_AverageRetry = 0;
				}
				else if (tempLevelsAverageData.UserType == UserProfile.UserType.Good.ToString())
				{
					tempLevelsAverageData.H_AverageRetry = 10;
					tempLevelsAverageData.MP_AverageRetry = 13;
					tempLevelsAverageData.M_AverageRetry = 18;
					tempLevelsAverageData.EM_AverageRetry = 22;
					tempLevelsAverageData.E_AverageRetry = 0;
				}
				else if (tempLevelsAverageData.UserType == UserProfile.UserType.Average.ToString())
				{
					tempLevelsAverageData.H_AverageRetry = 7;
					tempLevelsAverageData.MP_AverageRetry = 10;
					tempLevelsAverageData.M_AverageRetry = 14;
					tempLevelsAverageData.EM_AverageRetry = 18;
					tempLevelsAverageData.E_AverageRetry = 0;
				}
				else if (tempLevelsAverageData.UserType == UserProfile.UserType.Poor.ToString())
				{
					tempLevelsAverageData.H_AverageRetry = 5;
					tempLevelsAverageData.MP_AverageRetry = 7;
					tempLevelsAverageData.M_AverageRetry = 10;
					tempLevelsAverageData.EM_AverageRetry = 15;
					tempLevelsAverageData.E_AverageRetry = 0;
				}
				lstLevelsAverageData.Add(tempLevelsAverageData);
			}
		}
	}

	/// <summary>
	/// The first branch retries a pending switch on a level that has not been retried yet.
	/// Otherwise, only levels past LastCheckedLevelForDifficulty (default 44) are evaluated against
	/// recent usage. NotDefined means the current difficulty stays.
	/// </summary>
	public LevelDifficulty CheckForLevelDifficulty(LevelData ld, LevelDifficulty currentLevelDifficulty)
	{
		if (PlayerPrefs.GetInt("LoadHighererDifficultyLevel", 0) == 1 && ld.TotalLevelRetry == 0)
		{
			LevelDifficulty difficulty = CheckIfDifficultLevelExists(ld.LevelNo, currentLevelDifficulty);
			if (difficulty != LevelDifficulty.NotDefined)
				return difficulty;
		}
		else if (ld.LevelNo > PlayerPrefs.GetInt("LastCheckedLevelForDifficulty", 44))
		{
			/*
			 * Show a higher difficulty level when the previous few levels used fewer powers
			 * or fewer rescues than the configured minimums
			 */
			int totalPowerCount = 0;
			int totalRescueCount = 0;

			// Example: level 50 with a window of 4 takes levels 46 to 49.
			List<LevelData> lst = UserProfile.LevelDetails.FindAll(f => f.LevelNo >= (ld.LevelNo - Get_LevelsCount_Tocheck_Difficulty()) && f.LevelNo <= (ld.LevelNo - 1));

			foreach (LevelData LD in lst)
			{
				//collect rescue count for user from last few played levels
				if (LD.TotalRescueCount > 0)
				{
					totalRescueCount += LD.TotalRescueCount;
				}

				//collect power count for user from last few played levels
				if (!string.IsNullOrEmpty(LD.HammerPower) && LD.HammerPower != "0" && LD.HammerPower.Contains("_"))
				{
					// Takes the text after the first underscore as the count, and an unparsable
					// count adds 0. For example, "x_3" adds 3.
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.HammerPower.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.SwapPower) && LD.SwapPower != "0" && LD.SwapPower.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.SwapPower.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.VerticleStripe) && LD.VerticleStripe != "0" && LD.VerticleStripe.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.VerticleStripe.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.HorizontalStripe) && LD.HorizontalStripe != "0" && LD.HorizontalStripe.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.HorizontalStripe.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.RainbowPower) && LD.RainbowPower != "0" && LD.RainbowPower.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.RainbowPower.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.BombPower) && LD.BombPower != "0" && LD.BombPower.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.BombPower.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.OnFirePower) && LD.OnFirePower != "0" && LD.OnFirePower.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.OnFirePower.Split('_')[1], 0);
				}
				if (!string.IsNullOrEmpty(LD.MovesPlusPower) && LD.MovesPlusPower != "0" && LD.MovesPlusPower.Contains("_"))
				{
					totalPowerCount += ExtentionMenthods.TryParseInt(LD.MovesPlusPower.Split('_')[1], 0);
				}
			}

			// Either shortfall is enough. With 2 powers and 3 rescues against minimums of 4 and 2,
			// the power total is short, so this passes.
			if (totalPowerCount < Get_Min_Powers_Used_InLast_Few_Levels() || totalRescueCount < Get_Min_Rescue_Used_InLast_Few_Levels())
			{
				if (UserProfile.CurrencyBalance > 15)
				{
					// The flag is set before the lookup, so if no harder file exists, the next
					// level with zero retries tries again through the first branch.
					PlayerPrefs.SetInt("LoadHighererDifficultyLevel", 1);
					LevelDifficulty difficulty = CheckIfDifficultLevelExists(ld.LevelNo, currentLevelDifficulty);
					if (difficulty != LevelDifficulty.NotDefined)
						return difficulty;
				}
			}
		}

		return LevelDifficulty.NotDefined;
	}

	/// <summary>
	/// Does nothing when the current level is Hard or the next level is Hard or MediumPlus. Hard is
	/// preferred when level levelNo − 1 has fewer than 5 hard retries and an "_H" resource exists;
	/// otherwise an "_MP" resource is used. Success clears the flag and moves the checkpoint
	/// forward: level 50 with window 4 stores 54.
	/// </summary>
	LevelDifficulty CheckIfDifficultLevelExists(int levelNo, LevelDifficulty currentLevelDifficulty)
	{
		LevelDifficulty nextLevelDifficulty = LevelDifficultiesGetter.instance.GetLevelDifficulty((levelNo + 1));
		LevelData currentLevelData = UserProfile.instance.GetLevelData(levelNo - 1, false);
		if (currentLevelDifficulty != LevelDifficulty.Hard && nextLevelDifficulty != LevelDifficulty.Hard && nextLevelDifficulty != LevelDifficulty.MediumPlus)
		{
			if (currentLevelData != null && currentLevelData.HardLevelRetry < 5 &&
				Resources.Load("Xmls/Levels/Level-" + levelNo + "_H") != null)
			{
				PlayerPrefs.SetInt("LoadHighererDifficultyLevel", 0);
				PlayerPrefs.SetInt("LastCheckedLevelForDifficulty", levelNo + Get_LevelsCount_Tocheck_Difficulty());
				return LevelDifficulty.Hard;
			}
			else if (Resources.Load("Xmls/Levels/Level-" + levelNo + "_MP") != null)
			{
				PlayerPrefs.SetInt("LoadHighererDifficultyLevel", 0);
				PlayerPrefs.SetInt("LastCheckedLevelForDifficulty", levelNo + Get_LevelsCount_Tocheck_Difficulty());
				return LevelDifficulty.MediumPlus;
			}
		}
		return LevelDifficulty.NotDefined;
	}

	/// <summary>
	/// Only levels that are not Special and have a score of 0 or less are checked.
	/// </summary>
	public bool CheckForAlternateOnRetry(LevelData ld, LevelDifficulty difficulty)
	{
		if (difficulty != LevelDifficulty.Special)
		{
			if (ld.LevelScore <= 0)
			{
				int levelRetryCount = 0;

				if (ld.LevelNo < 41)
				{

					//First check for the Average Level Retry specific to the current user type
					List<Episode1AverageLevelData> lstLevelAvgRetry = new List<Episode1AverageLevelData>();

					int objective = lstObjectiveModes.FindIndex(f => f.objectiveMode == currentObjectiveMode);
					if (objective > -1)
					{
						lstLevelAvgRetry = lstObjectiveModes.Find(f => f.objectiveMode == currentObjectiveMode).lstAvgLevelRetry;

						int index = lstLevelAvgRetry.FindIndex(f => f.LevelType == difficulty);
						if (index > -1)
						{
							levelRetryCount = GetLevelTotalRetry(difficulty, ld);

							int avgRtryCount = 0;
							int checkForAvgObjectiveAfterRetry = 0;
							// Tier defaults for the average retry count are 3 up to level 20, 5 up
							// to level 30 and 7 up to level 40.
							if (ld.LevelNo <= 20)
							{
								avgRtryCount = PlayerPrefs.GetInt("AvgRetry_LevelUpto_20", 3);
								checkForAvgObjectiveAfterRetry = 0;
							}
							else if (ld.LevelNo <= 30)
							{
								avgRtryCount = PlayerPrefs.GetInt("AvgRetry_LevelUpto_30", 5);
								checkForAvgObjectiveAfterRetry = PlayerPrefs.GetInt("Check_AvgObj_After_Retry_LevelUpto_30", 3);
							}
							else
							{
								avgRtryCount = PlayerPrefs.GetInt("AvgRetry_LevelUpto_40", 7);
								checkForAvgObjectiveAfterRetry = PlayerPrefs.GetInt("Check_AvgObj_After_Retry_LevelUpto_40", 4);
							}

							if (avgRtryCount > 0 && levelRetryCount >= avgRtryCount)
							{
								// Example: level 25 with average 5 and 40%: ceil(5 × 0.4) = 2, so
								// 7 retries return true.
								int percnt = GetPercentageOfRetry(lstLevelAvgRetry[index].AverageRetryPercentage, avgRtryCount);

								if (levelRetryCount >= (avgRtryCount + percnt))
								{
									return true;
								}
							}
						}
					}

					// A flat limit of 7 retries applies whether or not a table entry matched.
					levelRetryCount = GetLevelTotalRetry(difficulty, ld);
					if (levelRetryCount >= 7)
					{
						return true;
					}
				}
				else
				{
					//Second check for the Average Level Retry specific to the current user type
					int index = lstLevelsAverageData.FindIndex(f => f.LevelNo == ld.LevelNo && f.UserType == UserProfile.instance.currentUserType.ToString());
					if (index > -1)
					{
						AllLevelsAverageData lstLevelAvgRetry = lstLevelsAverageData[index];

						levelRetryCount = GetLevelTotalRetry(difficulty, ld);

						int avgRtryCount = 0;
						float avgObjectivePrecentage = 0;
						int checkAvgRetryAfterRetry = 0;

						int avgObjective = 0;
						float avgObjectivePercentage = 0;
						int checkAvgObjectiveAfterRetry = 0;
						switch (difficulty)
						{
							case LevelDifficulty.Hard:
								avgRtryCount = lstLevelAvgRetry.H_AverageRetry;
								avgObjectivePrecentage = lstLevelAvgRetry.H_AverageObjectivePercentage;
								checkAvgRetryAfterRetry = lstLevelAvgRetry.H_CheckAverageRetryAfterRetryCount;

								avgObjective = lstLevelAvgRetry.H_AverageObjective.TryParseInt(0);
								avgObjectivePercentage = lstLevelAvgRetry.H_AverageObjectivePercentage;
								checkAvgObjectiveAfterRetry = lstLevelAvgRetry.H_CheckAverageObjectiveAfterLevelRetry;
								break;
							case LevelDifficulty.MediumPlus:
								avgRtryCount = lstLevelAvgRetry.MP_AverageRetry;
								avgObjectivePrecentage = lstLevelAvgRetry.MP_AverageObjectivePercentage;
								checkAvgRetryAfterRetry = lstLevelAvgRetry.MP_CheckAverageRetryAfterRetryCount;

								avgObjective = lstLevelAvgRetry.MP_AverageObjective.TryParseInt(0);
								avgObjectivePercentage = lstLevelAvgRetry.MP_AverageObjectivePercentage;
								checkAvgObjectiveAfterRetry = lstLevelAvgRetry.MP_CheckAverageObjectiveAfterLevelRetry;
								break;
							case LevelDifficulty.Medium:
								avgRtryCount = lstLevelAvgRetry.M_AverageRetry;
								avgObjectivePrecentage = lstLevelAvgRetry.M_AverageObjectivePercentage;
								checkAvgRetryAfterRetry = lstLevelAvgRetry.M_CheckAverageRetryAfterRetryCount;

								avgObjective = lstLevelAvgRetry.M_AverageObjective.TryParseInt(0);
								avgObjectivePercentage = lstLevelAvgRetry.M_AverageObjectivePercentage;
								checkAvgObjectiveAfterRetry = lstLevelAvgRetry.M_CheckAverageObjectiveAfterLevelRetry;
								break;
							case LevelDifficulty.EasyMedium:
								avgRtryCount = lstLevelAvgRetry.EM_AverageRetry;
								avgObjectivePrecentage = lstLevelAvgRetry.EM_AverageObjectivePercentage;
								checkAvgRetryAfterRetry = lstLevelAvgRetry.EM_CheckAverageRetryAfterRetryCount;

								avgObjective = lstLevelAvgRetry.EM_AverageObjective.TryParseInt(0);
								avgObjectivePercentage = lstLevelAvgRetry.EM_AverageObjectivePercentage;
								checkAvgObjectiveAfterRetry = lstLevelAvgRetry.EM_CheckAverageObjectiveAfterLevelRetry;
								break;
							case LevelDifficulty.Easy:
								avgRtryCount = lstLevelAvgRetry.E_AverageRetry;
								avgObjectivePrecentage = lstLevelAvgRetry.E_AverageObjectivePercentage;
								checkAvgRetryAfterRetry = lstLevelAvgRetry.E_CheckAverageRetryAfterRetryCount;

								avgObjective = lstLevelAvgRetry.E_AverageObjective.TryParseInt(0);
								avgObjectivePercentage = lstLevelAvgRetry.E_AverageObjectivePercentage;
								checkAvgObjectiveAfterRetry = lstLevelAvgRetry.E_CheckAverageObjectiveAfterLevelRetry;
								break;
						}
						// The minimum retries before this check runs come from the
						// CheckAverageRetryAfterRetryCount field for that difficulty, not from the
						// average itself.
						if (avgRtryCount > 0 && levelRetryCount >= checkAvgRetryAfterRetry)
						{
							int percnt = GetPercentageOfRetry(avgObjectivePrecentage, avgRtryCount);

							if (levelRetryCount >= (avgRtryCount + percnt))
							{
								return true;
							}
						}

						if (lstLevelsAverageData[index].isFetchedFromServer == 0)
						{
							// Reached only when the average check did not return, and only while
							// the entry still holds defaults.
							DataBaseManager.Instance.GetLevelAvgData(ld.LevelNo);
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Difficulties not listed here give 0 retries.
	/// </summary>
	int GetLevelTotalRetry(LevelDifficulty difficulty, LevelData ld)
	{
		int rtry = 0;

		switch (difficulty)
		{
			case LevelDifficulty.Hard:
				rtry = ld.HardLevelRetry;
				break;
			case LevelDifficulty.MediumPlus:
				rtry = ld.MediumPlusLevelRetry;
				break;
			case LevelDifficulty.Medium:
				rtry = ld.MediumLevelRetry;
				break;
			case LevelDifficulty.EasyMedium:
				rtry = ld.EasyMediumLevelRetry;
				break;
			case LevelDifficulty.Easy:
				rtry = ld.EasyLevelRetry;
				break;
			case LevelDifficulty.Special:
				rtry = ld.SpecialLevelRetry;
				break;
		}

		return rtry;
	}

	int GetPercentageOfRetry(float percentage, int retryCount)
	{
		// Rounds up: 7 retries at 30% gives 2.1, which becomes 3.
		int per = Mathf.CeilToInt((retryCount) * ((percentage) / 100f));
		return per;
	}
}

/// <summary>
/// Groups average-retry entries by objective mode for levels below 41. The two-argument constructor
/// starts the list with the single given entry.
/// </summary>
[System.Serializable]
public class AverageLevelDataByObjective
{
	public ObjectiveMode objectiveMode;
	[SerializeField]
	public List<Episode1AverageLevelData> lstAvgLevelRetry;

	public AverageLevelDataByObjective()
	{
	}

	public AverageLevelDataByObjective(ObjectiveMode _objectiveMode, Episode1AverageLevelData _avgLevelRetry)
	{
		this.objectiveMode = _objectiveMode;
		if (lstAvgLevelRetry == null)
		{
			lstAvgLevelRetry = new List<Episode1AverageLevelData>();
		}
		lstAvgLevelRetry.Add(_avgLevelRetry);
	}
}
