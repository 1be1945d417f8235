using System;
using System.Linq;

namespace ParkingMania.Services.Store
{
    /// <summary>
    /// Static factory for in-app store objects.
    /// </summary>
    internal static class InAppFactory
    {
        /// <summary>
        /// Products used up when bought; the others are owned for good and can be restored.
        /// </summary>
        static readonly ProductId[] _consumables =
        {
            ProductId.CoinPack1, ProductId.CoinPack2, ProductId.CoinPack3, ProductId.CoinPack4,
            ProductId.CoinPack1Alt, ProductId.CoinPack2Alt, ProductId.CoinPack3Alt, ProductId.CoinPack4Alt,
            ProductId.TicketPack, ProductId.ExtraCar, ProductId.Life, ProductId.ThreeLives,
            ProductId.CollectionCarHint, ProductId.MagnifyingGlassLocal
        };

        /// <summary>
        /// Every product the game sells, from All up to the restore button, which is none.
        /// </summary>
        static readonly ProductId[] _products = Enum.GetValues(typeof(ProductId)).Cast<ProductId>()
            .Where(id => id >= ProductId.All && id < ProductId.RestorePurcases).ToArray();

        /// <summary>
        /// The store names a product by its ProductId's name.
        /// </summary>
        public static string[] ShopProductIds { get { return _products.Select(id => id.ToString()).ToArray(); } }

        public static bool[] ConsumableTypes { get { return _products.Select(id => _consumables.Contains(id)).ToArray(); } }

        /// <summary>
        /// The platform's store, wrapped in the Store the menus use, which asks for the prices at
        /// once (this also starts observing the payments left from an earlier run).
        /// </summary>
        public static IStore CreateStore()
        {
            var store = new StoreIOS();
            new Store(store).RequestPrices();
            return store;
        }
    }
}
