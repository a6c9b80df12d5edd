using System.Collections;
using UnityEngine;

/// <summary>
/// Flies this object from one point to another along a bowed path, like the other SlerpTest
/// scripts; the component removes itself when the object is disabled. SlerpTest2, 5, 10 to 13 are
/// the same flight under the names their callers add.
/// </summary>
public class SlerpTest1 : MonoBehaviour
{
    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 bending = Vector3.down;

    public float timeToTravel = 0.8f;

    public void startAnimation(Vector3 sPos, Vector3 ePos, int tag = 0)
    {
        startPos = sPos;
        endPos = ePos;
        if (base.gameObject.activeSelf)
        {
            StartCoroutine(MoveToPosition());
        }
    }

    private IEnumerator MoveToPosition()
    {
        bending = new Vector3(Random.Range(-2f, 2f), Random.Range(-0.6f, 0.6f), 0f);
        float timeStamp = Time.time;
        while (Time.time < timeStamp + timeToTravel)
        {
            float t = Mathf.Clamp01((Time.time - timeStamp) / timeToTravel);
            Vector3 vector = Vector3.Lerp(startPos, endPos, t);
            vector.x += bending.x * Mathf.Sin(t * 3.14159274f);
            vector.y += bending.y * Mathf.Sin(t * 3.14159274f);
            base.transform.position = vector;
            yield return null;
        }
        base.transform.position = endPos;
    }

    private void OnDisable()
    {
        Object.Destroy(this);
    }
}
