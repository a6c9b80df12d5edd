/*
 * Moves the object along a 0.9-second arc with a random bend of up to 2 units sideways and 0.6
 * vertically. It applies no rotation, and it starts its coroutine by name.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest7 : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    private Vector3 bending = Vector3.down;

    private float timeToTravel = 0.9f;

    private void Start()
    {
    }

    public void startAnimation(Vector3 sPos, Vector3 ePos)
    {
        startPos = sPos;
        endPos = ePos;
        // Unity will not run coroutines on an inactive object, so the start is skipped then. The
        // endpoints are still stored.
        if (base.gameObject.activeSelf)
        {
            StartCoroutine("MoveToPosition");
        }
    }

    private IEnumerator MoveToPosition()
    {
        // Waiting zero seconds pushes the start of the flight to a later frame.
        yield return new WaitForSeconds(0f);
        startPosition = startPos;
        bending = new Vector3(Random.Range(-2f, 2f), Random.Range(-0.6f, 0.6f), 0f);
        endPosition = endPos;
        float timeStamp = Time.time;
        while (Time.time < timeStamp + timeToTravel)
        {
            // The elapsed fraction t runs from 0 to 1 over 0.9 s. The bend is multiplied by
            // sin(πt), so it is largest at t = 0.5 and zero at the ends.
            Vector3 vector = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            vector.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            vector.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            base.transform.position = vector;
            yield return new WaitForSeconds(0.0001f);
        }
    }

    private IEnumerator changeBending()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending());
    }

    private void OnDisable()
    {
        Object.Destroy(base.gameObject.GetComponent<SlerpTest7>());
    }
}
