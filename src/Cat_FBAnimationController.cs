/*
 * Plays the loading sound on the LoginToFacebook instance's AudioSource when a Spine animation
 * completes, the animation state's string form matches the connect-try name, and sound is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class Cat_FBAnimationController : MonoBehaviour
{
    private Spine.Unity.SkeletonAnimation skeletonAnimation;

    // Start is called before the first frame update
    void Start()
    {
        skeletonAnimation = GetComponent<Spine.Unity.SkeletonAnimation>();
        // Fires on every completion on any track; the callback's checks filter them.
        skeletonAnimation.state.Complete += CatAnimationsCompleteCallbacks;
    }

    private void OnDestroy()
    {
        // Detaches the same handler so the animation state stops calling this destroyed component.
        skeletonAnimation.state.Complete -= CatAnimationsCompleteCallbacks;
    }

    private void CatAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("WiFi_Connect_to_FB_Try"))
        {
            if (LannoLin.Controllers.AudioManager.isSoundEnabled)
            {
                // Replaces whatever clip the shared AudioSource held before playing.
                LoginToFacebook.instance.GetComponent<AudioSource>().clip = LoginToFacebook.instance.SoundLoading;
                LoginToFacebook.instance.GetComponent<AudioSource>().Play();
            }
        }
    }
}
