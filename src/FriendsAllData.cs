/// <summary>
/// A friend's profile row as the friends' progress query returns it.
/// </summary>
public class FriendsAllData
{
    public string FB_Id;
    public string Unique_Id;
    public int LastUnlockedLevel;
    public int Gold;
}
