/*
 * Dims a sprite to 30% alpha to show a burning state, and RevAnimation tweens it back to full
 * alpha. When a block is passed, after 0.6 seconds it also turns on one of two randomly chosen
 * area-effect children of that block.
 */
using System;
using UnityEngine;
using System.Collections;

public class OnFireEffect : MonoBehaviour
{

    public void StartAnimation(BlockManager b = null)
    {
        // The dim tween starts only from full opacity, so calls made while the sprite is already
        // dimmed don't restart it.
        if (GetComponent<tk2dSprite>().color.a == 1)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0.3f, "time", 0.3f, "easetype", "linear", "onupdate", (Action<System.Object>)(newVal =>
            {
                this.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, (float)newVal);
            })));
        }
        if (b != null)
        {
            StartCoroutine(StartAnimation1(b));
        }
    }

    IEnumerator StartAnimation1(BlockManager b1)
    {
        yield return new WaitForSeconds(0.6f);
        // Left and right mat blocks get no area effect.
        if (b1._BlockType != BlockType.RIGHT_MAT && b1._BlockType != BlockType.LEFT_MAT)
        {
            // The integer Random.Range excludes its upper bound, so x is 1 or 2.
            int x = UnityEngine.Random.Range(1, 3);
            b1._Block.Find("onfire_area_effect-" + x).gameObject.SetActive(true);
        }
    }

    public void RevAnimation()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.3f, "to", 1f, "time", 0.3f, "easetype", "linear", "onupdate", (Action<System.Object>)(newVal =>
        {
            this.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, (float)newVal);
        })));
    }
}
