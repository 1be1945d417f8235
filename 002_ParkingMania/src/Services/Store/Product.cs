using System.Globalization;
using StoreKit;

namespace ParkingMania.Services.Store
{
    /// <summary>
    /// A product of the App Store as StoreIOS requested it: its id, whether it is used up when
    /// bought, and, once the App Store answered, the payment that buys it and its price.
    /// </summary>
    public class Product
    {
        public Product(string id, bool isConsumable)
        {
            ID = id;
            IsConsumable = isConsumable;
        }

        public string ID { get; private set; }

        public bool IsConsumable { get; private set; }

        public SKPayment ProductData { get; private set; }

        public string FormattedPrice { get; private set; }

        public void SetProductData(SKProduct product)
        {
            ProductData = SKPayment.CreateFrom(product);
            FormattedPrice = product.PriceLocale.CurrencySymbol + product.Price.FloatValue.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
