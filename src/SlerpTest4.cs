/*
 * Flies the object along a curved arc over a fixed 1.2 seconds, with a bend that always pulls left
 * and down. Update turns the object from its per-frame step, a quarter turn past its heading,
 * while MoveToPosition writes the position.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest4 : MonoBehaviour
{
    private float oldX;

    private float oldY;

    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    private Vector3 bending = Vector3.down;

    private float timeToTravel = 1.2f;

    private void Start()
    {
    }

    public void startAnimation(Vector3 sPos, Vector3 ePos)
    {
        oldX = base.transform.position.x;
        oldY = base.transform.position.y;
        startPos = sPos;
        endPos = ePos;
        StartCoroutine(MoveToPosition());
    }

    private void Update()
    {
        float z = Mathf.Atan2(base.transform.position.y - oldY, base.transform.position.x - oldX) * 57.29578f - 180f;
        // The net rotation is heading − 270°, which equals heading + 90°. Moving right gives 90°,
        // and standing still gives −270°.
        base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, z - 90f));
        oldX = base.transform.position.x;
        oldY = base.transform.position.y;
    }

    private IEnumerator MoveToPosition()
    {
        // A zero wait still pushes the rest of the coroutine to a later frame, so the time and
        // start point are read after the caller's frame.
        yield return new WaitForSeconds(0f);
        startPosition = startPos;
        // Equal bounds fix x at -0.6. y falls between -2 and -2.5, so the midpoint sags about two
        // units below the straight line.
        bending = new Vector3(Random.Range(-0.6f, -0.6f), Random.Range(-2f, -2.5f), 0f);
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
    }

    private IEnumerator changeBending()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending());
    }

    private void OnDisable()
    {
        Object.Destroy(base.gameObject.GetComponent<SlerpTest4>());
    }
}
