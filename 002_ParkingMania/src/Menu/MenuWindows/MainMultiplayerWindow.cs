/*
 * The multiplayer menu: a row of mode tiles in the working area, with the ticket button, the
 * current car and the sync indicator on the top stripe. Clicking a mode first checks the player's
 * coins against the mode's enter fee, offering a coin pack through EasyBuy when they fall short.
 * Otherwise it fills the shared _multiplayerMenuSettings and opens an EnemyMatchWindow that
 * searches for an opponent. The opponent's replay then starts the race through the current
 * SingleGameController. The ad handler and EasyBuy are subscribed only while the window is shown.
 */
using Ixrivan.Engine;
using ParkingMania.States.Menu;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Animation;
using ParkingMania.Gui;
using ParkingMania.Menu.Blockers;
using ParkingMania.Services.GameContent;
using ParkingMania.States.Game;
using System.Linq;
using ParkingMania.Platform;
using ParkingMania.Services.Multiplayer;
using ParkingMania.Services.Replays;
using ParkingMania.States;
using ParkingMania.States.MapMenu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ParkingMania.Views.Multiplayer.MpMatchmaking;
using Ixrivan.Engine.Services;
using ParkingMania.Services;
using Ixrivan.Engine.Services.Input;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    class MainMultiplayerWindow : MenuWindowWithSubstrate
    {
        /// <summary>
        /// Created once per load and reused: each mode click overwrites its mode and level.
        /// </summary>
        private ParkingMania.States.Menu.MultiplayerMenuSettings _multiplayerMenuSettings;
        private InAppUIBlocker _blocker = new InAppUIBlocker();


        /// <summary>
        /// The ticket button, the current car and a tile for each mode; the first time, the
        /// first game is the tutorial's level.
        /// </summary>
        public override bool OnLoad()
        {
            // base.OnLoad builds _upStripe and _workingArea, which everything below uses; Title
            // can be set only after it.
            base.OnLoad();
            Title = "multiplayer";
            _multiplayerMenuSettings = new ParkingMania.States.Menu.MultiplayerMenuSettings();
            _ticketButton = new TicketButton();
            _upStripe.AddChild(_ticketButton);
            _ticketButton.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
            _ticketButton.Clicked += _OnTicketButtonClicked;
            // The ad handler is given the ticket button's position as it stands right after
            // placement.
            _watchAdHandler = new WatchAdForTicketHandler(_ticketButton.Position);
            _selectCarImage = new SelectCarImage();
            _upStripe.AddChild(_selectCarImage);
            // The car image sits left of the ticket button, one ticket width plus two offsets from
            // the stripe's right edge.
            _selectCarImage.SetPosition(_ticketButton.Width + 2 * MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
            _selectCarImage.EnterButtonClicked += _OnEnterShopButtonClicked;
            _CreateScroll();
            _CreateFbSyncIndicator();
            Shown += _OnShown;
            Hidden += _OnHidden;
            return true;
        }

        void _OnShown(Window window)
        {
            _watchAdHandler.Subscribe();
            EasyBuy.EasyBuyAccepted += _OnEasyBuyAccepted;
   		}

        private void _OnHidden(Window window)
        {
            _watchAdHandler.Unsubscribe();
            EasyBuy.EasyBuyAccepted -= _OnEasyBuyAccepted;
        }

        /// <summary>
        /// Short of the enter fee, the coin pack accepted is paid for through the store.
        /// </summary>
        private void _OnEasyBuyAccepted(bool isAccepted, ProductId iapToBuy)
        {
            if (!isAccepted)
                return;
            _blocker.Block();
            PlatformServices.Store.RequestPayment(iapToBuy.ToString());
        }





        private FbSyncIndicator _fbSyncIndicator;

        /// <summary>
        /// The Facebook sync's cloud, on the title's stripe left of the car.
        /// </summary>
        private void _CreateFbSyncIndicator()
        {
            _fbSyncIndicator = new FbSyncIndicator();
            _upStripe.AddChild(_fbSyncIndicator);
            // The offset from the right edge is the stripe width minus the car image's X, plus a
            // gap, so the indicator's right edge lands one gap left of the car. With a 1920
            // stripe, the car at X 1300 and a gap of 15, the offset is 635.
            _fbSyncIndicator.SetPosition(_upStripe.Width - _selectCarImage.X + MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
        }


		

		

        public override void OnUnload()
        {
            Shown -= _OnShown;
            Hidden -= _OnHidden;
            // Runs the hide cleanup directly, because the window may be unloaded while still shown
            // and Hidden is no longer subscribed. Removing an event handler that is not subscribed
            // has no effect.
            _OnHidden(this);
            _watchAdHandler.Dispose();
            _selectCarImage.Dispose();
            _ticketButton.Dispose();
            _fbSyncIndicator.Dispose();
            base.OnUnload();
		}
		

        public override void OnUpdate(GameTime gameTime)
        {
            // The ticket button is given the total game time every frame.
            _ticketButton.Update(gameTime.TotalGameTime);
        }

        public EnemyMatchWindow EnemyMatchWindow { get; private set; }

		
		/// <summary>
		/// The modes' tiles in a row over the working area.
		/// </summary>
		public void _CreateScroll()
		{
			_scroll = new ScrollWindow("Modes");
			_workingArea.AddChild(_scroll);
			foreach (var mode in MultiplayerMode.Modes)
			{
				var image = new MultiplayerModeImage(mode);
				// Children.Count() is taken before the tile is added, so tile i starts at i ×
				// (tile width + HorizontalScrollOffset). The third tile, for example, starts at 2
				// × (W + offset).
				image.Position = new Vector2(_scroll.Children.Count() * (MultiplayerModeImage.SIZE.X + MenuPresets.HorizontalScrollOffset), 0);
				image.Clicked += _OnMultiplayerModeClicked;
				_scroll.AddChild(image);
			}
			// The scroll is exactly as wide as the last tile's right edge and one tile high, then
			// centred in the working area.
			_scroll.Size = new Vector2(_scroll.Children.Last().Right, MultiplayerModeImage.SIZE.Y);
			_scroll.PlaceInCenterOfParent();
		}		
		
        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }
		
        public override Window GuiMenuItem { get { return _workingArea; } }
        
		private ScrollWindow _scroll;

		private SelectCarImage _selectCarImage;
		
        private TicketButton _ticketButton;

        private void _OnTicketButtonClicked(Window window)
        {
            _watchAdHandler.Handle();
        }

		private void _OnEnterShopButtonClicked()
		{
			RaiseNextMenuButtonClicked(new CarStoreMenuWindow());
		}
		

		
		/// <summary>
		/// The mode's race: its enter fee must be in the bank before an opponent is searched;
		/// the opponent found, the fee is paid and the race starts on the opponent's level.
		/// </summary>
		private void _OnMultiplayerModeClicked(Window wnd)
		{
			var mode = ((MultiplayerModeImage)wnd).Mode;
			var bank = PMApplication.StoreData;
			// For example, 80 coins against a fee of 100 asks EasyBuy for the closest coin pack
			// and stops. An accepted offer is paid for in _OnEasyBuyAccepted, and the player must
			// click the mode again.
			if (bank.Coins < mode.EnterFee)
			{
				EasyBuy.RequestBuyClosestMoneyIap(bank.Coins, mode.EnterFee);
				return;
			}
			_multiplayerMenuSettings.Mode = mode;
			// The tutorial level is chosen while the preferences mark this as the first
			// multiplayer game; otherwise a random level is chosen.
			if (PMApplication.Preferences.IsFirstMultiplayerGame)
				_multiplayerMenuSettings.SetTutorialLevel();
			else
				_multiplayerMenuSettings.SetRandomLevel();
			EnemyMatchWindow = new EnemyMatchWindow(_multiplayerMenuSettings);
			// The race can start only through OpponentFound; closing the search window without an
			// opponent starts nothing.
			EnemyMatchWindow.OpponentFound += _OnOpponentFound;
			LayoutManager.Instance.AddWindow(EnemyMatchWindow);
			EnemyMatchWindow.Search();
		}

		/// <summary>
		/// Starts the race with the settings filled in by _OnMultiplayerModeClicked and the
		/// opponent's replay, through the current controller taken as a SingleGameController.
		/// </summary>
		private void _OnOpponentFound(Replay opponent)
		{
			((SingleGameController)GE.ControllerService.Current).StartRace(_multiplayerMenuSettings, opponent);
		}
		
		private WatchAdForTicketHandler _watchAdHandler;
    }
}
