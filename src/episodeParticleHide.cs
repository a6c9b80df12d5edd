/*
 * Hides a particle container while another screen is opened over the screen named by PopupToCheck.
 * It shows the container again when that screen is back on top, driven by the StackManager's
 * screen-status event.
 */
using UnityEngine;

public class episodeParticleHide : MonoBehaviour {

	public Transform ParticleContainer;
	public bool isContainsCheck=false;
	public string PopupToCheck="EpisodeScreen";
	public bool ActiveStatus=true;

	void OnEnable () {

		// Remembers the authored visibility so particles are only re-shown if they started active.
		ActiveStatus = ParticleContainer.gameObject.activeSelf;
		LannoLin.Controllers.StackManager.OnScreenStatusUpdatedEvent +=StackManager_OnScreenStatusUpdatedEvent;
	}

	void StackManager_OnScreenStatusUpdatedEvent (bool arg1, string arg2)
	{
		if (ParticleContainer != null) {
			if (arg1 && arg2 != PopupToCheck) {
				ParticleContainer.gameObject.SetActive(false);
				
				// With isContainsCheck, a screen whose name contains PopupToCheck, such as
				// "EpisodeScreen" inside "EpisodeScreenCopy", keeps the particles visible.
				if(isContainsCheck && arg2.Contains(PopupToCheck))
				{
					ParticleContainer.gameObject.SetActive(true);
				}
			}
			else {
				GameObject obj=Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen();
				if (obj != null) {
					if(obj.name == PopupToCheck ||(isContainsCheck && obj.name.Contains(PopupToCheck)))
					{
						if(ActiveStatus)
						{
							ParticleContainer.gameObject.SetActive(true);
						}
					}
				}
			}
		} 
	}

	void OnDisable(){
		LannoLin.Controllers.StackManager.OnScreenStatusUpdatedEvent -=StackManager_OnScreenStatusUpdatedEvent;
	}
}
