/*
 * Shows a level pack sold in-app as a button: a plate coloured by whether the pack is bought, the
 * pack number in the middle, and a small price label at the bottom. The price is empty until
 * UpdatePrice fills it, and a bought pack keeps it empty.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    class LevelpackInAppButton : Button
    {
        public LevelpackInAppButton(LevelPackIAP lp)
        {
            Pack = lp;
            Size = LevelsMenuWindow.LEVEL_BUTTON_SIZE;
            IsHandlingInput = true;
            var plate = new SlicedImage(MenuPresets.SlicedButtonName, Size, MenuPresets.SlicedButtonOffset,
                lp.IsBought ? MenuPresets.LevelpackButtonNormalColor : MenuPresets.CarButtonNormalColor);
            AddChild(plate);
            var number = new Label(MenuPresets.LevelButtonFontName, lp.Num.ToString());
            number.NormalTextColor = Color.White;
            number.DisabledTextColor = Color.LightGray;
            AddChild(number);
            number.PlaceInCenterOfParent();
            _price = new PriceLabel(MenuPresets.Font18, string.Empty);
            AddChild(_price);
        }

        public void UpdatePrice(string price)
        {
            // A bought pack shows an empty price whatever price is passed.
            _price.UpdatePrice(Pack.IsBought ? string.Empty : price);
            // Placed after each update because the label's size follows its text.
            _price.SetPosition(0, 8, WindowHAlign.Center, WindowVAlign.Bottom);
        }

        private PriceLabel _price;

        public LevelPackIAP Pack { get; private set; }
    }
}
