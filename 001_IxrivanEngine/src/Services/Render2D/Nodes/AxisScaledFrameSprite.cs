/*
 * A frame sprite with a per-axis scale. Setting ScaleAxis marks the scale changed and invalidates
 * the world matrix; after the base pass, RecalcWorldParameters takes the bounds from WorldBounds
 * and moves their maximum corner by that scale from the fixed minimum corner.
 */
namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    using Gui;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class AxisScaledFrameSprite : FrameSprite
    {
        static int _j = 0;

        private Vector2 _scaleAxis = Vector2.One;

        public AxisScaledFrameSprite()
        {
        }

        public Vector2 ScaleAxis { set { _scaleAxis = value; _scaleChanged = true; _InvalidateWorldMatrix(false, false); } }

        protected override void RebuildLocalMatrix()
        {
            base.RebuildLocalMatrix();
        }

        /// <summary>
        /// The world box keeps its minimum corner and grows by the axis scale.
        /// </summary>
        protected override void RecalcWorldParameters()
        {
            base.RecalcWorldParameters();
            var bounds = WorldBounds;
            // With MinX 10, Width 20 and ScaleAxis.X 1.5, MaxX is set to 10 + 20 × 1.5 = 40.
            bounds.MaxX = bounds.MinX + bounds.Width * _scaleAxis.X;
            bounds.MaxY = bounds.MinY + bounds.Height * _scaleAxis.Y;
        }
        protected internal override void Render(RenderContext renderContext)
        {
            base.Render(renderContext);
        }
    }
}
