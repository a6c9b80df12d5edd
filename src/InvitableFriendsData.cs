using UnityEngine;

/// <summary>
/// A Facebook friend who can be invited: id, name and, once downloaded, the picture. The picture
/// URL and silhouette flag passed in are not kept; FacebookManager downloads pictures by id.
/// </summary>
public class InvitableFriendsData
{
    public string id;
    public string name;
    public bool isImageDownloaded;
    public Sprite sprite;

    public InvitableFriendsData(string _id, string _name, bool _isSilhouette, string _pictureUrl)
    {
        id = _id;
        name = _name;
    }
}
