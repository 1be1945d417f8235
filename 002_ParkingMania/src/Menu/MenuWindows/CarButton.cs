using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using ParkingMania.Services.GameContent;
using Microsoft.Xna.Framework;

namespace ParkingMania.Menu.MenuWindows
{
    //================================================================================
    public class CarButton : Window, IDisposable
    {
        /// <summary>
        /// Builds a buy button for a locked car or a select button for an unlocked one; both share
        /// the same car image name.
        /// </summary>
        public CarButton(Car car)
            : base()
        {
            Car = car;

            _carImg = new Image(Car.AtlasElement.Image);
            AddElement(_carImg);

            if (Car.Locked)
            {
                // Only locked cars subscribe, so unlocking can turn this tile into a selectable
                // one without rebuilding it.
                Car.Unlocked += _OnCarUnlocked;

                _buyBtn = new Button("car-" + car.AtlasElement.Image);
                _buyBtn.Clicked += _OnBuyButtonClicked;
                AddElement(_buyBtn);

                // A locked car still gets a disabled select button, because the shine image and
                // the unlock handler both expect _selectBtn to exist.
                _selectBtn = new SlicedButton("car-");
                _selectBtn.IsEnabled = false;
                AddElement(_selectBtn);
            }
            else
            {
                _selectBtn = new SlicedButton("car-");
                _selectBtn.Clicked += _OnSelectButtonClicked;
                AddElement(_selectBtn);
            }


            // The shine is parented to the select button so it moves and hides with it.
            _shadow = new Image("shine", "shine");
            _selectBtn.AddElement(_shadow);

            // Only the button that is showing gets the car picture as its normal image.
            if (Car.Locked)
                _buyBtn.SetNormalImage("car-" + Car.AtlasElement.Image);
            else
                _selectBtn.SetNormalImage("car-" + Car.AtlasElement.Image);
        }

        public event Action<Window> BuyCarButtonClicked = delegate { };
        public Car Car { get; private set; }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            // _buyBtn exists only for cars that were locked at construction.
            if (_buyBtn != null)
                _buyBtn.Clicked -= _OnBuyButtonClicked;

            // Removing a handler that was never added is a no-op, so this also runs for unlocked
            // cars.
            Car.Unlocked -= _OnCarUnlocked;
            _selectBtn.Clicked -= _OnSelectButtonClicked;
        }
        //========================================================================

        #endregion

        //========================================================================
        private void _OnBuyButtonClicked(Window window)
        {
        }
        //========================================================================
        private void _OnCarUnlocked(Car car)
        {
            // The select click handler is attached only now, because while the car was locked the
            // button existed without one.
            _selectBtn.Clicked += _OnSelectButtonClicked;

            _selectBtn.SetNormalImage("car-" + Car.AtlasElement.Image);

            // Hides the buy button instead of removing it, so Dispose can still detach its
            // handler.
            _buyBtn.Visible = false;
            _selectBtn.IsEnabled = true;
        }
        //========================================================================
        private void _OnSelectButtonClicked(Window window)
        {
            // Saves right after the change, so the choice survives a restart.
            Engine.Instance.SaveService.SaveData.CurrentCar = Car;
            Engine.Instance.SaveService.SaveData.Save(null, null);
        }
        //========================================================================
        private void Update()
        {
        }
        //========================================================================

        private SlicedButton _selectBtn;
        private Button _buyBtn;

        private Image _carImg;
        private Image _shadow;

    }
    //================================================================================
}
