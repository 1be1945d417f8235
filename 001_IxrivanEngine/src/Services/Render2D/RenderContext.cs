/*
 * Carries the scene's camera box, sprite batch, device and shared effect to each node's Render;
 * only this assembly can set them, and the scene fills them in before drawing.
 */
using Ixrivan.Engine.Geometry;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Render2D
{
    public class RenderContext
    {
        public RenderContext()
        {
        }
        public BoundingBox2D CameraFrustum { internal set; get; }

        public SpriteBatch SpriteBatch { internal set; get; }

        public GraphicsDevice GraphicsDevice { internal set; get; }

        public BasicEffect RenderEffect { internal set; get; }
    }
}
