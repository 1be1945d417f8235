using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Serializer;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Store;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class StoreImage : SlicedImage, IDisposable
    {
        /// <summary>
        /// Starts with an empty delegate so raising it never needs a null check.
        /// </summary>
        public event Action<ProductId> BuyButtonClicked = delegate { };

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            // Detaches the static store events too, or the singleton would keep the tile alive.
            _buyBtn.Clicked -= _OnBuyButtonClicked;
            Store.Instance.ProductInfoReceived -= _OnProductInfoReceived;
            Store.Instance.PurchaseReceived -= _OnPurchaseReceived;

            // The bought marker is disposed with the tile.
            _boughtImage.Dispose();
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnPurchaseReceived(ProductId id)
        {
            // Reacts to its own product or to any product in the bundle list that also counts as
            // owning this one.
            if (_id != id && !_idsForAllBought.Contains(id))
            {
                return;
            }

            _buyBtn.Visible = false;

            _boughtImage.Visible = true;

            // The subclass hook runs after the base has hidden the buy button and shown the bought
            // marker.
            _OnPurchaseReceivedInternal(id);
        }
        //========================================================================
        private void _OnProductInfoReceived(ProductInfo info)
        {
            // Every price update is passed on without checking its product id; subclasses get all
            // of them.
            _OnProductInfoReceivedInternal(info);
        }
        //========================================================================
        protected virtual void _OnPurchaseReceivedInternal(ProductId id)
        {
        }
        //========================================================================

        protected virtual void _OnProductInfoReceivedInternal(ProductInfo info)
        {
        }
        //========================================================================
        private void _OnBuyButtonClicked(Window window)
        {
        }

        protected SlicedButton _buyBtn;
        protected ProductId _id;

        private Label _title;
        private Label _description;
        protected Image _image;
        protected Image _boughtImage;

        /// <summary>
        /// Other product ids whose purchase also marks this item as bought.
        /// </summary>
        private List<ProductId> _idsForAllBought;
    }
}
