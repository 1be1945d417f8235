namespace ParkingMania.Model
{
    /// <summary>
    /// How the game is set up to play.
    /// </summary>
    public static class GameInfo
    {
        /// <summary>
        /// A debugging mode in which the car's collisions count as traffic collisions.
        /// </summary>
        public static bool IsNoCollide = false;

        /// <summary>
        /// Whether this version shows ads (Content/Data/GameInfo.json's adsSupported).
        /// </summary>
        public static bool IsAdsSupported { get { return Ixrivan.Engine.GameVersion.Instance.GameInfo["adsSupported"] == "true"; } }
    }
}
