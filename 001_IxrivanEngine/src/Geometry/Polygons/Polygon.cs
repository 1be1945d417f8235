using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Geometry.Polygons
{
    /// <summary>
    /// A corner of a polygon as a vertex position.
    /// </summary>
    public class PolyCorner
    {
        public PolyCorner(Vector3 pos)
        {
            Pos = pos;
        }

        public Vector3 Pos { get; private set; }
    }

    /// <summary>
    /// An edge of a polygon, from Point to the next corner.
    /// </summary>
    public class PolyEdge
    {
        public PolyEdge(Vector2 point, Vector2 next)
        {
            Point = point;
            Next = next;
        }

        public Vector2 Point { get; private set; }
        public Vector2 Next { get; private set; }
    }

    /// <summary>
    /// Simple closed polygon given by its corners in order.
    /// </summary>
    public class Polygon
    {
        private readonly List<Vector2> _points;

        public Polygon(IEnumerable<Vector2> points)
        {
            _points = points.ToList();
        }

        public IEnumerable<PolyEdge> Edges
        {
            get { return _points.Select((p, i) => new PolyEdge(p, _points[(i + 1) % _points.Count])); }
        }

        public BoundingBox2D BoundingBox
        {
            get { return new BoundingBox2D(_points.Min(p => p.X), _points.Min(p => p.Y), _points.Max(p => p.X), _points.Max(p => p.Y)); }
        }

        /// <summary>
        /// Adds one corner per point, in the order of Edges.
        /// </summary>
        public void FillCorners(List<PolyCorner> corners)
        {
            corners.AddRange(_points.Select(p => new PolyCorner(new Vector3(p, 0))));
        }
    }
}
