/*
 * Makes a thumb bob in a loop. It waits one second, bobs down 0.05 and back with a ping-pong tween
 * for one second, then stops the tween and snaps the thumb back to its resting position. It then
 * pauses two seconds before the next bob.
 */
using UnityEngine;
using System.Collections;

public class SantaThumbAnim : MonoBehaviour
{
    Vector3 pos;
	// Use this for initialization
	void Start ()
    {
        // The resting position is captured in Start; OnEnable starts the coroutine earlier, but
        // the coroutine's first one-second wait lets Start run before pos is used.
        pos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
    void OnEnable()
    {
        StartCoroutine("thumbAnim");
    }
    void OnDisable()
    {
    }
    IEnumerator thumbAnim()
    {
        yield return new WaitForSeconds(1f);
      
        while (true)
        {
            iTween.MoveBy(gameObject, iTween.Hash("y", -0.05f, "time", 0.25f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1f);
            // Stopping the ping-pong part-way leaves the object off its start, which is why the
            // position is restored next.
            iTween.Stop(gameObject);
            transform.localPosition = pos;
            yield return new WaitForSeconds(2f);
        }
    }
}
