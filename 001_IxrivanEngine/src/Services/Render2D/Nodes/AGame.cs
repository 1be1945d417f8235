using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    /// <summary>
    /// Graphics shared by the nodes of the running game.
    /// </summary>
    public static class AGame
    {
        private static Texture2D s_textureWhitePixel;

        /// <summary>
        /// One white pixel, made on the game's graphics device at the first use; nodes stretch and
        /// tint it to fill boxes.
        /// </summary>
        public static Texture2D TextureWhitePixel
        {
            get
            {
                if (s_textureWhitePixel == null || s_textureWhitePixel.IsDisposed || s_textureWhitePixel.GraphicsDevice != GE.Game.GraphicsDevice)
                {
                    s_textureWhitePixel = new Texture2D(GE.Game.GraphicsDevice, 1, 1);
                    s_textureWhitePixel.SetData(new[] { Color.White });
                }
                return s_textureWhitePixel;
            }
        }
    }
}
