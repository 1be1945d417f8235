/*
 * Draws a solid rectangle in one colour by stretching the shared white texture,
 * AGame.TextureWhitePixel, over the node's world box. Clone returns a copy with no parent.
 */
using Ixrivan.Engine.Geometry;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class ColorSprite : RenderNode2D
    {
        Color _color = Color.White;
        float _alpha = 1f;
        private int _lineThickness;

        public ColorSprite() { }
        public ColorSprite(Color color) => _color = color;
        public ColorSprite(Color color, int lineThickness)
        {
            _color = color;
            _lineThickness = lineThickness;
        }

        public Texture2D Texture
        {
            get { return AGame.TextureWhitePixel; }
        }

        public BlendState BlendState { set { } }
        public float Alpha { set { _alpha = value; } }
        public Color Color { set { _color = value; } }
        /// <summary>
        /// Centres the box on the node's origin: Size (40, 20) gives the box from (-20, -10) to
        /// (20, 10).
        /// </summary>
        public Vector2 Size { set { LocalBounds = new BoundingBox2D(-value.X * 0.5f, -value.Y * 0.5f, value.X * 0.5f, value.Y * 0.5f); } }

        /// <summary>
        /// A sprite of the same colour, alpha and box.
        /// </summary>
        public ColorSprite Clone()
        {
            var bounds = LocalBounds;
            return new ColorSprite(_color, _lineThickness)
            {
                _alpha = _alpha,
                LocalBounds = new BoundingBox2D(bounds.MinX, bounds.MinY, bounds.MaxX, bounds.MaxY),
            };
        }

        protected override void UpdateBounding()
        {
            // The natural size is the texture's own width and height.
            UpdateBoundingBase(Texture.Width, Texture.Height);
        }

        protected internal override void Render(RenderContext renderContext)
        {
            var texture = Texture;
            // Stretches the texture to the box: a texture w wide drawn over a 40-wide box is
            // scaled by 40 / w.
            var scale = new Vector2(WorldBounds.Width / texture.Width, WorldBounds.Height / texture.Height);
            // Channels are mapped to 0..1 and only the alpha is multiplied by _alpha, where the
            // other sprites use _color * _alpha, which scales every channel.
            var tint = new Vector4(_color.R / 255f, _color.G / 255f, _color.B / 255f, (_color.A / 255f) * _alpha);
            renderContext.SpriteBatch.Draw(texture, new Vector2(WorldBounds.MinX, WorldBounds.MinY), null, new Color(tint), 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }
    }
}
