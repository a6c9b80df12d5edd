/*
 * Shows the loading overlay, which displays a percentage while MainScene loads data and fades
 * through its CanvasGroup alpha with iTween. While enabled, it holds InputController.isLoading
 * true. OnEnable starts ShowProgress after 1 s, then every 0.5 s, only if the game is not yet
 * loaded; OnDisable stops it and clears the loading flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using LannoLin.Controllers;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
	public CanvasGroup thisCanvasGroup;
	public Text txtLoading;
	public Text txtFinalizing;
	public int lastLoadingPercentage = 0;

	public string loadingText = string.Empty;

	void Awake(){
		// The launch counter grows only when this runs in the scene named LoadingScene.
		if(SceneManager.GetActiveScene().name == "LoadingScene")
		{
			PlayerPrefs.SetInt("GameLaunchCount",PlayerPrefs.GetInt("GameLaunchCount")+1);
		}
	}

	void Start(){
		txtLoading = transform.Find("LoadingScreen-Content/Text").GetComponent<Text>();
		// The original label text is kept as the prefix for each percentage update.
		loadingText = txtLoading.text;
	}

	void OnEnable () {
		InputController.isLoading = true;

		if (!MainScene.isGameLoaded) {
			InvokeRepeating ("ShowProgress", 1, 0.5f);
		} else {
			if (IsInvoking ("ShowProgress")) {
				CancelInvoke ("ShowProgress");
			}
		}
		txtFinalizing.gameObject.SetActive (false);
	}

	public void FadeInLoadScreen(bool Dofadeanimation=false) {
		if (Dofadeanimation) {
			FadingInLoadingScreen ();
		} else {
			thisCanvasGroup.alpha = 1f;
		}
		// With no LoadingScreen child and EpisodeScreen on top of the stack, the episode-specific
		// text replaces the generic label; OnDisable swaps them back.
		if (transform.Find ("LoadingScreen") == null && StackManager.Instance.PeekScreen () != null && StackManager.Instance.PeekScreen ().name == "EpisodeScreen") {
			txtLoading.gameObject.SetActive (false);
			transform.Find ("LoadingScreen-Content/TextLoadingEpi").gameObject.SetActive (true);
		}
	}
	
	public void FadeOutLoadScreen() {
		StartCoroutine ("FadingOutLoadingScreen");
	}

	void FadingInLoadingScreen(){
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0.0f, "to", 1.0f, "time", 0.15f, "easetype", "linear"
			, "onupdate", (Action<object>)((newVal) => {thisCanvasGroup.alpha =(float) newVal;})));
	}

	IEnumerator FadingOutLoadingScreen() {	
		// Stops any running fade-in first so two tweens don't both drive alpha; the object
		// deactivates 0.5 s after the 0.25 s fade starts.
		iTween.Stop(this.gameObject);
		iTween.ValueTo (gameObject, iTween.Hash ("from", 1.0f, "to", 0.0f, "time", 0.25f, "easetype", "linear"
			, "onupdate", (Action<object>)((newVal) => {thisCanvasGroup.alpha =(float) newVal;})));
		yield return new WaitForSeconds (0.5f);
		this.gameObject.SetActive (false);
	}
	
	void OnDisable()
	{
		if (transform.Find ("LoadingScreen") == null && transform.Find ("LoadingScreen-Content/TextLoadingEpi") != null) {
			transform.Find ("LoadingScreen-Content/TextLoadingEpi").gameObject.SetActive (false);
			txtLoading.gameObject.SetActive (true);
		}
		InputController.isLoading = false;
		if (IsInvoking ("ShowProgress")) {
			CancelInvoke ("ShowProgress");
		}
	}

	void ShowProgress() {		
		// Progress never goes backwards: it jumps to the real value when that is ahead, else
		// creeps up by 1 per tick. Last 40 and real 30 gives 41, and the value is clamped at 100,
		// where the finalizing text appears.
		if (MainScene.dataLoadProgress > lastLoadingPercentage) {
			lastLoadingPercentage = MainScene.dataLoadProgress;
		} else {
			lastLoadingPercentage++;
		}
		lastLoadingPercentage = Mathf.Clamp (lastLoadingPercentage, 0, 100);
		if (lastLoadingPercentage >= 100) {
			txtFinalizing.gameObject.SetActive (true);
		}
		txtLoading.text = loadingText + " " + lastLoadingPercentage+((object)"%").ToString();
	}
}
