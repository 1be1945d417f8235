using System;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class LocalPriceLabel : PriceLabel
    {
        /// <summary>
        /// A price shown with a coin icon, for prices in game currency.
        /// </summary>
        public LocalPriceLabel(string fontName, string price)
            : base(fontName, price)
        {
            _coin = new Image(COIN_IMAGE_NAME);
            AddChild(_coin);
            UpdatePrice(price);
        }

        /// <summary>
        /// Overridden so the coin icon can be repositioned next to the new text.
        /// </summary>
        public override void UpdatePrice(string price)
        {
            base.UpdatePrice(price);
            if (_coin == null)
                return;
            _coin.Position = new Vector2(_priceLabel.Width + COIN_OFFSET, (_priceLabel.Height - _coin.Height) / 2);
            Size = new Vector2(_coin.Right, Math.Max(_priceLabel.Height, _coin.Height));
        }

        /// <summary>
        /// Write-only; tints the price text but not the coin.
        /// </summary>
        public Color Color
        {
            set { _priceLabel.NormalTextColor = value; }
        }


        private Image _coin;
        private const string COIN_IMAGE_NAME = "ui/icon_coin.png";
        private const float COIN_OFFSET = 10;
        //========================================================================
    }
    //================================================================================
    public class PriceLabel : Window
    {
        /// <summary>
        /// Base price display; the price string is shown as given.
        /// </summary>
        public PriceLabel(string fontName, string price)
        {
            _priceLabel = new Label(fontName, price);
            _priceLabel.NormalTextColor = Color.White;
            AddChild(_priceLabel);
            Size = _priceLabel.Size;
        }

        /// <summary>
        /// The label takes the size of the new text.
        /// </summary>
        public virtual void UpdatePrice(string price)
        {
            _priceLabel.Text = price;
            Size = _priceLabel.Size;
        }

        /// <summary>
        /// Protected so subclasses can tint or reposition the text.
        /// </summary>
        protected Label _priceLabel;
    }
}
