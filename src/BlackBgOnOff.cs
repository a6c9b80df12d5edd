/*
 * Shows or hides BlackBg when the active boss's Spine skeleton fires its "Boss_On" or "Boss_Off"
 * animation event.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class BlackBgOnOff : MonoBehaviour {

	public GameObject BlackBg;

	void Start () {
		// Only the first boss controller found is hooked, checked in the order 1, 2, 3, so at most
		// one handler is registered per instance of this component.
		if (Boss1AnimationController.instance) {
			Boss1AnimationController.instance.skeletonAnimation.state.Event += BossOn;
		}	else if (Boss2AnimationController.instance) {
			Boss2AnimationController.instance.skeletonAnimation.state.Event += BossOn;
		} else if (Boss3AnimationController.instance) {
			Boss3AnimationController.instance.skeletonAnimation.state.Event += BossOn;
		}
	}

	void OnDestroy () {
		// Follows Start's order so the handler is removed from the controller it was added to, as
		// long as the same boss instances still exist.
		if (Boss1AnimationController.instance) {
			Boss1AnimationController.instance.skeletonAnimation.state.Event -= BossOn;
		} else if (Boss2AnimationController.instance) {
			Boss2AnimationController.instance.skeletonAnimation.state.Event -= BossOn;
		} else if (Boss3AnimationController.instance) {
			Boss3AnimationController.instance.skeletonAnimation.state.Event -= BossOn;
		}
	}

	void BossOn (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		if (e.Data.name == "Boss_On") {
			BlackBg.SetActive (true);
		}
		else if (e.Data.name == "Boss_Off") {
			BlackBg.SetActive (false);
		}
	}

}
