/*
 * Drives the episode-screen gate, ship flyover and boss display. The gate is shown open and
 * disabled when the current episode is below the episode of the last unlocked level. Otherwise it
 * is shown closed with its extra objects active, and tapping it plays a vibration. UnlockGate and
 * OpenGate switch it to the open state. EnableShipAnimation shows the ship with the stored boss
 * and hides it again on timers. The static instance is set on enable and start and cleared on
 * disable.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using LannoLin.Controllers;
using System.Collections.Generic;
using UnityEngine.UI;

public class gate_Animations : MonoBehaviour {
	public static gate_Animations instance;

	public Transform Gate;
	public GameObject Gate_Blast;
	public Animator Gate_Lock;

	SkeletonAnimation gate_anim;

	public Transform ship;
	public Transform ship_particles;

	[Header("ObjectToDeActivate")]
	public List<Transform>ObjectsToDeactivate;

	/// <summary>
	/// gate_anim is assigned in Start, which runs after the first OnEnable, so this branch only
	/// refreshes the gate on later re-enables.
	/// </summary>
	void  OnEnable()
	{
		instance = this;
		if (gate_anim != null) {
			
			// Example: current episode 2 with the last unlocked level in episode 3 gives 2 < 3, so
			// the gate is shown already open.
			if (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel, false)) {
				
				gate_anim.state.ClearTracks ();
				gate_anim.state.SetAnimation (0, "Gate_Open", false);
				Gate_Lock.transform.parent.gameObject.SetActive (false);
				Gate_Blast.gameObject.SetActive (false);
				foreach (Transform obj in ObjectsToDeactivate)
					obj.gameObject.SetActive (false);
				// The parent's Image and Button are disabled together so an open gate cannot be
				// tapped.
				if (Gate.parent.GetComponent<Image> () != null) {
					Gate.parent.GetComponent<Image> ().raycastTarget = false;
					Gate.parent.GetComponent<Button> ().interactable = false;
				}
			}
			else
			{
				gate_anim.state.ClearTracks ();
				gate_anim.state.SetAnimation (0, "Gate_Vibration_On_Tap", false);
				Gate_Lock.transform.parent.gameObject.SetActive (false);
				Gate_Blast.gameObject.SetActive (false);
				foreach (Transform obj in ObjectsToDeactivate)
					obj.gameObject.SetActive (true);
			}

		}
	}

	void Start () {
		instance = this;
		if (Gate != null && Gate.GetComponent<SkeletonAnimation> () != null) 
		{
			gate_anim = Gate.GetComponent<SkeletonAnimation> ();
			if(EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber < UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel, false))
			{
				
				gate_anim.state.ClearTracks ();
				gate_anim.state.SetAnimation (0, "Gate_Open", false);
				Gate_Lock.transform.parent.gameObject.SetActive (false);
				Gate_Blast.gameObject.SetActive (false);
				foreach (Transform obj in ObjectsToDeactivate)
					obj.gameObject.SetActive (false);
				if (Gate.parent.GetComponent<Image> () != null) {
					Gate.parent.GetComponent<Image> ().raycastTarget = false;
					Gate.parent.GetComponent<Button> ().interactable = false;
				}
			}
			else
			{
				gate_anim.state.ClearTracks ();
				gate_anim.state.SetAnimation (0, "Gate_Vibration_On_Tap", false);
				Gate_Lock.transform.parent.gameObject.SetActive (false);
				Gate_Blast.gameObject.SetActive (false);
				foreach (Transform obj in ObjectsToDeactivate)
					obj.gameObject.SetActive (true);
			}
		}
	}

	public void UnlockGate()
	{
		if (gate_anim != null) 
		{
			gate_anim.state.ClearTracks ();
			gate_anim.state.SetAnimation (0, "Gate_Open", false);
		}
		Gate_Lock.transform.parent.gameObject.SetActive (false);
		Gate_Blast.gameObject.SetActive (false);
		foreach (Transform obj in ObjectsToDeactivate)
			obj.gameObject.SetActive (false);
	}

	void OnDisable()
	{
		instance = null;
	}

	public void OnGateTap()
	{
		// A tap reacts only while input is allowed and the current episode is at or beyond the
		// last unlocked level's episode. It also compares the state's string form with
		// "Gate_Open".
		if (InputController.canInput && EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber >= UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.LastUnlokedLevel, false) && !gate_anim.state.ToString ().Equals ("Gate_Open")) {
			
			Gate_Lock.SetTrigger ("GateTouch");
			gate_anim.state.ClearTracks ();
			gate_anim.state.SetAnimation (0, "Gate_Vibration_On_Tap", false);
			EpisodeScreenManager.instance.PlayGateSounds (EpisodeScreenManager.instance.gateTap);
			// Input is blocked for 0.5 s so repeated taps do not restart the vibration at once.
			Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
		}
	}

	/// <summary>
	/// Sequence: the lock is hidden and the blast shown, the open sound plays 1.5 s later, and the
	/// open animation starts 0.5 s after that, 2 s in total.
	/// </summary>
	IEnumerator OpenGate()
	{
		Gate_Lock.transform.parent.gameObject.SetActive (false);
		Gate_Blast.gameObject.SetActive (true);

		yield return new WaitForSeconds (1.5f);

		EpisodeScreenManager.instance.PlayGateSounds (EpisodeScreenManager.instance.gateOpen);
		yield return new WaitForSeconds (0.5f);
		gate_anim.state.ClearTracks ();
		gate_anim.state.SetAnimation (0, "Gate_Open", false);
	}

	public void EnableShipAnimation()
	{
		ship.parent.gameObject.SetActive (true);
		ship.GetComponent<Animator> ().enabled = true;
		EnableBossForShip ();
		// Timers: entry particles are hidden at 2.5 s, and the ship is hidden at 5.5 s.
		Invoke ("DisableShip", 5.5f);
		Invoke ("DisableEntryGateParticles", 2.5f);
	}

	public void EnableBossForShip()
	{
		// The stored "lastbossLevel" defaults to 1; values 1 to 3 pick boss1 to boss3, and any
		// other value, such as 5, falls back to boss1. Missing boss children are skipped.
		switch (PlayerPrefs.GetInt ("lastbossLevel", 1)) {
		case 1:
			if (ship.Find ("boss1") != null) {
				ship.Find ("boss1").GetChild (0).gameObject.SetActive (true);
			}
			break;
		case 2:
			if (ship.Find ("boss2") != null) {
				ship.Find ("boss2").GetChild (0).gameObject.SetActive (true);
			}
			break;
		case 3:
			if (ship.Find ("boss3") != null) {
				ship.Find ("boss3").GetChild (0).gameObject.SetActive (true);
			}
			break;
		default:
			if (ship.Find ("boss1") != null) {
				ship.Find ("boss1").GetChild (0).gameObject.SetActive (true);
			}
			break;
		}
	}

	public void DisableShip()
	{
		ship.parent.gameObject.SetActive (false);
		Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
	}

	public void DisableEntryGateParticles()
	{
		ship_particles.gameObject.SetActive (false);
	}
}
