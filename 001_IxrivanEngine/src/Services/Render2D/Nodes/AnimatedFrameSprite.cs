/*
 * A frame sprite that cycles through a fixed array of atlas images at a set rate. Restart shows
 * the first frame and zeroes the elapsed time; Update accumulates ticks and derives the frame from
 * the total, so frames passed during a long update are jumped over rather than played.
 */
using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class AnimatedFrameSprite : FrameSprite
    {
        private readonly AtlasImage[] _frames;
        private int _currentFrameIndex;
        private long _ticksPerFrame;
        private long _elapsedTicks;

        public AnimatedFrameSprite(IEnumerable<AtlasImage> frames, int fps)
        {
            _frames = new List<AtlasImage>(frames).ToArray();
            _ticksPerFrame = System.TimeSpan.TicksPerSecond / fps;
            Restart();
        }

        public void Restart()
        {
            _elapsedTicks = 0;
            _currentFrameIndex = 0;
            Image = _frames[0];
        }

        /// <summary>
        /// Moves on by the frames whose time has passed, from the last frame back to the first.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            _elapsedTicks += gameTime.ElapsedGameTime.Ticks;
            // At 10 fps a frame lasts 1,000,000 ticks; with 4 frames and 2,500,000 ticks elapsed,
            // 2,500,000 / 1,000,000 = 2 and 2 % 4 = 2.
            var frameIndex = (int)(_elapsedTicks / _ticksPerFrame % _frames.Length);
            if (frameIndex != _currentFrameIndex)
            {
                _currentFrameIndex = frameIndex;
                _atlasImage = _frames[frameIndex];
            }
        }

        protected internal override void Render(RenderContext renderContext)
        {
            base.Render(renderContext);
        }
    }
}
