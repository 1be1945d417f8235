using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Fuse;

namespace ParkingMania.Services
{
    /// <summary>
    /// One value of the remote game configuration. GetInt reads it by name from what Fuse sent, or
    /// from the defaults shipped in Content/Data/GameConfig.json where Fuse sent none.
    /// </summary>
    public class GameConfigParam
    {
        public const string DEFAULTS_FILE = "Content/Data/GameConfig.json";

        public readonly int internalVal;

        /// <summary>
        /// The keys of an extra life's price in a changed configuration (InAppLife), each
        /// holding the price's default.
        /// </summary>
        public static readonly GameConfigParam ExtralifeBASE = new GameConfigParam(100);
        public static readonly GameConfigParam ExtralifeDELTA = new GameConfigParam(20);
        public static readonly GameConfigParam ExtralifeMULTIPLIER = new GameConfigParam(1);

        public GameConfigParam(int value)
        {
            internalVal = value;
        }

        public static GameConfigParam GetInt(string name)
        {
            string value;
            if (!FuseGameConfiguration.Values.TryGetValue(name, out value))
                value = _Defaults[name];
            return new GameConfigParam(int.Parse(value));
        }

        /// <summary>
        /// A value that is not a number, such as an address.
        /// </summary>
        public static string GetString(string name)
        {
            string value;
            return FuseGameConfiguration.Values.TryGetValue(name, out value) ? value : _Defaults[name];
        }

        private static Dictionary<string, string> _Defaults
        {
            get
            {
                if (_defaults == null)
                    using (var reader = new StreamReader(TitleContainer.OpenStream(DEFAULTS_FILE)))
                        _defaults = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
                return _defaults;
            }
        }

        private static Dictionary<string, string> _defaults;
    }
}
