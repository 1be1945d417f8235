/*
 * Holds one gesture's type, up to two positions with their deltas, and the window that captured
 * it; Capture is the only way to set that window from outside.
 */
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;
using System;

namespace Ixrivan.Engine.Services.Input
{
    public class Gesture
    {
        public GestureType Type { set; get; }
        public Vector2 Position { set; get; }
        public Vector2 Position2 { set; get; }
        public Vector2 Delta { set; get; }
        public Vector2 Delta2 { set; get; }
        public Window CaptureSource { private set; get; }

        public void Capture(Window window)
        {
            CaptureSource = window;
        }
    }
}
