using System;

using Microsoft.Xna.Framework;

using ParkingMania.Score;
using ParkingMania.Utils;
using ParkingMania.Debug;

namespace ParkingMania.Utils {
    public static class Rand {
        private static Random _random = new Random();
    }
}
