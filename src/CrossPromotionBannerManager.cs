/*
 * Builds cross-promotion banner sprites from PNG files saved under the persistent data path. Awake
 * and every save rescan the Banners folder, pair each game's big and small pictures into one
 * LocalBannersData entry, and skip games already installed or already clicked. ShuffleLocalBanner
 * picks a random complete entry as LastShowedBanner, and RemoveClickedBanner drops that game
 * before picking again. LoadSpotAdSprites separately groups spot ad pictures into spotAdSpriteList
 * by game and kind.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class CrossPromotionBannerManager : Singleton<CrossPromotionBannerManager>
{
    [SerializeField]
    private List<LocalBannersData> lstLocalBanners = new List<LocalBannersData>();
    [SerializeField]
    public LocalBannersData LastShowedBanner;
    /// <summary>
    /// Spot ad pictures per game and kind, filled by LoadSpotAdSprites.
    /// </summary>
    public List<SpotAdIconAndBanner> spotAdSpriteList = new List<SpotAdIconAndBanner>();

    private void Awake()
    {
        CheckAndLoadBanners("Banners");
    }

    public void SaveBannerToPath(Texture2D texture, string filename)
    {
        DirectoryInfo checkDirectory = new DirectoryInfo(Application.persistentDataPath + "/Banners");
        if (!checkDirectory.Exists)
        {
            checkDirectory.Create();
        }
        // Rescanning after the write puts the new picture into the list at once; existing entries
        // get fresh sprites rather than duplicates.
        File.WriteAllBytes(Application.persistentDataPath + "/Banners/" + filename, texture.EncodeToPNG());
        CheckAndLoadBanners("Banners");
    }
    public bool CheckIfBannerExists(string bannerName)
    {
        if (File.Exists(Application.persistentDataPath + "/Banners/" + bannerName))
        {
            return true;
        }
        return false;
    }
    private void CheckAndLoadBanners(string folderName = "Banners")
    {
        DirectoryInfo checkDirectory = new DirectoryInfo(Application.persistentDataPath + "/" + folderName);
        if (!checkDirectory.Exists)
        {
            checkDirectory.Create();
        }
        FileInfo[] info = checkDirectory.GetFiles();
        foreach (FileInfo f in info)
        {
            // Names need at least four '-'-separated parts. "Game-a-b-7-big.png" gives title Game
            // and banner ID 7, and because it contains "big" it fills the big banner slot.
            string[] bannerData = f.Name.Replace(".png", string.Empty).Trim().Split('-');
            Texture2D image = LoadTextureFromFile(f.Name);
            image.name = f.Name;
            // Installed titles and the Clicked_ key are checked in upper case, so "Game" is looked
            // up as "GAME".
            if (!UserProfile.instance.OtherInstalledGames.Contains(bannerData[0].ToUpper()) &&
                PlayerPrefs.GetInt("Clicked_" + bannerData[0].ToUpper(),0)==0)
            {
                // Matching on both ID and title merges a game's big and small files into one
                // entry, whichever file comes first.
                int index = lstLocalBanners.FindIndex(delegate (LocalBannersData f1) {
                    return f1.BannerId == bannerData[3] && f1.GameTitle == bannerData[0];
                });
                if (index > -1)
                {
                    if (f.Name.Contains("big"))
                    {
                        lstLocalBanners[index].BigBanner = CreateBannerSprite(image);
                    }
                    else
                    {
                        lstLocalBanners[index].SmallBanner = CreateBannerSprite(image);
                    }
                }
                else
                {
                    LocalBannersData newBanner = new LocalBannersData();
                    newBanner.BannerId = bannerData[3];
                    newBanner.GameTitle = bannerData[0];
                    if (f.Name.Contains("big"))
                    {
                        newBanner.BigBanner = CreateBannerSprite(image);
                    }
                    else
                    {
                        newBanner.SmallBanner = CreateBannerSprite(image);
                    }
                    lstLocalBanners.Add(newBanner);
                }
            }
        }
    }
    /// <summary>
    /// Reloads the spot ad pictures from the folder: part 0 of a file name ("Title-...") is the
    /// game, and a name containing "icon" is an icon, any other a banner.
    /// </summary>
    public void LoadSpotAdSprites(string folderName)
    {
        // Clearing first keeps repeated calls from appending the same pictures twice, and a
        // missing folder leaves the list empty.
        spotAdSpriteList.Clear();
        DirectoryInfo checkDirectory = new DirectoryInfo(Application.persistentDataPath + "/" + folderName);
        if (!checkDirectory.Exists)
        {
            return;
        }
        foreach (FileInfo f in checkDirectory.GetFiles("*.png"))
        {
            string gameName = f.Name.Split('-')[0];
            // For "Game-Icon-1.png" the game is Game and, because the lowercase name contains
            // "icon", the kind is Icon. Several files of one game and kind share one entry's
            // ImageList.
            string imageType = f.Name.ToLower().Contains("icon") ? "Icon" : "Banner";
            SpotAdIconAndBanner entry = spotAdSpriteList.Find(s => s.GameName == gameName && s.ImageType == imageType);
            if (entry == null)
            {
                entry = new SpotAdIconAndBanner(gameName, imageType);
                spotAdSpriteList.Add(entry);
            }
            Texture2D image = LoadTextureFromFile(f.Name);
            image.name = f.Name;
            entry.ImageList.Add(CreateBannerSprite(image));
        }
    }
    public void RemoveClickedBanner()
    {
        // Removes every entry with the shown banner's title, not only that banner's ID.
        lstLocalBanners.RemoveAll(f => f.GameTitle == LastShowedBanner.GameTitle);
        ShuffleLocalBanner();
    }
    public void ShuffleLocalBanner()
    {
        // Only entries with both a big and a small sprite can be shown. Random.Range with int
        // bounds excludes Count, so every index is valid, and an empty list sets LastShowedBanner
        // to null.
        var lis = lstLocalBanners.FindAll(f => f.BigBanner != null && f.SmallBanner != null);
        if (lis.Count > 0)
        {
            LastShowedBanner = lis[UnityEngine.Random.Range(0, lis.Count)];
        }
        else
        {
            LastShowedBanner = null;
        }
            
    }
    private Sprite CreateBannerSprite(Texture2D banner) {
        Sprite s = Sprite.Create(banner, new Rect(0, 0, banner.width, banner.height), new Vector2(0.5f, 0.5f));
        s.name = banner.name;
        return s;
    }
    private Texture2D LoadTextureFromFile(string filename)
    {
        Texture2D tex = null;
        // Returns null when the file is absent; LoadImage resizes the 1x1 texture to the PNG's
        // size.
        if (File.Exists(Application.persistentDataPath + "/Banners/" + filename))
        {
            byte[] fileData;
            fileData = File.ReadAllBytes(Application.persistentDataPath + "/Banners/" + filename);
            tex = new Texture2D(1, 1);
            tex.LoadImage(fileData);
        }
        return tex;
    }
}
