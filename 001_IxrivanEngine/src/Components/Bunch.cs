using System;
using System.Collections.Generic;
using System.Linq;
using FarseerPhysics.Collision;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Components
{
    /// <summary>
    /// A game object: a bunch of parts (its position, its physics, its sprite, ...) with the
    /// parameters it was made with. Disposing it disposes the parts that are disposable.
    /// </summary>
    public class Bunch : IDisposable
    {
        private readonly List<object> _parts = new List<object>();
        private bool _static;
        private bool _dynamic;

        public Bunch()
        {
            InitParams = new InitParams();
        }

        public IInitParams InitParams { get; private set; }

        /// <summary>
        /// The name of the object the bunch was made from (ObjectPrefab.Coin, ...).
        /// </summary>
        public string ObjectPrefab { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// A static bunch stays where it is: its body does not move.
        /// </summary>
        public bool Static
        {
            get { return _static; }
            set
            {
                _static = value;
                _SetBodyType();
            }
        }

        /// <summary>
        /// A dynamic bunch is moved by what drives it (its path), and pushes what it meets.
        /// </summary>
        public bool Dynamic
        {
            get { return _dynamic; }
            set
            {
                _dynamic = value;
                _SetBodyType();
            }
        }

        /// <summary>
        /// Whether the bunch starts at a random time of what it follows.
        /// </summary>
        public bool RandomizeTime { get; set; }

        public bool IsDisposed { get; private set; }

        public void AddPart(object part)
        {
            _parts.Add(part);
        }

        /// <summary>
        /// The first part of the type, or null.
        /// </summary>
        public T Component<T>() where T : class
        {
            return _parts.OfType<T>().FirstOrDefault();
        }

        public Vector2 Position { get { return Component<Position>().Vect2; } }

        /// <summary>
        /// The box around its fixtures, or its position where it has no body.
        /// </summary>
        public AABB Rect
        {
            get
            {
                var physics = Component<Physics>();
                if (physics == null || physics.Body.FixtureList.Count == 0)
                    return new AABB(Position, Position);
                return physics.Body.FixtureList.Select(f => f.GetAABB()).Aggregate(AABB.Combine);
            }
        }

        /// <summary>
        /// Whether its body moves against the way it faces.
        /// </summary>
        public bool IsMovingBackwards
        {
            get
            {
                var physics = Component<Physics>();
                return physics != null && Vector2.Dot(physics.Body.LinearVelocity, physics.Forward) < 0;
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            foreach (var part in _parts.OfType<IDisposable>().Reverse().ToList())
                part.Dispose();
        }

        private void _SetBodyType()
        {
            var physics = Component<Physics>();
            if (physics != null)
                physics.Body.BodyType = _static ? BodyType.Static : _dynamic ? BodyType.Kinematic : BodyType.Dynamic;
        }
    }
}
