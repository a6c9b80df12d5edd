/*
 * Icon button that shows the current cross-promotion ad from SpotAdsManager and opens the
 * "TryOtherGameScreen" screen when tapped. When enabled, it reloads the banner sprites if their
 * count differs from what DataBaseManager expects. It then either starts listening for ad updates
 * at once or, when isCallMainScreen is set, leaves that to a caller of CallinMainScreen. A sibling
 * named "popup" is shown only for the "EN" locale, checked on enable and on each locale change.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
public class SpotAdButton : MonoBehaviour
{

    int NavigateURLIndex;
    public Sprite Spriteballoonparaise;
    public Sprite Spriteicp;
    public Sprite Spritecc;
    public Sprite Spritefcb;
    public bool isCallMainScreen = true;
    void OnEnable()
    {
        if (Singleton<DataBaseManager>.Instance != null && Singleton<CrossPromotionBannerManager>.Instance != null)
        {
            // Counts images across all entries, e.g. entries holding 2, 2 and 1 images give 5; a
            // mismatch with the expected download count triggers a reload.
            int TotalNumberOfSprites = Singleton<CrossPromotionBannerManager>.Instance.spotAdSpriteList.Sum(f => f.ImageList.Count);
            if (TotalNumberOfSprites != Singleton<DataBaseManager>.Instance.numberOfImagesToDownload)
            {
                Singleton<CrossPromotionBannerManager>.Instance.LoadSpotAdSprites("Banners");
            }
        }
        if (!isCallMainScreen)
        {
            Singleton<SpotAdsManager>.Instance.DisplayIndexinScreen(false);
            SpotAdsManager.OnSpotAdsUpdate += SpotAdsManager_OnSpotAdsUpdate;
            ChangeSpotAds();
        }
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;

        // Hidden first and re-shown only for EN, so any other locale leaves it off.
        transform.parent.Find("popup").gameObject.SetActive(false);
        if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale == "EN")
        {
            transform.parent.Find("popup").gameObject.SetActive(true);
        }
    }

    public void CallinMainScreen()
    {
        Singleton<SpotAdsManager>.Instance.DisplayIndexinScreen(false);
        SpotAdsManager.OnSpotAdsUpdate += SpotAdsManager_OnSpotAdsUpdate;
        ChangeSpotAds();
    }


    void SpotAdsManager_OnSpotAdsUpdate()
    {
        ChangeSpotAds();
    }
    void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
        SpotAdsManager.OnSpotAdsUpdate -= SpotAdsManager_OnSpotAdsUpdate;
    }
    void OnLocaleChanged(Locale locale)
    {
        transform.parent.Find("popup").gameObject.SetActive(false);
        if (locale.languageLocale == "EN")
        {
            transform.parent.Find("popup").gameObject.SetActive(true);
        }
    }

    void ChangeSpotAds()
    {
        // Nothing changes while GamePlayUI.withCreator is set or banners aren't downloaded yet; an
        // index of -1 hides this button.
        if (!GamePlayUI.withCreator && Singleton<SpotAdsManager>.Instance != null && Singleton<SpotAdsManager>.Instance.IsBannerDownloaded)
        {
            NavigateURLIndex = Singleton<SpotAdsManager>.Instance.DisplaySpotAdIndex;
            if (NavigateURLIndex > -1 && Singleton<CrossPromotionBannerManager>.Instance != null)
            {
                // The icon is chosen by matching an entry's GameName to the ApplicationName of the
                // ad at the display index, taking that entry's first image.
                List<SpotAdIconAndBanner> imageList = Singleton<CrossPromotionBannerManager>.Instance.spotAdSpriteList.FindAll(f => f.ImageType == "Icon");
                if (imageList != null && imageList.Count > NavigateURLIndex)
                {
                    Sprite _sprite = imageList.Find(f => f.GameName == Singleton<SpotAdsManager>.Instance.lstSpotAdsDisplay[NavigateURLIndex].ApplicationName).ImageList[0];
                    if (_sprite != null && GetComponent<Image>() != null)
                    {
                        GetComponent<Image>().sprite = _sprite;
                    }
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void OnDownloadPressed(Button btn)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(1f);
            Singleton<UIAudioController>.Instance.OnButtonTap(btn, ButtonTypes.Green_button_type_1);
            // Input is blocked for 1 second, covering the 0.3-second wait before the screen opens.
            Invoke("NavigateToURL", 0.3f);
        }
    }
    void NavigateToURL()
    {
        Singleton<StackManager>.Instance.SpawnUIScreen("TryOtherGameScreen");
    }
}
