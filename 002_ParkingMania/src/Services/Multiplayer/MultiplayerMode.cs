using ParkingMania.Services.GameContent;

namespace ParkingMania.Services.Multiplayer
{
    /// <summary>
    /// A multiplayer mode whose reward is always coins. GiveReward runs the full RewardMoney Give.
    /// </summary>
    public class MultiplayerMode
    {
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
