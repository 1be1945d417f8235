using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// A value animated through keyframes over a duration. Play hands the value of each frame to
    /// a setter until the animation ends, as its AnimationType says.
    /// </summary>
    public class AnimationBase<T>
    {
        private readonly Func<T, T, float, T> _interpolate;
        private readonly List<KeyValuePair<KeyTime, T>> _keyFrames = new List<KeyValuePair<KeyTime, T>>();

        /// <summary>
        /// interpolate gives the value at a share from 0 to 1 between two keyframe values.
        /// </summary>
        public AnimationBase(TimeSpan duration, Func<T, T, float, T> interpolate)
        {
            Duration = duration;
            _interpolate = interpolate;
            RepeatCount = 1;
        }

        public TimeSpan Duration { get; private set; }
        public AnimationType Type { get; set; }
        public InterpolationType Interpolation { get; set; }

        /// <summary>
        /// Times the animation plays; 0 repeats it until it is stopped.
        /// </summary>
        public int RepeatCount { get; set; }

        public AnimationBase<T> AddKeyFrame(KeyTime time, T value)
        {
            _keyFrames.Add(new KeyValuePair<KeyTime, T>(time, value));
            return this;
        }

        /// <summary>
        /// The value at a time from the start of one pass, between the keyframes around it.
        /// </summary>
        public T GetValue(TimeSpan time)
        {
            var keys = _keyFrames.Select(k => new KeyValuePair<TimeSpan, T>(k.Key.ToTime(Duration), k.Value)).OrderBy(k => k.Key).ToList();
            if (time <= keys[0].Key)
                return keys[0].Value;
            for (var i = 1; i < keys.Count; i++)
            {
                if (time <= keys[i].Key)
                {
                    var span = (keys[i].Key - keys[i - 1].Key).Ticks;
                    var amount = span == 0 ? 1f : (float)((time - keys[i - 1].Key).Ticks / (double)span);
                    return _interpolate(keys[i - 1].Value, keys[i].Value, AnimationAction.Ease(Interpolation, amount));
                }
            }
            return keys[keys.Count - 1].Value;
        }

        /// <summary>
        /// Starts playing through the animation manager; setter takes each value. Forward ends
        /// on the last value, Looped and PingPong on the first.
        /// </summary>
        public AnimationPlayerBase Play(Action<T> setter)
        {
            var player = new Player(this, setter);
            AnimationManager.Instance.Play(player);
            return player;
        }

        private class Player : AnimationPlayerBase
        {
            private readonly AnimationBase<T> _animation;
            private readonly Action<T> _setter;
            private TimeSpan _elapsed;

            public Player(AnimationBase<T> animation, Action<T> setter)
            {
                _animation = animation;
                _setter = setter;
            }

            public override void Update(GameTime gameTime)
            {
                if (IsEnded)
                    return;
                _elapsed += gameTime.ElapsedGameTime;
                var duration = _animation.Duration;
                var passLength = _animation.Type == AnimationType.PingPong ? duration + duration : duration;
                var pass = passLength <= TimeSpan.Zero ? long.MaxValue : _elapsed.Ticks / passLength.Ticks;
                if (_animation.RepeatCount > 0 && pass >= _animation.RepeatCount)
                {
                    IsEnded = true;
                    _setter(_animation.GetValue(_animation.Type == AnimationType.Forward ? duration : TimeSpan.Zero));
                    return;
                }
                var time = TimeSpan.FromTicks(_elapsed.Ticks % passLength.Ticks);
                if (time > duration)
                    time = passLength - time;
                _setter(_animation.GetValue(time));
            }
        }
    }
}
