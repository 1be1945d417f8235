using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Draws one frame of an atlas, stretched to the node's world bounds.
    /// </summary>
    public class FrameSprite : RenderNode2D
    {
        protected SpriteEffects _spriteEffects = SpriteEffects.None;
        protected Color _color = Color.White;
        protected float _alpha = 1f;
        protected AtlasImage _atlasImage;

        public FrameSprite() { }

        public FrameSprite(AtlasImage atlasImage)
        {
            Image = atlasImage;
        }

        /// <summary>
        /// Any value set here is ignored.
        /// </summary>
        public BlendState BlendState { set { } }
        public virtual AtlasImage Image
        {
            set
            {
                _atlasImage = value;
                // Throws on null. The bounds take the frame's pixel size.
                UpdateBoundingBase(_atlasImage.Rectangle.Width, _atlasImage.Rectangle.Height);
            }
        }

        public Texture2D Texture
        {
            get { return _atlasImage.Texture; }
        }

        /// <summary>
        /// Each flip setter turns its own axis on or off, so both flips can be on together.
        /// </summary>
        public bool FlipHorizontally { set { _spriteEffects = value ? _spriteEffects | SpriteEffects.FlipHorizontally : _spriteEffects & ~SpriteEffects.FlipHorizontally; } }
        public bool FlipVertically { set { _spriteEffects = value ? _spriteEffects | SpriteEffects.FlipVertically : _spriteEffects & ~SpriteEffects.FlipVertically; } }
        public float Alpha { set { _alpha = value; } }
        public Color Color { set { _color = value; } }

        /// <summary>
        /// True while the sprite is flipped on both axes.
        /// </summary>
        public bool IsFlippedXY { get { return _spriteEffects == (SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically); } }

        /// <summary>
        /// Draws the frame at its own size over and over across the bounds, row by row, instead
        /// of stretching it; the last column and row are cut at the bounds. Not rotated.
        /// </summary>
        public bool Repeat { get; set; }

        /// <summary>
        /// Throws if no image has been set.
        /// </summary>
        protected override void UpdateBounding()
        {
            UpdateBoundingBase(_atlasImage.Rectangle.Width, _atlasImage.Rectangle.Height);
        }

        protected internal override void Render(RenderContext renderContext)
        {
            if (_atlasImage == null)
                return;

            if (Repeat)
            {
                var frame = _atlasImage.Rectangle;
                var bounds = WorldBounds;
                for (var y = bounds.MinY; y < bounds.MaxY; y += frame.Height)
                    for (var x = bounds.MinX; x < bounds.MaxX; x += frame.Width)
                        renderContext.SpriteBatch.Draw(_atlasImage.Texture, new Vector2(x, y),
                            new Rectangle(frame.X, frame.Y, (int)System.Math.Min(frame.Width, bounds.MaxX - x), (int)System.Math.Min(frame.Height, bounds.MaxY - y)),
                            _color * _alpha, 0f, Vector2.Zero, 1f, _spriteEffects, 0f);
                return;
            }

            // The frame is stretched to the world bounds. Rotation is applied around the top-left
            // corner, because the origin is zero.
            var scale = new Vector2(WorldBounds.Width / _atlasImage.Rectangle.Width, WorldBounds.Height / _atlasImage.Rectangle.Height);
            renderContext.SpriteBatch.Draw(_atlasImage.Texture, new Vector2(WorldBounds.MinX, WorldBounds.MinY), _atlasImage.Rectangle, _color * _alpha, WorldRotation, Vector2.Zero, scale, _spriteEffects, 0f);
        }
    }
}
