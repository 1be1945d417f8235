/*
 * Answers every request synchronously by raising the base store's events. Prices come from the
 * InApp list's own PriceString values, and restores finish immediately.
 */
using System.Collections.Generic;

namespace ParkingMania.Services.Store
{
    /// <summary>
    /// Test store: prices and restores complete at once, and every purchase fails with PaymentInvalid.
    /// </summary>
    internal class StoreFake: IStore
    {
        private const int WAITING_TIME_PRICES_MS = 1000;
        private const int WAITING_TIME_PURCHASE_MS = 1000;

        private List<InApp> _products = null;

        public StoreFake(List<InApp> inApps) { _products = inApps; }

        public override void Dispose() { }

        public override void RequestPrices(string[] ids, bool[] consumableTypes)
        {
            PricesReceived();
        }

        public override void CancelRequestPrices() { }

        public override bool CanMakePayments() { return true; }

        public override bool CanRestorePurchases() { return true; }

        public override void RequestPayment(string productId)
        {
            _OnItemPurchased(productId);
        }

        public override void RestorePurchases()
        {
            _PurchasesRestored();
        }

        /// <summary>
        /// Reports every product given to the constructor, each with its current PriceString.
        /// </summary>
        private void PricesReceived() { _products.ForEach(p => RaiseProductInfoReceived(p.ShopProductId, p.PriceString)); }

        private void _PurchasesRestored() { RaiseRestorePurchasesFinished(); }

        private void _OnItemPurchased(string shopProductId)
        {
            // And immediately - purchase was not successful
            RaiseTransactionFailed(StoreError.PaymentInvalid);
            // Raised after the failure, so listeners see the failure first.
            RaisePaymentFinished(shopProductId);
        }
    }
}
