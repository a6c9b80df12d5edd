/*
 * Backs the settings screen in the side panel. On enable it fills in the language flags, app
 * version, player id, notification checkmark and the Facebook and account buttons, and it keeps
 * them current through six static events subscribed in OnEnable and removed in OnDisable. Most
 * button handlers check InputController.canInput, start an input delay, play a sound and then act
 * after a short Invoke; several first close the parent RightSide_Panel and then spawn another
 * screen through StackManager. Login state for Facebook, Google game services and the email
 * account is read from their managers and PlayerPrefs on each refresh rather than stored here.
 */
using UnityEngine;
using LannoLin;
using LannoLin.Controllers;
using UnityEngine.UI;

public class SettingsScreen : MonoBehaviour
{
		public Image languageFlag;
		public Image language_Flag;
		public Transform BtnFacebookConnect;
		public Transform BtnGoogleLogin;
		public Text txt_GoogleLogin;
		public Text txt_email;
		public Text txt_appverstion;
		public Text txt_playerid;
		public Transform BtnRVConnect;
		public GameObject notificationContainer;

		/// <summary>
		/// Each += here has a matching -= in OnDisable; a subscription left without its removal
		/// would keep the static event holding this component and calling its handlers after the
		/// screen is disabled.
		/// </summary>
		void OnEnable ()
		{
				LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
				FacebookManager.OnLoginCompleted += OnLoginCompleted;
				FacebookManager.OnLogoutCompleted += OnLogoutCompleted;

				GameServices.AuthenticationResult += OnGoogleLoginStatusChanged;
				GameServices.onSignOut += OnGoogleSignOut;
				DataBaseManager.OnUserLoginCompleted += OnUserLoginCompleted;
				SetLanguageFlag ();

				txt_appverstion.text = "V " + UserProfile.instance.AppVersion;
				// The Facebook and RV buttons are refreshed 0.1 s after enabling; both timers name
				// their method by string, so a renamed method must be updated in these strings
				// too.
				Invoke ("UpdateFacebookButton", 0.1f);
				if (UserProfile.uniqueId != string.Empty && UserProfile.uniqueId != string.Empty && UserProfile.uniqueId.Length >= 15) {
						// The shown id comes from the part after the first colon (up to any second
						// colon), split on dashes, keeping its last two pieces: for an id of the
						// form x:a-b-c the text is b-c. The localized txtUserId label is put in
						// front only when the locale is EN.
						string[] uids = UserProfile.uniqueId.Split (':');
						if (uids.Length > 1) {
								uids = uids [1].Split ('-');
								if (Singleton<LocaleManager>.Instance.currentLocale.languageLocale != "EN") {
										txt_playerid.text = uids [uids.Length - 2] + "-" + uids [uids.Length - 1];
								} else {
										txt_playerid.text = Singleton<LocaleManager>.Instance.GetTextFromID ("txtUserId") + ": " + uids [uids.Length - 2] + "-" + uids [uids.Length - 1];
								}
						}
				}
				BtnGoogleLogin.gameObject.SetActive (false);

				// notificationsEnabled defaults to 1, so a player who never touched the toggle
				// sees the checkmark.
				if (PlayerPrefs.GetInt ("notificationsEnabled", 1) == 1) {
						notificationContainer.transform.Find ("Image-icon-1/img-checkmark").gameObject.SetActive (true);
				} else {
						notificationContainer.transform.Find ("Image-icon-1/img-checkmark").gameObject.SetActive (false);
				}

				Invoke ("UpdateRVButton", 0.1f);
		}

		void OnDisable ()
		{
				LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
				FacebookManager.OnLoginCompleted -= OnLoginCompleted;
				FacebookManager.OnLogoutCompleted -= OnLogoutCompleted;
				GameServices.AuthenticationResult -= OnGoogleLoginStatusChanged;
				GameServices.onSignOut -= OnGoogleSignOut;
				DataBaseManager.OnUserLoginCompleted -= OnUserLoginCompleted;
		}

		void OnUserLoginCompleted (DataBaseManager.UserCustomLoginResponse loginResponse)
		{
				UpdateRVButton ();
		}


		/// <summary>
		/// The success flag is not read here; either way input is held for 0.5 s and the Facebook
		/// button is redrawn from FacebookManager's current state after the same delay.
		/// </summary>
		void OnLoginCompleted (bool isSuccess)
		{
				Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				Invoke ("UpdateFacebookButton", 0.5f);
		}

		void DisableSidePanel ()
		{
				transform.parent.GetComponent<RightSide_Panel> ().onClosePresses (true);
		}

		void OnLogoutCompleted (bool isSuccess)
		{
				Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				Invoke ("UpdateFacebookButton", 0.5f);
		}

		void OnLocaleChanged (Locale locale)
		{
				languageFlag.sprite = locale.languageFlag;
				language_Flag.sprite = locale.languageFlag;

		}

		/// <summary>
		/// Flags are shown only when at least two locales are available; with one or none, the
		/// parent objects of both flag images are hidden.
		/// </summary>
		void SetLanguageFlag ()
		{
				var availableLanguageCount = 0;
				foreach (var item in Singleton<LocaleManager>.Instance.locales) {
						if (item.isAvailable)
								availableLanguageCount++;
				}
				if (availableLanguageCount >= 2) {
						var currentLanguage = Singleton<LocaleManager>.Instance.GetCurrentLocale ();
						languageFlag.sprite = currentLanguage.languageFlag;
						language_Flag.sprite = currentLanguage.languageFlag;
				} else {
						languageFlag.transform.parent.gameObject.SetActive (false);
						language_Flag.transform.parent.gameObject.SetActive (false);
				}
		}

		//Called when Exit button is Pressed
		public void OnExitButtonPressed (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						if (AudioManager.isSoundEnabled) {
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();
						}
						// The clicked button's particle child is switched on, and the side panel
						// exit follows 0.35 s later.
						clickedButton.Find ("particle").gameObject.SetActive (true);
						Invoke ("ExitEpisode", 0.35f);
				}
		}

		//Activation code to close settings screen
		void ExitEpisode ()
		{
				transform.parent.GetComponent<RightSide_Panel> ().onExitEpisode ();
		}

		//Called when Notification button is Pressed
		public void OnNotificationPressed (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						if (AudioManager.isSoundEnabled) {
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();
						}

						// The stored value decides the toggle: 1 becomes 0 with the checkmark
						// hidden, any other value becomes 1 with it shown. PlayerPrefs.Save then
						// writes the change at once.
						if (PlayerPrefs.GetInt ("notificationsEnabled", 1) == 1) {
								clickedButton.Find ("Image-icon-1/img-checkmark").gameObject.SetActive (false);
								PlayerPrefs.SetInt ("notificationsEnabled", 0);
						} else {
								clickedButton.Find ("Image-icon-1/img-checkmark").gameObject.SetActive (true);
								PlayerPrefs.SetInt ("notificationsEnabled", 1);
						}
						PlayerPrefs.Save ();
				}
		}

		//Called when email account button is pressed

		public void OnRVButtonPressed (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						Invoke ("OnRVLoginClick", 0.5f);

				}
		}

		void OnRVLoginClick ()
		{
				// The side panel is closed before any branch runs. With no internet, input is
				// re-enabled right away and an error message is shown.
				transform.parent.GetComponent<RightSide_Panel> ().Close_Restart ();

				if (!UserProfile.instance.isInternetAvailable ()) {
						Singleton<InputController>.Instance.EnableInput ();
						Singleton<StackManager>.Instance.ShowMessage ("txt_error", "msg_internet", false);
				} else
				if (UserProfile.UserEmailId != "NA") {
						Singleton<StackManager>.Instance.SpawnUIScreen ("RVLogoutScreen", false, true);
				} else
						Singleton<StackManager>.Instance.SpawnUIScreen ("RVLoginScreen", false, true);
		}

		void UpdateRVButton ()
		{
				if (!Singleton<FacebookManager>.Instance.isUserLoggedIn () && PlayerPrefs.GetInt ("isFacebookLoginSucessfully", 0) == 0) {
						if (BtnRVConnect != null) {
								// Within this branch, the logout panel and stored email show only
								// when an email is set and the internet is reachable; otherwise
								// the login panel shows and the email text is cleared.
								if (UserProfile.UserEmailId != "NA" && UserProfile.instance.isInternetAvailable ()) {
										BtnRVConnect.Find ("Login-Panel").gameObject.SetActive (false);
										BtnRVConnect.Find ("Logout-Panel").gameObject.SetActive (true);
										txt_email.text = UserProfile.UserEmailId;

								} else {
										BtnRVConnect.Find ("Login-Panel").gameObject.SetActive (true);
										BtnRVConnect.Find ("Logout-Panel").gameObject.SetActive (false);
										txt_email.text = string.Empty;

								}
						}
						BtnRVConnect.gameObject.SetActive (true);

				} else
						BtnRVConnect.gameObject.SetActive (false);
				BtnRVConnect.gameObject.SetActive (false);
		}

		void UpdateFacebookButton ()
		{
				// Title and sibling order change only when the button exists and the internet is
				// reachable. A logged-in user gets the logout title, no reward panel and the last
				// position among siblings; anyone else gets the login title and the first
				// position.
				if (BtnFacebookConnect != null && UserProfile.instance.isInternetAvailable ()) {
						if (Singleton<FacebookManager>.Instance.isUserLoggedIn ()) {
								BtnFacebookConnect.Find ("Text-title").GetComponent<Text> ().setTextWithID ("txt_logout");
								BtnFacebookConnect.Find ("Reward-Panel").gameObject.SetActive (false);
								BtnFacebookConnect.SetAsLastSibling ();
						} else {
								BtnFacebookConnect.Find ("Text-title").GetComponent<Text> ().setTextWithID ("txt_fb_login");
								BtnFacebookConnect.SetAsFirstSibling ();
						}
				}
				// A stored isFacebookLoginSucessfully of 1 hides the reward panel whether or not
				// the user is logged in now. The button's visibility follows isFacebookAvaiable
				// alone.
				if (PlayerPrefs.GetInt ("isFacebookLoginSucessfully", 0) == 1) {
						BtnFacebookConnect.Find ("Reward-Panel").gameObject.SetActive (false);
				}
				if (!Singleton<FacebookManager>.Instance.isFacebookAvaiable)
						BtnFacebookConnect.gameObject.SetActive (false);
				else
						BtnFacebookConnect.gameObject.SetActive (true);
		}

		//Called when Support button is Pressed
		public void OnSupportButtonPressed ()
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						if (AudioManager.isSoundEnabled) {
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();
						}
						Invoke ("SupportClick", 0.4f);
				}
		}

		void SupportClick ()
		{
				transform.parent.GetComponent<RightSide_Panel> ().Close_Restart ();

				Singleton<StackManager>.Instance.SpawnUIScreen ("SupportScreen", false, 0.4f, true);
		}

		//Called when Close button is Pressed
		public void OnCloseButtonPressed (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.close_button, true);
						Invoke ("OnClose", 0.5f);
				}
		}

		void OnClose ()
		{
				transform.parent.GetComponent<RightSide_Panel> ().onClosePresses (false);
		}

		//Called when Select Language button is Pressed
		public void OnSelectLanguageButtonPressed ()
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						// WindowTransition is optional; when present, its despawn animation and
						// delay are switched off. Unlike most handlers here, this one closes the
						// side panel and spawns SelectLanguage at once, without an Invoke.
						if (GetComponent<WindowTransition> () != null) {
								GetComponent<WindowTransition> ().doAnimateOnDespawn = false;
								GetComponent<WindowTransition> ().DespawnDelay = 0;
						}
						if (AudioManager.isSoundEnabled) {
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();
						}
						transform.parent.GetComponent<RightSide_Panel> ().Close_Restart ();
						Singleton<StackManager>.Instance.SpawnUIScreen ("SelectLanguage", false, 1.0f, true);
				}
		}

		//Called when Facebook button is pressed
		public void OnFacebookConnectButtonPressed ()
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						if (AudioManager.isSoundEnabled) {
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();
						}
						// Without internet the Facebook-Connection screen is still spawned, with
						// isConnectionCalled set false on its LoginToFacebook. With internet, a
						// logged-in user is logged out and anyone else gets that screen.
						if (!UserProfile.instance.isInternetAvailable ()) {
								var loginScreen = Singleton<StackManager>.Instance.SpawnUIScreen ("Facebook-Connection", false, 0.5f, true);
								loginScreen.GetComponent<LoginToFacebook> ().isConnectionCalled = false;
						} else {
								if (Singleton<FacebookManager>.Instance.isUserLoggedIn ())
										Singleton<FacebookManager>.Instance.Logout ();
								else
										Singleton<StackManager>.Instance.SpawnUIScreen ("Facebook-Connection", false, 0.5f, true);
						}
				}
		}

		//Called when Google button is pressed
		public void OnGoogleButtonPressed ()
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				}
		}

		//Called when Restore Purchases button is pressed
		public void OnRestorePurchasesButtonPressed ()
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				}
		}

		//Called when FAQ button is pressed
		public void OnFAQButtonPressed ()
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				}
		}

		public void OnAchievementClick (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						if (AudioManager.isSoundEnabled)
								Singleton<GameUIController>.Instance.OnButtonTap (clickedButton, GameUIController.ButtonTypes.Circlebutton_orange, true);
						Invoke ("AchievementClick", 0.4f);
				}
		}

		void AchievementClick ()
		{
				// Signed-in users see the achievements screen and others are sent to authenticate;
				// with no internet an error message is shown instead.
				if (UserProfile.instance.isInternetAvailable ()) {
						if (Singleton<GameServices>.Instance.IsuserSignedIn ())
								Singleton<GameServices>.Instance.ShowAchievementsScreen ();
						else {
								Singleton<GameServices>.Instance.AuthenticateGameServices ();
						}
				} else
						Singleton<StackManager>.Instance.ShowMessage ("txt_error", "msg_internet", false);
		}

		public void onGoogleLoginClick (Transform clickedButton)
		{
				if (InputController.canInput) {
						Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
						if (AudioManager.isSoundEnabled)
								Singleton<GameUIController>.Instance.transform.audioSource ().Play ();

						Invoke ("GoogleLoginClick", 0.4f);
				}
		}

		void GoogleLoginClick ()
		{
				if (UserProfile.instance.isInternetAvailable ()) {
						if (Singleton<GameServices>.Instance.IsuserSignedIn ()) {
								Singleton<GameServices>.Instance.LogOutFromGameServices ();
								// OnGoogleSignOut is called directly after logging out, so the
								// label resets to login without waiting for the onSignOut event.
								OnGoogleSignOut ();
						} else
								Singleton<GameServices>.Instance.AuthenticateGameServices ();
				} else
						Singleton<StackManager>.Instance.ShowMessage ("txt_error", "msg_internet", false);
		}

		void OnGoogleLoginStatusChanged (bool isLoggedIn)
		{
				if (txt_GoogleLogin != null) {
						// The label follows the authentication result, and the reward panel is
						// hidden once isGoogleLoginRewarded is 1; nothing changes when
						// txt_GoogleLogin is not assigned.
						txt_GoogleLogin.setTextWithID (isLoggedIn ? "txt_logout" : "txt_login");
						if (PlayerPrefs.GetInt ("isGoogleLoginRewarded", 0) == 1) {
								BtnGoogleLogin.Find ("Reward-Panel").gameObject.SetActive (false);
						}
				}
		}

		void OnGoogleSignOut (bool isSignedIn = true)
		{
				if (txt_GoogleLogin != null) {
						txt_GoogleLogin.setTextWithID ("txt_login");
				}
		}
}
