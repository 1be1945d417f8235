using System;
using System.Collections.Generic;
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
        /// One in-app object for each product sold, giving what a purchase of it brings.
        /// </summary>
        public static List<InApp> CreateInApps()
        {
            return _products.Select(_CreateInApp).ToList();
        }

        static InApp _CreateInApp(ProductId id)
        {
            InApp inApp;
            if (id >= ProductId.LevelPack1 && id <= ProductId.LevelPack3)
                inApp = new InAppLevelPack { LevelPackNum = id - ProductId.LevelPack1 };
            else if (CoinPackMoney.GetMoney(id) > 0)
                inApp = new InAppCoinPack { CoinsAmount = CoinPackMoney.GetMoney(id) };
            else if (id >= ProductId.MP_Car1 && id <= ProductId.MP_Car10)
                inApp = new InAppCar();
            else
            {
                switch (id)
                {
                    case ProductId.All: inApp = new InAppBuyAll(); break;
                    case ProductId.AdsRemoval: inApp = new InAppAdsRemoval(); break;
                    case ProductId.GoldenCar: inApp = new InAppGoldenCar(); break;
                    case ProductId.TicketPack: inApp = new InAppTicketpack(CoinPackMoney.TicketPackTickets); break;
                    case ProductId.DoubleCoins: inApp = new InAppCoinsMultiplier(2); break;
                    case ProductId.MagnifyingGlass: inApp = new InAppMagnifyingGlass(); break;
                    case ProductId.ExtraCar: inApp = new InAppExtraCar(); break;
                    case ProductId.Life: inApp = new InAppLife(); break;
                    case ProductId.ThreeLives: inApp = new InApp3Lifes(); break;
                    case ProductId.CollectionCarHint: inApp = new InAppCollectionCarHint(); break;
                    default: inApp = new InAppMagGlassLocal(); break;
                }
            }
            inApp.ProductId = id;
            inApp.ShopProductId = id.ToString();
            return inApp;
        }

        /// <summary>
        /// The platform's store (the test version's StoreFake fails every payment), wrapped in
        /// the Store the menus use, which asks for the prices at once (this also starts observing
        /// the payments left from an earlier run).
        /// </summary>
        public static IStore CreateStore()
        {
            var store = Version.IsTest ? new StoreFake(CreateInApps()) : (IStore)new StoreIOS();
            new Store(store).RequestPrices();
            return store;
        }
    }
}
