/*
 * A named 2D scene with a camera node, a settable Order, and a Render call.
 */
namespace Ixrivan.Engine.Services.Render2D.Scenes
{
    public interface IRenderScene2D
    {
        string Name { get; }

        RenderNode2D Camera { get; }

        int Order { get; set; }

        void Render();
    }
}
