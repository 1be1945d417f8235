using ParkingMania.Services.Store;

namespace ParkingMania.Services.GameContent
{
    public partial class StickerCar : Sticker
    {
        /// <summary>
        /// No effect yet. The body is empty.
        /// </summary>
        public override void GiveAward(){
        }
    }
}
