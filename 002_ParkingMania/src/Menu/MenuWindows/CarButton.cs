/*
 * Shows one car in the car list as a tile: a select button carrying the car picture and name, a
 * shine on the current car, and, while the car is locked, a buy button with the price. Selecting
 * makes the car the car service's current car and saves; the buy button only raises
 * BuyCarButtonClicked with the tile. A locked car is watched for Unlocked, which wires the select
 * handler, hides the buy button and enables the tile. The tile also follows CurrentCarChanged to
 * move the shine, and Dispose removes its handlers.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;
using ParkingMania.States.MapMenu;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class CarButton : Window, IDisposable
    {
        public CarButton(Car car)
            : base()
        {
            Car = car;
            Size = SIZE;

            // The select button is the tile; the car, its name and, while it is locked, its
            // price and the buy button are on it.
            if (Car.Locked)
            {
                // Only a car that is locked at construction is watched for unlocking.
                Car.Unlocked += _OnCarUnlocked;

                // For a locked car the select button gets no click handler here; _OnCarUnlocked
                // adds it, so a locked car cannot be selected.
                _selectBtn = _CreateSelectButton();
                AddElement(_selectBtn);

                _buyBtn = new Button(BUY_IMAGE_NAME, null, "BuyCar");
                _buyBtn.Clicked += _OnBuyButtonClicked;
                AddElement(_buyBtn);
                // The buy button sits in the tile's bottom right corner, one sliced-button offset
                // in from each edge.
                _buyBtn.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Right, WindowVAlign.Bottom);
                _priceLabel = new LocalPriceLabel(MenuPresets.Font25, "" + Car.Price);
                _buyBtn.AddChild(_priceLabel);
                // The price label is a child of the buy button and is centred on it.
                _priceLabel.PlaceInCenterOfParent();
            }
            else
            {
                _selectBtn = _CreateSelectButton();
                _selectBtn.Clicked += _OnSelectButtonClicked;
                AddElement(_selectBtn);
            }


            _shine = new Image("shine", "shine");
            // The shine is added to the select button before the car picture and name.
            _selectBtn.AddElement(_shine);
            _shine.SetPosition(MenuPresets.SlicedButtonOffset, MenuPresets.SlicedButtonOffset, WindowHAlign.Left, WindowVAlign.Bottom);

            _carImg = new Image(ImageName(car));
            _selectBtn.AddChild(_carImg);
            _carImg.SetPosition(0, MenuPresets.SlicedButtonOffset, WindowHAlign.Center, WindowVAlign.Top);
            var name = new Label(MenuPresets.Font25, "car_" + car.Id);
            name.NormalTextColor = Color.White;
            _selectBtn.AddChild(name);
            // The name starts where the picture ends, so the picture must be placed first.
            name.SetPosition(0, _carImg.Bottom, WindowHAlign.Center, WindowVAlign.Top);
            // These colours are the ones the picture and name take while the select button is
            // disabled.
            _carImg.DisabledColor = MenuPresets.LockedCarColor;
            name.DisabledTextColor = Color.White;
            // A locked car's tile starts disabled; _OnCarUnlocked enables it.
            if (Car.Locked)
                _selectBtn.IsEnabled = false;
            // The car service holds this handler until Dispose removes it.
            GCS.CarService.CurrentCarChanged += Update;
            // Sets the shine once for the car that is current right now.
            Update();
        }

        public static readonly Vector2 SIZE = new Vector2(520, 400);
        private const string BUY_IMAGE_NAME = "ui/car_buy.png";

        /// <summary>
        /// The picture of a car in the menus.
        /// </summary>
        public static string ImageName(Car car)
        {
            // A car with Id 3 gives "ui/car_3.png"; the store, player plates and car selector use
            // the same name.
            return "ui/car_" + car.Id + ".png";
        }

        private SlicedButton _CreateSelectButton()
        {
            return new SlicedButton(MenuPresets.SlicedButtonName, MenuPresets.CarButtonNormalColor, MenuPresets.CarButtonPressedColor, SIZE, MenuPresets.SlicedButtonOffset, "CarSelect");
        }

        public event Action<Window> BuyCarButtonClicked = delegate { };
        public Car Car { get; private set; }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            // _buyBtn exists only when the car was locked at construction.
            if (_buyBtn != null)
                _buyBtn.Clicked -= _OnBuyButtonClicked;

            Car.Unlocked -= _OnCarUnlocked;
            _selectBtn.Clicked -= _OnSelectButtonClicked;
            GCS.CarService.CurrentCarChanged -= Update;
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnBuyButtonClicked(Window window)
        {
            BuyCarButtonClicked(this);
        }
        //========================================================================
        private void _OnCarUnlocked(Car car)
        {
            // The select handler is added here because the constructor left it off for a locked
            // car.
            _selectBtn.Clicked += _OnSelectButtonClicked;

            // _buyBtn is set whenever this handler is subscribed, since both happen only for a
            // locked car.
            _buyBtn.IsVisible = false;
            _selectBtn.IsEnabled = true;
        }
        //========================================================================
        private void _OnSelectButtonClicked(Window window)
        {
            // Setting the current car raises CurrentCarChanged, which is how this and the other
            // tiles move their shine.
            GCS.CarService.CurrentCar = Car;
            PMApplication.Save("car");
        }
        //========================================================================
        /// <summary>
        /// The shine marks the current car.
        /// </summary>
        private void Update()
        {
            // The shine shows only on the tile whose car is the car service's current car.
            _shine.IsVisible = GCS.CarService.CurrentCar == Car;
        }
        //========================================================================

        private SlicedButton _selectBtn;
        private Button _buyBtn;

        private Image _carImg;
        private Image _shine;
        private LocalPriceLabel _priceLabel;

    }
    //================================================================================
}
