/*
 * Renders into an off-screen target and reads the pixels back to check sliced sprites and fill
 * sprites. It also checks, without drawing, how render nodes take their world place, turn and
 * depth from their parents. The TestGame field gives each test a graphics device.
 */
using System;
using Ixrivan.Engine.Geometry;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Render2D;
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
                    // Counts on how many axes the pixel falls within the 10-pixel border: 2 means
                    // a corner, 1 an edge and 0 the centre. For example, (5,15) counts 1 + 0 = 1
                    // and is Lime.
                    var edges = (x < 10 || x >= 20 ? 1 : 0) + (y < 10 || y >= 20 ? 1 : 0);
                    pixels[y * 30 + x] = edges == 2 ? Color.Red : edges == 1 ? Color.Lime : Color.Blue;
                }
            var texture = new Texture2D(_testGame.Game.GraphicsDevice, 30, 30);
            texture.SetData(pixels);
            return texture;
        }

        [Fact]
        public void SlicedSpriteKeepsItsCornersAtTheirSizeAndFillSpriteFillsItsParent()
        {
            var device = _testGame.Game.GraphicsDevice;
            var scene = new BasicRenderScene2D("sliced", device);
            // The camera covers the back buffer at one unit per pixel, so world positions are
            // pixel positions.
            scene.Camera.LocalBounds = new BoundingBox2D(0, 0, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight);
            // A 200x100 sprite with a 10-unit border, cut from the 30x30 image and placed at
            // 20,20, so it covers 20,20 to 220,120.
            var sprite = new SlicedSprite(new AtlasImage(_NinePatchTexture()), new Vector2(200, 100), 10);
            sprite.Position = new Vector2(20, 20);
            scene.RTree.Insert(sprite);
            // The box is at 300,20 - 400,70 in the world, off the screen by its local bounds.
            var holder = new RenderNode2D(new BoundingBox2D(600, 300, 600, 300));
            var box = new RenderNode2D(new BoundingBox2D(-300, -280, -200, -230)) { Parent = holder };
            // The fill sprite fills the box's whole area, so red marks exactly where the box
            // lands.
            new FillSprite { Color = Color.Red, Parent = box };
            scene.RTree.Insert(box);

            Color[] pixels;
            using (var target = new RenderTarget2D(device, device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight))
            {
                device.SetRenderTarget(target);
                // The target is cleared to black first, so any pixel nothing drew on reads as
                // black.
                device.Clear(Color.Black);
                scene.Render();
                device.SetRenderTarget(null);
                pixels = new Color[target.Width * target.Height];
                target.GetData(pixels);
            }
            // Pixels are stored row by row, so x,y sits at index y * width + x.
            Func<int, int, Color> at = (x, y) => pixels[y * device.PresentationParameters.BackBufferWidth + x];

            // Corners stay 10 pixels square at each end of the 200x100 box.
            Assert.Equal(Color.Red, at(22, 22));
            // 217,117 falls in the last 10 pixels on both axes (210-220 and 110-120), which is the
            // far corner.
            Assert.Equal(Color.Red, at(217, 117));
            // 40,22 is past the corner on x but inside the top border, so it is an edge.
            Assert.Equal(Color.Lime, at(40, 22));
            Assert.Equal(Color.Lime, at(22, 40));
            // 120,70 is inside the borders on both axes, so it is the centre.
            Assert.Equal(Color.Blue, at(120, 70));
            // 222,122 lies just past the sprite's far end.
            Assert.Equal(Color.Black, at(222, 122));
            // Red inside the box's 300-400 by 20-70 area; 405 on x and 75 on y both fall outside
            // it.
            Assert.Equal(Color.Red, at(305, 25));
            Assert.Equal(Color.Red, at(395, 65));
            Assert.Equal(Color.Black, at(405, 30));
            Assert.Equal(Color.Black, at(310, 75));
        }

        [Fact]
        public void ChildTakesItsParentsPlaceTurnAndDepthAsTheyChange()
        {
            var parent = new RenderNode2D(new BoundingBox2D(10, 10, 20, 20));
            // The child's local MinX of 5 plus the parent's 10 gives a world MinX of 15. After the
            // parent moves to x = 100 it becomes 105.
            var child = new RenderNode2D(new BoundingBox2D(5, 5, 6, 6)) { Parent = parent, Depth = 3 };
            // Inherits only rotation and scale, so its world rotation follows the parent's turn.
            var turned = new RenderNode2D { Parent = parent, TransformInheritance = TransformInheritance.RotScaleOnly };
            Assert.Equal(15f, child.WorldBounds.MinX);
            Assert.Equal(0f, turned.WorldRotation);

            parent.Position = new Vector2(100, 10);
            parent.Rotation = 1;
            Assert.Equal(1f, turned.WorldRotation);
            Assert.Equal(105f, child.WorldBounds.MinX);
            // The parent has no depth of its own.
            Assert.Equal(3f, child.WorldDepth);
        }

        [Fact]
        public void FrameSpriteFlipsOnBothAxesTogether()
        {
            // Setting both flips must make IsFlippedXY true.
            var sprite = new FrameSprite { FlipHorizontally = true, FlipVertically = true };
            Assert.True(sprite.IsFlippedXY);
        }
    }
}
