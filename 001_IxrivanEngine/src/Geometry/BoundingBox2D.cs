using System;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Geometry
{
    /// <summary>
    /// Axis-aligned box given by its minimum and maximum corners. It is a class, so a box handed
    /// out is shared with its owner.
    /// </summary>
    public class BoundingBox2D
    {
        public BoundingBox2D(float minX, float minY, float maxX, float maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public float MinX { get; set; }
        public float MinY { get; set; }
        public float MaxX { get; set; }
        public float MaxY { get; set; }

        public float Width { get { return MaxX - MinX; } }
        public float Height { get { return MaxY - MinY; } }
        public Vector2 MinPoint { get { return new Vector2(MinX, MinY); } }

        /// <summary>
        /// Places the box from X, Y (the minimum corner) and Z, W (the width and height).
        /// </summary>
        public void Set(Vector4 positionAndSize)
        {
            MinX = positionAndSize.X;
            MinY = positionAndSize.Y;
            MaxX = positionAndSize.X + positionAndSize.Z;
            MaxY = positionAndSize.Y + positionAndSize.W;
        }

        /// <summary>
        /// Boxes that only touch at an edge overlap too.
        /// </summary>
        public bool Intersects(BoundingBox2D other)
        {
            return MinX <= other.MaxX && other.MinX <= MaxX && MinY <= other.MaxY && other.MinY <= MaxY;
        }

        public bool Contains(Vector2 point)
        {
            return point.X >= MinX && point.X <= MaxX && point.Y >= MinY && point.Y <= MaxY;
        }

        /// <summary>
        /// The smallest box holding both boxes.
        /// </summary>
        public static BoundingBox2D Union(BoundingBox2D a, BoundingBox2D b)
        {
            return new BoundingBox2D(Math.Min(a.MinX, b.MinX), Math.Min(a.MinY, b.MinY), Math.Max(a.MaxX, b.MaxX), Math.Max(a.MaxY, b.MaxY));
        }

        public float Area { get { return Width * Height; } }
    }
}
