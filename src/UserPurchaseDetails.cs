using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// One in-app purchase: a "PurchasedProduct" node of PurchaseDetails.xml and a row of the
/// server's purchase table, keyed by player and store order id. ProcessComplete turns 1 once the
/// reward has reached the server; FBLogin is 1 when the player was logged in to Facebook.
/// </summary>
[DynamoDBTable("gp_purchasedetails")]
public class UserPurchaseDetails
{
    [DynamoDBHashKey] public string Unique_Id = string.Empty;
    [DynamoDBRangeKey] public string Order_Id = string.Empty;
    [DynamoDBProperty] public string sku = string.Empty;
    [DynamoDBProperty] public string price = string.Empty;
    [DynamoDBProperty] public string Baseprice = string.Empty;
    [DynamoDBProperty] public string CurrancyCode = string.Empty;
    [DynamoDBProperty] public string PurchaseDate = string.Empty;
    [DynamoDBProperty] public int PurchasedGems;
    [DynamoDBProperty] public string InAppType = string.Empty;
    [DynamoDBProperty] public string Plateform = string.Empty;
    [DynamoDBProperty] public int PlayingDay;
    [DynamoDBProperty] public int ProcessComplete;
    [DynamoDBProperty] public string ProcessType = "0";
    [DynamoDBProperty] public int SessionCount;
    [DynamoDBProperty] public int ShopOpenCount;
    [DynamoDBProperty] public int Verified;
    [DynamoDBProperty] public int LastUnlockedLevel;
    [DynamoDBProperty] public int FBLogin;
    [DynamoDBProperty] public int LevelRetry;
}
