using UnityEngine;

/// <summary>
/// A cubic Bezier curve through four control points given in this object's local space; the level
/// complete stars fly along it.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    public Vector3[] points = new Vector3[] { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f) };

    /// <summary>
    /// World position at t (0 = first point, 1 = last point).
    /// </summary>
    public Vector3 GetPoint(float t)
    {
        return transform.TransformPoint(CubicPoint(points[0], points[1], points[2], points[3], t));
    }

    public static Vector3 CubicPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }
}
