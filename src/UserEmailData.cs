using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// An e-mail login of the game's own (the "RV" screens): the address, its password and the player
/// it belongs to.
/// </summary>
[DynamoDBTable("gp_useremaildata")]
public class UserEmailData
{
    [DynamoDBHashKey] public string EmailId;
    [DynamoDBProperty] public string Password;
    [DynamoDBProperty] public string Unique_Id;
}
