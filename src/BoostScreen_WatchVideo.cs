/*
 * Shows the boost screen for one power in one of two modes: an offer to watch a rewarded video, or
 * a thanks screen that grants a free use of that power in the parent BoostScreen's data. Start
 * picks the power's content panel, the title and the button for the mode, then starts a repeating
 * cat and rabbit whistle animation. Spine completion callbacks and a coroutine drive that
 * animation. Button handlers check and block input, play tap feedback and close after half a
 * second. On the thanks screen, the Great button or back starts the game through BoostScreen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LannoLin;
using LannoLin.Controllers;
using Spine.Unity;
public class BoostScreen_WatchVideo : MonoBehaviour
{
    /// <summary>
    /// Parent of the per-power panels Content_01 to Content_12; Start activates the one that
    /// matches Power_Id.
    /// </summary>
    public Transform PowerContainer; 
    public Text Title;
    /// <summary>
    /// Selects the power shown: 0 skips all panel, title and button setup in Start, while 1 to 12
    /// each map to a panel, e.g. 7 activates Content_07.
    /// </summary>
    public int Power_Id;
    public Transform Cat;
    public Transform Rabbit;
    SkeletonAnimation CatAnimation;
    SkeletonAnimation RabbitAnimation;
    public AudioClip rabbitWhistleSound;

    [HideInInspector]
    public Transform ObjBoostScreen;

    [HideInInspector]
    public bool isWatchVideoScreen = true;
    /// <summary>
    /// Set only by OnGreatClick, so only that path makes OnClose go on to start the game.
    /// </summary>
    bool isGreatPress;

    /// <summary>
    /// Plays this object's own AudioSource each time the screen is enabled, and only when sound is
    /// on.
    /// </summary>
    void OnEnable() {
        if (AudioManager.isSoundEnabled)
            transform.audioSource().Play();
    }

    // Use this for initialization
    void Start () {
        if (Power_Id != 0)
        {  
            // Values outside 1 to 12 match no case, so no panel is activated, but the title and
            // button below are still set.
            switch (Power_Id)
            {
                case 1:
                    PowerContainer.Find("Content_01").gameObject.SetActive(true);
                    break;
                case 2:
                    PowerContainer.Find("Content_02").gameObject.SetActive(true);
                    break;
                case 3:
                    PowerContainer.Find("Content_03").gameObject.SetActive(true);
                    break;
                case 4:
                    PowerContainer.Find("Content_04").gameObject.SetActive(true);
                    break;
                case 5:
                    PowerContainer.Find("Content_05").gameObject.SetActive(true);
                    break;
                case 6:
                    PowerContainer.Find("Content_06").gameObject.SetActive(true);
                    break;
                case 7:
                    PowerContainer.Find("Content_07").gameObject.SetActive(true);
                    break;
                case 8:
                    PowerContainer.Find("Content_08").gameObject.SetActive(true);
                    break;
                case 9:
                    PowerContainer.Find("Content_09").gameObject.SetActive(true);
                    break;
                case 10:
                    PowerContainer.Find("Content_10").gameObject.SetActive(true);
                    break;
                case 11:
                    PowerContainer.Find("Content_11").gameObject.SetActive(true);
                    break;
                case 12:
                    PowerContainer.Find("Content_12").gameObject.SetActive(true);
                    break;
            }
            if (isWatchVideoScreen)
            {
              Title.setTextWithID("txtWatchVideo");
              transform.Find("MainContent/Bottom-Panel/btn-WatchVideo").gameObject.SetActive(true);
            }
            else
            {
                //here we are giving the power
                PowerDetails _powerDetails = ObjBoostScreen.GetComponent<BoostScreen>().powerDetails.Find(
                    o => o.power_id == Power_Id);
                // Expects the BoostScreen list to hold an entry with this power_id, since
                // List.Find returns null when none matches; the flag and count change on that
                // shared entry before SetPowerData runs for the same id.
                _powerDetails.isGetFreePower = true;
                _powerDetails.GetFreePowerCount++;
                ObjBoostScreen.GetComponent<BoostScreen>().SetPowerData(Power_Id);
                Title.setTextWithID("txtThanksWatch");
                transform.Find("MainContent/Bottom-Panel/btn-great").gameObject.SetActive(true);
            }
        }
        CatAnimation = Cat.GetComponent<SkeletonAnimation>();
        RabbitAnimation = Rabbit.GetComponent<SkeletonAnimation>();
        // Handlers attached here are detached in OnDestroy; the true argument gives the first
        // whistle a 1.5 second delay.
        CatAnimation.state.Complete += CatAnimation_state_Complete; ;
        RabbitAnimation.state.Complete += RabbitAnimation_state_Complete;
        StartCoroutine("setWhistleAnimation",true);
    }

    /// <summary>
    /// After the one-shot whistle, the rabbit switches to a looping idle. When an idle completion
    /// arrives with loopCount 10, the whistle coroutine restarts with no delay, so whistle and idle
    /// alternate. States are matched by comparing the state's string form with each animation name.
    /// </summary>
    void RabbitAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (state.ToString().Equals("Rabbit_Reward_Whistle")) {
            state.ClearTracks();
            state.SetAnimation(0, "Rabbit_Idle_Breathing", true);
        } else if (state.ToString().Equals("Rabbit_Idle_Breathing") && loopCount == 10) {
            StartCoroutine("setWhistleAnimation",false);
        }
    }

    /// <summary>
    /// Mirrors the rabbit handler using the cat's animation names.
    /// </summary>
    void CatAnimation_state_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (state.ToString().Equals("Cat_Reward_Whistle")) {
            state.ClearTracks();
            state.SetAnimation(0, "Cat_Idle_Breathing_Eye_Blink", true);
        } else if (state.ToString().Equals("Cat_Idle_Breathing_Eye_Blink") && loopCount == 10) {
            StartCoroutine("setWhistleAnimation",false);
        }
    }

    /// <summary>
    /// Starts the rabbit whistle, then 0.3 seconds later the cat whistle and the whistle sound
    /// played once; the first wait is 1.5 seconds when called from Start and 0 from the completion
    /// handlers.
    /// </summary>
    IEnumerator setWhistleAnimation(bool calledFromLaunch) {
        yield return new WaitForSeconds(calledFromLaunch ? 1.5f : 0);
        RabbitAnimation.state.ClearTracks();
        RabbitAnimation.state.SetAnimation(0, "Rabbit_Reward_Whistle", false);
        yield return new WaitForSeconds(0.3f);
        CatAnimation.state.ClearTracks();
        CatAnimation.state.SetAnimation(0, "Cat_Reward_Whistle", false);
        transform.audio_playOneShot(rabbitWhistleSound);
    }

    void OnDestroy() {
        CatAnimation.state.Complete -= CatAnimation_state_Complete;
        RabbitAnimation.state.Complete -= RabbitAnimation_state_Complete;
    }

    /// <summary>
    /// Ignored while input is blocked. Input is blocked for 0.7 seconds, which outlasts the 0.5
    /// second wait before WatchVideo runs; without internet, an error message is shown instead.
    /// </summary>
    public void OnWatchVideoButtonClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            // Deactivate input
            InputController.Instance.DisableInputForDelay(0.7f);
            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            if(UserProfile.instance.isInternetAvailable())
                Invoke( "WatchVideo", 0.5f);
            else
                StackManager.Instance.ShowMessage("txt_error", "msg_internet", false);
        }
    }

    /// <summary>
    /// Closes this screen first, then asks SupersonicAds to show a rewarded video under the
    /// LifeScreen placement.
    /// </summary>
    void WatchVideo()
    {
      OnClose();
      SupersonicAds.Instance.ShowRewardedVideo(SupersonicAds.AdPlacement.LifeScreen);
    }

    /// <summary>
    /// Marks isGreatPress so the delayed OnClose also starts the game; input stays blocked for 1.5
    /// seconds.
    /// </summary>
    public void OnGreatClick(Button clickedButton)
    {
        if (InputController.canInput)
        {
            // Deactivate input
            InputController.Instance.DisableInputForDelay(1.5f);

            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.Green_button_type_1, true);
            isGreatPress = true;
            Invoke("OnClose",0.5f);
            
        }

    }

    /// <summary>
    /// Closes after 0.5 seconds without starting the game, since isGreatPress stays false on this
    /// path.
    /// </summary>
    public void OnCloseClick(Transform clickedButton)
    {
        if (InputController.canInput)
        {
            // Deactivate input
            InputController.Instance.DisableInputForDelay(0.5f);

            GameUIController.Instance.OnButtonTap(clickedButton, GameUIController.ButtonTypes.close_button, true);

            Invoke("OnClose",0.5f);
        }
    }

    /// <summary>
    /// Pops this screen through StackManager, then starts the game through BoostScreen only after a
    /// Great press.
    /// </summary>
    void OnClose()
    {
        StackManager.Instance.OnBackButtonPressed(true);

        if (isGreatPress)
            ObjBoostScreen.GetComponent<BoostScreen>().WatchVideo_StartGame();
    }

    /// <summary>
    /// On the thanks screen, back also starts the game; on the offer screen it does nothing more.
    /// Returns true in both cases.
    /// </summary>
    public bool OnBackButton()
    {
        if(!isWatchVideoScreen)
            ObjBoostScreen.GetComponent<BoostScreen>().WatchVideo_StartGame();
        return true;
    }
}
