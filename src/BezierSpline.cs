using UnityEngine;

/// <summary>
/// Cubic curves joined end to end: points holds 3n+1 control points, modes one entry per joint.
/// t runs 0..1 over the whole spline.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points;
    public BezierControlPointMode[] modes;

    public int CurveCount
    {
        get { return (points.Length - 1) / 3; }
    }

    /// <summary>
    /// Sets the handle after each inner joint from the one before it, as the joint's mode asks.
    /// </summary>
    void Awake()
    {
        if (modes == null)
        {
            return;
        }

        for (int joint = 1; joint < modes.Length - 1 && joint < CurveCount; joint++)
        {
            int middle = joint * 3;
            Vector3 tangent = points[middle] - points[middle - 1];

            if (modes[joint] == BezierControlPointMode.Aligned)
            {
                tangent = tangent.normalized * Vector3.Distance(points[middle], points[middle + 1]);
            }

            if (modes[joint] != BezierControlPointMode.Free)
            {
                points[middle + 1] = points[middle] + tangent;
            }
        }
    }

    public Vector3 GetPoint(float t)
    {
        int i = CurveStart(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        int i = CurveStart(ref t);
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// Turns t over the spline into the first point of its curve and t within that curve.
    /// </summary>
    int CurveStart(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }

        t = Mathf.Clamp01(t) * CurveCount;
        int curve = (int)t;
        t -= curve;
        return curve * 3;
    }
}
