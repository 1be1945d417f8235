/*
 * Keeps a pool of thirty splash sprites on the rain's node. ShowRaindrop takes one from the pool.
 * Each level update shrinks the oldest shown splash until it is small enough to hide and return to
 * the pool. It subscribes to the current level model in Init and unsubscribes in Dispose, so the
 * level model must stay the same between the two.
 */
using Ixrivan.Engine.Services;
using ParkingMania.Parts;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace ParkingMania.Services.Particles
{
    public class ParticlesRaindrops : IDisposable
    {
        private Queue<Particle> _activeRaindrops;
        private Stack<Particle> _raindropsPool;

        private readonly int RAINDROPS_NUM = 30;

        private RenderNode2D _node;

        public ParticlesRaindrops(RenderNode2D node)
        {
            _node = node;
        }

        public void Init()
        {
            _activeRaindrops = new Queue<Particle>();
            _raindropsPool = new Stack<Particle>();
            for (int i = 0; i < RAINDROPS_NUM; ++i)
            {
                _raindropsPool.Push(new Particle(_node, "drop_rain.png"));
            }
            LevelService.Instance.LevelModel.Updated += _Update;
        }

        public void ShowRaindrop(Vector2 position)
        {
            if (_raindropsPool.Count == 0)
            {
                // With all thirty splashes in use, the new splash is skipped.
                return;
            }
            Particle raindrop = _raindropsPool.Pop();
            raindrop.Position = position;
            raindrop.Rotation = -MathHelper.Pi / 4;
            raindrop.IsVisible = true;
            // The scale is set after the position, because scaling rebuilds the bounds from the
            // current position.
            raindrop.Scale = 1f + Random.Range(0f, 0.1f);
            _activeRaindrops.Enqueue(raindrop);
        }

        private void _Update(GameTime gameTime)
        {
            if (_activeRaindrops.Count == 0 || _raindropsPool.Count == RAINDROPS_NUM) {
                return;
            }
            Particle raindrop = _activeRaindrops.Peek();
            // Only the head of the queue shrinks, by 0.1 per update. From 1.0 it shrinks on eight
            // updates and returns to the pool on the ninth; only then does the next splash start
            // shrinking.
            if (raindrop.Scale > 0.25f) {
                raindrop.Scale -= 0.1f;
            } else {
                raindrop.IsVisible = false;
                _activeRaindrops.Dequeue();
                _raindropsPool.Push(raindrop);
            }
        }

        public void Dispose()
        {
            LevelService.Instance.LevelModel.Updated -= _Update;
        }
    }
}
