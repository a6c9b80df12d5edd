using System;
using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// How players of one user type (UserProfile.UserType name) fare on one level, per difficulty
/// (E, EM, M, MP, H): average retries, average objective left and when to compare against them.
/// LevelAverageRetryController starts with defaults (isFetchedFromServer 0) and asks the server's
/// level-conditions table for the real row.
/// </summary>
[Serializable]
[DynamoDBTable("gp_level_conditions_data")]
public class AllLevelsAverageData
{
    [DynamoDBHashKey] public int LevelNo;
    [DynamoDBRangeKey] public string UserType;
    public int isFetchedFromServer;

    [DynamoDBProperty] public int E_AverageRetry;
    [DynamoDBProperty] public string E_AverageObjective = "0";
    [DynamoDBProperty] public float E_AverageObjectivePercentage;
    [DynamoDBProperty] public int E_CheckAverageRetryAfterRetryCount;
    [DynamoDBProperty] public int E_CheckAverageObjectiveAfterLevelRetry;

    [DynamoDBProperty] public int EM_AverageRetry;
    [DynamoDBProperty] public string EM_AverageObjective = "0";
    [DynamoDBProperty] public float EM_AverageObjectivePercentage;
    [DynamoDBProperty] public int EM_CheckAverageRetryAfterRetryCount;
    [DynamoDBProperty] public int EM_CheckAverageObjectiveAfterLevelRetry;

    [DynamoDBProperty] public int M_AverageRetry;
    [DynamoDBProperty] public string M_AverageObjective = "0";
    [DynamoDBProperty] public float M_AverageObjectivePercentage;
    [DynamoDBProperty] public int M_CheckAverageRetryAfterRetryCount;
    [DynamoDBProperty] public int M_CheckAverageObjectiveAfterLevelRetry;

    [DynamoDBProperty] public int MP_AverageRetry;
    [DynamoDBProperty] public string MP_AverageObjective = "0";
    [DynamoDBProperty] public float MP_AverageObjectivePercentage;
    [DynamoDBProperty] public int MP_CheckAverageRetryAfterRetryCount;
    [DynamoDBProperty] public int MP_CheckAverageObjectiveAfterLevelRetry;

    [DynamoDBProperty] public int H_AverageRetry;
    [DynamoDBProperty] public string H_AverageObjective = "0";
    [DynamoDBProperty] public float H_AverageObjectivePercentage;
    [DynamoDBProperty] public int H_CheckAverageRetryAfterRetryCount;
    [DynamoDBProperty] public int H_CheckAverageObjectiveAfterLevelRetry;
}
