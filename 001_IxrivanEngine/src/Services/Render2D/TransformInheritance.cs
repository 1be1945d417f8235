using System;

namespace Ixrivan.Engine.Services.Render2D
{
    /// <summary>
    /// Which parent transform parts a node inherits.
    /// A set of the TRANSLATION, ROTATION, SCALE and DEPTH flags, which the named modes combine.
    /// </summary>
    [Flags]
    public enum TransformInheritance
    {
        TRANSLATION = 1,
        ROTATION = 2,
        SCALE = 4,
        DEPTH = 8,
        ALL = TRANSLATION | ROTATION | SCALE | DEPTH,
        All = ALL,
        PositionOnly = TRANSLATION,
        RotScaleOnly = ROTATION | SCALE,
        PositionAndLocalRotScale = TRANSLATION | DEPTH,
    }
}
