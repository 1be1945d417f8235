/*
 * Shows a level pack as a button coloured by its state: the objective colour while locked, the
 * played colour once its level is completed, the pack colour otherwise. Under the number it shows
 * the stars earned when the pack is open, or the unlock description when it is locked.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using ParkingMania.States.MapMenu;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    public class LevelpackObjectiveButton : SlicedButton
    {
        public LevelpackObjectiveButton(LevelPack lp, string description)
        {
            Init(lp, description);
        }

        public LevelPack Pack { get; private set; }

        private void Init(LevelPack lp, string description)
        {
            Pack = lp;
            Size = LevelsMenuWindow.LEVEL_BUTTON_SIZE;
            Image = GE.ImageManager[MenuPresets.SlicedButtonName];
            CreateImageRenderEntity(Size, MenuPresets.SlicedButtonOffset);
            // Open means AvailableType equals Available; every other value counts as locked.
            bool isOpen = lp.AvailableType == (int)LevelPackAvailableType.Available;
            // The level data is looked up by the pack number and used for both the colour and the
            // stars.
            var level = PMApplication.LevelsData[lp.Num];
            NormalColor = !isOpen ? MenuPresets.LevelObjectiveButtonNormalColor
                : level.IsCompleted ? MenuPresets.LevelPlayedButtonNormalColor : MenuPresets.LevelpackButtonNormalColor;
            // The pressed colour is the same in every state.
            PressedColor = MenuPresets.LevelpackButtonPressedColor;
            SetTextAndFont(lp.Num.ToString(), MenuPresets.LevelButtonFontName);
            NormalTextColor = Color.White;
            DisabledTextColor = Color.LightGray;
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;

            // A locked pack tells what opens it, a completed one its stars; a text wider than the
            // button takes more lines, and the number goes up to make room.
            var info = new Label(MenuPresets.Font18, isOpen ? new string('*', level.Stars) : description);
            // The width is measured on one line first; only a text wider than the button wraps to
            // the button's width, and three stars give "***", which stays on one line.
            if (info.Width > Size.X)
            {
                info.Size = new Vector2(Size.X, 0);
                info.IsMultiline = true;
                // Moving the number to the top leaves the lower part of the button for the wrapped
                // text.
                VerticalAlignment = VerticalAlignment.Top;
            }
            info.NormalTextColor = Color.White;
            info.DisabledTextColor = Color.LightGray;
            AddChild(info);
            // The info label sits 8 units above the button's bottom edge.
            info.SetPosition(0, 8, WindowHAlign.Center, WindowVAlign.Bottom);
        }
    }
}
