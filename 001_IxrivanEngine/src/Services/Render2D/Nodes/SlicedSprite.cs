using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Frame sprite whose size is set directly with Size. Its width and height report the world
    /// bounds.
    /// </summary>
    public class SlicedSprite : FrameSprite
    {
        private int _offset;

        public SlicedSprite() { }

        public SlicedSprite(AtlasImage atlasImage, Vector2 size, int offset)
            : base(atlasImage)
        {
            Size = size;
            Offset = offset;
        }

        public Vector2 Size
        {
            // Bounds start at the local origin, not centred.
            set { LocalBounds = new BoundingBox2D(0, 0, value.X, value.Y); }
        }

        public int Offset
        {
            set { _offset = value; _RecalculateRectangles(); }
        }

        public override float Width
        {
            get { return WorldBounds.Width; }
        }

        public override float Height
        {
            get { return WorldBounds.Height; }
        }

        protected internal override void Render(RenderContext renderContext)
        {
            base.Render(renderContext);
        }

        public override AtlasImage Image
        {
            set
            {
                base.Image = value;
                _RecalculateRectangles();
            }
        }

        /// <summary>
        /// Toggling IsRenderable off and back on leaves it true. It does not compute any slice
        /// rectangles.
        /// </summary>
        void _RecalculateRectangles()
        {
            IsRenderable = false;
            IsRenderable = true;
        }

        protected override void UpdateBounding()
        {
            // Uses zero size when there is no image, unlike FrameSprite, which throws.
            UpdateBoundingBase(_atlasImage != null ? _atlasImage.FrameRect.Width : 0, _atlasImage != null ? _atlasImage.FrameRect.Height : 0);
        }
    }
}
