using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Input
{
    /// <summary>
    /// The constructor, Init and Clear are internal, so only the engine assembly creates and resets
    /// touches.
    /// </summary>
    public class Touch
    {
        internal Touch()
        {
        }

        public Window CaptureSource { set; get; }
        public int ID { internal set; get; }
        public TouchState State { internal set; get; }
        public Vector2 Position { internal set { } }
        /// <summary>
        /// IsHandled and CaptureSource have public setters so window code can mark or capture a
        /// touch.
        /// </summary>
        public bool IsHandled { set; get; }
        internal bool IsAlive { set; get; }

        internal void Init(int id, TouchState state, Vector2 position)
        {
        }

        internal void Clear()
        {
        }
    }
}
