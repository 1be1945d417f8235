/*
 * Shows one coin pack in the bank as a tile: its picture at the top, the coin amount with a coin
 * icon under it, and a green buy button at the bottom. The constructor builds the layout with an
 * empty amount and a "buy" text; UpdateData fills in the amount and the price later. A press on
 * the buy button raises BuyButtonClicked with the tile, not the button, as its argument.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    internal class BankCoinpackImage : SlicedImage
    {
        private LocalPriceLabel _amountLabel;
        private SlicedButton _buyBtn;

        public event Action<Window> BuyButtonClicked = delegate { };

        public static readonly Vector2 SIZE = new Vector2(340, 560);
        private static readonly Vector2 BUY_BUTTON_SIZE = new Vector2(280, 120);

        /// <summary>
        /// A pack of the bank: its picture, what it holds, and the buy button with its price.
        /// </summary>
        public BankCoinpackImage(string imageName)
            : base(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor)
        {
            Size = SIZE;
            var image = new Image(imageName);
            AddChild(image);
            image.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Top);
            _amountLabel = new LocalPriceLabel(MenuPresets.Font28, string.Empty);
            _amountLabel.Color = MenuPresets.BankImageColor;
            AddChild(_amountLabel);
            // The amount sits one sliced-button offset below the picture; image.Bottom is read
            // after the picture is positioned, so this line must stay after the SetPosition above.
            _amountLabel.SetY(image.Bottom + MenuPresets.SlicedButtonOffset, WindowVAlign.Top);

            _buyBtn = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                       BUY_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, "buy", MenuPresets.Font25);
            _buyBtn.HorizontalAlignment = HorizontalAlignment.Center;
            _buyBtn.VerticalAlignment = VerticalAlignment.Center;
            _buyBtn.NormalTextColor = Color.White;
            _buyBtn.Clicked += _OnBuyButtonClicked;
            AddChild(_buyBtn);
            // The buy button is centred horizontally and kept one title offset from the tile's
            // bottom edge.
            _buyBtn.SetPosition(0, MenuPresets.ButtonsTitleOffset, WindowHAlign.Center, WindowVAlign.Bottom);
        }

        /// <summary>
        /// The amount is shown beside the coin, the price on the buy button.
        /// </summary>
        public void UpdateData(string price, int moneypackAmount)
        {
            // A LocalPriceLabel resizes to its text plus the coin, so the label is centred again
            // right after the text changes.
            _amountLabel.UpdatePrice("" + moneypackAmount);
            _amountLabel.SetX(0, WindowHAlign.Center);
            // A null price leaves the button's text as it was, which at first is "buy".
            if (price != null)
                _buyBtn.TextDontLocalize = price;
        }

        private void _OnBuyButtonClicked(Window window)
        {
            // Passing the tile lets one handler serve every pack and still tell which pack was
            // chosen.
            BuyButtonClicked(this);
        }
    }
    //================================================================================
}
