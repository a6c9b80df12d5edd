/*
 * Flies a collected item along a left-bowing arc in 0.7 seconds. It then hands the
 * collectCandyComplete value to GamePlay.instance.destroyCollectCandy. The public delay holds the
 * flight back after startAnimation, and the start point is read only after that wait.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest61 : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    public float delay = 0f;

    private Vector3 bending = Vector3.down;

    private float timeToTravel = 0.7f;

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
        // Equal bounds give a fixed one-unit leftward bend at the midpoint of the flight.
        bending = new Vector3(Random.Range(-1f, -1f), 0f, 0f);
        endPosition = endPos;
        float timeStamp = Time.time;
        StartCoroutine(changeBending());
        while (Time.time < timeStamp + timeToTravel)
        {
            Vector3 vector = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            vector.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            vector.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            base.transform.position = vector;
            yield return new WaitForSeconds(0.0001f);
        }
        // This is reached only when the whole flight finishes. If the object is disabled first,
        // the coroutine stops, the component is removed, and this call never happens.
        GamePlay.instance.destroyCollectCandy(ccc);
    }

    private IEnumerator changeBending()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending());
    }

    private void OnDisable()
    {
        Object.Destroy(base.gameObject.GetComponent<SlerpTest61>());
    }
}
