using UnityEngine;

/// <summary>
/// A path of cubic Bezier curves joined end to end, in this object's local space: points holds
/// 3 * curves + 1 control points, each curve sharing its first point with the previous one's last.
/// MapProgress places level markers along it.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points = new Vector3[] { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f) };

    /// <summary>
    /// Local position at t over the whole path (0 = start, 1 = end); each curve takes an equal
    /// share of t.
    /// </summary>
    public Vector3 GetLocalPoint(float t)
    {
        int curveCount = (points.Length - 1) / 3;
        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = points.Length - 4;
        }
        else
        {
            t = Mathf.Clamp01(t) * curveCount;
            i = (int)t;
            t -= i;
            i *= 3;
        }
        return BezierCurve.CubicPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t);
    }
}
