using System;
using Ixrivan.Engine;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Save and load are empty, so IsUnlocked is not persisted by this class. Most properties can
    /// be set but not read.
    /// </summary>
    public class Achievement : ISaveable {
        string _id;
        int _numberToAchiev;
        AchievementType _type;
        string _leaderboardId;
        string _imageName;
        string _title;
        string _howTo;
        string _result;
        string _name;
        bool _isUnlocked;

        /// <summary>
        /// The constructor ignores its arguments, so the fields keep their defaults until the
        /// setters are called.
        /// </summary>
        public Achievement(
            string id,
            AchievementType type,
            int numberToAchiev,
            AchievementService serv ) {
        }
        
        public string Id { set { _id = value; } }
        public int NumberToAchiev { set { _numberToAchiev = value; } }
        public AchievementType Type { set { _type = value; } }
        public string LeaderboardId { set { _leaderboardId = value; } }
        public string ImageName { set { _imageName = value; } }
        public string Title { set { _title = value; } }
        public string HowTo { set { _howTo = value; } }
        public string Result { set { _result = value; } }
        public string Name { set { _name = value; } }
        public bool IsUnlocked { set { _isUnlocked = value; } get { return _isUnlocked; } }


        public void OnLoad(ILoader loader) {
        }

        public void OnSave(ISaver saverLocal, ISaver saverServer) {
        }
    }
}
