using System;
using System.Collections.Generic;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.SocialNetwork;
using Ixrivan.Engine.Utils;
using ParkingMania.Controls;
using ParkingMania.Game;
using ParkingMania.Gui;
using ParkingMania.Services.Settings;
using ParkingMania.SocialNetwork.Platforms;
using Microsoft.Xna.Framework.Graphics;
using Ixrivan.Engine.FB;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Services.BackgroundTasks;

namespace ParkingMania.Menu.MenuWindows
{
	/// <summary>
	/// The social login panel. It also handles the back key and reports its closing through
	/// WindowClosed.
	/// </summary>
	public class SocialWindow : Window, IGuiMenu, IDisposable, IBackKeyHandler
    {
        /// <summary>
        /// Starts as an empty delegate, so raising WindowClosed needs no null check.
        /// </summary>
        public event Action<SocialWindow> WindowClosed = delegate {};
        
        public SocialWindow()
        {
        }

        public static bool IsAvailable
        {
            get
            {
                // The panel is offered when at least one provider is available, even if the other
                // is not.
                return GoogleManager.IsAvailable || FbManager.IsAvailable;
            }
        }

        private SlicedImage _plate;
        private SlicedButton _closeButton;

        public void Dispose()
        {
        }

        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return null; }
        }

        /// <summary>
        /// Explicitly implemented and returning null, so this window declares no navigation root of
        /// its own.
        /// </summary>
        Window IGuiMenuBase.GuiMenuItem { get { return null; } }
        private List<Window> _buttons;
        private GooglePlusLoginButton _googlePlusLoginButton;
        private FbLoginButton _fbLoginButton;
    }
}
