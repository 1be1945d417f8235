/*
 * Draws rain over a level. Fifty streaks slide down and to the left. Each one that leaves the view
 * triggers a splash from the ParticlesRaindrops pool near the bottom right, and re-enters beyond
 * the right edge. A mask image covering the whole node sits among the streaks.
 */
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;
using System;

namespace ParkingMania.Services.Particles
{
    public class ParticlesRain : ParticlesSystem, IDisposable
    {
        private ParticlesRaindrops _raindrops;

        private FrameSpriteIgnoredCamera _rainMask;

        public ParticlesRain()
            : base(TimeSpan.Zero, 50, "rain.png")
        {
        }

        public override void Init(LevelModel levelModel)
        {
            base.Init(levelModel);
            // Set after base.Init, which creates _node; the raindrops and the mask need the node
            // too.
            _node.Depth = _Depth(3);
            _raindrops = new ParticlesRaindrops(_node);
            _raindrops.Init();
            _rainMask = new FrameSpriteIgnoredCamera(Ixrivan.Engine.GE.ImageManager["rain_mask.png"])
            {
                LocalBounds = new Ixrivan.Engine.Geometry.BoundingBox2D(0, 0, _node.Width, _node.Height)
            };
            _rainMask.Parent = _node;
        }

        protected override void _MoveParticles(TimeSpan elapsedSinceLastUpdate)
        {
            // Each streak moves 600 pixels per second toward smaller X and 1400 toward larger Y,
            // which is 1.5 and 3.5 times 400.
            float distance = (float)elapsedSinceLastUpdate.TotalSeconds * 400f;
            foreach (Particle current in _particles)
            {
                current.Position = new Vector2(current.Position.X - 1.5f * distance, current.Position.Y + 3.5f * distance);
                // A streak counts as gone once it is a full width past the left edge or a full
                // height below the bottom.
                if (current.Position.X <= -current.Width || current.Position.Y >= (int)_node.Height + (int)current.Height)
                {
                    // The splash X lies within the last 200 pixels of the width, 60 pixels above
                    // the bottom.
                    _raindrops.ShowRaindrop(new Vector2(Random.Range(_node.Width - 200f, _node.Width), _node.Height - 60));
                    // The re-entry X runs from the width to the width plus half the height. On a
                    // 1024 by 768 view, that is 1024 to 1408.
                    current.Position = new Vector2(Random.Range(_node.Width, (int)_node.Width + (int)_node.Height / 2), -60f);
                }
            }
        }

        protected override void _SetupParticle(Particle p)
        {
            p.Position = new Vector2(Random.Range(_node.Width, (int)_node.Width + (int)_node.Height / 2), -p.Height);
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_raindrops != null)
                _raindrops.Dispose();
            // Stops the looping sound named summary_rain when the rain is disposed.
            Ixrivan.Engine.GE.Sound.StopLoopingSound("summary_rain");
        }
    }
}
