using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

/// <summary>
/// Cross-promotion popup ("TryOtherGameScreen") showing the big banner that
/// CrossPromotionBannerManager picked. Tapping it marks that game as clicked ("Clicked_" + title,
/// which the banner loader skips from then on) and drops its banners; when none is left, the spot
/// ad button that opened the popup (BtnSpotAd) is hidden. clickedfrom names the screen that opened
/// it, for the analytics event.
/// </summary>
public class TryOtherGameScreen : MonoBehaviour, INavigationController
{
    public Image imgBanner;
    [HideInInspector] public GameObject BtnSpotAd;
    [HideInInspector] public string clickedfrom = "EpisodeScreen";

    void OnEnable()
    {
        LocalBannersData banner = Singleton<CrossPromotionBannerManager>.Instance.LastShowedBanner;
        if (banner != null && imgBanner != null)
            imgBanner.sprite = banner.BigBanner;
    }

    public void OnBannerPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            LocalBannersData banner = Singleton<CrossPromotionBannerManager>.Instance.LastShowedBanner;
            if (banner != null)
            {
                PlayerPrefs.SetInt("Clicked_" + banner.GameTitle.ToUpper(), 1);
                FirebaseController.analytics.LogEventWithSingleParameter("try_other_game", "clicked_from", clickedfrom);
                Singleton<CrossPromotionBannerManager>.Instance.RemoveClickedBanner();
            }
            if (Singleton<CrossPromotionBannerManager>.Instance.LastShowedBanner == null && BtnSpotAd != null)
                BtnSpotAd.SetActive(false);
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.5f);
        }
    }

    void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed(true);
    }

    public bool OnBackButton()
    {
        return true;
    }
}
