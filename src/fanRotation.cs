/*
 * Spins this object endlessly about z using iTween, and eases it to a stop with a brief quarter
 * turn.
 */
using UnityEngine;

public class fanRotation : MonoBehaviour
{
    public float inRotate;
    public bool isRunning;

    void Start()
    {            
    }   

    public void startRotation()
    {
        isRunning = true;
        // RotateBy counts in whole turns, so -1 is one full turn, repeated by the loop.
        iTween.RotateBy(this.gameObject, iTween.Hash("z", -1f, "speed", 100f, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.loop));
    }

    public void stopRotation()
    {
        isRunning = false;
        // The looping tween is cleared first, so the final quarter turn runs alone.
        iTween.Stop(this.gameObject);
        iTween.RotateBy(this.gameObject, iTween.Hash("z", -0.25f, "speed", 40f, "easeType", iTween.EaseType.easeOutBack));
    }
}
