using System;

namespace Ixrivan.Engine.Animation
{
    /// <summary>
    /// A keyframe time that is either a percentage or an absolute TimeSpan. Type tells which field
    /// applies; the other field keeps its default value.
    /// </summary>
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

        public KeyTimeType Type { get; private set; }

        public int Percent { get; private set; }

        public TimeSpan Time { get; private set; }
    }
}
