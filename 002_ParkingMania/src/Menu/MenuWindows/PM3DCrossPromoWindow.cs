using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Utils;
using Ixrivan.Engine.Animation;
using ParkingMania.States.Game;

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
