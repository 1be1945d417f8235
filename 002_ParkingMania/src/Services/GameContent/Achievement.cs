/*
 * One achievement: its id, type and target count come from the factory, and of its state only the
 * unlocked flag is saved, under "Achievement" followed by the id.
 */
using System;
using Ixrivan.Engine;
using ParkingMania.Services.SaveGame;

namespace ParkingMania.Services.GameContent
{
    /// <summary>
    /// Unlocked once its count reaches NumberToAchiev; IsUnlocked is saved.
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

        public Achievement(
            string id,
            AchievementType type,
            int numberToAchiev,
            AchievementService serv ) {
            _id = id;
            _type = type;
            _numberToAchiev = numberToAchiev;
        }
        
        public string Id { set { _id = value; } get { return _id; } }
        public int NumberToAchiev { set { _numberToAchiev = value; } get { return _numberToAchiev; } }
        public AchievementType Type { set { _type = value; } get { return _type; } }
        public string LeaderboardId { set { _leaderboardId = value; } get { return _leaderboardId; } }
        public string ImageName { set { _imageName = value; } }
        public string Title { set { _title = value; } }
        public string HowTo { set { _howTo = value; } }
        public string Result { set { _result = value; } }
        public string Name { set { _name = value; } }
        public bool IsUnlocked { set { _isUnlocked = value; } get { return _isUnlocked; } }

        /// <summary>
        /// Given when the achievement unlocks.
        /// </summary>
        public Reward Reward { get; set; }

        public void OnLoad(ILoader loader) {
            // A missing key loads as locked; for example, id First is read from the key
            // AchievementFirst.
            _isUnlocked = loader.Load("Achievement" + _id, false);
        }

        /// <summary>
        /// Only saverLocal is written; the server saver receives nothing from an achievement.
        /// </summary>
        public void OnSave(ISaver saverLocal, ISaver saverServer) {
            saverLocal.Save("Achievement" + _id, _isUnlocked);
        }
    }
}
