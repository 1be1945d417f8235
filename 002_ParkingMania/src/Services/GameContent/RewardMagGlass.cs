/*
 * Gives MagGlass items. Give raises the achievement count, adds to the collected stat, saves the
 * stats, then passes the type and amount to the objective service. The private constructor is used
 * only for cloning.
 */
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.GameContent
{
    public class RewardMagGlass : Reward
    {
        private RewardMagGlass()
        {

        }

        public RewardMagGlass(int amount)
        {
            Amount = amount;
            PictureName = "magnifier.png";
            Type = RewardType.MagGlass;
        }

        protected override Reward _CreateClone()
        {
            return new RewardMagGlass();
        }

        public override void Give()
        {
            GCS.AchievementService.IncreaseRewardAchCount(this.Type, this.Amount);
            PMApplication.GameStats.TotalRewardMagGlassCollected += this.Amount;
            PMApplication.GameStats.Save();
            GCS.ObjectiveService.GiveRewardTask(Type, Amount);
        }
    }
}
