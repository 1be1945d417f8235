using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Log;
using ParkingMania.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.Services.Settings.GameSettings;
using ParkingMania.Services.Settings;
using ParkingMania.States.Game;
using Ixrivan.Engine.Utils;
using ParkingMania.Services.BackgroundTasks;
using ParkingMania.FB.Stickers;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The sticker book screen. It can open the booster shop and a handler for closed stickers.
    /// </summary>
    public class StickerBookMenuWindow : MenuWindowWithSubstrate
    {
        private ScrollWindow _scroll;


        public override void OnUnload()
        {
        }
		

        public override void OnUpdate(GameTime gameTime)
        {
        }

        private BuyBoosterHandler _buyBoosterHandler;

        private void _OnShown(Window window)
        {
        }
		
        private void _OnHidden(Window window)
        {
        }
        
        /// <summary>
        /// A marker shown on the shop button when new content is available.
        /// </summary>
        private Image _stickerShopSmthNew;

        private void _RefreshScroll()
        {
        }

        private TapToContinueWindow _help;
        
        private SlicedButton _shopBtn;

        private void _OnShopButtonClicked(Window window)
        {
        }
		
		private void _OnBoosterBought(BoosterType type)
		{
		}		
		
		private void _OnClosedStickerClicked(Sticker s)
		{
			// Each click creates a new handler window, which is set up with the sticker before
			// being shown modally.
			var smw = new StickerClickHandlerWnd();
            smw.SetupSticker(s);
			smw.ShowModal();
		}
		
		
        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }
		
        public override Window GuiMenuItem { get { return _workingArea; } }
    }
}
