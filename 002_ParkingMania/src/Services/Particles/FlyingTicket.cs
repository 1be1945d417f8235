using Ixrivan.Engine.Core;
using Ixrivan.Engine.Exceptions;
using Ixrivan.Engine.Services;
using Ixrivan.Engine.Services.GameLoop;
using Ixrivan.Engine.Services.Render2D;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Fuse;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Localization;
using System;

namespace ParkingMania.Services.Particles
{
    /// <summary>
    /// Shows a golden ticket that rises for 2000 ms, then disposes its node and raises
    /// FlightFinished. Call Init, then Setup with a position, then StartFlying.
    /// </summary>
    public class FlyingTicket : IDisposable
    {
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
            _ticketSprite.ImageName = "golden_ticket_big.png";
            _ticketSprite.Visible = false;
            _ticketSprite.SetSpriteOrigin(Ixrivan.Engine.Gui.HorizontalAlignment.Center, Ixrivan.Engine.Gui.VerticalAlignment.Center);
            _ticketSprite.ZOrder = 10;
        }

        public void Setup(Microsoft.Xna.Framework.Vector2 pos)
        {
            // Each call creates a new canvas node, and _node keeps only the latest one, so call
            // Setup once per flight.
            _node = Ixrivan.Engine.Services.Service.Get<RenderManager2D>().CurrentScene.CanvasManager.CreateCanvas().CreateNode();
            _node.AddChild(_ticketSprite);
            _ticketSprite.LocalTranslation = pos;
            // The animated offset is measured from this starting Y.
            _startY = pos.Y;
            _ticketSprite.Visible = true;
        }

        public void StartFlying()
        {
            var animation = new MoveBy(ANIM_TIME_MS);
            Action<float> whileAnimating = _Animate;
            animation.Callback = new Action(_AnimationFinished);
            animation.UnCallback = whileAnimating;
            _ticketSprite.StartAnimation(animation, AnimationManager.DEFAULT_ANIMATION_NAME);
        }

        /// <summary>
        /// Subtracts the received value from the start Y, so a growing value moves the ticket
        /// toward smaller Y.
        /// </summary>
        private void _Animate(float val)
        {
            _ticketSprite.LocalTranslation = new Microsoft.Xna.Framework.Vector2(_ticketSprite.LocalTranslation.X, _startY - val);
        }

        /// <summary>
        /// Disposes first, so FlightFinished handlers already see the node gone.
        /// </summary>
        private void _AnimationFinished()
        {
            Dispose();
            if (_currentFlightFinished != null)
                _currentFlightFinished();
        }

        /// <summary>
        /// Call only after Setup, which creates _node.
        /// </summary>
        public void Dispose()
        {
            _node.Dispose();
        }
    }
}
