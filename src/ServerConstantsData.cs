using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// The game's settings kept on the server, one row per store platform (UserProfile.PlatForm).
/// DataBaseManager.GetAllConstantsValues hands each value to the code that reads it.
/// </summary>
[DynamoDBTable("gp_constants_data")]
public class ServerConstantsData
{
    [DynamoDBHashKey] public string PlatForm;
    [DynamoDBProperty] public string AvailableAppVersion;
    [DynamoDBProperty] public int ExpertUserRetries;
    [DynamoDBProperty] public int GoodUserRetries;
    [DynamoDBProperty] public int AverageUserRetries;
    [DynamoDBProperty] public int LevelSequence;
    [DynamoDBProperty] public int LevelTournamentWithRepeatMode;
    [DynamoDBProperty] public int LT_RepeatModeStartSeconds;
    [DynamoDBProperty] public int LT_EndSecondsbeforEndTime;
    [DynamoDBProperty] public int LevelsCountToCheckDifficulty;
    [DynamoDBProperty] public int MinPowersUsedInLastFewLevels;
    [DynamoDBProperty] public int MinRescueUsedInLastFewLevels;
}
