using System;
using System.Collections.Generic;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using LocaleService = Ixrivan.Engine.Services.Localization.LocalizationService;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The settings screen, shown as a scrollable list of option buttons. It is disposable so its
    /// subscriptions can be released.
    /// </summary>
    class OptionsMenuWindow : MenuWindowWithSubstrate, IDisposable
    {
        private ScrollWindow _scroll;

        public void Dispose()
        {
        }

        public override bool OnLoad()
        {
            base.OnLoad();
            Title = "options";
            return true;
        }

        public override void OnUnload() { }

        public override void OnUpdate(GameTime gameTime)
        {
        }

        private void _CreateOptionsScroll()
        {
        }
      
        private HelpWindow _helpWindow;

        private void _CreateHelpMenu()
        {
            
        }
        

        private void _StatsButtonClicked(Window window)
        {
        }
         
        private void _ControlsButtonClicked(Window window)
        {
        }

        /// <summary>
        /// The notification toggle is kept as a field so its state can be refreshed when the
        /// permission changes outside this screen.
        /// </summary>
        private OptionCheckButton _notifBtn;
        private NotifsWindow _notifsWindow;

        private void _MusicButtonCheckedChanged(Window window)
        {
        }

        private void _SoundButtonCheckedChanged(Window window)
        {
        }

        private void _VibrationsButtonCheckedChanged(Window window)
        {
        }

        private void _NotifButtonCheckedChanged(Window window)
        {
        }

        /// <summary>
        /// Called with the new permission state; the toggle should follow it rather than the last
        /// tap.
        /// </summary>
        private void _OnLocalNotificationsPermissionChanged(bool isGranted)
        {
        }

        private void _UpdateNotifButton()
        {
        }

        private void _WeatherButtonCheckedChanged(Window window)
        {
        }

        /// <summary>
        /// Maps each locale to the image name shown for it.
        /// </summary>
        private Dictionary<Locale, string> _langsImages;

        private void _LanguageButtonClicked(Window window)
        {
        }
        
       
        private void _CreditsButtonClicked(Window window)
        {
        }

        private void _HelpButtonClicked(Window window)
        {
        }

        private void _HelpWindowClosed(Window window)
        {
        }

        /// <summary>
        /// Returns null, so navigation goes only through the working area.
        /// </summary>
        public override Window[][] GuiMenuItems
        {
            get { return null; }
        }

        public override Window GuiMenuItem { get { return _workingArea; } }

        private void _OnShown(Window window)
        {
        }
    }
}
