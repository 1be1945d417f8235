/*
 * Animates a golden ticket rising from a point. Init builds the hidden sprite once, and Setup
 * places it in a fresh node at a position. The caller then adds Node to its window and calls
 * StartFlying. When the two-second animation ends, the node is disposed and FlightFinished fires.
 * Init must come before Setup, and Setup before StartFlying or Dispose, because both the sprite
 * and the node start null.
 */
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using ParkingMania.Services.GameContent;
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;

namespace ParkingMania.Services.Particles
{
    public class FlyingTicket : IDisposable
    {
        /// <summary>
        /// Starts as an empty delegate, so finishing with no subscriber does nothing.
        /// </summary>
        private Action _currentFlightFinished = delegate { };
        public event Action FlightFinished
        {
            add
            {
                _currentFlightFinished += value;
            }
            remove
            {
                _currentFlightFinished -= value;
            }
        }

        private RewardTicket _reward;

        private RenderNode2D _node;

        private FrameSprite _ticketSprite;

        private const int ANIM_TIME_MS = 2000;

        private float _startY;

        public FlyingTicket()
        {
            
        }

        public void Init()
        {
            _ticketSprite = new Ixrivan.Engine.Services.Render2D.Nodes.FrameSprite();
            _ticketSprite.Image = GE.ImageManager["golden_ticket_big.png"];
            _ticketSprite.IsVisible = false;
            _ticketSprite.SetAlignment(Ixrivan.Engine.Gui.HorizontalAlignment.Center, Ixrivan.Engine.Gui.VerticalAlignment.Center);
            _ticketSprite.Depth = 10;
        }

        public void Setup(Microsoft.Xna.Framework.Vector2 pos)
        {
            // Makes a new node on every Setup, and the sprite moves into it.
            _node = new RenderNode2D();
            _ticketSprite.Parent = _node;
            _ticketSprite.Position = pos;
            // The animation offsets are measured from this Y.
            _startY = pos.Y;
            _ticketSprite.IsVisible = true;
        }

        /// <summary>
        /// The node the ticket flies in, made by Setup: the window that shows the flight adds it.
        /// </summary>
        public RenderNode2D Node { get { return _node; } }

        public void StartFlying()
        {
            var animation = new MoveBy(ANIM_TIME_MS);
            animation.Callback = _AnimationFinished;
            animation.UpdateCallback = _Animate;
            animation.Start(null);
            AnimationManager.Instance.Play(animation);
        }

        private void _Animate(float offset)
        {
            // Subtracting the offset moves the ticket toward smaller Y. An offset of 100 puts it
            // 100 pixels from its start.
            _ticketSprite.Position = new Microsoft.Xna.Framework.Vector2(_ticketSprite.Position.X, _startY - offset);
        }

        private void _AnimationFinished()
        {
            // The node is disposed before the listeners run, so they must not use Node.
            Dispose();
            if (_currentFlightFinished != null)
                _currentFlightFinished();
        }

        public void Dispose()
        {
            _node.Dispose();
        }
    }
}
