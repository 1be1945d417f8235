/*
 * Draws a string in a SpriteFont at the node's world corner, in colour times alpha and with the
 * chosen flips. Setting Text or Font resizes the node to the measured string once both are set;
 * until then the bounds are left alone.
 */
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Tools;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class TextSprite : RenderNode2D
    {
        private SpriteEffects _spriteEffects = SpriteEffects.None;
        private Color _color = Color.White;

        private float _alpha = 1;
        /// <summary>
        /// Null until set, and Render draws nothing while it is null.
        /// </summary>
        private string _text;
        private SpriteFont _font;
        
        public TextSprite() { }

        /// <summary>
        /// Position, Width, Height should be defined first, and after set text.
        /// </summary>
        public string Text
        {
            set
            {
                _text = value;
                // The measured size replaces any width and height set earlier, while the position
                // stays.
                UpdateBounding();
            }
        }

        public SpriteFont Font
        {
            set
            {
                _font = value;
                UpdateBounding();
            }
        }

        /// <summary>
        /// Each flip setter turns its own axis on or off, so both flips can be on together.
        /// </summary>
        public bool FlipHorizontally { set { _spriteEffects = value ? _spriteEffects | SpriteEffects.FlipHorizontally : _spriteEffects & ~SpriteEffects.FlipHorizontally; } }
        public bool FlipVertically { set { _spriteEffects = value ? _spriteEffects | SpriteEffects.FlipVertically : _spriteEffects & ~SpriteEffects.FlipVertically; } }
        public float Alpha { set { _alpha = value; } }
        public Color Color { set { _color = value; } }

        protected override void UpdateBounding()
        {
            if (_text != null && _font != null)
            {
                // MeasureString returns the size of the whole string, including every line of text
                // that contains newlines.
                var measure = _font.MeasureString(_text);

                UpdateBoundingBase(measure.X, measure.Y);
            }
        }

        protected internal override void Render(RenderContext renderContext)
        {
            if (_text == null) return;
            // Drawn at scale 1, so the node's size never stretches the text.
            renderContext.SpriteBatch.DrawString(_font, _text, WorldBounds.MinPoint, _color * _alpha, 0, Vector2.Zero, 1f, _spriteEffects, 0);
        }
    }
}
