/*
 * Moves the object between two points over timeToTravel seconds (1.2 by default, and public),
 * bowed 2 units to the left at the midpoint. The tag argument reaches MoveToPosition but does not
 * change the path.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest6 : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    public float timeToTravel = 1.2f;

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
        // Both bounds are -2, so the bend is always exactly two units left, with no vertical bow.
        bending = new Vector3(Random.Range(-2f, -2f), 0f, 0f);
        endPosition = endPos;
        float timeStamp = Time.time;
        StartCoroutine(changeBending());
        while (Time.time < timeStamp + timeToTravel)
        {
            // Lerp gives the straight-line point, and sin(πt) adds the bend, peaking at t = 0.5
            // and zero at both ends. For example, halfway along, x is shifted by -2.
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
        // Disabling the object removes this component, so a new one must be added before the next
        // flight.
        Object.Destroy(base.gameObject.GetComponent<SlerpTest6>());
    }
}
