using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the episode map's level frame along an arc in world space, used when an episode is
/// finished: CalculatePathPoints_worldpos lays the arc from the frame to the target and
/// TransitObject_worldpos then flies the frame along it over transitTime.
/// </summary>
public class EpisodeFrameCurve : MonoBehaviour
{
    public float transitTime = 1f;
    /// <summary>
    /// Height of the arc's middle above the straight line, in world units.
    /// </summary>
    public float curveHeight = 1f;
    public int pointCount = 20;

    List<Vector3> pathPoints = new List<Vector3>();

    public void CalculatePathPoints_worldpos(Transform target)
    {
        pathPoints.Clear();
        Vector3 start = transform.position;
        Vector3 end = target.position;
        Vector3 control = (start + end) * 0.5f + Vector3.up * curveHeight;
        for (int i = 0; i <= pointCount; i++)
        {
            float t = (float)i / pointCount;
            float u = 1f - t;
            pathPoints.Add(u * u * start + 2f * u * t * control + t * t * end);
        }
    }

    public void TransitObject_worldpos(GameObject target)
    {
        StopCoroutine("Transit");
        StartCoroutine("Transit", target);
    }

    IEnumerator Transit(GameObject target)
    {
        float elapsed = 0f;
        while (elapsed < transitTime && pathPoints.Count > 1)
        {
            elapsed += Time.deltaTime;
            float position = Mathf.Clamp01(elapsed / transitTime) * (pathPoints.Count - 1);
            int index = Mathf.Min((int)position, pathPoints.Count - 2);
            transform.position = Vector3.Lerp(pathPoints[index], pathPoints[index + 1], position - index);
            yield return null;
        }
        transform.position = target.transform.position;
    }
}
