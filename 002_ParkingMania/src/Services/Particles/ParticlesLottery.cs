/*
 * Showers up to twenty golden tickets over the menus during a lottery. It is built with no level,
 * so its node is sized to the menu and updated by the scheduler, and the window that shows it adds
 * Node. Tickets that fall past the bottom are hidden and queued. Every 200 milliseconds, up to
 * three queued tickets are put back at the top.
 */
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using ParkingMania.Platform;
using System;
using System.Collections.Generic;

namespace ParkingMania.Services.Particles
{
    public class ParticlesLottery : ParticlesSystem, IDisposable
    {
        private long _addNewInterval;
        
        private long _elapsedFromLastAdd;

        private Queue<Particle> _particlesQueue;

        public ParticlesLottery()
            : base(TimeSpan.Zero, 20, "golden_ticket_big.png")
        {
        }

        public void Init()
        {
            base.Init(null);

            _node.Depth = 2;
            _node.IsVisible = false;

            // Every particle starts in the queue as free, although base.Init has already placed
            // each one above the top.
            _particlesQueue = new Queue<Particle>();
            foreach (Particle particle in _particles)
            {
                _particlesQueue.Enqueue(particle);
            }
        }

        public void Start()
        {
            _addNewInterval = 200;
            _elapsedFromLastAdd = 0;
            // Showing the node is what makes the shower visible. The interval and the counter
            // restart from their start values.
            _node.IsVisible = true;
        }

        protected override void _OnUpdated(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base._OnUpdated(gameTime);
            // Milliseconds is only the millisecond part of the frame time, 0 to 999; a 16 ms frame
            // adds 16.
            _elapsedFromLastAdd += gameTime.ElapsedGameTime.Milliseconds;
            if (_elapsedFromLastAdd >= _addNewInterval)
            {
                _elapsedFromLastAdd = 0;
                // Three tickets per interval; once the queue is empty, the extra calls do nothing.
                _AddParticle();
                _AddParticle();
                _AddParticle();
            }
        }

        protected override void _MoveParticles(TimeSpan elapsedSinceLastUpdate)
        {
            float distance = (float)elapsedSinceLastUpdate.TotalSeconds * 10f;
            foreach (Particle particle in _particles)
            {
                // Tickets already past the bottom stay put until they are placed again, so they
                // are never queued twice.
                if (particle.Position.Y >= _node.Height + particle.Height)
                {
                    continue;
                }
                particle.Position = new Microsoft.Xna.Framework.Vector2(particle.Position.X, particle.Position.Y + distance);
                // With a node height of 600 and a ticket 40 high, a ticket leaves once its Y
                // reaches 640.
                if (particle.Position.Y >= _node.Height + particle.Height)
                {
                    particle.IsVisible = false;
                    _particlesQueue.Enqueue(particle);
                }
            }
        }

        protected override void _SetupParticle(Particle p)
        {
            // X is half a ticket width plus a random offset bounded by the node width minus the
            // ticket width. Y puts the ticket just above the top edge.
            p.Position = new Microsoft.Xna.Framework.Vector2(p.Width / 2 + Ixrivan.Engine.Services.RandomGenerator.GetRandom().Next((int)_node.Width - (int)p.Width), -p.Height);
            p.ScaleX = 1.5f;
            p.ScaleY = 1.5f;
            p.IsVisible = true;
        }

        private void _AddParticle()
        {
            if (_particlesQueue.Count == 0)
            {
                return;
            }
            Particle p = _particlesQueue.Dequeue();
            _SetupParticle(p);
        }

        public override void Dispose()
        {
            // Hidden before base.Dispose clears _node.
            if (_node != null)
                _node.IsVisible = false;
            base.Dispose();
        }
    }
}
