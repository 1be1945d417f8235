using System;

namespace ParkingMania.Services.Store
{
    /// <summary>
    /// The store as the menus see it: the platform's IStore, with its string product ids turned
    /// into ProductId and its prices into ProductInfo.
    /// </summary>
    public class Store
    {
        readonly IStore _store;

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

        void _OnProductInfoReceived(string productId, string formattedPrice)
        {
            ProductId id;
            if (Enum.TryParse(productId, out id))
                ProductInfoReceived(new ProductInfo { ProductId = id, ShopProductId = productId, FormattedPriceString = formattedPrice });
        }

        void _OnItemPurchased(string productId)
        {
            ProductId id;
            if (Enum.TryParse(productId, out id))
                PurchaseReceived(id);
        }
    }
}
