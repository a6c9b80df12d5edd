/*
 * Rocks the object endlessly between its start rotation and 2 degrees about z.
 */
using UnityEngine;

public class shakeHandAnim : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        iTween.RotateTo(this.gameObject, iTween.Hash("z", 2, "time", 1.0f,"easeType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));
	}

}
