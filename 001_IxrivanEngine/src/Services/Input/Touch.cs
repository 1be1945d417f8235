/*
 * Tracks one touch: its id, state, position, the capturing window and a handled flag. Init sets a
 * new id, state and position and marks it alive, but leaves the capture, handler and handled flag
 * as they were.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Services.Input
{
    public class Touch
    {
        internal Touch()
        {
        }

        public Window CaptureSource { set; get; }
        public int ID { internal set; get; }
        public TouchState State { internal set; get; }
        public Vector2 Position { internal set; get; }
        public bool IsHandled { set; get; }
        internal bool IsAlive { set; get; }
        /// <summary>
        /// The window the UI system routes this touch to, kept from its press to its release.
        /// </summary>
        internal Window TouchHandler { set; get; }

        internal void Init(int id, TouchState state, Vector2 position)
        {
            ID = id;
            State = state;
            Position = position;
            IsAlive = true;
        }

        internal void Clear()
        {
            // Init marks the touch alive, so IsAlive must be set false again afterwards.
            Init(0, TouchState.Invalid, Vector2.Zero);
            CaptureSource = null;
            TouchHandler = null;
            IsHandled = false;
            IsAlive = false;
        }
    }
}
