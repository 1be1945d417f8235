/*
 * Gives access to the root view controller of the key window, where the sharer presents its
 * activity sheet.
 */
using UIKit;
using Ixrivan.Engine.Services;

namespace ParkingMania.Utils
{  
    public static class IOSUtils
    {
        public enum IOSVersion
        {
            iOS5, iOS6, iOS7, Unknown
        }

        public static UIViewController MainViewController { get { return UIApplication.SharedApplication.KeyWindow.RootViewController; } }

    }
}
