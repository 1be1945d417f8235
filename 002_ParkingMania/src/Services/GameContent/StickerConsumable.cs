/*
 * A sticker that stands for a reward: GiveAward marks it opened and then gives the reward passed
 * to the constructor.
 */
namespace ParkingMania.Services.GameContent
{
    public partial class StickerConsumable : Sticker
    {
        Reward _reward;

        public StickerConsumable(string imageName, Reward reward) : base(imageName, StickerType.Consumable) {
            _reward = reward;
        }

        /// <summary>
        /// Gives the sticker's reward.
        /// </summary>
        public override void GiveAward() {
            IsOpened = true;
            _reward.Give();
        }
   }
}
