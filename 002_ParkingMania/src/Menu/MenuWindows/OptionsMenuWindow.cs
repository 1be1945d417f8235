/*
 * The options menu: a 1430 × 770 scroll holds five on/off settings in the left column, and the
 * language flags plus three buttons that lead to other menus in the right column; a help button
 * sits on the top stripe. The toggles write Preferences and save them under "options". The
 * notifications toggle instead follows the platform permission: it asks first through a
 * NotifsWindow and re-syncs on PermissionChanged and on each Shown. Dispose removes the permission
 * handler and closes the prompt and the help window if they are open.
 */
using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Platform;
using ParkingMania.States.MapMenu;
using LocaleService = Ixrivan.Engine.Services.Localization.LocalizationService;

namespace ParkingMania.Menu.MenuWindows
{
    class OptionsMenuWindow : MenuWindowWithSubstrate, IDisposable
    {
        private ScrollWindow _scroll;

        private static readonly Vector2 OPTION_SIZE = new Vector2(700, 130);
        private static readonly Vector2 LANGUAGE_SIZE = new Vector2(335, 130);
        private static readonly Vector2 HELP_BUTTON_SIZE = new Vector2(240, 140);
        private const float OPTIONS_OFFSET = 30;

        /// <summary>
        /// Closes what the options opened over themselves.
        /// </summary>
        public void Dispose()
        {
            // Removes the static-service handler, so the platform stops calling this menu after it
            // is disposed.
            PlatformServices.LocalNotifications.PermissionChanged -= _OnLocalNotificationsPermissionChanged;
            if (_notifsWindow != null)
                GE.UiSystem.HideModal(_notifsWindow);
            if (_helpWindow != null)
                _helpWindow.Close();
        }

        public override bool OnLoad()
        {
            base.OnLoad();
            Title = "options";
            // Only English and French are offered, each with its flag image.
            _langsImages = new Dictionary<Locale, string> { { Locale.en, "ui/flag_en.png" }, { Locale.fr, "ui/flag_fr.png" } };
            _CreateOptionsScroll();
            _CreateHelpMenu();
            PlatformServices.LocalNotifications.PermissionChanged += _OnLocalNotificationsPermissionChanged;
            Shown += _OnShown;
            return true;
        }

        public override void OnUnload() { }

        public override void OnUpdate(GameTime gameTime)
        {
        }

        /// <summary>
        /// Two columns in the working area: the settings that are on or off on the left, the
        /// language and the screens the options lead to on the right.
        /// </summary>
        private void _CreateOptionsScroll()
        {
            _scroll = new ScrollWindow("OptionsScroll");
            // 2 × 700 + 30 = 1430 wide and 5 × 130 + 4 × 30 = 770 high: two columns and five rows,
            // with 30 between them.
            _scroll.Size = new Vector2(2 * OPTION_SIZE.X + OPTIONS_OFFSET, 5 * OPTION_SIZE.Y + 4 * OPTIONS_OFFSET);
            _workingArea.AddChild(_scroll);
            _scroll.PlaceInCenterOfParent();

            var preferences = PMApplication.Preferences;
            _AddCheckButton("music", preferences.MusicEnabled, 0, _MusicButtonCheckedChanged);
            _AddCheckButton("sound", preferences.SoundsEnabled, 1, _SoundButtonCheckedChanged);
            _AddCheckButton("vibration", preferences.VibrationEnabled, 2, _VibrationsButtonCheckedChanged);
            _AddCheckButton("weather", preferences.IsWeatherAvailable, 3, _WeatherButtonCheckedChanged);
            // The notification toggle starts from the platform permission, not from a preference,
            // and is kept in a field for later syncing.
            _notifBtn = _AddCheckButton("notifications", PlatformServices.LocalNotifications.HasPermission(), 4, _NotifButtonCheckedChanged);

            var languages = new Window("Languages");
            languages.Size = new Vector2(OPTION_SIZE.X, OPTION_SIZE.Y);
            _scroll.AddChild(languages);
            // The flags take the top row of the right column.
            languages.SetPosition(0, 0, WindowHAlign.Right, WindowVAlign.Top);
            var x = 0f;
            foreach (var lang in _langsImages)
            {
                var button = new LanguageButton(lang.Value, lang.Key, LANGUAGE_SIZE);
                languages.AddChild(button);
                button.Position = new Vector2(x, 0);
                // Flags are 335 wide and 15 apart, so two of them fit in the 700-wide row (335 +
                // 15 + 335 = 685).
                x += LANGUAGE_SIZE.X + OPTIONS_OFFSET / 2;
                // The flag of the current locale starts checked.
                button.IsChecked = lang.Key == GE.LocalizationService.Locale;
                button.Clicked += _LanguageButtonClicked;
            }

            // Rows 1 to 3 of the right column, under the flags.
            _AddButton("controls", 1, _ControlsButtonClicked);
            _AddButton("stats", 2, _StatsButtonClicked);
            _AddButton("credits", 3, _CreditsButtonClicked);
        }

        private OptionCheckButton _AddCheckButton(string text, bool isChecked, int row, Action<ToggleButton> checkedChanged)
        {
            var button = new OptionCheckButton(text, OPTION_SIZE, isChecked);
            _scroll.AddChild(button);
            // Row r sits at r × 160, so the five rows are at 0, 160, 320, 480 and 640.
            button.Position = new Vector2(0, row * (OPTION_SIZE.Y + OPTIONS_OFFSET));
            button.CheckedChanged += checkedChanged;
            return button;
        }

        private void _AddButton(string text, int row, Window.WindowEventHandler clicked)
        {
            var button = new OptionButton(text, OPTION_SIZE);
            _scroll.AddChild(button);
            // Right-aligned in the scroll, on the same row spacing as the left column.
            button.SetPosition(0, row * (OPTION_SIZE.Y + OPTIONS_OFFSET), WindowHAlign.Right, WindowVAlign.Top);
            button.Clicked += clicked;
        }
      
        private HelpWindow _helpWindow;

        /// <summary>
        /// The help button, on the right of the top stripe, opens the help.
        /// </summary>
        private void _CreateHelpMenu()
        {
            var helpButton = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.BackButtonNormalColor, MenuPresets.BackButtonPressedColor,
                                              HELP_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "help", MenuPresets.Font25);
            helpButton.HorizontalAlignment = HorizontalAlignment.Center;
            helpButton.VerticalAlignment = VerticalAlignment.Center;
            helpButton.NormalTextColor = Color.White;
            helpButton.Clicked += _HelpButtonClicked;
            _upStripe.AddChild(helpButton);
            helpButton.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
        }
        

        private void _StatsButtonClicked(Window window)
        {
            RaiseNextMenuButtonClicked(new StatsMenuWindow());
        }
         
        private void _ControlsButtonClicked(Window window)
        {
            RaiseNextMenuButtonClicked(new ControlsMenuWindow());
        }

        private OptionCheckButton _notifBtn;
        private NotifsWindow _notifsWindow;

        private void _MusicButtonCheckedChanged(Window window)
        {
            PMApplication.Preferences.MusicEnabled = ((OptionCheckButton)window).IsChecked;
            // Each toggle saves at once, so nothing is lost if the menu is left without another
            // step.
            PMApplication.Save("options");
        }

        private void _SoundButtonCheckedChanged(Window window)
        {
            PMApplication.Preferences.SoundsEnabled = ((OptionCheckButton)window).IsChecked;
            PMApplication.Save("options");
        }

        /// <summary>
        /// The device vibrates once when vibration is turned on.
        /// </summary>
        private void _VibrationsButtonCheckedChanged(Window window)
        {
            var isEnabled = ((OptionCheckButton)window).IsChecked;
            PMApplication.Preferences.VibrationEnabled = isEnabled;
            PMApplication.Save("options");
            if (isEnabled && PlatformServices.Vibrator.CanVibrate)
                PlatformServices.Vibrator.Vibrate();
        }

        /// <summary>
        /// Turning them on asks first, in the notifications prompt, before the permission is
        /// asked for; turning them off cancels the scheduled ones.
        /// </summary>
        private void _NotifButtonCheckedChanged(Window window)
        {
            // Turning off erases every scheduled notification, then sets the toggle to the
            // permission again. Turning on when the permission is already held does nothing more.
            // While a prompt is open, no second prompt is made.
            if (!_notifBtn.IsChecked)
            {
                PlatformServices.LocalNotifications.EraseAll();
                _UpdateNotifButton();
            }
            else if (!PlatformServices.LocalNotifications.HasPermission() && _notifsWindow == null)
            {
                _notifsWindow = new NotifsWindow();
                // The permission is requested only on Yes. Its result arrives later through
                // PermissionChanged.
                _notifsWindow.YesClicked += _ => PlatformServices.LocalNotifications.RequestPermission();
                _notifsWindow.AnyButtonClicked += _OnNotifsWindowAnswered;
                LayoutManager.Instance.AddWindow(_notifsWindow);
            }
        }

        private void _OnNotifsWindowAnswered(YesNoMenuWindowWithCaution window)
        {
            // Any answer closes the prompt and sets the toggle to match the permission, so No
            // leaves it unchecked.
            window.Hide();
            GE.UiSystem.HideModal(window);
            _notifsWindow = null;
            _UpdateNotifButton();
        }

        private void _OnLocalNotificationsPermissionChanged(bool isGranted)
        {
            _UpdateNotifButton();
        }

        private void _UpdateNotifButton()
        {
            _notifBtn.IsChecked = PlatformServices.LocalNotifications.HasPermission();
        }

        private void _WeatherButtonCheckedChanged(Window window)
        {
            PMApplication.Preferences.IsWeatherAvailable = ((OptionCheckButton)window).IsChecked;
            PMApplication.Save("options");
        }

        private Dictionary<Locale, string> _langsImages;

        /// <summary>
        /// The chosen language is saved and set: every text shown by key takes it.
        /// </summary>
        private void _LanguageButtonClicked(Window window)
        {
            // The clicked flag is checked even when its locale is already the current one; in that
            // case nothing else changes.
            var locale = ((LanguageButton)window).Locale;
            ((LanguageButton)window).IsChecked = true;
            if (GE.LocalizationService.Locale == locale)
                return;
            // Saved in the preferences and set on the service, then written under "options".
            PMApplication.Preferences.Locale = locale;
            GE.LocalizationService.Locale = locale;
            PMApplication.Save("options");
        }
        
       
        private void _CreditsButtonClicked(Window window)
        {
            RaiseNextMenuButtonClicked(new CreditsMenuWindow());
        }

        private void _HelpButtonClicked(Window window)
        {
            // At most one help window at a time; the field is cleared when it closes.
            if (_helpWindow != null)
                return;
            _helpWindow = new HelpWindow();
            _helpWindow.WindowClosed += _HelpWindowClosed;
            LayoutManager.Instance.AddWindow(_helpWindow);
        }

        private void _HelpWindowClosed(Window window)
        {
            _helpWindow.WindowClosed -= _HelpWindowClosed;
            _helpWindow = null;
        }

        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }

        public override Window GuiMenuItem { get { return _workingArea; } }

        /// <summary>
        /// The permission may have changed while the options were not shown.
        /// </summary>
        private void _OnShown(Window window)
        {
            _UpdateNotifButton();
        }
    }
}
