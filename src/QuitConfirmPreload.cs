/*
 * Quit prompt used outside the screen stack. Close, keep playing and Escape just deactivate it,
 * while quit calls QuitGame on the MainMenu object's MainScene and destroys this popup.
 */
using UnityEngine;
using LannoLin.Controllers;

public class QuitConfirmPreload : MonoBehaviour
{

    public void OnCloseButtonPressed(Transform clickedButton)
    {
		if(InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			Invoke("OnClose", 0.5f);
		}
    }

    public void OnKeepPlayingButtonPressed(Transform clickedButton)
    {
		if(InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			Invoke("OnClose", 0.5f);
		}
    }

    public void OnQuitButtonPressed(Transform clickedButton)
    {
		if(InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			Invoke("OnQuit", 0.5f);
		}
    }

    private void OnClose()
    {
        gameObject.SetActive(false);
    }

    private void OnQuit()
    {
        // Requires a GameObject named "MainMenu" that carries a MainScene component.
        GameObject.Find("MainMenu").GetComponent<MainScene>().QuitGame(0.5f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Escape closes the popup at once, with no input check and no delay.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClose();
        }
    }
}
