using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Services.Settings.GameSettings;
using ParkingMania.States.Menu;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Logging;
using ParkingMania.Controls;
using ParkingMania.FB.Leaderboards;
using ParkingMania.Game;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Extensions;
using ParkingMania.Gui;
using ParkingMania.Services.BackgroundTasks;
using ParkingMania.Services.GameContent;
using ParkingMania.States.Game;
using Ixrivan.Engine.Services.Log;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ParkingMania.Views.Multiplayer.MpMatchmaking;
using Ixrivan.Engine.Services.MonkeyAnalytics;
using Ixrivan.Engine.Services;
using ParkingMania.Services;
using Ixrivan.Engine.SocialNetwork;
using Ixrivan.Engine.Services.Input;
using ParkingMania.Services.AdsNetwork;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Services.Store;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.Services.Sounds;
using ParkingMania.Settings.SettingsScreens;
using Ixrivan.Engine.FB;
using ParkingMania.FB;
using ParkingMania.Services.Tutorial;
using ParkingMania.States.Game.PlayGameStates;
using Ixrivan.Engine.Utils;
using Map = ParkingMania.States.Game.Map;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A multiplayer lobby screen built on the shared substrate layout, so it inherits _workingArea
    /// and the title stripe.
    /// </summary>
    class MainMultiplayerWindow : MenuWindowWithSubstrate
    {
        /// <summary>
        /// The name is fully qualified, which keeps it unambiguous among the many imported
        /// namespaces.
        /// </summary>
        private ParkingMania.States.Menu.MultiplayerMenuSettings _multiplayerMenuSettings;


        void _OnShown(Window window)
        {
   		}

        private void _OnHidden(Window window)
        {
        }





        private FbSyncIndicator _fbSyncIndicator;


		

		

        public override void OnUnload()
        {
		}
		

        public override void OnUpdate(GameTime gameTime)
        {
        }

        /// <summary>
        /// Only this window can replace the instance; outside code can read it but not assign it.
        /// </summary>
        public EnemyMatchWindow EnemyMatchWindow { get; private set; }

		
		public void _CreateScroll()
		{
		}		
		
        /// <summary>
        /// Returns null, so navigation relies only on GuiMenuItem.
        /// </summary>
        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }
		
        /// <summary>
        /// The inherited working area serves as the focus root for this screen.
        /// </summary>
        public override Window GuiMenuItem { get { return _workingArea; } }
        
		private ScrollWindow _scroll;

		private SelectCarImage _selectCarImage;
		
        private TicketButton _ticketButton;

        private void _OnTicketButtonClicked(Window window)
        {

        }

		private void _OnEnterShopButtonClicked()
		{
		}
		

		
		private void _OnMultiplayerModeClicked(Window wnd)
		{
		}
		
		private WatchAdForTicketHandler _watchAdHandler;
    }
}
