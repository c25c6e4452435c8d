// Stand-in for iTween's GetSmoothPoints: Catmull-Rom points through the given points; not the real library.
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    // `smooth` points per segment between neighbours, ends held, the last point added at the end.
    public static List<Vector3> GetSmoothPoints(Vector3[] points, int smooth)
    {
        var result = new List<Vector3>();
        int n = points.Length;
        if (n == 0) return result;
        smooth = Mathf.Max(1, smooth);
        for (int i = 0; i < n - 1; i++)
        {
            Vector3 p0 = points[Mathf.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Mathf.Min(i + 2, n - 1)];
            for (int k = 0; k < smooth; k++)
            {
                float t = (float)k / smooth, t2 = t * t, t3 = t2 * t;
                result.Add(0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
            }
        }
        result.Add(points[n - 1]);
        return result;
    }
}
