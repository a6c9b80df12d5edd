/*
 * Fades the alpha of this object's SpriteRenderer with iTween. FadeInAlpha rises from 0 to a
 * target, and FadeOutAlpha falls from the current alpha to 0 and then destroys or deactivates the
 * object. OnDisable resets the colour to transparent white.
 */
using UnityEngine;

public class FadeAlpha : MonoBehaviour
{
    void OnEnable()
    {
        
    }
    public void FadeInAlpha(float time,float AlphaValue=0.7f)
    {
        // Both fades skip the tween when there is no SpriteRenderer.
        SpriteRenderer blckBG = GetComponent<SpriteRenderer>();
        if (blckBG != null)
        {
            Color tempColor = blckBG.color;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", AlphaValue, "time", time, "easetype", "linear", "onupdate",
             (System.Action<object>)((newVal) =>
             {
                 blckBG.color = new Color(tempColor.r, tempColor.g, tempColor.b, (float)newVal);
             })));
        }
    }
    public void FadeOutAlpha(float time,float delay,bool Destroytransform)
    {
        SpriteRenderer blckBG = GetComponent<SpriteRenderer>();
        if (blckBG != null)
        {
             Color tempColor = blckBG.color;
             iTween.ValueTo(gameObject, iTween.Hash("delay", delay, "from", tempColor.a, "to", 0.0f, "time", time, "easetype", "linear", "onupdate",
              (System.Action<object>)((newVal) =>
              {
                  blckBG.color = new Color(tempColor.r, tempColor.g, tempColor.b, (float)newVal);
              })));
        }
        // Destruction happens when the fade ends, deactivation 0.1 seconds later; time 0.5 with
        // delay 0.2 gives 0.7 and 0.8 seconds.
        if (Destroytransform)
            Destroy(gameObject, time + delay);
        else
            Invoke("DeactivateObject", time + delay + 0.1f);
    }

    void OnDisable()
    {
        // Resets the colour to white with zero alpha, dropping any tint.
        GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }
    void DeactivateObject()
    {
        this.gameObject.SetActive(false);
    }
}
