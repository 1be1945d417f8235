/*
 * Shows a car pack in the store by building on StoreImage: it adds the pack picture at the top
 * right, narrows the title so it ends before that picture, and puts a coin price label at the
 * bottom left beside the buy button. It uses the base tile's hooks to hide the price once the pack
 * is bought and to fill it when product info for its own id arrives.
 */
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class ExtraCarsStoreImage : StoreImage
    {
        private LocalPriceLabel _priceLabel;
        private Image _carsImage;
        private string _ImageName
        {
            get
            {
                // Any id other than the golden car's gets the second image.
                return (_id == ProductId.GoldenCar) ? "carpackImage1" : "carpackImage2";
            }
        }

        /// <summary>
        /// The tile of the cars sold in the store: the picture of the cars beside the title, and
        /// their price beside the buy button.
        /// </summary>
        public ExtraCarsStoreImage(ProductId id)
            : base(id)
        {
            _carsImage = new Image(_ImageName);
            AddChild(_carsImage);
            _carsImage.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Right, WindowVAlign.Top);
            // The title ends one offset left of the picture, so this must follow the picture's
            // SetPosition.
            _SetTitleWidth(_carsImage.X - MenuPresets.SlicedButtonOffset);
            _priceLabel = new LocalPriceLabel(MenuPresets.Font25, string.Empty);
            AddChild(_priceLabel);
            // The label is centred vertically on the buy button: y = offset + (button height -
            // label height) / 2.
            _priceLabel.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset + (_buyBtn.Height - _priceLabel.Height) / 2, WindowHAlign.Left, WindowVAlign.Bottom);
        }

        protected override void _OnPurchaseReceivedInternal(ProductId id)
        {
            // The base calls this only for this id or for a purchase of all products, so no id
            // check is needed here.
            _priceLabel.IsVisible = false;
        }

        protected override void _OnProductInfoReceivedInternal(ProductInfo info)
        {
            // The base passes info for every product to this hook, so the id is checked here.
            if (info.ProductId != _id)
                return;
            _priceLabel.UpdatePrice(info.FormattedPriceString);

            if (_id == ProductId.GoldenCar)
            {
                // For the golden car the price is centred in the room left of the button; with
                // width 560, button 300, offset 10 and a 100-wide label, x = (560 - 300 - 10 -
                // 100) / 2 = 75.
                _priceLabel.SetX((Width - _buyBtn.Width - MenuPresets.SlicedButtonOffset - _priceLabel.Width) / 2, WindowHAlign.Left);
            }
        }
    }
    //================================================================================
}
