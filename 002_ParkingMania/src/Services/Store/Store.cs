using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Services.Store
{
    /// <summary>
    /// The store as the menus see it: the platform's IStore, with its string product ids turned
    /// into ProductId and its prices into ProductInfo. What is bought for good is kept in
    /// PMApplication.StoreData.
    /// </summary>
    public class Store
    {
        readonly IStore _store;

        /// <summary>
        /// What each product gives when it is bought.
        /// </summary>
        readonly Dictionary<ProductId, InApp> _inApps = InAppFactory.CreateInApps().ToDictionary(a => a.ProductId);

        public Store(IStore store)
        {
            _store = store;
            _store.ProductInfoReceived += _OnProductInfoReceived;
            _store.ItemPurchased += _OnItemPurchased;
            Instance = this;
        }

        public static Store Instance { get; private set; }

        public event Action<ProductInfo> ProductInfoReceived = delegate { };

        public event Action<ProductId> PurchaseReceived = delegate { };

        /// <summary>
        /// The prices come through ProductInfoReceived.
        /// </summary>
        public void RequestPrices()
        {
            _store.RequestPrices(InAppFactory.ShopProductIds, InAppFactory.ConsumableTypes);
        }

        /// <summary>
        /// Each restored product comes through PurchaseReceived.
        /// </summary>
        public void RestorePurchases()
        {
            _store.RestorePurchases();
        }

        /// <summary>
        /// Price is the number in the formatted price.
        /// </summary>
        void _OnProductInfoReceived(string productId, string formattedPrice)
        {
            ProductId id;
            if (!Enum.TryParse(productId, out id))
                return;
            float price;
            float.TryParse(new string(formattedPrice.Where(c => char.IsDigit(c) || c == '.').ToArray()), NumberStyles.Float, CultureInfo.InvariantCulture, out price);
            ProductInfoReceived(new ProductInfo { ProductId = id, ShopProductId = productId, Price = price, FormattedPriceString = formattedPrice });
        }

        /// <summary>
        /// Only the store of the running game gives what is bought: a store an earlier game in
        /// the same process left gets the same payments.
        /// </summary>
        void _OnItemPurchased(string productId)
        {
            ProductId id;
            if (Instance != this || !Enum.TryParse(productId, out id))
                return;
            _Unlock(id);
            PurchaseReceived(id);
        }

        /// <summary>
        /// The in-app object of a product the game sells; null for any other id.
        /// </summary>
        public InApp GetProduct(ProductId id)
        {
            InApp inApp;
            return _inApps.TryGetValue(id, out inApp) ? inApp : null;
        }

        /// <summary>
        /// The product's in-app object gives what it brings; the save keeps it.
        /// </summary>
        void _Unlock(ProductId id)
        {
            var inApp = GetProduct(id);
            if (inApp == null)
                return;
            inApp.PurchaseSuccessful();
            PMApplication.Save("purchase");
        }
    }
}
