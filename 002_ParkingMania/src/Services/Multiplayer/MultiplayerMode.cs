using System;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Services.Multiplayer
{
    /// <summary>
    /// A multiplayer mode whose reward is always coins. GiveReward runs the full RewardMoney Give.
    /// </summary>
    public class MultiplayerMode
    {
        /// <summary>
        /// Park before the opponent; its drives are not uploaded.
        /// </summary>
        public static readonly MultiplayerMode SpeedRace = new MultiplayerMode("speed_race", 100, 50, "mp_speed_race.png") { Difficulty = 1, LevelCount = 5 };

        /// <summary>
        /// Park before the opponent, for a higher fee and reward; a drive in the default car that
        /// ends straight may be uploaded.
        /// </summary>
        public static readonly MultiplayerMode ExpressDelivery = new MultiplayerMode("express_delivery", 250, 100, "mp_express_delivery.png") { Difficulty = 2, LevelCount = 5 };

        /// <summary>
        /// The modes the multiplayer menu offers, in the order of their numbers.
        /// </summary>
        public static readonly MultiplayerMode[] Modes = { SpeedRace, ExpressDelivery };

        /// <summary>
        /// The mode's number (its place in Modes), as replays and the server know it; -1 for none.
        /// </summary>
        public static explicit operator Int32(MultiplayerMode mode)
        {
            return Array.IndexOf(Modes, mode);
        }

        /// <summary>
        /// Difficulty, LevelCount and DirName are not set here.
        /// </summary>
        public MultiplayerMode(string name, int reward, int enterFee, string pictureName)
        {
            Name = name;
            _reward = new RewardMoney(reward);
            EnterFee = enterFee;
            PictureName = pictureName;
        }

        public string Name;
        public int Difficulty;
        public int LevelCount;
        public string DirName;
        public int EnterFee;
        public string PictureName;

        private Reward _reward;

        public int RewardNum
        {
            get { return _reward.Amount; }
        }

        public void GiveReward()
        {
            _reward.Give();
        }
    }
}
