/*
 * The sticker book menu: every big sticker from GCS.StickerBookService is shown as a
 * BigStickerImage in a grid of five columns, rebuilt on load, on each Shown and after a booster is
 * bought. Clicking a covered piece opens a StickerClickHandlerWnd whose buy request goes to the
 * shared BuyBoosterHandler, which is subscribed only while the window is shown. The shop button's
 * new icon shows while any booster type has a count above zero.
 */
using System;
using System.Linq;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;
using ParkingMania.States.Game;
using ParkingMania.FB.Stickers;

namespace ParkingMania.Menu.MenuWindows
{
    public class StickerBookMenuWindow : MenuWindowWithSubstrate
    {
        private ScrollWindow _scroll;

        private const int COLUMNS_NUM = 5;
        private static readonly Vector2 SHOP_BUTTON_SIZE = new Vector2(420, 140);

        /// <summary>
        /// The big stickers of the book, and the button of the sticker shop, marked while boosters
        /// wait to be opened.
        /// </summary>
        public override bool OnLoad()
        {
            base.OnLoad();
            Title = "sticker_book";
            _buyBoosterHandler = new BuyBoosterHandler(false, Vector2.Zero);
            _buyBoosterHandler.BoosterBought += _OnBoosterBought;
            _shopBtn = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.TicketButtonNormalColor, MenuPresets.TicketButtonPressedColor,
                                        SHOP_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "sticker_shop", MenuPresets.Font25, "StickerShop");
            _shopBtn.HorizontalAlignment = HorizontalAlignment.Center;
            _shopBtn.VerticalAlignment = VerticalAlignment.Center;
            _shopBtn.NormalTextColor = Color.White;
            _shopBtn.Clicked += _OnShopButtonClicked;
            _upStripe.AddChild(_shopBtn);
            _shopBtn.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
            _stickerShopSmthNew = new Image("ui/icon_new.png");
            _shopBtn.AddChild(_stickerShopSmthNew);
            _stickerShopSmthNew.SetPosition(0, 0, WindowHAlign.Right, WindowVAlign.Top);
            _bookWnd = new Window("Book");
            _workingArea.AddChild(_bookWnd);
            _RefreshScroll();
            Shown += _OnShown;
            Hidden += _OnHidden;
            return true;
        }

        private Window _bookWnd;

        public override void OnUnload()
        {
            Shown -= _OnShown;
            Hidden -= _OnHidden;
            // The handler is unsubscribed before it is disposed, and both happen before the base
            // clears the children.
            _buyBoosterHandler.BoosterBought -= _OnBoosterBought;
            _buyBoosterHandler.Dispose();
            base.OnUnload();
        }
		

        public override void OnUpdate(GameTime gameTime)
        {
        }

        private BuyBoosterHandler _buyBoosterHandler;

        private void _OnShown(Window window)
        {
            _buyBoosterHandler.Subscribe();
            _RefreshScroll();
        }
		
        private void _OnHidden(Window window)
        {
            _buyBoosterHandler.Unsubscribe();
        }
        
        private Image _stickerShopSmthNew;

        /// <summary>
        /// The big stickers in rows of COLUMNS_NUM, their pieces not stuck covered.
        /// </summary>
        private void _RefreshScroll()
        {
            var bigStickers = GCS.StickerBookService.BigStickers;
            // A cell is the big sticker's 320 × 320 plus HorizontalScrollOffset on each side.
            var cell = BigStickerImage.SIZE + new Vector2(MenuPresets.HorizontalScrollOffset * 2, MenuPresets.HorizontalScrollOffset * 2);
            // Cleared first, so a rebuild does not stack copies or keep old click handlers.
            _bookWnd.ClearChildren();
            // The row count is the sticker count divided by five, rounded up: 12 stickers give (12
            // + 4) / 5 = 3 rows.
            _bookWnd.Size = new Vector2(COLUMNS_NUM * cell.X, (bigStickers.Count + COLUMNS_NUM - 1) / COLUMNS_NUM * cell.Y);
            for (int i = 0; i < bigStickers.Count; i++)
            {
                var image = new BigStickerImage(bigStickers[i]);
                // Sticker i sits in column i % 5 and row i / 5; for example, i = 7 is column 2,
                // row 1.
                image.Position = new Vector2(i % COLUMNS_NUM * cell.X, i / COLUMNS_NUM * cell.Y);
                image.ClosedStickerClicked += _OnClosedStickerClicked;
                _bookWnd.AddChild(image);
            }
            _bookWnd.PlaceInCenterOfParent();
            // Checks every value of BoosterType against the booster service's counts.
            _stickerShopSmthNew.IsVisible = ((BoosterType[])Enum.GetValues(typeof(BoosterType))).Any(t => GCS.CarService.BoosterService.GetCount(t) > 0);
        }
        
        private SlicedButton _shopBtn;

        private TapToContinueWindow _help;
        
        private void _OnShopButtonClicked(Window window)
        {
            RaiseNextMenuButtonClicked(new StickerShopMenuWindow());
        }
		
		private void _OnBoosterBought(BoosterType type)
		{
			_RefreshScroll();
		}		
		
		private void _OnClosedStickerClicked(Sticker s)
		{
			var handlerWnd = new StickerClickHandlerWnd();
            handlerWnd.SetupSticker(s);
			// The handler window's buy request goes to the same handler the book listens to, so a
			// purchase refreshes the book through _OnBoosterBought.
			handlerWnd.BuyBoosterClicked += _buyBoosterHandler.Handle;
			handlerWnd.ShowModal();
		}
		
		
        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }
		
        public override Window GuiMenuItem { get { return _workingArea; } }
    }
}
