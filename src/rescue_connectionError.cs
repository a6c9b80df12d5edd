/*
 * Shows a connection-error popup during rescue that keeps gameplay paused while it exists. All
 * three buttons close it after the same 0.5 s delay and differ only in the tap style. Disabling it
 * unpauses the game and opens the rescue screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LannoLin.Controllers;

public class rescue_connectionError : MonoBehaviour {

	public Button btnPositive;
	public Button btnNegative;
	public Button btnClose;
	// Use this for initialization
	IEnumerator Start () {
		if(GamePlayUI.instance!=null)
		{
			GamePlayUI.instance.isGamePaused = true;
		}
		// The pause flag is set again after 1 second, so a value cleared during that second is
		// overwritten.
		yield return new WaitForSeconds (1f);
		if (GamePlayUI.instance != null) {
			GamePlayUI.instance.isGamePaused = true;
		}
		// Pushes the popup to z -700 once the wait has finished.
		GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 0, -700); 
	}

	/// <summary>
	/// Takes a Transform rather than a Button, unlike the other two handlers; all three close the
	/// popup through OnClose.
	/// </summary>
	public void OnClosePressed(Transform clickedButton)
	{
		if (InputController.canInput) {
			Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.close_button, true);
			Invoke ("OnClose", 0.5f);
		}
	}

	public void OnPositionPressed (Button clickedButton)
	{
		if (InputController.canInput) {
			Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.green_button_type_2, true);
			Invoke ("OnClose", 0.5f); 
		}
	}

	public void OnNegativePressed(Button clickedButton)
	{
		if (InputController.canInput) {
			Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
			Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.orange_button, true);
			Invoke ("OnClose", 0.5f);
		}
	}

	void OnEnable()
	{
		if(GamePlayUI.instance!=null)
		{
			GamePlayUI.instance.isGamePaused = true;
		}
	}

	void OnDisable()
	{
		// Guarded because the gameplay UI may not exist; otherwise closing this popup always hands
		// over to the rescue screen.
		if(GamePlayUI.instance!=null)
		{
			GamePlayUI.instance.isGamePaused = false;
			GamePlayUI.instance.OpenRescueScreen ();
		}
	}
	void OnClose()
	{
		Singleton<StackManager>.Instance.OnBackButtonPressed(true);
	}
}
