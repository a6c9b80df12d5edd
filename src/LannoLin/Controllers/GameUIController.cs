/*
 * Drives the main menu: it sets the frame rate, starts audio and notifications, shows loading
 * screens that hide on a timer, and plays tap sounds and particles on buttons. Through PlayerPrefs
 * it tracks how long the app has been away. Losing focus schedules local notifications and saves
 * two timestamps. Regaining focus reads them back to check for a session timeout and, via
 * ResetNotification, for a 15- or 30-day absence reward. That reward shows after a 5-second delay,
 * and only on the main menu. Phone-versus-tablet detection runs on the first read of isPhone and
 * is then cached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LannoLin;


namespace LannoLin.Controllers
{
	/*
		This Script is made for Main Menu UI.
		It controls all other behaviour for Main Menu UI 
	 */
	public class GameUIController : Singleton<GameUIController>
	{
        /// <summary>
        /// Each name except None must match the name of a child object holding a tap particle,
        /// because lookups use buttonType.ToString().
        /// </summary>
        public enum ButtonTypes
        {
            blue_button_type_1,
            blue_button_type_fconnect,
            Green_button_type_1,
            green_button_type_2,
            next_map_button,
            purple_button,
            close_button,
            Circlebutton_blue,
            Circlebutton_green,
            Circlebutton_orange,
            Pink_button_type_1,
            orange_button,
            None
        }

       
        public AudioSource UIBGSound;

        public Camera UICamera;	
		public Canvas UICanvas;
		public GameObject loadingScreen;
        public GameObject loadingHintScreen;
        public Transform ButtonParticleContainer;
        public AudioClip popupTransitionin;
        public AudioClip popupTransitionout;
        public AudioClip ButtonTapSound2,Episode_Setting_Sound;

        [HideInInspector]
		public bool isSidePanelOpen;
        public GameObject particleSpawnerObject;
        // Black background behind the tournament boost screen.
        public GameObject BoostBG;
        [HideInInspector]
        public bool isGetLocalnotificationReward;
        int  getLocalnotificationDay;
        public int lastUnlockedLevel = 1;
        bool isScreenDetected=false;
        bool _isPhone;
        /// <summary>
        /// The first read runs GetScreen, which caches the result. The setter does not mark
        /// detection done, so a value set before the first read is replaced when that read happens.
        /// </summary>
        public bool isPhone
        {
            get
            {
                if (isScreenDetected)
                {
                    return _isPhone;
                }
                return GetScreen();
            }

            set
            {
                _isPhone = value;
            }
        }
        /// <summary>
        /// This is a timeout in seconds, compared against the gap between focus loss and focus gain
        /// in CheckForSession. This class only ever sets SessionReset_spotad to true.
        /// </summary>
        public int sessionTimeOut_spotad = 120;
        public bool SessionReset_spotad = true;

        void Awake()
		{
          Application.targetFrameRate = 60;
		}
		void OnEnable()
		{
            AudioManager.initAudioStatus();
            if (NotificationController.Instance != null)
                NotificationController.Instance.InitNotification();

            // One second after enabling, this checks whether the app started from a notification
            // and looks for an absence reward.
            Invoke("ResetNotification", 1.0f);
        }
		
		void Start()
		{

		}

        public void ActivateParticleSpawner()
        {
            particleSpawnerObject.SetActive(true);
        }

        public void FadeInUIImage(float time)
		{

		}

		public void FadeOutUIImage(float time)
		{

		}

        /// <summary>
        /// With a positive loadTime, the hide is scheduled 0.25 s early (2.0 gives 1.75 s).
        /// Cancelling first stops an older pending hide from closing this one too soon. With zero
        /// or a negative loadTime, the screen stays up until HideLoadingHintScreen is called.
        /// </summary>
        public void showLoadingHintScreen(float loadTime, bool FadeinLoading = false)
        {
            loadingHintScreen.SetActive(true);
            if (!FadeinLoading)
            {
                loadingHintScreen.GetComponent<LoadingHint>().FadeInLoadScreen(false);
            }
            else
            {
                loadingHintScreen.GetComponent<LoadingHint>().FadeInLoadScreen(true);
            }
            if (loadTime > 0.0f)
            {
                CancelInvoke("HideLoadingHintScreen");
                Invoke("HideLoadingHintScreen", loadTime - 0.25f);
            }
        }

        public void HideLoadingHintScreen()
        {
            // Hiding a screen that is already inactive does nothing, so repeated or timed calls
            // are harmless.
            if (loadingHintScreen.activeSelf)
			{
                loadingHintScreen.GetComponent<LoadingHint>().FadeOutLoadScreen();
			}
        }
        /// <summary>
        /// This overload only activates the screen, with no fade choice and no timed hide.
        /// </summary>
        public void ShowLoadingScreen()
        {          
            loadingScreen.SetActive(true);
        }
        public void ShowLoadingScreen(float loadTime, bool FadeinLoading = false)
        {
            loadingScreen.SetActive(true);
            if (!FadeinLoading)
            {
                loadingScreen.GetComponent<Loading>().FadeInLoadScreen(false);
            }
            else
            {
                loadingScreen.GetComponent<Loading>().FadeInLoadScreen(true);
            }
            if (loadTime > 0.0f)
            {
                // Same cancel-then-schedule rule as the hint screen, so only the latest timed hide
                // fires.
                CancelInvoke("HideLoadingScreen");
                Invoke("HideLoadingScreen", loadTime - 0.25f);
            }
        }

        public void HideLoadingScreen()
		{
            if (loadingScreen.activeSelf)
			{
                loadingScreen.GetComponent<Loading>().FadeOutLoadScreen();
			}
		}

        public void QuitGame(float delay)
        {
            Invoke("QuitThisGame", delay);
        }

        /// <summary>
        /// This asks the Android activity to move its task to the back rather than ending the
        /// process, so it only works on Android.
        /// </summary>
        void QuitThisGame()
        {
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call<bool>("moveTaskToBack", true);
        }

        public void DisableBlackScreenForboostScreen()
        {
            BoostBG.SetActive(false);
        }

        public void DisableBGSoundForUI()
        {
            if (UIBGSound.isPlaying)
            {
                iTween.AudioFrom(Singleton<GameUIController>.Instance.gameObject,
               iTween.Hash("audiosource", Singleton<GameUIController>.Instance.UIBGSound, "volume", 0.0f, "time", 2.5f, "easetype", iTween.EaseType.linear));
                UIBGSound.Stop();
            }
        }

        public void EnableBGSoundForUI()
        {          
            // This only starts if music is enabled and not already playing, so repeated calls
            // don't restart the track. Volume begins at 0.3 and rises to 1 over 2.5 s.
            if (AudioManager.isMusicEnabled && !UIBGSound.isPlaying)
            {
                UIBGSound.volume = 0.3f;
                iTween.AudioTo(Singleton<GameUIController>.Instance.gameObject,
                    iTween.Hash("audiosource", Singleton<GameUIController>.Instance.UIBGSound, "volume", 1f, "time", 2.5f, "easetype", iTween.EaseType.linear));
                UIBGSound.Play();
            }
        }

        public void PlayPopupSound()
        {
            if (AudioManager.isSoundEnabled)
            {
                this.transform.audioSource().PlayOneShot(popupTransitionin);
            }            
        }

        public void PlayDespawnSound()
        {
            if (AudioManager.isSoundEnabled)
            { 
                this.transform.audioSource().PlayOneShot(popupTransitionout);
            }
                 
        }      

        
        /// <summary>
        /// Close and circle buttons use ButtonTapSound2 via PlayOneShot; the others play the
        /// AudioSource's own clip. The particle named after buttonType is looked up under
        /// ParticleParent and reset and shown in place, not reparented.
        /// </summary>
        public void OnEpisodeButtonClick(Transform ParticleParent, ButtonTypes buttonType, bool PlayTapSound = true)
        {
            RectTransform Tap = null;
            if (PlayTapSound && AudioManager.isSoundEnabled)
            {
                if (buttonType == ButtonTypes.close_button || buttonType == ButtonTypes.Circlebutton_blue || buttonType == ButtonTypes.Circlebutton_green || buttonType == ButtonTypes.Circlebutton_orange)
                {
                    this.transform.audioSource().PlayOneShot( ButtonTapSound2);
                }
                else
                {
                    this.transform.audioSource().Play();
                }
            }
            if (ParticleParent.Find(buttonType.ToString()))
            {
                Tap = ParticleParent.Find(buttonType.ToString()).GetComponent<RectTransform>();
                if (ParticleParent != null)
                {
                    Tap.anchoredPosition3D = new Vector3(0, 0, -0.1f);
                    Tap.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The shared particle is moved out of ButtonParticleContainer and parented to the tapped
        /// button. After that, later lookups in the container no longer find it there.
        /// </summary>
        public void OnButtonTap(Button clickedbutton, ButtonTypes buttonType, bool PlayTapSound = true)
        {
            RectTransform Tap = null;
            if (PlayTapSound && AudioManager.isSoundEnabled)
            {
                if (buttonType == ButtonTypes.close_button || buttonType == ButtonTypes.Circlebutton_blue || buttonType == ButtonTypes.Circlebutton_green || buttonType == ButtonTypes.Circlebutton_orange)
                {
                    this.transform.audioSource().PlayOneShot(ButtonTapSound2);
                }
                else
                {
                    this.transform.audioSource().Play();
                }
            }
            if (ButtonParticleContainer.Find(buttonType.ToString()))
            {
                Tap = ButtonParticleContainer.Find(buttonType.ToString()).GetComponent<RectTransform>();
                if (clickedbutton != null)
                {
                    Tap.SetParent(clickedbutton.transform);
                    Tap.anchoredPosition3D = new Vector3(0, 0, -0.1f);
                    Tap.gameObject.SetActive(true);
                    Tap.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// This behaves like the Button overload, but ButtonTypes.None plays the sound without a
        /// particle.
        /// </summary>
        public void OnButtonTap(Transform clickedbutton, ButtonTypes buttonType, bool PlayTapSound = true)
        {
            RectTransform Tap = null;
            if (PlayTapSound && AudioManager.isSoundEnabled)
            {
                if (buttonType == ButtonTypes.close_button || buttonType == ButtonTypes.Circlebutton_blue || buttonType == ButtonTypes.Circlebutton_green || buttonType == ButtonTypes.Circlebutton_orange)
                {
                    this.transform.audioSource().PlayOneShot(ButtonTapSound2);
                }
                else
                {
                    this.transform.audioSource().Play();
                }
            }
            if (buttonType != ButtonTypes.None)
            {
                if (ButtonParticleContainer.Find(buttonType.ToString()))
                {
                    Tap = ButtonParticleContainer.Find(buttonType.ToString()).GetComponent<RectTransform>();
                    if (clickedbutton != null)
                    {
                        Tap.SetParent(clickedbutton);
                        Tap.anchoredPosition3D = new Vector3(0, 0, -0.1f);
                        Tap.gameObject.SetActive(true);
                        Tap.localScale = Vector3.one;
                    }
                }
            }
        }
        public int GetCurrentTimeStamp()
        {
            // Whole seconds since the Unix epoch in UTC, truncated to Int32.
            Int32 unixTimestamp = (Int32)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds;
           return unixTimestamp;
        }
        void SetNotification()
        {
            // Nothing is scheduled if the player turned notifications off (default is on, 1) or
            // creator mode is active.
            if (PlayerPrefs.GetInt("notificationsEnabled", 1) == 1 && !GamePlayUI.withCreator)
            {
                float time = 0;             
                if (Singleton<LifeController>.Instance.livesCount < Singleton<LifeController>.Instance.maxLivesCount)
                {
                    // Remaining wait until lives are full: the time left on the current refill
                    // plus one lifeRefillTime for each missing life beyond the one already
                    // refilling.
                    // Example: 3 of 5 lives, 1:40 left, refill time 30:00 gives 100 + 1 × 1800 = 1900 seconds.
                    time = (float)((Singleton<LifeController>.Instance.refillTimer - UnbiasedTime.Instance.Now()).TotalSeconds + (Singleton<LifeController>.Instance.maxLivesCount - Singleton<LifeController>.Instance.livesCount - 1) * Singleton<LifeController>.Instance.lifeRefillTime.TotalSeconds);
                    // A refill under 10 seconds away gets no notification.
                    if (time > 10)
                        Singleton<NotificationController>.Instance.setNotification(time, "Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txt_localnotification"), "ENERGY", "1", "ENERGY", false);
                }
                // The save time is the reference for the absence reward. It is rewritten on every
                // focus loss, so the gap measures time since the app last lost focus.
                PlayerPrefs.SetString("DayChangeNotification", "" + UnbiasedTime.Instance.Now());

                // The delays are in seconds: 172800 is 2 days, 345600 is 4, 604800 is 7, 1296000
                // is 15 and 2592000 is 30, matching the Day text IDs.
                Singleton<NotificationController>.Instance.setNotification(172800, "Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txt_localnotification_Day2"), "ENERGY", "1", "ENERGY", false);
                Singleton<NotificationController>.Instance.setNotification(345600, "Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txt_localnotification_Day4"), "DAILYREWARD", "1", "DAILYREWARD", false);
                Singleton<NotificationController>.Instance.setNotification(604800, "Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txt_localnotification_Day7"), "CAGE", "1", "CAGE", false);
                Singleton<NotificationController>.Instance.setNotification(1296000, "Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txt_localnotification_Day15"), "GIFTREWARD", "1", "GIFTREWARD", false);
                Singleton<NotificationController>.Instance.setNotification(2592000, "Gummy Paradise", Singleton<LocaleManager>.Instance.GetTextFromID("txt_localnotification_Day30"), "GOLDREWARD", "1", "GOLDREWARD", false);
            }
        }        
        void OnApplicationFocus(bool focus)
        {
            // In the first 10 seconds of runtime, notification handling is skipped, but the
            // session timestamp logic below still runs.
            if (Time.realtimeSinceStartup > 10.0f)
            {
                if (focus == false)
                {
                    if (NotificationController.Instance != null)
                    {
                        bool StartedFromNotification = NotificationController.Instance.checkStartedFromNotification();
                    }
                    SetNotification();
                }
                else
                {
                    if (NotificationController.Instance != null)
                    {
                        NotificationController.Instance.checkStartedFromNotification();
                        NotificationController.Instance.getRewardData();
                    }
                }
            }
            if (focus == true)
            {
                
                CheckForSession();
            }
            else
            {
                // This timestamp is read by CheckForSession when focus returns.
                PlayerPrefs.SetString("LastSessionTimeStamp_spotad", GetCurrentTimeStamp().ToString());
            }
        }
        void OnApplicationPause(bool pause)
        {
            // Only resuming, not pausing, schedules ResetNotification after 0.3 s, and only after
            // the first 10 seconds.
            if (Time.realtimeSinceStartup > 10.0f && !pause)
            {
                Invoke("ResetNotification", 0.3f);
            }
        }
        void ResetNotification()
        {
            if (NotificationController.Instance != null)
            {
                NotificationController.Instance.checkStartedFromNotification();
                GetRewardDataNotificationDetails();
            }
        }
        void GetRewardDataNotificationDetails()
        {
            DateTime Lastdate = UnbiasedTime.Instance.Now();      
            // A missing key falls back to now, which gives a gap of about zero. If the stored text
            // cannot be parsed, TryParse sets Lastdate to DateTime.MinValue, so the gap counts as
            // 30 days or more.
            DateTime.TryParse(PlayerPrefs.GetString("DayChangeNotification", "" + UnbiasedTime.Instance.Now()), out Lastdate);
            DateTime Today = UnbiasedTime.Instance.Now(); 
            TimeSpan difference = Today - Lastdate;

            // For example, a stored date 20 days back fails the 30-day test and passes the 15-day
            // one.
            if (difference.Days >= 30)
            {
                isGetLocalnotificationReward = true;
                getLocalnotificationDay = 30;
                CheckLocalNotificationReward();
            }
            else if (difference.Days >= 15)
            {
                isGetLocalnotificationReward = true;
                getLocalnotificationDay = 15;
                CheckLocalNotificationReward();
            }
            
        }
        public void CheckLocalNotificationReward()
        {
            // A 30-day absence gives 15 coins. A 15-day absence gives one stripe, horizontal or
            // vertical with equal chance. Any other day value clears the pending reward.
            if (isGetLocalnotificationReward)
            {
                if (getLocalnotificationDay == 30)
                {
                    StartCoroutine("Display30DaySuccess", new RewardDetails(GameRewardType.Coin, 15));
                }
                else if (getLocalnotificationDay == 15)
                {
                    int random = UnityEngine.Random.Range(0, 2);
                    if (random == 0)
                    {
                        StartCoroutine("Display30DaySuccess", new RewardDetails(GameRewardType.Horizontal_Stripe, 1));
                    }
                    else
                    {
                        StartCoroutine("Display30DaySuccess", new RewardDetails(GameRewardType.Vertical_Stripe, 1));
                    }
                }
                else
                {
                    isGetLocalnotificationReward = false;
                    getLocalnotificationDay = 0;
                }
            }
        }
        IEnumerator Display30DaySuccess(RewardDetails data)
        {
            // After 5 seconds, the popup appears only if the reward is still pending and MainMenu
            // is the top screen. Otherwise the flag stays set and this coroutine shows nothing.
            yield return new WaitForSeconds(5.0f);
            if (isGetLocalnotificationReward)
            {
                if (Singleton<StackManager>.Instance.PeekScreen().name.Equals("MainMenu"))
                {
                    // Clearing the flag before spawning stops another pending run from showing a
                    // second popup.
                    isGetLocalnotificationReward = false;
                    getLocalnotificationDay = 0;
                    GameObject dailyReward = Singleton<StackManager>.Instance.SpawnUIScreen("DailyRewardSuccess", false, true);
                    dailyReward.GetComponent<DailyBonusSuccess>().IsNotificationPopup = true;   
                    List<RewardDetails> rewards = new List<RewardDetails>();
                    rewards.Add(data);
                    dailyReward.GetComponent<DailyBonusSuccess>().rewards = rewards;
                }
            }
        }
        public void CheckForSession()
        {
            long LastSessionTimeStamp = 0;
            // A missing or unparsable stamp gives 0, so diff becomes the full epoch time and
            // always exceeds the timeout.
            long.TryParse(PlayerPrefs.GetString("LastSessionTimeStamp_spotad", "0"), out LastSessionTimeStamp);
            long currentTimeStamp = GetCurrentTimeStamp();
            long diff = currentTimeStamp - LastSessionTimeStamp;
            // For example, a last stamp of 1000 and a current one of 1150 give 150, which is over
            // 120, so the session resets.
            if (diff > sessionTimeOut_spotad)
            {
                SessionReset_spotad = true;
            }
        }
        bool GetScreen()
        {
		    // The two sides are combined symmetrically, so which one is called width doesn't
		    // matter. If Screen.dpi is 0, the float division gives Infinity, which counts as not a
		    // phone.
		    float _minimumWidthinInch = Screen.height / Screen.dpi ;
            float _minimumHeightinInch = Screen.width / Screen.dpi;
            float physicalSizeOfDiagonalInInch = Mathf.Sqrt(_minimumWidthinInch * _minimumWidthinInch + _minimumHeightinInch * _minimumHeightinInch);
	
		   // For example, 1080×2340 at 420 dpi gives sides of 2.57 and 5.57 inches and a diagonal
		   // of about 6.14, so it counts as a phone.
		   if(physicalSizeOfDiagonalInInch < 6.5f)
		   {
               _isPhone = true;
		   }
		   else
		   {
               _isPhone = false;
		   }
            isScreenDetected = true;
            return _isPhone;
	    }
	}
}
