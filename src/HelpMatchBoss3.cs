using System;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelpMatchBoss3 : MonoBehaviour
{
	private Transform block, candy; // 기준 블럭과 기준 캔디
	private GameObject maskBg; // 마스크용 게임오브젝트
	private List<GameObject> candyList = new List<GameObject>(); // 매치 캔디 리스트
	private GameObject helpRoot;// help창 라이플 루트
	private Transform block1, block2;// 스크립트에서 컨트롤할 블럭.
	private Camera boardCam;
	private string callhelpNo = "Start3";// 다시 돌아올 곳.
	private bool taOKbtn = false;// 확인 버튼을 눌렀는지 확인.

	private IEnumerator Start()
	{
		/*********help창 라이플 구조*********
		HelpMatchBoss3(헬프 스크립트가 적용된 게임 오브젝트)
			|
		helpRoot(헬프창 루트)
			|
		prefabBlackBgHelp(검은 화면과 블럭)		|prefabHelpBox1(헬프박스)	|prefabBtnPurple(버튼)	|prefabBtnSkip(스킵버튼)
			|									|						    |						|prefabParticlePrefab(버튼 터치시 파티클효과)
			|									|
		block1,block2(강조된 블럭)				|prefabParticlePrefab(파티클 효과)	|prefabParticlePrefab(버튼 터치시 파티클효과)
		*************************************/

		///카메라 로드.
		boardCam = GameProcess.instance.boardCam;

		///***help창 루트 생성***///
		helpRoot = new GameObject("HelpMatchBoss3"); // help창 오브젝트 선언.
		helpRoot.AddComponent<RectTransform>(); // UI에 올라갈 오브젝트 이므로 RectTransform 추가
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);		// 부모 오브젝트 설정.
		// A z of -500 puts the overlay in front of board content along the camera axis.
		helpRoot.transform.localPosition = new Vector3(0, 0, -500); // 포지션 0,0,-500
		helpRoot.transform.localScale = Vector3.one;				// Scale 전체 1.
		helpRoot.AddComponent<PowerHide>(); // PowerHide 추가
		helpRoot.AddComponent<Canvas>();	// Canvas 추가
		// overrideSorting makes sortingOrder 2 apply regardless of the parent canvas's order.
		helpRoot.GetComponent<Canvas>().overrideSorting = true;	// 자신이 가진 캔버스 랜더러 모드 true
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;		// 자신의 캔버스 우선순위 0~보드
		//**************헬프용 블랙배경 생성****************//
		var blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		// The intro positions are set on the shared BlackBgHelp instance, so they stay in place
		// for later overlays until something reassigns them.
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);
		
		///***help창 라이플 구조***///
		List<BlockManager> blockViewlist = new List<BlockManager>();// 뷰가 될 블럭 리스트.
		candyList.Clear();// 매치잘 캔디 리스트 초기화.
		// The first three entries are the board candies at [3][5], [4][4] and [5][3], the same
		// cells as blockViewlist. The last three are the boss objective images.
		candyList.Add(GamePlay.instance._BlockList[3][5]._Candy);
		candyList.Add(GamePlay.instance._BlockList[4][4]._Candy);
		candyList.Add(GamePlay.instance._BlockList[5][3]._Candy);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(0).Find("img-objective").gameObject);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(1).Find("img-objective").gameObject);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(2).Find("img-objective").gameObject);

        // showMatch waits 3 seconds before its first highlight, so it is safe to start before the
        // background is built.
        StartCoroutine("showMatch");// 매치잘 메소드 시작

		blockViewlist.Add(GamePlay.instance._BlockList[3][5]);// 블럭뷰 추가
		blockViewlist.Add(GamePlay.instance._BlockList[4][4]);// 블럭뷰 추가
		blockViewlist.Add(GamePlay.instance._BlockList[5][3]);// 블럭뷰 추가

		BlackBgHelp.instance.BlackBgBlock(blockViewlist); //블럭 뷰에 생성.
		
		///***도움말에 사용될 매치된 캔디의 포지션을 처리하기 위해 임시로 등록시킴.***///
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		// HelpMatchCandyCount is shared with other code. It is cleared on every exit path so stale
		// cells do not carry into play.
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);// HelpMatchCandyCount에 블럭뷰의 리스트를 추가
		
		//****help창 라이플 구조의 HelpBox1 위치 조절*****//
		BlackBgHelp.instance.PortraitPosition = new Vector2(0, -320);
		BlackBgHelp.instance.LandScapePosition = new Vector2(230, -200);

		// The timing after the 0.2 second wait is: the hand animation starts at 0.2 s, the skip
		// button appears at 0.3 s, and input is enabled at 0.5 s.
		yield return new WaitForSeconds(.2f);// 0.2초 대기 후 실행.
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));//인수로 주어진 블럭 포지션에 손가락 이미지를 생성시키고 움직이게 함.
		Invoke("GenerateSkipBtn",.1f); //Skip버튼 생성.

		yield return new WaitForSeconds(.3f); //0.3초 대기
		Singleton<InputController>.Instance.EnableInput();// 인풋 가능하도록.
	}


	/// <summary>
	/// This is called from outside this class to move from the first step to the second.
	/// </summary>
	public void finish1Start2()// Step1에서 Step2로 도움말 창을 넘기는 메소드
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear();//매치잘캔디 리스트 클리어.
 		BlackBgHelp.instance.BlackBgBlockDisable();//생성 되었던 손가락 이미지(텍스트) 삭제. 

		StartCoroutine("Start3");//Start3부터 코루틴 시작
	}

	//다시 돌아오는 곳
	public IEnumerator Start3()
	{
		// The name stored here is the coroutine this help returns to.
		callhelpNo = "Start3";// 다시 돌아올때 callhelpNo로 처리할 수 있도록.
		Singleton<InputController>.Instance.DisableInput();// 인풋 불가능하게.

		if (helpRoot.transform != null)//help창의 트랜스폼이 존재 한다면 ?
		{
			if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)// 프리빅 이미지가 존재한다면?
			{
				Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);// 존재하던 프리팹 이미지를 삭제.
			}

		}

		yield return new WaitForSeconds(.1f);// 0.1초 대기.

		// Destroy takes effect at the end of the frame, so destroying children while iterating
		// helpRoot does not change the collection during the loop.
		foreach (Transform tr in helpRoot.transform)// help창 자식 오브젝트 순회하며 destory
		{
			Destroy(tr.gameObject);
		}
		Singleton<InputController>.Instance.DisableInput(); // 인풋 불가능하게.
		// The loop only continues once input is re-enabled elsewhere. The DisableInput calls
		// around it keep input off until the new overlay is built.
		while (!InputController.canInput)// InputController가 true가 될때까지 대기.
		{
			yield return null;
		}
		Singleton<InputController>.Instance.DisableInput();// 인풋 불가능하게.
		yield return new WaitForSeconds(.1f);// 0.1초 대기.
		// Input is turned back on before the new overlay exists, so a tap can hit OK while it is
		// still being created.
		Singleton<InputController>.Instance.EnableInput();// 인풋 가능하도록.


		BlackBgHelp.instance.BlackBgBlockDisable();
		//BlackBgHelp의 프리팹을 clone해서 help창의 자식으로 할당
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);

		//프리펩의 투명도를 조정.
		SpriteRenderer sr = blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Image sr1 = blackBg.transform.GetChild(1).GetComponent<Image>();
		// The new background starts fully transparent and is shown 0.1 seconds later, so it does
		// not appear for one frame at its prefab position.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0);

		yield return new WaitForSeconds(.1f);//0.1초 대기
		//프리팹의 투명도 원복.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1);

		//도움말 박스 프리팹 help창의 자식으로 생성.
		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100, 320, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss3_2");//위 문구를 ID로 해서 프로젝트 텍스트에서 찾아옴.

		helpText.alignment = TextAnchor.UpperCenter;//글씨의 위쪽 중앙으로 맞춤
		List<BlockManager> blockViewlist = new List<BlockManager>();
		//블럭뷰의 리스트 생성.
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);

		// These cells stay visible through the dimmed background in step two.
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][7]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][7]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[5][7]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][6]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][8]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][4]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[0][4]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][3]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[2][4]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[7][8]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[6][8]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[7][7]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[8][8]);
		
		//가로 세로모드에 따른 위치 조절.
		BlackBgHelp.instance.PortraitPosition = new Vector2(-50, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(-50, -200);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(-100, 287);

		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		// Orientations other than LandscapeLeft and Portrait keep the prefab's default placement.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{

			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;


			TagRect.anchorMin = new Vector2(.5f, 0);
			TagRect.anchorMax = new Vector2(.5f, 0);
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler(0, 0, 180);

		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;

		}
		helpDialog.transform.Find("tag").gameObject.SetActive(false);//도움말 박스의 꼬리 숨김.

		//도움말 박스 사이즈와 텍스트 사이즈, 그리고 위치 조절.
		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 250);
		helpText.GetComponent<RectTransform>().anchoredPosition = new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x,38);
		helpText.GetComponent<RectTransform>().sizeDelta = new Vector2(360, 120);

		Invoke("GenerateOkBtn", 0.5f);//확인 버튼 생성

		//확인 버튼 누를때 까지 대기.
		while (!taOKbtn)
		{
			yield return null;
		}
	}

	/// <summary>
	/// 확인 버튼 생성
	/// </summary>
	void GenerateOkBtn()
	{
		GameObject btnPurple = Instantiate(GamePlayUI.instance.PrefabbtnPurple);//큰 보라색 버튼 보든 생성
		// This needs the HelpBox1 instance, so it must run after Start3 creates the dialog. The
		// 0.5 second Invoke provides that delay.
		btnPurple.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)").transform);//버튼의 부모를 help창, 즉 help박스의 자식으로 할당.
		btnPurple.transform.localPosition = new Vector3(0, -65, -210);//도움말 박스의 좌표를 기준으로 한 btn의 좌표.
		btnPurple.transform.localScale = new Vector3(1.5f, 1.5f, 1);//버튼의 사이즈가 작아짐에 따라 부자연스러워 보이므로, 크기를 임의로 조정시킴.
		GameObject btnTxt = btnPurple.transform.Find("btnTxt").gameObject;//자식의 text를 변경할 수 있도록 추가.
		Text txtText = btnTxt.GetComponent<Text>();
		txtText.gameObject.AddComponent<LocaleText_uGUI>();
		txtText.setTextWithID("ok");//위 문구를 ID로 해서 프로젝트 텍스트에서 찾아옴.
	}


	///<summary>
	/// 터치 이벤트 메소드
	///</summary>
	private void OnEnable()
	{
		// Handlers are added in OnEnable and removed in OnDisable, so no touch reaches this script
		// after it is disabled or destroyed.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;

	}
	private void OnDisable()
	{
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;


	}

	/// <summary>
	/// 건너 뛰기 버튼 생성
	/// </summary>
	void GenerateSkipBtn()
	{
		GameObject SkipBtn = Instantiate(GamePlayUI.instance.PrefabbtnSkip);// 건너뛰기 버튼 프리팹 생성.
		SkipBtn.name = "SkipBtn";//건너뛰기 버튼 이름 변경.
		SkipBtn.transform.SetParent(helpRoot.transform);//건너뛰기 버튼의 부모를 help창으로 지정.
		SkipBtn.transform.localScale = new Vector3(1, 1, 1);

		btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0, -470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0, -360, -210);

		//가로 세로에 따른 위치 조절.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			SkipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			SkipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
		GameObject btnTxt = SkipBtn.transform.Find("btnTxt").gameObject; //btnText를 변경할 수 있도록 등록.
		Text txtText = btnTxt.GetComponent<Text>();
		txtText.gameObject.AddComponent<LocaleText_uGUI>();
		txtText.setTextWithID("txt_skip");//위 문구를 ID로 해서 프로젝트 text에서 찾아옴.
	}

	/// <summary>
	/// 터치 이벤트 메소드
	/// </summary>
	/// <param name="pos"></param>
	void OnTouchUpEvent(Vector2 pos)
	{
		// Layer mask 256 is 1 << 8, so only colliders on layer 8 within 10 units of the board
		// camera ray can be hit.
		RaycastHit2D hitInformation = Physics2D.Raycast(boardCam.ScreenPointToRay(pos).origin, boardCam.ScreenPointToRay(pos).direction, 10f, 256);
		// boardCam을 기준으로 pos 좌표를 기준점으로해서 방향 10 거리. 8번 레이어만 검사.

		if (hitInformation.collider != null)//만약 충돌이 된다면?
		{
			// Instantiate appends "(Clone)" to the prefab name, so this match depends on the OK
			// button keeping its default instance name.
			if (hitInformation.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)//btnPurple(Clone) 클릭이 가능하면.
			{
				taOKbtn = true;//확인 버튼을 눌렀다.
				//도움말 매치 캔디 리스트를 모두 지움.
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				//BlackBg 오브젝트삭제(주어진 손가락 모션 이미지 삭제)
				BlackBgHelp.instance.BlackBgBlockDisable();
				//버튼 터치시 사운드를 낼 수 있도록 설정되어 있다면 재생.
				if (AudioManager.isSoundEnabled)
				{
					Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
				//완전히 누르지 않아도 btnPurple이 되려면 OnButtonTap을 보내주어야 함.
				Singleton<GameUIController>.Instance.OnButtonTap(hitInformation.transform, GameUIController.ButtonTypes.None, true);
				hitInformation.transform.Find("particle").gameObject.SetActive(true);

				// The 0.5 second delay lets the particle and sound play before the overlay is
				// destroyed.
				Invoke("finishThisHelp", 0.5f);//도움말 종료 메소드 호출
			}
			// This matches the name set in GenerateSkipBtn, not the prefab name, so that rename
			// must stay in step with this check.
			if (hitInformation.transform.name.Equals("SkipBtn") && InputController.canInput)//건너뛰기 버튼 state 가능시
			{
				if (AudioManager.isSoundEnabled) //버튼 터치시 사운드 낼 수 있도록 설정되어 있다면 재생.
				{
					Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
				// Clearing this flag on skip keeps the second boss help from showing again.
				GamePlay.instance.helpMatchBoss3_2Show = false; // helpMatchBoss3_2Show를 false로 (게임 내 조건에 의해 사용됨.)
				//도움말 매치 캔디 리스트를 모두 지움.
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				//BlackBg 오브젝트삭제(주어진 손가락 모션 이미지 삭제)
				BlackBgHelp.instance.BlackBgBlockDisable();
				hitInformation.transform.Find("particle").gameObject.SetActive(true);
				Invoke("finishThisHelp", 0.5f);//도움말 종료 메소드 호출
			}
		}
	}

	//도움말을 종료하는 메소드
	public void finishThisHelp()
	{
		// Stopping a coroutine by string only works because showMatch and showMatchStop are always
		// started by name as well.
		StopCoroutine("showMatch");//필요 없는 코루틴 종료
		StopCoroutine("showMatchStop");//필요 없는 코루틴 종료

		// These three resets hand control back to normal play. isGamePaused must be false before
		// hints restart.
		GamePlay.instance.helpMatchBoss3Stage = 0;//도움말 보스 스테이지를 0으로
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;

		// MatchIndicator may not exist in every scene, so hints restart only when it does.
		if (MatchIndicator.instance != null)// 매치 인디케이터가 null이 아니라면?
		{
			MatchIndicator.instance.StartHint();
		}
		Destroy(helpRoot);// help창 삭제.
		// Only this component is destroyed, not its GameObject. Destroying it runs OnDisable,
		// which removes the touch handlers.
		Destroy(transform.GetComponent<HelpMatchBoss3>());
	}
	/// <summary>
	/// showMatch and showMatchStop call each other, so the highlight plays for 3 seconds, then
	/// stops for 3 seconds, and repeats until stopped here or the list is empty.
	/// </summary>
	private IEnumerator showMatch()
	{
		yield return new WaitForSeconds(3f);
		// On an empty list the cycle ends, because neither coroutine restarts the other.
		if (candyList.Count > 0)
		{
			foreach (GameObject candyView in candyList)
			{
				// Board candies can be destroyed while the loop runs, so null entries are skipped.
				if (candyView != null)
				{
					candyView.GetComponent<Animation>().Play("CandyHightLight");
				}
			}
			StartCoroutine("showMatchStop");
		}
	}
	private IEnumerator showMatchStop()
	{
		yield return new WaitForSeconds(3f);
		if (candyList.Count > 0)
		{
			foreach (GameObject candyView in candyList)
			{
				if (candyView != null)
				{
					candyView.GetComponent<Animation>().Stop();
				}

			}

			StartCoroutine("showMatch");
		}

	}
}
