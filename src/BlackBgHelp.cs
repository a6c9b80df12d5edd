/*
 * Drives a tutorial overlay: it dims board blocks outside a hint set, animates a hand sprite with
 * particle trails over the candies to tap or swipe, and places a sibling help box for the screen
 * orientation. The first instance is kept in the static field. Game code calls BlackBgBlock to dim
 * the board, ViewCandyBlock or BlackBgBlockDisable to undo that, and one of the HandAnim
 * coroutines to loop the gesture. Both coroutines and setEmissionCount share the hand object, and
 * setting hand to null is what ends the loops. OnEnable and OnDisable pair the orientation
 * subscription, so a disabled overlay gets no events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class BlackBgHelp : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject, so this stays on the
	/// first live overlay.
	/// </summary>
	public static BlackBgHelp instance;
	
	/// <summary>
	/// Sprite shown while the hand presses; handUpSprite holds the resting image read from
	/// handImage in Start so it can be swapped back.
	/// </summary>
	public Sprite handDownSprite;
	
	private Sprite handUpSprite;
	
	public GameObject hand;

	/// <summary>
	/// Anchored positions given to the sibling HelpBox1(Clone) in HandleOnOrientationChanged; they
	/// stay at zero unless other code sets them.
	/// </summary>
	[HideInInspector] public Vector2 PortraitPosition = Vector2.zero;
	
	[HideInInspector] public Vector2 LandScapePosition = Vector2.zero;

    [HideInInspector]
    public Vector3 introPortraitPosition = Vector3.zero;

    [HideInInspector]
    public Vector3 introLandScapePosition = Vector3.zero;

    [HideInInspector]
    public Vector2 PortraitTagPosition = Vector2.zero;

    [HideInInspector]
    public Vector2 LandScapeTagPosition = Vector2.zero;


    /// <summary>
    /// Levels that get the full-screen BlackBg sprite instead of per-block dimming; only level 0 is
    /// listed.
    /// </summary>
    List<int> LevelsToExclude = new List<int>() { 0 };
	/// <summary>
	/// Stops both trail emitters and starts the hand image fade before Start caches handUpSprite.
	/// </summary>
	void OnEnable()
	{
		setEmissionCount ();
		GameObject o = hand.transform.FindChild ("handImage").gameObject;
		o.FadeOutAlpha (0.1f, 0, false);

		// Added here and removed in OnDisable, so each enable and disable pair adds and drops
		// exactly one handler.
		OrientationDetector.OnOrientationChanged += HandleOnOrientationChanged;
	}

	void Awake(){
		if (instance == null) {
			instance = this;		
		} else {
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// Landscape changes nothing unless the help box exists. Every other orientation, including
	/// LandscapeRight and PortraitUpsideDown, resets this object's rotation and uses
	/// PortraitPosition.
	/// </summary>
	public void HandleOnOrientationChanged (ScreenOrientation obj)
	{
		if (obj == ScreenOrientation.LandscapeLeft) {
			if (transform.parent.FindChild ("HelpBox1(Clone)") != null) {
				transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
				transform.parent.FindChild ("HelpBox1(Clone)").GetComponent<RectTransform> ().anchoredPosition = LandScapePosition;
			}
          
        } else {
			transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			if (transform.parent.FindChild ("HelpBox1(Clone)") != null) {
				transform.parent.FindChild ("HelpBox1(Clone)").GetComponent<RectTransform> ().anchoredPosition = PortraitPosition;
			}
          
        }
		
	}

	void OnDisable(){
        // HandAnim can set hand to null after the hint is destroyed, hence the check.
        if (hand != null) {
            hand.gameObject.SetActive(false);
        }
       
        OrientationDetector.OnOrientationChanged -= HandleOnOrientationChanged;
	}
	
	void Start () {
		// Caches the resting hand sprite, which HandAnim restores after each press.
		handUpSprite = hand.transform.Find ("handImage").GetComponent<SpriteRenderer> ().sprite;
		ScreenOrientation currentOrientation = Screen.width > Screen.height? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        // Fixed offset and scale for this overlay's RectTransform, set once at start.
        transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(30f, 0f, 0f);
        transform.GetComponent<RectTransform>().localScale = new Vector3(113.6f, 113.6f, 113.6f);

    }
	/// <summary>
	/// blockViewlist holds the blocks the hint keeps visible, and types 0 and 1 are never touched.
	/// Blocks outside the list get their BlackBgBlock(Clone) child shown and faded in, and their
	/// collider disabled so they take no 2D hits. Listed blocks get the overlay hidden with alpha
	/// zero. Example: usable blocks A, B and C of type 2 with list [B] leave A and C dimmed and B
	/// clear.
	/// </summary>
	public void BlackBgBlock(List<BlockManager> blockViewlist){
       
        if (LevelsToExclude.Contains (UserProfile.CurrentLevel))
        {
            if (transform.Find("BlackBg") != null && transform.Find("BlackBg").GetComponent<SpriteRenderer>() != null)
            {
                transform.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        else {

            foreach (BlockManager block in GamePlay.instance.totalUsebleBlockList)
            {

                if (block._BlockType != 1 && block._BlockType != 0 && !blockViewlist.Contains(block))
                {

                    if (block._Block.Find("BlackBgBlock(Clone)"))
                    {
                        block._Block.Find("BlackBgBlock(Clone)").gameObject.SetActive(true);
                        colorAnim(block._Block.Find("BlackBgBlock(Clone)").gameObject);
                        block._Block.GetComponent<PolygonCollider2D>().enabled = false;
                    }

                }
                else if (block._BlockType != 1 && block._BlockType != 0 && blockViewlist.Contains(block))
                {
                    block._Block.Find("BlackBgBlock(Clone)").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
                    block._Block.Find("BlackBgBlock(Clone)").gameObject.SetActive(false);

                }
            }
        }
	}
	
	/// <summary>
	/// Clears the overlay on one block but leaves its collider disabled, unlike
	/// BlackBgBlockDisable, which turns colliders back on.
	/// </summary>
	public void ViewCandyBlock(BlockManager b){
	
		if (b._Block.Find ("BlackBgBlock(Clone)")) {
			b._Block.Find("BlackBgBlock(Clone)").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			b._Block.Find("BlackBgBlock(Clone)").gameObject.SetActive (false);
			b._Block.GetComponent<PolygonCollider2D>().enabled = false;
		}
	}
	/// <summary>
	/// Tweens the overlay sprite's alpha linearly from 0 to 1 over 0.2 s, writing white with the
	/// tweened alpha on each update.
	/// </summary>
	private void colorAnim(GameObject go)
	{
		iTween.ValueTo (go, iTween.Hash ("from", 0f, "to", 1f, "time", 0.2f, "easetype", "linear", "onupdate", (System.Action<object>)((newVal) => {
			
			go.GetComponent<SpriteRenderer>().color = new Color(1,1,1, (float)newVal);;
			
		})));
	}

	/// <summary>
	/// Undoes BlackBgBlock for every usable block of a type other than 0 or 1 that has an overlay,
	/// and re-enables its collider. The full-screen BlackBg sprite enabled for excluded levels is
	/// left as it is.
	/// </summary>
	public void BlackBgBlockDisable(){
		
		foreach (BlockManager block in GamePlay.instance.totalUsebleBlockList) {
			
			if (block._BlockType != 1 && block._BlockType != 0 && block._Block.Find("BlackBgBlock(Clone)")) {
				block._Block.Find("BlackBgBlock(Clone)").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				block._Block.Find("BlackBgBlock(Clone)").gameObject.SetActive (false);
				block._Block.GetComponent<PolygonCollider2D>().enabled = true;
			}
		}
	}
	/// <summary>
	/// Waits 0.1 s, then ping-pongs both candies between their scale and 0.8 every 0.5 s until
	/// stopCandyHighlight stops the tweens.
	/// </summary>
	public IEnumerator candyHighlight(GameObject candy1,GameObject candy2){
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo (candy1, iTween.Hash("x",0.8f,"y",0.8f,"time", 0.5f,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.linear));
		iTween.ScaleTo (candy2, iTween.Hash("x",0.8f,"y",0.8f,"time", 0.5f,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.linear));
	}
	
	/// <summary>
	/// iTween.Stop leaves a candy at whatever scale the loop reached, so its scale is reset to one;
	/// null candies are skipped.
	/// </summary>
	public void stopCandyHighlight(GameObject candy1,GameObject candy2){
		if (candy1 != null) {
			iTween.Stop (candy1);
			candy1.transform.localScale = Vector3.one;
		}
		if (candy2 != null) {
			iTween.Stop (candy2);
			candy2.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Starts on the first block's candy and presses, then glides over each later candy in 0.15 s
	/// steps, bumping each to 1.2 and back. One block shows the ring, while more blocks set the
	/// trail to rate 40. With three blocks a cycle takes 0.15 + 0.15 + 2×0.15 + 0.35 + 0.5 = 1.45 s
	/// before it restarts.
	/// </summary>
	public IEnumerator HandAnim(List<BlockManager> blockViewlist) {
		if (hand != null && blockViewlist.Count > 0 && blockViewlist [0]._Candy != null) {
			hand.gameObject.SetActive (true);
			hand.transform.position = new Vector3 (blockViewlist [0]._Candy.transform.position.x, blockViewlist [0]._Candy.transform.position.y, 0);
			// After the world placement, local z is forced to 0 while local x and y are kept.
			hand.transform.localPosition = new Vector3 (hand.transform.localPosition.x, hand.transform.localPosition.y, 0);
			hand.transform.Find ("handImage").gameObject.FadeInAlpha (0.2f, 1f);
		}
		float delayTime = 0.15f;
		yield return new WaitForSeconds (delayTime);
		if (hand != null) {
			hand.transform.Find ("handImage").GetComponent<SpriteRenderer> ().sprite = handDownSprite;
			if (blockViewlist.Count <= 1)
				hand.transform.Find ("handImage/ring").gameObject.SetActive (true);
			else
				setEmissionCount (40);
			yield return new WaitForSeconds (delayTime);
			// Starts at index 1 because the hand already sits on the first candy.
			for (int i=1; i<blockViewlist.Count; i++) {
				if (blockViewlist [i]._Candy != null && hand != null) {
					iTween.MoveTo (hand, iTween.Hash ("x", blockViewlist [i]._Candy.transform.position.x, "y", blockViewlist [i]._Candy.transform.position.y, "time", delayTime, "easeType", iTween.EaseType.linear));
				}
				yield return new WaitForSeconds (delayTime);
				if (blockViewlist [i]._Candy != null) {
					iTween.ScaleTo (blockViewlist [i]._Candy, iTween.Hash ("x", 1.2f, "y", 1.2f, "time", delayTime));
					// The second tween is delayed by one step, so the candy grows for 0.15 s and
					// then shrinks back for 0.15 s.
					iTween.ScaleTo (blockViewlist [i]._Candy, iTween.Hash ("x", 1f, "y", 1f, "delay", delayTime, "time", delayTime));
				}
			}
			if (hand != null)
				hand.transform.Find ("handImage").GetComponent<SpriteRenderer> ().sprite = handUpSprite;
			yield return new WaitForSeconds (0.35f);
			if (hand != null) {
				hand.transform.Find ("handImage").gameObject.FadeOutAlpha (0.3f, 0, false);
				setEmissionCount ();
			}
			yield return new WaitForSeconds (0.5f);
			// When the match hint object exists, hand is cleared, which skips the restart below,
			// and the hint is destroyed. Otherwise the coroutine restarts by name with the same
			// list.
			if (MatchIndicator.instance != null && MatchIndicator.instance.BlackBgHelpMatchHint != null) {
				hand = null;
				Destroy (MatchIndicator.instance.BlackBgHelpMatchHint);
			}
			if (hand != null)
				StartCoroutine ("HandAnim", blockViewlist);
		}
	}
	/// <summary>
	/// Takes one position, not a list. The hand appears there, presses, releases, fades out and
	/// repeats every 0.3 + 0.3 + 0.3 + 0.5 + 1.5 = 2.9 s while hand is not null. The MoveTo targets
	/// the same x and y where the hand was placed.
	/// </summary>
	public IEnumerator HandAnim(Vector3 blockViewlist) {
		// Keeps the hand's own z and takes x and y from the target.
		hand.transform.position = new Vector3 (blockViewlist.x, blockViewlist.y, hand.transform.position.z);
		hand.transform.localPosition = new Vector3 (hand.transform.localPosition.x, hand.transform.localPosition.y, 0);
		hand.transform.Find ("handImage").gameObject.FadeInAlpha (0.3f, 1f);
		setEmissionCount (40);
		yield return new WaitForSeconds (0.3f);
		if (hand != null) {
			hand.gameObject.SetActive (true);
			hand.transform.Find ("handImage").GetComponent<SpriteRenderer> ().sprite = handDownSprite;
		

			yield return new WaitForSeconds (0.3f);
			if (hand != null) {
				iTween.MoveTo (hand, iTween.Hash ("x", blockViewlist.x, "y", blockViewlist.y, "time", 0.3f, "easeType", iTween.EaseType.linear));
			}
			yield return new WaitForSeconds (0.3f);
			if (hand != null) {
				hand.transform.Find ("handImage").GetComponent<SpriteRenderer> ().sprite = handUpSprite;
				setEmissionCount ();
			}
			yield return new WaitForSeconds (0.5f);
			if (hand != null) {
				hand.transform.Find ("handImage").gameObject.FadeOutAlpha (0.3f, 0, false);
				setEmissionCount ();
			}
			yield return new WaitForSeconds (1.5f);
			if (hand != null)
				StartCoroutine (HandAnim (blockViewlist));
		}
		
	}
	/// <summary>
	/// EmissionModule is a struct whose setters write straight to its particle system, so changing
	/// the local copy changes the emitter. Zero stops both the trail and the stars; any other value
	/// runs the trail at that rate and the stars at a fixed 5.
	/// </summary>
	private void setEmissionCount(int emissionRate = 0)
	{
		
		ParticleSystem.EmissionModule em ;
		em = new ParticleSystem.EmissionModule ();
		em = hand.transform.Find("handImage/trail").GetComponent<ParticleSystem>().emission;
		em.rate = new ParticleSystem.MinMaxCurve((float)emissionRate);
		
		
		ParticleSystem.EmissionModule em1 ;
		em1 = new ParticleSystem.EmissionModule ();
		em1 = hand.transform.Find("handImage/trail/stars").GetComponent<ParticleSystem>().emission;
		em1.rate = new ParticleSystem.MinMaxCurve(emissionRate == 0 ? emissionRate : 5);
	}
}
