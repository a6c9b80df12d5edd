/*
 * Runs a three-step tutorial overlay on the board: each step builds a dialog, a dark background
 * and highlighted blocks under one root object on the gameplay canvas, then waits for the player.
 * Step one points at the blocks in row 0, columns 3 to 5, and the boss objective icons.
 * finish1Start2 tears it down and starts step two on block [1][1]. finish2Start3 tears step two
 * down, and Start3 shows a text box with an OK button. Taps arrive through gesture events and a 2D
 * raycast; OK, skip or finish3Start4 lead to finishThisHelp, which resumes play and destroys the
 * overlay and this component, while a shared candy list feeds a repeating highlight loop that each
 * step refills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LannoLin.Controllers;

using System;


/// <summary>
/// Keeps the overlay root, the highlight targets and the OK flag across the coroutines, so each
/// step can clear what the previous one built.
/// </summary>
public class HelpMatchBoss : MonoBehaviour {
	Transform block;
	Transform candy;
	GameObject maskBg;
	/// <summary>
	/// Parent of every object the tutorial creates; each step clears its children, and
	/// finishThisHelp destroys it whole.
	/// </summary>
	GameObject helpRoot;
	/// <summary>
	/// Objects pulsed by showMatch/showMatchStop; each step clears and refills it, and an empty
	/// list ends the loop after its current wait.
	/// </summary>
	List<GameObject> candyList=new List<GameObject>();
	Transform block1;
	Transform block2;
	/// <summary>
	/// Set in Start and used to turn touch positions into rays.
	/// </summary>
	Camera boardCam;
	/// <summary>
	/// Set only by an OK tap; Start3 polls it every frame.
	/// </summary>
	private bool taOKbtn;
	
	
	/// <summary>
	/// Step one. Input is enabled only at the end, after 0.2 + 0.3 = 0.5 s, once the hand animation
	/// and the skip button (due 0.1 s after the first wait) are in place.
	/// </summary>
	IEnumerator Start () {
		
		boardCam=GameProcess.instance.boardCam;
		
		
		helpRoot=new GameObject("HelpMatchBoss");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition=new Vector3(0,0,-500);
		helpRoot.transform.localScale=Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		// Giving the root its own canvas with overrideSorting and sortingOrder 2 lets it draw
		// above parts of the parent canvas that use lower sorting orders.
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting=true;
		helpRoot.GetComponent<Canvas>().sortingOrder=2;
		GameObject blackBg=Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		// Keeps the prefab's anchored x and y but sets z to 0, so the background sits on the
		// root's plane.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		BlackBgHelp.instance.introPortraitPosition=new Vector3(-345,-500,-600);
		BlackBgHelp.instance.introLandScapePosition=new Vector3(-110,-378,-1200);
		
		List<BlockManager> blockViewlist=new List<BlockManager>();
		
		candyList.Clear();
		// The first three entries are the board candies at row 0, columns 3 to 5; the last three
		// are the first three boss objective icons, so all six pulse together. The objective
		// container must have at least three children.
		candyList.Add(GamePlay.instance._BlockList[0][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[0][4]._Candy);
		candyList.Add(GamePlay.instance._BlockList[0][5]._Candy);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(0).Find("img-objective").gameObject);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(1).Find("img-objective").gameObject);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(2).Find("img-objective").gameObject);
		// Started by name so that StopCoroutine("showMatch") in later steps and in finishThisHelp
		// can stop it; the first pulse comes after 3 s.
		StartCoroutine("showMatch");
		
		
		blockViewlist.Add(GamePlay.instance._BlockList[0][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[0][4]);
		blockViewlist.Add(GamePlay.instance._BlockList[0][5]);
		
		// The same three blocks go to BlackBgHelp and into HelpMatchCandyCount, which is cleared
		// at every step change.
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		
		
		GameObject helpDialog=Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition=new Vector3(-120,-380,-7.6f);
		helpDialog.transform.localScale=Vector3.one;
		
		var helpText=helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss_1");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0,-130);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0,0);
			// Only LandscapeLeft and Portrait are handled; any other orientation leaves the dialog
			// at the local position set above.
			if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			}
			else if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
			{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition =BlackBgHelp.instance.PortraitPosition;
			}
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));	
		
		
		Invoke("GenerateSkipBtn",0.1f);
		
		
		yield return new WaitForSeconds(0.3f);
		InputController.Instance.EnableInput();
	}
	
	/// <summary>
	/// Ends step one by clearing the tracked blocks and the block highlight, then starts step two
	/// by name.
	/// </summary>
	public void finish1Start2(){
	GamePlayUI.instance.HelpMatchCandyCount.Clear();
	BlackBgHelp.instance.BlackBgBlockDisable();
	StartCoroutine("Start2");
	}
	
	
	/// <summary>
	/// Step two: tears down step one, waits until input is available, then points at block [1][1]
	/// and reveals three other blocks.
	/// </summary>
	IEnumerator Start2 () {
		
		
		InputController.Instance.DisableInput();
		// The background goes first, then after 0.1 s every remaining child; Destroy takes effect
		// at the end of the frame, so the loop over children is not disturbed.
		if(helpRoot.transform != null){
			if(helpRoot.transform.Find("BlackBgHelp(Clone)") != null){
				Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
			}
		}
		yield return new WaitForSeconds(0.1f);
		
		
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		
		
		InputController.Instance.DisableInput();
		// Checks once per frame until InputController.canInput is true; the rest of step two does
		// not run before then.
		while (!InputController.canInput)
		{
			yield return 0;
		}
		GamePlayUI.instance.ShowOnFireButton(0);
		
		
		InputController.Instance.DisableInput();
		GameObject blackBg=Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		BlackBgHelp.instance.introPortraitPosition=new Vector3(-345,-500,-600);
		BlackBgHelp.instance.introLandScapePosition=new Vector3(-110,-378,-1200);

		List<BlockManager> blockViewlist=new List<BlockManager>();
		
		
		candyList.Clear();
		candyList.Add(GamePlay.instance._BlockList[1][1]._Candy);
		
		
		// Stopping both halves of the loop before restarting leaves one loop whose 3 s timer
		// starts over, now pulsing only candy [1][1].
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		StartCoroutine("showMatch");
		
		
		
		blockViewlist.Add(GamePlay.instance._BlockList[1][1]);
		
		
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		
		
		// The blocks [1][7], [7][1] and [7][7] are only revealed; they are not in blockViewlist,
		// so the hand animation and HelpMatchCandyCount cover [1][1] alone.
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][7]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[7][1]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[7][7]);
		
		GameObject helpDialog=Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition=new Vector3(-120,-380,-7.6f);
		helpDialog.transform.localScale=Vector3.one;
		
		var helpText=helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss_2");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0,-130);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0,-0);
			if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			}
			else if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
			{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition =BlackBgHelp.instance.PortraitPosition;
			}
		
		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));	
		
		
		Invoke("GenerateSkipBtn",0.1f);
		
		
		yield return new WaitForSeconds(0.3f);
		InputController.Instance.EnableInput();
	}
	
	/// <summary>
	/// Tears step two down at once, without the 0.1 s wait, and leaves input off; it does not start
	/// Start3, which is public and has to be started separately.
	/// </summary>
	public void finish2Start3(){
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		if(helpRoot.transform.Find("BlackBgHelp(Clone)") != null){
			Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		InputController.Instance.DisableInput();
	}
	
	/// <summary>
	/// Step three: a text-only box with no highlighted blocks, closed by an OK button.
	/// </summary>
	public IEnumerator Start3 () {
		BlackBgHelp.instance.BlackBgBlockDisable();
		GamePlayUI.instance.ShowOnFireButton(0);
		
		
		if(helpRoot.transform.Find("BlackBgHelp(Clone)") != null){
			Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}
		yield return new WaitForSeconds(0.1f);
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		InputController.Instance.DisableInput();
		// Input is off for 0.1 s, then turned on again before the OK button exists.
		yield return new WaitForSeconds(0.1f);
		InputController.Instance.EnableInput();
		BlackBgHelp.instance.BlackBgBlockDisable();
		
		GameObject blackBg=Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		
		// Child 0's SpriteRenderer and child 1's Image get alpha 0 for 0.1 s, then alpha 1,
		// keeping their RGB; alpha 1 replaces whatever alpha the prefab had.
		SpriteRenderer sr=blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Image sr1=blackBg.transform.GetChild(1).GetComponent<Image>();
		sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,0);
		sr1.color=new Color(sr1.color.r,sr1.color.g,sr1.color.b,0);
		yield return new WaitForSeconds(0.1f);
		sr.color=new Color(sr.color.r,sr.color.g,sr.color.b,1);
		sr1.color=new Color(sr1.color.r,sr1.color.g,sr1.color.b,1);
		
		// Stays empty, so BlackBgBlock gets no blocks in this step.
		List<BlockManager> blockViewlist=new List<BlockManager>();
		
		
		GameObject helpDialog=Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		// x is moved 100 left of the prefab's position and y fixed at 320; the orientation branch
		// below then overrides the anchored position for LandscapeLeft or Portrait.
		helpDialog.transform.localPosition=new Vector3(helpDialog.transform.localPosition.x - 100,320,-7.6f);
		helpDialog.transform.localScale=Vector3.one;
		
		var helpText=helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss_3");
		helpText.alignment = TextAnchor.UpperCenter;
		
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		BlackBgHelp.instance.PortraitPosition = new Vector2(0,-130);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0,0);
		BlackBgHelp.instance.PortraitTagPosition= new Vector2(36,-10);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(-100,287);
		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		
		// In landscape the tag is anchored to the bottom centre and turned 180 degrees; in
		// portrait the dialog is re-pivoted and anchored at the centre. The tag is hidden right
		// after either branch, so only the dialog placement shows.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchorMin = new Vector2(0.5f,0);
			TagRect.anchorMax = new Vector2(0.5f,0);
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler(0,0,180);

		}
		else if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f,0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f,0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition =BlackBgHelp.instance.PortraitPosition;
		}
		helpDialog.transform.Find("tag").gameObject.SetActive(false);
		// The box is fixed at 420 by 300 and the text raised to y 35, above the OK button placed
		// at y -85.
		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420,300);
		helpText.GetComponent<RectTransform>().anchoredPosition=new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x,35);
		// The OK button appears 0.5 s later.
		Invoke("GenerateOkBtn",0.50f);
		
		// Polls each frame until an OK tap sets taOKbtn, then the coroutine ends; the close itself
		// runs from the tap handler.
		while(taOKbtn == false){			
			yield return null;
		}
	}
	
	/// <summary>
	/// Parents the OK button to the dialog found as HelpBox1(Clone) under helpRoot, so it has to
	/// run after Start3 has created that dialog. OnTouchUpEvent recognises the button only by the
	/// name btnPurple(Clone).
	/// </summary>
	void GenerateOkBtn(){
		GameObject btnPurple = Instantiate (GamePlayUI.instance.PrefabbtnPurple);
		btnPurple.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)").transform);		
		btnPurple.transform.localPosition=new Vector3(0f,-85,-210);
		btnPurple.transform.localScale=new Vector3(1.5f,1.5f,1);
		
		GameObject btnPurpleText = btnPurple.transform.Find("btnTxt").gameObject;
		Text btnText = btnPurpleText.GetComponent<Text>();
		btnText.gameObject.AddComponent<LocaleText_uGUI>();
		btnText.setTextWithID("ok");
	}
	
	
	/// <summary>
	/// Closes without a fourth step: clears the block state and ends the tutorial after 0.5 s.
	/// </summary>
	public void finish3Start4(){
	GamePlayUI.instance.HelpMatchCandyCount.Clear();
	BlackBgHelp.instance.BlackBgBlockDisable();
	Invoke("finishThisHelp",0.5f);
	}
	
	
	
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means that once finishThisHelp destroys this
	/// component, the gesture events stop calling it.
	/// </summary>
	private void OnEnable(){
		IT_Gesture.onTouchUpE+=OnTouchUpEvent;
		IT_Gesture.onMouse1UpE+=OnTouchUpEvent;
	}
	
	private void OnDisable(){
		IT_Gesture.onTouchUpE-=OnTouchUpEvent;
		IT_Gesture.onMouse1UpE-=OnTouchUpEvent;
	}
	
	/// <summary>
	/// OnTouchUpEvent matches the name SkipBtn. Positions are written into btnSkip.instance before
	/// use, and only LandscapeLeft and Portrait place the button.
	/// </summary>
	private void GenerateSkipBtn(){
		
		GameObject Helpbtn_Skip_Ingame = Instantiate (GamePlayUI.instance.PrefabbtnSkip);
		Helpbtn_Skip_Ingame.name = "SkipBtn";
		Helpbtn_Skip_Ingame.transform.SetParent (helpRoot.transform);
		Helpbtn_Skip_Ingame.transform.localScale = new Vector3(1,1,1);
		
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0,-470,-210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0,-360,-210);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			Helpbtn_Skip_Ingame.transform.GetComponent<RectTransform>().anchoredPosition3D =btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			Helpbtn_Skip_Ingame.transform.GetComponent<RectTransform>().anchoredPosition3D =btnSkip.instance.PortraitSkipBtnPosition;
		}
		
		
		
		GameObject Helpbtn_Skip_IngameText = Helpbtn_Skip_Ingame.transform.Find("btnTxt").gameObject;
		Text skipText = Helpbtn_Skip_IngameText.GetComponent<Text>();
		skipText.gameObject.AddComponent<LocaleText_uGUI>();
		skipText.setTextWithID("txt_skip");
	}
	
	/// <summary>
	/// Casts from the board camera through the touch point, up to 10 units, against layer 8 only
	/// (mask 1&lt;&lt;8 = 256), and reacts only to the OK or skip button while
	/// InputController.canInput is true.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos){
		
		Ray ray;
		ray = boardCam.ScreenPointToRay(pos);
		
		RaycastHit2D hit;
		
		hit=Physics2D.Raycast(ray.origin,ray.direction,10,1<<8);
		
		if (hit.collider!=null) 
			
		{
			
			// Sets the flag Start3 waits on and disables input, so later taps fail the canInput
			// test in both branches, then plays the tap feedback and closes after 0.5 s.
			if(hit.transform.name.Equals("btnPurple(Clone)")&& InputController.canInput==true){
				
				taOKbtn = true;
				BlackBgHelp.instance.BlackBgBlockDisable();
				InputController.Instance.DisableInput();
				if (AudioManager.isSoundEnabled){
					GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}
				GameUIController.Instance.OnButtonTap(hit.transform, GameUIController.ButtonTypes.None,true);
				hit.transform.Find("particle").gameObject.SetActive(true);
				Invoke("finishThisHelp",0.5f);
				
				
				
				
			}
			// Works in any step: clears the block state, shows the button's particle and closes
			// after 0.5 s.
			if(hit.transform.name.Equals("SkipBtn") && InputController.canInput==true){
				if (AudioManager.isSoundEnabled){
					GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();
				
				hit.transform.Find("particle").gameObject.SetActive(true);
				Invoke("finishThisHelp",0.5f);
				
			}
			
		}
	}
	
	
	
	
	
	/// <summary>
	/// Stops both highlight coroutines, which works because they were started by name, and resets
	/// the stage and pause flags. It then resumes play, restarts hints if a MatchIndicator exists
	/// and destroys the overlay and this component, which also unsubscribes the touch handlers.
	/// </summary>
	public void finishThisHelp(){
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		
		GamePlay.instance.helpMatchBossStage=0;	
		GamePlayUI.instance.isHelpOnScreen=false;
		GamePlayUI.instance.isGamePaused=false;
		GamePlayUI.instance.ResumeGame();
		if(MatchIndicator.instance != null){
			MatchIndicator.instance.StartHint();
		}
		
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpMatchBoss>());
		
	}
	
	
	
	
	
	/// <summary>
	/// Together with showMatchStop forms a 6 s cycle: 3 s idle, then every non-null entry plays
	/// CandyHightLight for 3 s until stopped. The null check skips destroyed candies, and an empty
	/// list ends the cycle without restarting it.
	/// </summary>
	IEnumerator showMatch(){
		yield return new WaitForSeconds(3);
		if(candyList.Count>0){
			foreach(GameObject item  in candyList){
				
				if(item != null){
					item.GetComponent<Animation>().Play("CandyHightLight");
				}
				
			}
			StartCoroutine("showMatchStop");
		}
	}
	
	
	
	/// <summary>
	/// After 3 s stops the animation on every non-null entry and hands back to showMatch, started
	/// by name so it stays stoppable.
	/// </summary>
	IEnumerator showMatchStop(){
		yield return new WaitForSeconds(3);
		if(candyList.Count>0){
			
			foreach(GameObject item  in candyList){
				if(item!=null){item.GetComponent<Animation>().Stop();}
			}
			StartCoroutine("showMatch");
		}
	}
	
	
}
