using ParkingMania.Services;

namespace ParkingMania.Platforms.Profile.Lottery
{
    /// <summary>
    /// The game's configuration switches the car shop's lottery on (LOTTERY_IN_CAR_SHOP 1) or
    /// off (0); it is read each time it is asked for.
    /// </summary>
    public class LotteryService : ILotteryService
    {
        public bool IsLotteryAvailableInCarShop
        {
            get { return GameConfigParam.GetInt("LOTTERY_IN_CAR_SHOP").internalVal != 0; }
        }
    }
}
