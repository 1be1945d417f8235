/*
 * Internal render phases; None is the zero value.
 */
namespace Ixrivan.Engine.Services.Render2D
{
    internal enum RenderPhase
    {
        None,
        Sprite,
        Custom,
    }
}
