/// <summary>
/// A friend's (or the player's own) best score on one level, for the friends' pictures on the map
/// and the level screens.
/// </summary>
public class FriendsLevelData
{
    public string FB_Id;
    public int LevelNo;
    public int LevelScore;
    public string Unique_Id;

    public FriendsLevelData()
    {
    }

    public FriendsLevelData(string fbId, int levelNo, int levelScore, string uniqueId = null)
    {
        FB_Id = fbId;
        LevelNo = levelNo;
        LevelScore = levelScore;
        Unique_Id = uniqueId;
    }
}
