using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    public class RewardButton : SlicedButton
    {
		/// <summary>
		/// The reward picture shown on the button.
		/// </summary>
		private RewardImage _rewardImage;
        private Image _newIcon;

        /// <summary>
        /// Write-only; needs _newIcon to exist before it is set.
        /// </summary>
        public bool IsNewIconVisible
        {
            set { _newIcon.Visible = value; }
        }
    }
}
