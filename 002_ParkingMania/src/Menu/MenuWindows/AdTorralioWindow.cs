using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Background;
using Ixrivan.Engine.Components;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services;
using Newtonsoft.Json.Linq;
using ParkingMania.Services.Ads;
using ParkingMania.Services.Crawler;
using ParkingMania.Services.Data;
using ParkingMania.Parts;
using Ixrivan.Engine.Model;
using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Services.Render2D.Nodes;
using Ixrivan.Engine.Services.Resource;
using FarseerPhysics.Dynamics;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Model;
using ParkingMania.Network;
using Ixrivan.Engine.Services.Trigger;
using ParkingMania.Services;
using Ixrivan.Engine.Train;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework.Input;
using ParkingMania.Services.Controls;
using Ixrivan.Engine.Background.Hitfox;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Ixrivan.Engine.Services.Resourcepacks;
using ParkingMania.Services.Achievements;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Full-screen popup for an in-house ad image; it only reports taps through AdClicked and
    /// AdClosed and leaves hiding or disposing to whoever handles those.
    /// </summary>
    public class AdTorralioWindow : Window, IDisposable, IGuiMenu, IBackKeyHandler
    {
        public Action AdClicked;

        public Action AdClosed; 

        private Image _adImage;
        private Button _closeBtn;
        private Button _adBtn;

        public AdTorralioWindow(AtlasImage adImage)
          : base(IdGenerator.Next("AdWindow"))
        {
            // Both callbacks start as no-ops, so a tap before a handler is attached does not throw
            // on a null delegate.
            AdClicked = Utils.NullAction;
            AdClosed = Utils.NullAction;

            _adImage = new Image(adImage, false, Image.ImageResizeMode.ResizePosition)
            {
                Position = new Vector2(0, 0),
                IsUiElement = true
            };
            // 
            // _closeBtn
            // 

            _closeBtn = new Button(new AtlasImage(
                                        GameContent.AtlasResourcepack,
                                        "arrows/icon_close"),
                                        false,
                                        Button.ButtonResizeMode.ResizePosition)
            {
                Position = new Vector2(GC.SCREEN.X - 64, 0),
                IsUiElement = true
            };
            // Closing fires on press, while the ad fires on release, so the close button reacts
            // without waiting for the finger to lift.
            _closeBtn.Pressed += _CloseButtonClicked;
            
            // 
            // _adBtn
            // 

            _adBtn = new Button(AtlasImage.Empty(),
                                        false,
                                        Button.ButtonResizeMode.ResizePosition)
            {
                Position = new Vector2(0, 0),
                IsUiElement = true
            };
            // The ad button has an empty image, so this rectangle is what makes the whole screen
            // tappable.
            _adBtn.FullPosition = new Rectangle(0, 0, (int)GC.SCREEN.X, (int)GC.SCREEN.Y);
            _adBtn.Released += _AdClicked;
            // 
            // Window
            // 
            this.Background = AtlasImage.Empty();
            // One above the background's top depth keeps the popup drawn over the background
            // layer.
            this.Depth = BackgroundSystem.TopDepth + 1;
            this.LinearPriority = Priority.Window;

            this.Shown += _OnShown;

            // Children are added in this order: image, close button, then the full-screen ad
            // button.
            AddChild(_adImage);
            AddChild(_closeBtn);
            AddChild(_adBtn);
        }

        private void _OnShown(Window window)
        {

        }

        private void _CloseButtonClicked(ButtonBase button)
        {
            AdClosed();
        }

        private void _AdClicked(ButtonBase button)
        {
            AdClicked();
        }

        public new void Dispose()
        {
            base.Dispose();
        }

        #region IGuiMenu Members

        /// <summary>
        /// The first row is the full-screen ad and the second row is the close button, for gamepad
        /// or key navigation.
        /// </summary>
        Window[][] IGuiMenu.GuiMenuItems
        {
            get { return new[] { new[] { _adBtn }, new[] { _closeBtn } }; }
        }

        #endregion

        #region IGuiMenuBase Members

        /// <summary>
        /// The close button is the default focus, so one confirm press dismisses the ad rather than
        /// opening it.
        /// </summary>
        Window IGuiMenuBase.GuiMenuItem
        {
            get { return _closeBtn; }
        }

        #endregion
    }
}
