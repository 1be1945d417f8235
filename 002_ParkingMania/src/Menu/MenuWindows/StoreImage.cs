/*
 * Shows one store product as a tile and serves as the base of other store tiles, which override
 * its two protected hooks. It listens to Store.ProductInfoReceived and Store.PurchaseReceived:
 * info for its own id puts the formatted price on the buy button, and a purchase of its id, or of
 * ProductId.All, swaps the buy button for a bought image. UpdateHidden makes the same swap from
 * the saved purchase flags. A click on the buy button raises BuyButtonClicked with the id.
 */
using System;
using System.Collections.Generic;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class StoreImage : SlicedImage, IDisposable
    {
        public event Action<ProductId> BuyButtonClicked = delegate { };

        public static readonly Vector2 SIZE = new Vector2(560, 420);
        private static readonly Vector2 BUY_BUTTON_SIZE = new Vector2(300, 120);

        /// <summary>
        /// The tile of a product: its picture, name and description, and the buy button, which
        /// shows the price once the store tells it; a product owned shows it is bought instead.
        /// The tile of the restore button restores the purchases.
        /// </summary>
        public StoreImage(ProductId id)
            : base(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.InfoImageColor)
        {
            _id = id;
            Size = SIZE;
            // A purchase of All counts as buying this product as well.
            _idsForAllBought = new List<ProductId> { ProductId.All };

            _image = new Image("ui/product_" + id + ".png");
            AddChild(_image);
            _image.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Left, WindowVAlign.Top);

            _title = new Label(MenuPresets.Font23, "product_" + id);
            _title.NormalTextColor = MenuPresets.BankImageColor;
            AddChild(_title);
            _title.SetPosition(_image.Right + MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Left, WindowVAlign.Top);
            // The title wraps before the tile's right edge less one offset; a subclass can narrow
            // it again.
            _SetTitleWidth(SIZE.X - MenuPresets.SlicedButtonOffset);

            _description = new Label(MenuPresets.Font18, "product_" + id + "_text");
            // The description is the tile's width less two offsets and wraps to as many lines as
            // it needs.
            _description.Size = new Vector2(SIZE.X - 2 * MenuPresets.SlicedButtonOffset, 0);
            _description.IsMultiline = true;
            _description.NormalTextColor = Color.White;
            AddChild(_description);
            _description.SetPosition(MenuPresets.SlicedButtonOffset, _image.Bottom + MenuPresets.SlicedButtonOffset, WindowHAlign.Left, WindowVAlign.Top);

            _buyBtn = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                       BUY_BUTTON_SIZE, MenuPresets.SlicedButtonOffset, id == ProductId.RestorePurcases ? "restore" : "buy", MenuPresets.Font25);
            _buyBtn.HorizontalAlignment = HorizontalAlignment.Center;
            _buyBtn.VerticalAlignment = VerticalAlignment.Center;
            _buyBtn.NormalTextColor = Color.White;
            _buyBtn.Clicked += _OnBuyButtonClicked;
            AddChild(_buyBtn);
            _buyBtn.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Right, WindowVAlign.Bottom);

            _boughtImage = new Image("ui/store_bought.png");
            AddChild(_boughtImage);
            // The bought image takes the buy button's spot and shows once the button hides.
            _boughtImage.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Right, WindowVAlign.Bottom);
            _boughtImage.IsVisible = false;

            Store.Instance.ProductInfoReceived += _OnProductInfoReceived;
            Store.Instance.PurchaseReceived += _OnPurchaseReceived;
        }

        /// <summary>
        /// The title breaks into lines that end before right, the right edge of its room.
        /// </summary>
        protected void _SetTitleWidth(float right)
        {
            // The width is measured from the title's X, so the title must be placed first: right
            // 550 with the title at 150 gives 400.
            _title.Size = new Vector2(right - _title.X, 0);
            _title.IsMultiline = true;
        }

        /// <summary>
        /// A product the player owns for good, as the save keeps it, shows it is bought.
        /// </summary>
        public void UpdateHidden()
        {
            var data = PMApplication.StoreData;
            // Only these four products have a saved flag; for any other id the tile stays as it
            // is.
            if ((_id == ProductId.AdsRemoval && data.RemoveAdsBought) || (_id == ProductId.GoldenCar && data.GoldenCarBought)
                || (_id == ProductId.DoubleCoins && data.DoubleCoinsBought) || (_id == ProductId.MagnifyingGlass && data.MagnifyingGlassBought))
                _OnPurchaseReceived(_id);
        }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            _buyBtn.Clicked -= _OnBuyButtonClicked;
            Store.Instance.ProductInfoReceived -= _OnProductInfoReceived;
            Store.Instance.PurchaseReceived -= _OnPurchaseReceived;

        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnPurchaseReceived(ProductId id)
        {
            // Purchases of other products are ignored, except All.
            if (_id != id && !_idsForAllBought.Contains(id))
            {
                return;
            }

            _buyBtn.IsVisible = false;

            _boughtImage.IsVisible = true;

            // The hook gets the id that was received, which may be All rather than this tile's id.
            _OnPurchaseReceivedInternal(id);
        }
        //========================================================================
        private void _OnProductInfoReceived(ProductInfo info)
        {
            // The price is set as the store formats it.
            if (info.ProductId == _id)
                _buyBtn.TextDontLocalize = info.FormattedPriceString;
            // The hook runs for every product's info, so an override has to check the id itself.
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
            BuyButtonClicked(_id);
        }

        protected SlicedButton _buyBtn;
        protected ProductId _id;

        private Label _title;
        private Label _description;
        protected Image _image;
        protected Image _boughtImage;

        private List<ProductId> _idsForAllBought;
    }
}
