/*
 * Loops a drag hint: the hand is placed at one block plus an offset, tweened to a second block,
 * then moved by a release offset. StartHandAnim stores the targets and starts the drag. The drag
 * and release steps are chained through iTween completion messages sent to this object, and their
 * tweens ignore time scale.
 */
using System.Collections;
using UnityEngine;

public class HandAnim: MonoBehaviour {

    private GameObject hand;

    private float xValue,  yValue;
    private float releaseX, releaseY;

    
    Transform block1;

    Transform block2;

    public void StartHandAnim(Transform block1,Transform block2,GameObject hand,float xValue = 0, float yValue = 0, float releaseX = 0,float releaseY = 0)
    {
        this.hand = hand;
        this.xValue = xValue;
        this.yValue = yValue;
        this.releaseX = releaseX;
        this.releaseY = releaseY;
        
        this.block1 = block1;
        this.block2 = block2;
        StartCoroutine(handDragAnim());
    }
    private void handReleaseAnim()
    {
        if (hand != null)
        {
            iTween.MoveTo(hand, iTween.Hash("x", hand.transform.localPosition.x + releaseX, "y", hand.transform.localPosition.y + releaseY, "islocal", true, "time", 0.5f, "easeType", iTween.EaseType.linear,"oncompletetarget", gameObject, "oncomplete", "handDragAnim","ignoretimescale", true));
        }
    }
    IEnumerator handDragAnim()
    {
        // WaitForSeconds counts scaled time, so multiplying by timeScale gives about half a real
        // second whenever the time scale is not zero.
        yield return new WaitForSeconds(0.5f*Time.timeScale);
       
        if (hand != null)
        {
            
            // Positions are the blocks' local positions plus the stored offsets, and the tween
            // uses islocal, so hand and blocks are read in the same local space.
            hand.transform.localPosition = new Vector3(block1.transform.localPosition.x + xValue, block1.transform.localPosition.y + yValue, -8f);
            iTween.MoveTo(hand, iTween.Hash("x", block2.transform.localPosition.x + xValue, "y", block2.transform.localPosition.y + yValue, "islocal", true, "time", 1f, "easeType", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "handReleaseAnim","ignoretimescale", true));
        }
    }
}
