/*
 * Builds the game's main menu and routes its buttons. Play and the daily tasks raise StartGame;
 * multiplayer, store and the option menus go on through RaiseNextMenuButtonClicked; the quit,
 * social, special-offer, cross-promotion and debug windows open over the menu through
 * LayoutManager. A fold-out panel of buttons sits in the bottom-left corner: each button stores
 * its open position in Tag and is animated between that position and the corner. Store events are
 * listened to only while the menu is shown, so price and purchase answers reach the special-offer
 * window. Static service events subscribed in OnLoad are released in Dispose, and child buttons
 * are disposed in OnUnload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Gui;
using ParkingMania.Menu.Blockers;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.States.Game;
using Microsoft.Xna.Framework;
using ParkingMania.SocialNetwork.Platforms;
using ParkingMania.Utils;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    public class MainMenuWindow : MenuWindow, IDisposable
    {
        /// <summary>
        /// Raised with a level number. Play passes the level after the highest completed one; the
        /// daily tasks menu passes its task's level.
        /// </summary>
        public event Action<int> StartGame = delegate {};

        private const string BKG_IMAGE_NAME = "ui/main_menu_bkg.png";
        private const string FB_PAGE_URL = "https://facebook.example/parkingmania";
        private static readonly Vector2 PLAY_BUTTON_SIZE = new Vector2(640, 220);
        private static readonly Vector2 MENU_BUTTON_SIZE = new Vector2(460, 160);
        private static readonly Vector2 ICON_BUTTON_SIZE = new Vector2(330, 220);

        public MainMenuWindow()
            : base("MainMenuWindow")
        {
        }

        /// <summary>
        /// Builds the menu over its background; the quit window waits for Back.
        /// </summary>
        public override bool OnLoad()
        {
            // The menu takes the platform's whole menu space, and the background is stretched to
            // it.
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            _bkgImage = GE.ImageManager[BKG_IMAGE_NAME];
            var bkg = new Image();
            bkg.Picture = _bkgImage;
            bkg.FixedSize = Size;
            AddChild(bkg);

            // Content goes into _workingArea, not into the window itself; GuiMenuItem returns this
            // area.
            _workingArea = new Window("WorkingArea");
            _workingArea.Size = Size;
            AddChild(_workingArea);
            // Order matters. The options panel must exist before _OnAuthenticationChanged below,
            // because that method reads _socialButton. The special offer and cross-promotion
            // buttons need _workingArea to be set already.
            _CreateMainMenu(_workingArea);
            _CreateOptionsGooglePlusMenu(_workingArea);
            _CreateSpecialOfferMenu();
            _CreateCrossPromoButton();
            _CreateQuitWindow();
            _rankImage = new RankImage();
            _workingArea.AddChild(_rankImage);
            // Centred horizontally, one MainMenuButtonsOffset from the top.
            _rankImage.SetPosition(0, MenuPresets.MainMenuButtonsOffset, WindowHAlign.Center, WindowVAlign.Top);
            GCS.RankService.RankAdvanced += _OnRankAdvanced;

            FbManager.AuthenticationChanged += _OnAuthenticationChanged;
            GoogleManager.AuthenticationChanged += _OnAuthenticationChanged;
            Shown += _OnShown;
            Hidden += _OnHidden;
            // Sets the social button's alert once from the current login state, rather than
            // waiting for the first change.
            _OnAuthenticationChanged();
            return true;
        }

        /// <summary>
        /// The window of the menu's content, below the modal windows it opens.
        /// </summary>
        private Window _workingArea;

        public override void OnUnload()
        {
            // These two exist only when Facebook was available in _CreateMainMenu, hence the null
            // checks. The cross-promotion button is always created.
            if (_fbLoginButton != null)
                _fbLoginButton.Dispose();
            if (_fbSyncIndicator != null)
                _fbSyncIndicator.Dispose();
            _pm3dButton.Dispose();
        }

        /// <summary>
        /// Back asks whether to quit the game.
        /// </summary>
        public override bool OnBackKeyPressed()
        {
            // The window is added only when it has no parent, so repeated Back presses do not
            // stack copies. The same QuitGameWindow instance serves every press.
            if (_quitWindow.Parent == null)
                LayoutManager.Instance.AddWindow(_quitWindow);
            return true;
        }

        public void Dispose()
        {
            // These events are static. Without this, they would keep referring to this menu and
            // keep calling it after it is gone.
            FbManager.AuthenticationChanged -= _OnAuthenticationChanged;
            GoogleManager.AuthenticationChanged -= _OnAuthenticationChanged;
            GCS.RankService.RankAdvanced -= _OnRankAdvanced;
        }
		

        /// <summary>
        /// The rank catches up with the stars won since the menu was last shown.
        /// </summary>
        public override void OnEnter()
        {
            GCS.RankService.CheckRank();
        }

        private RankImage _rankImage;

        /// <summary>
        /// The rank reached is shown by the rank image (the menus' controller tells it).
        /// </summary>
        private void _OnRankAdvanced(Rank rank)
        {
            _rankImage.Refresh();
        }

        public override void OnLeave()
        {
        }

        public override void OnUpdate(GameTime gameTime)
        {
        }

        private void _CreateMainMenu(Window wnd)
        {
            _playBtn = _CreateButton(wnd, "play", MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor, PLAY_BUTTON_SIZE, MenuPresets.Font28);
            _playBtn.SetPosition(0, 0, WindowHAlign.Center, WindowVAlign.Center);
            _playBtn.Clicked += _PlayButtonClicked;

            // The row under the play button starts two offsets below it.
            var buttonsY = _playBtn.Bottom + 2 * MenuPresets.MainMenuButtonsOffset;
            var multiplayerBtn = _CreateButton(wnd, "multiplayer", MenuPresets.BlueButtonNormalColor, MenuPresets.BlueButtonPressedColor, MENU_BUTTON_SIZE, MenuPresets.Font25);
            // The multiplayer button's right edge and the store button's left edge each sit one
            // offset from the centre line, leaving a gap of two offsets. For example, with a
            // 1920-wide area and an offset of 20, multiplayer spans 480–940 and store spans
            // 980–1440.
            multiplayerBtn.Position = new Vector2(wnd.Width / 2 - MenuPresets.MainMenuButtonsOffset - multiplayerBtn.Width, buttonsY);
            multiplayerBtn.Clicked += _MultiplayerButtonClicked;
            var storeBtn = _CreateButton(wnd, "store", MenuPresets.BlueButtonNormalColor, MenuPresets.BlueButtonPressedColor, MENU_BUTTON_SIZE, MenuPresets.Font25);
            storeBtn.Position = new Vector2(wnd.Width / 2 + MenuPresets.MainMenuButtonsOffset, buttonsY);
            storeBtn.Clicked += _OnStoreButtonClicked;

            if (FbManager.IsAvailable)
            {
                _fbLoginButton = new FbLoginButton(false, FbLoginButton.ButtonShape.RectangleShort);
                wnd.AddChild(_fbLoginButton);
                _fbLoginButton.SetPosition(MenuPresets.MainMenuButtonsOffset, MenuPresets.MainMenuButtonsOffset, WindowHAlign.Left, WindowVAlign.Top);
                _fbSyncIndicator = new FbSyncIndicator();
                wnd.AddChild(_fbSyncIndicator);
                // The sync indicator sits one offset to the right of the login button, vertically
                // centred on it.
                _fbSyncIndicator.Position = new Vector2(_fbLoginButton.Right + MenuPresets.MainMenuButtonsOffset, _fbLoginButton.CenterY - _fbSyncIndicator.Height / 2);
            }

            _fbLikeBtn = new SlicedButtonWithImage(MenuPresets.SlicedButtonName, MenuPresets.FacebookButtonNormalColor, MenuPresets.FacebookButtonPressedColor,
                                                   ICON_BUTTON_SIZE, "ui/icon_fb_like.png", "fb_like");
            // The lambda drops the click argument and passes the button field instead.
            _fbLikeBtn.Clicked += _ => _FbLikeButtonClicked(_fbLikeBtn);
            wnd.AddChild(_fbLikeBtn);
            _fbLikeBtn.SetPosition(MenuPresets.MainMenuButtonsOffset, MenuPresets.MainMenuButtonsOffset, WindowHAlign.Right, WindowVAlign.Top);
            // Hidden whenever Facebook is unavailable. Once clicked, it also stays hidden for the
            // rest of the process, because _isFbLikeButtonVisible is static.
            _fbLikeBtn.IsVisible = _isFbLikeButtonVisible && FbManager.IsAvailable;

            // The debug button exists only while the debug menu flag is on. It sits one offset
            // above the play button, centred.
            if (DebugDefines.DEBUG_MENU_ENABLED)
            {
                _debugBtn = _CreateButton(wnd, "Debug", MenuPresets.BlueButtonNormalColor, MenuPresets.BlueButtonPressedColor, MENU_BUTTON_SIZE, MenuPresets.Font25);
                _debugBtn.SetPosition(0, _playBtn.Y - MenuPresets.MainMenuButtonsOffset - _debugBtn.Height, WindowHAlign.Center, WindowVAlign.Top);
                _debugBtn.Clicked += _DebugButtonClicked;
            }
        }

        private static SlicedButton _CreateButton(Window wnd, string text, Color normalColor, Color pressedColor, Vector2 size, string font)
        {
            // Shared style for the text buttons: centred white text. The button is added to wnd
            // before it is returned, so callers position it afterwards.
            var button = new SlicedButton(MenuPresets.SlicedButtonName, normalColor, pressedColor, size, MenuPresets.SlicedButtonOffset, text, font);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            wnd.AddChild(button);
            return button;
        }

        /// <summary>
        /// The offer's button, in the bottom right corner, opens the offer's window.
        /// </summary>
        private void _CreateSpecialOfferMenu()
        {
            _specialOfferButton = new Button("ui/special_offer_n.png", "ui/special_offer_p.png", "SpecialOffer");
            _specialOfferButton.Clicked += _SpecialOfferButtonClicked;
            _workingArea.AddChild(_specialOfferButton);
            _specialOfferButton.SetPosition(MenuPresets.MainMenuButtonsOffset, MenuPresets.MainMenuButtonsOffset, WindowHAlign.Right, WindowVAlign.Bottom);
            var label = new Label(MenuPresets.Font25, "special_offer");
            label.NormalTextColor = MenuPresets.DarkFontColor;
            _specialOfferButton.AddChild(label);
            label.PlaceInCenterOfParent();
        }

        /// <summary>
        /// The promoted game's icon on the right, under the blinking flash of its button.
        /// </summary>
        private void _CreateCrossPromoButton()
        {
            _pm3dButton = new PM3DButton();
            _pm3dButton.Size = ICON_BUTTON_SIZE;
            // The button's _white image is given the same size as the icon.
            _pm3dButton._white.FixedSize = ICON_BUTTON_SIZE;
            var icon = new Image("ui/icon_cross_promo.png");
            icon.FixedSize = ICON_BUTTON_SIZE;
            // The icon takes no input, so taps on it reach the button.
            icon.IsHandlingInput = false;
            _pm3dButton.AddChild(icon);
            // Sent behind the button's own children, so they draw over the icon.
            icon.SendToBack();
            _pm3dButton.Clicked += _OnCrossPromoButtonClicked;
            _workingArea.AddChild(_pm3dButton);
            _pm3dButton.SetPosition(MenuPresets.MainMenuButtonsOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
        }

        /// <summary>
        /// Written as 150 ms and turned back into 0.15 s where each move is built.
        /// </summary>
        private readonly static float OPTIONS_ANIM_DURATION_MS = 0.15f * 1000;
        private const int OPTIONS_BUTTON_OFFSET = 10;

        private Window _optionsGooglePlusWindow;
        /// <summary>
        /// Columns of panel buttons, from left to right. In each column, row 0 is the button
        /// nearest the toggle.
        /// </summary>
        private List<List<Window>> _optionsGooglePlusColumns;

        /// <summary>
        /// The options button in the bottom left corner flies the options out above it: a column
        /// of the options and the social buttons, and a column of the achievements and
        /// leaderboards of the platform's service, Game Center or Google Play Games; then the
        /// rewards' menus: the daily tasks and the daily bonus, the stickers and the lottery.
        /// </summary>
        private void _CreateOptionsGooglePlusMenu(Window wnd)
        {
            _optionsGooglePlusWindow = new Window("OptionsGooglePlus");
            _optionsGooglePlusWindow.Size = wnd.Size;
            wnd.AddChild(_optionsGooglePlusWindow);

            _optionsGooglePlusButton = _CreateOptionsButton(wnd, "ui/icon_more.png", "more");
            _optionsGooglePlusButton.SetPosition(MenuPresets.MainMenuButtonsOffset, MenuPresets.MainMenuButtonsOffset, WindowHAlign.Left, WindowVAlign.Bottom);
            _optionsGooglePlusButton.Clicked += _ => _OptionsGooglePlusButtonClicked(_optionsGooglePlusButton);

            // The panel's buttons go into _optionsGooglePlusWindow, so hiding that window hides
            // them all. The toggle itself stays in wnd and is always visible.
            _optionsButton = _CreateOptionsButton(_optionsGooglePlusWindow, "ui/icon_options.png", "options");
            _optionsButton.Clicked += _ => _OptionsButtonClicked(_optionsButton);
            _socialButton = new SlicedButtonWithImageAndAlert(MenuPresets.SlicedButtonName, MenuPresets.ControlsButtonNormalColor, MenuPresets.ControlsButtonPressedColor,
                                                              ICON_BUTTON_SIZE, "ui/icon_social.png", "social");
            _optionsGooglePlusWindow.AddChild(_socialButton);
            _socialButton.Clicked += _ => _OnSocialButtonClicked(_socialButton);
            // The social button is always created, but it is shown and placed in a column only
            // when a social network is available. A button left out of the columns is never moved
            // by the animations.
            _socialButton.IsVisible = SocialWindow.IsAvailable;
            var column = new List<Window> { _optionsButton };
            if (SocialWindow.IsAvailable)
                column.Add(_socialButton);
            _optionsGooglePlusColumns = new List<List<Window>> { column };

            column = new List<Window>();
            _gameCenterButton = _CreateOptionsButton(_optionsGooglePlusWindow, "ui/icon_game_center.png", "game_center");
            _gameCenterButton.Clicked += _ => _GameCenterButtonClicked(_gameCenterButton);
            // The same holds for Game Center: the button is created always, but hidden and left
            // out of the column when Game Center is unavailable.
            _gameCenterButton.IsVisible = ServicesAvailability.IsGameCenterAvailable;
            if (ServicesAvailability.IsGameCenterAvailable)
                column.Add(_gameCenterButton);
            if (GoogleManager.IsAvailable)
            {
                var achievementsButton = _CreateOptionsButton(_optionsGooglePlusWindow, "ui/icon_achievements.png", "achievements");
                achievementsButton.Clicked += _ => _AchievementsGooglePlusButtonClicked(achievementsButton);
                var leaderboardsButton = _CreateOptionsButton(_optionsGooglePlusWindow, "ui/icon_leaderboards.png", "leaderboards");
                leaderboardsButton.Clicked += _ => _LeaderboardsGooglePlusButtonClicked(leaderboardsButton);
                column.Add(achievementsButton);
                column.Add(leaderboardsButton);
            }
            // An empty second column is dropped, so the two reward columns move one place to the
            // left.
            if (column.Count > 0)
                _optionsGooglePlusColumns.Add(column);
            // The rewards take their own columns after the service buttons: daily tasks and
            // sign-in rewards, then stickers.
            _optionsGooglePlusColumns.Add(new List<Window>
            {
                _CreateMenuButton("ui/icon_daily_tasks.png", "daily_tasks", _CreateDailyTasksMenu),
                _CreateMenuButton("ui/icon_sign_in_rewards.png", "sign_in_rewards", () => new SignInRewardsMenuWindow()),
            });
            _optionsGooglePlusColumns.Add(new List<Window>
            {
                _CreateMenuButton("ui/icon_stickers.png", "stickers", () => new StickerBookMenuWindow()),
            });

            _RepositionOptionsButtons(_optionsGooglePlusWindow, _optionsGooglePlusColumns, _optionsGooglePlusButton.Position);
        }

        /// <summary>
        /// A button of the options that shows its menu in place of the main menu.
        /// </summary>
        private SlicedButtonWithImage _CreateMenuButton(string image, string text, Func<MenuWindow> createMenu)
        {
            var button = _CreateOptionsButton(_optionsGooglePlusWindow, image, text);
            // createMenu runs on every click, so each click opens a new menu instance.
            button.Clicked += _ => RaiseNextMenuButtonClicked(createMenu());
            return button;
        }

        /// <summary>
        /// A task's level starts as the play button's does.
        /// </summary>
        private MenuWindow _CreateDailyTasksMenu()
        {
            var menu = new DailyTasksMenuWindow();
            // The task's level goes to this menu's StartGame, so the level starts the same way the
            // play button starts one.
            menu.StartSingleplayerGame += levelNum => StartGame(levelNum);
            return menu;
        }

        private static SlicedButtonWithImage _CreateOptionsButton(Window wnd, string image, string text)
        {
            var button = new SlicedButtonWithImage(MenuPresets.SlicedButtonName, MenuPresets.ControlsButtonNormalColor, MenuPresets.ControlsButtonPressedColor,
                                                   ICON_BUTTON_SIZE, image, text);
            wnd.AddChild(button);
            return button;
        }

        /// <summary>
        /// Folds the options in: the window is hidden, each button waits at hidePos, under the
        /// options button, and keeps in its Tag its place when the options are out, its column
        /// beside the ones before, above hidePos.
        /// </summary>
        private void _RepositionOptionsButtons(Window optionsWindow, List<List<Window>> optionsColumns, Vector2 hidePos)
        {
            optionsWindow.Hide();
            for (var column = 0; column < optionsColumns.Count; column++)
            {
                for (var row = 0; row < optionsColumns[column].Count; row++)
                {
                    var button = optionsColumns[column][row];
                    // Each column shifts right by one button width plus 10, and each row up by one
                    // button height plus 10, starting one step above hidePos. With 330 × 220
                    // buttons, column 1 row 0 targets hidePos + (340, −230), and column 0 row 1
                    // targets hidePos + (0, −460).
                    button.Tag = hidePos + new Vector2(column * (button.Width + OPTIONS_BUTTON_OFFSET), -(row + 1) * (button.Height + OPTIONS_BUTTON_OFFSET));
                    // Only the target is kept in Tag; the button itself collapses onto hidePos at
                    // once, with no animation.
                    button.Position = hidePos;
                }
            }
        }

        /// <summary>
        /// Moves every button of the columns to its target in the options' animation time, then
        /// calls onFinished.
        /// </summary>
        private void _MoveOptionsButtons(List<List<Window>> columns, Func<Window, Vector2> target, Action onFinished)
        {
            // A shared countdown of the buttons still moving. Each finished move decrements it,
            // and only the last one calls onFinished, so the caller gets one call however many
            // buttons move.
            var moving = columns.Sum(buttons => buttons.Count);
            foreach (var button in columns.SelectMany(buttons => buttons))
                button.RunAnimationAction(new MoveToEasing(button, target(button), OPTIONS_ANIM_DURATION_MS / 1000, () =>
                {
                    if (--moving == 0)
                        onFinished();
                }));
        }

        private void _CreateQuitWindow()
        {
            _quitWindow = new QuitGameWindow();
            // Yes exits the game through GE.Game.
            _quitWindow.YesClicked += _ => GE.Game.Exit();
            // No hides the window and releases its modal hold on the UI.
            _quitWindow.NoClicked += _ =>
            {
                _quitWindow.Hide();
                GE.UiSystem.HideModal(_quitWindow);
            };
        }

        private void _PlayButtonClicked(Window window)
        {
            // With level 12 the highest completed, play starts level 13.
            StartGame(PMApplication.LevelsData.HighestCompletedLevelNumber + 1);
        }

        private void _OnCrossPromoButtonClicked(Window window)
        {
            // A new window is made for each click; the field is cleared again when the window
            // closes.
            _crossPromoWindow = new PM3DCrossPromoWindow();
            _crossPromoWindow.WindowClosed += _ => _crossPromoWindow = null;
            LayoutManager.Instance.AddWindow(_crossPromoWindow);
        }

        private void _MultiplayerButtonClicked(Window window)
        {
            // Without multiplayer, the button does nothing.
            if (ServicesAvailability.IsMultiplayerAvailable)
                RaiseNextMenuButtonClicked(new MainMultiplayerWindow());
        }

        private void _OnStoreButtonClicked(Window window)
        {
            RaiseNextMenuButtonClicked(new StoreMenuWindow());
        }

        /// <summary>
        /// Opens the game's Facebook page; the button is not shown again while the game runs.
        /// </summary>
        private void _FbLikeButtonClicked(ButtonBase button)
        {
            PlatformCommandsService.Instance.OpenUrl(FB_PAGE_URL);
            // Clearing the static flag keeps the button hidden in every later main menu while the
            // process runs.
            _isFbLikeButtonVisible = false;
            _fbLikeBtn.Hide();
        }

        private void _OptionsButtonClicked(ButtonBase button)
        {
            RaiseNextMenuButtonClicked(new OptionsMenuWindow());
        }

        private void _OnSocialWindowClosed(SocialWindow window)
        {
            // Unsubscribes before disposing, so the closed panel keeps no handler pointing at this
            // menu. Its login buttons are released, and the field is free for the next click.
            _socialWindow.WindowClosed -= _OnSocialWindowClosed;
            _socialWindow.Dispose();
            _socialWindow = null;
        }

        private void _OnSocialButtonClicked(ButtonBase button)
        {
            _socialWindow = new SocialWindow();
            _socialWindow.WindowClosed += _OnSocialWindowClosed;
            LayoutManager.Instance.AddWindow(_socialWindow);
        }

        private void _GameCenterButtonClicked(ButtonBase button)
        {
            // Uses the same sign-in-then-show path as the social panel's Game Center buttons,
            // asking for the leaderboards screen.
            SocialWindow.OpenGameCenter(gameCenter => gameCenter.ShowLeaderboardUI());
        }

        private void _OptionsGooglePlusButtonClicked(ButtonBase button)
        {
            // The toggle takes no input while either animation runs, so this choice is never made
            // mid-move.
            if (_optionsGooglePlusWindow.IsVisible)
                _HideOptionsGooglePlus();
            else
                _ShowOptionsGooglePlus();
        }

        private void _AchievementsGooglePlusButtonClicked(ButtonBase button)
        {
            AsyncEx.WaitNoThrow(GoogleManager.OpenAchievements());
        }

        private void _LeaderboardsGooglePlusButtonClicked(ButtonBase button)
        {
            AsyncEx.WaitNoThrow(GoogleManager.OpenLeaderboards());
        }

        /// <summary>
        /// The offer's price comes from the store once it answers.
        /// </summary>
        private void _SpecialOfferButtonClicked(Window window)
        {
            _specialOfferWindow = new SpecialOfferWindow();
            // Both handlers are removed again in _SpecialOfferClosed, so the closed window keeps
            // no reference back.
            _specialOfferWindow.BuyButtonClicked += _BuyAllButtonClicked;
            _specialOfferWindow.WindowClosed += _SpecialOfferClosed;
            LayoutManager.Instance.AddWindow(_specialOfferWindow);
            // The store answers through _ProductInfoReceived, which is subscribed only while the
            // menu is shown.
            Store.Instance.RequestPrices();
        }

        private void _SpecialOfferClosed(Window window)
        {
            _specialOfferWindow.BuyButtonClicked -= _BuyAllButtonClicked;
            _specialOfferWindow.WindowClosed -= _SpecialOfferClosed;
            _specialOfferWindow = null;
        }

        private void _BuyAllButtonClicked()
        {
            // The UI is blocked before the store is asked to pay. The product is passed as the
            // name of ProductId.All.
            _blocker.Block();
            PlatformServices.Store.RequestPayment(ProductId.All.ToString());
        }

        private SpecialOfferWindow _specialOfferWindow;

        private InAppUIBlocker _blocker = new InAppUIBlocker();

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
            _debugMenuWnd = new DebugMenuWindow();
            LayoutManager.Instance.AddWindow(_debugMenuWnd);
            _debugMenuWnd.WindowClosed += _OnDebugMenuWndClosed;
        }

        private void _OnDebugMenuWndClosed(Window window)
        {
            _debugMenuWnd.WindowClosed -= _OnDebugMenuWndClosed;
            _debugMenuWnd = null;
        }

        private AtlasImage _bkgImage;

        private void _ShowOptionsGooglePlus()
        {
            // The hide position is the toggle's own position, so the panel opens out of the toggle
            // and folds back into it.
            _ShowOptions(_optionsGooglePlusButton, _optionsGooglePlusWindow, _optionsGooglePlusColumns, _optionsGooglePlusButton.Position);
        }

        /// <summary>
        /// The buttons fly out of hidePos to their places; the options button takes no touch
        /// until they are there.
        /// </summary>
        private void _ShowOptions(SlicedButtonWithImage optionsButton,
                                  Window optionsWindow,
                                  List<List<Window>> columns,
                                  Vector2 hidePos)
        {
            // The toggle ignores touches while the buttons fly out, so a second tap cannot start
            // the fold halfway.
            optionsButton.IsHandlingInput = false;
            optionsWindow.Show();
            // Each button flies to the target that _RepositionOptionsButtons stored in its Tag.
            _MoveOptionsButtons(columns, button => (Vector2)button.Tag, () => optionsButton.IsHandlingInput = true);
        }

        private void _HideOptionsGooglePlus()
        {
            _HideOptions(_optionsGooglePlusButton, _optionsGooglePlusWindow, _optionsGooglePlusColumns, _optionsGooglePlusButton.Position);
        }

        /// <summary>
        /// The buttons fly back to hidePos, then the window hides.
        /// </summary>
        private void _HideOptions(SlicedButtonWithImage optionsButton, Window optionsWindow, List<List<Window>> optionsColumns, Vector2 optionsHidePos)
        {
            optionsButton.IsHandlingInput = false;
            // The window is hidden only after the last button is back, so the buttons are seen
            // folding in. Input on the toggle returns at the same moment.
            _MoveOptionsButtons(optionsColumns, button => optionsHidePos, () =>
            {
                optionsWindow.Hide();
                optionsButton.IsHandlingInput = true;
            });
        }

        private PM3DCrossPromoWindow _crossPromoWindow;
        
        /// <summary>
        /// Static, so its value outlives this menu instance and applies to every main menu built
        /// later in the same run.
        /// </summary>
        private static bool _isFbLikeButtonVisible = true;

        /// <summary>
        /// Once the offer is bought, its button goes.
        /// </summary>
        void _PurchaseReceived(ProductId id)
        {
            // Purchases of any other product are ignored here.
            if (id != ProductId.All)
                return;
            _specialOfferButton.Hide();
            if (_specialOfferWindow != null)
                _specialOfferWindow.Close();
        }

        void _ProductInfoReceived(ProductInfo info)
        {
            // A price for another product, or one that arrives with no offer window open, is
            // dropped.
            if (info.ProductId == ProductId.All && _specialOfferWindow != null)
                _specialOfferWindow.UpdatePrice(info.FormattedPriceString);
        }

        private void _OnShown(Window window)
        {
            // Paired with _OnHidden, so the store's answers are handled only while this menu is on
            // screen.
            Store.Instance.ProductInfoReceived += _ProductInfoReceived;
            Store.Instance.PurchaseReceived += _PurchaseReceived;
        }

        /// <summary>
        /// The options fold in at once.
        /// </summary>
        private void _OnHidden(Window window)
        {
            Store.Instance.ProductInfoReceived -= _ProductInfoReceived;
            Store.Instance.PurchaseReceived -= _PurchaseReceived;
            // Folds the panel without animation, so it is closed when the menu is shown again.
            _RepositionOptionsButtons(_optionsGooglePlusWindow, _optionsGooglePlusColumns, _optionsGooglePlusButton.Position);
        }

        /// <summary>
        /// The social button shows its alert while the player is logged in to no network.
        /// </summary>
        private void _OnAuthenticationChanged()
        {
            ((SlicedButtonWithImageAndAlert)_socialButton).IsAlert = !FbManager.Facebook.IsActiveSessionOpen;
        }
		
        public override Window GuiMenuItem { get { return _workingArea; } }
        public override Window[][] GuiMenuItems { get { return null; } }
    }
}
