/*
 * Checks a paid level pack purchase inside the running game. RunningGame.Run is given the setup
 * and a condition that holds once a purchase has arrived. Values are captured inside the setup
 * callback and asserted only after Run returns.
 */
using System.Collections.Generic;
using System.Linq;
using ParkingMania.Platform;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using StoreKit;
using Xunit;

namespace ParkingMania.Tests
{
    public class MiscStoreInAppTests : TempSaveFolderTest
    {
        /// <summary>
        /// A level pack paid from the main menu is opened by its in-app object, with no level
        /// choice listening.
        /// </summary>
        [Fact]
        public void PaidLevelPackIsOpenedByItsInApp()
        {
            var purchased = new List<ProductId>();
            List<LevelPackIAP> packs = null;
            // Starts as true, so the Assert.False below fails if the callback never ran.
            var wasBought = true;
            RunningGame.Run(() =>
            {
                // Takes every level pack tied to the LevelPack2 product. All of them must be
                // unbought before the purchase and bought after it.
                packs = GCS.LevelPackService.Levels.OfType<LevelPackIAP>().Where(p => p.StoreId == ProductId.LevelPack2).ToList();
                wasBought = packs.Any(p => p.IsBought);
                Store.Instance.PurchaseReceived += purchased.Add;
                // AppStoreStandIn is told to pay the next payment for this product before the
                // payment is requested.
                AppStoreStandIn.PayNextPayment(ProductId.LevelPack2.ToString());
                PlatformServices.Store.RequestPayment(ProductId.LevelPack2.ToString());
            }, () => purchased.Count > 0);

            Assert.False(wasBought);
            Assert.NotEmpty(packs);
            Assert.All(packs, p => Assert.True(p.IsBought));
        }
    }
}
