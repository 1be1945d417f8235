using System;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Components
{
    /// <summary>
    /// A bunch's body in the physics world; the body's user data is the bunch. Disposing it takes
    /// the body out of the world.
    /// </summary>
    public class Physics : IDisposable
    {
        /// <summary>
        /// A bunch faces up (towards -Y) in its own frame.
        /// </summary>
        public static readonly Vector2 LocalForward = -Vector2.UnitY;

        public Physics(Bunch bunch, Body body)
        {
            Body = body;
            Body.UserData = bunch;
        }

        public Body Body { get; private set; }

        public bool IsEnabled
        {
            get { return Body.Enabled; }
            set { Body.Enabled = value; }
        }

        public Vector2 Forward { get { return Body.GetWorldVector(LocalForward); } }

        public void Dispose()
        {
            Body.World.RemoveBody(Body);
        }
    }
}
