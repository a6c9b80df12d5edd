/*
 * Mirrors the event countdown into a Text by handling LevelGiftEventTimerController's update
 * event, which hands over already formatted text.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LevelGiftEventTimer : MonoBehaviour 
{
	public Text txtTimer;

	void OnEnable()
	{
		LevelGiftEventTimerController.OnLevelGiftTimerUpdateEvent += LevelGiftEventTimerController_OnLevelGiftTimerUpdateEvent;
		// Only when txtTimer was not assigned is the field filled and the current remaining
		// seconds written at once as hh:mm:ss; for example, 3725 seconds becomes 01:02:05.
		if (txtTimer == null)
		{
			txtTimer = GetComponent<Text>();
			double _currentTime = LevelGiftEventTimerController.Instance.RemainingTime;
			LevelGiftEventTimerController_OnLevelGiftTimerUpdateEvent (((int)_currentTime / 3600).ToString ("00") +":"+ ((int)(_currentTime % 3600) / 60).ToString ("00") + ":" + ((int)(_currentTime % 3600) % 60).ToString ("00"));
		}
	}
		

	void LevelGiftEventTimerController_OnLevelGiftTimerUpdateEvent (string obj)
	{
		txtTimer.text = obj;

	}
	void OnDisable()
	{
		LevelGiftEventTimerController.OnLevelGiftTimerUpdateEvent -= LevelGiftEventTimerController_OnLevelGiftTimerUpdateEvent;

	}
}
