namespace ParkingMania.Services.Store
{
    public class CoinPackMoney
    {
        public const int CoinPack1Money = 100000; // EINMAL
        public const int CoinPack2Money = 200000; // ZEHNMAL
        public const int CoinPack3Money = 500000; // FUNFZIG
        public const int CoinPack4Money = 1000000; // HUNDERT
        public static int[] PacksCount = new int[] { 1, 10, 50, 100 };
    }
}
