/*
 * Plays a scripted fairy intro that brings an on-fire item out of a portal, then lets the player
 * dismiss the popup. Start hooks the Spine completion event and launches the portal, the fly-in
 * path and a timed coroutine. The coroutine drives the throw clips, a lightning shockwave and the
 * item's flight, while the completion handler chains the follow-up loop clips. Input is turned off
 * in OnEnable and turned back on at the coroutine's last step, so the close and OK buttons respond
 * once the sequence is over. OnDisable clears the UI flag for this help view.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections;
using LannoLin.Controllers;

public class OnFireHelp : MonoBehaviour
{
    /// <summary>
    /// Scene references set in the Inspector; OnFireObject is the item that flies from its own
    /// position to just above OnFireDestinationObj.
    /// </summary>
    public Transform Fairy, FairyStick, PortalObject, OnFireObject;
    public Transform OnFireDestinationObj;
    SkeletonAnimation fairyAnim;
    public AudioClip FairyLaughSound;
    public AudioClip sparkSound;
    public AudioClip ParticleSound;
    public AudioClip PortalStart;
    public AudioClip PortalEnd;
    public AudioClip OnfireGenerate;

    private void OnEnable()
    {
        InputController.Instance.DisableInput();
    }

    private void OnDisable()
    {
        GamePlayUI.instance.onFireHelpViewFlag = false;
    }

	void Start ()
    {
        Fairy.gameObject.SetActive(true);
        fairyAnim = Fairy.GetComponent<SkeletonAnimation>();
        fairyAnim.state.Complete += FairyAnim_state_Complete;
        startFairyAnimation();
	}

    /// <summary>
    /// Chains clips when one finishes by comparing the state's string form with clip names. The
    /// throw pose moves on to its loop, the reverse throw to the fly-up pose, and that pose to the
    /// fly-up loop. Finishing the fly-round clip starts nothing new.
    /// </summary>
    private void FairyAnim_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Fairy_Fly_Round"))
        {

        }
        else if (state.ToString().Equals("Fairy_Remaining_Moves_Throw_On_Board_Pose"))
        {
            fairyAnim.state.ClearTracks();
            fairyAnim.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_On_Board_Loop", true);
        }
        else if (state.ToString().Equals("Fairy_Remaining_Moves_Throw_Reverse"))
        {
            fairyAnim.state.ClearTracks();
            fairyAnim.state.SetAnimation(0, "Fairy_Fly_Up_Pose", false);
        }
        else if (state.ToString().Equals("Fairy_Fly_Up_Pose"))
        {
            fairyAnim.state.ClearTracks();
            fairyAnim.state.SetAnimation(0, "Fairy_Fly_Up_Loop", true);
        }
    }

    void startFairyAnimation()
    {
        PortalObject.gameObject.SetActive(true);
        // Grows the portal from zero to its current scale over 0.5 s, with a slight overshoot.
        iTween.ScaleFrom(PortalObject.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeOutBack));
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(PortalStart);
        }
        fairyAnim.state.SetAnimation(0, "Fairy_Fly_Round", false);
        // The two branches differ only in the path name. Each node's z is forced to -7.9, so the
        // fairy flies in one depth plane for 1.2 s.
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            Vector3[] newnodePos = iTweenPath.GetPath("Entry_LandscapePath");
            var thisPosition = this.transform.position;
            for (int i = 0; i < newnodePos.Length; i++)
            {
                newnodePos[i] = new Vector3(newnodePos[i].x, newnodePos[i].y,-7.9f);
            }
            iTween.MoveTo(Fairy.gameObject, iTween.Hash("path", newnodePos, "time", 1.2f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", false));
        }
        else
        {
            Vector3[] newnodePos = iTweenPath.GetPath("Entry_PortraitPath");
            var thisPosition = this.transform.position;
            for (int i = 0; i < newnodePos.Length; i++)
            {
                newnodePos[i] = new Vector3(newnodePos[i].x, newnodePos[i].y, -7.9f);
            }
            iTween.MoveTo(Fairy.gameObject, iTween.Hash("path", newnodePos, "time", 1.2f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "isLocal", false));
        }
        // Started right after the move, so its waits count from the start of the fly-in.
        StartCoroutine("AfterFairyIntroAnimComplete");
    }


    /// <summary>
    /// Timeline from the start of the fly-in: laugh at 0.5 s, throw pose at 2.2 s, shockwave at 2.5
    /// s, reverse throw at 2.65 s, item launch at 2.8 s, content pop at 3.3 s, flash at 3.6 s and
    /// cleanup at 3.7 s.
    /// </summary>
    IEnumerator AfterFairyIntroAnimComplete()
    {
        yield return new WaitForSeconds(0.5f);
        if(AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(FairyLaughSound);
        }
        yield return new WaitForSeconds(1.7f);
        fairyAnim.state.ClearTracks();
        // When this clip completes, the handler switches to the looping throw clip, which the
        // reverse throw later replaces.
        fairyAnim.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_On_Board_Pose", false);
        yield return new WaitForSeconds(0.3f);
        GameObject shockWave = null;
        // The shockwave is parented here and placed at the stick. Its lightning bolt aims at a
        // point 1.2 units above the portal.
        shockWave = Instantiate(Resources.Load("Prefabs/GamePlay/ShockWave")) as GameObject;
        shockWave.transform.name = "ShockWave";
        shockWave.transform.SetParent(this.transform);
        shockWave.GetComponent<RectTransform>().position = FairyStick.position;
        shockWave.GetComponent<EllipsoidParticleEmitter>().maxSize = .3f;
        var lb = shockWave.GetComponent<LightningBolt>();
        lb.target = PortalObject;
        lb.targetPosition = new Vector3(PortalObject.transform.position.x, PortalObject.transform.position.y+1.2f, PortalObject.transform.position.z);
        lb.enabled = true;
        if(AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(sparkSound);
        }
        shockWave.GetComponent<ParticleRenderer>().sortingOrder = 7;
        yield return new WaitForSeconds(0.15f);
        fairyAnim.state.ClearTracks();
        fairyAnim.state.SetAnimation(0, "Fairy_Remaining_Moves_Throw_Reverse", false);
        yield return new WaitForSeconds(0.15f);
        // The shockwave lives for 0.3 s, across the throw and reverse-throw steps.
        Destroy(shockWave.gameObject);
        //Activating On fire game object component
        OnFireObject.gameObject.AddComponent<SlerpTestMainMenu>().timeToTravel = 1;
        transform.Find("PortalObject/portal_popup_particle").gameObject.SetActive(true);
        // timeToTravel is set to 1 before startAnimation runs. The target is 0.2 units above the
        // destination, and the item scales to 3 over 1 s at the same time.
        OnFireObject.gameObject.GetComponent<SlerpTestMainMenu>().startAnimation(OnFireObject.transform.position, new Vector3(OnFireDestinationObj.transform.position.x, OnFireDestinationObj.transform.position.y + 0.2f, OnFireDestinationObj.transform.position.z), false);
        iTween.ScaleTo(OnFireObject.gameObject, iTween.Hash("x", 3f, "y", 3f, "time", 1f, "easeType", iTween.EaseType.linear));
        // With the 1.9 s delay, the fairy rises to y 7 from about 4.7 s to 5.5 s, after the
        // coroutine has ended.
        iTween.MoveTo(Fairy.gameObject, iTween.Hash("delay", 1.9f, "y", 7, "time", 0.8f, "ignoretimescale", false, "easeType", iTween.EaseType.easeInExpo));
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(OnfireGenerate);
        }
        yield return new WaitForSeconds(0.5f);
        // The extra 0.2 s delay means the main content starts growing to scale 1 at 3.5 s.
        iTween.ScaleTo(transform.Find("MainContent").gameObject, iTween.Hash("delay", .2f, "x", 1, "y", 1, "time", .5f, "easeType", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(0.3f);
        if(AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(ParticleSound);
        }
        transform.Find("Fairy_intro_onfire_flash").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        // The item is hidden 0.1 s after the flash is switched on, and the portal shrinks back to
        // zero.
        OnFireObject.gameObject.SetActive(false);
        iTween.ScaleTo(PortalObject.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInBack));
        if (AudioManager.isSoundEnabled)
        {
            transform.audioSource().PlayOneShot(PortalEnd);
        }
        // Input has been off since OnEnable and comes back here, so the buttons below respond only
        // after the 3.7 s sequence.
        InputController.Instance.EnableInput();
    }

    void OnDestroy()
    {
        // Matches the subscription in Start, so the Spine state keeps no handler for a destroyed
        // component.
        fairyAnim.state.Complete -= FairyAnim_state_Complete;
    }


    /// <summary>
    /// A tap while canInput is false does nothing. Otherwise input is locked for 0.5 s, the
    /// close-button feedback plays, and OnClose runs after the same 0.5 s.
    /// </summary>
    public void OnCloseButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);
            Invoke("OnClose", 0.5f);
        }
    }

    /// <summary>
    /// Same flow as the close button, but with the green button's tap feedback.
    /// </summary>
    public void OnOkButtonPressed(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            InputController.Instance.DisableInputForDelay(0.5f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            Invoke("OnClose", 0.5f);
        }
    }

    private void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);
    }
}
