/*
 * Platform facts fixed for iOS: the Is flags report iOS alone, and PlatformString is "iOS". The
 * class also declares sysctlbyname from the system library through P/Invoke, and a HardwareVersion
 * enum listing device models.
 */
using System.Runtime.InteropServices;

namespace Ixrivan.Engine
{
    public static class Platform
    {
        /// <summary>
        /// The property argument names a sysctl entry; the output buffer and length are passed as
        /// raw IntPtr values.
        /// </summary>
        [DllImport("/usr/lib/libSystem.dylib")]
        internal extern static int sysctlbyname([MarshalAs(UnmanagedType.LPStr)] string property, System.IntPtr output, System.IntPtr oldLen, System.IntPtr newp, uint newlen);
        public enum HardwareVersion
        {
            iPhone2G,
            iPhone3G,
            iPhone3Gs,
            iPhone4,
            iPod1G,
            iPod2G,
            iPod3G,
            Simulator,
            iPad1G,
            iPad2G,
            iPad3G,
            iPadMini1G,
            iPadMini2G,
            Unknown
        }

        public static bool IsIOS { get { return true; } }
        public static bool IsAndroid { get { return false; } }
        public static bool IsWinPhone { get { return false; } }
        public static bool IsWindows { get { return false; } }
        public static string PlatformString { get { return "iOS"; } }
    }
}
