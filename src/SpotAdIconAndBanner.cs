using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pictures of one cross-promoted game of one kind ("Icon" or "Banner"), loaded from the
/// banners folder by CrossPromotionBannerManager.LoadSpotAdSprites.
/// </summary>
public class SpotAdIconAndBanner
{
    public string GameName;
    public string ImageType;
    public List<Sprite> ImageList = new List<Sprite>();

    public SpotAdIconAndBanner(string _gameName, string _imageType)
    {
        GameName = _gameName;
        ImageType = _imageType;
    }
}
