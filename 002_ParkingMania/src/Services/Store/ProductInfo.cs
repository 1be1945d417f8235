/*
 * Plain holder for one store product's ids, numeric price and price text.
 */
namespace ParkingMania.Services.Store
{
    public class ProductInfo
    {
        public ProductId ProductId { set; get; } = ProductId.Undefined;
        public string ShopProductId { set; get; }
        public float Price { set; get; }
        public string FormattedPriceString { set; get; }
    }
}
