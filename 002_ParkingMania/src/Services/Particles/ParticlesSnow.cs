/*
 * Adds snowfall to a level as one of the weather's systems. Its node sits at full-screen order 3,
 * the same as rain.
 */
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Model.LevelModels;
using System;

namespace ParkingMania.Services.Particles
{
    /// <summary>
    /// Fifty snowflakes that move 60 pixels per second toward smaller X and 120 toward larger Y,
    /// then respawn past the right edge.
    /// </summary>
    public class ParticlesSnow : ParticlesSystem
    {
        public ParticlesSnow()
            : base(TimeSpan.Zero, 50, "snow.png")
        {
        }

        public override void Init(LevelModel levelModel)
        {
            base.Init(levelModel);
            // Set after base.Init, which creates _node.
            _node.Depth = _Depth(3);
        }

        protected override void _MoveParticles(TimeSpan elapsedSinceLastUpdate)
        {
            float distance = (float)elapsedSinceLastUpdate.TotalSeconds * 100f;
            foreach (Particle particle in _particles)
            {
                particle.Position = new Vector2(particle.Position.X - 0.6f * distance, particle.Position.Y + 1.2f * distance);
                // A flake resets once it is more than its own width left of the edge, or more than
                // four flake heights below the bottom.
                if (particle.Position.X <= -particle.Width || particle.Position.Y >= (_node.Height + particle.Height * 4)) {
                    // The reset X runs from the width to 1.5 times the width, and Y is seven flake
                    // heights above the top. On a 1024-wide view, X runs from 1024 to 1536.
                    particle.Position = new Vector2(Random.Range(_node.Width, _node.Width * 3 / 2), -particle.Height * 7);
                }
            }
        }

        protected override void _SetupParticle(Particle p)
        {
            p.Position = new Vector2(Random.Range(_node.Width, _node.Width * 3 / 2), -p.Height * 7);
        }
    }
}
