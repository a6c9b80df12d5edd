using UnityEngine;

/// <summary>
/// A cross-promotion banner found on disk: the other game's title, the banner id and its big and
/// small pictures.
/// </summary>
public class LocalBannersData
{
    public string GameTitle;
    public string BannerId;
    public Sprite BigBanner;
    public Sprite SmallBanner;
}
