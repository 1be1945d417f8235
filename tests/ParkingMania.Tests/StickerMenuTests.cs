/*
 * Drives the sticker book and its shop through MenuTouches as a player would: it opens them from
 * the main menu's options, presses buy buttons, confirms dialogs, runs frames and drags pieces. It
 * then checks tickets, owned boosters and the opened state of pieces held by
 * GCS.StickerBookService. _BuyInTheShop and _OpenTheBooster form the shared path, called in that
 * order: buy, then open, then back out of the menus. Tests set PMApplication.StoreData and the
 * state of pieces directly before they touch any menu.
 */
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services.GameContent;
using ParkingMania.States.MapMenu;
using Xunit;

namespace ParkingMania.Tests
{
    /// <summary>
    /// The sticker book and its shop as the main menu's options open them.
    /// </summary>
    public class StickerMenuTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so each test gets its own MenuTouches.
        /// </summary>
        private readonly MenuTouches _menus = new MenuTouches();

        /// <summary>
        /// Counts the rectangles named ClosedSticker anywhere under the window. The first test
        /// compares this count with the number of pieces still closed, so each closed piece is
        /// expected to draw exactly one.
        /// </summary>
        private static int _ClosedPiecesShown(Window window)
        {
            return MenuTouches.FindAll<UiRectangle>(window, rect => rect.Name == "ClosedSticker").Count;
        }

        /// <summary>
        /// From the book to the shop, where the booster's buy button is pressed and the purchase
        /// confirmed.
        /// </summary>
        private MenuWindow _BuyInTheShop(BoosterType type)
        {
            _menus.OpenFromOptions("stickers");
            var book = Assert.IsType<StickerBookMenuWindow>(_menus.Controller.CurrentMenu);
            _menus.Click(MenuTouches.Find<SlicedButton>(book, button => button.Name == "StickerShop"));
            Assert.IsType<StickerShopMenuWindow>(_menus.Controller.CurrentMenu);
            // The numeric value of BoosterType is used as an index into the buy buttons in tree
            // order. The shop must therefore list its boosters in the enum's order.
            _menus.Click(MenuTouches.FindAll<SlicedButton>(_menus.Controller.CurrentMenu, button => button.Name == "Buy")[(int)type]);
            var dialog = MenuTouches.Find<Window>(window => window.Name == "Buy Booster Dialog");
            // The dialog's first button is taken as the confirmation. The next assertion checks
            // that it closed the dialog, whether the purchase then opens a booster or the
            // not-enough-tickets window.
            _menus.Click(MenuTouches.FindAll<SlicedButton>(dialog)[0]);
            Assert.Null(dialog.Parent);
            // Returns the book rather than the shop, so callers can check that backing out of the
            // shop lands on the same book instance.
            return book;
        }

        /// <summary>
        /// True when any Label under the window has exactly this text. The tests pass keys such as
        /// drag_sticker, so the labels are expected to hold those strings.
        /// </summary>
        private static bool _Shows(Window window, string text)
        {
            return MenuTouches.Find<Label>(window, label => label.Text == text) != null;
        }

        /// <summary>
        /// Taps the stub, waits for the booster to open, drags each piece onto its big sticker
        /// and taps the window closed; the hint to drag never shows with the big sticker's
        /// completion nor beside Tap to continue. Returns the texts of the infos told.
        /// </summary>
        private List<string> _OpenTheBooster(OpenBoosterWindow window)
        {
            // Twenty frames pass before the stub is tapped. The click goes to the first
            // ClosableModalWindow named ClickStub found anywhere, not only under this window.
            _menus.Frames(20);
            _menus.Click(MenuTouches.Find<ClosableModalWindow>(stub => stub.Name == "ClickStub"));
            // Allows at most 100 rounds of ten frames, i.e. 1000 frames, for the booster to
            // finish. The assertion after the loop fails if it has not finished.
            for (int i = 0; i < 100 && !window.IsFinished; i++)
            {
                _menus.Frames(10);
                Assert.False(_Shows(window, "drag_sticker") && _Shows(window, "big_sticker_completed"));
                var bigSticker = MenuTouches.Find<BigStickerImage>(window);
                // The piece to drag is the first StickerImage at full alpha; pieces at any other
                // alpha are skipped. Nothing is dragged in a round where either image is missing.
                var top = MenuTouches.Find<StickerImage>(window, image => image.Alpha == 1);
                if (bigSticker != null && top != null)
                    _menus.Drag(MenuTouches.Centre(top), MenuTouches.Centre(bigSticker));
            }
            Assert.True(window.IsFinished);
            Assert.False(_Shows(window, "drag_sticker"));
            var infos = new List<string>();
            // Infos are read one at a time, and the search runs again after each button click.
            // Each click is therefore expected to remove its info, and the loop ends when none is
            // left.
            for (var info = MenuTouches.Find<InfoImage>(); info != null; info = MenuTouches.Find<InfoImage>())
            {
                infos.AddRange(MenuTouches.FindAll<Label>(info).Select(label => label.Text));
                _menus.Click(MenuTouches.Find<SlicedButton>(info));
            }
            // A final click on the window itself closes it, which the next assertion checks
            // through its cleared parent.
            _menus.Click(window);
            Assert.Null(window.Parent);
            return infos;
        }

        [Fact]
        public void BoosterBoughtWithTicketsOpensAndItsStickersLandInTheBook()
        {
            PMApplication.StoreData.Tickets = 7;
            // Counts the closed pieces across all big stickers before buying, for comparison once
            // the booster has been stuck.
            var closed = GCS.StickerBookService.BigStickers.Sum(b => b.Stickers.Count(s => !s.IsOpened));
            var book = _BuyInTheShop(BoosterType.General);
            var window = MenuTouches.Find<OpenBoosterWindow>();
            Assert.Equal(3, window.StickersLeft);
            var stickers = window["Stickers"].Children.OfType<StickerImage>().Select(image => image.Sticker).ToList();
            // The check implies a price of five tickets: 7 - 5 = 2. Each ticket sticker in the
            // booster counts at once, before any piece is dragged, so one ticket sticker gives 3.
            var ticketsWon = stickers.Count(sticker => sticker.ImageName == "sticker_ticket.png");
            Assert.Equal(2 + ticketsWon, PMApplication.StoreData.Tickets);

            _OpenTheBooster(window);
            Assert.Equal(0, window.StickersLeft);
            // One back press from the shop must return to the very book instance that opened it.
            _menus.Controller.CurrentMenu.OnBackKeyPressed();
            _menus.Frames(5);
            Assert.Same(book, _menus.Controller.CurrentMenu);
            var stillClosed = GCS.StickerBookService.BigStickers.Sum(b => b.Stickers.Count(s => !s.IsOpened));
            // Only non-consumable stickers close a piece. With 3 stickers of which one is
            // consumable, the closed count drops by 2.
            Assert.Equal(closed - stickers.Count(sticker => sticker.Type != StickerType.Consumable), stillClosed);
            // The book on screen must show one ClosedSticker per piece still closed, so it
            // reflects the new state without being reopened.
            Assert.Equal(stillClosed, _ClosedPiecesShown(book));
        }

        /// <summary>
        /// The last piece of a big sticker completes it (the booster may bring the last piece of
        /// another too), and the achievement that unlocks is told by its name.
        /// </summary>
        [Fact]
        public void LastPieceDraggedOntoItsBigStickerCompletesIt()
        {
            var offroad = GCS.StickerBookService.BigStickers.Where(b => b.Type == StickerType.Offroad).ToList();
            var bigSticker = offroad[0];
            // Every offroad piece is marked opened except the first piece of each of the first two
            // offroad big stickers, so both of those big stickers are one piece from completion.
            foreach (var piece in offroad.SelectMany(b => b.Stickers))
                piece.IsOpened = piece != bigSticker.Stickers[0] && piece != offroad[1].Stickers[0];
            var completed = 0;
            // Counts completions of bigSticker only; completing offroad[1] adds nothing.
            GCS.StickerBookService.BigStickerCompleted += b => completed += b == bigSticker ? 1 : 0;
            // Thirty-five tickets: seven for each of at most five rounds.
            PMApplication.StoreData.Tickets = 7 * 5;
            var infos = new List<string>();
            // Buys and opens boosters until bigSticker completes, at most five times, since a
            // booster need not bring that particular piece.
            for (int i = 0; i < 5 && completed == 0; i++)
            {
                _BuyInTheShop(BoosterType.Offroad);
                infos.AddRange(_OpenTheBooster(MenuTouches.Find<OpenBoosterWindow>()));
                // The two back presses leave the shop and then the book, so the next round's
                // _BuyInTheShop can open the book from the options again.
                _menus.Controller.CurrentMenu.OnBackKeyPressed();
                _menus.Controller.CurrentMenu.OnBackKeyPressed();
                _menus.Frames(5);
            }
            Assert.Equal(1, completed);
            Assert.True(bigSticker.IsOpened);
            // Info texts are gathered from all rounds, so the achievement key may come from any
            // booster opened.
            Assert.Contains("big_stickers_1", infos);
        }

        [Fact]
        public void TooFewTicketsForABoosterOpenTheNotEnoughTicketsWindow()
        {
            PMApplication.StoreData.Tickets = 3;
            _BuyInTheShop(BoosterType.Special);
            // Tickets stay at three, so a refused purchase takes nothing.
            Assert.Equal(3, PMApplication.StoreData.Tickets);
            Assert.Null(MenuTouches.Find<OpenBoosterWindow>());
            var notEnough = MenuTouches.Find<NotEnoughTicketsWindow>();
            Assert.Contains(MenuTouches.FindAll<Label>(notEnough), label => label.Text.Contains("7"));
            // The window's first button closes it and leads on to the offer of a ticket for an ad.
            _menus.Click(MenuTouches.FindAll<SlicedButton>(notEnough)[0]);
            Assert.Null(notEnough.Parent);
            Assert.NotNull(MenuTouches.Find<Window>(window => window.Name == "WatchAdForTicketWindow"));
        }

        /// <summary>
        /// The shop's ticket button offers tickets to fewer than five, and leads to the bank
        /// from five.
        /// </summary>
        [Fact]
        public void ShopTicketButtonOffersTicketsUnderFiveAndLeadsToTheBankFromFive()
        {
            // Four tickets, one below the threshold of five.
            PMApplication.StoreData.Tickets = 4;
            _menus.OpenFromOptions("stickers");
            _menus.Click(MenuTouches.Find<SlicedButton>(button => button.Name == "StickerShop"));
            var shop = _menus.Controller.CurrentMenu;
            _menus.Click(MenuTouches.Find<TicketButton>(shop));
            var offer = MenuTouches.Find<Window>(window => window.Name == "WatchAdForTicketWindow");
            // The offer is closed by the button whose shown text, read through
            // MenuDriver.ShownText, equals the localized back text.
            _menus.Click(MenuTouches.Find<SlicedButton>(offer, button => MenuDriver.ShownText(button) == LocalizationService.GetText("back")));
            Assert.Null(offer.Parent);

            // Only the ticket count changes and the same shop instance is clicked again, so the
            // button decides where it leads at the moment of the click.
            PMApplication.StoreData.Tickets = 5;
            _menus.Click(MenuTouches.Find<TicketButton>(shop));
            Assert.IsType<BankMenuWindow>(_menus.Controller.CurrentMenu);
        }

        /// <summary>
        /// With one piece of the book left to stick, the shop sells three boosters.
        /// </summary>
        [Fact]
        public void ShopSellsThreeBoostersForEachPieceLeftToStick()
        {
            var pieces = GCS.StickerBookService.BigStickers.SelectMany(b => b.Stickers).ToList();
            // Opens every piece in the book except the very first one.
            pieces.ForEach(piece => piece.IsOpened = piece != pieces[0]);
            _menus.OpenFromOptions("stickers");
            _menus.Click(MenuTouches.Find<SlicedButton>(button => button.Name == "StickerShop"));
            Assert.Equal(3, MenuTouches.FindAll<SlicedButton>(_menus.Controller.CurrentMenu, button => button.Name == "Buy").Count);
        }

        [Fact]
        public void OwnedBoosterOpensWithoutTicketsAndItsTileSellsAgain()
        {
            // One Sedan booster is owned before the shop opens, so its tile offers Open instead of
            // Buy.
            GCS.CarService.BoosterService.AddBoosters(BoosterType.Sedan, 1);
            PMApplication.StoreData.Tickets = 7;
            _menus.OpenFromOptions("stickers");
            _menus.Click(MenuTouches.Find<SlicedButton>(button => button.Name == "StickerShop"));
            var shop = _menus.Controller.CurrentMenu;
            // There are seven buy buttons while the owned Sedan tile offers Open. After opening
            // there are eight, so that tile turns back into a buy tile.
            Assert.Equal(7, MenuTouches.FindAll<SlicedButton>(shop, button => button.Name == "Buy").Count);

            _menus.Click(MenuTouches.Find<SlicedButton>(shop, button => button.Name == "Open"));
            var window = MenuTouches.Find<OpenBoosterWindow>();
            Assert.Equal(0, GCS.CarService.BoosterService.GetCount(BoosterType.Sedan));
            // The check is at least seven rather than exactly seven: no tickets are spent, but
            // ticket stickers in the booster may add some.
            Assert.True(PMApplication.StoreData.Tickets >= 7);
            _OpenTheBooster(window);
            Assert.Null(MenuTouches.Find<SlicedButton>(shop, button => button.Name == "Open"));
            Assert.Equal(8, MenuTouches.FindAll<SlicedButton>(shop, button => button.Name == "Buy").Count);
        }
    }
}
