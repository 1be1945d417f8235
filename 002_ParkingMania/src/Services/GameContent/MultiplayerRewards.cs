/*
 * Holds the fixed list of multiplayer rewards and exposes it by index. GCS creates the single
 * instance as MPRewards at the end of GCS.Init, through the partial method.
 */
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Fuse;
using ParkingMania.Services.SaveGame;
using System.Collections.Generic;

namespace ParkingMania.Services.GameContent
{
    public partial class GCS
    {
        public static MultiplayerRewards MPRewards
        {
            get;
            private set;
        }

        static partial void _InitMultiplayer()
        {
            MPRewards = new MultiplayerRewards();
        }
    }

    public class MultiplayerRewards
    {
        private List<MultiplayerReward> _rewards = new List<MultiplayerReward>();

        public MultiplayerRewards()
        {
            // The order fixes the indexes: 0 gives 5 MagGlass, 1 gives 3 general boosters, and 2
            // gives 3 lives.
            _rewards.Add(new MultiplayerReward(new RewardMagGlass(5), "Img/map_menu/magnifier.png"));
            _rewards.Add(new MultiplayerReward(new RewardBooster(3), "Img/map_menu/multiplayer_boosters.png"));
            _rewards.Add(new MultiplayerReward(new RewardLives(3), "Img/map_menu/multiplayer_lives.png"));
        }

        public int RewardsNum
        {
            get
            {
                return _rewards.Count;
            }
        }

        public MultiplayerReward GetReward(int index)
        {
            // An index outside 0 to RewardsNum - 1 throws ArgumentOutOfRangeException.
            return _rewards[index];
        }
    }
}
