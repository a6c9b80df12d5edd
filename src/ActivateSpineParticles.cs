/*
 * Shows and hides GameObjects in step with Spine animation. Start subscribes to the
 * SkeletonAnimation's AnimationState Event and Start callbacks. An event whose name matches an
 * AnimationStateName entry activates the ParticleObj entry at the same position. A match in
 * AnimationStateNameToDeactive deactivates the paired ParticleObjToDeactivate entry. When a track
 * starts, the state's string form is compared with AnimationStartToCheck, and the paired
 * ObjToDeactivateOnAnimStart entry is hidden.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class ActivateSpineParticles : MonoBehaviour
{

	SkeletonAnimation skeletonAnimation;
	[Header ("ToActivate")]
	[SerializeField]
	List<string> AnimationStateName;
	[SerializeField]
	List<GameObject> ParticleObj;
	[Header ("ToDeactivate")]
	[SerializeField]
	List<string> AnimationStateNameToDeactive;
	[SerializeField]
	List<GameObject> ParticleObjToDeactivate;
	[SerializeField]
	List<string> AnimationStartToCheck;
	[SerializeField]
	List<GameObject> ObjToDeactivateOnAnimStart;
	[SerializeField]
	bool
		ApplyDelay = true;

	void Start ()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation> ();
		skeletonAnimation.state.Event += CustomEvent;
		skeletonAnimation.state.Start += SkeletonAnimation_state_Start;
	}

	void SkeletonAnimation_state_Start (Spine.AnimationState state, int trackIndex)
	{
		// Exists stops at the first name that leads to a hide. IndexOf returns a name's first
		// position, so a duplicate name always maps to its first pair, and a name past the end of
		// the object list hides nothing.
		AnimationStartToCheck.Exists ((o) => {
			if (state.ToString ().Equals (o)) {
				if (ObjToDeactivateOnAnimStart.Count > AnimationStartToCheck.IndexOf (o)) {
					ObjToDeactivateOnAnimStart [AnimationStartToCheck.IndexOf (o)].SetActive (false);
					return true;
				} else
					return false;
			} else
				return false;
		});
	}

	void CustomEvent (Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		AnimationStateName.Exists ((o) => {
			if (e.Data.name == o) {
				ActivateParticle (AnimationStateName.IndexOf (o));
				return true;
			} else
				return false;
		});

		AnimationStateNameToDeactive.Exists ((o) => {
			if (e.Data.name == o) {
				DeActivateParticle (AnimationStateNameToDeactive.IndexOf (o));
				return true;
			} else
				return false;
		});

	}

	void DeActivateParticle (int particleIndex)
	{
		// Uses ParticleObjToDeactivate, so the index from AnimationStateNameToDeactive must fit
		// ParticleObjToDeactivate.
		ParticleObjToDeactivate [particleIndex].SetActive (false);
	}

	void ActivateParticle (int particleIndex)
	{
		ParticleObj [particleIndex].SetActive (true);
	}

	void OnDestroy ()
	{
		skeletonAnimation.state.Event -= CustomEvent;
	}

}
