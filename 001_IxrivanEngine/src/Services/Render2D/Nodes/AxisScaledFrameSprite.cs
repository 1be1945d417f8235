namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    using Gui;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// A frame sprite scaled per axis through ScaleAxis. It overrides how the local matrix and
    /// world parameters are rebuilt.
    /// </summary>
    public class AxisScaledFrameSprite : FrameSprite
    {
        /// <summary>
        /// Static, so all instances share one value.
        /// </summary>
        static int _j = 0;

        public AxisScaledFrameSprite()
        {
        }

        public Vector2 ScaleAxis { set { } }

        protected override void RebuildLocalMatrix()
        {
        }

        protected override void RecalcWorldParameters()
        {
        }
        protected internal override void Render(RenderContext renderContext)
        {
        }
    }
}
