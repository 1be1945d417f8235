using System;

namespace Ixrivan.Engine.Services
{
    /// <summary>
    /// The random numbers the engine and the game share.
    /// </summary>
    public static class RandomGenerator
    {
        private static readonly Random _random = new Random();

        public static Random GetRandom()
        {
            return _random;
        }
    }
}
