using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Frame sprite whose size is set directly with Size. Its width and height report the world
    /// bounds.
    /// It is drawn in nine slices: the corners, Offset pixels square, keep their size, the edges
    /// stretch along their side and the centre both ways.
    /// </summary>
    public class SlicedSprite : FrameSprite
    {
        private int _offset;
        private Vector2 _anchorPoint;
        /// <summary>
        /// Source rectangles of the slices, row by row from the top left; the edge and centre
        /// slices are empty while the offset leaves no room for them.
        /// </summary>
        private readonly Rectangle[] _sourceRectangles = new Rectangle[9];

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

        /// <summary>
        /// Aligns the sprite inside its parent's box: the point at this fraction of the sprite's
        /// size is drawn at the same fraction of the parent's size, so (0, 0.5) is left and
        /// centred and (1, 1) is bottom right.
        /// </summary>
        public Vector2 AnchorPoint
        {
            set { _anchorPoint = value; }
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
            if (_atlasImage == null)
                return;
            var bounds = WorldBounds;
            var origin = new Vector2(bounds.MinX, bounds.MinY);
            if (Parent != null)
                origin += _anchorPoint * (new Vector2(Parent.WorldBounds.Width, Parent.WorldBounds.Height) - new Vector2(bounds.Width, bounds.Height));
            // Corners keep the offset, unless the sprite is smaller than two of them.
            var cornerX = System.Math.Min(_offset, bounds.Width / 2);
            var cornerY = System.Math.Min(_offset, bounds.Height / 2);
            var columns = new[] { origin.X, origin.X + cornerX, origin.X + bounds.Width - cornerX, origin.X + bounds.Width };
            var rows = new[] { origin.Y, origin.Y + cornerY, origin.Y + bounds.Height - cornerY, origin.Y + bounds.Height };
            for (var i = 0; i < 9; i++)
            {
                var source = _sourceRectangles[i];
                var width = columns[i % 3 + 1] - columns[i % 3];
                var height = rows[i / 3 + 1] - rows[i / 3];
                if (source.Width == 0 || source.Height == 0 || width <= 0 || height <= 0)
                    continue;
                var scale = new Vector2(width / source.Width, height / source.Height);
                renderContext.SpriteBatch.Draw(_atlasImage.Texture, new Vector2(columns[i % 3], rows[i / 3]), source, _color * _alpha, 0f, Vector2.Zero, scale, _spriteEffects, 0f);
            }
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
        /// Cuts the image's frame into the nine source rectangles. The sprite is not renderable
        /// while it is being cut, and is again once it has an image.
        /// </summary>
        void _RecalculateRectangles()
        {
            IsRenderable = false;
            if (_atlasImage != null)
            {
                var frame = _atlasImage.Rectangle;
                var offsetX = System.Math.Min(_offset, frame.Width / 2);
                var offsetY = System.Math.Min(_offset, frame.Height / 2);
                var columns = new[] { frame.X, frame.X + offsetX, frame.Right - offsetX, frame.Right };
                var rows = new[] { frame.Y, frame.Y + offsetY, frame.Bottom - offsetY, frame.Bottom };
                for (var i = 0; i < 9; i++)
                    _sourceRectangles[i] = new Rectangle(columns[i % 3], rows[i / 3], columns[i % 3 + 1] - columns[i % 3], rows[i / 3 + 1] - rows[i / 3]);
            }
            IsRenderable = true;
        }

        protected override void UpdateBounding()
        {
            // Uses zero size when there is no image, unlike FrameSprite, which throws.
            UpdateBoundingBase(_atlasImage != null ? _atlasImage.Rectangle.Width : 0, _atlasImage != null ? _atlasImage.Rectangle.Height : 0);
        }
    }
}
