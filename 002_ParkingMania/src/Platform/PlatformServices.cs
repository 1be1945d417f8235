using ParkingMania.Services;
using ParkingMania.Services.Store;

namespace ParkingMania.Platform
{
    /// <summary>
    /// Static access point for the platform services of the iOS build: the game creates them
    /// once at its start.
    /// </summary>
    public static class PlatformServices
    {
        public static IFuse Fuse { get; private set; }

        /// <summary>
        /// The platform's store; the menus use it through Store.Instance.
        /// </summary>
        public static IStore Store { get; private set; }

        public static void Create()
        {
            Fuse = new FuseIOS();
            Fuse.Init();
            Store = InAppFactory.CreateStore();
        }
    }
}
