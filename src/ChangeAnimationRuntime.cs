/*
 * Swaps an Animator's clips between portrait and landscape versions by wrapping its original
 * controller in an AnimatorOverrideController. Awake saves that controller and applies the
 * landscape clips when the orientation is already LandscapeLeft. While enabled, each orientation
 * change rebuilds the override.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeAnimationRuntime : MonoBehaviour {

    /// <summary>
    /// The Animator's controller as found in Awake; each override is built over it, so overrides
    /// never stack.
    /// </summary>
    private RuntimeAnimatorController runtimeController;

    [SerializeField]
    public List<AnimationClipOverride> clipOverrides = new List<AnimationClipOverride>();

    void ChangeClips()
    {
        // Only LandscapeLeft counts as landscape; every other orientation takes the portrait
        // branch.
        bool wasLandscape = (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) ? true : false;

        var animator = GetComponent<Animator>();

        var overrideController = new AnimatorOverrideController();

        overrideController.runtimeAnimatorController = runtimeController;
       
        foreach (var clip in clipOverrides)
        {
            
            // In LandscapeLeft, the slot named after the portrait clip gets the landscape clip;
            // otherwise, the slot named after the landscape clip gets the portrait clip.
            overrideController[wasLandscape ? clip.PortraitClip.name : clip.LandscapeClip.name] 
                = wasLandscape ? clip.LandscapeClip : clip.PortraitClip;
        }
            
        animator.runtimeAnimatorController = overrideController;
    }

    void Awake () {
        runtimeController = GetComponent<Animator>().runtimeAnimatorController;

        if (clipOverrides.Count > 0)
        {
            if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)         
            {
                ChangeClips();
            }
        }
    }
    void OnEnable()
    {
        OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
    }
    void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
    {
        if (clipOverrides.Count > 0)
        {
            ChangeClips();
        }
    }
    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;
    }

}
[System.Serializable]
public class AnimationClipOverride
{
    public AnimationClip PortraitClip;
    public AnimationClip LandscapeClip;

    /// <summary>
    /// Pairs the clip used in portrait with its landscape replacement.
    /// </summary>
    public AnimationClipOverride( AnimationClip _PortraitClip,AnimationClip _LandscapeClip) {
        PortraitClip = _PortraitClip;
        LandscapeClip = _LandscapeClip;
    }
}
