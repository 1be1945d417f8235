using ParkingMania.Utils;
using UIKit;

namespace ParkingMania
{
    /// <summary>
    /// The page the game is shown on. It shows the platform's own screens, such as Game Center's,
    /// over the game, which counts as being in a menu meanwhile.
    /// </summary>
    public class GamePage
    {
        public static GamePage Instance { get; } = new GamePage();

        public bool IsInMenu { get; set; }

        public void PopUpViewController(UIViewController controller, bool animated)
        {
            IOSUtils.MainViewController.PresentViewController(controller, animated, null);
        }
    }
}
