using Ixrivan.Engine.Audio;
using Ixrivan.Engine.Core;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.GameLoop;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Services.Physics;
using ParkingMania.Utils;
using System;
using System.Collections.Generic;

namespace ParkingMania.Services.Particles
{
    /// <summary>
    /// Base for pooled sprite effects. Init creates the node and _partsNum particles and registers
    /// _OnUpdated, and Dispose undoes both.
    /// </summary>
    public abstract class ParticlesSystem : IDisposable
    {
        protected LevelModel _levelModel;

        protected RenderNode2D _node;

        protected List<Particle> _particles;

        protected readonly int _partsNum;

        protected readonly string _particlesImageName;

        private int _partIndex;

        protected ParticlesSystem(TimeSpan ttl, int partsNum, string particlesImageName)
        {
            _partsNum = partsNum;
            _particlesImageName = particlesImageName;
        }

        public virtual void Init(LevelModel levelModel)
        {
            _levelModel = levelModel;
            _node = Service.Get<RenderManager2D>().CurrentScene.CanvasManager.CreateCanvas().CreateNode();
            // Places the node at a random point from MIN_WORLD_POS up to, but excluding,
            // MAX_WORLD_POS.
            _node.LocalTranslation = new Vector2((float)Ixrivan.Engine.Services.RandomGenerator.GetRandom().Next((int)PhysicsService.MIN_WORLD_POS.X, (int)PhysicsService.MAX_WORLD_POS.X), (float)Ixrivan.Engine.Services.RandomGenerator.GetRandom().Next((int)PhysicsService.MIN_WORLD_POS.Y, (int)PhysicsService.MAX_WORLD_POS.Y));
            _particles = new List<Particle>();
            for (int i = 0; i < _partsNum; ++i)
            {
                var particle = new Particle(_node, _particlesImageName);
                _particles.Add(particle);
                // _SetupParticle runs inside base Init, before any code a subclass places after
                // its base.Init call. It may use _node, which is already set.
                _SetupParticle(particle);
            }
            // Registered last, so the first update already sees every particle.
            IUpdateable.UpdateManager.Register(_OnUpdated);
        }

        protected abstract void _SetupParticle(Particle p);

        protected virtual void _MoveParticles(TimeSpan elapsedSinceLastUpdate)
        {

        }

        protected virtual void _OnUpdated(GameTime time)
        {
            _MoveParticles(time.ElapsedGameTime);
        }

        public virtual void Dispose()
        {
            // A second call skips disposing the node but still unregisters.
            if (_node != null)
            {
                _node.Dispose();
                // Setting both to null is what the null check above relies on.
                _particles = null;
                _node = null;
            }
            IUpdateable.UpdateManager.UnRegister(_OnUpdated);
        }
    }
}
