using System.IO;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Reads the game content the services serve from the JSON files in Content/Data.
    /// </summary>
    public static class GCSContentLoader
    {
        public const string DATA_FOLDER = "Content/Data";

        public static T Load<T>(string fileName)
        {
            using (var reader = new StreamReader(TitleContainer.OpenStream(DATA_FOLDER + "/" + fileName)))
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
        }
    }
}
