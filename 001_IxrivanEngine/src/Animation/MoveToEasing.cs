using System;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// Moves a window to a position over a duration in seconds, slow at both ends.
    /// </summary>
    public class MoveToEasing : AnimationAction
    {
        private readonly Vector2 _position;
        private Vector2 _startPosition;

        /// <summary>
        /// window is the window to move; the action runs on it through its RunAnimationAction.
        /// </summary>
        public MoveToEasing(Window window, Vector2 position, float durationSeconds, Action onFinished)
            : base(TimeSpan.FromSeconds(durationSeconds), onFinished == null ? (Action<AnimationAction>)null : a => onFinished())
        {
            Window = window;
            _position = position;
            Interpolation = InterpolationType.EaseInOut;
        }

        public Window Window { get; private set; }

        protected override void OnStart()
        {
            _startPosition = Target.Position;
        }

        protected override void OnProgress(float amount)
        {
            Target.Position = Vector2.Lerp(_startPosition, _position, amount);
        }
    }
}
