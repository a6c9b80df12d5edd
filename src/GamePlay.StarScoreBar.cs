/*
 * Drives the in-level star bar and defines several small data holders plus a background selector.
 * starBarFill turns levelScore into a fill target and a star count, tweens the fill image through
 * updateStarBar, and, when the count rises past starSet, starts OnStarAnimation for each newly
 * earned star panel. OnStarAnimation flies a spawned particle to the star panel and then switches
 * that star on. GamePlayBackgroundUpdator picks one of four background sprites from the current
 * episode each time it is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;



using UnityEngine.UI;
using UnityEngine;
using LannoLin.Controllers;


public partial class GamePlay : MonoBehaviour {

	void starBarFill(){
		float barValue = 0;
		// A zero third target is rewritten to 1 in the shared array, so the division below cannot
		// divide by zero.
		starTarget[2] = starTarget[2] == 0 ? 1 : starTarget[2];
		// The fill grows linearly with score, starting at 0.06. For example, a score of 500
		// against a target of 1000 gives 0.06 + 0.5 / 3.125 = 0.22.
		barValue = 0.06f + (float) levelScore / (float)starTarget[2] / 3.125f;
		// Reaching the third target pins the fill at a fixed value. If the score is below
		// starTarget[0], starsInLevel keeps whatever value it already had.
		if(levelScore >= starTarget[2]){
			starsInLevel = 3;
			barValue = 0.4402281f; 
		}
		else if(levelScore >= starTarget[1] ){
			starsInLevel = 2;
		}
		else if(levelScore >= starTarget[0]){
			starsInLevel = 1;
		}

		Image barfill = GamePlayUI.instance.ScoreContainer.Find("Star-Bar").Find("barfill").GetComponent<Image>();
		float oldBarValue = barfill.fillAmount;
		// Tweens the fill from its current amount over one second. iTween calls updateStarBar on
		// this object with each interpolated value.
		iTween.ValueTo(gameObject,iTween.Hash("from", oldBarValue, "to", barValue, "time", 1.0f ,"easetype","linear","onupdate","updateStarBar","onupdatetarget", gameObject));

		// starSet holds the number of stars already shown, so animations only fire when the count
		// goes up. The sound plays once per rise, whatever the size of the jump.
		if(starSet < starsInLevel ){
			int starDiff = starsInLevel - starSet;
			starSet = starsInLevel;
			if (starDiff == 1) {
				Transform starImage = GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("star-panel-" + starsInLevel);
				StartCoroutine ("OnStarAnimation", starImage);
				StartCoroutine (PlayClip (GamePlaySounds.instance.starApear, 0f));
			} else if (starDiff == 2) {
				// A jump of two animates panels starsInLevel-1 and starsInLevel. Any panel whose
				// star-enable child is already active is skipped.
				Transform starImage2 = GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("star-panel-" + (starsInLevel - 1));
				GameObject starEnabled = starImage2.Find ("star-enable").gameObject;
				if (starEnabled.activeSelf == false) {
					StartCoroutine ("OnStarAnimation", starImage2);
				}
				Transform starImage1 = GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("star-panel-" + starsInLevel);
				GameObject starEnabled2 = starImage1.Find ("star-enable").gameObject;
				if (starEnabled2.activeSelf == false) {
					StartCoroutine ("OnStarAnimation", starImage1);
				}
				StartCoroutine (PlayClip (GamePlaySounds.instance.starApear, 0f));
			} else if (starDiff == 3) {
				// A jump of three only happens from 0 to 3, so this branch animates panels 2, 1
				// and 3.
				Transform starImage3 = GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("star-panel-" + (starsInLevel - 1));
				GameObject starEnabled3 = starImage3.Find ("star-enable").gameObject;
				if (starEnabled3.activeSelf == false) {
					StartCoroutine ("OnStarAnimation", starImage3);
				}
				Transform starImage2 = GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("star-panel-" + (starsInLevel - 2));
				GameObject starEnabled2 = starImage2.Find ("star-enable").gameObject;
				if (starEnabled2.activeSelf == false) {
					StartCoroutine ("OnStarAnimation", starImage2);
				}
				Transform starImage1 = GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("star-panel-" + starsInLevel);
				GameObject starEnabled1 = starImage1.Find ("star-enable").gameObject;
				if (starEnabled1.activeSelf == false) {
					StartCoroutine ("OnStarAnimation", starImage1);
				}
				StartCoroutine (PlayClip (GamePlaySounds.instance.starApear, 0f));
			}


		}
	}

	/// <summary>
	/// If the spawn returns null, the star is enabled at once with no effect.
	/// </summary>
	public IEnumerator OnStarAnimation(Transform StarImage){
		GameObject StarParticle = StackManager.Instance.SpawnPrefabFromResources ("GamePlay/StarPaticle", true);

		if (StarParticle != null) {
			StarParticle.transform.SetParent (transform);
			StarParticle.transform.localScale = Vector3.one;
			// SlerpTest2 moves the particle from its spawn position toward the panel's star-enable
			// object.
			StarParticle.AddComponent<SlerpTest2> ().startAnimation (StarParticle.transform.position, StarImage.Find ("star-enable").transform.position);

			StarParticle.transform.Find("level_complete_star_trail/trail").GetComponent<TrailRenderer>().sortingOrder = 1;

			// Over the same second, the particle scale and the trail's start width shrink together
			// from 1 to 0.7.
			iTween.ValueTo (gameObject, iTween.Hash ("from", 1f, "to", 0.7f, "time", 1f, "easetype", "linear", "onupdate", (Action<object>)(newVal => {
				StarParticle.transform.localScale = new Vector3((float)newVal, (float)newVal, 1);
				StarParticle.transform.Find("level_complete_star_trail/trail").GetComponent<TrailRenderer>().startWidth = (float)newVal;
			})));

			// After the flight, the particle's Star and trail children are swapped for score_star,
			// the panel star is switched on, and the particle is destroyed half a second later.
			yield return new WaitForSeconds (1f);
			StarParticle.transform.Find ("Star").gameObject.SetActive (false);
			StarParticle.transform.Find ("level_complete_star_trail").gameObject.SetActive (false);
			StarParticle.transform.Find ("score_star").gameObject.SetActive (true);
			StarImage.Find ("star-enable").gameObject.SetActive (true);
			Destroy (StarParticle, 0.5f);
		}
		else{
			StarImage.Find ("star-enable").gameObject.SetActive (true);
		}
	}


	void updateStarBar(float barValue){
		GamePlayUI.instance.ScoreContainer.Find ("Star-Bar").Find ("barfill").GetComponent<Image>().fillAmount = barValue;
	}
}

/// <summary>
/// Carries a small candy object, its target transform, optional blocks, a count to reduce and a
/// colour-blast object. Unused optional arguments default to null or 0.
/// </summary>
public class collectCandyComplete{
	public GameObject candySmall;
	public Transform targetObj;
	public BlockManager blk;
	public int countToReduce;
	public BlockManager blk2;
	public GameObject ColorBlast;

	public collectCandyComplete(GameObject candySmall, Transform ordObj, BlockManager blk = null , int countToReduce = 0 ,BlockManager blk2 = null,GameObject ColorBlast = null){
		this.candySmall = candySmall;
		this.targetObj = ordObj;
		this.blk = blk;
		this.countToReduce = countToReduce; 
		this.blk2 = blk2;
		this.ColorBlast = ColorBlast;
	}
}

/// <summary>
/// Pairs a time with an integer mode.
/// </summary>
class OnfireParams
{
	public float time;
	public int mode;

	public OnfireParams(float time, int mode){
		this.time = time;
		this.mode = mode;
	}
}

public class GhostBlock
{
	// Getters and Setters
	public BlockManager ghost { get; set; }
}

/// <summary>
/// Holds an integer lower and upper bound.
/// </summary>
public class GetHighrLowerBoundry
{
	public int LowerBoundry {get;set;}
	public int HigherBoundry {get;set;}
}


public class GamePlayBackgroundUpdator : MonoBehaviour
{
    public Image imgBackground;

    private void OnEnable ()
    {
        int LevelNumber = UserProfile.instance.GetEpisodeNumberFromLevelNumber (UserProfile.CurrentLevel, false);

        // Reloading happens only when an image and sprite are set and the sprite name differs from
        // bg-map- followed by the episode number.
        if (imgBackground != null && imgBackground.sprite != null && imgBackground.sprite.name != ("bg-map-" + LevelNumber)) {
			
			// Episodes cycle through four backgrounds. Episode 6 gives 2, and episode 8 gives 0,
			// which maps to bg-map-4.
			int iDiv = LevelNumber % 4;
			if(iDiv == 0 || iDiv>4){
				iDiv = 4;
			}
			
            imgBackground.sprite = Resources.Load <Sprite> ("Textures/Backgrounds/bg-map-" + iDiv);
        }
    }
}
