/*
 * Shows the daily reward failure popup during gameplay and tears down the challenge when the
 * screen is asked to go back. OnEnable reports the failure to DailyRewardManager and Start pauses
 * the game. OnBackButton refuses the first back request and starts RemoveGamedata. That coroutine
 * resets the level, shrinks the portal and the popup, and destroys the cage and fairy; it then
 * sets AnimationDone and issues the back request again, which OnBackButton now answers with true.
 */
using LannoLin.Controllers;
using System.Collections;
using UnityEngine;

public class DailyRewardFailed : MonoBehaviour, INavigationController
{
  /// <summary>
  /// Becomes true only when RemoveGamedata finishes, and it makes OnBackButton return true.
  /// </summary>
  private bool AnimationDone;
  /// <summary>
  /// Keeps repeated back requests during cleanup from starting the coroutine again; it is reset in
  /// OnDisable.
  /// </summary>
  private bool cleanupStarted;
  public void OnCloseButtonPressed(Transform clickedbutton)
  {
    if (InputController.canInput)
    {
      InputController.Instance.DisableInputForDelay(0.5f);
      GameUIController.Instance.OnButtonTap(clickedbutton, GameUIController.ButtonTypes.close_button);
      Invoke("OnClose", 0.5f);
    }
  }

  private void OnClose()
  {
    StackManager.Instance.OnBackButtonPressed();
  }

  public void OnOkButtonpressed(Transform clickedbutton)
  {
    if (InputController.canInput)
    {
      InputController.Instance.DisableInputForDelay(0.5f);
      GameUIController.Instance.OnButtonTap(clickedbutton, GameUIController.ButtonTypes.Green_button_type_1);
      Invoke("OnClose", 0.5f);
    }
  }
  void OnEnable()
  {
    Singleton<DailyRewardManager>.Instance.OnDailyrewardFailed();
  }
  void Start()
  {
    GamePlayUI.instance.isGamePaused = true;
  }
  /// <summary>
  /// Undoes the gameplay state changed around this popup: orientation is unlocked and the pause and
  /// cage flags are cleared.
  /// </summary>
  void OnDisable()
  {
    cleanupStarted = false;
    OrientationDetector.Instance.UnlockOrientation();
    GamePlayUI.instance.IsCageMode = false;
    GamePlayUI.instance.isGamePaused = false;
  }
  IEnumerator RemoveGamedata()
  {
    GamePlayUI.instance.ResetLevel();
    yield return new WaitForSeconds(0.2f);
    GameObject BlackBgDynamic = GameObject.Find("BlackBg(Clone)");
    if (BlackBgDynamic != null)
    {
      iTween.FadeTo(BlackBgDynamic, iTween.Hash("alpha", 0f, "time", 0.5f, "easeType", iTween.EaseType.linear));
      GameObject.Destroy(BlackBgDynamic.gameObject);
    }
    DG.Tweening.DOTweenAnimation[] animations = gameObject.GetComponentsInChildren<DG.Tweening.DOTweenAnimation>();
    foreach (DG.Tweening.DOTweenAnimation Dotanimation in animations)
    {
      // Restarts every child DOTween animation whose id is "1".
      Dotanimation.DORestartById("1");
    }
    Transform PortalObject = GamePlayUI.instance.TopPanel.transform.Find("PortalObject");
    if (PortalObject != null)
    {
      if (AudioManager.isSoundEnabled)
      {
        PortalObject.GetComponent<AudioSource>().loop = false;
        PortalObject.GetComponent<AudioSource>().PlayOneShot(GamePlaySounds.instance.PortalEnd);
      }
      iTween.ScaleTo(PortalObject.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
      GameObject.Destroy(PortalObject.gameObject, 0.5f);
    }
    // The popup shrinks after a 0.1 s delay for 0.5 s; the 0.6 s wait below covers both before the
    // cage and fairy are removed.
    iTween.ScaleTo(gameObject, iTween.Hash("delay", 0.1f, "x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
    yield return new WaitForSeconds(0.6f);
    Transform Cage = GamePlayUI.instance.TopPanel.transform.Find("cage");
    if (Cage != null)
    {
      GameObject.Destroy(Cage.gameObject);
    }
    Transform Fairy = GamePlayUI.instance.TopPanel.transform.Find("Fairy");
    if (Fairy != null)
    {
      GameObject.Destroy(Fairy.gameObject);
    }
    AnimationDone = true;
    StackManager.Instance.OnBackButtonPressed();
  }

  public bool OnBackButton()
  {
    if (!AnimationDone)
    {
      if (!cleanupStarted)
      {
        cleanupStarted = true;
        StartCoroutine("RemoveGamedata");
      }
      return false;
    }
    else
      return true;
  }
}
