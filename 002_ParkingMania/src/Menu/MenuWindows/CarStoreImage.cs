using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Services;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class CarStoreImage : SlicedImage, IDisposable
    {
        /// <summary>
        /// Set once per tile; the selected marker compares it with the saved current car.
        /// </summary>
        public Car Car { get; private set; }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            // Null when the tile was built without a buy button.
            if (_buyButton != null)
            {
                _buyButton.Clicked -= _OnBuyButtonClicked;
            }

            _selectButton.Clicked -= _OnSelectButtonClicked;
            // Store events are static singletons, so failing to detach them keeps this tile alive.
            Store.Instance.ProductInfoReceived -= _OnProductInfoReceived;
            Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _CreateObjectives(float startHeight)
        {
        }
        //========================================================================
        private void _OnPurchaseReceived(ProductId id)
        {
            // Runs for any product id; the id is not compared with this car.
            _buyButton.Visible = false;
            _priceLabel.Visible = false;

            _selectButton.Visible = true;
            // After a purchase the marker shows only if this car is already the saved current one.
            _selectedImage.Visible = Engine.Instance.SaveService.SaveData.CurrentCar == Car;
        }
        //========================================================================
        private void _OnProductInfoReceived(ProductInfo info)
        {
            // The price string comes straight from the store, already formatted.
            _priceLabel.UpdatePrice(info.Price);
        }
        //========================================================================
        private void _OnSelectButtonClicked(Window window)
        {
            Engine.Instance.SaveService.SaveData.CurrentCar = Car;
            // Saved at once so the selection survives a restart.
            Engine.Instance.SaveService.SaveData.Save(null, null);

            // Only this tile's marker is set here; other tiles refresh through
            // _OnCurrentCarChanged.
            _selectedImage.Visible = true;
        }
        //========================================================================
        private void _OnBuyButtonClicked(Window window)
        {
        }
        //========================================================================
        public void _OnCurrentCarChanged()
        {
            // Public so the owning list can refresh every tile when the current car changes
            // elsewhere.
            bool selItSelected = Engine.Instance.SaveService.SaveData.CurrentCar == Car;
            _selectedImage.Visible = selItSelected;
        }
        //========================================================================

        private PriceLabel _priceLabel;
        private SlicedButton _buyButton;
        private SlicedButton _selectButton;
        private Image _selectedImage;
    }
    //================================================================================
}
