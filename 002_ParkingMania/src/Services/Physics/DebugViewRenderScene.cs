/*
 * A render scene that draws nothing. It meets IRenderScene2D with a fixed name, a settable order
 * and its own camera node, and its Render is empty. The world and graphics device passed in are
 * not kept.
 */
using Ixrivan.Engine.Services.Render2D.Scenes;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services;
using FarseerPhysics.Dynamics;

using Color = Microsoft.Xna.Framework.Color;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Common;

using Vector2 = Microsoft.Xna.Framework.Vector2;
using FarseerPhysics.Collision.Shapes;

namespace ParkingMania.Services
{
    public class DebugViewRenderScene : IRenderScene2D
    {
        private Matrix _projection;

        public DebugViewRenderScene(World world, GraphicsDevice graphicsDevice)
        {
            Camera = new RenderNode2D();
        }

        #region ********************* IDispose Implementation *********************

        public void Dispose()
        {
            // Disposing the scene disposes the camera node it made.
            Camera.Dispose();
        }
        #endregion

        #region ********************* IRenderScene2D Declaration *********************

        public string Name
        {
            get { return "PhysicsRenderManagerScene"; }
        }

        public RenderNode2D Camera { get; private set; }

        public int Order { get; set; }

        public void Render()
        {
        }
        #endregion
    }
}
