using Ixrivan.Engine.Animation;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.Controls;
using ParkingMania.Game;
using ParkingMania.Gui;
using ParkingMania.Services.MonkeyAnalytics;
using ParkingMania.Services.AdsNetwork;
using ParkingMania.Services.AdsNetwork.Yandex;
using ParkingMania.States.Game;
using Microsoft.Xna.Framework;
using ParkingMania.Services.BackgroundTasks;
using ParkingMania.Utils;
using ParkingMania.Services.GameContent.CrossPromo;
namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A base for menu screens that share a working area and a top stripe. Subclasses place their
    /// content inside _workingArea.
    /// </summary>
    public abstract class MenuWindowWithSubstrate : MenuWindow
    {
        protected Window _workingArea;
        protected Window _upStripe;

        /// <summary>
        /// This property is write-only and forwards straight to the label. It must not be set
        /// before _label exists, or the assignment fails on null.
        /// </summary>
        protected string Title
        {
            set { _label.Text = value; }
        }

        private Label _label;

        private void _BackButtonClicked(Window sender)
        {
             
        }
    }
}
