using System;

namespace ParkingMania.Services.Particles
{
    public static class RandomRange
    {
        static readonly Random _random = new Random();

        extension(Random)
        {
            /// <summary>
            /// A random number from min up to max.
            /// </summary>
            public static float Range(float min, float max)
            {
                return min + (float)_random.NextDouble() * (max - min);
            }
        }
    }
}
