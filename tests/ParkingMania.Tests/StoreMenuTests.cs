/*
 * Clicks through the store, the bank and the car store with MenuDriver, then checks what each
 * purchase leaves in PMApplication.StoreData and GCS.CarService. A paying test calls
 * AppStoreStandIn.PayNextPayment with the product's name right before the click that asks for
 * payment. Small helpers open the menus, find a product's tile and its buy button, and wait for
 * the failure message. One theory reaches EasyBuy by reflection and reads the offer it writes to
 * the error console.
 */
using System;
using System.IO;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;
using StoreKit;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The store, the bank and the cars in the running menus; the App Store stand-in answers
    /// unpaid unless a test pays.
    /// </summary>
    public class StoreMenuTests
    {
        private readonly MenuDriver _menus = new MenuDriver();

        private MenuWindow _OpenStore()
        {
            // Runs ten frames after the click and returns whichever menu is then current, so
            // callers can check it by name.
            _menus.Click(_menus.Button("store"));
            _menus.Frames(10);
            return _menus.CurrentMenu;
        }

        /// <summary>
        /// The car store, from the multiplayer menu's car.
        /// </summary>
        private void _OpenCarStore()
        {
            _menus.Click(_menus.Button("multiplayer"));
            // Clicks the first visible SelectCarImage in the multiplayer menu to reach the car
            // store.
            _menus.Click(_menus.Find<SelectCarImage>(image => image.IsVisible));
        }

        private StoreImage _Tile(ProductId id)
        {
            // A tile is the visible StoreImage with a label reading product_ plus the enum name,
            // e.g. product_AdsRemoval. Hidden tiles are ignored, so a tile that is not shown gives
            // null.
            return _menus.Find<StoreImage>(tile => tile.IsVisible && tile.Children.OfType<Label>().Any(label => label.Text == "product_" + id));
        }

        private static ButtonBase _BuyButton(Window tile)
        {
            // The first SlicedButton child is taken as the buy button; First throws for a tile
            // that has none.
            return tile.Children.OfType<SlicedButton>().First();
        }

        private BlockerWindow _FailureShown()
        {
            // Sixty frames give the failed purchase time to show its message, and only a visible
            // BlockerWindow counts.
            _menus.Frames(60);
            return _menus.Find<BlockerWindow>(window => window.IsVisible);
        }

        [Fact]
        public void PurchaseInTheStoreEndsUnpaidAndShowsItsFailure()
        {
            Assert.Equal("StoreMenuWindow", _OpenStore().Name);
            // The button shows the price before any click.
            Assert.Equal("$2.99", MenuDriver.ShownText(_BuyButton(_Tile(ProductId.AdsRemoval))));

            _menus.Click(_BuyButton(_Tile(ProductId.AdsRemoval)));

            var failure = _FailureShown();
            // The failure shows exactly one label, holding the localized purchase_failed text.
            Assert.Equal(LocalizationService.GetText("purchase_failed"), failure.Children.OfType<Label>().Single().Text);
            // The in-app blocker must be gone once the failure shows.
            Assert.Null(_menus.Find<Window>(window => window.Name == "InAppUIBlockerWindow"));
            Assert.False(PMApplication.StoreData.RemoveAdsBought);
            _menus.Click(failure);
            Assert.Null(failure.Parent);
        }

        /// <summary>
        /// The restore blocks the store until the store says it has finished.
        /// </summary>
        [Fact]
        public void RestoreBlocksTheStoreUntilItEnds()
        {
            _OpenStore();
            var restored = 0;
            ParkingMania.Platform.PlatformServices.Store.RestorePurchasesFinished += () => restored++;
            _menus.Click(_BuyButton(_Tile(ProductId.RestorePurcases)));
            // The count is checked right after the click, with no frames run, so the store reports
            // the restore as finished within the click.
            Assert.Equal(1, restored);
            Assert.Null(_menus.Find<Window>(window => window.Name == "InAppUIBlockerWindow"));
            Assert.Null(_menus.Find<BlockerWindow>(window => window.IsVisible));
        }

        [Fact]
        public void NoAdsPaidShowsBoughtAndBringsTheExtraCars()
        {
            _OpenStore();
            // The extra cars tile is absent before the purchase.
            Assert.Null(_Tile(ProductId.GoldenCar));

            AppStoreStandIn.PayNextPayment(ProductId.AdsRemoval.ToString());
            _menus.Click(_BuyButton(_Tile(ProductId.AdsRemoval)));

            Assert.True(PMApplication.StoreData.RemoveAdsBought);
            // The ads removal buy button is hidden once the product is bought.
            Assert.False(_BuyButton(_Tile(ProductId.AdsRemoval)).IsVisible);
            var extraCars = Assert.IsType<ExtraCarsStoreImage>(_Tile(ProductId.GoldenCar));
            // Its price covers no text of the tile.
            var price = extraCars.Children.OfType<LocalPriceLabel>().Single().RenderNode.WorldBounds;
            Assert.DoesNotContain(extraCars.Children.OfType<Label>(), label => label.RenderNode.WorldBounds.Intersects(price));
        }

        [Fact]
        public void CoinPackPaidInTheBankFillsTheBank()
        {
            _OpenStore();
            _menus.Click(_menus.Find<BankButton>(button => button.IsVisible));
            Assert.Equal("BankMenuWindow", _menus.CurrentMenu.Name);

            AppStoreStandIn.PayNextPayment(ProductId.CoinPack2.ToString());
            // The pack is found by its Tag holding ProductId.CoinPack2. The type test keeps
            // windows with other tags out of the cast.
            _menus.Click(_menus.Find<Window>(pack => pack.Tag is ProductId && (ProductId)pack.Tag == ProductId.CoinPack2).Children.OfType<SlicedButton>().Single());

            Assert.Equal(CoinPackMoney.CoinPack2Money, PMApplication.StoreData.Coins);
            // The bank button shows the new balance as a plain number, built by string
            // concatenation.
            Assert.Equal("" + CoinPackMoney.CoinPack2Money, _menus.Find<BankButton>(button => button.IsVisible).Children.OfType<LocalPriceLabel>().Single().Children.OfType<Label>().Single().Text);
        }

        /// <summary>
        /// A car the coins buy is bought and chosen; one they do not buy offers the coin pack
        /// that does, whose payment is then asked for.
        /// </summary>
        [Fact]
        public void CarBoughtWithEnoughCoinsIsChosenAndTooFewOfferTheCoinPack()
        {
            // Three thousand coins; buying the jeep leaves 1000, so the jeep costs 2000.
            PMApplication.StoreData.Coins = 3000;
            _OpenCarStore();
            Assert.Equal("CarStoreMenuWindow", _menus.CurrentMenu.Name);
            var jeep = GCS.CarService.GetCarById("jeep");
            var sport = GCS.CarService.GetCarById("sport");

            _menus.Click(_menus.Find<CarButton>(button => button.Car == jeep).Children.OfType<Button>().Single());
            Assert.True(jeep.IsUnlocked);
            Assert.Same(jeep, GCS.CarService.CurrentCar);
            Assert.Equal(1000, PMApplication.StoreData.Coins);

            // The sport car costs more than the 1000 coins left, so its click asks for CoinPack1.
            // The pack is paid, but sport stays locked and only the pack's coins are added.
            AppStoreStandIn.PayNextPayment(ProductId.CoinPack1.ToString());
            _menus.Click(_menus.Find<CarButton>(button => button.Car == sport).Children.OfType<Button>().Single());
            Assert.False(sport.IsUnlocked);
            Assert.Equal(1000 + CoinPackMoney.CoinPack1Money, PMApplication.StoreData.Coins);

            // The jeep is still the current car after PMApplication.Init runs again, so the choice
            // is kept across it.
            PMApplication.Init();
            Assert.Equal("jeep", GCS.CarService.CurrentCar.Id);
        }

        [Fact]
        public void GoldenCarPaidAfterItsConfirmationIsUnlockedAndChosen()
        {
            _OpenCarStore();
            _menus.Click(_menus.Button("buy"));
            var confirmation = _menus.Find<BuyGoldenCarWindow>(window => true);

            AppStoreStandIn.PayNextPayment(ProductId.GoldenCar.ToString());
            // The confirmation's menu item is reached through the IGuiMenu interface. The payment
            // primed just above makes this click succeed.
            _menus.Click(((IGuiMenu)confirmation).GuiMenuItem);

            Assert.Null(confirmation.Parent);
            Assert.True(GCS.CarService.GetCarById("golden").IsUnlocked);
            Assert.Equal("golden", GCS.CarService.CurrentCar.Id);
        }

        /// <summary>
        /// Lives cost the next life's price, until all are bought; short of coins, the coin
        /// pack is offered.
        /// </summary>
        [Fact]
        public void LifeBoughtSpendsItsCoins()
        {
            var store = PMApplication.StoreData;
            // Five hundred coins: the first life costs 150 (500 to 350) and the next 300 (350 to
            // 50). After two lives all are bought and the button is disabled.
            store.Coins = 500;
            var dialog = new BuyLifesDialog("BuyLife", "buy_life", ProductId.Life);
            var bought = 0;
            dialog.YesClicked += _ => bought++;
            // The dialog is added straight to the layout, without any menu opening it.
            LayoutManager.Instance.AddWindow(dialog);
            var buy = ((IGuiMenu)dialog).GuiMenuItem;

            _menus.Click(buy);
            Assert.Equal(1, bought);
            Assert.Equal(1, store.Lives);
            Assert.Equal(350, store.Coins);
            Assert.Equal(300, store.NextLifeCost);

            _menus.Click(buy);
            Assert.Equal(2, store.Lives);
            Assert.Equal(50, store.Coins);
            Assert.True(store.IsAllLifesBought);
            Assert.False(buy.IsEnabled);
        }

        /// <summary>
        /// The pack offered is the smallest that covers the coins missing, x1 to x100.
        /// </summary>
        [Theory]
        [InlineData(50000, "x1?")]
        [InlineData(100001, "x10?")]
        [InlineData(500000, "x50?")]
        [InlineData(500001, "x100?")]
        public void EasyBuyOffersTheSmallestPackThatCoversTheShortfall(int missing, string pack)
        {
            // Looks EasyBuy up by its full name in the assembly that holds CoinPackMoney, so its
            // static method can be invoked through reflection.
            var easyBuy = typeof(CoinPackMoney).Assembly.GetType("ParkingMania.Services.Store.EasyBuy");
            var alerts = new StringWriter();
            var error = Console.Error;
            // The offer is read from Console.Error. The previous writer is put back in finally, so
            // later tests keep it even if the call throws.
            Console.SetError(alerts);
            try
            {
                // The two amounts passed differ by exactly missing.
                easyBuy.GetMethod("RequestBuyClosestMoneyIap").Invoke(null, new object[] { 1000, 1000 + missing });
                _menus.Frames(2);
            }
            finally
            {
                Console.SetError(error);
            }
            // Trim drops the trailing newline. The cases set the bounds: x1 covers 50000, 100001
            // needs x10, x50 covers 500000, and one coin more needs x100.
            Assert.EndsWith("coin pack " + pack + " [YES|No]", alerts.ToString().Trim());
        }
    }
}
