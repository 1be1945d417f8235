using System.IO;
using Ixrivan.Engine.Tools;

namespace ParkingMania.Services
{
    /// <summary>
    /// Where the game keeps what it downloads: the user's personal folder, made where it is not.
    /// </summary>
    public static class GameEnvironment
    {
        public static string DirOrPackageToRead { get { return Directory.CreateDirectory(FileStorage.PersonalUserCatalogPath).FullName; } }

        /// <summary>
        /// The file of a Facebook user's downloaded picture in DirOrPackageToRead.
        /// </summary>
        public static string GetFbPicCachePath(ulong facebookId)
        {
            return "fb_pic_" + facebookId + ".bgra";
        }
    }
}
