/*
 * Mutable static screen and menu sizes. The menu defaults are twice 960 by 640, and UiSystem sizes
 * its root render node from MenuWidth and MenuHeight.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Ixrivan.Engine
{
    public static class PlatformPreferences
    {
        public static int MenuWidth = 960 * 2;

        public static int MenuHeight = 640 * 2;

        public static float MenuScale = 1.0f;

        public static int ScreenHeight;

        public static int ScreenWidth;

        public static float ScreenScale;
        public static int RealDeviceWidth = 1024;
        public static int RealDeviceHeight = 768;
        public static int RealDeviceDpi = 1;
    }
}
