/*
 * A keyframe time given either as a percent of an animation's duration or as a fixed TimeSpan. The
 * private constructors set Type, and ToTime reads Type to pick which field applies.
 */
using System;

namespace Ixrivan.Engine.Animation
{
    public struct KeyTime
    {
        private KeyTime(int percent)
            : this()
        {
            Type = KeyTimeType.Percent;
            Percent = percent;
        }

        private KeyTime(TimeSpan time)
            : this()
        {
            Type = KeyTimeType.Time;
            Time = time;
        }

        public static KeyTime FromPercent(int percent)
        {
            return new KeyTime(percent);
        }

        public static KeyTime FromTimeSpan(TimeSpan time)
        {
            return new KeyTime(time);
        }

        /// <summary>
        /// The time of the key within an animation of the given duration.
        /// </summary>
        public TimeSpan ToTime(TimeSpan duration)
        {
            // Ticks are multiplied before dividing by 100, so 50 percent of 2 seconds gives 1
            // second; integer division drops leftover ticks.
            return Type == KeyTimeType.Percent ? TimeSpan.FromTicks(duration.Ticks * Percent / 100) : Time;
        }

        public KeyTimeType Type { get; private set; }

        public int Percent { get; private set; }

        public TimeSpan Time { get; private set; }
    }
}
