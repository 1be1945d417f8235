using System;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Geometry
{
    /// <summary>
    /// Plane geometry helpers.
    /// </summary>
    public static class GeomUtils
    {
        /// <summary>
        /// Signed angle in radians that turns from the direction of a to the direction of b,
        /// counter-clockwise positive, in (-pi, pi].
        /// </summary>
        public static float GetAngleBetween(Vector2 a, Vector2 b)
        {
            return (float)Math.Atan2(a.X * b.Y - a.Y * b.X, a.X * b.X + a.Y * b.Y);
        }
    }
}
