using UnityEngine;

/// <summary>
/// Remembers when a Facebook app request (such as "send_life") was last sent from one user to a
/// friend, as a Facebook timestamp kept in PlayerPrefs, so FacebookManager can allow the next one
/// only after 24 hours.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    public void Insert_FBAppRequestNode(string fromId, string toId, string requestType, string timestamp)
    {
        PlayerPrefs.SetString(NodeKey(fromId, toId, requestType), timestamp);
    }

    public void Remove_FBAppRequestNode(string fromId, string toId, string requestType)
    {
        PlayerPrefs.DeleteKey(NodeKey(fromId, toId, requestType));
    }

    /// <summary>
    /// The stored timestamp, or 0 when none is stored.
    /// </summary>
    public double Get_RequestTimeStamp(string fromId, string toId, string requestType)
    {
        double timestamp;
        if (double.TryParse(PlayerPrefs.GetString(NodeKey(fromId, toId, requestType), "0"), out timestamp))
            return timestamp;
        return 0;
    }

    string NodeKey(string fromId, string toId, string requestType)
    {
        return "FBAppRequest_" + fromId + "_" + toId + "_" + requestType;
    }
}
