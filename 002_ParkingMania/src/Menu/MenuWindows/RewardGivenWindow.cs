using Ixrivan.Engine.Gui;
using ParkingMania.Controls;
using Ixrivan.Engine.Fonts;
using Ixrivan.Engine.Gui.Style;
using Microsoft.Xna.Framework;
using ParkingMania.Gui;
using ParkingMania.Services.GameContent;
using ParkingMania.Utils;
namespace ParkingMania.Menu.MenuWindows
{
    /// <summary>
    /// A modal dialog that shows a reward that has just been granted.
    /// </summary>
    public class RewardGivenWindow : ClosableModalWindow
    {
        private RewardInfoImage _infoImage;
        public void Setup(Reward r)
        {
        }
        private void _OnInfoImageClosed()
        {
        }

        /// <summary>
        /// The content panel of the dialog; Setup passes the reward straight down to it.
        /// </summary>
        private class RewardInfoImage : InfoImage
        {
            private RewardImage _rewardImage;
            private Ixrivan.Engine.Gui.Element.Label _label;
            public void Setup(Reward r)
        {
            }
        }
    }
}
