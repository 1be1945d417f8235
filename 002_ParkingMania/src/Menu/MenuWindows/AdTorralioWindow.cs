/*
 * Full-screen ad popup sized to the menu. It holds a picture, a button over all of it whose
 * release calls AdClicked, and a close button kept on top whose press calls AdClosed, as the back
 * key also does. The window only reports these events; hiding and disposing it is left to whoever
 * set the callbacks. It fades in on every Show, and Dispose detaches the handlers the constructor
 * attached.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.Ads;
using ParkingMania.Services.Data;
using ParkingMania.Parts;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Services.Render2D.Nodes;
using FarseerPhysics.Dynamics;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Network;
using Ixrivan.Engine.Services.Trigger;
using ParkingMania.Services;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework.Input;
using ParkingMania.Services.Controls;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace ParkingMania.Menu.MenuWindows
{
    public class AdTorralioWindow : Window, IDisposable, IGuiMenu, IBackKeyHandler
    {
        /// <summary>
        /// Invoked when the full-screen ad button is released. The constructor sets a no-op, so
        /// invoking it never needs a null check. The owner replaces it by assignment, which drops
        /// any earlier handler.
        /// </summary>
        public Action AdClicked;

        /// <summary>
        /// Invoked by the close button's press and by the back key.
        /// </summary>
        public Action AdClosed; 

        private Image _adImage;
        private Button _closeBtn;
        private Button _adBtn;

        public AdTorralioWindow(AtlasImage adImage)
          : base("AdWindow")
        {
            AdClicked = delegate { };
            AdClosed = delegate { };

            _adImage = new Image
            {
                Picture = adImage,
                FixedSize = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight)
            };
            // 
            // _closeBtn
            // 

            _closeBtn = new Button("arrows/icon_close", null, "AdCloseButton")
            {
                Position = new Vector2(PlatformPreferences.MenuWidth - 64, 0)
            };
            // The close button acts on press, while the ad button acts on release.
            _closeBtn.Pressed += _CloseButtonClicked;
            
            // 
            // _adBtn
            // 

            // The ad button has no image: its size is what makes the whole screen tappable.
            _adBtn = new Button(new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight), Vector2.Zero, "AdButton");
            _adBtn.Released += _AdClicked;
            // 
            // Window
            // 
            // The popup covers the menu space and takes its touches.
            Size = new Vector2(PlatformPreferences.MenuWidth, PlatformPreferences.MenuHeight);
            IsHandlingInput = true;

            this.Shown += _OnShown;

            AddChild(_adImage);
            AddChild(_closeBtn);
            AddChild(_adBtn);
            // The close button stays above the full-screen ad button.
            _closeBtn.BringToFront();
        }

        /// <summary>
        /// The ad fades in.
        /// </summary>
        private void _OnShown(Window window)
        {
            Alpha = 0;
            // Each Show restarts from transparent, so an ad shown again fades in again rather than
            // appearing at once.
            RunAnimationAction(new FadeTo(0.3f, 1));
        }

        /// <summary>
        /// Back closes the ad, as its close button does.
        /// </summary>
        public bool OnBackKeyPressed()
        {
            AdClosed();
            return true;
        }

        private void _CloseButtonClicked(ButtonBase button)
        {
            AdClosed();
        }

        private void _AdClicked(ButtonBase button)
        {
            AdClicked();
        }

        /// <summary>
        /// The window lets go of its handlers.
        /// </summary>
        public new void Dispose()
        {
            // Only the handlers are detached; AdClicked and AdClosed keep whatever the owner
            // assigned.
            Shown -= _OnShown;
            _closeBtn.Pressed -= _CloseButtonClicked;
            _adBtn.Released -= _AdClicked;
        }

        #region IGuiMenu Members

        /// <summary>
        /// Navigation rows: the ad button alone, then the close button.
        /// </summary>
        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return new[] { new[] { _adBtn }, new[] { _closeBtn } }; }
        }

        #endregion

        #region IGuiMenuBase Members

        Window IGuiMenuBase.GuiMenuItem
        {
            get { return _closeBtn; }
        }

        #endregion
    }
}
