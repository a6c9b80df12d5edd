using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// One played level of one player: kept as a "level" node in LevelData.xml (Theme_LevelData.xml
/// for tournament levels) and as a row of the server's level table, keyed by player and level.
/// Power fields hold "count_used" strings ("0_0" for none); status is 1 once the level has been
/// played; EpisodeNumber and status are worked out on the device.
/// </summary>
[DynamoDBTable("gp_leveldata")]
public class LevelData
{
    [DynamoDBHashKey]
    public string Unique_Id = string.Empty;
    [DynamoDBRangeKey]
    public int LevelNo;
    [DynamoDBProperty]
    public string FB_Id = string.Empty;
    public int EpisodeNumber;
    public int status;

    [DynamoDBProperty] public int LevelScore;
    [DynamoDBProperty] public int LevelStar;
    [DynamoDBProperty] public string LevelType = "NA";
    [DynamoDBProperty] public int RemainingMoves;
    [DynamoDBProperty] public string StartTime = "0";
    [DynamoDBProperty] public string CompTime = "0";
    [DynamoDBProperty] public string RemainingObjectives = "NA";
    [DynamoDBProperty] public int E_AverageRemainingObj;
    [DynamoDBProperty] public int EM_AverageRemainingObj;
    [DynamoDBProperty] public int M_AverageRemainingObj;
    [DynamoDBProperty] public int MP_AverageRemainingObj;
    [DynamoDBProperty] public int H_AverageRemainingObj;
    [DynamoDBProperty] public int StartSession;
    [DynamoDBProperty] public int EndSession;
    [DynamoDBProperty] public int DiagonalStripesCreated;
    [DynamoDBProperty] public int PowerCombinationsWithRainbow;
    [DynamoDBProperty] public int PowerCombinationsWithoutRainbow;
    [DynamoDBProperty] public int PowersCreated;
    [DynamoDBProperty] public int RainbowTapCounts;
    [DynamoDBProperty] public int TapBlasts;
    [DynamoDBProperty] public int MovesLessThanIdeal;
    [DynamoDBProperty] public int TotalSpentCoin;
    [DynamoDBProperty] public int TotalSpentGems;
    [DynamoDBProperty] public int BoostPowerUsed;
    [DynamoDBProperty] public int InGamePowerUsed;
    [DynamoDBProperty] public int TotalRescueCount;
    [DynamoDBProperty] public int TotalMultiRescueCount;
    [DynamoDBProperty] public int MaxRescueCount;
    [DynamoDBProperty] public int EasyLevelRetry;
    [DynamoDBProperty] public int EasyMediumLevelRetry;
    [DynamoDBProperty] public int MediumLevelRetry;
    [DynamoDBProperty] public int MediumPlusLevelRetry;
    [DynamoDBProperty] public int HardLevelRetry;
    [DynamoDBProperty] public int SpecialLevelRetry;
    [DynamoDBProperty] public int TotalLevelRetry;
    [DynamoDBProperty] public int TwoRainbowCombined;
    [DynamoDBProperty] public string ObjectiveType = "NA";
    [DynamoDBProperty] public int CoinRewards;
    [DynamoDBProperty] public string HammerPower = "0_0";
    [DynamoDBProperty] public string SwapPower = "0_0";
    [DynamoDBProperty] public string VerticleStripe = "0_0";
    [DynamoDBProperty] public string HorizontalStripe = "0_0";
    [DynamoDBProperty] public string RainbowPower = "0_0";
    [DynamoDBProperty] public string BombPower = "0_0";
    [DynamoDBProperty] public string OnFirePower = "0_0";
    [DynamoDBProperty] public string MovesPlusPower = "0_0";
    [DynamoDBProperty] public int LifeRefillCoins;
    [DynamoDBProperty] public int LevelSequence;
    [DynamoDBProperty] public int TotalCoins;
    [DynamoDBProperty] public int TotalGems;
    [DynamoDBProperty] public string UserType = "NA";
    [DynamoDBProperty] public int PurchaseCount;
    [DynamoDBProperty] public int ShopOpenCount;
    [DynamoDBProperty] public int DifficultyBy;

    /// <summary>
    /// A separate record with the same values (GameProcess: one level's result beside its best).
    /// </summary>
    public LevelData Copy()
    {
        return (LevelData)MemberwiseClone();
    }
}
