using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// The player's row in the server's profile table, one per Unique_Id. The server finds a row by
/// FB_Id or AdvertisingId through its indexes; balances and counters are the ones the device
/// keeps in UserData.xml and PlayerPrefs.
/// </summary>
[DynamoDBTable("gp_userprofile")]
public class UsersProfileData
{
    [DynamoDBHashKey] public string Unique_Id = string.Empty;
    [DynamoDBProperty] public string FB_Id = string.Empty;
    [DynamoDBProperty] public string AdvertisingId = "NA";
    [DynamoDBProperty] public int LastUnlockedLevel;
    [DynamoDBProperty] public int Gold;
    [DynamoDBProperty] public int FreeGold;
    [DynamoDBProperty] public int PurchasedGold;
    [DynamoDBProperty] public int SpentGold;
    [DynamoDBProperty] public int Gems;
    [DynamoDBProperty] public int FreeGems;
    [DynamoDBProperty] public int PurchasedGems;
    [DynamoDBProperty] public int SpentGems;
    [DynamoDBProperty] public string UserType = "NA";
    [DynamoDBProperty] public string FirstPlayingDay = "0";
    [DynamoDBProperty] public string LastPlayedDate = "0";
    [DynamoDBProperty] public string UserName = string.Empty;
    [DynamoDBProperty] public string EmailId = "NA";
    [DynamoDBProperty] public int TotalInAppCount;
    [DynamoDBProperty] public int ShopOpenCount;
    [DynamoDBProperty] public string EpisodeRewardStatus = "NA";
    [DynamoDBProperty] public string EpisodeStartTime = "0";
    [DynamoDBProperty] public int OfferId;
    [DynamoDBProperty] public string Version = string.Empty;
    [DynamoDBProperty] public string PlatForm = string.Empty;
}
