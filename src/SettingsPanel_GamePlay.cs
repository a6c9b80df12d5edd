/*
 * Runs the in-game pause panel: opening it pauses play through GamePlayUI.isGamePaused and turns
 * on a BoxCollider2D and the panel Image, and closing it reverses these and restarts the match
 * hint. isPanelOpen holds the state; closing clears it at once but hides SettingContent only after
 * the 0.35 s DisableSettingsContent call. Settings, Help and Exit buttons play tap feedback, block
 * input for 0.5 s, and act through a delayed Invoke.
 */
using UnityEngine;
using LannoLin;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class SettingsPanel_GamePlay : MonoBehaviour
{

		//Settings Content
		public Transform SettingContent;

		//Is Open
		[HideInInspector]
		public bool isPanelOpen = false;

		//Called when settings main button is pressed
		public void OnSettingsMainButtonPressed (bool ignoreTouch = false)
		{
				if (InputController.canInput || ignoreTouch) {
						Singleton<GameUIController>.Instance.OnButtonTap (transform.Find ("btn-settings-main/Image"), GameUIController.ButtonTypes.Circlebutton_blue, true);
						Singleton<InputController>.Instance.DisableInputForDelay (0.6f);
						// While help is on screen neither branch runs, so the tap gives feedback
						// but the panel stays as it is. Otherwise a closed panel opens and an open
						// one closes, with the power panel hidden or shown to match;
						// ToggleSettingsPanel leaves the power panel alone.
						if (!isPanelOpen && !GamePlayUI.instance.isHelpOnScreen) {
								ActivateSettingsPanel ();
								GamePlayUI.instance.HidePowerPanel (false);
						}
						else if (!GamePlayUI.instance.isHelpOnScreen) {
								DeactivateSettingsPanel ();
								GamePlayUI.instance.ShowPowerPanel (0.0f, false);
						}
				}
		}

		//Toggle Settings panel
		public void ToggleSettingsPanel ()
		{
				Singleton<InputController>.Instance.DisableInputForDelay (0.6f);

				if (!isPanelOpen)
						ActivateSettingsPanel ();
				else
						DeactivateSettingsPanel ();
		}

		//Called when setting button is pressed
		public void OnSettingsButtonPressed (Button clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Circlebutton_orange, true);
						Invoke ("OnSetting", 0.5f);
				}
		}

		void OnSetting ()
		{
				// The pause panel is closed first, which also unpauses play, before the Settings
				// screen is spawned.
				DeactivateSettingsPanel ();
				Singleton<StackManager>.Instance.SpawnUIScreen ("Settings", true, 0.7f, true);
		}

		//Called when help button is pressed
		public void OnHelpButtonPressed (Button clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Circlebutton_orange, true);
						Invoke ("OnHelp", 0.5f);

				}
		}

		void OnHelp ()
		{
				Singleton<StackManager>.Instance.SpawnUIScreen ("Help", true, 0.7f, true);
		}

		//Called when Replay button is pressed
		public void OnReplayButtonPressed ()
		{
		}

		//Called when quit button is pressed
		public void OnExitButtonPressed (Button clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Circlebutton_orange, true);
						Invoke ("OnExit", 0.5f);
				}
		}

		void OnExit ()
		{
				GamePlayUI.instance.OnQuitButtonPressed ();
		}

		//Start Activation of settings panel
		public void ActivateSettingsPanel ()
		{
				GamePlayUI.instance.isGamePaused = true;
				SettingContent.gameObject.SetActive (true);
				isPanelOpen = true;
				GetComponent<Image> ().enabled = true;

				GetComponent<BoxCollider2D> ().enabled = true;
				// Only the z of the anchored position changes, to -481, while x and y are kept.
				GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (GetComponent<RectTransform> ().anchoredPosition3D.x, GetComponent<RectTransform> ().anchoredPosition3D.y, -481f);
		}

		//Start Deactivation of settings panel
		public void DeactivateSettingsPanel ()
		{
				GamePlayUI.instance.isGamePaused = false;
				isPanelOpen = false;
				GetComponent<Image> ().enabled = true;
				// The collider is turned off right away, while the Image stays on until
				// DisableSettingsContent runs 0.35 s later.
				GetComponent<BoxCollider2D> ().enabled = false;
				Invoke ("DisableSettingsContent", 0.35f);
				MatchIndicator.instance.StartHint ();
		}

		//Core of deactivating settings panel
		void DisableSettingsContent ()
		{
				GetComponent<Image> ().enabled = false;
				SettingContent.gameObject.SetActive (false);
		}
}
