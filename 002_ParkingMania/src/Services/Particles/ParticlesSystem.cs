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
using Ixrivan.Engine;
using Ixrivan.Engine.Services.Schedule;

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
            // In a level the node covers what the camera shows, and follows it. With no level it
            // covers the menus, and the window that shows the effect adds it (Node).
            var size = levelModel == null ? new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight) : GameView.ViewSize;
            _node = new RenderNode2D(new BoundingBox2D(0, 0, size.X, size.Y));
            if (levelModel != null)
            {
                GameView.Instance.Layers.AddDynamic(_node, LevelLayer.Fullscreen);
                _FollowCamera();
            }
            _particles = new List<Particle>();
            for (int i = 0; i < _partsNum; ++i)
            {
                var particle = new Particle(_node, _particlesImageName);
                _particles.Add(particle);
                // _SetupParticle runs inside base Init, before any code a subclass places after
                // its base.Init call. It may use _node, which is already set.
                _SetupParticle(particle);
            }
            // Registered last, so the first update already sees every particle. With no level,
            // each update of the game moves them.
            if (levelModel != null)
                _levelModel.Updated += _OnUpdated;
            else
                _everyUpdate = GE.SchedulerService.AddLooped(TimeSpan.Zero, 0, () => _OnUpdated(ParkingManiaGame.Instance.GameTime));
        }

        private ScheduleEntry _everyUpdate;

        /// <summary>
        /// The node the particles are drawn in.
        /// </summary>
        public RenderNode2D Node { get { return _node; } }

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
            if (_levelModel != null)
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
            if (_levelModel != null)
                _levelModel.Updated -= _OnUpdated;
            else
                _everyUpdate.Unschedule();
        }
    }
}
