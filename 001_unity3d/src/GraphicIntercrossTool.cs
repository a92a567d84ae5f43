using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plane geometry for the armies' path finding.
/// </summary>
public static class GraphicIntercrossTool
{
    /// <summary>
    /// The points where the polyline through the given points crosses the circle's edge.
    /// circleCenter gets the circle's centre, the point the crossings are told apart from.
    /// </summary>
    public static List<Vector2> LinesIntersectCircle(Vector2[] lines, FWCircle circle, out Vector3 circleCenter, out bool hasIntercrossionValue)
    {
        List<Vector2> result = new List<Vector2>();
        Vector2 center = new Vector2(circle.center.x, circle.center.y);
        float r = circle.radius;
        for (int i = 0; i + 1 < lines.Length; i++)
        {
            Vector2 p = lines[i];
            Vector2 d = lines[i + 1] - p;
            Vector2 f = p - center;
            float a = d.x * d.x + d.y * d.y;
            float b = 2f * (f.x * d.x + f.y * d.y);
            float c = f.x * f.x + f.y * f.y - r * r;
            float discriminant = b * b - 4f * a * c;
            if (a == 0f || discriminant < 0f)
            {
                continue;
            }
            float root = Mathf.Sqrt(discriminant);
            float t1 = (-b - root) / (2f * a);
            float t2 = (-b + root) / (2f * a);
            if (t1 >= 0f && t1 <= 1f)
            {
                result.Add(p + d * t1);
            }
            if (t2 >= 0f && t2 <= 1f && t2 != t1)
            {
                result.Add(p + d * t2);
            }
        }
        circleCenter = circle.center;
        hasIntercrossionValue = result.Count > 0;
        return result;
    }
}
