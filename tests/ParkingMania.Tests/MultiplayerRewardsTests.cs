/*
 * Walks through every multiplayer reward of a fresh game. For each one it collects the
 * description, checks that it has a picture and gives it, then compares the counters read before
 * with the counters read after. The new TestGame() is never stored and is created only to start
 * the services that GCS and PMApplication expose.
 */
using System.Collections.Generic;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    public class MultiplayerRewardsTests
    {
        [Fact]
        public void AfterTheStartTheMultiplayerRewardsGiveMagnifiersBoostersAndLives()
        {
            new TestGame();
            var rewards = GCS.MPRewards;
            var stats = PMApplication.GameStats;
            var magGlasses = stats.TotalRewardMagGlassCollected;
            var boosters = GCS.CarService.BoosterService.GetCount(BoosterType.General);
            var lives = stats.TotalRewardGoldenHelmetFound;
            var descriptions = new List<string>();

            for (var i = 0; i < rewards.RewardsNum; i++)
            {
                descriptions.Add(rewards.GetReward(i).Description);
                Assert.NotNull(rewards.GetReward(i).RewardImage.Picture);
                rewards.GetReward(i).Give();
            }

            // Exactly three rewards, in this order, and each adds its amount to one counter: 5
            // magnifying glasses, 3 General boosters and 3 golden helmet lives.
            Assert.Equal(new[] { "5 magnifying glasses", "3 boosters", "3 lives" }, descriptions);
            Assert.Equal(magGlasses + 5, stats.TotalRewardMagGlassCollected);
            Assert.Equal(boosters + 3, GCS.CarService.BoosterService.GetCount(BoosterType.General));
            Assert.Equal(lives + 3, stats.TotalRewardGoldenHelmetFound);
        }
    }
}
