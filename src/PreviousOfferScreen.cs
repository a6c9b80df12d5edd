/*
 * Shows an offer pop-up that closes by itself when the offer countdown ends, or after a 0.5 second
 * delay when OK or close is tapped. The header uses the offer title in English and a localized
 * string otherwise. Closing pops the screen stack and, when isPopupClicked is set, reports an
 * offer click. When the episode screen flags a pending cat animation, disabling the pop-up plays
 * the cat walk-in and clears the flag.
 */
using UnityEngine;
using LannoLin.Controllers;
using DG.Tweening;
using UnityEngine.UI;

public class PreviousOfferScreen : MonoBehaviour
{
    public Text txtHeader;

    [HideInInspector]
    public bool isPopupClicked;
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so the static event does not keep calling a
        // disabled screen.
        OfferController.OnOfferCountDownCompleted += OfferController_OnOfferCountDownCompleted;
    }

    void Start()
    {
        if (txtHeader != null)
        {
            if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale == "EN")
                txtHeader.text = Singleton<OfferController>.Instance.GetOfferTitle();
            else
                txtHeader.text = Singleton<LocaleManager>.Instance.GetTextFromID("txtOfferTitle");
        }
    }
    void OnDisable()
    {
        OfferController.OnOfferCountDownCompleted -= OfferController_OnOfferCountDownCompleted;
        if(EpisodeScreen.instance.IsCatAnimation)
        {
            CatSpineAnimationForSale.instance.CatWalkInAnimation();
            EpisodeScreen.instance.IsCatAnimation = false;
        }
    }
    void OfferController_OnOfferCountDownCompleted()
    {
        // Blocks input briefly while the countdown closes the pop-up.
        Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
        OnClose();
    }

    public void OnOkPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);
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
        // Reports the countdown click only when isPopupClicked was set on this screen.
        if (isPopupClicked)
        {
            Singleton<DataBaseManager>.Instance.UpdateIndividualOfferCountdownClick();
        }
    }
}
