using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace Ixrivan.Engine
{
    /// <summary>
    /// What the game's Content/Data/GameInfo.json tells of the version that runs: its links and
    /// whether it saves on a server.
    /// </summary>
    public class GameVersion
    {
        public const string FILE = "Content/Data/GameInfo.json";

        private static GameVersion _instance;

        public static GameVersion Instance { get { return _instance ?? (_instance = new GameVersion()); } }

        private GameVersion()
        {
            using (var reader = new StreamReader(TitleContainer.OpenStream(FILE)))
                GameInfo = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
        }

        public IDictionary<string, string> GameInfo { get; private set; }

        public bool SaveOnServer { get { return GameInfo["saveOnServer"] == "true"; } }
    }
}
