/*
 * Flies a candy toward a target while shrinking it, then reports completion to
 * GamePlay.instance.destroyCandiesForColorBlast. After the public delay, the Animator is switched
 * off so it cannot overwrite the position and scale written each frame. It is switched back on
 * once the flight ends.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest9 : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    public float delay = 0f;

    private Vector3 bending = Vector3.down;

    private Vector3 bendingScale = Vector3.down;

    public float timeToTravel = 0.5f;

    private void Start()
    {
    }

    public void startAnimation(Vector3 sPos, Vector3 ePos, collectCandyComplete ccc)
    {
        startPos = sPos;
        endPos = ePos;
        StartCoroutine(MoveToPosition(ccc));
    }

    private IEnumerator MoveToPosition(collectCandyComplete ccc)
    {
        yield return new WaitForSeconds(delay);
        startPosition = startPos;
        float timeStamp = Time.time;
        // The x bend leans toward the start side: starting right of the target gives 0 to 0.6,
        // otherwise -0.6 to 0. Because timeStamp was just set to Time.time, the y test reduces to
        // timeToTravel < 0.3. The default of 0.5 therefore picks 0.3 to 0.8.
        bending = new Vector3((!(startPos.x > endPos.x)) ? Random.Range(-0.6f, 0f) : Random.Range(0f, 0.6f), (!(timeStamp + timeToTravel - Time.time < 0.3f)) ? Random.Range(0.3f, 0.8f) : Random.Range(0.6f, 1.2f), 0f);
        bendingScale = new Vector3(Random.Range(0.4f, 0.6f), Random.Range(0.5f, 0.8f), 0f);
        // The end point's z is forced to 0, so the candy also moves in depth if it starts
        // elsewhere.
        endPosition = new Vector3(endPos.x, endPos.y, 0f);
        GetComponent<Animator>().enabled = false;
        while (Time.time < timeStamp + timeToTravel)
        {
            Vector3 vector = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            // Scale lerps from 1 to 0.4 and then gets a sine bump. At t = 0.5 the base is 0.7, so
            // x reaches 1.1 to 1.3 before shrinking toward 0.4.
            Vector3 localScale = Vector3.Lerp(Vector3.one, new Vector3(0.4f, 0.4f, 1f), (Time.time - timeStamp) / timeToTravel);
            vector.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            vector.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            localScale.x += bendingScale.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            localScale.y += bendingScale.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            base.transform.position = vector;
            base.transform.localScale = localScale;
            yield return new WaitForSeconds(0.0001f);
        }
        GetComponent<Animator>().enabled = true;
        // This is called only after the flight completes. Disabling the object earlier stops the
        // coroutine, and the Animator stays off.
        GamePlay.instance.destroyCandiesForColorBlast(ccc);
    }

    private IEnumerator changeBending()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending());
    }
}
