using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    public class BankButton : SlicedButton
    {
        private static readonly Vector2 SIZE = new Vector2(380, 140);

        /// <summary>
        /// The coins of the player on a button, which leads to the bank; Update keeps them
        /// shown as they change.
        /// </summary>
        public BankButton()
            : base(MenuPresets.SlicedButtonName, MenuPresets.BankButtonNormalColor, MenuPresets.BankButtonPressedColor, SIZE, MenuPresets.SlicedButtonOffset)
        {
            _coins = PMApplication.StoreData.Coins;
            _priceLabel = new LocalPriceLabel(MenuPresets.Font28, "" + _coins);
            _priceLabel.Color = MenuPresets.BankImageColor;
            AddChild(_priceLabel);
            _priceLabel.SetY(0, WindowVAlign.Center);
            _OnMoneyChanged(_coins, 0);
        }

        /// <summary>
        /// Shows the coins again when they have changed.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            var coins = PMApplication.StoreData.Coins;
            if (coins != _coins)
                _OnMoneyChanged(coins, coins - _coins);
            _coins = coins;
        }

        //========================================================================
        private void _OnMoneyChanged(int newTotalAmount, int delta)
        {
            // Redraws the whole balance, so the delta argument is ignored here.
            _priceLabel.UpdatePrice("" + newTotalAmount);
            // Re-pins the label to the left edge after its width may have changed with the new
            // amount's digit count.
            _priceLabel.SetX(MenuPresets.SlicedButtonOffset, WindowHAlign.Left);
        }
        //========================================================================
        private LocalPriceLabel _priceLabel;

        /// <summary>
        /// The coins shown.
        /// </summary>
        private int _coins;
    }
}
