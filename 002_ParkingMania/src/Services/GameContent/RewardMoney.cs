/*
 * Gives coins. The achievement count and the collected-coins stat rise by the amount, the stats
 * are saved, and the objective service receives the reward. MultiplayerMode pays its reward with
 * this type.
 */
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.GameContent
{
    public class RewardMoney : Reward
    {
        private RewardMoney()
        {

        }

        public RewardMoney(int amount)
        {
            Amount = amount;
            PictureName = "coins.pex";
            Type = RewardType.Money;
        }

        protected override Reward _CreateClone()
        {
            return new RewardMoney();
        }

        public override void Give()
        {
            GCS.AchievementService.IncreaseRewardAchCount(this.Type, this.Amount);
            PMApplication.GameStats.TotalRewardCoinsCollected += this.Amount;
            PMApplication.GameStats.Save();

            GCS.ObjectiveService.GiveRewardTask(Type, Amount);
        }
    }
}
