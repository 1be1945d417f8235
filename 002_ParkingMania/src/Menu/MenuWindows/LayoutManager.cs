using Ixrivan.Engine;
using Ixrivan.Engine.Gui;

namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// Lays the menus' modal windows out over the shown menu: a window added here stays above
    /// the menu and takes the touches until it is removed (ClosableModalWindow.Close).
    /// </summary>
    public class LayoutManager
    {
        private static readonly LayoutManager _instance = new LayoutManager();

        public static LayoutManager Instance { get { return _instance; } }

        /// <summary>
        /// Shows the window as the topmost modal window of the current root.
        /// </summary>
        public void AddWindow(Window window)
        {
            GE.UiSystem.CurrentRoot.AddModalWindow(window, false);
        }
    }
}
