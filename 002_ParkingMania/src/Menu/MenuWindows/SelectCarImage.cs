/*
 * Shows the current car as a tile: its shadow and picture on the left and its name to their right,
 * with a button over the whole tile that raises EnterButtonClicked. It follows the car service's
 * CurrentCarChanged to redraw, and Dispose removes that handler.
 */
using System;
using Ixrivan.Engine;
using Ixrivan.Engine.Gui;
using Ixrivan.Engine.Gui.Element;
using Microsoft.Xna.Framework;
using ParkingMania.Services.GameContent;
using ParkingMania.Services;

namespace ParkingMania.Menu.MenuWindows
{
    public class SelectCarImage : SlicedImage, IDisposable
    {
        public event Action EnterButtonClicked = delegate { };

        private static readonly Vector2 SIZE = new Vector2(340, 140);
        private static readonly Vector2 CAR_SIZE = new Vector2(56, 100);

        /// <summary>
        /// The current car, its picture and its name; a tap on it raises EnterButtonClicked.
        /// </summary>
        public SelectCarImage()
            : base(MenuPresets.SlicedButtonName, SIZE, MenuPresets.SlicedButtonOffset, MenuPresets.CarButtonNormalColor)
        {
            Size = SIZE;
            _shadow = new Image("ui/car_shadow.png");
            _shadow.FixedSize = CAR_SIZE;
            // The shadow is added before the car and placed at the same spot.
            AddChild(_shadow);
            _carImage = new Image();
            AddChild(_carImage);
            _carName = new Label(MenuPresets.Font25, string.Empty);
            _carName.NormalTextColor = Color.White;
            AddChild(_carName);

            // The button is added after the car and the name, full tile size.
            var enterButton = new Button(Size, Vector2.Zero, "EnterCarStore");
            enterButton.Clicked += _ => EnterButtonClicked();
            AddChild(enterButton);

            GCS.CarService.CurrentCarChanged += _OnCurrentCarChanged;
            _OnCurrentCarChanged();
        }

        public void _OnCurrentCarChanged()
        {
            var car = GCS.CarService.CurrentCar;
            // The picture uses the same file name as the car tiles.
            _carImage.Picture = GE.ImageManager[CarButton.ImageName(car)];
            _carImage.FixedSize = CAR_SIZE;
            _carImage.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
            _shadow.SetPosition(MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
            // The name key is "car_" and the Id, so Id 3 gives "car_3".
            _carName.Text = "car_" + car.Id;
            // The name starts one offset right of the picture, so the picture must be placed
            // first.
            _carName.SetPosition(_carImage.Right + MenuPresets.SlicedButtonOffset, 0, WindowHAlign.Left, WindowVAlign.Center);
        }

        #region IDisposable implementation

        //========================================================================
        public void Dispose()
        {
            GCS.CarService.CurrentCarChanged -= _OnCurrentCarChanged;
        }
        //========================================================================

        #endregion

        //========================================================================
        private Image _carImage;
        private Image _shadow;
        private Label _carName;
    }
}
