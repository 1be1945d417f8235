using System;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.SaveGame
{
    /// <summary>
    /// Routes loading through the primary loader, while subtree navigation is mirrored on the
    /// backup so both stay at the same depth.
    /// </summary>
    class CombinedLoader : ILoader
    {
        public CombinedLoader(ILoader loader, ILoader backupLoader)
        {
            _loader = loader;
            _backupLoader = backupLoader;
        }

        public int LoaderVersion { get { return _loader.LoaderVersion; } }

        public void OnLoadCompleted()
        {
            _loader.OnLoadCompleted();
        }

        /// <summary>
        /// Both loaders must enter and leave together or their positions diverge.
        /// </summary>
        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
            _loader.EnterSubtree(itemName, arrayElement);
            _backupLoader.EnterSubtree(itemName, arrayElement);
        }

        public void LeaveSubtree()
        {
            _loader.LeaveSubtree();
            _backupLoader.LeaveSubtree();
        }

        private static void _AssertIfItemNotLoaded(bool isLoaded, string itemName, Type type) {
            if (!isLoaded) _logger.Error("LOAD SAVE ITEM: item {0} of type {1} wasn't loaded", itemName, type);
        }

        private ILoader _loader;
        private ILoader _backupLoader;
        private static ILogger _logger = LoggerFactory.CreateLogger(typeof(CombinedLoader));
    }
}
