using System;

namespace ParkingMania.Services.GameContent
{
    public static class RandomExtensions
    {
        static readonly Random _random = new Random();

        extension(Random)
        {
            /// <summary>
            /// A random int from min up to, not including, max; min when max is not above it.
            /// </summary>
            public static int Range(int min, int max)
            {
                return max <= min ? min : _random.Next(min, max);
            }
        }
    }
}
