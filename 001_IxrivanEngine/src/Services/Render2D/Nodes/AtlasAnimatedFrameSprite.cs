using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Render2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Shows one image at a time from a list of atlas frames. Flip, tint and alpha settings are
    /// stored for rendering.
    /// </summary>
    public class AtlasAnimatedFrameSprite : RenderNode2D
    {
        private SpriteEffects _spriteEffects;
        private Color _color;
        private float _alpha;

        /// <summary>
        /// Only the reference is readonly. Frames can still be added or removed in place.
        /// </summary>
        private readonly List<AtlasImage> _frames;
        private int _animationFrame;

        public AtlasAnimatedFrameSprite()
        {
        }

        public int AnimationFrame { set { } }
        public int FrameCount { get { return 0; } }
        public AtlasImage CurrentFrame { get { return null; } }

        public bool FlipHorizontally { set { } }
        public bool FlipVertically { set { } }

        public float Alpha { set { } }
        public Color Color { set { } }

        protected override void UpdateBounding()
        {
        }

        protected internal override void Render(RenderContext renderContext)
        {
        }
    }
}
