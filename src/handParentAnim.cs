/*
 * Drives a tutorial hand sprite with iTween. HandAnim taps repeatedly on one transform,
 * HandAnimWithList drags across a chain of blocks, and RemoveHandAnim destroys the hand after a
 * delay. Each method looks up the child named "hand" itself, and each repeat is a fresh coroutine
 * started at the end of the previous one. Only the first instance survives Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LannoLin.Controllers;

public class handParentAnim : MonoBehaviour {
    public Sprite handDownSprite;
    public Sprite handUpSprite;
    int count;
    GameObject hand;
    public static handParentAnim instance;

    void Awake() {
        if (instance == null) {
            instance = this;
        } else {
            Destroy(this.gameObject);
            return;
        }
    }

    public IEnumerator HandAnim(Transform bm) {
        hand = transform.Find("hand").gameObject;
        // With a handParentTapHint child, the target's world position is used as a world position.
        // Otherwise the same x and y are written as a local position. z is -7 in both cases.
        if (bm.Find("handParentTapHint") != null) {
            transform.position = new Vector3(bm.position.x, bm.position.y, -7);
        } else {
            transform.localPosition = new Vector3(bm.position.x, bm.position.y, -7);
        }

        hand.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        hand.GetComponent<SpriteRenderer>().sprite = handDownSprite;
        yield return new WaitForSeconds(0.2f);
        // One tap cycle: appear, press down, slide onto the target, slide 0.2 down-right while
        // lifting, then hide. It takes about 1.7 s including the 0.8 s pause.
        iTween.MoveTo(this.gameObject, iTween.Hash("x", bm.position.x, "y", bm.position.y, "time", 0.2f, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(0.2f);
        iTween.MoveTo(gameObject, iTween.Hash("x", bm.position.x + 0.2f, "y", bm.position.y - 0.2f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        hand.GetComponent<SpriteRenderer>().sprite = handUpSprite;
        yield return new WaitForSeconds(0.3f);
        hand.SetActive(false);
        yield return new WaitForSeconds(0.8f);
        // Loops while count is below 6 and the object exists; otherwise the hand object is
        // destroyed.
        if (this.gameObject != null && count < 6) {
            StartCoroutine(HandAnim(bm));
        } else {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Drags the hand across the blocks in list order, pulsing each candy it passes, and repeats
    /// until the object is destroyed. A pass shown over the hint backdrop is the last: it destroys
    /// the backdrop, as BlackBgHelp.HandAnim does.
    /// </summary>
    public IEnumerator HandAnimWithList(List<BlockManager> blockViewlist)
    {
        hand = transform.Find("hand").gameObject;
        hand.SetActive(true);
        if (hand != null && blockViewlist.Count > 0 && blockViewlist[0]._Candy != null)
        {
            hand.gameObject.SetActive(true);
            // The same +0.3, -0.3 offset from each block is used at every point of the drag, and
            // local z is then forced to 0.
            hand.transform.position = new Vector3(blockViewlist[0]._Block.transform.position.x + 0.3f, blockViewlist[0]._Block.transform.position.y - 0.3f, 0);
            hand.transform.localPosition = new Vector3(hand.transform.localPosition.x, hand.transform.localPosition.y, 0);
            hand.FadeInAlpha(0.2f, 1);
        }
        float delayTime = 0.15f;
        yield return new WaitForSeconds(delayTime);
        if (hand != null)
        {
            hand.GetComponent<SpriteRenderer>().sprite = handDownSprite;
            yield return new WaitForSeconds(delayTime);
            // Starts at 1 because the hand already rests on block 0. For three blocks one pass
            // takes 0.15 + 0.15 + 2 × 0.15 + 0.35 + 0.5 = 1.45 s.
            for (int i = 1; i < blockViewlist.Count; i++)
            {
                if (blockViewlist[i]._Candy != null && hand != null)
                {
                    iTween.MoveTo(hand, iTween.Hash("x", blockViewlist[i]._Block.transform.position.x + 0.3f, "y", blockViewlist[i]._Block.transform.position.y - 0.3f, "time", delayTime, "easeType", iTween.EaseType.linear));
                }
                yield return new WaitForSeconds(delayTime);
                if (blockViewlist[i]._Candy != null)
                {
                    // Pulses the candy up to 1.2 scale and back to 1 after delayTime.
                    iTween.ScaleTo(blockViewlist[i]._Candy, iTween.Hash("x", 1.2f, "y", 1.2f, "time", delayTime));
                    iTween.ScaleTo(blockViewlist[i]._Candy, iTween.Hash("x", 1, "y", 1, "delay", delayTime, "time", delayTime));
                }
            }
            if (hand != null)
            {
                hand.GetComponent<SpriteRenderer>().sprite = handUpSprite;
            }
            yield return new WaitForSeconds(0.35f);
            if (hand != null)
            {
                hand.gameObject.FadeOutAlpha(0.3f, 0, false);
            }
            yield return new WaitForSeconds(0.5f);
            if (MatchIndicator.instance != null && MatchIndicator.instance.BlackBgHelpMatchHint != null)
            {
                // Clearing hand is what stops the restart below.
                hand = null;
                Destroy(MatchIndicator.instance.BlackBgHelpMatchHint);
            }

            if (hand != null)
            {
                // Started by name, which allows StopCoroutine with the same name string to stop
                // it.
                StartCoroutine("HandAnimWithList", blockViewlist);
            }
        }
    }

    public IEnumerator RemoveHandAnim(float afterTime) {
        yield return new WaitForSeconds(afterTime);
        Destroy(this.gameObject);
    }
}
