using System;
using System.Collections.Generic;
using Ixrivan.Engine.FB;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Logging;
using Ixrivan.Engine.Services.Log;
using Ixrivan.Engine.Services.MonkeyAnalytics;
using Ixrivan.Engine.SocialNetwork;
using Ixrivan.Engine.SocialNetwork.Platforms;
using Ixrivan.Engine.Utils;
using ParkingMania.Controls;
using ParkingMania.FB.Leaderboards;
using ParkingMania.Game;
using ParkingMania.Game.OptionsOffer;
using ParkingMania.Gui;
using ParkingMania.Services.AdsNetwork;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Services.Settings;
using ParkingMania.Services.Settings.GameSettings;
using ParkingMania.Services.Sounds;
using ParkingMania.Services.Store;
using ParkingMania.States.Game;
using ParkingMania.States.Menu;
using ParkingMania.Views.Multiplayer.MpMatchmaking;
using Microsoft.Xna.Framework;
using ParkingMania.SocialNetwork.Platforms;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.Utils;
using ParkingMania.Services.BackgroundTasks;

namespace ParkingMania.Menu.MenuWindows
{
    public class MainMenuWindow : MenuWindow, IDisposable
    {
        /// <summary>
        /// Starts as an empty delegate, so raising the event never needs a null check, even when
        /// nothing is subscribed.
        /// </summary>
        public event Action<int> StartGame = delegate {};

        public override void OnUnload()
        {
        	
        }

        public void Dispose()
        {
            // The same handler is attached to both providers, so it must be detached from both. A
            // handler left on either static event keeps this window reachable after Dispose.
            FbManager.AuthenticationChanged -= _OnAuthenticationChanged;
            GoogleManager.AuthenticationChanged -= _OnAuthenticationChanged;
        }
		

        public override void OnEnter()
        {
        	
        }

        public override void OnLeave()
        {
        }

        public override void OnUpdate(GameTime gameTime)
        {
        }

        private void _CreateMainMenu(Window wnd)
        {

        }

        private void _CreateSpecialOfferMenu()
        {
        }

        /// <summary>
        /// The duration is written in seconds and stored in milliseconds: 0.15 * 1000 = 150 ms.
        /// </summary>
        private readonly static float OPTIONS_ANIM_DURATION_MS = 0.15f * 1000;
        private const int OPTIONS_BUTTON_OFFSET = 10;

        private Window _optionsGooglePlusWindow;
        private List<List<Window>> _optionsGooglePlusColumns;

        private void _CreateOptionsGooglePlusMenu(Window wnd)
        {
        }

        private void _RepositionOptionsButtons(Window optionsWindow, List<List<Window>> optionsColumns, Vector2 hidePos)
        {
        }

        private void _CreateQuitWindow()
        {
        }

        private void _PlayButtonClicked(Window window)
        {
        }

        private void _OnCrossPromoButtonClicked(Window window)
        {
        }

        private void _MultiplayerButtonClicked(Window window)
        {
        }

        private void _OnStoreButtonClicked(Window window)
        {
        }

        private void _FbLikeButtonClicked(ButtonBase button)
        {
        }

        private void _OptionsButtonClicked(ButtonBase button)
        {
        }

        private void _OnSocialWindowClosed(SocialWindow window)
        {
        }

        private void _OnSocialButtonClicked(ButtonBase button)
        {
        }

        private void _GameCenterButtonClicked(ButtonBase button)
        {
        }

        private void _OptionsGooglePlusButtonClicked(ButtonBase button)
        {
        }

        private void _AchievementsGooglePlusButtonClicked(ButtonBase button)
        {
            // The call waits on the returned task instead of leaving it unobserved, and the click
            // handler itself stays synchronous.
            AsyncEx.WaitNoThrow(GoogleManager.OpenAchievements());
        }

        private void _LeaderboardsGooglePlusButtonClicked(ButtonBase button)
        {
            // This works the same way as the achievements button: the handler waits on the open
            // task.
            AsyncEx.WaitNoThrow(GoogleManager.OpenLeaderboards());
        }

        private void _SpecialOfferButtonClicked(Window window)
        {
            
        }

        private void _SpecialOfferClosed(Window window)
        {
        }

        private void _BuyAllButtonClicked()
        {
        }

        private SpecialOfferWindow _specialOfferWindow;

        private Button _specialOfferButton;

        
        private SlicedButtonWithImage _gameCenterButton;

        private PM3DButton _pm3dButton;
        
        private SlicedButton _playBtn;

        private FbSyncIndicator _fbSyncIndicator;

        private SlicedButtonWithImage _fbLikeBtn;

        private SlicedButtonWithImage _optionsButton;

        private SlicedButtonWithImage _socialButton;

        private SlicedButtonWithImage _optionsGooglePlusButton;

        private QuitGameWindow _quitWindow;

        private SocialWindow _socialWindow;

        private FbLoginButton _fbLoginButton;

        private SlicedButton _debugBtn;

        private DebugMenuWindow _debugMenuWnd;

        private void _DebugButtonClicked(Window window)
        {
            // Each click creates a new debug window, so the field always refers to the most
            // recently opened one.
            _debugMenuWnd = new DebugMenuWindow();
            LayoutManager.Instance.AddWindow(_debugMenuWnd);
            // Subscribing after AddWindow means the close handler is attached only once the window
            // is in the layout.
            _debugMenuWnd.WindowClosed += _OnDebugMenuWndClosed;
        }

        private void _OnDebugMenuWndClosed(Window window)
        {
            // Detach before dropping the reference, so the closed window holds no callback into
            // this menu.
            _debugMenuWnd.WindowClosed -= _OnDebugMenuWndClosed;
            _debugMenuWnd = null;
        }

        private AtlasImage _bkgImage;

        private void _ShowOptionsGooglePlus()
        {
        }

        private void _ShowOptions(SlicedButtonWithImage optionsButton,
                                  Window optionsWindow,
                                  List<List<Window>> columns,
                                  Vector2 hidePos)
        {
        }

        private void _HideOptionsGooglePlus()
        {
        }

        private void _HideOptions(SlicedButtonWithImage optionsButton, Window optionsWindow, List<List<Window>> optionsColumns, Vector2 optionsHidePos)
        {
        }

        private PM3DCrossPromoWindow _crossPromoWindow;
        
        /// <summary>
        /// This flag is static, so its value is shared by every main menu instance and survives
        /// recreating the menu.
        /// </summary>
        private static bool _isFbLikeButtonVisible;

        void _PurchaseReceived(ProductId id)
        {
        }

        void _ProductInfoReceived(ProductInfo info)
        {
        }

        private void _OnShown(Window window)
        {
        }

        private void _OnHidden(Window window)
        {
        }

        private void _OnAuthenticationChanged()
        {
        }
		
        /// <summary>
        /// The working area is the single navigation item. GuiMenuItems returning null means there
        /// is no grid of items.
        /// </summary>
        public override Window GuiMenuItem { get { return _workingArea; } }
        public override Window[][] GuiMenuItems { get { return null; } }
    }
}
