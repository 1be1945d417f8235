/*
 * Draws the whole atlas frame at the node's world corner, unrotated and always flipped vertically.
 * Its scale comes from the back buffer, the camera's box and the platform screen size, not from
 * the node's bounds.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class FrameSpriteIgnoredCamera : FrameSprite
    {
        public FrameSpriteIgnoredCamera(AtlasImage atlasImage)
        {
            Image = atlasImage;
        }

        protected internal override void Render(RenderContext renderContext)
        {
            var cameraWorldBounds = renderContext.CameraFrustum;
            var presentationParameters = renderContext.GraphicsDevice.PresentationParameters;

            // Back-buffer pixels per camera world unit: a 1280-pixel buffer over a camera 640 wide
            // gives 2.
            var scaleX = presentationParameters.BackBufferWidth / cameraWorldBounds.Width;
            var scaleY = presentationParameters.BackBufferHeight / cameraWorldBounds.Height;
            // The scale also includes 2 / screen size from PlatformPreferences.
            var projectionScaleX = 2f / PlatformPreferences.ScreenWidth * scaleX;
            var projectionScaleY = 2f / PlatformPreferences.ScreenHeight * scaleY;

            renderContext.SpriteBatch.Draw(_atlasImage.Texture, new Vector2(WorldBounds.MinX, WorldBounds.MinY), _atlasImage.Rectangle, _color * _alpha, 0f, Vector2.Zero, new Vector2(projectionScaleX, projectionScaleY), SpriteEffects.FlipVertically, 0f);
        }
    }
}
