/*
 * Splits a simple polygon into triangles by ear clipping and returns their corner indices as a
 * flat array. The signed shoelace sum fixes the polygon's turn direction. A remaining corner is an
 * ear when it turns that same way and no other remaining corner lies in its triangle. Each ear
 * found is emitted and removed, and the search restarts from the first remaining corner. It stops
 * at three corners, or when a whole pass finds no ear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Geometry.Polygons
{
    /// <summary>
    /// Cuts polygons into triangles.
    /// </summary>
    public static class MeshingUtil
    {
        /// <summary>
        /// Ear clipping of a simple polygon: three indices into the points per triangle, wound as
        /// the polygon is.
        /// </summary>
        public static int[] Triangulate(IEnumerable<Vector2> points)
        {
            // The points are copied once so that they can be indexed; `left` holds the indices of
            // the corners not yet clipped, in polygon order.
            var p = points.ToList();
            var indices = new List<int>();
            var left = Enumerable.Range(0, p.Count).ToList();
            // Only the sign of the shoelace sum is used: +1, -1, or 0 for a polygon with no area.
            var orientation = Math.Sign(_Area(p));
            while (left.Count > 3)
            {
                var clipped = false;
                for (var i = 0; i < left.Count && !clipped; i++)
                {
                    // The previous and next neighbours wrap around. With four corners left and i =
                    // 0, a is left[3], b is left[0] and c is left[1].
                    int a = left[(i + left.Count - 1) % left.Count], b = left[i], c = left[(i + 1) % left.Count];
                    // A corner that turns against the polygon's direction is reflex and cannot be
                    // clipped.
                    if (Math.Sign(_Cross(p[a], p[b], p[c])) != orientation)
                        continue;
                    // Corners lying on the candidate's edges also block it, because _Inside counts
                    // a zero cross product as inside.
                    if (left.Any(k => k != a && k != b && k != c && _Inside(p[k], p[a], p[b], p[c])))
                        continue;
                    indices.AddRange(new[] { a, b, c });
                    // Removing b joins a and c directly; setting `clipped` ends the pass so the
                    // next pass restarts at i = 0.
                    left.RemoveAt(i);
                    clipped = true;
                }
                // A pass with no ear leaves more than three corners, which the check below then
                // drops from the result.
                if (!clipped)
                    break;
            }
            // Fewer than three points give an empty array.
            if (left.Count == 3)
                indices.AddRange(left);
            return indices.ToArray();
        }

        private static float _Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            // This is the z of (b - a) × (c - a). For a = (0,0), b = (1,0), c = (0,1) it gives 1*1
            // - 0*0 = 1, which is positive for a counter-clockwise turn with y pointing up.
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        private static float _Area(List<Vector2> p)
        {
            var area = 0f;
            for (var i = 0; i < p.Count; i++)
                area += p[i].X * p[(i + 1) % p.Count].Y - p[(i + 1) % p.Count].X * p[i].Y;
            return area;
        }

        private static bool _Inside(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            float d1 = _Cross(a, b, p), d2 = _Cross(b, c, p), d3 = _Cross(c, a, p);
            // The point is outside only when the three edge tests have mixed signs. So points on
            // an edge or corner, and any point at all when the triangle is degenerate, count as
            // inside.
            return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
        }
    }
}
