/*
 * Entry point: starts UIKit with the delegate class registered as AppDelegate.
 */
using UIKit;

namespace ParkingMania_iOS
{
    public class Application
    {
        static void Main(string[] args)
        {
            UIApplication.Main(args, null, "AppDelegate");
        }
    }
}
