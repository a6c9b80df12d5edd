/*
 * Flies the object along a curved path between two points while turning it to face its direction
 * of travel. startAnimation stores the endpoints and duration, then starts MoveToPosition, which
 * writes the position each frame. Update compares that position with the last one it saw and sets
 * the z rotation from the step.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest3 : MonoBehaviour
{
    private float oldX;

    private float oldY;

    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    private Vector3 bending = Vector3.down;

    private float timeToTravel = 0.5f;

    private void Start()
    {
    }

    public void startAnimation(Vector3 sPos, Vector3 ePos, float time)
    {
        oldX = base.transform.position.x;
        oldY = base.transform.position.y;
        startPos = sPos;
        endPos = ePos;
        timeToTravel = time;
        StartCoroutine(MoveToPosition());
    }

    private void Update()
    {
        // Atan2 gives the heading of the last step, and 57.29578 converts it to degrees. The -180
        // here and the +180 below cancel, so a step straight up gives 90°. With no movement
        // Atan2(0, 0) is 0, and the rotation snaps to 0°.
        float z = Mathf.Atan2(base.transform.position.y - oldY, base.transform.position.x - oldX) * 57.29578f - 180f;
        base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, z + 180f));
        oldX = base.transform.position.x;
        oldY = base.transform.position.y;
    }

    private IEnumerator MoveToPosition()
    {
        startPosition = startPos;
        bending = new Vector3(Random.Range(-2f, 2f), Random.Range(-0.6f, 0.6f), 0f);
        endPosition = endPos;
        float timeStamp = Time.time;
        StartCoroutine(changeBending(timeToTravel / 2f));
        while (Time.time < timeStamp + timeToTravel)
        {
            // This is the straight-line point plus bending scaled by sin(πt). At t = 0.5 the full
            // random offset applies, and at both ends it fades to 0. A time of 0 or less fails the
            // loop test at once, so the object never moves.
            Vector3 vector = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            vector.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            vector.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            base.transform.position = vector;
            yield return new WaitForSeconds(0.0001f);
        }
    }

    private IEnumerator changeBending(float delay = 0.5f)
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending(0.5f));
    }

    private void OnDisable()
    {
        Object.Destroy(base.gameObject.GetComponent<SlerpTest3>());
    }
}
