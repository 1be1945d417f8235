using System;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Render2D.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ParkingMania.Tests
{
    public class RenderTests
    {
        private readonly TestGame _testGame = new TestGame();

        /// <summary>
        /// A 30x30 image whose 10 pixel corners are red, edges green and centre blue.
        /// </summary>
        private Texture2D _NinePatchTexture()
        {
            var pixels = new Color[30 * 30];
            for (var y = 0; y < 30; y++)
                for (var x = 0; x < 30; x++)
                {
                    var edges = (x < 10 || x >= 20 ? 1 : 0) + (y < 10 || y >= 20 ? 1 : 0);
                    pixels[y * 30 + x] = edges == 2 ? Color.Red : edges == 1 ? Color.Lime : Color.Blue;
                }
            var texture = new Texture2D(_testGame.Game.GraphicsDevice, 30, 30);
            texture.SetData(pixels);
            return texture;
        }

        [Fact]
        public void SlicedSpriteKeepsItsCornersAtTheirSize()
        {
            var device = _testGame.Game.GraphicsDevice;
            var scene = new BasicRenderScene2D("sliced", device);
            scene.Camera.LocalBounds = new BoundingBox2D(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
            var sprite = new SlicedSprite(new AtlasImage(_NinePatchTexture()), new Vector2(200, 100), 10);
            sprite.Position = new Vector2(20, 20);
            scene.RTree.Insert(sprite);

            Color[] pixels;
            using (var target = new RenderTarget2D(device, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                scene.Render();
                device.SetRenderTarget(null);
                pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
            }
            Func<int, int, Color> at = (x, y) => pixels[y * device.PresentationParameters.BackBufferWidth + x];

            // Corners stay 10 pixels square at each end of the 200x100 box.
            Assert.Equal(Color.Red, at(22, 22));
            Assert.Equal(Color.Red, at(217, 117));
            Assert.Equal(Color.Lime, at(40, 22));
            Assert.Equal(Color.Lime, at(22, 40));
            Assert.Equal(Color.Blue, at(120, 70));
            Assert.Equal(Color.Black, at(222, 122));
        }
    }
}
