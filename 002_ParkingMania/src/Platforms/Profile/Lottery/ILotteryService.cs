namespace ParkingMania.Platforms.Profile.Lottery
{
    /// <summary>
    /// Whether the car shop offers the lottery.
    /// </summary>
    public interface ILotteryService
    {
        bool IsLotteryAvailableInCarShop { get; }
    }
}
