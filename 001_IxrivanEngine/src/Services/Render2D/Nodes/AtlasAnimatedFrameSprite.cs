/*
 * A render node that draws one frame of a list of atlas images, picked by AnimationFrame, with its
 * own tint, alpha and flips. Setting AnimationFrame wraps the index into range and refits the
 * bounds to that frame's pixel size; Render then stretches the frame to fill the node's world
 * bounds.
 */
using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Render2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class AtlasAnimatedFrameSprite : RenderNode2D
    {
        private SpriteEffects _spriteEffects;
        private Color _color;
        private float _alpha;

        private readonly List<AtlasImage> _frames;
        private int _animationFrame;

        public AtlasAnimatedFrameSprite()
        {
            _frames = new List<AtlasImage>();
            _color = Color.White;
            _alpha = 1f;
        }

        /// <summary>
        /// The frames in their order; the list may be changed in place.
        /// </summary>
        public IList<AtlasImage> Frames { get { return _frames; } }

        public int AnimationFrame
        {
            set
            {
                // The double modulo wraps negatives too: with 4 frames, -1 gives (-1 % 4 + 4) % 4
                // = 3 and 9 gives 1; an empty list gives 0.
                _animationFrame = _frames.Count == 0 ? 0 : (value % _frames.Count + _frames.Count) % _frames.Count;
                UpdateBounding();
            }
        }
        public int FrameCount { get { return _frames.Count; } }
        public AtlasImage CurrentFrame { get { return _frames.Count == 0 ? null : _frames[_animationFrame]; } }

        public bool FlipHorizontally { set { _spriteEffects = value ? _spriteEffects | SpriteEffects.FlipHorizontally : _spriteEffects & ~SpriteEffects.FlipHorizontally; } }
        public bool FlipVertically { set { _spriteEffects = value ? _spriteEffects | SpriteEffects.FlipVertically : _spriteEffects & ~SpriteEffects.FlipVertically; } }

        public float Alpha { set { _alpha = value; } }
        public Color Color { set { _color = value; } }

        /// <summary>
        /// The bounds take the pixel size of the frame shown.
        /// </summary>
        protected override void UpdateBounding()
        {
            var frame = CurrentFrame;
            // With no frames the bounds are left as they were.
            if (frame != null)
                UpdateBoundingBase(frame.Rectangle.Width, frame.Rectangle.Height);
        }

        protected internal override void Render(RenderContext renderContext)
        {
            var frame = CurrentFrame;
            if (frame == null)
                return;
            // The scale maps the frame's pixel rectangle onto the world box: a 32×16 frame in a
            // 64×64 box draws at (2, 4); the origin is zero, so rotation turns about the top-left
            // corner.
            var scale = new Vector2(WorldBounds.Width / frame.Rectangle.Width, WorldBounds.Height / frame.Rectangle.Height);
            renderContext.SpriteBatch.Draw(frame.Texture, WorldBounds.MinPoint, frame.Rectangle, _color * _alpha, WorldRotation, Vector2.Zero, scale, _spriteEffects, 0f);
        }
    }
}
