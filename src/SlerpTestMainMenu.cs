/*
 * Moves a menu object between two points after an optional delay, bowed sideways by BendingVal
 * units at the midpoint and never vertically. When DestroyObj is true, the component is destroyed
 * 0.2 seconds after arrival, and OnDestroy then deactivates the object.
 */
using System.Collections;
using UnityEngine;

public class SlerpTestMainMenu : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    public float delay = 0f;

    public float BendingVal;

    private Vector3 bending = Vector3.down;

    public float timeToTravel = 0.7f;

    public void startAnimation(Vector3 sPos, Vector3 ePos, bool DestroyObj = true)
    {
        startPos = sPos;
        endPos = ePos;
        StartCoroutine(MoveToPosition(DestroyObj));
    }

    private IEnumerator MoveToPosition(bool DestroyObj)
    {
        yield return new WaitForSeconds(delay);
        startPosition = startPos;
        // Only x is bent. A BendingVal of 1.5 puts the midpoint 1.5 units right of the straight
        // line.
        bending = new Vector3(BendingVal, 0f, 0f);
        endPosition = endPos;
        float timeStamp = Time.time;
        while (Time.time < timeStamp + timeToTravel)
        {
            Vector3 vector = Vector3.Lerp(startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);
            vector.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            vector.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel) * 3.14159274f);
            base.transform.position = vector;
            yield return new WaitForSeconds(0.0001f);
        }
        if (DestroyObj)
        {
            Object.Destroy(GetComponent<SlerpTestMainMenu>(), 0.2f);
        }
    }

    private void OnDestroy()
    {
        // This runs whenever the component is destroyed, whether by the timed Destroy above or
        // together with its object.
        base.gameObject.SetActive(value: false);
    }
}
