using Ixrivan.Engine.Storage;
using Ixrivan.Engine.Services;

namespace ParkingMania.Services.SaveGame
{
    public static class SaveGameLoaders
    {
        public static ILoader Default = null;
    }

    /// <summary>
    /// Loader that loads nothing and reports the JSON loader's version.
    /// </summary>
    public class SaveGameDefaultLoader : ILoader
    {
        public int LoaderVersion { get { return SaveGameJsonLoader250.VERSION; } }

        public void OnLoadCompleted()
        {
        }

        public void EnterSubtree(string itemName, int arrayElement = -1)
        {
        }

        public void LeaveSubtree()
        {
        }
    }
}
