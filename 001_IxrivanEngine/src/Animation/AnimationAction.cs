using System;
using Ixrivan.Engine.Gui;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// A timed change run on a window (Window.RunAnimationAction): each update gives the eased
    /// share of its duration that has passed, from 0 to 1, and it ends at 1.
    /// </summary>
    public abstract class AnimationAction : AnimationPlayerBase
    {
        private readonly TimeSpan _duration;
        private readonly Action<AnimationAction> _onFinished;
        private TimeSpan _elapsed;

        protected AnimationAction(TimeSpan duration, Action<AnimationAction> onFinished)
        {
            _duration = duration;
            _onFinished = onFinished;
        }

        /// <summary>
        /// Raised on each update with the share of the duration passed, before easing.
        /// </summary>
        public event Action<float> Progress = delegate { };

        public Window Target { get; private set; }

        public InterpolationType Interpolation { get; set; }

        /// <summary>
        /// Starts the action again from the beginning on the window.
        /// </summary>
        public void Start(Window target)
        {
            Target = target;
            _elapsed = TimeSpan.Zero;
            IsEnded = false;
            OnStart();
        }

        public override void Update(GameTime gameTime)
        {
            if (IsEnded)
                return;
            _elapsed += gameTime.ElapsedGameTime;
            var progress = _duration <= TimeSpan.Zero ? 1f : Math.Min(1f, (float)(_elapsed.Ticks / (double)_duration.Ticks));
            OnProgress(Ease(Interpolation, progress));
            Progress(progress);
            if (progress >= 1f)
            {
                IsEnded = true;
                OnFinished();
            }
        }

        /// <summary>
        /// Reads the start values from Target.
        /// </summary>
        protected abstract void OnStart();

        /// <summary>
        /// Applies the eased share of the change, from 0 to 1.
        /// </summary>
        protected abstract void OnProgress(float amount);

        protected virtual void OnFinished()
        {
            if (_onFinished != null)
                _onFinished(this);
        }

        /// <summary>
        /// The curve from 0 to 1 of an interpolation type at t.
        /// </summary>
        public static float Ease(InterpolationType interpolation, float t)
        {
            switch (interpolation)
            {
                case InterpolationType.EaseIn:
                    return t * t;
                case InterpolationType.EaseOut:
                    return t * (2 - t);
                case InterpolationType.EaseInOut:
                    return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                default:
                    return t;
            }
        }
    }
}
