/*
 * Throws sparks where the player's car scrapes something. While a car body is tracked, each level
 * update moves the live sparks. If fewer than ten are live, it also turns the car's contact events
 * into new sparks at the contact points. Ten sprites are made once and moved between a pool stack
 * and a live queue. Sparks fade, spin and drift down-right, then return to the pool once fully
 * faded. If the level has no car at Init, tracking starts when CurrentPlayerCarChanged reports
 * one.
 */
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using ParkingMania.Services.Data;
using ParkingMania.States;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Parts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ParkingMania.Services.Particles
{
    public class ParticlesSparks : IDisposable
    {
        /// <summary>
        /// One spark sprite. It keeps its own alpha and rotation, so the fade and spin can read
        /// back the values they last set.
        /// </summary>
        class Spark
        {
            public FrameSprite Sprite;
            private float _alpha = 1;
            private float _rotation;

            public Spark(RenderNode2D parent)
            {
                Sprite = new FrameSprite();
                Sprite.Parent = parent;
                Sprite.Image = Ixrivan.Engine.GE.ImageManager["spark.png"];
                Sprite.SetAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
            }

            public bool IsVisible
            {
                set
                {
                    Sprite.IsVisible = value;
                }
            }

            public float Alpha
            {
                get
                {
                    return _alpha;
                }
                set
                {
                    Sprite.Alpha = _alpha = value;
                }
            }

            public float Rotation
            {
                get
                {
                    return _rotation;
                }
                set
                {
                    Sprite.Rotation = _rotation = value;
                }
            }

            public void SetPosition(float x, float y)
            {
                Sprite.Position = new Vector2(x, y);
            }
        }
        
        private LevelModel _levelModel;

        private Stack<Spark> _sparksPool;
        private Queue<Spark> _activeSparks;

        /// <summary>
        /// Both the pool size and the live limit, so at most ten sparks exist at once.
        /// </summary>
        private int CAPACITY = 10;

        private FarseerPhysics.Dynamics.Body _currentPlayerCarBody;
        /// <summary>
        /// Setting this moves the update subscription. The old body's subscription is removed, and
        /// a new non-null body adds one, so at most one _OnLevelModelUpdated stays attached.
        /// </summary>
        private FarseerPhysics.Dynamics.Body CurrentPlayerCarBody
        {
            set
            {
                if (_currentPlayerCarBody != null)
                {
                    _levelModel.Updated -= _OnLevelModelUpdated;
                }
                _currentPlayerCarBody = value;
                if (_currentPlayerCarBody != null)
                {
                    _levelModel.Updated += _OnLevelModelUpdated;
                }
            }
        }

        private RenderNode2D _node;
        
        public ParticlesSparks()
        {
            
        }

        public void Init(LevelModel levelModel)
        {
            _activeSparks = new Queue<Spark>();
            _sparksPool = new Stack<Spark>();

            // Created directly, in the level's world, above it.
            _node = new RenderNode2D();
            GameView.Instance.Layers.AddDynamic(_node, LevelLayer.Top);

            for (int i = 0; i < CAPACITY; ++i)
            {
                _sparksPool.Push(new Spark(_node));
            }

            _levelModel = levelModel;

            if (_levelModel.CurrentCar == null)
            {
                _levelModel.CurrentPlayerCarChanged += _OnCurrentPlayerCarChanged;
            }
            else
            {
                CurrentPlayerCarBody = levelModel.CurrentCar.Body;
            }
        }

        public void Dispose()
        {
            // Setting null detaches the update handler; the live sparks then go back to the pool.
            CurrentPlayerCarBody = null;
            while (_activeSparks.Count > 0)
            {
                _sparksPool.Push(_activeSparks.Dequeue());
            }
        }

        private void _DestroySparks(GameTime time)
        {
            while (_activeSparks.Count > 0)
            {
                // _DestroySpark always removes the head, so passing the head keeps the queue and
                // the sprite in step.
                _DestroySpark(_activeSparks.Peek());
            }
            _levelModel.Updated -= _DestroySparks;
        }

        private void _DestroySpark(Spark s)
        {
            // Dequeues the head rather than s. This holds because every spark fades by the same
            // step on each move, so the oldest reaches zero first and is met first in queue order.
            _activeSparks.Dequeue();
            _sparksPool.Push(s);
            s.IsVisible = false;
        }

        private void _OnLevelModelUpdated(GameTime time)
        {
            _MoveSparks(time);
            // New sparks are made only while fewer than ten are live.
            if (_activeSparks.Count < CAPACITY)
            {
                if (LevelModel.ContactListener.HasContactEvents)
                {
                    var events = LevelModel.ContactListener.GetContactEvents(_currentPlayerCarBody);
                    if (events.Count > 0)
                    {
                        foreach (var contactEvent in events)
                        {
                            // The first manifold point, scaled to pixels, gives the position. The
                            // velocity is the car's minus the other body's at that point.
                            _CreateSparkForBody(contactEvent.m_other, Vector2.Transform(contactEvent.m_manifold.Points[0], FarseerPhysics.Settings.UnitsToPixel),
                                Vector2.Subtract(_currentPlayerCarBody.GetLinearVelocityFromWorldPoint(contactEvent.m_manifold.Points[0]), contactEvent.m_other.GetLinearVelocityFromWorldPoint(contactEvent.m_manifold.Points[0])));
                        }
                    }
                }
            }
        }

        private void _MoveSparks(GameTime time)
        {
            // 50 pixels per second on each axis. Milliseconds is only the millisecond part of the
            // frame time.
            float distance = time.ElapsedGameTime.Milliseconds / 1000f * 50;
            bool isStopped = true;
            // Iterates a copy, because destroying a spark dequeues from the live queue.
            foreach (var spark in _activeSparks.ToArray())
            {
                spark.SetPosition(spark.Sprite.Position.X + distance, spark.Sprite.Position.Y + distance);
                spark.Alpha -= 0.06f;
                spark.Rotation += 0.3f;
                // Alpha falls by 0.06 per move. From 1 it is still 0.04 after sixteen moves, and
                // reaches zero or below on the seventeenth.
                if (spark.Alpha <= 0)
                {
                    _DestroySpark(spark);
                }
                else
                {
                    isStopped = false;
                }
            }

            // With no live spark left, _MoveSparks stops listening to level updates.
            if (isStopped)
            {
                _levelModel.Updated -= _MoveSparks;
            }
        }

        private void _OnCurrentPlayerCarChanged(Vehicle vehicle)
        {
            CurrentPlayerCarBody = vehicle.Body;
        }

        private void _CreateSparkForBody(FarseerPhysics.Dynamics.Body body, Vector2 pos, Vector2 relativeVelocity)
        {
            var part = body.UserData as GamePart;
            // Contacts with another vehicle make no sparks.
            if (part is Vehicle)
            {
                return;
            }

            // One spark per unit of relative speed. A velocity of (3, 4) has length 5 and makes
            // five sparks, each offset 10 to 20 pixels from the contact in the direction of each
            // velocity component's sign. A zero component gives no offset on that axis.
            int sparksNum = (int)relativeVelocity.Length();
            for (int i = 0; i < sparksNum; ++ i)
            {
                _CreateSpark(pos + new Vector2((int)Random.Range(10, 20) * (float)Math.Sign(relativeVelocity.X), (int)Random.Range(10, 20) * (float)Math.Sign(relativeVelocity.Y)), relativeVelocity * 0.65f);
            }
        }

        private void _CreateSpark(Vector2 pos, Vector2 speed)
        {
            // An empty pool drops the spark, so a fast scrape makes at most as many sparks as the
            // pool has left.
            if (_sparksPool.Count == 0)
            {
                return;
            }

            var spark = _sparksPool.Pop();
            spark.Alpha = 1;
            spark.IsVisible = true;
            spark.SetPosition(pos.X, pos.Y);
            _activeSparks.Enqueue(spark);
            // Each new spark attaches _MoveSparks to level updates; it detaches itself once no
            // spark is left.
            _levelModel.Updated += _MoveSparks;
        }
    }
}
