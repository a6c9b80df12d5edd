/*
 * Shows or hides a particle container by setting its scale to one or zero as the screen stack
 * changes, so that it appears only while the watched popup is on top. OnEnable records whether the
 * container was active and subscribes to the stack event. OnDisable zeroes the scale and
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;

public class BoostHandHide : MonoBehaviour
{
    public Transform ParticleContainer;

	public bool isContainsCheck;

	public string PopupToCheck = "EpisodeScreen";

	public bool ActiveStatus = true;

	private void OnEnable()
	{
		if (ParticleContainer != null)
		{
			ActiveStatus = ParticleContainer.gameObject.activeSelf;
		}
		StackManager.OnScreenStatusUpdatedEvent += StackManager_OnScreenStatusUpdatedEvent;
	}

	private void StackManager_OnScreenStatusUpdatedEvent(bool arg1, string arg2)
	{
		if (ParticleContainer != null)
		{
			// When arg1 is true and arg2 names another screen, the container is hidden, unless
			// containment matching is on and arg2 includes PopupToCheck, so that "EpisodeScreen_2"
			// keeps it shown.
			if (arg1 && arg2 != PopupToCheck)
			{
				ParticleContainer.localScale = Vector3.zero;
				if (isContainsCheck && arg2.Contains(PopupToCheck))
				{
					ParticleContainer.localScale = Vector3.one;
				}
			}
			else
			{
				// Otherwise the top screen decides, and the container comes back only if it was
				// active when enabled; this branch never hides it.
				GameObject gameObject = Singleton<StackManager>.Instance.PeekScreen();
				if (gameObject != null && (gameObject.name == PopupToCheck || (isContainsCheck && gameObject.name.Contains(PopupToCheck))) && ActiveStatus)
				{
					ParticleContainer.localScale = Vector3.one;
				}
			}
		}
	}

	private void OnDisable()
	{
		if (ParticleContainer != null)
		{
			ParticleContainer.localScale = Vector3.zero;
		}
		StackManager.OnScreenStatusUpdatedEvent -= StackManager_OnScreenStatusUpdatedEvent;
	}
}
