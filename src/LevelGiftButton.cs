/*
 * Drives a level gift button whose object name carries a level id after a hyphen. It destroys
 * itself when a gift with that id is collected or when the gift timer stops. A tap plays the Touch
 * animation and, 0.5 s later, opens LevelGiftEventScreen with that id. Subscriptions are added in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using DG.Tweening;
using LannoLin.Controllers;

public class LevelGiftButton : MonoBehaviour {

	public GameObject timerObject;
	Animator thisAnimator;
	AudioSource thisAudioSource;
	void OnEnable()
	{
		thisAudioSource = GetComponent<AudioSource>();
		thisAnimator = transform.Find("Image").GetComponent<Animator>();
		LevelGiftEventController.OnLevelGiftCollected += LevelGiftEventController_OnLevelGiftCollected;
		LevelGiftEventController.OnLevelGiftTimerStopped += HandleOnLevelGiftTimerStopped;
	}

	void HandleOnLevelGiftTimerStopped ()
	{
		Destroy(gameObject);
	}

	void Start () {
	
	}

	public void SetIdleAnimation()
	{
		thisAnimator.SetTrigger("Idle");
		timerObject.SetActive(true);
	}
	
	void OnFallDownComplete()
	{
		thisAnimator.SetTrigger("FallDown");
		// The gift sound plays only while sound is enabled; the timer is shown either way.
		if (AudioManager.isSoundEnabled)
		{
			thisAudioSource.Play();
		}
		timerObject.SetActive(true);
	}
	 
	void LevelGiftEventController_OnLevelGiftCollected (string obj)
	{
		// The id is the second hyphen-separated part, compared as text: an object named gift-12
		// matches "12" but not "012", and a name with no hyphen throws.
		string level = transform.name.Split(new char[]{'-'})[1];
		if (level == obj)
		{
			Destroy(gameObject);
		}
	}
	
	void LevelGiftEventController_OnLevelGiftTimerCompleted ()
	{
		Destroy(gameObject);
	}
	void OnDisable()
	{
		LevelGiftEventController.OnLevelGiftCollected -= LevelGiftEventController_OnLevelGiftCollected;
		LevelGiftEventController.OnLevelGiftTimerStopped -= HandleOnLevelGiftTimerStopped;
	}

	public void OnGiftButtonClicked(Transform clickedButton)
	{
		if(InputController.canInput)
		{
			// Input is blocked for the same 0.5 s that OpenGiftSceen waits before spawning the
			// screen.
			InputController.Instance.DisableInputForDelay(0.5f);
			UIAudioController.Instance.OnButtonTap(clickedButton,ButtonTypes.Green_button_type_1,true);
			thisAnimator.SetTrigger("Touch");
			Invoke("OpenGiftSceen",.5f);
		}
	}
	
	void OpenGiftSceen()
	{
		StackManager.Instance.SpawnUIScreen("LevelGiftEventScreen", false, true).GetComponent<LevelGiftEventScreen>().levelNo = transform.name.Split(new char[]{'-'})[1];
	}
}
