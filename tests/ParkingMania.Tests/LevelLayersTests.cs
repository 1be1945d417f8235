/*
 * Checks the draw order LevelLayers gives by rendering a scene off screen and reading back pixels
 * where two coloured squares overlap; the colour found there is the one drawn last. Disposing the
 * layers is then checked to take every node out of the scene.
 */
using System;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Render2D.Scenes;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Services.Data;
using Xunit;

namespace ParkingMania.Tests
{
    public class LevelLayersTests
    {
        private readonly TestGame _testGame = new TestGame();

        /// <summary>
        /// Renders into a target the size of the back buffer, cleared to black, and returns its
        /// pixels row by row, so point x, y is at index y * width + x. The default target is
        /// restored before the pixels are read.
        /// </summary>
        private Color[] _Render(BasicRenderScene2D scene)
        {
            var device = _testGame.Game.GraphicsDevice;
            using (var target = new RenderTarget2D(device, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                scene.Render();
                device.SetRenderTarget(null);
                var pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
                return pixels;
            }
        }

        /// <summary>
        /// A 50 by 50 square starting at x, 10. At x = 10 it covers 10 to 60 and at x = 100 it
        /// covers 100 to 150, so the points 30, 30 and 120, 30 each lie in two squares.
        /// </summary>
        private static ColorSprite _Square(Color color, float x)
        {
            return new ColorSprite(color) { LocalBounds = new BoundingBox2D(x, 10, x + 50, 60) };
        }

        [Fact]
        public void NodesDrawByLayerThenInTheOrderAddedWhetherInTheRTreeOrNot()
        {
            var device = _testGame.Game.GraphicsDevice;
            var scene = new BasicRenderScene2D("level", device);
            scene.Camera.LocalBounds = new BoundingBox2D(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
            var width = device.PresentationParameters.BackBufferWidth;
            // IsUsingRTree is static, so it is reset in finally to leave the other tests
            // unaffected.
            LevelLayers.IsUsingRTree = true;
            try
            {
                var layers = new LevelLayers(scene);
                // At 30, 30 the red Main square, though added first, must show over the blue
                // Background one. At 120, 30 both squares are Foreground, so the yellow one, added
                // after the lime one, must show.
                layers.AddDynamic(_Square(Color.Red, 10), LevelLayer.Main);
                layers.AddStatic(_Square(Color.Blue, 10), LevelLayer.Background, false);
                layers.AddStatic(_Square(Color.Lime, 100), LevelLayer.Foreground, false);
                layers.AddDynamic(_Square(Color.Yellow, 100), LevelLayer.Foreground);

                var pixels = _Render(scene);
                Assert.Equal(Color.Red, pixels[30 * width + 30]);
                Assert.Equal(Color.Yellow, pixels[30 * width + 120]);

                layers.Dispose();
                pixels = _Render(scene);
                Assert.Equal(Color.Black, pixels[30 * width + 30]);
                Assert.Equal(Color.Black, pixels[30 * width + 120]);
            }
            finally
            {
                LevelLayers.IsUsingRTree = false;
            }
        }
    }
}
