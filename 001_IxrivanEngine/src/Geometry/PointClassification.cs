/*
 * Three values naming a point as In, Out or On.
 */
namespace Ixrivan.Engine.Geometry
{
    public enum PointClassification
    {
        In,
        Out,
        On
    }
}
