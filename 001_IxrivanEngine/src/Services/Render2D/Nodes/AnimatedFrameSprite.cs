using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Render2D.Nodes
{
    public class AnimatedFrameSprite : FrameSprite
    {
        /// <summary>
        /// The array is readonly, so the frame set cannot be swapped after construction.
        /// </summary>
        private readonly AtlasImage[] _frames;
        private int _currentFrameIndex;
        private long _ticksPerFrame;

        /// <summary>
        /// fps gives the frames shown per second; _ticksPerFrame stores the matching duration per
        /// frame.
        /// </summary>
        public AnimatedFrameSprite(IEnumerable<AtlasImage> frames, int fps)
        {
        }

        public void Restart()
        {
        }

        public void Update(GameTime gameTime)
        {
        }

        protected internal override void Render(RenderContext renderContext)
        {
        }
    }
}
