using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.Data;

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

        /// <summary>
        /// The car and object definitions the levels place, by name.
        /// </summary>
        public static CarsData CarsData { get; private set; }

        public static ObjectsData ObjectsData { get; private set; }

        public static List<JObject> LevelPacks { get; private set; }

        /// <summary>
        /// A fresh copy of the sign-in rewards on every read, none of them given.
        /// </summary>
        public static List<Reward> DailyRewards
        {
            get { return _dailyRewards.Select(r => (Reward)r.Clone()).ToList(); }
        }

        private static List<Reward> _dailyRewards;

        /// <summary>
        /// Reads the content files; the cars must exist before the rewards that give one.
        /// </summary>
        public static void Load()
        {
            CarsData = new CarsData();
            CarsData.AddRange(Load<List<CarData>>("CarsData.json"));
            ObjectsData = new ObjectsData();
            ObjectsData.AddRange(Load<List<ObjectData>>("Objects.json"));
            LevelPacks = Load<List<JObject>>("LevelPacks.json");
        }

        public static void LoadRewards()
        {
            _dailyRewards = Load<List<JObject>>("DailyRewards.json").Select(CreateReward).ToList();
        }

        /// <summary>
        /// A reward as the content writes it: {"Type": "Money", "Amount": 100}, or
        /// {"Type": "Car", "Car": "jeep"}.
        /// </summary>
        public static Reward CreateReward(JObject data)
        {
            var type = (RewardType)Enum.Parse(typeof(RewardType), (string)data["Type"]);
            int amount = (int?)data["Amount"] ?? 1;
            switch (type)
            {
                case RewardType.Money:
                    return new RewardMoney(amount);
                case RewardType.Ticket:
                    return new RewardTicket(amount);
                case RewardType.MagGlass:
                    return new RewardMagGlass(amount);
                case RewardType.Life:
                    return new RewardLives(amount);
                case RewardType.Car:
                    return new RewardCar(GCS.CarService.GetCarById((string)data["Car"]));
                case RewardType.SpecialBooster:
                    return new RewardBooster(amount, BoosterType.Special);
                case RewardType.BoosterEnergy:
                    return new RewardBooster(amount, BoosterType.Health);
                default:
                    return new RewardBooster(amount);
            }
        }

        /// <summary>
        /// The content form of a reward other than a car.
        /// </summary>
        public static JObject SaveReward(Reward reward)
        {
            return new JObject { ["Type"] = reward.Type.ToString(), ["Amount"] = reward.Amount };
        }

        /// <summary>
        /// The objectives of a car or pack: "Objectives": [{"Type": "LevelPassed", "Amount": 5}].
        /// </summary>
        public static IEnumerable<Objective> CreateObjectives(JObject data)
        {
            var objectives = data["Objectives"] as JArray;
            if (objectives == null)
                return Enumerable.Empty<Objective>();
            return objectives.Select(o => new Objective((ObjectiveType)Enum.Parse(typeof(ObjectiveType), (string)o["Type"]), (int)o["Amount"])).ToList();
        }
    }
}
