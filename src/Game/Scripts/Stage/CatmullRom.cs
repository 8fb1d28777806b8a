/*
 * Evaluates a uniform Catmull-Rom spline through an array of points, with t running over the whole
 * path.
 */
using UnityEngine;

namespace Paths
{
    public static class CatmullRom
    {
        //Punto del spline que pasa por todos los "points", con t de 0 a 1 a lo largo de todo el camino
        public static Vector3 Calculate(float t, Vector3[] points, bool closed)
        {
            // Four points give 3 segments on an open path and 4 on a closed one, where the last
            // point links back to the first.
            int segments = closed ? points.Length : points.Length - 1;
            float scaled = Mathf.Clamp01(t) * segments;
            // With 4 open points and t = 0.5, scaled is 1.5, so segment is 1 and u is 0.5. At t =
            // 1, scaled is 3 but the segment is capped at 2 with u = 1, ending exactly on the last
            // point.
            int segment = Mathf.Min((int)scaled, segments - 1);
            float u = scaled - segment;

            Vector3 p0 = Point(points, segment - 1, closed);
            Vector3 p1 = Point(points, segment, closed);
            Vector3 p2 = Point(points, segment + 1, closed);
            Vector3 p3 = Point(points, segment + 2, closed);

            // At u = 0 this gives p1 and at u = 1 it gives p2, so the curve passes through every
            // point.
            return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
        }

        static Vector3 Point(Vector3[] points, int index, bool closed)
        {
            // Wrapping lets the neighbours of the first and last segments come from the other end;
            // index -1 maps to the last point.
            if (closed)
                return points[(index + points.Length) % points.Length];

            // On an open path, a missing neighbour repeats the end point.
            return points[Mathf.Clamp(index, 0, points.Length - 1)];
        }
    }
}
