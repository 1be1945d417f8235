using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// The apology dialog; it saves the offer's visibility and restores it when the dialog hides.
    /// </summary>
    internal class SorryWindow : ClosableModalWindow
    {
        private bool _prevPopTheOfferVisible;
        void _OnShown(Window window)
        {
        }

        void _OnHidden(Window window)
        {
        }

        /// <summary>
        /// This flag is static and shared across the whole app; it decides whether the dialog is
        /// due, independent of any instance.
        /// </summary>
        public static bool NeedShow { get; set; }

        private void _OnClosed()
        {
        }
    }
}
