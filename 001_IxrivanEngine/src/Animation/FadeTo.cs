using System;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// Changes the window's Alpha to a value over a duration in seconds.
    /// </summary>
    public class FadeTo : AnimationAction
    {
        private readonly float _alpha;
        private float _startAlpha;

        public FadeTo(float durationSeconds, float alpha, Action<AnimationAction> onFinished = null)
            : base(TimeSpan.FromSeconds(durationSeconds), onFinished)
        {
            _alpha = alpha;
        }

        protected override void OnStart()
        {
            _startAlpha = Target.Alpha;
        }

        protected override void OnProgress(float amount)
        {
            Target.Alpha = _startAlpha + (_alpha - _startAlpha) * amount;
        }
    }
}
