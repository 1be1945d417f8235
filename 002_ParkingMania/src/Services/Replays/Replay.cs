/*
 * Records a car's positions and rotations frame by frame and stores them as gzip-compressed JSON
 * along with mode, level, car and player ids. Init sets the header, and each Add appends one
 * placement. Serialize writes through WriteJSON, and Deserialize reads the same layout back after
 * checking it against an embedded JSON schema. Player and IsGoodForUpload work on the stored ids,
 * mode and length.
 */
using System;
using ParkingMania.Parts;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Multiplayer;
using System.IO;
using System.IO.Compression;
using Newtonsoft.Json;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Globalization;
using ParkingMania.Services.Friends;

namespace ParkingMania.Services.Replays
{
    public class Replay
    {
        /// <summary>
        /// Starts at the current format version; Deserialize overwrites it with the stored one.
        /// </summary>
        public Int32 Version { private set; get; } = VERSION;
        public MultiplayerMode Mode { private set { _mode = value; } get { return _mode; } }
        public Int32 Level { private set; get; }
        /// <summary>
        /// Counts positions; Add keeps Rotations the same length.
        /// </summary>
        public Int32 Length { get { return Positions.Count; } }
        public String CarName { set; private get; } = "default";
        public UInt64 FacebookId { set; private get; } = 0;
        public String GameCenterId { set; private get; } = null;
        public List<Vector2> Positions { private set; get; } = new List<Vector2>();
        public List<Single> Rotations { private set; get; } = new List<Single>();

        private MultiplayerMode _mode;
        private ILogger _logger;
        /// <summary>
        /// The number of storyboard updates in 5 seconds, the most frames IsGoodForUpload accepts.
        /// </summary>
        private static readonly Int32 MAX_LENGTH = (Int32)(5 /* sec */ / Consts.IXRIVAN_STORYBOARD_UPDATE_TIME);
        private const Int32 VERSION = 2;
        /// <summary>
        /// Parsed on the first Deserialize and reused after that.
        /// </summary>
        private static Lazy<JsonSchema> JSON_SCHEMA = new Lazy<JsonSchema>(() => JsonSchema.Parse(Ixrivan.Engine.EmbeddedResources.GetResource(typeof(Replay), "Replays/Replay.JsonSchema.json")));
        /// <summary>
        /// Serialize and Deserialize both read this flag, so a stream reads back only under the
        /// same setting.
        /// </summary>
        private static readonly Boolean USE_GZIP = true;

        public void Init(MultiplayerMode mode, Int32 level, String carName)
        {
            Mode = mode;
            Level = level;
            CarName = carName;
            Version = VERSION;
        }

        public void Add(Placement placement)
        {
            Positions.Add(placement.Position);
            Rotations.Add(placement.Rotation);
        }

        public void Serialize(Stream toStream)
        {
            // leaveOpen is true, so toStream stays open after the writer and gzip stream close,
            // and the caller keeps ownership of it.
            using (GZipStream gzipStream = USE_GZIP ? new GZipStream(toStream, CompressionMode.Compress, true) : null)
            using (StreamWriter writer = new StreamWriter(!USE_GZIP ? toStream : gzipStream))
            {
                WriteJSON(writer);
            }
        }

        /// <summary>
        /// A replay as Serialize writes it; null when the JSON does not follow the replay schema.
        /// </summary>
        public static Replay Deserialize(Stream fromStream)
        {
            JObject json;
            using (GZipStream gzipStream = USE_GZIP ? new GZipStream(fromStream, CompressionMode.Decompress, true) : null)
            using (StreamReader reader = new StreamReader(!USE_GZIP ? fromStream : gzipStream))
                json = JObject.Parse(reader.ReadToEnd());
            // Text that is not JSON throws from JObject.Parse instead of giving null.
            if (!json.IsValid(JSON_SCHEMA.Value))
                return null;
            var replay = new Replay();
            replay.Version = (Int32)json["Version"];
            Int32 mode = (Int32)json["Mode"];
            // A mode index outside Modes leaves Mode null rather than throwing.
            replay.Mode = mode >= 0 && mode < MultiplayerMode.Modes.Length ? MultiplayerMode.Modes[mode] : null;
            replay.Level = (Int32)json["Level"];
            foreach (String position in json["Positions"].Values<String>())
            {
                // xy[0] is X and xy[1] is Y, both parsed with a point decimal as WriteJSON formats
                // them.
                String[] xy = position.Split(';');
                replay.Positions.Add(new Vector2(Single.Parse(xy[0], CultureInfo.InvariantCulture), Single.Parse(xy[1], CultureInfo.InvariantCulture)));
            }
            replay.Rotations.AddRange(json["Rotations"].Values<Single>());
            replay.CarName = (String)json["CarName"];
            replay.FacebookId = (UInt64)json["FacebookId"];
            replay.GameCenterId = (String)json["GameCenterId"];
            return replay;
        }

        /// <summary>
        /// The car the replay was driven in ("default" for the level's own).
        /// </summary>
        public String Car { get { return CarName; } }

        /// <summary>
        /// Who drove the replay: the friend of its Game Center id among the friends, else the
        /// Facebook user of its Facebook id, else a player of the name.
        /// </summary>
        public Friend Player(IEnumerable<Friend> friends, String name)
        {
            var friend = friends.OfType<FriendGameCenter>().FirstOrDefault(f => f.GcId == GameCenterId);
            if (friend != null)
                return friend;
            // A FacebookId of 0 counts as none recorded, and then a fake friend of the given name
            // is made.
            return FacebookId != 0 ? new FriendFacebook(FacebookId) : (Friend)new FriendFake(name);
        }

        private void WriteJSON(TextWriter writer)
        {
            using (JsonTextWriter jsonWriter = new JsonTextWriter(writer))
            {
                // The JSON writer must not close the TextWriter, because Serialize owns and
                // disposes it.
                jsonWriter.CloseOutput = false;
                jsonWriter.WriteStartObject();

                jsonWriter.WritePropertyName("Source");
                // Deserialize does not read Source back.
                jsonWriter.WriteValue("push");

                jsonWriter.WritePropertyName("Version");
                jsonWriter.WriteValue(Version);

                jsonWriter.WritePropertyName("Mode");
                jsonWriter.WriteValue((Int32)Mode);

                jsonWriter.WritePropertyName("Level");
                jsonWriter.WriteValue(Level);

                jsonWriter.WritePropertyName("Positions");
                jsonWriter.WriteStartArray();
                for (Int32 i = 0; i < Positions.Count; ++i)
                {
                    // Each position is one "X;Y" string, for example "12.5;-3", with a point
                    // whatever the device's culture.
                    String formatted = String.Format(CultureInfo.InvariantCulture, "{0};{1}", Positions[i].X, Positions[i].Y);
                    jsonWriter.WriteValue(formatted);
                }
                jsonWriter.WriteEndArray();

                jsonWriter.WritePropertyName("Rotations");
                jsonWriter.WriteStartArray();
                for (Int32 i = 0; i < Rotations.Count; ++i)
                    jsonWriter.WriteValue(Rotations[i]);
                jsonWriter.WriteEndArray();

                jsonWriter.WritePropertyName("CarName");
                jsonWriter.WriteValue(CarName);

                jsonWriter.WritePropertyName("FacebookId");
                jsonWriter.WriteValue(FacebookId);

                // Written only when set, so a stored replay may lack GameCenterId.
                if(GameCenterId != null) {
                    jsonWriter.WritePropertyName("GameCenterId");
                    jsonWriter.WriteValue(GameCenterId);
                }

                jsonWriter.WriteEndObject();
                jsonWriter.Flush();
            }
        }

        public Boolean IsGoodForUpload
        {
            get
            {
                // Rejected in SpeedRace mode, when it has more frames than MAX_LENGTH, or in
                // ExpressDelivery unless the car is "default" and the last rotation is exactly 0.
                return !(Mode == MultiplayerMode.SpeedRace || 
                         Length > MAX_LENGTH ||
                         (Mode == MultiplayerMode.ExpressDelivery && (CarName != "default" || Rotations[Rotations.Count - 1] != 0f))); // speed_race can't be uploaded
            }
        }
    }
}
