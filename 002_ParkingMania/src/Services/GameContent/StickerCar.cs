using ParkingMania.Services.Store;

namespace ParkingMania.Services.GameContent
{
    public partial class StickerCar : Sticker
    {
        public StickerCar(string imgName, int number, StickerType type) : base(imgName, number, type) {
        }

        /// <summary>
        /// Sticks the piece into the book.
        /// </summary>
        public override void GiveAward(){
            IsOpened = true;
        }
    }
}
