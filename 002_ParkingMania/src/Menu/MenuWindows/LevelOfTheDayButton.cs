/*
 * Shows the level of the day as a wide button, six level buttons wide: a badge, the level number,
 * a bonus or finished line and, while the level is not finished, its coin reward. Reconstruct
 * fills it from a pack and can be called again: it clears the children and builds them anew, and
 * it sets the size and the sliced image only the first time, while _badge is still null.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Services.Localization;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    class LevelOfTheDayButton : SlicedButton
    {
        public void Reconstruct(LevelPackLevelOfTheDay lp)
        {
            Pack = lp;
            // Clearing first keeps repeated calls from stacking labels on top of the old ones.
            ClearChildren();
            // _badge is null only before the first call, so the size and the render entity are set
            // up once.
            if (_badge == null)
            {
                // Width is six level buttons, height one: with a 200 by 200 level button the
                // button is 1200 by 200.
                Size = new Vector2(LevelsMenuWindow.LEVEL_BUTTON_SIZE.X * 6, LevelsMenuWindow.LEVEL_BUTTON_SIZE.Y);
                Image = GE.ImageManager[MenuPresets.SlicedButtonName];
                CreateImageRenderEntity(Size, MenuPresets.SlicedButtonOffset);
            }
            // Colours are set on every call, so a level that becomes finished turns to the played
            // colours on the next Reconstruct.
            _SetColors(lp);
            _badge = new Image("Img/map_menu/lotd_badge");
            AddChild(_badge);
            _badge.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
            // The "lotd_level" text is a format string that receives the level number.
            _levelNum = new Label(MenuPresets.Font28, string.Format(LocalizationService.GetText("lotd_level"), lp.Num));
            // The second line tells the bonus, or that the level is finished.
            _bonus = new Label(MenuPresets.Font23, LocalizationService.GetText(lp.IsFinished ? "lotd_finished" : "lotd_bonus"));
            foreach (var label in new[] { _levelNum, _bonus })
            {
                label.NormalTextColor = Color.White;
                label.DisabledTextColor = Color.LightGray;
                AddChild(label);
            }
            // The coins the level pays, with the coin; none once it is finished.
            _price = new LocalPriceLabel(MenuPresets.Font28, "+" + lp.Reward);
            // A finished level hides the reward.
            _price.IsVisible = !lp.IsFinished;
            AddChild(_price);
            // Both lines start one offset right of the badge, 16 units in from the top and bottom
            // edges.
            _levelNum.SetPosition(_badge.Right + MenuPresets.SlicedButtonOffset, 16, WindowHAlign.Left, WindowVAlign.Top);
            _bonus.SetPosition(_badge.Right + MenuPresets.SlicedButtonOffset, 16, WindowHAlign.Left, WindowVAlign.Bottom);
            // The reward sits at the right edge, centred vertically.
            _price.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Right, WindowVAlign.Center);
        }
        private void _SetColors(LevelPackLevelOfTheDay lp)
        {
            // Finished levels take the played colours, the others the open-level colours.
            NormalColor = lp.IsFinished ? MenuPresets.LevelPlayedButtonNormalColor : MenuPresets.LevelOpenButtonNormalColor;
            PressedColor = lp.IsFinished ? MenuPresets.LevelPlayedButtonPressedColor : MenuPresets.LevelOpenButtonPressedColor;
        }
        Image _badge;
        Label _levelNum;
        Label _bonus;
        LocalPriceLabel _price;

        public LevelPackLevelOfTheDay Pack { get; private set; }
    }
}
