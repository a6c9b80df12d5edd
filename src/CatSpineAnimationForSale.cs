/*
 * Runs a sale cat Spine animation as a state machine inside its completion callback. Walk-in leads
 * to idle, three idles lead to a pointing pose, and pointing returns to idle. Other code starts
 * walk-in or walk-out through the static instance. When walk-out completes and the offer countdown
 * is not complete, the episode screen's offer button is enabled and the offer popup is shown.
 */
using UnityEngine;
using Spine.Unity;

public class CatSpineAnimationForSale : MonoBehaviour {

    public static CatSpineAnimationForSale instance;
    public SkeletonAnimation CatSpine;
    /// <summary>
    /// Counts idle plays since the last pointing. Trace: walk-in ends, idle (1), idle (2), idle
    /// (3), then pointing (reset to 0), then idle (1) again.
    /// </summary>
    int CatIdleCount = 0;
	void Awake () {
        // Only the first instance to wake is stored; later ones leave the static field pointing at
        // the first.
        if (instance == null)
            instance = this;
        else
            return;
      
    }

    void OnEnable() {
        // Subscribed only while enabled, so no transitions happen while the object is inactive.
        CatSpine.state.Complete += CatAnimationCompleteCallbacks;
    }

    void OnDisable() {
        CatSpine.state.Complete -= CatAnimationCompleteCallbacks;
    }

    void CatAnimationCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (state.ToString().Equals("Cat_Sale_walk_In") && CatIdleCount < 3) {
            CatSpine.state.ClearTracks();
            CatSpine.state.SetAnimation(0, "Cat_Sale_Idle", false);
            CatIdleCount++;
        } else if (state.ToString().Equals("Cat_Sale_Idle") && CatIdleCount < 3) {
            CatSpine.state.ClearTracks();
            CatSpine.state.SetAnimation(0, "Cat_Sale_Idle", false);
            CatIdleCount++;
        } else if (state.ToString().Equals("Cat_Sale_Idle") && CatIdleCount == 3) {
            CatSpine.state.ClearTracks();
            CatSpine.state.SetAnimation(0, "Cat_Sale_Pointing", false);
            CatIdleCount = 0;
        } else if (state.ToString().Equals("Cat_Sale_Pointing")) {
            CatSpine.state.ClearTracks();
            CatSpine.state.SetAnimation(0, "Cat_Sale_Idle", false);
            CatIdleCount++;
        } else if(state.ToString().Equals("Cat_Sale_walk_Out") && !Singleton<OfferController>.Instance.OfferCountdownCompleted) {
            EpisodeScreen.instance.SetAndEnableOfferButton();
            Singleton<OfferController>.Instance.OfferCountdownCompleted = false;
            EpisodeScreenManager.instance.DisplayOfferPopup("EpisodeScreen", false, false);
        }
        
    }

    public void CatWalkInAnimation() {
        CatSpine.state.ClearTracks();
        CatSpine.state.SetAnimation(0, "Cat_Sale_walk_In", false);
    }

    public void CatWalkOutAnimation() {
        CatSpine.state.ClearTracks();
        CatSpine.state.SetAnimation(0, "Cat_Sale_walk_Out", false);     
    }
   
}
