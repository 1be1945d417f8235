using System;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// Changes the window's Scale to a value over a duration in seconds.
    /// </summary>
    public class ScaleTo : AnimationAction
    {
        private readonly float _scale;
        private float _startScale;

        public ScaleTo(float durationSeconds, float scale, Action<AnimationAction> onFinished = null)
            : base(TimeSpan.FromSeconds(durationSeconds), onFinished)
        {
            _scale = scale;
        }

        protected override void OnStart()
        {
            _startScale = Target.Scale;
        }

        protected override void OnProgress(float amount)
        {
            Target.Scale = _startScale + (_scale - _startScale) * amount;
        }
    }
}
