/*
 * Gives tickets. Give raises the achievement count and the collected-tickets stat by the amount,
 * saves the stats, and passes the type and amount to the objective service. The private
 * constructor is used only for cloning.
 */
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.GameContent
{
    public class RewardTicket : Reward
    {
        private RewardTicket()
        {

        }

        public RewardTicket(int amount)
        {
            Amount = amount;
            PictureName = "golden_ticket_big.png";
            Type = RewardType.Ticket;
        }

        protected override Reward _CreateClone()
        {
            return new RewardTicket();
        }

        public override void Give()
        {
            GCS.AchievementService.IncreaseRewardAchCount(this.Type, this.Amount);
            PMApplication.GameStats.TotalRewardTicketsCollected += this.Amount;
            PMApplication.GameStats.Save();
            GCS.ObjectiveService.GiveRewardTask(Type, Amount);
        }
    }
}
