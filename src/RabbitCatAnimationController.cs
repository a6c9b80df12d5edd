/*
 * Plays the scene where the rabbit and the cat, a child skeleton, are scared away. After a short
 * wait, both go from a fly pose into a looping fly animation, while the object flies along an
 * orientation-specific iTween path, scales up, and then destroys itself. The Start coroutine sets
 * the timing, each skeleton has its own Complete handler for its pose-to-loop step and scare
 * sound, and OnDestroy removes both handlers when the flight ends.
 */
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;

public class RabbitCatAnimationController : MonoBehaviour
{
    /// <summary>
    /// Single live instance: Awake keeps the first one and destroys the game object of any later
    /// one.
    /// </summary>
    public static RabbitCatAnimationController instance = null;
    private SkeletonAnimation RabbitSkeletonAnimation;
    private SkeletonAnimation CatSkeletonAnimation;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private IEnumerator Start()
    {
        RabbitSkeletonAnimation = GetComponent<SkeletonAnimation>();
        // The cat skeleton must be on the first child; both skeletons are read before the handlers
        // are subscribed.
        CatSkeletonAnimation = transform.GetChild(0).GetComponent<SkeletonAnimation>();
        
        // On help levels, both renderers drop to sorting order 0.
        if (GamePlayUI.instance.HelpLevelNoList.Contains(UserProfile.CurrentLevel))
        {
            transform.GetComponent<MeshRenderer>().sortingOrder = 0;
            transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = 0;
        }

        RabbitSkeletonAnimation.state.Complete += RabbitAnimationsCompleteCallbacks;
        CatSkeletonAnimation.state.Complete += CatAnimationsCompleteCallbacks;
        
        // Waits 1.6 seconds, then longer if the help video is on screen, so the scene starts only
        // after the video is hidden.
        yield return new WaitForSeconds(1.6f);

        if (GamePlayUI.instance.isHelpOnScreen && GamePlayUI.instance.videoHelp.activeInHierarchy)
        {
            yield return new WaitUntil(delegate { return !GamePlayUI.instance.videoHelp.activeInHierarchy; });
        }

        // Both characters start the fly pose together; each one's completion plays its scare sound
        // and switches it to the fly loop.
        RabbitSkeletonAnimation.state.ClearTracks();
        RabbitSkeletonAnimation.state.SetAnimation(0, "Scared_From_Boss_Fly_Pose", false);
        CatSkeletonAnimation.state.ClearTracks();
        CatSkeletonAnimation.state.SetAnimation(0, "Scared_From_Boss_Fly_Pose", false);


        // Two waits, 0.6 seconds in all, come before the flight.
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.5f);

        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            Vector3[] _pathlist = iTweenPath.GetPath("LandscapeRabbitPath");
            Vector3 landScapePos = transform.position;

            // Each path point keeps its x and y but takes this object's current z, so the flight
            // stays at the object's depth.
            for (int i = 0; i < _pathlist.Length; i++)
            {
                _pathlist[i] = new Vector3(_pathlist[i].x, _pathlist[i].y, landScapePos.z);
            }
            iTween.MoveTo(gameObject, iTween.Hash("path", _pathlist, "time", 1.5f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "RabbitMoveComplete", "ignoretimescale", false, "isLocal", false));
            // Scaling to 35 finishes in 0.9 seconds, before the 1.5-second move ends; portrait
            // uses 1.5 and 2 seconds instead. The move calls RabbitMoveComplete by name when it
            // ends.
            iTween.ScaleTo(gameObject, iTween.Hash("x", 35, "y", 35, "time", 0.9f, "easeType", iTween.EaseType.easeInCubic));
        }
        else
        {
            Vector3[] _pathlist = iTweenPath.GetPath("PortraitPath");
            Vector3 portraitPos = transform.position;

            for (int i = 0; i < _pathlist.Length; i++)
            {
                _pathlist[i] = new Vector3(_pathlist[i].x, _pathlist[i].y, portraitPos.z);
            }
            iTween.MoveTo(gameObject, iTween.Hash("path", _pathlist, "time", 2f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "RabbitMoveComplete", "ignoretimescale", false, "isLocal", false));
            iTween.ScaleTo(gameObject, iTween.Hash("x", 35, "y", 35, "time", 1.5f, "easeType", iTween.EaseType.easeInCubic));
        }
    }


    private void RabbitMoveComplete()
    {
        // Destroying the object ends the scene and runs OnDestroy, which removes both handlers.
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        RabbitSkeletonAnimation.state.Complete -= RabbitAnimationsCompleteCallbacks;
        CatSkeletonAnimation.state.Complete -= CatAnimationsCompleteCallbacks;
    }

    void RabbitAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Each handler checks its own skeleton's state by animation name; the afraid pose, if
        // played, leads to its looping animation.
        if (state.ToString().Equals("Scared_From_Boss_Afraid_Pose"))
        {
            RabbitSkeletonAnimation.state.ClearTracks();
            RabbitSkeletonAnimation.state.SetAnimation(0, "Scared_From_Boss_Afraid_Loop", true);

        }
        else if (state.ToString().Equals("Scared_From_Boss_Fly_Pose"))
        {
            StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.RabbitScareSound, 0.0f));
            RabbitSkeletonAnimation.state.ClearTracks();
            RabbitSkeletonAnimation.state.SetAnimation(0, "Scared_From_Boss_Fly_Loop", true);
        }
    }

    void CatAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Scared_From_Boss_Afraid_Pose"))
        {
            CatSkeletonAnimation.state.ClearTracks();
            CatSkeletonAnimation.state.SetAnimation(0, "Scared_From_Boss_Afraid_Loop", true);

        }
        else if (state.ToString().Equals("Scared_From_Boss_Fly_Pose"))
        {
            StartCoroutine(GamePlay.instance.PlayClip(GamePlaySounds.instance.CatScareSound, 0.0f));
            CatSkeletonAnimation.state.ClearTracks();
            CatSkeletonAnimation.state.SetAnimation(0, "Scared_From_Boss_Fly_Loop", true);
        }
    }
}
