/*
 * Holds one shared System.Random, created once when the class is first used.
 */
using System;

using Microsoft.Xna.Framework;

using ParkingMania.Utils;

namespace ParkingMania.Utils {
    public static class Rand {
        private static Random _random = new Random();
    }
}
