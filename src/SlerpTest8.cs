/*
 * Flies the object for one second along an arc bowed by up to 2 units on each axis, turning it
 * each frame to face its direction of travel. It then spawns pooled particle effects at the
 * destination. Update reads the movement since its last call while MoveToPosition drives the
 * position, and the effect chosen depends on GamePlay.instance.bossNo.
 */
using System.Collections;
using UnityEngine;

public class SlerpTest8 : MonoBehaviour
{
    private float oldX;

    private float oldY;

    private Vector3 startPos;

    private Vector3 endPos;

    private Vector3 startPosition;

    private Vector3 endPosition;

    private Vector3 bending = Vector3.down;

    private float timeToTravel = 1f;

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
        // This is the heading of the last step in degrees. The -180 is undone below, so moving
        // left (dx < 0, dy 0) gives 180°, and no movement gives 0°.
        float z = Mathf.Atan2(base.transform.position.y - oldY, base.transform.position.x - oldX) * 57.29578f - 180f;
        base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, z + 180f));
        oldX = base.transform.position.x;
        oldY = base.transform.position.y;
    }

    private IEnumerator MoveToPosition()
    {
        yield return new WaitForSeconds(0f);
        startPosition = startPos;
        // Both axes range over ±2, so the arc may bow in any direction. For example, (0, 2) lifts
        // the midpoint two units above the line.
        bending = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0f);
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
        // This runs only after the full second of flight. Boss number 3 gets two effects, and
        // every other value gets a single one.
        if (GamePlay.instance.bossNo == 3)
        {
            Transform transform = ParticleSpawner.ParticlePool.Spawn("licorise-bird");
            // Effects go at the stored end point, not the object's last written position, and at a
            // fixed z of -2.9.
            transform.position = new Vector3(endPos.x, endPos.y, -2.9f);
            Transform transform2 = ParticleSpawner.ParticlePool.Spawn("licorise_Spread");
            transform2.position = new Vector3(endPos.x, endPos.y, -2.9f);
        }
        else
        {
            Transform transform3 = ParticleSpawner.ParticlePool.Spawn("crystal_ball_blast_small");
            transform3.position = new Vector3(endPos.x, endPos.y, -2.9f);
        }
    }

    private IEnumerator changeBending()
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(changeBending());
    }

    private void OnDisable()
    {
        Object.Destroy(base.gameObject.GetComponent<SlerpTest8>());
    }
}
