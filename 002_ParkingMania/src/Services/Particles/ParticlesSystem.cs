using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Services.Data;
using ParkingMania.States;
using Ixrivan.Engine.Geometry;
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
            _node = new RenderNode2D(new BoundingBox2D(0, 0, GameView.ViewSize.X, GameView.ViewSize.Y));
            // The node covers what the camera shows, and follows it.
            GameView.Instance.Layers.AddDynamic(_node, LevelLayer.Fullscreen);
            _FollowCamera();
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
            _levelModel.Updated += _OnUpdated;
        }

        protected abstract void _SetupParticle(Particle p);

        private void _FollowCamera()
        {
            var camera = GameView.Instance.Scene.Camera.WorldBounds;
            _node.Position = new Vector2(camera.MinX, camera.MinY);
        }

        /// <summary>
        /// The node of a system of this order among the full-screen ones.
        /// </summary>
        protected float _Depth(float order)
        {
            return (int)LevelLayer.Fullscreen * LevelLayers.LAYER_DISTANCE + order;
        }

        protected virtual void _MoveParticles(TimeSpan elapsedSinceLastUpdate)
        {

        }

        protected virtual void _OnUpdated(GameTime time)
        {
            _FollowCamera();
            _MoveParticles(time.ElapsedGameTime);
        }

        public virtual void Dispose()
        {
            // A second call skips disposing the node but still unregisters.
            if (_node != null)
            {
                _node.Parent = null;
                // Setting both to null is what the null check above relies on.
                _particles = null;
                _node = null;
            }
            _levelModel.Updated -= _OnUpdated;
        }
    }
}
