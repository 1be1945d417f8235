namespace Ixrivan.Engine.Geometry
{
    /// <summary>
    /// Tolerances of the geometry code.
    /// </summary>
    public static class PRIMITIVES
    {
        /// <summary>
        /// Values closer than this count as equal.
        /// </summary>
        public const float EPSILON = 1e-5f;
    }
}
