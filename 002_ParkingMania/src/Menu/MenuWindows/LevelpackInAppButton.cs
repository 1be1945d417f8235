using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;

namespace ParkingMania.Menu.MenuWindows
{
    class LevelpackInAppButton : Button
    {
        /// <summary>
        /// A purchasable level-pack button; the price arrives later through UpdatePrice.
        /// </summary>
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
            _price = new Label(MenuPresets.Font18, string.Empty);
            _price.NormalTextColor = Color.White;
            _price.DisabledTextColor = Color.LightGray;
            AddChild(_price);
        }

        /// <summary>
        /// Called once the store returns the formatted price.
        /// </summary>
        public void UpdatePrice(string price)
        {
            _price.Text = Pack.IsBought ? string.Empty : price;
            _price.SetPosition(0, 8, WindowHAlign.Center, WindowVAlign.Bottom);
        }

        private Label _price;

        public LevelPackIAP Pack { get; private set; }
    }
}
