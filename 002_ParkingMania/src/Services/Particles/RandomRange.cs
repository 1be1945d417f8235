using System;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.Particles
{
    public static class RandomRange
    {
        extension(Random)
        {
            /// <summary>
            /// A random number from min up to max.
            /// </summary>
            public static float Range(float min, float max)
            {
                return min + (float)RandomGenerator.GetRandom().NextDouble() * (max - min);
            }
        }
    }
}
