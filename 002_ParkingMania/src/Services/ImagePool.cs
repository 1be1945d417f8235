using System;
using CoreGraphics;
using Microsoft.Xna.Framework.Graphics;
using UIKit;

namespace ParkingMania.Services
{
    /// <summary>
    /// Makes XNA textures of the platform's images. The one-time cache keeps none of them: each
    /// texture belongs to the image made of it.
    /// </summary>
    public class ImagePool
    {
        public static ImagePool OneTimeCache { get; } = new ImagePool();

        public Texture2D GetXnaTexture(Func<GraphicsDevice, CGImage> getImage)
        {
            var device = ParkingManiaGame.Instance.GraphicsDevice;
            using (var png = UIImage.FromImage(getImage(device)).AsPNG().AsStream())
                return Texture2D.FromStream(device, png);
        }
    }
}
