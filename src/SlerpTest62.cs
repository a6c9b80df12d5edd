/*
 * Sends the object along a one-second arc that bows upward by 2 to 3.5 units and sideways by up to
 * 1.5 units either way, picked afresh on each start. Movement begins one frame after
 * startAnimation, and the tag argument does not affect the path.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest62 : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private bool isStartRotation;

    private Vector3 startPosition;

    private Vector3 endPosition;

    private float timeToTravel = 1f;

    private Vector3 bending = Vector3.down;

    public void startAnimation(Vector3 sPos, Vector3 ePos, int tag = 0)
    {
        startPos = sPos;
        endPos = ePos;
        StartCoroutine(MoveToPosition(tag));
    }

    private IEnumerator MoveToPosition(int tag = 0)
    {
        yield return new WaitForSeconds(0f);
        startPosition = startPos;
        // For example, bending (1, 3) puts the midpoint one unit right of and three units above
        // the straight line.
        bending = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(2f, 3.5f), 0f);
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
            isStartRotation = true;
        }
    }

    private IEnumerator changeBending()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending());
    }

    private void OnDisable()
    {
        // Removing the component on disable ends the flight, so reuse needs a fresh component.
        Object.Destroy(base.gameObject.GetComponent<SlerpTest62>());
    }
}
