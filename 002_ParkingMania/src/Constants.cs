/*
 * Fixed screen size, a density derived from the width, and the window origin, all as static
 * values.
 */
using Microsoft.Xna.Framework;

using ParkingMania.Debug;
using ParkingMania.Parts;

namespace ParkingMania
{
    internal static class Constants
    {
        public static int GAME_W = 1024;
		public static int GAME_H = 640;
        /// <summary>
        /// Computed once when the type loads, 1024/10 = 102 in integer division, so a later change
        /// to GAME_W leaves it at 102.
        /// </summary>
        public static int GAME_DPI = GAME_W/10;
		
		public static readonly int WINDOW_X = 0;
		public static readonly int WINDOW_Y = WINDOW_X;
    }
}
