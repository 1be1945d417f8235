namespace ParkingMania.Services.Store
{
    public class CoinPackMoney
    {
        public const int CoinPack1Money = 100000; // EINMAL
        public const int CoinPack2Money = 200000; // ZEHNMAL
        public const int CoinPack3Money = 500000; // FUNFZIG
        public const int CoinPack4Money = 1000000; // HUNDERT
        public static int[] PacksCount = new int[] { 1, 10, 50, 100 };

        /// <summary>
        /// Tickets a ticket pack gives.
        /// </summary>
        public const int TicketPackTickets = 10;

        /// <summary>
        /// Coins a coin pack gives, its Alt price variant as many; 0 for any other product.
        /// </summary>
        public static int GetMoney(ProductId id)
        {
            var money = new[] { CoinPack1Money, CoinPack2Money, CoinPack3Money, CoinPack4Money };
            if (id >= ProductId.CoinPack1 && id <= ProductId.CoinPack4)
                return money[id - ProductId.CoinPack1];
            if (id >= ProductId.CoinPack1Alt && id <= ProductId.CoinPack4Alt)
                return money[id - ProductId.CoinPack1Alt];
            return 0;
        }
    }
}
