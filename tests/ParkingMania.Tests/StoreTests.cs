using System.Collections.Generic;
using System.Linq;
using ParkingMania.Platform;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;
using StoreKit;
using Xunit;

namespace ParkingMania.Tests
{
    public class StoreTests
    {
        [Fact]
        public void ProductsComeWithTheirAppStorePrices()
        {
            var infos = new List<ProductInfo>();
            RunningGame.Run(() =>
            {
                Store.Instance.ProductInfoReceived += infos.Add;
                Store.Instance.RequestPrices();
            }, () => infos.Count >= AppStoreStandIn.Prices.Count);

            Assert.Equal(AppStoreStandIn.Prices.Keys.OrderBy(k => k), infos.Select(i => i.ShopProductId).OrderBy(k => k));
            var golden = infos.Single(i => i.ProductId == ProductId.GoldenCar);
            Assert.Equal("$" + AppStoreStandIn.Prices["GoldenCar"], golden.FormattedPriceString);
            Assert.Equal(float.Parse(AppStoreStandIn.Prices["GoldenCar"], System.Globalization.CultureInfo.InvariantCulture), golden.Price);
        }

        [Fact]
        public void UnpaidPurchaseFailsAndUnlocksNothing()
        {
            var errors = new List<StoreError>();
            var finished = new List<string>();
            var purchased = new List<ProductId>();
            RunningGame.Run(() =>
            {
                PlatformServices.Store.TransactionFailed += errors.Add;
                PlatformServices.Store.PaymentFinished += finished.Add;
                Store.Instance.PurchaseReceived += purchased.Add;
                PlatformServices.Store.RequestPayment(ProductId.GoldenCar.ToString());
            }, () => finished.Count > 0);

            Assert.Equal(new[] { StoreError.NotAuthorized }, errors);
            Assert.Equal(new[] { "GoldenCar" }, finished);
            Assert.Empty(purchased);
            Assert.False(PMApplication.StoreData.GoldenCarBought);
        }

        [Fact]
        public void PaidPurchaseUnlocksItsProduct()
        {
            var purchased = new List<ProductId>();
            var errors = new List<StoreError>();
            var hadGoldenCar = true;
            RunningGame.Run(() =>
            {
                hadGoldenCar = PMApplication.StoreData.GoldenCarBought;
                PlatformServices.Store.TransactionFailed += errors.Add;
                Store.Instance.PurchaseReceived += purchased.Add;
                AppStoreStandIn.PayNextPayment(ProductId.GoldenCar.ToString());
                PlatformServices.Store.RequestPayment(ProductId.GoldenCar.ToString());
            }, () => purchased.Count > 0);

            Assert.False(hadGoldenCar);
            Assert.Equal(new[] { ProductId.GoldenCar }, purchased);
            Assert.True(PMApplication.StoreData.GoldenCarBought);
            Assert.Empty(errors);
        }

        [Fact]
        public void PaidConsumableIsReceivedWithoutUnlocking()
        {
            var purchased = new List<ProductId>();
            RunningGame.Run(() =>
            {
                Store.Instance.PurchaseReceived += purchased.Add;
                AppStoreStandIn.PayNextPayment(ProductId.CoinPack2.ToString());
                PlatformServices.Store.RequestPayment(ProductId.CoinPack2.ToString());
            }, () => purchased.Count > 0);

            Assert.Equal(new[] { ProductId.CoinPack2 }, purchased);
            Assert.False(PMApplication.StoreData.GoldenCarBought);
            Assert.False(PMApplication.StoreData.RemoveAdsBought);
        }

        [Fact]
        public void RestoreWithNothingBoughtFinishesWithoutPurchases()
        {
            var restored = false;
            var purchased = new List<ProductId>();
            RunningGame.Run(() =>
            {
                PlatformServices.Store.RestorePurchasesFinished += () => restored = true;
                Store.Instance.PurchaseReceived += purchased.Add;
                Store.Instance.RestorePurchases();
            }, () => restored);

            Assert.True(restored);
            Assert.Empty(purchased);
        }
    }
}
