using System;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// A move of one unit per millisecond for a duration in milliseconds: each update hands the
    /// distance covered so far to UpdateCallback, which moves what it moves; Callback runs at the end.
    /// </summary>
    public class MoveBy : AnimationAction
    {
        private readonly float _durationMs;

        public MoveBy(int durationMs)
            : base(TimeSpan.FromMilliseconds(durationMs), null)
        {
            _durationMs = durationMs;
        }

        public Action Callback { get; set; }
        public Action<float> UpdateCallback { get; set; }

        protected override void OnStart()
        {
        }

        protected override void OnProgress(float amount)
        {
            if (UpdateCallback != null)
                UpdateCallback(_durationMs * amount);
        }

        protected override void OnFinished()
        {
            base.OnFinished();
            if (Callback != null)
                Callback();
        }
    }
}
