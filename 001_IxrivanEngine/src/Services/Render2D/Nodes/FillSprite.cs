/*
 * Fills the parent's world box with a texture, or with the white texture when none is set,
 * stretched to the parent's width and height. Before drawing, it sets up the context's shared
 * effect with the scene projection and applies the effect's first pass.
 */
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Render2D.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class FillSprite : RenderNode2D
    {
        Color _color = Color.White;
        float _alpha = 1;
        Texture2D _texture;

        public FillSprite() { }

        public Texture2D Texture
        {
            // The node's own size follows the texture, and is 1 by 1 without one; drawing ignores
            // it and uses the parent's box.
            set { _texture = value; UpdateBounding(); }
        }

        public float Alpha
        {
            set { _alpha = value; }
        }

        public Color Color
        {
            set { _color = value; }
        }

        protected override void UpdateBounding()
        {
            if (_texture != null)
                UpdateBoundingBase(_texture.Width, _texture.Height);
            else
                UpdateBoundingBase(1, 1);
        }

        protected internal override void Render(RenderContext renderContext)
        {
            // The effect comes from the render context and is shared, so these settings stay on it
            // after this node.
            BasicRenderScene2D.GetProjection(renderContext.GraphicsDevice, out var projection);

            renderContext.RenderEffect.World = Matrix.Identity;
            renderContext.RenderEffect.Projection = projection;
            renderContext.RenderEffect.VertexColorEnabled = false;
            renderContext.RenderEffect.TextureEnabled = false;
            renderContext.RenderEffect.Texture = AGame.TextureWhitePixel;
            renderContext.RenderEffect.CurrentTechnique.Passes[0].Apply();

            var w = renderContext.GraphicsDevice.PresentationParameters.BackBufferWidth;
            var h = renderContext.GraphicsDevice.PresentationParameters.BackBufferHeight;
            // Without a texture, both the source rectangle and the divisor are the back-buffer
            // size. A 64×32 texture under a 640×480 parent is scaled by 10 and 15. Parent is
            // dereferenced, so the node needs a parent.
            var size = _texture != null ? new Vector2(_texture.Width, _texture.Height) : new Vector2(w, h);
            // The scale stretches that rectangle over the parent's width and height.
            renderContext.SpriteBatch.Draw(_texture ?? AGame.TextureWhitePixel, Parent.WorldBounds.MinPoint, new Rectangle(0, 0, (int)size.X, (int)size.Y), _color * _alpha, 0, Vector2.Zero, new Vector2(Parent.WorldBounds.Width, Parent.WorldBounds.Height) / size, SpriteEffects.None, 0);
        }
    }
}
