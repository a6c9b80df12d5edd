using UnityEngine;
using LannoLin.Controllers;

/// <summary>
/// The startup offer (StartupScreen): a gems pack or bundle shown on the episode map after a level
/// has been played, until the player buys one. Each showing raises the show count, which picks
/// the product StartupScreen sells (count modulo 3: 1 gems pack 1, 2 gems pack 2, 0 the bundle).
/// </summary>
public class StartupOfferController : Singleton<StartupOfferController>
{
    /// <summary>
    /// Set by LevelComplete for each finished level and cleared when the offer is shown, so it
    /// shows at most once per level played.
    /// </summary>
    [HideInInspector] public bool doShowPopup;
    [HideInInspector] public bool doShowOnEpisodeScreen = true;

    public bool isStartupOfferAvailable
    {
        get { return PlayerPrefs.GetInt("StartupOfferPurchased", 0) == 0; }
    }

    void OnEnable()
    {
        InAppDataManager.OnPurchaseCompleted += OnPurchaseCompleted;
    }

    void OnDisable()
    {
        InAppDataManager.OnPurchaseCompleted -= OnPurchaseCompleted;
    }

    public int GetOfferShowCount()
    {
        return PlayerPrefs.GetInt("StartupOfferShowCount", 0);
    }

    public void ShowStartupOffer(bool fromEpisodeScreen)
    {
        doShowPopup = false;
        PlayerPrefs.SetInt("StartupOfferShowCount", GetOfferShowCount() + 1);
        Singleton<StackManager>.Instance.SpawnUIScreen("StartupScreen", false, true);
    }

    void OnPurchaseCompleted(string productId, bool didSucceed)
    {
        if (didSucceed && productId.Contains("startupoffer"))
            PlayerPrefs.SetInt("StartupOfferPurchased", 1);
    }
}
