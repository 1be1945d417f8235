/*
 * Gives boosters of one kind. The constructor maps the BoosterType to a RewardType. Give counts
 * the boosters in game stats and achievements, then adds them to the car service's booster stock.
 */
using ParkingMania.States.MapMenu;
using System;

namespace ParkingMania.Services.GameContent
{
    public class RewardBooster : Reward
    {
        BoosterType _boosterToGive;

        private RewardBooster()
        {

        }

        public RewardBooster(int amount, BoosterType type = BoosterType.General)
        {
            Amount = amount;
            PictureName = "booster_button_up.png";
            _boosterToGive = type;

            // General, Special and Health map to their reward types. Any other value leaves Type
            // at its default.
            switch (type)
            {
                case BoosterType.General:
                    Type = RewardType.GeneralBooster;
                    break;
                case BoosterType.Special:
                    Type = RewardType.SpecialBooster;
                    break;
                case BoosterType.Health:
                    Type = RewardType.BoosterEnergy;
                    break;
            }
        }

        protected override Reward _CreateClone()
        {
            return new RewardBooster();
        }

        public override void Give()
        {
            PMApplication.GameStats.TotalRewardBoostersCollected += this.Amount;
            // Stats are saved right after counting, before the boosters are added.
            PMApplication.GameStats.Save();

            GCS.AchievementService.IncreaseRewardAchCount(Type, Amount);

            GCS.CarService.BoosterService.AddBoosters(_boosterToGive, Amount);
        }

        protected override void _CloneParamsTo(Reward clone)
        {
            // The booster kind is not part of the base copy, so it is set here, after
            // base._CloneParamsTo.
            base._CloneParamsTo(clone);
            (clone as RewardBooster)._boosterToGive = _boosterToGive;
        }
    }
}
