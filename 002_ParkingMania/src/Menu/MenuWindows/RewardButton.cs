/*
 * Shows a reward's picture centred on a plate of the given colour, with a "new" icon in the top
 * right corner that IsNewIconVisible turns on or off. The reward is exposed as Reward.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    public class RewardButton : SlicedButton
    {
        /// <summary>
        /// The reward's picture on a plate of the given colour; the new icon starts hidden.
        /// </summary>
        public RewardButton(Reward reward, Color color, Vector2 size)
            : base(MenuPresets.SlicedButtonName, color, MenuPresets.ControlsButtonPressedColor, size, MenuPresets.SlicedButtonOffset)
        {
            Reward = reward;
            _rewardImage = new RewardImage(reward);
            AddChild(_rewardImage);
            _rewardImage.PlaceInCenterOfParent();
            _newIcon = new Image("ui/icon_new.png");
            AddChild(_newIcon);
            _newIcon.SetPosition(0, 0, WindowHAlign.Right, WindowVAlign.Top);
            IsNewIconVisible = false;
        }

        public Reward Reward { get; private set; }

		private RewardImage _rewardImage;
        private Image _newIcon;

        public bool IsNewIconVisible
        {
            // Write-only: there is no getter to read whether the icon is visible.
            set { _newIcon.IsVisible = value; }
        }
    }
}
