/*
 * Flashes a tk2d sprite by tweening its alpha from 0 up to 1 over Delay seconds. It then tweens
 * alpha back down to 0, started by an Invoke after the same Delay.
 */
using System;
using UnityEngine;

public class OnBoxFlashEffect : MonoBehaviour
{

    public float Delay = 0.3f;

    public void StartAnimation()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", Delay, "easetype", "linear", "onupdate", (Action<System.Object>)(newVal =>
        {
            this.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, (float)newVal);
        })));
        this.Invoke("endAnimation", Delay);
    
    }

    void endAnimation()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", Delay, "easetype", "linear", "onupdate", (Action<System.Object>)(newVal =>
        {
            transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, (float)newVal);
        })));
        
        // Delay is put back to 0.3 after each flash, so a caller that changes it affects only the
        // next flash.
        Delay = 0.3f;
    
    }
}
