using System;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Gui.Style;
using ParkingMania.Controls;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Game;
using ParkingMania.Libs.CrossPromo;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Utils;
using Ixrivan.Engine.Animation;
using ParkingMania.States.Game;
using ParkingMania.Services.GameContent.CrossPromo;
using ParkingMania.Services.Settings;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A modal cross-promotion window. It is disposable so the resources it holds can be released.
    /// </summary>
    class PM3DCrossPromoWindow : ClosableModalWindow, IDisposable
    {
        void _OnShown(Window window)
        {
            
        }

        void _OnHidden(Window window)
        {
        }

        void _OnClosed()
        {
        }

        public void Dispose()
        {
        }
    }
}
