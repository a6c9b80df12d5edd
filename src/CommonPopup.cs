/*
 * Drives a generic popup with positive, negative and close buttons. Each button, if input is
 * allowed, locks input for half a second, plays the tap effect for its button type and then pops
 * the screen stack after the same delay. Enabling the popup pauses gameplay. Disabling it unpauses
 * only when the top screen is not a shop, rescue or power purchase screen; in those cases the
 * pause is left on.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using LannoLin.Controllers;

public class CommonPopup : MonoBehaviour
{
    public Text txtTitle;
    public Text txtContent;

    public Button btnPositive;
    public Button btnNegative;
    public Button btnClose;


    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        // One second after start, the popup's anchored z is set to -600.
        gameObject.transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, -600);
    }

    public void OnClosePressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button);
            // OnClose is called by name string, and the 0.5 second wait matches the input lock so
            // a second tap cannot queue another close.
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnPositionPressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.green_button_type_2);
            Invoke("OnClose", 0.5f);
        }
    }

    public void OnNegativePressed(Button clickedButton)
    {
        if (InputController.canInput)
        {
            Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
            Singleton<GameUIController>.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.orange_button);
            Invoke("OnClose", 0.5f);
        }
    }

    private void OnEnable()
    {
        if (GamePlayUI.instance)
        {
            GamePlayUI.instance.isGamePaused = true;
        }
    }

    void OnDisable()
    {
        GameObject currentScreen = StackManager.Instance.PeekScreen();
        if (currentScreen != null &&
            currentScreen.name != "ShopScreen" &&
            currentScreen.name != "Rescue" &&
            !currentScreen.name.Contains("PowerPurchase") &&
            currentScreen.name != "SuperSaleShopScreen")
        {
            if (GamePlayUI.instance)
            {
                GamePlayUI.instance.isGamePaused = false;
            }
        }
        else
        {
            // With no screen left on the stack, the game is also unpaused.
            if (currentScreen == null)
            {
                if (GamePlayUI.instance)
                {
                    GamePlayUI.instance.isGamePaused = false;
                }
            }
        }
    }
    private void OnClose()
    {
        Singleton<StackManager>.Instance.OnBackButtonPressed();
    }
}
