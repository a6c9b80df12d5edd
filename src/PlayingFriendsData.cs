using UnityEngine;

/// <summary>
/// A Facebook friend who plays the game: id and name from Facebook, the picture once downloaded,
/// and the friend's progress once the server has answered. The picture URL passed in is not kept;
/// FacebookManager downloads pictures by id.
/// </summary>
public class PlayingFriendsData
{
    public string id;
    public string name;
    public string uniqueId;
    public int LastUnlockedLevel;
    public bool canSendLife;
    public bool isImageDownloaded;
    public Sprite sprite;

    public PlayingFriendsData(string _id, string _name, string _pictureUrl)
    {
        id = _id;
        name = _name;
    }

    public PlayingFriendsData(string _id, string _name, int _lastUnlockedLevel)
    {
        id = _id;
        name = _name;
        LastUnlockedLevel = _lastUnlockedLevel;
    }
}
