namespace Ixrivan.Engine.Services.Render2D
{
    /// <summary>
    /// Which parent transform parts a node inherits.
    /// </summary>
    public enum TransformInheritance
    {
        All,
        PositionOnly,
        RotScaleOnly,
        PositionAndLocalRotScale,
    }
}
