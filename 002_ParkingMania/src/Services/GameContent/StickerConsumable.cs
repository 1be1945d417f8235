namespace ParkingMania.Services.GameContent
{
    public partial class StickerConsumable : Sticker
    {
        Reward _reward;

        /// <summary>
        /// No award is given. _reward is never used.
        /// </summary>
        public override void GiveAward() {
        }
   }
}
