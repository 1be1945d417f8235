using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Serializer;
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
                // Any id other than extra_cars_set1 gets the second image.
                return (_id == ProductId.extra_cars_set1) ? "carpackImage1" : "carpackImage2";
            }
        }

        protected override void _OnPurchaseReceivedInternal(ProductId id)
        {
        }

        protected override void _OnProductInfoReceivedInternal(ProductInfo info)
        {
            // Applied for any product info, because the base does not filter by id.
            _priceLabel.UpdatePrice(info.Price);

            if (_id == ProductId.extra_cars_set1)
            {
                // Only set 1 re-centres the price; the other set keeps its own layout.
                _priceLabel.LocalPositionX = 0f;
            }
        }
    }
    //================================================================================
}
