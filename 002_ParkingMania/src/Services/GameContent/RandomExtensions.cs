using System;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.GameContent
{
    public static class RandomExtensions
    {
        extension(Random)
        {
            /// <summary>
            /// A random int from min up to, not including, max; min when max is not above it.
            /// </summary>
            public static int Range(int min, int max)
            {
                return max <= min ? min : RandomGenerator.GetRandom().Next(min, max);
            }
        }
    }
}
