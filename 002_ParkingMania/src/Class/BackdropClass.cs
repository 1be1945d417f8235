/*
 * Builds one bunch at the centre of the level bounds and gives it a sprite as wide and high as the
 * bounds on the backdrop layer; nothing is returned.
 */
using Ixrivan.Engine.Components;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Services.Data;

namespace ParkingMania.Class
{
    /// <summary>
    /// Makes the backdrop of a level: its texture over the level's bounds, darker at night.
    /// </summary>
    public class BackdropClass
    {
        private BackdropClass()
        {
        }

        public static void Create(Space space, LevelContent levelData)
        {
            var bounds = levelData.Bounds;
            var backdrop = space.CreateBunch("backdrop", new Vector2(bounds.Center.X, bounds.Center.Y));
            // A null or empty texture name hands AddSprite a null image rather than loading one.
            var image = string.IsNullOrEmpty(levelData.BackdropTexture) ? null : Space.LoadImage(levelData.BackdropTexture, Rectangle.Empty);
            var sprite = space.AddSprite(backdrop, image, new Vector2(bounds.Width, bounds.Height), LevelLayer.Backdrop, 0);
            if (levelData.IsNightLevel)
                sprite.Color = new Color(90, 90, 140);
        }
    }
}
