using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooses which cross-promoted game the spot ad buttons show: the games that have an icon among
/// CrossPromotionBannerManager's spot ad sprites, in turn. OnSpotAdsUpdate tells the buttons to
/// redraw.
/// </summary>
public class SpotAdsManager : Singleton<SpotAdsManager>
{
    public class SpotAdData
    {
        public string ApplicationName;
    }

    public static event Action OnSpotAdsUpdate;

    [HideInInspector] public List<SpotAdData> lstSpotAdsDisplay = new List<SpotAdData>();
    /// <summary>
    /// Index into lstSpotAdsDisplay of the game shown now; -1 when there is none.
    /// </summary>
    [HideInInspector] public int DisplaySpotAdIndex = -1;

    public bool IsBannerDownloaded
    {
        get { return Singleton<CrossPromotionBannerManager>.Instance.spotAdSpriteList.Count > 0; }
    }

    /// <summary>
    /// Rebuilds the list from the loaded icons and keeps the current game, or moves on to the next
    /// one when moveToNext is true.
    /// </summary>
    public void DisplayIndexinScreen(bool moveToNext)
    {
        lstSpotAdsDisplay.Clear();
        foreach (SpotAdIconAndBanner icon in Singleton<CrossPromotionBannerManager>.Instance.spotAdSpriteList.FindAll(f => f.ImageType == "Icon"))
        {
            lstSpotAdsDisplay.Add(new SpotAdData { ApplicationName = icon.GameName });
        }

        int index = DisplaySpotAdIndex;
        if (lstSpotAdsDisplay.Count == 0)
            index = -1;
        else if (moveToNext || index < 0 || index >= lstSpotAdsDisplay.Count)
            index = (index + 1) % lstSpotAdsDisplay.Count;

        if (index != DisplaySpotAdIndex)
        {
            DisplaySpotAdIndex = index;
            if (OnSpotAdsUpdate != null)
                OnSpotAdsUpdate();
        }
    }
}
