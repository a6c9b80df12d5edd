/*
 * Drives a slide-out settings panel outside gameplay: a main button toggles it, and its buttons
 * open the Settings, Help or exit flows. isPanelOpen is the state every open and close path reads.
 * ActivateSettingsPanel sets it and shows SettingContent. DeactivateSettingsPanel clears it at
 * once, re-enables scene particles and the current level, and hides the content only 0.35 s later
 * through DisableSettingsContent. Most button handlers first check InputController.canInput, start
 * an input delay and tap feedback, then run their real work through a delayed Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

public class SettingsPanel : MonoBehaviour
{

		//Settings Content
		public Transform SettingContent;

		//Is Open
		[HideInInspector]
		public bool isPanelOpen = false;

		//Called when settings main button is pressed
		public void OnSettingsMainButtonPressed (bool ignoreTouch = false)
		{
				// ignoreTouch lets a caller open or close the panel even while canInput is false.
				// A closed panel opens only when no GamePlayUI exists or its help is off screen,
				// while an open panel always closes.
				if (InputController.canInput || ignoreTouch) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.6f);
						Singleton<GameUIController>.Instance.OnButtonTap (transform.Find ("btn-settings-main/Image"), GameUIController.ButtonTypes.Circlebutton_blue, true);

						if (!isPanelOpen) {

								if (GamePlayUI.instance != null) {
										if (GamePlayUI.instance.isHelpOnScreen == false) {
												ActivateSettingsPanel ();
										}
								} else {
										ActivateSettingsPanel ();
								}
						} else
								DeactivateSettingsPanel ();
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
						Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.orange_button, true);
						// Invoke finds the method by its string name, so renaming OnSettignTap
						// without updating this string stops the screen from opening with no
						// compile error; the 0.5 s matches the input delay above.
						Invoke ("OnSettignTap", 0.5f);
				}
		}

		void OnSettignTap ()
		{
				// The screen is spawned from the Settings_google entry but renamed to Settings, so
				// lookups by object name find it under that name; a null result is left alone.
				GameObject SettingsObject = Singleton<StackManager>.Instance.SpawnUIScreen ("Settings_google", true, 0.7f, true);
				if (SettingsObject != null)
						SettingsObject.name = "Settings";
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
		public void OnExitButtonPressed (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.close_button, true);
						if (AudioManager.isSoundEnabled) {
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();
						}

						Invoke ("ExitEpisode", 0.7f);
				}
		}

		public void ExitEpisode ()
		{
				DeactivateSettingsPanel ();

				if (InputController.canInput) {
						Singleton<StackManager>.Instance.OnBackButtonPressed (false);
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				}
		}

		//Start Activation of settings panel
		public void ActivateSettingsPanel ()
		{
				SettingContent.gameObject.SetActive (true);
				isPanelOpen = true;
				GetComponent<Image> ().enabled = true;
		}

		//Start Deactivation of settings panel
		public void DeactivateSettingsPanel ()
		{
				isPanelOpen = false;
				// The Image stays enabled here and is turned off only by DisableSettingsContent
				// 0.35 s later, so the panel's backdrop remains through that window.
				GetComponent<Image> ().enabled = true;
				EpisodeScreenManager.instance._container_episodeContent.Find ("ParticleContainer").gameObject.SetActive (true);

				if (EpisodeScreenManager.instance.p_currentLevel.parent.name.Contains ("enable")) {
						EpisodeScreenManager.instance.p_currentLevel.gameObject.SetActive (true);
				}
				EpisodeScreenManager.instance.transform.Find ("EnvironmentParticle").gameObject.SetActive (true);

				Invoke ("DisableSettingsContent", 0.35f);
		}

		//Core of deactivating settings panel
		void DisableSettingsContent ()
		{
				GetComponent<Image> ().enabled = false;
				SettingContent.gameObject.SetActive (false);
		}
}
