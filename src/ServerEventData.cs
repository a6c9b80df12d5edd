using Amazon.DynamoDBv2.DataModel;

/// <summary>
/// Something the player did that the game reports to its server (a share, a shop visit, an ad
/// view, an offer shown): one row per event, keyed by player and time. Details holds the event's
/// values separated by ';'.
/// </summary>
[DynamoDBTable("gp_user_events_data")]
public class ServerEventData
{
    [DynamoDBHashKey] public string Unique_Id;
    [DynamoDBRangeKey] public string EventTime;
    [DynamoDBProperty] public string EventName;
    [DynamoDBProperty] public string Details;
}
