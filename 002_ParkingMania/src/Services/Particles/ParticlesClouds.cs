/*
 * Drifts five cloud sprites across a level. Each cloud gets a random size that is also its speed
 * factor, a tint whose alpha is the weather's cloudiness, and a random start. Every update then
 * moves it toward larger X.
 */
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using System;

namespace ParkingMania.Services.Particles
{
    public class ParticlesClouds : ParticlesSystem
    {
        private Color _cloudColor;

        public ParticlesClouds()
            : base(TimeSpan.Zero, 5, "cloud.png")
        {
        }

        public override void Init(LevelModel levelModel)
        {
            // levelModel.Weather must be set before Init; the colour before base.Init, which sets
            // the particles up.
            _cloudColor = new Color(1f, 1f, 1f, levelModel.Weather.Cloudiness);
            base.Init(levelModel);
            // _node exists only after base.Init, so the depth is set afterwards: 0.1 in the
            // full-screen order, where rain and snow use 3.
            _node.Depth = _Depth(0.1f);
        }

        protected override void _MoveParticles(TimeSpan elapsedSinceLastUpdate)
        {
            float distance = (float)elapsedSinceLastUpdate.TotalSeconds * 20f;
            foreach (Particle particle in _particles)
            {
                // The speed is 20 pixels per second times BaseScale. In half a second, a cloud
                // with scale 0.9 moves 9 pixels.
                particle.Position = new Vector2(particle.Position.X + particle.BaseScale * distance, particle.Position.Y);
            }
        }

        protected override void _SetupParticle(Particle p)
        {
            p.BaseScale = Random.Range(0.7f, 1.1f);
            p.Color = _cloudColor;
            p.Scale = p.BaseScale;
            // Random X from one cloud width left of the node to one width past its right side, and
            // Y from 50 to 500.
            p.SetPosition(Random.Range(-(int)p.Width, (int)(_node.Width + p.Width)), Random.Range(50f, 500f), Ixrivan.Engine.Gui.HorizontalAlignment.Right, Ixrivan.Engine.Gui.VerticalAlignment.Bottom);
        }
    }
}
