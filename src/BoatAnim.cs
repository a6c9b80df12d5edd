/*
 * Ping-pongs the object along its local x axis between its start position and an offset target,
 * restarting when enabled and resetting when disabled.
 */
using UnityEngine;

public class BoatAnim : MonoBehaviour
{           
    public float speed;
    public int XValue;
    private Vector3 StartPosition;
  
    void OnEnable()
    {
        StartPosition = transform.localPosition;
        // Turns the offset into an absolute local x target, truncating the start position: start
        // 3.7 with offset 5 gives 8.
        XValue = (int)StartPosition.x + XValue;
        StartAnim();
    }
    void StartAnim()
    {
        iTween.MoveTo(this.gameObject, iTween.Hash("x", XValue, "speed", speed, "isLocal", true, "easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
    }
    void OnDisable()
    {
        transform.localPosition = StartPosition;
        // Restores the offset so the next enable doesn't add it twice.
        XValue -= (int)StartPosition.x;
        iTween.Stop(this.gameObject);
    }
}
