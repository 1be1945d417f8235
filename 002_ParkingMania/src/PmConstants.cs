using ParkingMania.Services;
using ParkingMania.Services.SaveGame;

namespace ParkingMania
{
    /// <summary>
    /// The game's constants and settings.
    /// </summary>
    public static class PmConstants
    {
        /// <summary>
        /// Where the replays of the levels driven are written, beside the save.
        /// </summary>
        public static string ReplaysFolder { get { return System.IO.Path.Combine(SaveGameService.Instance.Folder, "Replays"); } }

        public static class Http
        {
            /// <summary>
            /// How long a request to a server may take.
            /// </summary>
            public const int DefaultHttpTimeoutMs = 10000;

            /// <summary>
            /// The multiplayer server's address, the MP_SERVER_URL setting of the game's
            /// configuration.
            /// </summary>
            public static string MultiplayerServerUrl { get { return GameConfigParam.GetString("MP_SERVER_URL"); } }
        }
    }
}
