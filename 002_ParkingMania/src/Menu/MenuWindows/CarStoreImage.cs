/*
 * Shows a car sold through the platform store as a tile: its picture, name and the objectives that
 * unlock it, then either a price and buy button while the car is locked, or a select button and a
 * shine for the current car. The price comes from Store.ProductInfoReceived and the purchase from
 * Store.PurchaseReceived, both matched against the car's StoreId. The buy button opens a
 * BuyGoldenCarWindow; confirming there closes it, puts up an InAppUIBlocker and asks the platform
 * store for payment. The tile itself changes only when the purchase event arrives.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Ixrivan.Engine.Services.Localization;
using Ixrivan.Engine.Services.Schedule;
using Microsoft.Xna.Framework;
using ParkingMania.Menu.Blockers;
using ParkingMania.Menu.MenuWindows;
using ParkingMania.Platform;
using ParkingMania.Services;
using ParkingMania.Services.GameContent;
using ParkingMania.Services.Store;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class CarStoreImage : SlicedImage, IDisposable
    {
        public Car Car { get; private set; }

        private static readonly Vector2 BUTTON_SIZE = new Vector2(240, 110);

        /// <summary>
        /// The tile of a car the store sells: the car, its objectives, and its price with the
        /// buy button until it is bought, then the select button and, on the current car, the
        /// selected marker.
        /// </summary>
        public CarStoreImage(Car car)
            : base(MenuPresets.SlicedButtonName, CarButton.SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.CarButtonNormalColor)
        {
            Car = car;
            // The tile takes the car list's tile size, so store tiles and list tiles line up.
            Size = CarButton.SIZE;
            var carImage = new Image(CarButton.ImageName(car));
            AddChild(carImage);
            carImage.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
            var name = new Label(MenuPresets.Font25, "car_" + car.Id);
            name.NormalTextColor = Color.White;
            AddChild(name);
            name.SetPosition(0, carImage.Bottom, WindowHAlign.Center, WindowVAlign.Top);
            // The objectives start at the name's bottom edge.
            _CreateObjectives(name.Bottom);

            // The price starts empty and is filled when the store sends the product info.
            _priceLabel = new PriceLabel(MenuPresets.Font25, string.Empty);
            AddChild(_priceLabel);
            // The buy and select buttons share the bottom right spot; the visibility lines below
            // keep one of them shown.
            _buyButton = _CreateButton("buy", WindowHAlign.Right, _OnBuyButtonClicked);
            // Placed once with the empty text and again whenever the price arrives, because its
            // vertical centring depends on the label's height.
            _PlacePrice();
            _selectButton = _CreateButton("select", WindowHAlign.Right, _OnSelectButtonClicked);
            _selectedImage = new Image("shine");
            AddChild(_selectedImage);
            _selectedImage.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Left, WindowVAlign.Bottom);

            _buyButton.IsVisible = car.Locked;
            _priceLabel.IsVisible = car.Locked;
            _selectButton.IsVisible = !car.Locked;
            // Sets the shine for the car that is current at construction.
            _OnCurrentCarChanged();
            // Store.Instance holds both handlers until Dispose removes them.
            Store.Instance.ProductInfoReceived += _OnProductInfoReceived;
            Store.Instance.PurchaseReceived += _OnPurchaseReceived;
        }

        private SlicedButton _CreateButton(string text, WindowHAlign hAlign, Window.WindowEventHandler clicked)
        {
            var button = new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.GreenButtonNormalColor, MenuPresets.GreenButtonPressedColor,
                                          BUTTON_SIZE, MenuPresets.SlicedButtonOffset, text, MenuPresets.Font25);
            button.HorizontalAlignment = HorizontalAlignment.Center;
            button.VerticalAlignment = VerticalAlignment.Center;
            button.NormalTextColor = Color.White;
            button.Clicked += clicked;
            AddChild(button);
            button.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, hAlign, WindowVAlign.Bottom);
            return button;
        }

        /// <summary>
        /// The price stands left of the buy button.
        /// </summary>
        private void _PlacePrice()
        {
            // The label's right edge sits one offset left of the button, which is itself one
            // offset from the tile's edge: x = 240 + 2 offsets from the right. y = offset + (110 -
            // height) / 2 centres it on the button, so a 40-high label gets offset + 35.
            _priceLabel.SetPosition(BUTTON_SIZE.X + 2 * MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset + (BUTTON_SIZE.Y - _priceLabel.Height) / 2,
                                    WindowHAlign.Right, WindowVAlign.Bottom);
        }

        private BuyGoldenCarWindow _buyWindow;
        private InAppUIBlocker _blocker = new InAppUIBlocker();

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            if (_buyButton != null)
            {
                _buyButton.Clicked -= _OnBuyButtonClicked;
            }

            _selectButton.Clicked -= _OnSelectButtonClicked;
            Store.Instance.ProductInfoReceived -= _OnProductInfoReceived;
            Store.Instance.PurchaseReceived -= _OnPurchaseReceived;
        }
        //========================================================================

        #endregion

        //========================================================================
        /// <summary>
        /// One line for each objective that unlocks the car, those done in another colour.
        /// </summary>
        private void _CreateObjectives(float startHeight)
        {
            // Objectives stack downward: each label starts at the previous label's bottom.
            foreach (var objective in Car.Objectives)
            {
                // The localized "objective_" text for the objective's type is a format string that
                // receives the amount.
                var label = new Label(MenuPresets.Font18, string.Format(LocalizationService.GetText("objective_" + objective.Type), objective.Amount));
                // Objectives already done take the daily-task done colour; the rest stay white.
                label.NormalTextColor = objective.IsDone ? MenuPresets.DailyTaskDoneImageColor : Color.White;
                AddChild(label);
                label.SetPosition(0, startHeight, WindowHAlign.Center, WindowVAlign.Top);
                startHeight = label.Bottom;
            }
        }
        //========================================================================
        private void _OnPurchaseReceived(ProductId id)
        {
            // Purchases of any other product are ignored.
            if (id != Car.StoreId)
                return;
            _buyButton.IsVisible = false;
            _priceLabel.IsVisible = false;

            _selectButton.IsVisible = true;
            // The shine follows whichever car is current, which the purchase itself does not
            // change.
            _selectedImage.IsVisible = GCS.CarService.CurrentCar == Car;
        }
        //========================================================================
        private void _OnProductInfoReceived(ProductInfo info)
        {
            if (info.ProductId != Car.StoreId)
                return;
            // The store's formatted price is shown as given and then placed again, since the
            // label's size changed.
            _priceLabel.UpdatePrice(info.FormattedPriceString);
            _PlacePrice();
        }
        //========================================================================
        private void _OnSelectButtonClicked(Window window)
        {
            GCS.CarService.CurrentCar = Car;
            PMApplication.Save("car");

            // The shine is turned on here directly after the car service is told.
            _selectedImage.IsVisible = true;
        }
        //========================================================================
        /// <summary>
        /// The car is bought in the store once the player confirms it.
        /// </summary>
        private void _OnBuyButtonClicked(Window window)
        {
            // A new confirm window is made on each click, and _buyWindow holds the latest one.
            _buyWindow = new BuyGoldenCarWindow();
            _buyWindow.BuyButtonClicked += _OnBuyWindowBuyClicked;
            _buyWindow.CancelButtonClicked += _CloseBuyWindow;
            LayoutManager.Instance.AddWindow(_buyWindow);
        }

        /// <summary>
        /// Closing comes first, then the blocker, then the payment request; the tile waits for
        /// PurchaseReceived to change anything.
        /// </summary>
        private void _OnBuyWindowBuyClicked(BuyGoldenCarWindow window)
        {
            _CloseBuyWindow(window);
            _blocker.Block();
            // The store is given the product id's ToString text as the product string.
            PlatformServices.Store.RequestPayment(Car.StoreId.ToString());
        }

        private void _CloseBuyWindow(BuyGoldenCarWindow window)
        {
            window.Hide();
            // The window is both hidden and removed as a modal from the UI system.
            GE.UiSystem.HideModal(window);
            _buyWindow = null;
        }
        //========================================================================
        public void _OnCurrentCarChanged()
        {
            // Public so an owner can refresh the shine after the current car changes.
            _selectedImage.IsVisible = GCS.CarService.CurrentCar == Car;
        }
        //========================================================================

        private PriceLabel _priceLabel;
        private SlicedButton _buyButton;
        private SlicedButton _selectButton;
        private Image _selectedImage;
    }
    //================================================================================
}
