/*
 * Gives lives. Give adds the amount to the TotalRewardGoldenHelmetFound stat, saves the stats, and
 * passes the type and amount to the objective service. Unlike the coin, ticket and MagGlass
 * rewards, it changes no achievement count.
 */
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.GameContent
{
    public class RewardLives : Reward
    {
        private RewardLives()
        {

        }

        public RewardLives(int amount)
        {
            Amount = amount;
            PictureName = "lives.png";
            Type = RewardType.Life;
        }

        protected override Reward _CreateClone()
        {
            return new RewardLives();
        }

        public override void Give()
        {
            PMApplication.GameStats.TotalRewardGoldenHelmetFound += this.Amount;
            PMApplication.GameStats.Save();
            GCS.ObjectiveService.GiveRewardTask(Type, Amount);
        }
    }
}
