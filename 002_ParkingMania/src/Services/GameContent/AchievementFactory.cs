using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Per-platform achievement id tables: one struct for each Android and iOS build variant, with
    /// Type as the shared key. The tables and the achievements ship in
    /// Content/Data/Achievements.json.
    /// </summary>
    public static class AchievementFactory
    {
        /// <summary>
        /// Each entry gives Type, AchievementType, Number, the reward and the iOS ids; the game
        /// reports to the paid iOS id (Pm).
        /// </summary>
        public static List<Achievement> CreateAchievements(AchievementService serv) {
            var achievements = new List<Achievement>();
            foreach (var data in GCSContentLoader.Load<List<JObject>>("Achievements.json")) {
                var ids = data.ToObject<IdsIOS>();
                var achievement = new Achievement(
                    ids.Type,
                    (AchievementType)Enum.Parse(typeof(AchievementType), (string)data["AchievementType"]),
                    (int)data["Number"],
                    serv);
                achievement.LeaderboardId = ids.Pm;
                achievement.Reward = GCSContentLoader.CreateReward((JObject)data["Reward"]);
                achievements.Add(achievement);
            }
            return achievements;
        }

        struct IdsAndroid {
            public string Type;
            public string Aja;
            public string Row;
            public string Test;

            public IdsAndroid(
                string type,
                string aja,
                string row,
                string test) {

                Type = type;
                Aja = aja;
                Row = row;
                Test = test;
            }
        }

        struct IdsIOS {
            public string Type;
            public string Pm;
            public string PmFree;
            public string PmHD;
            public string PmHDFree;
            public string PmTest;

            public IdsIOS(
                string type,
                string pm,
                string pmFree,
                string pmHD,
                string pmHDFree,
                string pmTest) {

                Type = type;
                Pm = pm;
                PmFree = pmFree;
                PmHD = pmHD;
                PmHDFree = pmHDFree;
                PmTest = pmTest;
            }
        }
    }
}
