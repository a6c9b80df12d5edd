/*
 * Quit-level popup shown during play. Enabling it pauses the game, shows the remaining hearts, and
 * switches between cage-mode and regular fairy art. Disabling it unpauses the game and, unless a
 * quit is under way, shows the power panel again. Keep playing pops the popup; quit pops it, stops
 * the background and asks GamePlayUI to leave the level.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
using System.Collections.Generic;
public class QuitConfirmLevel : MonoBehaviour
{
	/// <summary>
	/// Set only in OnQuit. While true, OnDisable does not show the power panel again.
	/// </summary>
	bool isQuittingGame = false;
	public Transform CagemodeFairy;
	public List<Transform> RegularModeFairy = new List<Transform>();

	private void OnEnable()
	{
		GamePlayUI.instance.isGamePaused = true;
		isQuittingGame = false;
		SetHearts();
		if (GamePlayUI.instance.IsCageMode)
		{
			CagemodeFairy.gameObject.SetActive(true);
			foreach(Transform TmpR in RegularModeFairy)
				TmpR.gameObject.SetActive(false);
		}
		else
		{
			CagemodeFairy.gameObject.SetActive(false);
			foreach(Transform TmpR in RegularModeFairy)
				TmpR.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows livesCount + 1 of the first five heart children. With livesCount 2, children 0 to 2
	/// are on and 3 to 4 are off. The heart container needs at least five children.
	/// </summary>
	private void SetHearts()
	{
		Transform heart = transform.Find("MainContent/Content/Image-Hearts");
		for (int i = 0; i < 5; i++)
		{
			if (i < LifeController.Instance.livesCount + 1)
			{
				heart.GetChild(i).gameObject.SetActive(true);
			}
			else
			{
				heart.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	private void OnDisable()
	{
		// The null check covers teardown, when GamePlayUI may already be gone.
		if (GamePlayUI.instance != null)
		{
			GamePlayUI.instance.isGamePaused = false;
			if (!isQuittingGame)
				GamePlayUI.instance.ShowPowerPanel(0f, false);
		}
	}
	public void OnCloseButtonPressed(Transform clickedButton)
	{

		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
			Invoke("OnClose", 0.5f);
		}
	}

	private void OnClose()
	{
		StackManager.Instance.OnBackButtonPressed(true);
	}

	public void OnKeepPlayingButtonPressed(Button clickedButton)
	{

		if (InputController.canInput)
		{

        	InputController.Instance.DisableInputForDelay(0.5f);
			GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
			Invoke("OnClose", 0.5f);
		}

    }

    public void OnQuitButtonPressed(Button clickedButton)
    {
		if (InputController.canInput)
		{
			InputController.Instance.DisableInputForDelay(0.5f);
			GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Circlebutton_orange, true);
			Invoke("OnQuit", 0.5f);
		}
	}

	private void OnQuit()
	{
		// The stack pop comes first, then the background stops and the level quit is scheduled 0.4
		// s later.
		StackManager.Instance.OnBackButtonPressed(true);
		GamePlayUI.instance.gameplayBG.Stop();
		if(GamePlayUI.instance!=null)
		{
			GamePlayUI.instance.OnLevelQuit(0.4f);
			isQuittingGame=true;
		}

	}

}
